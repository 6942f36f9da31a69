/*
 * Holds one store product's purchase record as three required ints that protobuf-net decodes by
 * field number; Ans_GetProductBuyData carries a list of these.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;

    /// <summary>
    /// How often the player has bought one store product, and when last (server time in seconds).
    /// </summary>
    [Serializable, ProtoContract(Name="ProductBuyData")]
    public class ProductBuyData : IExtensible
    {
        private int _productID;
        private int _buyNum;
        private int _lastBuyTime;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired=true, Name="productID", DataFormat=DataFormat.TwosComplement)]
        public int productID
        {
            get
            {
                return this._productID;
            }
            set
            {
                this._productID = value;
            }
        }

        /// <summary>
        /// buyNum is required and written as a varint, so a count of 0 still costs two bytes, one
        /// for the tag and one for the value.
        /// </summary>
        [ProtoMember(2, IsRequired=true, Name="buyNum", DataFormat=DataFormat.TwosComplement)]
        public int buyNum
        {
            get
            {
                return this._buyNum;
            }
            set
            {
                this._buyNum = value;
            }
        }

        /// <summary>
        /// Stored as int32, so it can hold seconds only up to int.MaxValue (2147483647).
        /// </summary>
        [ProtoMember(3, IsRequired=true, Name="lastBuyTime", DataFormat=DataFormat.TwosComplement)]
        public int lastBuyTime
        {
            get
            {
                return this._lastBuyTime;
            }
            set
            {
                this._lastBuyTime = value;
            }
        }

        /// <summary>
        /// Keeps undeclared fields; the store is created only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
