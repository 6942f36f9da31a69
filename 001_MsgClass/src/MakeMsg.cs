/*
 * Defines the protobuf-net message contracts exchanged for ship modification, officers, rank
 * transfer, ship status and teams, each a property bag that the serializer reads and writes by tag
 * number rather than by member name or declaration order. Several Req_ types have an Ans_
 * counterpart with the same suffix, and shared contracts such as TeamInfo, TeamMemberInfo and
 * TransItem travel as nested submessages or list entries. Repeated fields are getter-only lists
 * that the serializer fills in place. Each optional field's DefaultValue equals the value the
 * field holds after construction, so an omitted field decodes to exactly that value. Every class
 * keeps an extension object so that unknown tags survive a decode and re-encode.
 */
namespace MsgClass
{
	using System;
	using System.Collections.Generic;
	using ProtoBuf;
	using System.ComponentModel;
	/// <summary>
	/// Tag 1 is marked required, so dockID is always written, even when it is 0, while the armor
	/// list may be empty.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Req_ModifyArmor")]
	public class Req_ModifyArmor : IExtensible
	{
		private int _dockID;
		[ProtoMember(1, IsRequired = true, Name=@"dockID", DataFormat = DataFormat.TwosComplement)]
		public int dockID
		{
			get { return _dockID; }
			set { _dockID = value; }
		}
		/// <summary>
		/// The list is readonly with no setter, so the serializer appends decoded values to this
		/// instance instead of assigning a new one, and the property is never null. Because the
		/// member is not marked packed, each value is written with its own tag, and an empty list
		/// writes nothing.
		/// </summary>
		private readonly List<int> _armorValues = new List<int>();
		[ProtoMember(2, Name=@"armorValues", DataFormat = DataFormat.TwosComplement)]
		public List<int> armorValues
		{
			get { return _armorValues; }
		}
		/// <summary>
		/// Holds fields whose tags this contract does not declare. Extensible.GetExtensionObject
		/// creates it only when createIfMissing is true, so a message with no unknown fields keeps
		/// it null.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Both fields are required, so a rename request always carries the dock id and the name. The
	/// name is encoded as a length-prefixed string.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Req_ChangeShipName")]
	public class Req_ChangeShipName : IExtensible
	{
		private int _dockID;
		[ProtoMember(1, IsRequired = true, Name=@"dockID", DataFormat = DataFormat.TwosComplement)]
		public int dockID
		{
			get { return _dockID; }
			set { _dockID = value; }
		}
		private string _shipName;
		[ProtoMember(2, IsRequired = true, Name=@"shipName", DataFormat = DataFormat.Default)]
		public string shipName
		{
			get { return _shipName; }
			set { _shipName = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only dockID is required. The other four ints default to 0, so a field left at 0 is not
	/// written and an absent field reads back as 0, which means a receiver cannot tell an explicit
	/// 0 from an omitted value.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Req_ModifyGun")]
	public class Req_ModifyGun : IExtensible
	{
		private int _dockID;
		[ProtoMember(1, IsRequired = true, Name=@"dockID", DataFormat = DataFormat.TwosComplement)]
		public int dockID
		{
			get { return _dockID; }
			set { _dockID = value; }
		}
		private int _setID;
		[DefaultValue(default(int))]
		[ProtoMember(2, IsRequired = false, Name=@"setID", DataFormat = DataFormat.TwosComplement)]
		public int setID
		{
			get { return _setID; }
			set { _setID = value; }
		}
		private int _bulletA;
		[DefaultValue(default(int))]
		[ProtoMember(3, IsRequired = false, Name=@"bulletA", DataFormat = DataFormat.TwosComplement)]
		public int bulletA
		{
			get { return _bulletA; }
			set { _bulletA = value; }
		}
		private int _bulletB;
		[DefaultValue(default(int))]
		[ProtoMember(4, IsRequired = false, Name=@"bulletB", DataFormat = DataFormat.TwosComplement)]
		public int bulletB
		{
			get { return _bulletB; }
			set { _bulletB = value; }
		}
		private int _gunNum;
		[DefaultValue(default(int))]
		[ProtoMember(5, IsRequired = false, Name=@"gunNum", DataFormat = DataFormat.TwosComplement)]
		public int gunNum
		{
			get { return _gunNum; }
			set { _gunNum = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only dockID is guaranteed on the wire. The gun info is an optional nested message.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Ans_ModifyGun")]
	public class Ans_ModifyGun : IExtensible
	{
		private int _dockID;
		[ProtoMember(1, IsRequired = true, Name=@"dockID", DataFormat = DataFormat.TwosComplement)]
		public int dockID
		{
			get { return _dockID; }
			set { _dockID = value; }
		}
		private PlayerShipGunInfo _shipGunInfo;
		/// <summary>
		/// The default is null: a null shipGunInfo is left off the wire, and an answer without tag
		/// 2 leaves this property null, so readers must check it before use.
		/// </summary>
		[DefaultValue(default(PlayerShipGunInfo))]
		[ProtoMember(2, IsRequired = false, Name=@"shipGunInfo", DataFormat = DataFormat.Default)]
		public PlayerShipGunInfo shipGunInfo
		{
			get { return _shipGunInfo; }
			set { _shipGunInfo = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Identifies a part by dock, part type and part set, all required. modifyType is the only
	/// optional field.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Req_ModifyParts")]
	public class Req_ModifyParts : IExtensible
	{
		private int _dockID;
		[ProtoMember(1, IsRequired = true, Name=@"dockID", DataFormat = DataFormat.TwosComplement)]
		public int dockID
		{
			get { return _dockID; }
			set { _dockID = value; }
		}
		private int _partType;
		[ProtoMember(2, IsRequired = true, Name=@"partType", DataFormat = DataFormat.TwosComplement)]
		public int partType
		{
			get { return _partType; }
			set { _partType = value; }
		}
		private int _partSet;
		[ProtoMember(3, IsRequired = true, Name=@"partSet", DataFormat = DataFormat.TwosComplement)]
		public int partSet
		{
			get { return _partSet; }
			set { _partSet = value; }
		}
		/// <summary>
		/// The initializer and DefaultValue must agree; if they differed, a message sent with the
		/// initial value would be omitted yet decode to a different number.
		/// </summary>
		private int _modifyType = default(int);
		[DefaultValue(default(int))]
		[ProtoMember(4, IsRequired = false, Name=@"modifyType", DataFormat = DataFormat.TwosComplement)]
		public int modifyType
		{
			get { return _modifyType; }
			set { _modifyType = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A single required dock id. Req_RefreshShipStatusInfo and Req_ChangeShip below have the same
	/// shape but different contract names.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Req_SellShip")]
	public class Req_SellShip : IExtensible
	{
		private int _dockID;
		[ProtoMember(1, IsRequired = true, Name=@"dockID", DataFormat = DataFormat.TwosComplement)]
		public int dockID
		{
			get { return _dockID; }
			set { _dockID = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Members are declared out of tag order, but the serializer orders fields by tag number, so
	/// dataID (tag 1) goes on the wire before modifyType (tag 2).
	/// </summary>
	[Serializable, ProtoContract(Name=@"Req_ModifyOfficer")]
	public class Req_ModifyOfficer : IExtensible
	{
		/// <summary>
		/// Optional with default 1: a modifyType of 1 is never sent, and a request without tag 2
		/// decodes as 1. The constructor value and DefaultValue must change together, or an absent
		/// field would decode to a value other than the one that was skipped.
		/// </summary>
		private int _modifyType = (int)1;
		[DefaultValue((int)1)]
		[ProtoMember(2, IsRequired = false, Name=@"modifyType", DataFormat = DataFormat.TwosComplement)]
		public int modifyType
		{
			get { return _modifyType; }
			set { _modifyType = value; }
		}
		private int _dataID;
		[ProtoMember(1, IsRequired = true, Name=@"dataID", DataFormat = DataFormat.TwosComplement)]
		public int dataID
		{
			get { return _dataID; }
			set { _dataID = value; }
		}
		/// <summary>
		/// dockID is optional here, unlike in most requests in this file: leaving it at 0 omits tag
		/// 3, and the receiver reads 0.
		/// </summary>
		private int _dockID = default(int);
		[DefaultValue(default(int))]
		[ProtoMember(3, IsRequired = false, Name=@"dockID", DataFormat = DataFormat.TwosComplement)]
		public int dockID
		{
			get { return _dockID; }
			set { _dockID = value; }
		}
		private int _setsID;
		[DefaultValue(default(int))]
		[ProtoMember(4, IsRequired = false, Name=@"setsID", DataFormat = DataFormat.TwosComplement)]
		public int setsID
		{
			get { return _setsID; }
			set { _setsID = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Tag numbering differs from Req_ModifyOfficer. Here modifyType is required and uses tag 1,
	/// and dataID is optional and uses tag 2, so the two contracts cannot decode each other's
	/// bytes.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Ans_ModifyOfficer")]
	public class Ans_ModifyOfficer : IExtensible
	{
		private int _modifyType;
		[ProtoMember(1, IsRequired = true, Name=@"modifyType", DataFormat = DataFormat.TwosComplement)]
		public int modifyType
		{
			get { return _modifyType; }
			set { _modifyType = value; }
		}
		private int _dataID;
		[DefaultValue(default(int))]
		[ProtoMember(2, IsRequired = false, Name=@"dataID", DataFormat = DataFormat.TwosComplement)]
		public int dataID
		{
			get { return _dataID; }
			set { _dataID = value; }
		}
		/// <summary>
		/// Zero or more officer entries. Decoding appends to this list, so reusing an instance for
		/// a second decode would mix the entries from both messages.
		/// </summary>
		private readonly List<PlayerOfficerInfo> _officerInfo = new List<PlayerOfficerInfo>();
		[ProtoMember(3, Name=@"officerInfo", DataFormat = DataFormat.Default)]
		public List<PlayerOfficerInfo> officerInfo
		{
			get { return _officerInfo; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// A required dataID plus any number of TransItem submessages. Each list entry is encoded as
	/// its own length-prefixed message under tag 2.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Req_TransRank")]
	public class Req_TransRank : IExtensible
	{
		private int _dataID;
		[ProtoMember(1, IsRequired = true, Name=@"dataID", DataFormat = DataFormat.TwosComplement)]
		public int dataID
		{
			get { return _dataID; }
			set { _dataID = value; }
		}
		private readonly List<TransItem> _transItem = new List<TransItem>();
		[ProtoMember(2, Name=@"transItem", DataFormat = DataFormat.Default)]
		public List<TransItem> transItem
		{
			get { return _transItem; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// All four fields are required, so each entry always carries goodsType, slotID, goodsID and
	/// count. For example, an entry with count 0 still writes a count field.
	/// </summary>
	[Serializable, ProtoContract(Name=@"TransItem")]
	public class TransItem : IExtensible
	{
		private int _goodsType;
		[ProtoMember(1, IsRequired = true, Name=@"goodsType", DataFormat = DataFormat.TwosComplement)]
		public int goodsType
		{
			get { return _goodsType; }
			set { _goodsType = value; }
		}
		private int _slotID;
		[ProtoMember(2, IsRequired = true, Name=@"slotID", DataFormat = DataFormat.TwosComplement)]
		public int slotID
		{
			get { return _slotID; }
			set { _slotID = value; }
		}
		private int _goodsID;
		[ProtoMember(3, IsRequired = true, Name=@"goodsID", DataFormat = DataFormat.TwosComplement)]
		public int goodsID
		{
			get { return _goodsID; }
			set { _goodsID = value; }
		}
		private int _count;
		[ProtoMember(4, IsRequired = true, Name=@"count", DataFormat = DataFormat.TwosComplement)]
		public int count
		{
			get { return _count; }
			set { _count = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Mirrors Req_TransRank's dataID under the same tag 1 and returns the resulting officer list
	/// under tag 2.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Ans_TransRank")]
	public class Ans_TransRank : IExtensible
	{
		private int _dataID;
		[ProtoMember(1, IsRequired = true, Name=@"dataID", DataFormat = DataFormat.TwosComplement)]
		public int dataID
		{
			get { return _dataID; }
			set { _dataID = value; }
		}
		private readonly List<PlayerOfficerInfo> _officerInfo = new List<PlayerOfficerInfo>();
		[ProtoMember(2, Name=@"officerInfo", DataFormat = DataFormat.Default)]
		public List<PlayerOfficerInfo> officerInfo
		{
			get { return _officerInfo; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"Req_RefreshShipStatusInfo")]
	public class Req_RefreshShipStatusInfo : IExtensible
	{
		private int _dockID;
		[ProtoMember(1, IsRequired = true, Name=@"dockID", DataFormat = DataFormat.TwosComplement)]
		public int dockID
		{
			get { return _dockID; }
			set { _dockID = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The status info is optional, so an answer may carry only the dock id.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Ans_RefreshShipStatusInfo")]
	public class Ans_RefreshShipStatusInfo : IExtensible
	{
		private int _dockID;
		[ProtoMember(1, IsRequired = true, Name=@"dockID", DataFormat = DataFormat.TwosComplement)]
		public int dockID
		{
			get { return _dockID; }
			set { _dockID = value; }
		}
		/// <summary>
		/// The default is null, so statusInfo is omitted when it is null, and it stays null after
		/// decoding an answer that lacks tag 2.
		/// </summary>
		private PlayerShipStatusInfo _statusInfo;
		[DefaultValue(default(PlayerShipStatusInfo))]
		[ProtoMember(2, IsRequired = false, Name=@"statusInfo", DataFormat = DataFormat.Default)]
		public PlayerShipStatusInfo statusInfo
		{
			get { return _statusInfo; }
			set { _statusInfo = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Declares no fields. With no extension data present, it serializes to an empty payload.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Req_GetPlayerTeamInfo")]
	public class Req_GetPlayerTeamInfo : IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// The team info is required, so a serialized answer always includes tag 1 with a nested
	/// TeamInfo.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Ans_GetPlayerTeamInfo")]
	public class Ans_GetPlayerTeamInfo : IExtensible
	{
		private TeamInfo _teamInfo;
		[ProtoMember(1, IsRequired = true, Name=@"teamInfo", DataFormat = DataFormat.Default)]
		public TeamInfo teamInfo
		{
			get { return _teamInfo; }
			set { _teamInfo = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Shared by Ans_GetPlayerTeamInfo and Ans_CreateTeam. Only teamID is required; everything else
	/// falls back to its default when absent.
	/// </summary>
	[Serializable, ProtoContract(Name=@"TeamInfo")]
	public class TeamInfo : IExtensible
	{
		private int _teamID;
		[ProtoMember(1, IsRequired = true, Name=@"teamID", DataFormat = DataFormat.TwosComplement)]
		public int teamID
		{
			get { return _teamID; }
			set { _teamID = value; }
		}
		/// <summary>
		/// The default is the four-character text "null", not a null reference. A name equal to
		/// "null" is not written, and a message without tag 2 yields "null" rather than an empty
		/// string.
		/// </summary>
		private string _teamName = "null";
		[DefaultValue("null")]
		[ProtoMember(2, IsRequired = false, Name=@"teamName", DataFormat = DataFormat.Default)]
		public string teamName
		{
			get { return _teamName; }
			set { _teamName = value; }
		}
		/// <summary>
		/// Optional rating that defaults to 0. A rating of 0 is left off the wire.
		/// </summary>
		private int _battleRating = default(int);
		[DefaultValue(default(int))]
		[ProtoMember(3, IsRequired = false, Name=@"battleRating", DataFormat = DataFormat.TwosComplement)]
		public int battleRating
		{
			get { return _battleRating; }
			set { _battleRating = value; }
		}
		/// <summary>
		/// Members are appended in wire order. The list is empty, not null, when no tag 4 entries
		/// arrive.
		/// </summary>
		private readonly List<TeamMemberInfo> _members = new List<TeamMemberInfo>();
		[ProtoMember(4, Name=@"members", DataFormat = DataFormat.Default)]
		public List<TeamMemberInfo> members
		{
			get { return _members; }
		}
		/// <summary>
		/// Defaults to 1, so a team with publicFlag 1 omits tag 5, and a receiver that sees no tag
		/// 5 treats the flag as 1.
		/// </summary>
		private int _publicFlag = (int)1;
		[DefaultValue((int)1)]
		[ProtoMember(5, IsRequired = false, Name=@"publicFlag", DataFormat = DataFormat.TwosComplement)]
		public int publicFlag
		{
			get { return _publicFlag; }
			set { _publicFlag = value; }
		}
		/// <summary>
		/// Defaults to the empty string, so an empty password is not written and decodes back as
		/// empty.
		/// </summary>
		private string _password = string.Empty;
		[DefaultValue("")]
		[ProtoMember(6, IsRequired = false, Name=@"password", DataFormat = DataFormat.Default)]
		public string password
		{
			get { return _password; }
			set { _password = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
		
	/// <summary>
	/// The first three fields are required; the remaining four are optional with non-uniform
	/// defaults: -1, 0, 0 and 1.
	/// </summary>
	[Serializable, ProtoContract(Name=@"TeamMemberInfo")]
	public class TeamMemberInfo : IExtensible
	{
		private int _memberID;
		[ProtoMember(1, IsRequired = true, Name=@"memberID", DataFormat = DataFormat.TwosComplement)]
		public int memberID
		{
			get { return _memberID; }
			set { _memberID = value; }
		}
		private string _playerName;
		[ProtoMember(2, IsRequired = true, Name=@"playerName", DataFormat = DataFormat.Default)]
		public string playerName
		{
			get { return _playerName; }
			set { _playerName = value; }
		}
		private int _playerID;
		[ProtoMember(3, IsRequired = true, Name=@"playerID", DataFormat = DataFormat.TwosComplement)]
		public int playerID
		{
			get { return _playerID; }
			set { _playerID = value; }
		}
		/// <summary>
		/// The default is -1. With TwosComplement, a written -1 would cost ten bytes as a varint,
		/// but because -1 is the default, the field is skipped entirely, and a missing tag 4
		/// decodes back to -1.
		/// </summary>
		private int _shipClass = -1;
		[DefaultValue(-1)]
		[ProtoMember(4, IsRequired = false, Name=@"shipClass", DataFormat = DataFormat.TwosComplement)]
		public int shipClass
		{
			get { return _shipClass; }
			set { _shipClass = value; }
		}
		private int _battleRating = default(int);
		[DefaultValue(default(int))]
		[ProtoMember(5, IsRequired = false, Name=@"battleRating", DataFormat = DataFormat.TwosComplement)]
		public int battleRating
		{
			get { return _battleRating; }
			set { _battleRating = value; }
		}
		private int _status = default(int);
		[DefaultValue(default(int))]
		[ProtoMember(6, IsRequired = false, Name=@"status", DataFormat = DataFormat.TwosComplement)]
		public int status
		{
			get { return _status; }
			set { _status = value; }
		}
		/// <summary>
		/// Defaults to 1, so a level of 1 is never sent, and a member with no tag 7 reads as level
		/// 1, not 0.
		/// </summary>
		private int _playerLv = (int)1;
		[DefaultValue((int)1)]
		[ProtoMember(7, IsRequired = false, Name=@"playerLv", DataFormat = DataFormat.TwosComplement)]
		public int playerLv
		{
			get { return _playerLv; }
			set { _playerLv = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing) 
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
			
	/// <summary>
	/// A single required dock id, with the same layout as Req_SellShip and
	/// Req_RefreshShipStatusInfo.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Req_ChangeShip")]
	public class Req_ChangeShip : IExtensible
	{
		private int _dockID;
		[ProtoMember(1, IsRequired = true, Name=@"dockID", DataFormat = DataFormat.TwosComplement)]
		public int dockID
		{
			get { return _dockID; }
			set { _dockID = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Every field is optional. A freshly constructed, unmodified instance therefore serializes to
	/// nothing and decodes as dockID 0, teamName "null", publicFlag 1 and an empty password.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Req_CreateTeam")]
	public class Req_CreateTeam : IExtensible
	{
		private int _dockID = default(int);
		[DefaultValue(default(int))]
		[ProtoMember(1, IsRequired = false, Name=@"dockID", DataFormat = DataFormat.TwosComplement)]
		public int dockID
		{
			get { return _dockID; }
			set { _dockID = value; }
		}
		private string _teamName = "null";
		[DefaultValue("null")]
		[ProtoMember(2, IsRequired = false, Name=@"teamName", DataFormat = DataFormat.Default)]
		public string teamName
		{
			get { return _teamName; }
			set { _teamName = value; }
		}
		private int _publicFlag = (int)1;
		[DefaultValue((int)1)]
		[ProtoMember(3, IsRequired = false, Name=@"publicFlag", DataFormat = DataFormat.TwosComplement)]
		public int publicFlag
		{
			get { return _publicFlag; }
			set { _publicFlag = value; }
		}
		private string _password = string.Empty;
		[DefaultValue("")]
		[ProtoMember(4, IsRequired = false, Name=@"password", DataFormat = DataFormat.Default)]
		public string password
		{
			get { return _password; }
			set { _password = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Returns the created team as a required nested TeamInfo, with the same contract used by
	/// Ans_GetPlayerTeamInfo.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Ans_CreateTeam")]
	public class Ans_CreateTeam : IExtensible
	{
		private TeamInfo _teamInfo;
		[ProtoMember(1, IsRequired = true, Name=@"teamInfo", DataFormat = DataFormat.Default)]
		public TeamInfo teamInfo
		{
			get { return _teamInfo; }
			set { _teamInfo = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Only teamID is required. The dock id, option and password are sent only when they differ
	/// from their defaults.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Req_JoinTeam")]
	public class Req_JoinTeam : IExtensible
	{
		private int _teamID;
		[ProtoMember(1, IsRequired = true, Name=@"teamID", DataFormat = DataFormat.TwosComplement)]
		public int teamID
		{
			get { return _teamID; }
			set { _teamID = value; }
		}
		private int _dockID = default(int);
		[DefaultValue(default(int))]
		[ProtoMember(2, IsRequired = false, Name=@"dockID", DataFormat = DataFormat.TwosComplement)]
		public int dockID
		{
			get { return _dockID; }
			set { _dockID = value; }
		}
		/// <summary>
		/// Defaults to 2, so option 2 is omitted and an absent tag 3 reads back as 2.
		/// </summary>
		private int _option = (int)2;
		[DefaultValue((int)2)]
		[ProtoMember(3, IsRequired = false, Name=@"option", DataFormat = DataFormat.TwosComplement)]
		public int option
		{
			get { return _option; }
			set { _option = value; }
		}
		private string _password = string.Empty;
		[DefaultValue("")]
		[ProtoMember(4, IsRequired = false, Name=@"password", DataFormat = DataFormat.Default)]
		public string password
		{
			get { return _password; }
			set { _password = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Carries the joining member as a required TeamMemberInfo, whose optional fields decode to
	/// their own defaults when absent.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Ans_JoinTeam")]
	public class Ans_JoinTeam : IExtensible
	{
		private TeamMemberInfo _teamMemberInfo;
		[ProtoMember(1, IsRequired = true, Name=@"teamMemberInfo", DataFormat = DataFormat.Default)]
		public TeamMemberInfo teamMemberInfo
		{
			get { return _teamMemberInfo; }
			set { _teamMemberInfo = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	/// <summary>
	/// Its single optional option defaults to 0, unlike Req_JoinTeam's default of 2. An empty
	/// payload therefore decodes as option 0.
	/// </summary>
	[Serializable, ProtoContract(Name=@"Req_LeaveTeam")]
	public class Req_LeaveTeam : IExtensible
	{
		private int _option = default(int);
		[DefaultValue(default(int))]
		[ProtoMember(1, IsRequired = false, Name=@"option", DataFormat = DataFormat.TwosComplement)]
		public int option
		{
			get { return _option; }
			set { _option = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
