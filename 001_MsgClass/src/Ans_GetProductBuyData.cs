namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Reply to Req_GetProductBuyData: the player's purchase record of every store product bought
    /// so far (a product never bought has none).
    /// </summary>
    [Serializable, ProtoContract(Name="Ans_GetProductBuyData")]
    public class Ans_GetProductBuyData : IExtensible
    {
        private readonly List<MsgClass.ProductBuyData> _productBuyData = new List<MsgClass.ProductBuyData>();
        private IExtension extensionObject;

        [ProtoMember(1, Name="productBuyData", DataFormat=DataFormat.Default)]
        public List<MsgClass.ProductBuyData> productBuyData
        {
            get
            {
                return this._productBuyData;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
