/*
 * Names a target player and a target role as two required varint integers at tags 1 and 2, plus
 * the extension slot for unknown tags.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_ChangeRole")]
  public class Req_ChangeRole : global::ProtoBuf.IExtensible
  {
    private int _targetPlayerID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"targetPlayerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int targetPlayerID
    {
      get { return _targetPlayerID; }
      set { _targetPlayerID = value; }
    }

    /// <summary>
    /// targetRole is an int, not an enum, so any integer serializes without error. It has the same
    /// type as FleetMemberInfo.fleetRole.
    /// </summary>
    private int _targetRole;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"targetRole", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int targetRole
    {
      get { return _targetRole; }
      set { _targetRole = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
