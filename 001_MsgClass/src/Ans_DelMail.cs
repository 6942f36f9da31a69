/*
 * Reply message holding SimpleMailInfo entries as repeated field 1, with a hook that keeps fields
 * the contract does not know.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    [Serializable, ProtoContract(Name="Ans_DelMail")]
    public class Ans_DelMail : IExtensible
    {
        /// <summary>
        /// Readonly and exposed without a setter, so deserialization appends into this list; an
        /// empty list writes nothing and reads back empty.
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
