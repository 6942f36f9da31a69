/*
 * Request message with three required fields: a dock ID (tag 1), a target ship class (tag 2) and a
 * ship name (tag 3), plus storage for unknown tags.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;

    [Serializable, ProtoContract(Name="Req_CreateNewShip")]
    public class Req_CreateNewShip : IExtensible
    {
        private int _dockID;
        /// <summary>
        /// No initializer, so the name stays null until assigned; unlike the optional strings in
        /// other messages it has no DefaultValue, and being required it is expected to be set
        /// before sending.
        /// </summary>
        private string _shipName;
        private int _targetShipClass;
        private IExtension extensionObject;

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

        /// <summary>
        /// Required: written even when 0.
        /// </summary>
        [ProtoMember(2, IsRequired=true, Name="targetShipClass", DataFormat=DataFormat.TwosComplement)]
        public int targetShipClass
        {
            get
            {
                return this._targetShipClass;
            }
            set
            {
                this._targetShipClass = value;
            }
        }

        [ProtoMember(3, IsRequired=true, Name="shipName", DataFormat=DataFormat.Default)]
        public string shipName
        {
            get
            {
                return this._shipName;
            }
            set
            {
                this._shipName = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
