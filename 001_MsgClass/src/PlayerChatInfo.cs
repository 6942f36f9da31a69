/*
 * Holds chat data in which every field is optional: three integers at tags 1 to 3 and an admin
 * name at tag 5. Each is omitted on write when it equals its default. A freshly built instance
 * with no extension data therefore serializes to zero bytes. It travels as the optional chatInfo
 * of Ans_ChatData.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerChatInfo")]
  public class PlayerChatInfo : global::ProtoBuf.IExtensible
  {
    private int _playerID = default(int);
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"playerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int playerID
    {
      get { return _playerID; }
      set { _playerID = value; }
    }
    private int _adminID = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"adminID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int adminID
    {
      get { return _adminID; }
      set { _adminID = value; }
    }
    /// <summary>
    /// A silenceTime of zero is not written, and an absent tag reads back as zero, so zero cannot
    /// be told apart from "not set".
    /// </summary>
    private int _silenceTime = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"silenceTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int silenceTime
    {
      get { return _silenceTime; }
      set { _silenceTime = value; }
    }

    /// <summary>
    /// No member takes tag 4. A tag-4 value in an incoming stream is not mapped to a property and
    /// is kept in the extension object instead.
    /// </summary>
    private string _adminName = string.Empty;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"adminName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string adminName
    {
      get { return _adminName; }
      set { _adminName = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
