/*
 * Defines the battle-phase messages that protobuf-net converts to and from Protocol Buffers bytes,
 * one contract per message, with each property bound to a fixed field number. The classes hold
 * data only. The serializer matches fields by number, so the numbers, not the property names or
 * their declaration order, decide whether both ends agree. Ans_BattleOver builds the deepest tree:
 * its PlayerBattleSettle list nests an optional BattleInfo, an optional SettleInfo that holds an
 * OfficerSettleInfo list, and a DropGoodsInfo list. Ans_NotifyOwnerUpdate carries a list of
 * AIOwnerInfo pairs, and Ans_PlayerFireGun nests an optional FirePosition. Every class keeps an
 * extension object, so fields it does not declare survive being read and written back.
 */
namespace MsgClass
{
    using System;
    using System.Collections.Generic;
    using ProtoBuf;

    /// <summary>
    /// The contract Name is the message name used in schema form only. The wire carries field
    /// numbers and values, never this name, so renaming the class does not change the bytes it
    /// produces.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_PlayerFireGun")]
    public class Ans_PlayerFireGun : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Gives the serializer a public parameterless constructor, which it uses to create an
        /// instance before it assigns the fields it decodes.
        /// </summary>
        public Ans_PlayerFireGun() {}

        /// <summary>
        /// The backing field starts at 0, so a freshly constructed message sends seat 0 unless the
        /// caller assigns a value.
        /// </summary>
        private int _shooterSeatID;
        /// <summary>
        /// IsRequired = true makes the serializer write this field even when it holds 0, so the
        /// receiver always gets an explicit value. ZigZag maps signed ints onto unsigned varints so
        /// that small negatives stay short: -1 encodes as 1 and 1 as 2, each one byte, where plain
        /// int32 encoding would spend ten bytes on -1.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"shooterSeatID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int shooterSeatID
        {
            get { return _shooterSeatID; }
            set { _shooterSeatID = value; }
        }
        /// <summary>
        /// Required like shooterSeatID, so fields 1 to 3 are written on every serialization of this
        /// message.
        /// </summary>
        private int _gunSetID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"gunSetID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int gunSetID
        {
            get { return _gunSetID; }
            set { _gunSetID = value; }
        }
        private int _barrelID;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"barrelID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int barrelID
        {
            get { return _barrelID; }
            set { _barrelID = value; }
        }
        /// <summary>
        /// A nested message that is left null is not written at all. When reading, it stays null
        /// unless field 4 is present, so code that uses firePos must check for null first.
        /// </summary>
        private FirePosition _firePos = null;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"firePos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(FirePosition))]
        public FirePosition firePos
        {
            get { return _firePos; }
            set { _firePos = value; }
        }
        /// <summary>
        /// No initializer, but an int field already starts at 0, which matches the DefaultValue, so
        /// the writer's skip rule and the reader's fallback agree.
        /// </summary>
        private int _hitID;
        /// <summary>
        /// An optional field whose DefaultValue is 0 is skipped on write whenever it holds 0. The
        /// receiver's field starts at 0 and keeps that value when field 5 is absent, so "not sent"
        /// and "sent as zero" look the same on arrival.
        /// </summary>
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"hitID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int hitID
        {
            get { return _hitID; }
            set { _hitID = value; }
        }
        /// <summary>
        /// The initializer and the DefaultValue attribute must agree. The writer omits the
        /// attribute's value, and the reader falls back to the initializer, so a mismatch would
        /// turn one value into the other across a round trip.
        /// </summary>
        private int _ammoSetUsing = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"ammoSetUsing", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ammoSetUsing
        {
            get { return _ammoSetUsing; }
            set { _ammoSetUsing = value; }
        }
        /// <summary>
        /// Follows the same skip-when-zero rule, so a randomID of 0 never reaches the wire and
        /// arrives as 0 only through the initial field value.
        /// </summary>
        private int _randomID;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"randomID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int randomID
        {
            get { return _randomID; }
            set { _randomID = value; }
        }

        /// <summary>
        /// Starts null. The serializer fills it with any fields whose numbers this contract lacks,
        /// for example a field 8 sent by a peer with a larger contract, and writes them back out
        /// when this instance is serialized again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Delegates to Extensible.GetExtensionObject. That call returns the stored object, creates
        /// one on demand when createIfMissing is true, and otherwise returns null while nothing is
        /// stored. The ref lets it store a newly created object in this instance's field.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Three required ints and one optional one. Fields 1 to 3 are written on every serialization;
    /// hitID is written only when it is nonzero.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_ConfirmHit")]
    public class Req_ConfirmHit : global::ProtoBuf.IExtensible
    {
        public Req_ConfirmHit() {}

        private int _shooterSeatID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"shooterSeatID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int shooterSeatID
        {
            get { return _shooterSeatID; }
            set { _shooterSeatID = value; }
        }
        private int _targetSeatID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"targetSeatID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int targetSeatID
        {
            get { return _targetSeatID; }
            set { _targetSeatID = value; }
        }
        private int _hitPart;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"hitPart", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int hitPart
        {
            get { return _hitPart; }
            set { _hitPart = value; }
        }
        /// <summary>
        /// Same name and encoding as Ans_PlayerFireGun.hitID, but it sits at field number 4 here
        /// rather than 5. Field numbers are scoped to their own message, so the two never collide.
        /// </summary>
        private int _hitID;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"hitID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int hitID
        {
            get { return _hitID; }
            set { _hitID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// Combines two required seat numbers with two repeated int lists and one optional int. An
    /// instance with empty lists and bulletType 0 therefore serializes only fields 1 and 2.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_ConfirmHit")]
    public class Ans_ConfirmHit : global::ProtoBuf.IExtensible
    {
        public Ans_ConfirmHit() {}

        private int _shooterSeatID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"shooterSeatID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int shooterSeatID
        {
            get { return _shooterSeatID; }
            set { _shooterSeatID = value; }
        }
        private int _targetSeatID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"targetSeatID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int targetSeatID
        {
            get { return _targetSeatID; }
            set { _targetSeatID = value; }
        }
        /// <summary>
        /// A repeated field with no IsPacked flag, so each element is written as its own tag
        /// followed by a ZigZag varint. For example, [100, -5] writes field 3 twice, with values
        /// 200 and 9. An empty list writes nothing, and the reader then sees an empty list.
        /// </summary>
        private readonly List<int> _shipHP = new List<int>();
        [global::ProtoBuf.ProtoMember(3, Name=@"shipHP", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public List<int> shipHP
        {
            // There is no setter. The list is created once per instance and the serializer adds
            // decoded items to that same list, so callers fill it with Add rather than assigning a
            // new list.
            get { return _shipHP; }
        }
  
        /// <summary>
        /// Encoded the same way as shipHP under field 4. The message does not link the two lists,
        /// and nothing in this class checks that their lengths match.
        /// </summary>
        private readonly List<int> _partHP = new List<int>();
        [global::ProtoBuf.ProtoMember(4, Name=@"partHP", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public List<int> partHP
        {
            get { return _partHP; }
        }
  
        /// <summary>
        /// Written only when nonzero. A reader that finds field 5 absent keeps 0.
        /// </summary>
        private int _bulletType = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"bulletType", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int bulletType
        {
            get { return _bulletType; }
            set { _bulletType = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Two required seat numbers are followed by three optional ints. Only respawnTime has a
    /// non-zero default, which changes which of its values are skipped.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_Wreck")]
    public class Ans_Wreck : global::ProtoBuf.IExtensible
    {
        public Ans_Wreck() {}

        private int _wreckSeatID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"wreckSeatID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int wreckSeatID
        {
            get { return _wreckSeatID; }
            set { _wreckSeatID = value; }
        }
        private int _winSeatID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"winSeatID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int winSeatID
        {
            get { return _winSeatID; }
            set { _winSeatID = value; }
        }
        /// <summary>
        /// The only optional int in this document whose default is not 0. The value -1 is both the
        /// initializer and the DefaultValue, so -1 is left off the wire and a reader missing field
        /// 3 keeps -1. A 0, by contrast, is written explicitly, as ZigZag 0.
        /// </summary>
        private int _respawnTime = -1;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"respawnTime", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int respawnTime
        {
            get { return _respawnTime; }
            set { _respawnTime = value; }
        }
        /// <summary>
        /// Both reason fields follow the zero-default rule. When no reason is set, neither field
        /// costs any bytes, and the reader sees 0 for each.
        /// </summary>
        private int _wreckReason = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"wreckReason", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int wreckReason
        {
            get { return _wreckReason; }
            set { _wreckReason = value; }
        }
        private int _wreckSubReason = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"wreckSubReason", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int wreckSubReason
        {
            get { return _wreckSubReason; }
            set { _wreckSubReason = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Declares no fields. A serialized instance is zero bytes long unless extension data, kept
    /// from an earlier read, is written back out.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_NotifyNextStage")]
    public class Ans_NotifyNextStage : global::ProtoBuf.IExtensible
    {
        public Ans_NotifyNextStage() {}

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_ConfirmNextStage")]
    public class Req_ConfirmNextStage : global::ProtoBuf.IExtensible
    {
        public Req_ConfirmNextStage() {}

        /// <summary>
        /// Stored as an int, not a bool, and written only when nonzero. An absent field 1 and an
        /// explicit 0 both read back as 0.
        /// </summary>
        private int _isNextStage = default(int);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"isNextStage", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int isNextStage
        {
            get { return _isNextStage; }
            set { _isNextStage = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Both fields are required, so every serialization writes pointID and seatID, including when
    /// either is 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_HoldCapturePoint")]
    public class Req_HoldCapturePoint : global::ProtoBuf.IExtensible
    {
        public Req_HoldCapturePoint() {}

        private int _pointID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"pointID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int pointID
        {
            get { return _pointID; }
            set { _pointID = value; }
        }
        private int _seatID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"seatID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int seatID
        {
            get { return _seatID; }
            set { _seatID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_NotifyOwnerUpdate")]
    public class Ans_NotifyOwnerUpdate : global::ProtoBuf.IExtensible
    {
        public Ans_NotifyOwnerUpdate() {}

        /// <summary>
        /// Each AIOwnerInfo is written as a length-prefixed nested message under field 1, in list
        /// order. Reading adds them to this list in the order they were received, and an empty list
        /// writes nothing.
        /// </summary>
        private readonly List<AIOwnerInfo> _aiOwnerInfo = new List<AIOwnerInfo>();
        [global::ProtoBuf.ProtoMember(1, Name=@"aiOwnerInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<AIOwnerInfo> aiOwnerInfo
        {
            get { return _aiOwnerInfo; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// A pair of required seat numbers, so each list element always carries both values, even when
    /// one is 0.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AIOwnerInfo")]
    public class AIOwnerInfo : global::ProtoBuf.IExtensible
    {
        public AIOwnerInfo() {}

        private int _seatID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"seatID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int seatID
        {
            get { return _seatID; }
            set { _seatID = value; }
        }
        private int _ownerSeatID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"ownerSeatID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int ownerSeatID
        {
            get { return _ownerSeatID; }
            set { _ownerSeatID = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// winTeam is always written. battleID is written only when nonzero. Each playerBattleSettle
    /// entry becomes its own length-prefixed field 3.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_BattleOver")]
    public class Ans_BattleOver : global::ProtoBuf.IExtensible
    {
        public Ans_BattleOver() {}

        private int _winTeam;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"winTeam", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int winTeam
        {
            get { return _winTeam; }
            set { _winTeam = value; }
        }
        private int _battleID = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"battleID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int battleID
        {
            get { return _battleID; }
            set { _battleID = value; }
        }
        /// <summary>
        /// Holds one entry per item added. The serializer does not check that seatID values in the
        /// list are unique, so duplicate seats pass through as separate entries.
        /// </summary>
        private readonly List<PlayerBattleSettle> _playerBattleSettle = new List<PlayerBattleSettle>();
        [global::ProtoBuf.ProtoMember(3, Name=@"playerBattleSettle", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PlayerBattleSettle> playerBattleSettle
        {
            get { return _playerBattleSettle; }
        }
  
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Only seatID is required. The two nested messages default to null and are omitted while null,
    /// the drop list is omitted while empty, and the three scalars are omitted at their defaults.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerBattleSettle")]
    public class PlayerBattleSettle : global::ProtoBuf.IExtensible
    {
        public PlayerBattleSettle() {}

        private int _seatID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"seatID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int seatID
        {
            get { return _seatID; }
            set { _seatID = value; }
        }
        /// <summary>
        /// Omitted from the output while null, and null after reading unless field 2 arrives.
        /// Callers must check it before reading its members.
        /// </summary>
        private BattleInfo _battleInfo = null;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"battleInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(BattleInfo))]
        public BattleInfo battleInfo
        {
            get { return _battleInfo; }
            set { _battleInfo = value; }
        }
        /// <summary>
        /// Follows the same null rule as battleInfo. When present, it carries its own nested
        /// officers list, so a null settleInfo also means no officer entries.
        /// </summary>
        private SettleInfo _settleInfo = null;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"settleInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(default(SettleInfo))]
        public SettleInfo settleInfo
        {
            get { return _settleInfo; }
            set { _settleInfo = value; }
        }
        /// <summary>
        /// Every DropGoodsInfo in this list is a separate length-prefixed field 4 entry, and
        /// reading adds them in wire order.
        /// </summary>
        private readonly List<DropGoodsInfo> _dropGoodsInfos = new List<DropGoodsInfo>();
        [global::ProtoBuf.ProtoMember(4, Name=@"dropGoodsInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<DropGoodsInfo> dropGoodsInfos
        {
            get { return _dropGoodsInfos; }
        }
  
        /// <summary>
        /// Stored as an int rather than a bool, so any nonzero value is sent. Code that reads it
        /// sees the exact number, not a true/false value.
        /// </summary>
        private int _isVip = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"isVip", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int isVip
        {
            get { return _isVip; }
            set { _isVip = value; }
        }
        /// <summary>
        /// Has no initializer, unlike its neighbours, but the field still starts at 0, which
        /// matches its DefaultValue, so omitted and zero values read back the same way.
        /// </summary>
        private int _dockID;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"dockID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int dockID
        {
            get { return _dockID; }
            set { _dockID = value; }
        }
        /// <summary>
        /// A bool with DataFormat.Default goes out as a varint 0 or 1. Because the DefaultValue is
        /// false, only true is ever written.
        /// </summary>
        private bool _isMvp = false;
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"isMvp", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(default(bool))]
        public bool isMvp
        {
            get { return _isMvp; }
            set { _isMvp = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// goodsType is always written, while goodsID and goodsNum are written only when nonzero. A
    /// receiver that gets just field 1 therefore sees 0 for the other two.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DropGoodsInfo")]
    public class DropGoodsInfo : global::ProtoBuf.IExtensible
    {
        public DropGoodsInfo() {}

        private int _goodsType;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"goodsType", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int goodsType
        {
            get { return _goodsType; }
            set { _goodsType = value; }
        }
        private int _goodsID = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"goodsID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int goodsID
        {
            get { return _goodsID; }
            set { _goodsID = value; }
        }
        private int _goodsNum = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"goodsNum", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int goodsNum
        {
            get { return _goodsNum; }
            set { _goodsNum = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Every member is optional, so an instance whose ints are all 0 and whose officers list is
    /// empty serializes to zero bytes.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SettleInfo")]
    public class SettleInfo : global::ProtoBuf.IExtensible
    {
        public SettleInfo() {}

        private int _playerLevel = default(int);
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"playerLevel", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int playerLevel
        {
            get { return _playerLevel; }
            set { _playerLevel = value; }
        }
        /// <summary>
        /// Signed change values are where ZigZag pays off. A negative change such as -30 encodes as
        /// 59 and fits in one byte, where it would take ten bytes as a plain int32.
        /// </summary>
        private int _chgPlayerExp = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"chgPlayerExp", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int chgPlayerExp
        {
            get { return _chgPlayerExp; }
            set { _chgPlayerExp = value; }
        }
        private int _playerExp = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"playerExp", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int playerExp
        {
            get { return _playerExp; }
            set { _playerExp = value; }
        }
        private int _chgActiveDocks = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"chgActiveDocks", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int chgActiveDocks
        {
            get { return _chgActiveDocks; }
            set { _chgActiveDocks = value; }
        }
        private int _chgNormalMoney = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"chgNormalMoney", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int chgNormalMoney
        {
            get { return _chgNormalMoney; }
            set { _chgNormalMoney = value; }
        }
        private int _chgGoldMoney = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"chgGoldMoney", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int chgGoldMoney
        {
            get { return _chgGoldMoney; }
            set { _chgGoldMoney = value; }
        }
        private int _nationLevel = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"nationLevel", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int nationLevel
        {
            get { return _nationLevel; }
            set { _nationLevel = value; }
        }
        private int _chgNationExp = default(int);
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"chgNationExp", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int chgNationExp
        {
            get { return _chgNationExp; }
            set { _chgNationExp = value; }
        }
        private int _nationExp = default(int);
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"nationExp", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int nationExp
        {
            get { return _nationExp; }
            set { _nationExp = value; }
        }
        private int _retType = default(int);
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"retType", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int retType
        {
            get { return _retType; }
            set { _retType = value; }
        }
        private int _repairTime = default(int);
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"repairTime", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int repairTime
        {
            get { return _repairTime; }
            set { _repairTime = value; }
        }
        private int _chgServiceTime = default(int);
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"chgServiceTime", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int chgServiceTime
        {
            get { return _chgServiceTime; }
            set { _chgServiceTime = value; }
        }
        private int _chgOfficerExp = default(int);
        [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"chgOfficerExp", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int chgOfficerExp
        {
            get { return _chgOfficerExp; }
            set { _chgOfficerExp = value; }
        }
        /// <summary>
        /// The officers list uses field 14. As with the other lists, elements are written one per
        /// entry, and reading adds them to this same list instance.
        /// </summary>
        private readonly List<OfficerSettleInfo> _officers = new List<OfficerSettleInfo>();
        [global::ProtoBuf.ProtoMember(14, Name=@"officers", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<OfficerSettleInfo> officers
        {
            get { return _officers; }
        }
  
        /// <summary>
        /// Field numbers 1 to 15 fit in a one-byte tag, so every field up to this one costs one tag
        /// byte. A field numbered 16 or above would take two tag bytes per occurrence.
        /// </summary>
        private int _chgMedal = default(int);
        [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"chgMedal", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int chgMedal
        {
            get { return _chgMedal; }
            set { _chgMedal = value; }
        }
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// dataID is the only required field. level, exp and skilful are each written only when nonzero
    /// and read back as 0 when absent.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"OfficerSettleInfo")]
    public class OfficerSettleInfo : global::ProtoBuf.IExtensible
    {
        public OfficerSettleInfo() {}

        /// <summary>
        /// Because dataID is required, it is written even when it is 0, so every officer entry
        /// carries at least this field.
        /// </summary>
        private int _dataID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"dataID", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        public int dataID
        {
            get { return _dataID; }
            set { _dataID = value; }
        }
        private int _level = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        private int _exp = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int exp
        {
            get { return _exp; }
            set { _exp = value; }
        }
        private int _skilful = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"skilful", DataFormat = global::ProtoBuf.DataFormat.ZigZag)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int skilful
        {
            get { return _skilful; }
            set { _skilful = value; }
        }
        /// <summary>
        /// Works the same way as the extension object in every other class here. Unknown fields
        /// read into an OfficerSettleInfo are kept per list element and are written back when that
        /// element is serialized again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
