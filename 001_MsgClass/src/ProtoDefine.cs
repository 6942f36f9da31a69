/*
 * Message classes for the protobuf-net serializer. Each property's ProtoMember number is its field
 * tag on the wire, and Name gives its schema name. Required fields are always written; optional
 * ones carry a DefaultValue equal to the field's initial value, which protobuf-net uses to omit
 * them while unchanged. Every class also keeps an extension object, so fields the class does not
 * declare survive a read and re-write.
 */
namespace MsgClass
{
  /// <summary>
  /// reason and subReason are required; the other four fields read as 0 when absent from the
  /// payload.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_PlayerWarsInfoChg")]
  public class Ans_PlayerWarsInfoChg : global::ProtoBuf.IExtensible
  {
    private int _reason;
    private int _subReason;
    private int _goodsType;
    private int _chgNum;
    private int _num;
    private int _param;
    /// <summary>
    /// Backing store for IExtensible, created by Extensible.GetExtensionObject only when
    /// createIfMissing is true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// TwosComplement is plain varint encoding, so a negative value takes ten bytes on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"reason", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int reason
    {
      get { return _reason; }
      set { _reason = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"subReason", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int subReason
    {
      get { return _subReason; }
      set { _subReason = value; }
    }
    /// <summary>
    /// Optional with default 0: protobuf-net omits the field while it is 0, and a reader sees 0
    /// either way.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"goodsType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int goodsType
    {
      get { return _goodsType; }
      set { _goodsType = value; }
    }

    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"chgNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int chgNum
    {
      get { return _chgNum; }
      set { _chgNum = value; }
    }

    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int num
    {
      get { return _num; }
      set { _num = value; }
    }

    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"param", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int param
    {
      get { return _param; }
      set { _param = value; }
    }
  }
}

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_UnlockScreen")]
  public class Ans_UnlockScreen : global::ProtoBuf.IExtensible
  {
    private int _srcCmd;
    /// <summary>
    /// Starts as the empty string to match DefaultValue(""), so an absent extraMsg reads as empty
    /// rather than null.
    /// </summary>
    private string _extraMsg = string.Empty;
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    /// <summary>
    /// Required, so srcCmd is written even when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"srcCmd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int srcCmd
    {
      get { return _srcCmd; }
      set { _srcCmd = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"extraMsg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string extraMsg
    {
      get { return _extraMsg; }
      set { _extraMsg = value; }
    }
  }
}

namespace MsgClass
{
  /// <summary>
  /// Declares no fields, so its serialized form is empty unless extension data was added.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_RecoverFuel")]
  public class Req_RecoverFuel : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}

namespace MsgClass
{
  /// <summary>
  /// Also field-less; it serializes to nothing beyond any extension data.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_SyncTime")]
  public class Req_SyncTime : global::ProtoBuf.IExtensible
  {
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}

namespace MsgClass
{
  /// <summary>
  /// curTime is required; extraMsg and timeOffset are optional, with empty-string and 0 defaults.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_SyncTime")]
  public class Ans_SyncTime : global::ProtoBuf.IExtensible
  {
    private int _curTime;
    private string _extraMsg = string.Empty;
    private int _timeOffset;
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }

    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"curTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int curTime
    {
      get { return _curTime; }
      set { _curTime = value; }
    }

    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"extraMsg", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string extraMsg
    {
      get { return _extraMsg; }
      set { _extraMsg = value; }
    }
    /// <summary>
    /// A timeOffset of 0 is left off the wire and reads back as 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"timeOffset", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int timeOffset
    {
      get { return _timeOffset; }
      set { _timeOffset = value; }
    }
  }


}
