/*
 * Holds one optional nested PlayerChatInfo message at tag 1, plus the extension slot.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_ChatData")]
  public class Ans_ChatData : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The field starts null and its DefaultValue is null. When it is unset nothing is written, and
    /// a reader that finds no tag 1 leaves it null, so check for null before use.
    /// </summary>
    private PlayerChatInfo _chatInfo = null;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"chatInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(null)]
    public PlayerChatInfo chatInfo
    {
      get { return _chatInfo; }
      set { _chatInfo = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
