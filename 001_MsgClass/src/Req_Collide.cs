/*
 * Describes a collision between a shooter and a target. Seat and part IDs for each side are
 * required varints at tags 1 to 4. Two optional speeds at tags 5 and 6 are 32-bit floats. The seat
 * IDs are plain ints, like CollideInfo.seatID.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_Collide")]
  public class Req_Collide : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The four ID fields have no initializer and start at 0. Because they are required, a 0 is
    /// still written, unlike the optional speeds.
    /// </summary>
    private int _shooterSeatID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"shooterSeatID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int shooterSeatID
    {
      get { return _shooterSeatID; }
      set { _shooterSeatID = value; }
    }
  
    private int _targetSeatID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"targetSeatID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int targetSeatID
    {
      get { return _targetSeatID; }
      set { _targetSeatID = value; }
    }
  
    private int _shooterPartID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"shooterPartID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int shooterPartID
    {
      get { return _shooterPartID; }
      set { _shooterPartID = value; }
    }
  
    private int _targetPartID;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"targetPartID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int targetPartID
    {
      get { return _targetPartID; }
      set { _targetPartID = value; }
    }

    /// <summary>
    /// FixedSize writes each float as four fixed bytes. A speed of 0 matches the DefaultValue and
    /// is not written, so a stationary side and an unset speed both read back as 0.
    /// </summary>
    private float _shooterSpeed = default(float);
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"shooterSpeed", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float shooterSpeed
    {
      get { return _shooterSpeed; }
      set { _shooterSpeed = value; }
    }
    /// <summary>
    /// Uses the same encoding and default as shooterSpeed. For example, 12.5 is sent as four bytes
    /// after its tag, while 0 adds nothing.
    /// </summary>
    private float _targetSpeed = default(float);
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"targetSpeed", DataFormat = global::ProtoBuf.DataFormat.FixedSize)]
    [global::System.ComponentModel.DefaultValue(default(float))]
    public float targetSpeed
    {
      get { return _targetSpeed; }
      set { _targetSpeed = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
