/*
 * Small record of two required integers, typeID (tag 1) and mailID (tag 2), used as the list
 * element in the mail delete, award and read messages.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;

    [Serializable, ProtoContract(Name="SimpleMailInfo")]
    public class SimpleMailInfo : IExtensible
    {
        private int _mailID;
        private int _typeID;
        private IExtension extensionObject;

        /// <summary>
        /// Both members are required, so each is written even when 0; a pair such as typeID 0,
        /// mailID 0 still produces two fields.
        /// </summary>
        [ProtoMember(2, IsRequired=true, Name="mailID", DataFormat=DataFormat.TwosComplement)]
        public int mailID
        {
            get
            {
                return this._mailID;
            }
            set
            {
                this._mailID = value;
            }
        }

        [ProtoMember(1, IsRequired=true, Name="typeID", DataFormat=DataFormat.TwosComplement)]
        public int typeID
        {
            get
            {
                return this._typeID;
            }
            set
            {
                this._typeID = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
