/*
 * Pairs a seat ID with an HP change as two required varint integers at tags 1 and 2. It is the
 * element type of the list in Ans_Collide.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CollideInfo")]
  public class CollideInfo : global::ProtoBuf.IExtensible
  {
    private int _seatID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"seatID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int seatID
    {
      get { return _seatID; }
      set { _seatID = value; }
    }
  
    /// <summary>
    /// changeHP is signed, so negative values are allowed. Under TwosComplement encoding, each
    /// negative value takes ten bytes on the wire.
    /// </summary>
    private int _changeHP;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"changeHP", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int changeHP
    {
      get { return _changeHP; }
      set { _changeHP = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
