/*
 * Defines a protobuf-net reply carrying one required integer server ID under tag 1, written even
 * when it is 0. An extension object keeps any unknown fields read from the wire.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
    [Serializable, ProtoContract(Name = "Ans_RecommendServer")]
    public class Ans_RecommendServer : IExtensible
    {
        private int _recommendSvrID;
        [ProtoMember(1, IsRequired = true, Name = "recommendSvrID", DataFormat = DataFormat.TwosComplement)]
        public int recommendSvrID
        {
            get { return _recommendSvrID; }
            set { _recommendSvrID = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
