/*
 * Error message with a required integer code (field 1) and an optional text (field 2), plus
 * storage for fields the contract does not name.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;

    [Serializable, ProtoContract(Name="ErrorMes")]
    public class ErrorMes : IExtensible
    {
        private int _errorCode;
        /// <summary>
        /// Initialized to the empty string to match DefaultValue(""); if the two differed, an
        /// omitted field 2 would read back as a different value than was sent.
        /// </summary>
        private string _errorMsg = string.Empty;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired=true, Name="errorCode", DataFormat=DataFormat.TwosComplement)]
        public int errorCode
        {
            get
            {
                return this._errorCode;
            }
            set
            {
                this._errorCode = value;
            }
        }

        [DefaultValue(""), ProtoMember(2, IsRequired=false, Name="errorMsg", DataFormat=DataFormat.Default)]
        public string errorMsg
        {
            get
            {
                return this._errorMsg;
            }
            set
            {
                this._errorMsg = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
