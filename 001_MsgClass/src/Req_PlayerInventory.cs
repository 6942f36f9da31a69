/*
 * Declares a message with no fields of its own. It serializes to an empty body apart from any
 * extension data, so the message type alone carries the meaning.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  //存储军需库相关消息
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_PlayerInventory")]
  public class Req_PlayerInventory : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
