/*
 * General reply message with a required integer result code (field 1) and an optional text message
 * (field 2), plus unknown-field storage.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.ComponentModel;

    [Serializable, ProtoContract(Name="Ans_NormalReturn")]
    public class Ans_NormalReturn : IExtensible
    {
        private int _retCode;
        /// <summary>
        /// Starts as the empty string to match DefaultValue(""): an empty message is not written,
        /// and a reader that gets no field 2 keeps this empty value.
        /// </summary>
        private string _retMsg = string.Empty;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired=true, Name="retCode", DataFormat=DataFormat.TwosComplement)]
        public int retCode
        {
            get
            {
                return this._retCode;
            }
            set
            {
                this._retCode = value;
            }
        }

        [ProtoMember(2, IsRequired=false, Name="retMsg", DataFormat=DataFormat.Default), DefaultValue("")]
        public string retMsg
        {
            get
            {
                return this._retMsg;
            }
            set
            {
                this._retMsg = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
