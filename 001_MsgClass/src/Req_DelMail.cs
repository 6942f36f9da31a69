namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Deletes the listed mails, given as typeID/mailID pairs.
    /// </summary>
    [Serializable, ProtoContract(Name="Req_DelMail")]
    public class Req_DelMail : IExtensible
    {
        /// <summary>
        /// Never null; sending it empty deletes nothing.
        /// </summary>
        private readonly List<MsgClass.SimpleMailInfo> _delMails = new List<MsgClass.SimpleMailInfo>();
        private IExtension extensionObject;

        [ProtoMember(1, Name="delMails", DataFormat=DataFormat.Default)]
        public List<MsgClass.SimpleMailInfo> delMails
        {
            get
            {
                return this._delMails;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
