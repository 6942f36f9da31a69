/*
 * Models one mail for protobuf-net. Fields 1 to 3 and 7 to 8 are required ints, 4 to 6 are
 * optional strings, and 9 is a repeated list of MailAwardInfo attachments. The strings start as
 * string.Empty and the list is created with the object, so a mail decoded with those fields absent
 * still has non-null title, content and senderName and an empty attachment list.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// A whole mail as the mail list and the new-mail push carry it: its key (typeID, mailID), read
    /// status, texts, times and attachments.
    /// </summary>
    [Serializable, ProtoContract(Name="MailInfo")]
    public class MailInfo : IExtensible
    {
        private int _typeID;
        private int _mailID;
        private int _status;
        /// <summary>
        /// Starts as string.Empty, so a mail decoded without field 4 reads as "" rather than null;
        /// content and senderName work the same way.
        /// </summary>
        private string _title = string.Empty;
        private string _content = string.Empty;
        private string _senderName = string.Empty;
        private int _createTime;
        private int _expireTime;
        /// <summary>
        /// Get-only, so protobuf-net appends decoded attachments to this list instead of replacing
        /// it; a mail with no attachments decodes with the list empty.
        /// </summary>
        private readonly List<MsgClass.MailAwardInfo> _mailAwardInfo = new List<MsgClass.MailAwardInfo>();
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired=true, Name="typeID", DataFormat=DataFormat.TwosComplement)]
        public int typeID
        {
            get
            {
                return this._typeID;
            }
            set
            {
                this._typeID = value;
            }
        }

        [ProtoMember(2, IsRequired=true, Name="mailID", DataFormat=DataFormat.TwosComplement)]
        public int mailID
        {
            get
            {
                return this._mailID;
            }
            set
            {
                this._mailID = value;
            }
        }

        [ProtoMember(3, IsRequired=true, Name="status", DataFormat=DataFormat.TwosComplement)]
        public int status
        {
            get
            {
                return this._status;
            }
            set
            {
                this._status = value;
            }
        }

        /// <summary>
        /// Optional with DefaultValue(""): a title equal to the empty string is left off the wire
        /// entirely.
        /// </summary>
        [DefaultValue(""), ProtoMember(4, IsRequired=false, Name="title", DataFormat=DataFormat.Default)]
        public string title
        {
            get
            {
                return this._title;
            }
            set
            {
                this._title = value;
            }
        }

        [DefaultValue(""), ProtoMember(5, IsRequired=false, Name="content", DataFormat=DataFormat.Default)]
        public string content
        {
            get
            {
                return this._content;
            }
            set
            {
                this._content = value;
            }
        }

        [DefaultValue(""), ProtoMember(6, IsRequired=false, Name="senderName", DataFormat=DataFormat.Default)]
        public string senderName
        {
            get
            {
                return this._senderName;
            }
            set
            {
                this._senderName = value;
            }
        }

        /// <summary>
        /// createTime and expireTime are required, so both are written even when 0.
        /// </summary>
        [ProtoMember(7, IsRequired=true, Name="createTime", DataFormat=DataFormat.TwosComplement)]
        public int createTime
        {
            get
            {
                return this._createTime;
            }
            set
            {
                this._createTime = value;
            }
        }

        [ProtoMember(8, IsRequired=true, Name="expireTime", DataFormat=DataFormat.TwosComplement)]
        public int expireTime
        {
            get
            {
                return this._expireTime;
            }
            set
            {
                this._expireTime = value;
            }
        }

        /// <summary>
        /// Field 9 holds zero or more MailAwardInfo messages, each written as its own
        /// length-prefixed entry.
        /// </summary>
        [ProtoMember(9, Name="mailAwardInfo", DataFormat=DataFormat.Default)]
        public List<MsgClass.MailAwardInfo> mailAwardInfo
        {
            get
            {
                return this._mailAwardInfo;
            }
        }

        /// <summary>
        /// Keeps fields with numbers not declared above; the store is made only when
        /// createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
