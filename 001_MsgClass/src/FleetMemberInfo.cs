/*
 * Describes one fleet member with five required fields at tags 1 to 5: role, harbour position,
 * name, last login time and player ID. It is the element type of the member lists in
 * Ans_ChangeRole and Ans_GetFleetInfo, where each instance is written as its own length-delimited
 * sub-message.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FleetMemberInfo")]
  public class FleetMemberInfo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Role and harbour position are plain ints. Any value serializes, and meaning is left to the
    /// code that reads them.
    /// </summary>
    private int _fleetRole;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"fleetRole", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fleetRole
    {
      get { return _fleetRole; }
      set { _fleetRole = value; }
    }
  
    private int _harbourPos;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"harbourPos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int harbourPos
    {
      get { return _harbourPos; }
      set { _harbourPos = value; }
    }
  
    /// <summary>
    /// playerName has no initializer and starts null, since the required fields here carry no
    /// default.
    /// </summary>
    private string _playerName;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string playerName
    {
      get { return _playerName; }
      set { _playerName = value; }
    }
  
    /// <summary>
    /// Stored as a 32-bit int, so whatever time unit callers use must fit in int's range.
    /// </summary>
    private int _lastLoginTime;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"lastLoginTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int lastLoginTime
    {
      get { return _lastLoginTime; }
      set { _lastLoginTime = value; }
    }
  
    private int _playerID;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"playerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int playerID
    {
      get { return _playerID; }
      set { _playerID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
