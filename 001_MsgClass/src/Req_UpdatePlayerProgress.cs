/*
 * Defines a protobuf-net request with one optional integer target under tag 1.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

// 更新玩家的进度
namespace MsgClass
{
    [Serializable, ProtoContract(Name = "Req_UpdatePlayerProgress")]
    public class Req_UpdatePlayerProgress : IExtensible
    {
        /// <summary>
        /// The initializer and DefaultValue(1) match. A target of 1 is not written and an empty
        /// request decodes to 1, while 0 is sent explicitly.
        /// </summary>
        private int _targetProgress = 1;
        [ProtoMember(1, IsRequired = false, Name = "targetProgress", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(1)]
        public int targetProgress
        {
            get { return _targetProgress; }
            set { _targetProgress = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
