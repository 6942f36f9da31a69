/*
 * Describes one player's full battle state as a protobuf contract. Seat, team, name and the
 * movement snapshot are required, while ship, officer, gun, tech, combat statistics, debuff and
 * flooding data are optional or repeated. Nested messages such as SyncInfo, BattleData and
 * FireGunInfo are encoded inside it by tag, so the tag numbers here and in those classes make up
 * the wire format and must not be renumbered. Repeated fields are read-only lists that the
 * deserializer fills by adding items, and unknown tags are kept in the extension object.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"Ans_PlayerBattleInfo")]
	public class Ans_PlayerBattleInfo : IExtensible
	{
		private int _seatID;
		private int _team;
		private string _playerName;
		private SyncInfo _syncInfo;
		private PlayerShipInfo _shipInfo;
		/// <summary>
		/// Each collection is created once and never replaced. protobuf-net adds decoded items to
		/// it, so decoding into an object that already holds items appends to them instead of
		/// replacing them. An empty list puts nothing on the wire.
		/// </summary>
		private readonly List<PlayerOfficerInfo> _officerInfo = new List<PlayerOfficerInfo>();
		private readonly List<PlayerShipGunInfo> _gunInfo = new List<PlayerShipGunInfo>();
		/// <summary>
		/// Starts as the empty string to match DefaultValue("") on fleetTag. An empty tag is
		/// therefore skipped when writing, and a missing tag reads back as empty, not null.
		/// </summary>
		private string _fleetTag = string.Empty;
		private readonly List<int> _shipHP = new List<int>();
		private readonly List<int> _partHP = new List<int>();
		private int _playerID;
		private int _ownerSeatID;
		private int _randomID;
		private int _status;
		/// <summary>
		/// This -1 initializer, and the one on _originTeamID, match their DefaultValue attributes.
		/// A -1 is then omitted, which matters because TwosComplement writes a negative int as a
		/// ten-byte varint, and an absent field decodes back to -1 rather than 0.
		/// </summary>
		private int _respawnTime = -1;
		private readonly List<FireGunInfo> _fireGunInfos = new List<FireGunInfo>();
		private PlayerTechInfo _techInfo;
		private BattleData _battleData;
		private readonly List<DebuffInfo> _debuffInfo = new List<DebuffInfo>();
		private int _floodingHP;
		private readonly List<int> _floodingPartList = new List<int>();
		private int _originTeamID = -1;
		
		/// <summary>
		/// Tags 1 to 4 are marked required, so they are written even when they hold zero.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"seatID", DataFormat = DataFormat.TwosComplement)]
		public int seatID
		{
			get { return _seatID; }
			set { _seatID = value; }
		}
		[ProtoMember(2, IsRequired = true, Name=@"team", DataFormat = DataFormat.TwosComplement)]
		public int team
		{
			get { return _team; }
			set { _team = value; }
		}
		[ProtoMember(3, IsRequired = true, Name=@"playerName", DataFormat = DataFormat.Default)]
		public string playerName
		{
			get { return _playerName; }
			set { _playerName = value; }
		}
		[ProtoMember(4, IsRequired = true, Name=@"syncInfo", DataFormat = DataFormat.Default)]
		public SyncInfo syncInfo
		{
			get { return _syncInfo; }
			set { _syncInfo = value; }
		}
		[DefaultValue(null)]
		[ProtoMember(5, IsRequired = false, Name=@"shipInfo", DataFormat = DataFormat.Default)]
		public PlayerShipInfo shipInfo
		{
			get { return _shipInfo; }
			set { _shipInfo = value; }
		}
		[ProtoMember(6, Name=@"officerInfo", DataFormat = DataFormat.Default)]
		public List<PlayerOfficerInfo> officerInfo
		{
			get { return _officerInfo; }
		}

		[ProtoMember(7, Name=@"gunInfo", DataFormat = DataFormat.Default)]
		public List<PlayerShipGunInfo> gunInfo
		{
			get { return _gunInfo; }
		}

		[DefaultValue("")]
		[ProtoMember(8, IsRequired = false, Name=@"fleetTag", DataFormat = DataFormat.Default)]
		public string fleetTag
		{
			get { return _fleetTag; }
			set { _fleetTag = value; }
		}
		/// <summary>
		/// These int lists are repeated without packing, so every element carries its own key. For
		/// example, three part HP values cost three one-byte keys plus their varints.
		/// </summary>
		[ProtoMember(9, Name=@"shipHP", DataFormat = DataFormat.TwosComplement)]
		public List<int> shipHP
		{
			get { return _shipHP; }
		}

		[ProtoMember(10, Name=@"partHP", DataFormat = DataFormat.TwosComplement)]
		public List<int> partHP
		{
			get { return _partHP; }
		}

		[DefaultValue(default(int))]
		[ProtoMember(11, IsRequired = false, Name=@"playerID", DataFormat = DataFormat.TwosComplement)]
		public int playerID
		{
			get { return _playerID; }
			set { _playerID = value; }
		}
		[DefaultValue(default(int))]
		[ProtoMember(12, IsRequired = false, Name=@"ownerSeatID", DataFormat = DataFormat.TwosComplement)]
		public int ownerSeatID
		{
			get { return _ownerSeatID; }
			set { _ownerSeatID = value; }
		}
		[DefaultValue(default(int))]
		[ProtoMember(13, IsRequired = false, Name=@"randomID", DataFormat = DataFormat.TwosComplement)]
		public int randomID
		{
			get { return _randomID; }
			set { _randomID = value; }
		}
		[DefaultValue(default(int))]
		[ProtoMember(14, IsRequired = false, Name=@"status", DataFormat = DataFormat.TwosComplement)]
		public int status
		{
			get { return _status; }
			set { _status = value; }
		}
		[DefaultValue((int) -1)]
		[ProtoMember(15, IsRequired = false, Name=@"respawnTime", DataFormat = DataFormat.TwosComplement)]
		public int respawnTime
		{
			get { return _respawnTime; }
			set { _respawnTime = value; }
		}
		[ProtoMember(16, Name=@"fireGunInfos", DataFormat = DataFormat.Default)]
		public List<FireGunInfo> fireGunInfos
		{
			get { return _fireGunInfos; }
		}

		[DefaultValue(null)]
		[ProtoMember(17, IsRequired = false, Name=@"techInfo", DataFormat = DataFormat.Default)]
		public PlayerTechInfo techInfo
		{
			get { return _techInfo; }
			set { _techInfo = value; }
		}
		[DefaultValue(null)]
		[ProtoMember(18, IsRequired = false, Name=@"battleData", DataFormat = DataFormat.Default)]
		public BattleData battleData
		{
			get { return _battleData; }
			set { _battleData = value; }
		}
		[ProtoMember(19, Name=@"debuffInfo", DataFormat = DataFormat.Default)]
		public List<DebuffInfo> debuffInfo
		{
			get { return _debuffInfo; }
		}

		[DefaultValue(default(int))]
		[ProtoMember(20, IsRequired = false, Name=@"floodingHP", DataFormat = DataFormat.TwosComplement)]
		public int floodingHP
		{
			get { return _floodingHP; }
			set { _floodingHP = value; }
		}
		[ProtoMember(21, Name=@"floodingPartList", DataFormat = DataFormat.TwosComplement)]
		public List<int> floodingPartList
		{
			get { return _floodingPartList; }
		}

		[DefaultValue((int) -1)]
		[ProtoMember(22, IsRequired = false, Name=@"originTeamID", DataFormat = DataFormat.TwosComplement)]
		public int originTeamID
		{
			get { return _originTeamID; }
			set { _originTeamID = value; }
		}
		/// <summary>
		/// Holds fields whose tags this class does not declare, so they survive a decode and
		/// re-encode. It is created only when GetExtensionObject is called with createIfMissing
		/// true.
		/// </summary>
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      
	}
	
}
