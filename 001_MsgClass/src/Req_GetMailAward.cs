/*
 * Request message listing SimpleMailInfo entries as repeated field 1, the same shape as the
 * awardMails list in Ans_GetMailAward, plus unknown-field storage.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    [Serializable, ProtoContract(Name="Req_GetMailAward")]
    public class Req_GetMailAward : IExtensible
    {
        /// <summary>
        /// Readonly and getter-only, so callers add entries to this list rather than assigning a
        /// new one.
        /// </summary>
        private readonly List<MsgClass.SimpleMailInfo> _awardMails = new List<MsgClass.SimpleMailInfo>();
        private IExtension extensionObject;

        [ProtoMember(1, Name="awardMails", DataFormat=DataFormat.Default)]
        public List<MsgClass.SimpleMailInfo> awardMails
        {
            get
            {
                return this._awardMails;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
