/*
 * Names one player by both ID and name and carries a command string; all three fields are required
 * at tags 1 to 3. An optional message text and channel follow at tags 4 and 5 and are left out
 * when they are empty or zero.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_AdminCmd")]
  public class Req_AdminCmd : global::ProtoBuf.IExtensible
  {
    private int _toPlayerID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"toPlayerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int toPlayerID
    {
      get { return _toPlayerID; }
      set { _toPlayerID = value; }
    }

    /// <summary>
    /// Both the ID and the name are sent; this class does not check that they refer to the same
    /// player.
    /// </summary>
    private string _toPlayerName;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"toPlayerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string toPlayerName
    {
      get { return _toPlayerName; }
      set { _toPlayerName = value; }
    }

    /// <summary>
    /// Like every protobuf string, the command is written as UTF-8 bytes preceded by a varint
    /// length.
    /// </summary>
    private string _adminCmd;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"adminCmd", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string adminCmd
    {
      get { return _adminCmd; }
      set { _adminCmd = value; }
    }

    /// <summary>
    /// Starts empty to match its DefaultValue, so a command without text sends no tag 4.
    /// </summary>
    private string _msg = string.Empty;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"msg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string msg
    {
      get { return _msg; }
      set { _msg = value; }
    }
    /// <summary>
    /// Channel 0 is the DefaultValue and is not sent. By contrast, Req_Chat's channel is required
    /// and is always sent.
    /// </summary>
    private int _channel = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int channel
    {
      get { return _channel; }
      set { _channel = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
