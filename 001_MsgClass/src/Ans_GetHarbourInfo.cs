/*
 * Reports on one harbour, identified by a required ID at tag 1. Four optional fields follow at
 * tags 2 to 5: two strings that default to empty and two integer scores that default to zero. Each
 * optional field is skipped on write when it equals its default, so a harbour with no fleet data
 * sends only its ID.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_GetHarbourInfo")]
  public class Ans_GetHarbourInfo : global::ProtoBuf.IExtensible
  {
    private int _harbourID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"harbourID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int harbourID
    {
      get { return _harbourID; }
      set { _harbourID = value; }
    }

    /// <summary>
    /// The fleet name and tag start as empty strings that match their DefaultValue. They are
    /// therefore not null after construction, or after reading a stream that lacks them.
    /// </summary>
    private string _fleetName = string.Empty;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"fleetName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string fleetName
    {
      get { return _fleetName; }
      set { _fleetName = value; }
    }
    private string _fleetTag = string.Empty;
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"fleetTag", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string fleetTag
    {
      get { return _fleetTag; }
      set { _fleetTag = value; }
    }
    /// <summary>
    /// Zero scores are not sent. A reader cannot tell an explicit zero from a missing field,
    /// because both decode to 0.
    /// </summary>
    private int _ownedFleetScore = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"ownedFleetScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ownedFleetScore
    {
      get { return _ownedFleetScore; }
      set { _ownedFleetScore = value; }
    }
    /// <summary>
    /// Follows the same rule as ownedFleetScore; for example, a score of 150 is written as a
    /// two-byte varint after its tag.
    /// </summary>
    private int _ourFleetScore = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"ourFleetScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int ourFleetScore
    {
      get { return _ourFleetScore; }
      set { _ourFleetScore = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
