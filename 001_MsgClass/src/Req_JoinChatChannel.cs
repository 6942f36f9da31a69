/*
 * Holds one optional integer, option, at tag 1, whose default is 1 rather than 0.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_JoinChatChannel")]
  public class Req_JoinChatChannel : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The initializer and DefaultValue are both 1. A value of 1 is not written and a reader that
    /// finds no tag 1 keeps 1, while 0 is written. Changing one without the other would make
    /// omitted values decode wrongly.
    /// </summary>
    private int _option = (int)1;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"option", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue((int)1)]
    public int option
    {
      get { return _option; }
      set { _option = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
