/*
 * Wraps a repeated list of CollideInfo entries at tag 1, each encoded as its own length-delimited
 * sub-message.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_Collide")]
  public class Ans_Collide : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The list is get-only and readonly, so merging a stream into an existing instance appends to
    /// the entries already there rather than replacing them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<CollideInfo> _collideInfo = new global::System.Collections.Generic.List<CollideInfo>();
    [global::ProtoBuf.ProtoMember(1, Name=@"collideInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<CollideInfo> collideInfo
    {
      get { return _collideInfo; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
