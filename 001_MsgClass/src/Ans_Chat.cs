/*
 * Carries a chat message as protobuf-net fields. Text, sender ID and channel at tags 1 to 3 are
 * required and always written. Sender name, message type and parameter at tags 4 to 6 are optional
 * and are omitted when they equal their defaults. Because those fields start at the same defaults,
 * an instance read from a stream that lacks them matches one that never set them.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_Chat")]
  public class Ans_Chat : global::ProtoBuf.IExtensible
  {
    private string _msg;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"msg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string msg
    {
      get { return _msg; }
      set { _msg = value; }
    }

    private int _fromPlayerID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"fromPlayerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fromPlayerID
    {
      get { return _fromPlayerID; }
      set { _fromPlayerID = value; }
    }

    private int _channel;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int channel
    {
      get { return _channel; }
      set { _channel = value; }
    }

    /// <summary>
    /// Empty string is both the initial value and the DefaultValue. An empty name is not written
    /// and reads back as empty rather than null.
    /// </summary>
    private string _fromPlayerName = string.Empty;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"fromPlayerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string fromPlayerName
    {
      get { return _fromPlayerName; }
      set { _fromPlayerName = value; }
    }
    /// <summary>
    /// A message type of 0 is not sent. The initializer must keep matching DefaultValue, or an
    /// absent tag would decode to a value the sender never set.
    /// </summary>
    private int _msgType = default(int);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"msgType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int msgType
    {
      get { return _msgType; }
      set { _msgType = value; }
    }

    /// <summary>
    /// The parameter travels as text, so an empty string and an unset value look the same to the
    /// reader.
    /// </summary>
    private string _msgParam = string.Empty;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"msgParam", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string msgParam
    {
      get { return _msgParam; }
      set { _msgParam = value; }
    }
  
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
