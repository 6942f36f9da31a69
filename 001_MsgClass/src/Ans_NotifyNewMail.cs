/*
 * Message carrying a list of MailInfo records as repeated field 1, with storage for unknown
 * fields.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    [Serializable, ProtoContract(Name="Ans_NotifyNewMail")]
    public class Ans_NotifyNewMail : IExtensible
    {
        /// <summary>
        /// Created once and never replaced; deserialization appends each field-1 record to it in
        /// wire order.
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
