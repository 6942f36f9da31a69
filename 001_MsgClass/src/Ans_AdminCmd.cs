/*
 * Defines a protobuf-net message of three integers. The two player IDs at tags 1 and 2 are
 * required, so they are written on every serialization even when they are zero. The time field at
 * tag 3 is optional and is left off the wire when it is zero.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Ans_AdminCmd")]
  public class Ans_AdminCmd : global::ProtoBuf.IExtensible
  {
    private int _fromPlayerID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"fromPlayerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fromPlayerID
    {
      get { return _fromPlayerID; }
      set { _fromPlayerID = value; }
    }

    private int _toPlayerID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"toPlayerID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int toPlayerID
    {
      get { return _toPlayerID; }
      set { _toPlayerID = value; }
    }
    /// <summary>
    /// Zero is both the initializer and the DefaultValue. A zero time is therefore not sent, and a
    /// reader that finds no tag 3 still ends with zero, so change the two together.
    /// </summary>
    private int _time = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int time
    {
      get { return _time; }
      set { _time = value; }
    }
    /// <summary>
    /// Holds any tags read from a stream that match no property here, so a read-then-write round
    /// trip keeps them; protobuf-net creates it only when asked with createIfMissing.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
}
}
