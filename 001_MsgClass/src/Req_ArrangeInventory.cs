/*
 * Serializes to one required int, goodsType under field 1, plus any extension fields held in
 * extensionObject.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;

    /// <summary>
    /// Asks the server to sort the inventory slots holding goods of one type.
    /// </summary>
    [Serializable, ProtoContract(Name="Req_ArrangeInventory")]
    public class Req_ArrangeInventory : IExtensible
    {
        private int _goodsType;
        private IExtension extensionObject;

        /// <summary>
        /// Required, so goodsType 0 is still written as a tag and a value, two bytes, rather than
        /// left out.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="goodsType", DataFormat=DataFormat.TwosComplement)]
        public int goodsType
        {
            get
            {
                return this._goodsType;
            }
            set
            {
                this._goodsType = value;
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
