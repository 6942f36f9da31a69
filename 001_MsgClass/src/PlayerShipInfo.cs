/*
 * Record summarizing one ship, used as the element type of the playerShipInfos list in
 * Ans_GetPlayerShipInfo. Only dock (tag 1) and shipClass (tag 2) are required; the other seventeen
 * members, tags 3 to 19, are optional. Each optional member pairs a DefaultValue with a matching
 * field initializer: a value equal to the default is skipped on write, and a reader that finds the
 * tag absent keeps the initializer. Unknown tags are kept through the extension hook.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;

    [Serializable, ProtoContract(Name="PlayerShipInfo")]
    public class PlayerShipInfo : IExtensible
    {
        private int _beltArmorF;
        private int _beltArmorM;
        private int _beltArmorR;
        private int _buildDate;
        /// <summary>
        /// Starts at -1, matching DefaultValue(-1) on camouflage. Example: a sender with camouflage
        /// -1 writes no tag 10, and the receiver's fresh object already holds -1, so the value
        /// arrives intact.
        /// </summary>
        private int _camouflage = -1;
        private int _deckArmorF;
        private int _deckArmorM;
        private int _deckArmorR;
        private int _displacement;
        private int _dock;
        /// <summary>
        /// Starts at -1 like _camouflage, matching DefaultValue(-1) on flagID (tag 19); changing
        /// only one of the two would make an omitted tag read back as the wrong value.
        /// </summary>
        private int _flagID = -1;
        private int _performance;
        private int _protect;
        private int _repairTime;
        private int _search;
        /// <summary>
        /// Empty-string initializer matches DefaultValue(""), so an empty name is not sent and
        /// reads back as empty rather than null.
        /// </summary>
        private string _shipName = string.Empty;
        private int _shipClass;
        private int _status;
        private int _weapon;
        private IExtension extensionObject;

        /// <summary>
        /// Tags 15 to 18 (weapon, protect, performance, search) are declared first but numbered
        /// last; only the tag numbers decide wire identity, and they must stay unique within this
        /// record.
        /// </summary>
        [DefaultValue(0), ProtoMember(15, IsRequired=false, Name="weapon", DataFormat=DataFormat.TwosComplement)]
        public int weapon
        {
            get
            {
                return this._weapon;
            }
            set
            {
                this._weapon = value;
            }
        }

        [DefaultValue(0), ProtoMember(16, IsRequired=false, Name="protect", DataFormat=DataFormat.TwosComplement)]
        public int protect
        {
            get
            {
                return this._protect;
            }
            set
            {
                this._protect = value;
            }
        }

        [DefaultValue(0), ProtoMember(17, IsRequired=false, Name="performance", DataFormat=DataFormat.TwosComplement)]
        public int performance
        {
            get
            {
                return this._performance;
            }
            set
            {
                this._performance = value;
            }
        }

        [ProtoMember(18, IsRequired=false, Name="search", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int search
        {
            get
            {
                return this._search;
            }
            set
            {
                this._search = value;
            }
        }

        /// <summary>
        /// Required, so it is always written; shipClass 0 is still sent as tag 2.
        /// </summary>
        [ProtoMember(2, IsRequired=true, Name="shipClass", DataFormat=DataFormat.TwosComplement)]
        public int shipClass
        {
            get
            {
                return this._shipClass;
            }
            set
            {
                this._shipClass = value;
            }
        }

        /// <summary>
        /// Negative values use TwosComplement varints, ten bytes each on the wire; the default -1
        /// is skipped, so an unset camouflage costs no bytes.
        /// </summary>
        [ProtoMember(10, IsRequired=false, Name="camouflage", DataFormat=DataFormat.TwosComplement), DefaultValue(-1)]
        public int camouflage
        {
            get
            {
                return this._camouflage;
            }
            set
            {
                this._camouflage = value;
            }
        }

        /// <summary>
        /// The six armor values use tags 4 to 9 and all default to 0; a zero armor value is omitted
        /// on write and restored as 0 on read.
        /// </summary>
        [ProtoMember(4, IsRequired=false, Name="beltArmorR", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int beltArmorR
        {
            get
            {
                return this._beltArmorR;
            }
            set
            {
                this._beltArmorR = value;
            }
        }

        [DefaultValue(0), ProtoMember(5, IsRequired=false, Name="beltArmorM", DataFormat=DataFormat.TwosComplement)]
        public int beltArmorM
        {
            get
            {
                return this._beltArmorM;
            }
            set
            {
                this._beltArmorM = value;
            }
        }

        [ProtoMember(6, IsRequired=false, Name="beltArmorF", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int beltArmorF
        {
            get
            {
                return this._beltArmorF;
            }
            set
            {
                this._beltArmorF = value;
            }
        }

        [DefaultValue(0), ProtoMember(7, IsRequired=false, Name="deckArmorR", DataFormat=DataFormat.TwosComplement)]
        public int deckArmorR
        {
            get
            {
                return this._deckArmorR;
            }
            set
            {
                this._deckArmorR = value;
            }
        }

        [DefaultValue(0), ProtoMember(8, IsRequired=false, Name="deckArmorM", DataFormat=DataFormat.TwosComplement)]
        public int deckArmorM
        {
            get
            {
                return this._deckArmorM;
            }
            set
            {
                this._deckArmorM = value;
            }
        }

        [ProtoMember(9, IsRequired=false, Name="deckArmorF", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int deckArmorF
        {
            get
            {
                return this._deckArmorF;
            }
            set
            {
                this._deckArmorF = value;
            }
        }

        [DefaultValue(0), ProtoMember(11, IsRequired=false, Name="repairTime", DataFormat=DataFormat.TwosComplement)]
        public int repairTime
        {
            get
            {
                return this._repairTime;
            }
            set
            {
                this._repairTime = value;
            }
        }

        [DefaultValue(0), ProtoMember(12, IsRequired=false, Name="displacement", DataFormat=DataFormat.TwosComplement)]
        public int displacement
        {
            get
            {
                return this._displacement;
            }
            set
            {
                this._displacement = value;
            }
        }

        /// <summary>
        /// Default 0 applies on both sides: a status of 0 is not sent, and a missing tag 13 leaves
        /// the receiver at 0.
        /// </summary>
        [DefaultValue(0), ProtoMember(13, IsRequired=false, Name="status", DataFormat=DataFormat.TwosComplement)]
        public int status
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
            }
        }

        [ProtoMember(14, IsRequired=false, Name="buildDate", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int buildDate
        {
            get
            {
                return this._buildDate;
            }
            set
            {
                this._buildDate = value;
            }
        }

        /// <summary>
        /// Tag 3 is encoded as a length-prefixed UTF-8 string; the field is optional with an empty
        /// default.
        /// </summary>
        [DefaultValue(""), ProtoMember(3, IsRequired=false, Name="shipName", DataFormat=DataFormat.Default)]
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

        /// <summary>
        /// Tag 1, required and always written, even when the dock value is 0.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="dock", DataFormat=DataFormat.TwosComplement)]
        public int dock
        {
            get
            {
                return this._dock;
            }
            set
            {
                this._dock = value;
            }
        }

        /// <summary>
        /// Tag 19 is the highest number in this record; a new member needs a tag not already used
        /// here.
        /// </summary>
        [ProtoMember(19, IsRequired=false, Name="flagID", DataFormat=DataFormat.TwosComplement), DefaultValue(-1)]
        public int flagID
        {
            get
            {
                return this._flagID;
            }
            set
            {
                this._flagID = value;
            }
        }

        /// <summary>
        /// Holds any tags unknown to this contract, created only when createIfMissing is true, so
        /// they are written back on reserialization.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
