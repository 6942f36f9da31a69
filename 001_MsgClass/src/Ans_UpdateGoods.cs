/*
 * Carries changed inventory slots as a repeated PlayerGoodsInfo field; protobuf-net adds each
 * decoded entry to the list created with the object, since the property has no setter.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Push listing the inventory slots whose goods changed.
    /// </summary>
    [Serializable, ProtoContract(Name="Ans_UpdateGoods")]
    public class Ans_UpdateGoods : IExtensible
    {
        /// <summary>
        /// Never null.
        /// </summary>
        private readonly List<MsgClass.PlayerGoodsInfo> _playerGoodsInfo = new List<MsgClass.PlayerGoodsInfo>();
        private IExtension extensionObject;

        [ProtoMember(1, Name="playerGoodsInfo", DataFormat=DataFormat.Default)]
        public List<MsgClass.PlayerGoodsInfo> playerGoodsInfo
        {
            get
            {
                return this._playerGoodsInfo;
            }
        }

        /// <summary>
        /// Stores fields with undeclared numbers, and creates that store only when createIfMissing
        /// is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
