/*
 * Defines a protobuf-net reply with one optional integer progress value under tag 1.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace MsgClass
{
    [Serializable, ProtoContract(Name = "Ans_UpdatePlayerProgress")]
    public class Ans_UpdatePlayerProgress : IExtensible
    {
        /// <summary>
        /// The initializer and DefaultValue(1) agree. A progress of 1 is omitted on the wire and an
        /// empty message decodes to 1, while 0 is sent explicitly.
        /// </summary>
        private int _progress = 1;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = "progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(1)]
        public int progress
        {
            get { return _progress; }
            set { _progress = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
