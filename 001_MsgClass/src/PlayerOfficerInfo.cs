/*
 * Record describing one officer entry: six required integer fields (tags 1 to 6) and three
 * optional ones (tags 7 to 9), with storage for unknown fields. It is the element type of the
 * officer lists in Ans_GetPlayerOfficerInfo and Ans_GetPlayerShipDetail. Optional fields follow
 * one rule: a value equal to its DefaultValue is not written, and a reader that finds the tag
 * absent keeps the field initializer, so each initializer must equal its DefaultValue.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;

    [Serializable, ProtoContract(Name="PlayerOfficerInfo")]
    public class PlayerOfficerInfo : IExtensible
    {
        private int _createTime;
        private int _dataID;
        private int _dock;
        private int _exp;
        /// <summary>
        /// Initialized to -1 to match DefaultValue(-1). Example: setting -1 writes nothing for tag
        /// 8 and the reader's new instance starts at -1 again; any other value, such as 3, is
        /// written and read back as 3.
        /// </summary>
        private int _lastShipClass = -1;
        private int _level;
        private int _officerID;
        private int _setsID;
        private int _skilful;
        private IExtension extensionObject;

        /// <summary>
        /// Under TwosComplement a negative int is sent as a ten-byte varint, which the -1 default
        /// avoids by not being sent at all.
        /// </summary>
        [ProtoMember(8, IsRequired=false, Name="lastShipClass", DataFormat=DataFormat.TwosComplement), DefaultValue(-1)]
        public int lastShipClass
        {
            get
            {
                return this._lastShipClass;
            }
            set
            {
                this._lastShipClass = value;
            }
        }

        /// <summary>
        /// Optional with default 0, so a zero time is left off the wire and reads back as 0.
        /// </summary>
        [ProtoMember(9, IsRequired=false, Name="createTime", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int createTime
        {
            get
            {
                return this._createTime;
            }
            set
            {
                this._createTime = value;
            }
        }

        [ProtoMember(3, IsRequired=true, Name="dataID", DataFormat=DataFormat.TwosComplement)]
        public int dataID
        {
            get
            {
                return this._dataID;
            }
            set
            {
                this._dataID = value;
            }
        }

        /// <summary>
        /// Tag 1 is required and therefore always written, including when the value is 0.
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

        [ProtoMember(6, IsRequired=true, Name="exp", DataFormat=DataFormat.TwosComplement)]
        public int exp
        {
            get
            {
                return this._exp;
            }
            set
            {
                this._exp = value;
            }
        }

        [ProtoMember(5, IsRequired=true, Name="level", DataFormat=DataFormat.TwosComplement)]
        public int level
        {
            get
            {
                return this._level;
            }
            set
            {
                this._level = value;
            }
        }

        [ProtoMember(4, IsRequired=true, Name="officerID", DataFormat=DataFormat.TwosComplement)]
        public int officerID
        {
            get
            {
                return this._officerID;
            }
            set
            {
                this._officerID = value;
            }
        }

        [ProtoMember(2, IsRequired=true, Name="setsID", DataFormat=DataFormat.TwosComplement)]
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

        [ProtoMember(7, IsRequired=false, Name="skilful", DataFormat=DataFormat.TwosComplement), DefaultValue(0)]
        public int skilful
        {
            get
            {
                return this._skilful;
            }
            set
            {
                this._skilful = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
