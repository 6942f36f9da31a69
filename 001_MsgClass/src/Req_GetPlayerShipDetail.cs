/*
 * Request message with a single required integer, dockID, as tag 1, plus storage for unknown tags.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;

    [Serializable, ProtoContract(Name="Req_GetPlayerShipDetail")]
    public class Req_GetPlayerShipDetail : IExtensible
    {
        private int _dockID;
        private IExtension extensionObject;

        /// <summary>
        /// Required, so it is written even when 0 and the request is never empty on the wire.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="dockID", DataFormat=DataFormat.TwosComplement)]
        public int dockID
        {
            get
            {
                return this._dockID;
            }
            set
            {
                this._dockID = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
