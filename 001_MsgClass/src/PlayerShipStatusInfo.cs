/*
 * Record of a ship's tallies and times, carried as the optional statusInfo sub-message of
 * Ans_GetPlayerShipDetail. All seven integer members (tags 1 to 7) are optional with default 0, so
 * an instance whose members are all 0 writes no fields at all and reads back as a fresh object.
 * Unknown tags are kept through the extension hook.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;

    [Serializable, ProtoContract(Name="PlayerShipStatusInfo")]
    public class PlayerShipStatusInfo : IExtensible
    {
        /// <summary>
        /// Every backing field relies on the implicit 0 of an int, which equals each member's
        /// DefaultValue(0); a nonzero initializer here would break round trips of zero values.
        /// </summary>
        private int _beSunked;
        private int _equal;
        private int _lastWinTime;
        private int _loss;
        private int _serviceTime;
        private int _shipSunk;
        private int _win;
        private IExtension extensionObject;

        /// <summary>
        /// Tags 5 to 7 are declared before tags 1 to 4; the class order has no effect on the wire,
        /// where fields are identified only by number.
        /// </summary>
        [ProtoMember(5, IsRequired=false, Name="shipSunk", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int shipSunk
        {
            get
            {
                return this._shipSunk;
            }
            set
            {
                this._shipSunk = value;
            }
        }

        [ProtoMember(6, IsRequired=false, Name="beSunked", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int beSunked
        {
            get
            {
                return this._beSunked;
            }
            set
            {
                this._beSunked = value;
            }
        }

        /// <summary>
        /// Optional int under TwosComplement: a 0 is skipped, while a value such as 1 is sent as a
        /// one-byte varint.
        /// </summary>
        [ProtoMember(7, IsRequired=false, Name="lastWinTime", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int lastWinTime
        {
            get
            {
                return this._lastWinTime;
            }
            set
            {
                this._lastWinTime = value;
            }
        }

        [DefaultValue(0), ProtoMember(2, IsRequired=false, Name="win", DataFormat=DataFormat.TwosComplement)]
        public int win
        {
            get
            {
                return this._win;
            }
            set
            {
                this._win = value;
            }
        }

        [ProtoMember(3, IsRequired=false, Name="loss", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int loss
        {
            get
            {
                return this._loss;
            }
            set
            {
                this._loss = value;
            }
        }

        [DefaultValue(0), ProtoMember(4, IsRequired=false, Name="equal", DataFormat=DataFormat.TwosComplement)]
        public int equal
        {
            get
            {
                return this._equal;
            }
            set
            {
                this._equal = value;
            }
        }

        /// <summary>
        /// Tag 1, optional like the rest; with default 0 a missing tag reads as 0, not as an error.
        /// </summary>
        [ProtoMember(1, IsRequired=false, Name="serviceTime", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int serviceTime
        {
            get
            {
                return this._serviceTime;
            }
            set
            {
                this._serviceTime = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
