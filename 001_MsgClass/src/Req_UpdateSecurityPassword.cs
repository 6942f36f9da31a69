/*
 * Defines a protobuf-net request with a required new password string under tag 1 and an optional
 * previous one under tag 2.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace MsgClass
{
    [Serializable, ProtoContract(Name = "Req_UpdateSecurityPassword")]
    public class Req_UpdateSecurityPassword : IExtensible
    {
        private string _securityPassword;
        [ProtoMember(1, IsRequired = true, Name = "securityPassword", DataFormat = DataFormat.Default)]
        public string securityPassword
        {
            get { return _securityPassword; }
            set { _securityPassword = value; }
        }

        /// <summary>
        /// The old password defaults to empty. An empty value is omitted and a missing tag reads
        /// back as "" rather than null, so only a nonempty old value reaches the wire.
        /// </summary>
        private string _oldSecurityPassword = "";
        [ProtoMember(2, IsRequired = false, Name = "oldSecurityPassword", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string oldSecurityPassword
        {
            get { return _oldSecurityPassword; }
            set { _oldSecurityPassword = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
