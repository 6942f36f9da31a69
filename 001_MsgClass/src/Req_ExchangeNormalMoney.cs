/*
 * Defines a protobuf-net request with one required integer amount under tag 1, written even when
 * it is 0. An extension object keeps unknown fields.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
    [Serializable, ProtoContract(Name = "Req_ExchangeNormalMoney")]
    public class Req_ExchangeNormalMoney : IExtensible
    {
        private int _goldMoney;
        [ProtoMember(1, IsRequired = true, Name = "goldMoney", DataFormat = DataFormat.TwosComplement)]
        public int goldMoney
        {
            get { return _goldMoney; }
            set { _goldMoney = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
