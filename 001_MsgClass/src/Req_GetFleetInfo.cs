/*
 * Declares a message with no fields of its own. Its serialized body is empty apart from any
 * extension data, so the message type alone carries its meaning.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  //军团相关消息
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_GetFleetInfo")]
  public class Req_GetFleetInfo : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
