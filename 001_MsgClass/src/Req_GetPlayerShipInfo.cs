/*
 * Request message with no declared fields; it encodes to zero bytes unless unknown tags were
 * captured by the extension hook.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;

    [Serializable, ProtoContract(Name="Req_GetPlayerShipInfo")]
    public class Req_GetPlayerShipInfo : IExtensible
    {
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
