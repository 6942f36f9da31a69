namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Reply with the player's inventory, one entry per owned slot (goodsID 0 for an empty one).
    /// </summary>
    [Serializable, ProtoContract(Name="Ans_PlayerInventory")]
    public class Ans_PlayerInventory : IExtensible
    {
        /// <summary>
        /// Never null; an empty list means an empty inventory.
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

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
