/*
 * Lists the goods consumed by using an item as repeated GoodsInfo entries under field 1; decoded
 * entries are added to the list made at construction, as the property has no setter.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Push listing the goods a use of an item consumed.
    /// </summary>
    [Serializable, ProtoContract(Name="Ans_UseGoods")]
    public class Ans_UseGoods : IExtensible
    {
        /// <summary>
        /// Never null.
        /// </summary>
        private readonly List<MsgClass.GoodsInfo> _goodsInfo = new List<MsgClass.GoodsInfo>();
        private IExtension extensionObject;

        /// <summary>
        /// A repeated field with no entries writes nothing, so an empty list is sent as zero bytes
        /// and decodes as an empty list.
        /// </summary>
        [ProtoMember(1, Name="goodsInfo", DataFormat=DataFormat.Default)]
        public List<MsgClass.GoodsInfo> goodsInfo
        {
            get
            {
                return this._goodsInfo;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
