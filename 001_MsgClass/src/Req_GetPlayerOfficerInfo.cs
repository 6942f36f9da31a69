/*
 * Request message with no declared fields, so it serializes to zero bytes unless the extension
 * hook holds unknown tags.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;

    [Serializable, ProtoContract(Name="Req_GetPlayerOfficerInfo")]
    public class Req_GetPlayerOfficerInfo : IExtensible
    {
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
