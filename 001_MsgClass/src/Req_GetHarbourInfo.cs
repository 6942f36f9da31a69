/*
 * Identifies one harbour by its ID, a required varint at tag 1.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Req_GetHarbourInfo")]
  public class Req_GetHarbourInfo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Being required, harbourID is written even when it is 0. Ans_GetHarbourInfo carries a field
    /// with the same name and tag.
    /// </summary>
    private int _harbourID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"harbourID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int harbourID
    {
      get { return _harbourID; }
      set { _harbourID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
