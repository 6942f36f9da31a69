/*
 * Describes one fleet as a protobuf-net message. Eight required fields at tags 1 to 8 hold its ID,
 * name, tag and integer properties, and a repeated FleetMemberInfo list at tag 9 holds its
 * members. Required integers are written even when they hold zero, so a reader cannot use their
 * absence to mean "unset".
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_GetFleetInfo")]
  public class Ans_GetFleetInfo : global::ProtoBuf.IExtensible
  {
    private int _fleetID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"fleetID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fleetID
    {
      get { return _fleetID; }
      set { _fleetID = value; }
    }
  
    /// <summary>
    /// There is no initializer, so fleetName starts null. Unlike the optional strings in other
    /// messages here, it has no empty-string default.
    /// </summary>
    private string _fleetName;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"fleetName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string fleetName
    {
      get { return _fleetName; }
      set { _fleetName = value; }
    }
  
    private string _fleetTag;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"fleetTag", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string fleetTag
    {
      get { return _fleetTag; }
      set { _fleetTag = value; }
    }
  
    /// <summary>
    /// With TwosComplement encoding, values are sent as plain varints. Small non-negative numbers
    /// take one or two bytes, while any negative value takes ten.
    /// </summary>
    private int _createDate;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"createDate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int createDate
    {
      get { return _createDate; }
      set { _createDate = value; }
    }
  
    private int _fleetLv;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"fleetLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fleetLv
    {
      get { return _fleetLv; }
      set { _fleetLv = value; }
    }
  
    private int _fleetExp;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"fleetExp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fleetExp
    {
      get { return _fleetExp; }
      set { _fleetExp = value; }
    }
  
    /// <summary>
    /// The value is an int carried as is; this class puts no bound on it relative to the member
    /// list's length.
    /// </summary>
    private int _fleetCmax;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"fleetCmax", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fleetCmax
    {
      get { return _fleetCmax; }
      set { _fleetCmax = value; }
    }
  
    private int _fleetPublic;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"fleetPublic", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fleetPublic
    {
      get { return _fleetPublic; }
      set { _fleetPublic = value; }
    }

    /// <summary>
    /// Members decode in the order they appear on the wire. The list is get-only, so fill it with
    /// Add before serializing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<FleetMemberInfo> _memberInfos = new global::System.Collections.Generic.List<FleetMemberInfo>();
    [global::ProtoBuf.ProtoMember(9, Name=@"memberInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<FleetMemberInfo> memberInfos
    {
      get { return _memberInfos; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
