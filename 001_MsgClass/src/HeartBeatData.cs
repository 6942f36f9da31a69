/*
 * Defines a protobuf-net message with no fields. It serializes to zero bytes and only keeps an
 * extension object for unknown fields.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
    [Serializable, ProtoContract(Name = "HeartBeatData")]
    public class HeartBeatData : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
