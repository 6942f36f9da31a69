namespace MsgClass
{
    using ProtoBuf;
    using System;

    /// <summary>
    /// Asks how often the player has bought each store product; the message type alone is the
    /// request.
    /// </summary>
    [Serializable, ProtoContract(Name="Req_GetProductBuyData")]
    public class Req_GetProductBuyData : IExtensible
    {
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
