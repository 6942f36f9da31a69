/*
 * Reply message pairing a list of SimpleMailInfo entries (field 1) with an integer result code
 * (field 2), plus storage for unknown fields.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    [Serializable, ProtoContract(Name="Ans_GetMailAward")]
    public class Ans_GetMailAward : IExtensible
    {
        private readonly List<MsgClass.SimpleMailInfo> _awardMails = new List<MsgClass.SimpleMailInfo>();
        private int _retCode;
        private IExtension extensionObject;

        [ProtoMember(1, Name="awardMails", DataFormat=DataFormat.Default)]
        public List<MsgClass.SimpleMailInfo> awardMails
        {
            get
            {
                return this._awardMails;
            }
        }

        /// <summary>
        /// Optional with default 0: a value of 0 is left off the wire, and a reader that sees no
        /// field 2 keeps the field's initial 0, so both ends agree.
        /// </summary>
        [DefaultValue(0), ProtoMember(2, IsRequired=false, Name="retCode", DataFormat=DataFormat.TwosComplement)]
        public int retCode
        {
            get
            {
                return this._retCode;
            }
            set
            {
                this._retCode = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
