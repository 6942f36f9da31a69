/*
 * Builds the purchase request: four required ints followed by two optional strings used for a
 * gift. protobuf-net writes productID, count, moneyType and givePlayerID on every send, while
 * title and content are left off whenever they still equal the empty string they start as.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Buys count of a store product with the given money type, for the player himself
    /// (givePlayerID -1) or as a gift to another player with a mail title and text.
    /// </summary>
    [Serializable, ProtoContract(Name="Req_BuyProduct")]
    public class Req_BuyProduct : IExtensible
    {
        private int _productID;
        private int _count;
        private int _moneyType;
        private int _givePlayerID;
        /// <summary>
        /// Starts as string.Empty, so an unset title is "" rather than null.
        /// </summary>
        private string _title = string.Empty;
        private string _content = string.Empty;
        private IExtension extensionObject;

        /// <summary>
        /// Field numbers 1 to 6 must match the server's layout, because names are not sent.
        /// </summary>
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

        [ProtoMember(2, IsRequired=true, Name="count", DataFormat=DataFormat.TwosComplement)]
        public int count
        {
            get
            {
                return this._count;
            }
            set
            {
                this._count = value;
            }
        }

        [ProtoMember(3, IsRequired=true, Name="moneyType", DataFormat=DataFormat.TwosComplement)]
        public int moneyType
        {
            get
            {
                return this._moneyType;
            }
            set
            {
                this._moneyType = value;
            }
        }

        /// <summary>
        /// A givePlayerID of -1 marks a purchase for the player himself; as a TwosComplement
        /// varint, -1 is encoded in ten bytes, while a positive player id under 128 takes one.
        /// </summary>
        [ProtoMember(4, IsRequired=true, Name="givePlayerID", DataFormat=DataFormat.TwosComplement)]
        public int givePlayerID
        {
            get
            {
                return this._givePlayerID;
            }
            set
            {
                this._givePlayerID = value;
            }
        }

        /// <summary>
        /// Optional with DefaultValue(""): a self purchase that leaves title and content untouched
        /// sends neither field.
        /// </summary>
        [DefaultValue(""), ProtoMember(5, IsRequired=false, Name="title", DataFormat=DataFormat.Default)]
        public string title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
            }
        }

        [DefaultValue(""), ProtoMember(6, IsRequired=false, Name="content", DataFormat=DataFormat.Default)]
        public string content
        {
            get
            {
                return this._content;
            }
            set
            {
                this._content = value;
            }
        }

        /// <summary>
        /// Keeps fields with undeclared numbers; the store is made only when createIfMissing is
        /// true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
