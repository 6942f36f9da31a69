/*
 * Defines a protobuf-net request with one optional player name string under tag 1.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace MsgClass
{
    [Serializable, ProtoContract(Name = "Req_UpdatePlayerName")]
    public class Req_UpdatePlayerName : IExtensible
    {
        /// <summary>
        /// The default is the empty string. An empty name is omitted, and a request without tag 1
        /// still yields "" rather than null.
        /// </summary>
        private string _playerName = "";
        [ProtoMember(1, IsRequired = false, Name = "playerName", DataFormat = DataFormat.Default)]
        [DefaultValue("")]
        public string playerName
        {
            get { return _playerName; }
            set { _playerName = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
