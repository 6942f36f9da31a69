/*
 * Request message carrying SimpleMailInfo entries as repeated field 1, with storage for unknown
 * tags.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    [Serializable, ProtoContract(Name="Req_ReadMails")]
    public class Req_ReadMails : IExtensible
    {
        /// <summary>
        /// Each entry is sent as its own tag-1 sub-message; an empty list sends nothing and reads
        /// back empty.
        /// </summary>
        private readonly List<MsgClass.SimpleMailInfo> _readMails = new List<MsgClass.SimpleMailInfo>();
        private IExtension extensionObject;

        [ProtoMember(1, Name="readMails", DataFormat=DataFormat.Default)]
        public List<MsgClass.SimpleMailInfo> readMails
        {
            get
            {
                return this._readMails;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
