/*
 * Defines a protobuf-net request carrying one required password string under tag 1. An extension
 * object preserves unknown fields across a round trip.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
    [Serializable, ProtoContract(Name = "Req_VerifySecurityPassword")]
    public class Req_VerifySecurityPassword : IExtensible
    {
        private string _securityPassword;
        [ProtoMember(1, IsRequired = true, Name = "securityPassword", DataFormat = DataFormat.Default)]
        public string securityPassword
        {
            get { return _securityPassword; }
            set { _securityPassword = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
