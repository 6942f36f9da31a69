/*
 * Defines a field-less protobuf-net request that encodes to zero bytes. Only its type
 * distinguishes it, and unknown fields are kept.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
    [Serializable, ProtoContract(Name = "Req_GetPlayerNationInfo")]
    public class Req_GetPlayerNationInfo : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
