/*
 * Record for one gun entry of a ship, with four required integers (setsID 1, gunNum 2, bulletA 3,
 * bulletB 4) and storage for unknown fields; it is the element type of the shipGunInfos list in
 * Ans_GetPlayerShipDetail.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;

    [Serializable, ProtoContract(Name="PlayerShipGunInfo")]
    public class PlayerShipGunInfo : IExtensible
    {
        private int _bulletA;
        private int _bulletB;
        private int _gunNum;
        private int _setsID;
        private IExtension extensionObject;

        /// <summary>
        /// All four members are required, so each is written on every serialization even when 0,
        /// and the record is never empty on the wire.
        /// </summary>
        [ProtoMember(2, IsRequired=true, Name="gunNum", DataFormat=DataFormat.TwosComplement)]
        public int gunNum
        {
            get
            {
                return this._gunNum;
            }
            set
            {
                this._gunNum = value;
            }
        }

        [ProtoMember(1, IsRequired=true, Name="setsID", DataFormat=DataFormat.TwosComplement)]
        public int setsID
        {
            get
            {
                return this._setsID;
            }
            set
            {
                this._setsID = value;
            }
        }

        [ProtoMember(3, IsRequired=true, Name="bulletA", DataFormat=DataFormat.TwosComplement)]
        public int bulletA
        {
            get
            {
                return this._bulletA;
            }
            set
            {
                this._bulletA = value;
            }
        }

        [ProtoMember(4, IsRequired=true, Name="bulletB", DataFormat=DataFormat.TwosComplement)]
        public int bulletB
        {
            get
            {
                return this._bulletB;
            }
            set
            {
                this._bulletB = value;
            }
        }

        /// <summary>
        /// Returns the lazily created store for fields with tags other than 1 to 4, so they survive
        /// a read and rewrite of this record.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
