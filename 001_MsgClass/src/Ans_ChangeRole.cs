/*
 * Wraps a single repeated field of FleetMemberInfo entries at tag 1, plus the extension slot for
 * unknown tags.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_ChangeRole")]
  public class Ans_ChangeRole : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The list is readonly and has no setter, so callers fill it with Add and protobuf-net appends
    /// decoded entries to it. An empty list writes nothing.
    /// </summary>
    private readonly global::System.Collections.Generic.List<FleetMemberInfo> _fleetMemberInfo = new global::System.Collections.Generic.List<FleetMemberInfo>();
    [global::ProtoBuf.ProtoMember(1, Name=@"fleetMemberInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<FleetMemberInfo> fleetMemberInfo
    {
      get { return _fleetMemberInfo; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
