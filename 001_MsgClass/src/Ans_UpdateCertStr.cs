/*
 * Defines a protobuf-net reply that pairs a required certificate string under tag 1 with an
 * optional integer expiry under tag 2. An extension object preserves unknown fields across a round
 * trip.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace MsgClass
{
    [Serializable, ProtoContract(Name = "Ans_UpdateCertStr")]
    public class Ans_UpdateCertStr : IExtensible
    {
        private string _certStr;
        [ProtoMember(1, IsRequired = true, Name = "certStr", DataFormat = DataFormat.Default)]
        public string certStr
        {
            get { return _certStr; }
            set { _certStr = value; }
        }

        private int _expireTime;
        /// <summary>
        /// Expiry uses 0 as its default, so an expiry of 0 is omitted when writing, and a reply
        /// without tag 2 reads back as 0.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = "expireTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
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
