/*
 * Names one fleet by a required integer fleetID at tag 1.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_JoinFleet")]
  public class Req_JoinFleet : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Written even when it is 0; the same name and type appear as tag 1 of Ans_GetFleetInfo.
    /// </summary>
    private int _fleetID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"fleetID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fleetID
    {
      get { return _fleetID; }
      set { _fleetID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
