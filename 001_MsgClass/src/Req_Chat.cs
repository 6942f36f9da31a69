/*
 * Carries chat text and a channel as required fields at tags 1 and 2. An optional target player
 * ID, integer parameter and target name follow at tags 3 to 5. The optional fields default to 0
 * and the empty string and are omitted when they hold those values, so a message with only text
 * and channel sends just tags 1 and 2.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_Chat")]
  public class Req_Chat : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// No initializer, so msg starts null until it is set.
    /// </summary>
    private string _msg;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"msg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string msg
    {
      get { return _msg; }
      set { _msg = value; }
    }

    private int _channel;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"channel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int channel
    {
      get { return _channel; }
      set { _channel = value; }
    }

    /// <summary>
    /// A toPlayerID of 0 is not written. A receiver cannot tell an explicit 0 from a message that
    /// named no player ID.
    /// </summary>
    private int _toPlayerID = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"toPlayerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int toPlayerID
    {
      get { return _toPlayerID; }
      set { _toPlayerID = value; }
    }
    /// <summary>
    /// The parameter is a plain int with default 0, which follows the same omit-on-default rule.
    /// </summary>
    private int _param = default(int);
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"param", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int param
    {
      get { return _param; }
      set { _param = value; }
    }

    /// <summary>
    /// toPlayerName starts empty and matches its DefaultValue. Because each target field is judged
    /// independently, the ID and name may be sent together, alone or not at all.
    /// </summary>
    private string _toPlayerName = string.Empty;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"toPlayerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string toPlayerName
    {
      get { return _toPlayerName; }
      set { _toPlayerName = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
