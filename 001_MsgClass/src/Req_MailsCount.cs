namespace MsgClass
{
    using ProtoBuf;
    using System;

    /// <summary>
    /// Asks for the number of the player's mails; the message type alone is the request.
    /// </summary>
    [Serializable, ProtoContract(Name="Req_MailsCount")]
    public class Req_MailsCount : IExtensible
    {
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
