/*
 * Holds one typed amount of goods as three required ints that protobuf-net reads and writes by
 * field number; the layout matches MailAwardInfo field for field, so the same bytes decode as
 * either class.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;

    /// <summary>
    /// An amount of goods of a kind (GoodsType) not tied to a slot.
    /// </summary>
    [Serializable, ProtoContract(Name="GoodsInfo")]
    public class GoodsInfo : IExtensible
    {
        private int _goodsType;
        private int _goodsID;
        private int _goodsNum;
        private IExtension extensionObject;

        /// <summary>
        /// Field numbers, not names, identify values on the wire, so renumbering breaks decoding
        /// against the server.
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

        [ProtoMember(2, IsRequired=true, Name="goodsID", DataFormat=DataFormat.TwosComplement)]
        public int goodsID
        {
            get
            {
                return this._goodsID;
            }
            set
            {
                this._goodsID = value;
            }
        }

        /// <summary>
        /// TwosComplement is a plain varint: a count of 1 takes one byte, while a negative count
        /// takes ten.
        /// </summary>
        [ProtoMember(3, IsRequired=true, Name="goodsNum", DataFormat=DataFormat.TwosComplement)]
        public int goodsNum
        {
            get
            {
                return this._goodsNum;
            }
            set
            {
                this._goodsNum = value;
            }
        }

        /// <summary>
        /// Keeps fields this class does not declare; the store is made only when createIfMissing is
        /// true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
