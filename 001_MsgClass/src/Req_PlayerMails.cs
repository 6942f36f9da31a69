/*
 * Serializes to a single required int, typeID under field 1, plus any extension fields.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;

    /// <summary>
    /// Asks for the player's mails of one type (0 for all types).
    /// </summary>
    [Serializable, ProtoContract(Name="Req_PlayerMails")]
    public class Req_PlayerMails : IExtensible
    {
        private int _typeID;
        private IExtension extensionObject;

        /// <summary>
        /// Required, so typeID 0, the all-types query, is still written as a tag and a value, two
        /// bytes.
        /// </summary>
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

        /// <summary>
        /// Creates the extension store only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
