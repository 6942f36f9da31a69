/*
 * Defines protobuf-net message classes for battle traffic: per-player battle statistics, ammo-set
 * changes, remaining-time and team-score refreshes, respawns, officer deaths, control-point
 * updates, half-time settlement, mission sweeps, debuffs and ship HP changes. The ProtoMember tag
 * numbers and data formats set the wire layout, not the property names, so both peers must agree
 * on tags and types. Some messages nest others by reference: Ans_RefreshTeamScore holds
 * BattleTeamInfo items, Ans_SweepMission holds PerSweepMissionInfo items, and Ans_Debuff wraps one
 * DebuffInfo. Every class keeps its own extension store, so fields under tags it does not declare
 * are kept rather than lost.
 */
using MsgClass;
namespace MsgClass{
	/// <summary>
	/// All fifteen members are optional and default to zero, so a new instance serializes to an
	/// empty body. Only counters that differ from zero take up bytes on the wire.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleInfo")]
	public class BattleInfo : global::ProtoBuf.IExtensible
	{
		public BattleInfo() {}
		
		/// <summary>
		/// The C# default of 0 for this backing field matches the DefaultValue below. That match is
		/// what lets an absent tag 1 read back as the same 0 the sender skipped.
		/// </summary>
		private int _hits;
		/// <summary>
		/// Tag 1 is a varint. hits = 3 is written as the key byte 0x08, which is (1 &lt;&lt; 3) |
		/// 0, followed by 0x03. hits = 0 is left out entirely.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"hits", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int hits
		{
			get { return _hits; }
			set { _hits = value; }
		}
		private int _shipSunk;
		/// <summary>
		/// TwosComplement is plain varint, not zigzag. Counts from 0 to 127 take one byte, but a
		/// negative value would take ten.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"shipSunk", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int shipSunk
		{
			get { return _shipSunk; }
			set { _shipSunk = value; }
		}
		private int _damageToken;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"damageToken", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int damageToken
		{
			get { return _damageToken; }
			set { _damageToken = value; }
		}
		private int _shipSunkPoint;
		/// <summary>
		/// ProtoMemberAttribute and ProtoMember are the same attribute, because C# lets the
		/// Attribute suffix be dropped. The two spellings mixed through this class behave the same.
		/// </summary>
		[global::ProtoBuf.ProtoMemberAttribute(4, IsRequired = false, Name=@"shipSunkPoint", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int shipSunkPoint
		{
			get { return _shipSunkPoint; }
			set { _shipSunkPoint = value; }
		}
		private int _friendlyHits;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"friendlyHits", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int friendlyHits
		{
			get { return _friendlyHits; }
			set { _friendlyHits = value; }
		}
		private int _teamKillDamage;
		[global::ProtoBuf.ProtoMemberAttribute(6, IsRequired = false, Name=@"teamKillDamage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int teamKillDamage
		{
			get { return _teamKillDamage; }
			set { _teamKillDamage = value; }
		}
		private int _damageByTeam;
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"damageByTeam", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int damageByTeam
		{
			get { return _damageByTeam; }
			set { _damageByTeam = value; }
		}
		private int _friendlySunk;
		/// <summary>
		/// Tags run from 1 to 15 in declaration order, so each key in this class fits in a single
		/// byte.
		/// </summary>
		[global::ProtoBuf.ProtoMemberAttribute(8, IsRequired = false, Name=@"friendlySunk", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int friendlySunk
		{
			get { return _friendlySunk; }
			set { _friendlySunk = value; }
		}
		private int _shotDownWarPlane;
		[global::ProtoBuf.ProtoMemberAttribute(9, IsRequired = false, Name=@"shotDownWarPlane", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int shotDownWarPlane
		{
			get { return _shotDownWarPlane; }
			set { _shotDownWarPlane = value; }
		}
		private int _friendlySDWarPlane;
		[global::ProtoBuf.ProtoMemberAttribute(10, IsRequired = false, Name=@"friendlySDWarPlane", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int friendlySDWarPlane
		{
			get { return _friendlySDWarPlane; }
			set { _friendlySDWarPlane = value; }
		}
		private int _beSunked;
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"beSunked", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int beSunked
		{
			get { return _beSunked; }
			set { _beSunked = value; }
		}
		private int _damageByEnemy;
		[global::ProtoBuf.ProtoMemberAttribute(12, IsRequired = false, Name=@"damageByEnemy", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int damageByEnemy
		{
			get { return _damageByEnemy; }
			set { _damageByEnemy = value; }
		}
		private int _enemyFireCount;
		[global::ProtoBuf.ProtoMemberAttribute(13, IsRequired = false, Name=@"enemyFireCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int enemyFireCount
		{
			get { return _enemyFireCount; }
			set { _enemyFireCount = value; }
		}
		private int _enemyWaterCount;
		[global::ProtoBuf.ProtoMemberAttribute(14, IsRequired = false, Name=@"enemyWaterCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int enemyWaterCount
		{
			get { return _enemyWaterCount; }
			set { _enemyWaterCount = value; }
		}
		private float _battleGrade;
		/// <summary>
		/// Tag 15 is the last tag whose key still fits in one byte: (15 &lt;&lt; 3) | 5 = 125, or
		/// 0x7D. Wire type 5 is used because FixedSize writes the float as a four-byte fixed32.
		/// </summary>
		[global::ProtoBuf.ProtoMemberAttribute(15, IsRequired = false, Name=@"battleGrade", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
		[global::System.ComponentModel.DefaultValue(default(float))]
		public float battleGrade
		{
			get { return _battleGrade; }
			set { _battleGrade = value; }
		}
		/// <summary>
		/// Holds any fields read from the wire whose tags this class does not declare. protobuf-net
		/// writes them back out when the object is serialized again, so a peer with a wider layout
		/// does not lose data that passes through here.
		/// </summary>
		private global::ProtoBuf.IExtension extensionObject;
		/// <summary>
		/// This is an explicit IExtensible implementation that protobuf-net calls.
		/// Extensible.GetExtensionObject creates the store only when createIfMissing is true, so a
		/// message that never meets an unknown field never allocates one.
		/// </summary>
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Holds one required seat ID and a repeated list of gun-set IDs. If the list is empty, only
	/// tag 1 is written.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_ChangeAmmoSet")]
	public class Req_ChangeAmmoSet : global::ProtoBuf.IExtensible
	{
		public Req_ChangeAmmoSet() {}
		
		private int _seatID;
		/// <summary>
		/// Because IsRequired is true, seatID is always written, even when it is 0. This differs
		/// from the optional members of BattleInfo.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"seatID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int seatID
		{
			get { return _seatID; }
			set { _seatID = value; }
		}
		/// <summary>
		/// The list is created here and exposed without a setter, so deserialization adds items to
		/// this instance's list instead of replacing it. Deserializing into an object that already
		/// holds items therefore merges the old and new items.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _gunSetID = new global::System.Collections.Generic.List<int>();
		/// <summary>
		/// The list is not packed, so each element carries its own key. gunSetID = [4, 7] encodes
		/// as 0x10 0x04 0x10 0x07, where 0x10 is (2 &lt;&lt; 3) | 0. Order and duplicates are kept.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, Name=@"gunSetID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> gunSetID
		{
			get { return _gunSetID; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Declares no fields, so an instance serializes to zero bytes. Its body is byte-for-byte the
	/// same as that of Req_RefreshTeamScore, so only something outside the body can tell the two
	/// requests apart.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_RefreshRemainTime")]
	public class Req_RefreshRemainTime : global::ProtoBuf.IExtensible
	{
		public Req_RefreshRemainTime() {}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_RefreshRemainTime")]
	public class Ans_RefreshRemainTime : global::ProtoBuf.IExtensible
	{
		public Ans_RefreshRemainTime() {}
		
		private int _endTime;
		/// <summary>
		/// Optional with a default of 0, so endTime = 0 is not sent. A receiver cannot tell an
		/// explicit 0 from an absent field.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int endTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	
	/// <summary>
	/// Also has no members besides the extension store, so it too encodes as an empty body. Any
	/// fields a peer adds under new tags are kept rather than rejected.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_RefreshTeamScore")]
	public class Req_RefreshTeamScore : global::ProtoBuf.IExtensible
	{
		public Req_RefreshTeamScore() {}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_RefreshTeamScore")]
	public class Ans_RefreshTeamScore : global::ProtoBuf.IExtensible
	{
		public Ans_RefreshTeamScore() {}
		
		private readonly global::System.Collections.Generic.List<MsgClass.BattleTeamInfo> _battleTeamInfo = new global::System.Collections.Generic.List<MsgClass.BattleTeamInfo>();
		/// <summary>
		/// DataFormat.Default writes each BattleTeamInfo as its own length-delimited entry under
		/// tag 1, with key byte 0x0A, in list order. An empty list writes nothing.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, Name=@"battleTeamInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<MsgClass.BattleTeamInfo> battleTeamInfo
		{
			get { return _battleTeamInfo; }
		}
	
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// battleTeamID is required but battleScore is optional, so a team with a score of 0 is written
	/// as its ID alone. For battleTeamID = 2 the entry body is 0x08 0x02.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleTeamInfo")]
	public class BattleTeamInfo : global::ProtoBuf.IExtensible
	{
		public BattleTeamInfo() {}
		
		private int _battleTeamID;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"battleTeamID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int battleTeamID
		{
			get { return _battleTeamID; }
			set { _battleTeamID = value; }
		}
		private int _battleScore;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"battleScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int battleScore
		{
			get { return _battleScore; }
			set { _battleScore = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Combines a required seat and sync snapshot with two HP lists and optional player, owner-seat
	/// and status values. Its shipHP and partHP use tags 3 and 4, while Ans_ShipHPChange puts lists
	/// of the same names on tags 2 and 3, so neither message's bytes read correctly as the other.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_PlayerRespawn")]
	public class Ans_PlayerRespawn : global::ProtoBuf.IExtensible
	{
		public Ans_PlayerRespawn() {}
		
		private int _seatID;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"seatID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int seatID
		{
			get { return _seatID; }
			set { _seatID = value; }
		}
		/// <summary>
		/// Starts as null. After deserialization it holds the SyncInfo that tag 2 carried as a
		/// length-delimited sub-message.
		/// </summary>
		private MsgClass.SyncInfo _syncInfo = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"syncInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public MsgClass.SyncInfo syncInfo
		{
			get { return _syncInfo; }
			set { _syncInfo = value; }
		}
		/// <summary>
		/// The two HP lists are separate repeated fields. Nothing here ties their lengths or
		/// element order to each other.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _shipHP = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(3, Name=@"shipHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> shipHP
		{
			get { return _shipHP; }
		}
	
		private readonly global::System.Collections.Generic.List<int> _partHP = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(4, Name=@"partHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> partHP
		{
			get { return _partHP; }
		}
	
		private int _playerID;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"playerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int playerID
		{
			get { return _playerID; }
			set { _playerID = value; }
		}
		private int _ownerSeatID;
		/// <summary>
		/// Optional with a default of 0, so an ownerSeatID of 0 is not sent and reads back as 0
		/// when tag 6 is absent.
		/// </summary>
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"ownerSeatID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int ownerSeatID
		{
			get { return _ownerSeatID; }
			set { _ownerSeatID = value; }
		}
		private int _status;
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int status
		{
			get { return _status; }
			set { _status = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Carries only a required seat ID. seatID = 0 is still written as 0x08 0x00 because the member
	/// is required.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_GetOfficerDeathInfo")]
	public class Req_GetOfficerDeathInfo : global::ProtoBuf.IExtensible
	{
		public Req_GetOfficerDeathInfo() {}
		
		private int _seatID;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"seatID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int seatID
		{
			get { return _seatID; }
			set { _seatID = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Uses the same tags, types and formats as Ans_NotifyOfficerDead below: seatID on tag 1 and
	/// the repeated deadDataID on tag 2. The encoded bodies of the two messages are therefore
	/// interchangeable.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_OfficerDeathInfo")]
	public class Ans_OfficerDeathInfo : global::ProtoBuf.IExtensible
	{
		public Ans_OfficerDeathInfo() {}
		
		private int _seatID;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"seatID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int seatID
		{
			get { return _seatID; }
			set { _seatID = value; }
		}
		/// <summary>
		/// Values keep their wire order and duplicates are not removed. The list is empty, not
		/// null, when tag 2 never appears.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _deadDataID = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(2, Name=@"deadDataID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> deadDataID
		{
			get { return _deadDataID; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_NotifyOfficerDead")]
	public class Ans_NotifyOfficerDead : global::ProtoBuf.IExtensible
	{
		public Ans_NotifyOfficerDead() {}
		
		private int _seatID;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"seatID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int seatID
		{
			get { return _seatID; }
			set { _seatID = value; }
		}
		/// <summary>
		/// With no setter, callers fill this list with Add or AddRange on the existing instance
		/// instead of assigning a new list.
		/// </summary>
		private readonly global::System.Collections.Generic.List<int> _deadDataID = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(2, Name=@"deadDataID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> deadDataID
		{
			get { return _deadDataID; }
		}

		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Only pointID is required. The other four members are sent only when they differ from their
	/// defaults.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_CPInfoUpdate")]
	public class Ans_CPInfoUpdate : global::ProtoBuf.IExtensible
	{
		public Ans_CPInfoUpdate() {}
		
		private int _pointID;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"pointID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int pointID
		{
			get { return _pointID; }
			set { _pointID = value; }
		}
		/// <summary>
		/// The initializer of -1 must equal the DefaultValue below. holdTeam = -1 is skipped on
		/// write, and an absent tag 2 reads back as -1. If the initializer were 0, a skipped -1
		/// would arrive as 0.
		/// </summary>
		private int _holdTeam = (int)-1;
		/// <summary>
		/// Since -1 is the default it is never sent, which also avoids the ten-byte varint a
		/// negative value costs. holdTeam = 0 differs from the default and is written as 0x10 0x00.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"holdTeam", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue((int)-1)]
		public int holdTeam
		{
			get { return _holdTeam; }
			set { _holdTeam = value; }
		}
		private int _holdTime;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"holdTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int holdTime
		{
			get { return _holdTime; }
			set { _holdTime = value; }
		}
		private int _status;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int status
		{
			get { return _status; }
			set { _status = value; }
		}
		private int _timeFlag;
		/// <summary>
		/// Defaults to 0 like holdTime and status. Unlike holdTeam, a value of 0 here is
		/// indistinguishable from absence.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"timeFlag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int timeFlag
		{
			get { return _timeFlag; }
			set { _timeFlag = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Both members are optional. With battleID at 0 and playerBattleSettle left null, the message
	/// body is empty.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_HalfSettle")]
	public class Ans_HalfSettle : global::ProtoBuf.IExtensible
	{
		public Ans_HalfSettle() {}
		
		private int _battleID;
		[global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"battleID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int battleID
		{
			get { return _battleID; }
			set { _battleID = value; }
		}
		/// <summary>
		/// A DefaultValue of null makes an absent sub-message the default. It is written only when
		/// assigned, and a receiver sees null when tag 2 is missing.
		/// </summary>
		private MsgClass.PlayerBattleSettle _playerBattleSettle = null;
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"playerBattleSettle", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue(default(MsgClass.PlayerBattleSettle))]
		public MsgClass.PlayerBattleSettle playerBattleSettle
		{
			get { return _playerBattleSettle; }
			set { _playerBattleSettle = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Two required IDs are followed by two optional members whose defaults are not zero: nationID
	/// is -1 and sweepCount is 1.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_SweepMission")]
	public class Req_SweepMission : global::ProtoBuf.IExtensible
	{
		public Req_SweepMission() {}
		
		private int _missionID;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"missionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int missionID
		{
			get { return _missionID; }
			set { _missionID = value; }
		}
		private int _dockID;
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"dockID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int dockID
		{
			get { return _dockID; }
			set { _dockID = value; }
		}
		/// <summary>
		/// Follows the same -1 pattern as holdTeam. A request that leaves nationID at -1 sends no
		/// tag 3, and the receiver's initializer restores -1.
		/// </summary>
		private int _nationID = (int)-1;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"nationID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue((int)-1)]
		public int nationID
		{
			get { return _nationID; }
			set { _nationID = value; }
		}
		/// <summary>
		/// The initializer matches the default of 1, so a request left at 1 sends no tag 4 and
		/// still reads back as 1. A request for 0 sweeps is written explicitly as 0x20 0x00, where
		/// 0x20 is (4 &lt;&lt; 3) | 0.
		/// </summary>
		private int _sweepCount = (int)1;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"sweepCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue((int)1)]
		public int sweepCount
		{
			get { return _sweepCount; }
			set { _sweepCount = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_SweepMission")]
	public class Ans_SweepMission : global::ProtoBuf.IExtensible
	{
		public Ans_SweepMission() {}
		
		private readonly global::System.Collections.Generic.List<MsgClass.PerSweepMissionInfo> _sweepInfos = new global::System.Collections.Generic.List<MsgClass.PerSweepMissionInfo>();
		/// <summary>
		/// Holds one PerSweepMissionInfo per entry, each length-delimited under tag 1 and kept in
		/// list order.
		/// </summary>
		[global::ProtoBuf.ProtoMember(1, Name=@"sweepInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<MsgClass.PerSweepMissionInfo> sweepInfos
		{
			get { return _sweepInfos; }
		}
	
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Pairs one required settlement record with a repeated list of drop entries. Either can be
	/// looked at without the other, but both arrive in the same message.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PerSweepMissionInfo")]
	public class PerSweepMissionInfo : global::ProtoBuf.IExtensible
	{
		public PerSweepMissionInfo() {}
		
		/// <summary>
		/// There is no initializer, so this stays null until it is assigned or read from tag 1.
		/// </summary>
		private MsgClass.SettleInfo _settleInfo;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"settleInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public MsgClass.SettleInfo settleInfo
		{
			get { return _settleInfo; }
			set { _settleInfo = value; }
		}
		private readonly global::System.Collections.Generic.List<MsgClass.DropGoodsInfo> _dropGoodsInfos = new global::System.Collections.Generic.List<MsgClass.DropGoodsInfo>();
		[global::ProtoBuf.ProtoMember(2, Name=@"dropGoodsInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public global::System.Collections.Generic.List<MsgClass.DropGoodsInfo> dropGoodsInfos
		{
			get { return _dropGoodsInfos; }
		}
	
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Wraps exactly one required DebuffInfo under tag 1. All debuff data lives in the nested
	/// message.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_Debuff")]
	public class Ans_Debuff : global::ProtoBuf.IExtensible
	{
		public Ans_Debuff() {}
		
		private MsgClass.DebuffInfo _debuffInfo;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"debuffInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
		public MsgClass.DebuffInfo debuffInfo
		{
			get { return _debuffInfo; }
			set { _debuffInfo = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The first three members are required and always written, even when 0. shooterSeatID and
	/// hitPart are sent only when they differ from their defaults.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DebuffInfo")]
	public class DebuffInfo : global::ProtoBuf.IExtensible
	{
		public DebuffInfo() {}
		
		private int _debuffType;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"debuffType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int debuffType
		{
			get { return _debuffType; }
			set { _debuffType = value; }
		}
		private int _endTime;
		/// <summary>
		/// Required here, so endTime = 0 is still written. In Ans_RefreshRemainTime the optional
		/// endTime with value 0 is left out.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"endTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int endTime
		{
			get { return _endTime; }
			set { _endTime = value; }
		}
		private int _targetSeatID;
		[global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"targetSeatID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int targetSeatID
		{
			get { return _targetSeatID; }
			set { _targetSeatID = value; }
		}
		/// <summary>
		/// Defaults to -1, matched by the initializer, so an unset shooter never reaches the wire
		/// and reads back as -1. Any shooter seat of 0 or more is written explicitly.
		/// </summary>
		private int _shooterSeatID = (int)-1;
		[global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"shooterSeatID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue((int)-1)]
		public int shooterSeatID
		{
			get { return _shooterSeatID; }
			set { _shooterSeatID = value; }
		}
		private int _hitPart;
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"hitPart", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int hitPart
		{
			get { return _hitPart; }
			set { _hitPart = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}

	/// <summary>
	/// Carries a required seat, debuff type and HP delta together with the current ship and part HP
	/// lists. shipHP and partHP use tags 2 and 3 here.
	/// </summary>
	[global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_ShipHPChange")]
	public class Ans_ShipHPChange : global::ProtoBuf.IExtensible
	{
		public Ans_ShipHPChange() {}
		
		private int _seatID;
		[global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"seatID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int seatID
		{
			get { return _seatID; }
			set { _seatID = value; }
		}
		private readonly global::System.Collections.Generic.List<int> _shipHP = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(2, Name=@"shipHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> shipHP
		{
			get { return _shipHP; }
		}
	
		private readonly global::System.Collections.Generic.List<int> _partHP = new global::System.Collections.Generic.List<int>();
		[global::ProtoBuf.ProtoMember(3, Name=@"partHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public global::System.Collections.Generic.List<int> partHP
		{
			get { return _partHP; }
		}
	
		private int _debuffType;
		/// <summary>
		/// Tag 4 comes after the two lists in declaration order. protobuf-net orders members by
		/// tag, not by their position in the source.
		/// </summary>
		[global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"debuffType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int debuffType
		{
			get { return _debuffType; }
			set { _debuffType = value; }
		}
		private int _changeHP;
		/// <summary>
		/// changeHP is required, so a change of 0 is still sent. TwosComplement sign-extends
		/// negative values to 64 bits instead of zigzag-encoding them, so changeHP = -50 costs a
		/// ten-byte varint.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"changeHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		public int changeHP
		{
			get { return _changeHP; }
			set { _changeHP = value; }
		}
		private global::ProtoBuf.IExtension extensionObject;
		global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
			{ return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
