/*
 * Decodes the server's reply to a store purchase, a single required int; protobuf-net fills
 * retCode from field 1 and keeps any fields it does not know in extensionObject.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;

    /// <summary>
    /// Result of a store purchase; retCode 0 is success.
    /// </summary>
    [Serializable, ProtoContract(Name="Ans_BuyProduct")]
    public class Ans_BuyProduct : IExtensible
    {
        private int _retCode;
        private IExtension extensionObject;

        /// <summary>
        /// Required, so a retCode of 0 is still written even though it is the int default.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="retCode", DataFormat=DataFormat.TwosComplement)]
        public int retCode
        {
            get
            {
                return this._retCode;
            }
            set
            {
                this._retCode = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
