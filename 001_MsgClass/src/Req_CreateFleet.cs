/*
 * Carries a new fleet's name and tag as two required strings at tags 1 and 2. These share names
 * with the fleetName and fleetTag fields of Ans_GetFleetInfo.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_CreateFleet")]
  public class Req_CreateFleet : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Both strings start null, because the required members here get no initializer; set them
    /// before serializing.
    /// </summary>
    private string _fleetName;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"fleetName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string fleetName
    {
      get { return _fleetName; }
      set { _fleetName = value; }
    }

    private string _fleetTag;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"fleetTag", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string fleetTag
    {
      get { return _fleetTag; }
      set { _fleetTag = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
