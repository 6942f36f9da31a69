namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Reply with the player's mails, as full MailInfo records.
    /// </summary>
    [Serializable, ProtoContract(Name="Ans_PlayerMails")]
    public class Ans_PlayerMails : IExtensible
    {
        /// <summary>
        /// Never null; an empty list means the mailbox is empty.
        /// </summary>
        private readonly List<MsgClass.MailInfo> _mail = new List<MsgClass.MailInfo>();
        private IExtension extensionObject;

        [ProtoMember(1, Name="mail", DataFormat=DataFormat.Default)]
        public List<MsgClass.MailInfo> mail
        {
            get
            {
                return this._mail;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
