/*
 * Defines the protobuf-net message contracts for a team feature (leaving, inviting, kicking,
 * joining, status changes, team lists, battle selection), plus contracts for player tech info and
 * a class-unlock request. Each class maps its properties to fixed protobuf tag numbers through
 * ProtoMember attributes, and protobuf-net reads and writes instances by those tags rather than by
 * property names. Optional fields pair a field initializer with a matching DefaultValue attribute,
 * so a value equal to the default is left off the wire and an absent field reads back as that same
 * default. Every class also keeps an extension object that holds fields whose tags it does not
 * declare.
 */
namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_LeaveTeam")]
  public partial class Ans_LeaveTeam : global::ProtoBuf.IExtensible
  {
    public Ans_LeaveTeam() {}
    
    /// <summary>
    /// Tag 1 is marked required, so leaveMemberID is written on every serialization, even when it
    /// is 0; it is encoded as a plain varint (TwosComplement), so a negative ID costs ten bytes on
    /// the wire.
    /// </summary>
    private int _leaveMemberID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"leaveMemberID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int leaveMemberID
    {
      get { return _leaveMemberID; }
      set { _leaveMemberID = value; }
    }
    /// <summary>
    /// Optional with default 0: an option of 0 is not written, and a message without tag 2 reads
    /// back as 0, which the field initializer also gives, so sender and receiver agree.
    /// </summary>
    private int _option;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"option", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int option
    {
      get { return _option; }
      set { _option = value; }
    }
    /// <summary>
    /// Holds unknown fields found during deserialization, such as tags a newer peer added, so they
    /// are written back out when this instance is serialized again instead of being dropped; it
    /// stays null until protobuf-net first asks for it.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Delegates to protobuf-net's shared helper, which creates the extension object in the ref
    /// field only when createIfMissing is true and otherwise returns whatever is already there,
    /// which may be null.
    /// </summary>
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_InviteJoinTeam")]
  public partial class Req_InviteJoinTeam : global::ProtoBuf.IExtensible
  {
    public Req_InviteJoinTeam() {}
    
    /// <summary>
    /// Starts as the empty string to match DefaultValue(""), so a name left empty is not written
    /// and a message without tag 1 reads back as empty rather than null.
    /// </summary>
    private string _playerName = string.Empty;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string playerName
    {
      get { return _playerName; }
      set { _playerName = value; }
    }
    /// <summary>
    /// Initializer and DefaultValue must both stay at -1: with playerID left at -1 nothing is
    /// written for tag 2, and the receiver gets -1 from its own initializer; if only one of the two
    /// changed, an unset ID would arrive as a different number.
    /// </summary>
    private int _playerID = (int)-1;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"playerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue((int)-1)]
    public int playerID
    {
      get { return _playerID; }
      set { _playerID = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_NotifyJoinTeam")]
  public partial class Ans_NotifyJoinTeam : global::ProtoBuf.IExtensible
  {
    public Ans_NotifyJoinTeam() {}

    /// <summary>
    /// Unlike the optional strings above, this required field has no initializer, so a freshly
    /// constructed message holds null here until it is set.
    /// </summary>
    private string _invitePlayerName;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"invitePlayerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string invitePlayerName
    {
      get { return _invitePlayerName; }
      set { _invitePlayerName = value; }
    }
    /// <summary>
    /// Required, so a teamID of 0 is still sent explicitly under tag 2.
    /// </summary>
    private int _teamID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"teamID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int teamID
    {
      get { return _teamID; }
      set { _teamID = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_KickTeamMember")]
  public partial class Req_KickTeamMember : global::ProtoBuf.IExtensible
  {
    public Req_KickTeamMember() {}
    
    /// <summary>
    /// Request and answer for kicking share the same single required field at tag 1, so their
    /// encoded bytes have the same layout; keep the two tag numbers and formats in step if either
    /// changes.
    /// </summary>
    private int _targetMemberID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"targetMemberID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int targetMemberID
    {
      get { return _targetMemberID; }
      set { _targetMemberID = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_KickTeamMember")]
  public partial class Ans_KickTeamMember : global::ProtoBuf.IExtensible
  {
    public Ans_KickTeamMember() {}
    
    /// <summary>
    /// Same wire layout as Req_KickTeamMember: one required varint at tag 1.
    /// </summary>
    private int _targetMemberID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"targetMemberID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int targetMemberID
    {
      get { return _targetMemberID; }
      set { _targetMemberID = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_TeamMemberChangeStatus")]
  public partial class Req_TeamMemberChangeStatus : global::ProtoBuf.IExtensible
  {
    public Req_TeamMemberChangeStatus() {}
    
    /// <summary>
    /// In the request bit is required at tag 1, while in Ans_TeamMemberChangeStatus the field of
    /// the same name is optional at tag 3; the two messages cannot be read as each other.
    /// </summary>
    private int _bit;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"bit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int bit
    {
      get { return _bit; }
      set { _bit = value; }
    }
    /// <summary>
    /// Optional with default 0, so only a nonzero option is written.
    /// </summary>
    private int _option;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"option", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int option
    {
      get { return _option; }
      set { _option = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_TeamMemberChangeStatus")]
  public partial class Ans_TeamMemberChangeStatus : global::ProtoBuf.IExtensible
  {
    public Ans_TeamMemberChangeStatus() {}
    
    /// <summary>
    /// memberID and status are required and always written; bit, option and retCode (tags 3 to 5)
    /// are optional and omitted whenever they equal 0.
    /// </summary>
    private int _memberID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"memberID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int memberID
    {
      get { return _memberID; }
      set { _memberID = value; }
    }
    private int _status;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int status
    {
      get { return _status; }
      set { _status = value; }
    }
    private int _bit;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"bit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int bit
    {
      get { return _bit; }
      set { _bit = value; }
    }
    private int _option;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"option", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int option
    {
      get { return _option; }
      set { _option = value; }
    }
    /// <summary>
    /// retCode of 0 is never written, so a reader cannot tell an explicit 0 from an absent field;
    /// both read back as 0.
    /// </summary>
    private int _retCode;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"retCode", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int retCode
    {
      get { return _retCode; }
      set { _retCode = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_NotifyPlayerApplyJoinTeam")]
  public partial class Ans_NotifyPlayerApplyJoinTeam : global::ProtoBuf.IExtensible
  {
    public Ans_NotifyPlayerApplyJoinTeam() {}

    /// <summary>
    /// Both fields are required and start with the C# defaults, null for the name and 0 for the ID,
    /// so the sender must fill them in.
    /// </summary>
    private string _playerName;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string playerName
    {
      get { return _playerName; }
      set { _playerName = value; }
    }
    private int _playerID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"playerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int playerID
    {
      get { return _playerID; }
      set { _playerID = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_HandlePlayerJoinTeam")]
  public partial class Req_HandlePlayerJoinTeam : global::ProtoBuf.IExtensible
  {
    public Req_HandlePlayerJoinTeam() {}
    
    /// <summary>
    /// Required player ID at tag 1, always written.
    /// </summary>
    private int _playerID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"playerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int playerID
    {
      get { return _playerID; }
      set { _playerID = value; }
    }
    /// <summary>
    /// Default here is 1, not 0: an option of 1 is omitted and a reader fills in 1, while an option
    /// of 0 differs from the default and is written explicitly under tag 2.
    /// </summary>
    private int _option = (int)1;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"option", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue((int)1)]
    public int option
    {
      get { return _option; }
      set { _option = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_HandlePlayerJoinTeam")]
  public partial class Ans_HandlePlayerJoinTeam : global::ProtoBuf.IExtensible
  {
    public Ans_HandlePlayerJoinTeam() {}
    
    /// <summary>
    /// Required team ID, sent even when 0.
    /// </summary>
    private int _teamID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"teamID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int teamID
    {
      get { return _teamID; }
      set { _teamID = value; }
    }
    /// <summary>
    /// Same default of 1 as the request's option; both the initializer and DefaultValue carry it,
    /// so an omitted tag 2 reads back as 1.
    /// </summary>
    private int _option = (int)1;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"option", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue((int)1)]
    public int option
    {
      get { return _option; }
      set { _option = value; }
    }
    /// <summary>
    /// Empty string by default; an empty team name is not written and reads back as empty.
    /// </summary>
    private string _teamName = string.Empty;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"teamName", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string teamName
    {
      get { return _teamName; }
      set { _teamName = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_GatherAllTeamMember")]
  public partial class Req_GatherAllTeamMember : global::ProtoBuf.IExtensible
  {
    public Req_GatherAllTeamMember() {}

    /// <summary>
    /// Required battle type; the two optional IDs below default to -1 instead of 0.
    /// </summary>
    private int _battleType;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"battleType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int battleType
    {
      get { return _battleType; }
      set { _battleType = value; }
    }
    /// <summary>
    /// Worked example: with nationID left at -1 the encoded message holds only tag 1; set it to 3
    /// and tag 2 is written as a one-byte varint; because -1 is the default, the ten-byte negative
    /// encoding is never sent for it.
    /// </summary>
    private int _nationID = (int)-1;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"nationID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue((int)-1)]
    public int nationID
    {
      get { return _nationID; }
      set { _nationID = value; }
    }
    /// <summary>
    /// Same -1 default rule as nationID, under tag 3.
    /// </summary>
    private int _missionID = (int)-1;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"missionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue((int)-1)]
    public int missionID
    {
      get { return _missionID; }
      set { _missionID = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_GatherAllTeamMember")]
  public partial class Ans_GatherAllTeamMember : global::ProtoBuf.IExtensible
  {
    public Ans_GatherAllTeamMember() {}

    /// <summary>
    /// Ans_GatherAllTeamMember repeats the request's three tags, formats and -1 defaults, so both
    /// directions use one layout.
    /// </summary>
    private int _battleType;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"battleType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int battleType
    {
      get { return _battleType; }
      set { _battleType = value; }
    }
    private int _nationID = (int)-1;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"nationID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue((int)-1)]
    public int nationID
    {
      get { return _nationID; }
      set { _nationID = value; }
    }
    private int _missionID = (int)-1;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"missionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue((int)-1)]
    public int missionID
    {
      get { return _missionID; }
      set { _missionID = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_NotifyMemberInfoChg")]
  public partial class Ans_NotifyMemberInfoChg : global::ProtoBuf.IExtensible
  {
    public Ans_NotifyMemberInfoChg() {}
    
    /// <summary>
    /// Readonly list created with each instance: deserialization has no setter to use, so
    /// protobuf-net adds decoded entries to this list, and the property is never null.
    /// </summary>
    private readonly global::System.Collections.Generic.List<TeamMemberInfo> _teamMemberInfo = new global::System.Collections.Generic.List<TeamMemberInfo>();
    /// <summary>
    /// Repeated field: each TeamMemberInfo is written as its own tag-1 entry, and an empty list
    /// writes nothing and reads back as an empty list.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"teamMemberInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<TeamMemberInfo> teamMemberInfo
    {
      get { return _teamMemberInfo; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_GetTeamList")]
  public partial class Req_GetTeamList : global::ProtoBuf.IExtensible
  {
    public Req_GetTeamList() {}
    
    /// <summary>
    /// Default of 5 in both the initializer and DefaultValue: a request left at 5 encodes to zero
    /// bytes for tag 1 and the receiver still reads 5; a request for 10 teams writes tag 1 with
    /// value 10.
    /// </summary>
    private int _teamCount = (int)5;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"teamCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue((int)5)]
    public int teamCount
    {
      get { return _teamCount; }
      set { _teamCount = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_GetTeamList")]
  public partial class Ans_GetTeamList : global::ProtoBuf.IExtensible
  {
    public Ans_GetTeamList() {}
    
    /// <summary>
    /// Readonly list filled in place on deserialization, like teamMemberInfo; entries appear in the
    /// order they were encoded.
    /// </summary>
    private readonly global::System.Collections.Generic.List<TeamSimpleInfo> _teamList = new global::System.Collections.Generic.List<TeamSimpleInfo>();
    [global::ProtoBuf.ProtoMember(1, Name=@"teamList", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<TeamSimpleInfo> teamList
    {
      get { return _teamList; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TeamSimpleInfo")]
  public partial class TeamSimpleInfo : global::ProtoBuf.IExtensible
  {
    public TeamSimpleInfo() {}
    
    /// <summary>
    /// teamID is the only required field of TeamSimpleInfo; tags 2 to 8 are optional and left off
    /// when they equal their defaults.
    /// </summary>
    private int _teamID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"teamID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int teamID
    {
      get { return _teamID; }
      set { _teamID = value; }
    }
    private int _memberNum;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"memberNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int memberNum
    {
      get { return _memberNum; }
      set { _memberNum = value; }
    }
    /// <summary>
    /// Default is the four-letter text "null", not a null reference: a missing tag 3 reads back as
    /// that text, and a team name equal to "null" is not written.
    /// </summary>
    private string _teamName = "null";
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"teamName", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("null")]
    public string teamName
    {
      get { return _teamName; }
      set { _teamName = value; }
    }
    private int _battleRating;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"battleRating", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int battleRating
    {
      get { return _battleRating; }
      set { _battleRating = value; }
    }
    private int _leaderPlayerID;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"leaderPlayerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int leaderPlayerID
    {
      get { return _leaderPlayerID; }
      set { _leaderPlayerID = value; }
    }
    /// <summary>
    /// Empty string by default, unlike teamName above, so a missing leader name reads back as
    /// empty.
    /// </summary>
    private string _leaderName = string.Empty;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"leaderName", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue("")]
    public string leaderName
    {
      get { return _leaderName; }
      set { _leaderName = value; }
    }
    private int _leaderLv;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"leaderLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int leaderLv
    {
      get { return _leaderLv; }
      set { _leaderLv = value; }
    }
    
    /// <summary>
    /// Kept as an int rather than a bool, so the wire carries a varint; 0 is the default and is not
    /// written.
    /// </summary>
    private int _hasPassword;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"hasPassword", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int hasPassword
    {
        get { return _hasPassword;}
        set {_hasPassword = value;}
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_NotifyCancelBattle")]
  public partial class Ans_NotifyCancelBattle : global::ProtoBuf.IExtensible
  {
    public Ans_NotifyCancelBattle() {}
    
    /// <summary>
    /// Every field of Ans_NotifyCancelBattle is optional, so a message with all defaults encodes to
    /// no bytes at all.
    /// </summary>
    private int _memberID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"memberID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int memberID
    {
      get { return _memberID; }
      set { _memberID = value; }
    }
    /// <summary>
    /// A bool with default false: only true is written for tag 2.
    /// </summary>
    private bool _isAllCancelBattle;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"isAllCancelBattle", DataFormat = global::ProtoBuf.DataFormat.Default), global::System.ComponentModel.DefaultValue(default(bool))]
    public bool isAllCancelBattle
    {
      get { return _isAllCancelBattle; }
      set { _isAllCancelBattle = value; }
    }
    private int _reason;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"reason", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int reason
    {
      get { return _reason; }
      set { _reason = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_ChangeBattle")]
  public partial class Req_ChangeBattle : global::ProtoBuf.IExtensible
  {
    public Req_ChangeBattle() {}

    /// <summary>
    /// Req_ChangeBattle and Ans_ChangeBattle share the tags, formats and -1 defaults of the gather
    /// messages above.
    /// </summary>
    private int _battleType;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"battleType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int battleType
    {
      get { return _battleType; }
      set { _battleType = value; }
    }
    private int _nationID = (int)-1;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"nationID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue((int)-1)]
    public int nationID
    {
      get { return _nationID; }
      set { _nationID = value; }
    }
    private int _missionID = (int)-1;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"missionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue((int)-1)]
    public int missionID
    {
      get { return _missionID; }
      set { _missionID = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_ChangeBattle")]
  public partial class Ans_ChangeBattle : global::ProtoBuf.IExtensible
  {
    public Ans_ChangeBattle() {}

    /// <summary>
    /// Required battle type, always sent; the optional IDs follow the same -1 rule.
    /// </summary>
    private int _battleType;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"battleType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int battleType
    {
      get { return _battleType; }
      set { _battleType = value; }
    }
    private int _nationID = (int)-1;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"nationID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue((int)-1)]
    public int nationID
    {
      get { return _nationID; }
      set { _nationID = value; }
    }
    private int _missionID = (int)-1;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"missionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue((int)-1)]
    public int missionID
    {
      get { return _missionID; }
      set { _missionID = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_GetPlayerTechInfo")]
  public partial class Req_GetPlayerTechInfo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Declares no fields, so an instance encodes to zero bytes unless its extension object carries
    /// unknown fields read earlier.
    /// </summary>
    public Req_GetPlayerTechInfo() {}
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_GetPlayerTechInfo")]
  public partial class Ans_GetPlayerTechInfo : global::ProtoBuf.IExtensible
  {
    public Ans_GetPlayerTechInfo() {}
    
    /// <summary>
    /// Readonly list that protobuf-net fills in place; every PlayerTechInfo becomes one tag-1
    /// entry.
    /// </summary>
    private readonly global::System.Collections.Generic.List<PlayerTechInfo> _techInfos = new global::System.Collections.Generic.List<PlayerTechInfo>();
    [global::ProtoBuf.ProtoMember(1, Name=@"techInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<PlayerTechInfo> techInfos
    {
      get { return _techInfos; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerTechInfo")]
  public partial class PlayerTechInfo : global::ProtoBuf.IExtensible
  {
    public PlayerTechInfo() {}
    
    /// <summary>
    /// shipClass and exp are required and always written; the five optional counters after them
    /// default to 0.
    /// </summary>
    private int _shipClass;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"shipClass", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int shipClass
    {
      get { return _shipClass; }
      set { _shipClass = value; }
    }
    private int _exp;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int exp
    {
      get { return _exp; }
      set { _exp = value; }
    }
    /// <summary>
    /// weapon, protect, performance, camouflage and search each follow the optional rule: 0 is
    /// omitted, and a missing tag reads back as 0.
    /// </summary>
    private int _weapon;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"weapon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int weapon
    {
      get { return _weapon; }
      set { _weapon = value; }
    }
    private int _protect;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"protect", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int protect
    {
      get { return _protect; }
      set { _protect = value; }
    }
    private int _performance;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"performance", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int performance
    {
      get { return _performance; }
      set { _performance = value; }
    }
    private int _camouflage;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"camouflage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int camouflage
    {
      get { return _camouflage; }
      set { _camouflage = value; }
    }
    private int _search;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"search", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int search
    {
      get { return _search; }
      set { _search = value; }
    }
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }

  
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_UnLockClassType")]
  public partial class Req_UnLockClassType : global::ProtoBuf.IExtensible
  {
    public Req_UnLockClassType() {}
    
    /// <summary>
    /// targetClass and moneyType are required and sent even when 0.
    /// </summary>
    private int _targetClass;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"targetClass", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int targetClass
    {
      get { return _targetClass; }
      set { _targetClass = value; }
    }
    private int _moneyType;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"moneyType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int moneyType
    {
      get { return _moneyType; }
      set { _moneyType = value; }
    }
    /// <summary>
    /// Optional progress with default 0, written only when nonzero.
    /// </summary>
    private int _progress;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement), global::System.ComponentModel.DefaultValue(default(int))]
    public int progress
    {
      get { return _progress; }
      set { _progress = value; }
    }
    /// <summary>
    /// Keeps unknown tags, as in the other messages, so fields this contract does not declare
    /// survive a read and rewrite.
    /// </summary>
    private ProtoBuf.IExtension extensionObject;
    ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
