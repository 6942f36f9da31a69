/*
 * Defines a protobuf-net request carrying a required certificate string and an optional integer
 * expiry.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace MsgClass
{
    [Serializable, ProtoContract(Name = "Req_UpdateCertStr")]
    public class Req_UpdateCertStr : IExtensible
    {
        private string _certStr;
        [ProtoMember(1, IsRequired = true, Name = "certStr", DataFormat = DataFormat.Default)]
        public string certStr
        {
            get { return _certStr; }
            set { _certStr = value; }
        }

        /// <summary>
        /// The default here is -1, unlike the 0 used by Ans_UpdateCertStr. An expiry of -1 is not
        /// sent and an absent tag reads back as -1, while 0 is written explicitly.
        /// </summary>
        private int _expireTime = -1;
        [ProtoMember(2, IsRequired = false, Name = "expireTime", DataFormat = DataFormat.TwosComplement)]
        [DefaultValue(-1)]
        public int expireTime
        {
            get { return _expireTime; }
            set { _expireTime = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
