/*
 * Declares protobuf-net contracts for activity messages: an award claim request, a request for one
 * activity's info, a list answer of PlayerActInfo entries, and a change notice that wraps a single
 * PlayerActInfo. The list answer and the change notice share the same row type, so one decoding
 * path serves both the full list and a single changed entry. Required fields are always written,
 * and optional ones are omitted when they equal their declared default.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace MsgClass
{

    [Serializable, ProtoContract(Name = @"Req_getActAward")]
    public class Req_getActAward : IExtensible
    {
        /// <summary>
        /// The backing fields are grouped ahead of the properties. Declaration order has no effect
        /// on the wire; only the tags do.
        /// </summary>
        private int _actID;
        private string _param;
        [ProtoMember(1, IsRequired = true, Name = @"actID", DataFormat = DataFormat.TwosComplement)]
        public int actID
        {
            get { return _actID; }
            set { _actID = value; }
        }
        /// <summary>
        /// A required string sent as a length-prefixed UTF-8 field under tag 2. This code does not
        /// interpret its contents.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name = @"param", DataFormat = DataFormat.Default)]
        public string param
        {
            get { return _param; }
            set { _param = value; }
        }
        /// <summary>
        /// The initializer -1 matches DefaultValue(-1). A value of -1 is not written and decodes
        /// back as -1, while any other value, including 0, is sent. Leaving -1 off the wire also
        /// avoids the ten-byte varint that a negative int costs.
        /// </summary>
        private int _actType = -1;
        [ProtoMember(3, IsRequired = false, Name = @"actType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int actType
        {
            get { return _actType; }
            set { _actType = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"Ans_getPlayerActInfo")]
    public class Ans_getPlayerActInfo : IExtensible
    {

        /// <summary>
        /// Never null, and filled by appending during decode. Each PlayerActInfo is a separate
        /// length-prefixed entry under tag 1.
        /// </summary>
        private readonly List<PlayerActInfo> _actInfo = new List<PlayerActInfo>();
        [ProtoMember(1, Name = @"actInfo", DataFormat = DataFormat.Default)]
        public List<PlayerActInfo> actInfo
        {
            get { return _actInfo; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"PlayerActInfo")]
    public class PlayerActInfo : IExtensible
    {
        private int _actID;
        [ProtoMember(1, IsRequired = true, Name = @"actID", DataFormat = DataFormat.TwosComplement)]
        public int actID
        {
            get { return _actID; }
            set { _actID = value; }
        }
        /// <summary>
        /// finishTask and status are required, so a value of 0 is still written. The receiver can
        /// rely on both being present.
        /// </summary>
        private int _finishTask;
        [ProtoMember(2, IsRequired = true, Name = @"finishTask", DataFormat = DataFormat.TwosComplement)]
        public int finishTask
        {
            get { return _finishTask; }
            set { _finishTask = value; }
        }
        private int _status;
        [ProtoMember(3, IsRequired = true, Name = @"status", DataFormat = DataFormat.TwosComplement)]
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }
        /// <summary>
        /// Optional with default 0, so a 0 is omitted and an absent tag reads back as 0.
        /// </summary>
        private int _actValue = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"actValue", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int actValue
        {
            get { return _actValue; }
            set { _actValue = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"Ans_playerActInfoChg")]
    public class Ans_playerActInfoChg : IExtensible
    {
        /// <summary>
        /// A single nested PlayerActInfo written length-delimited under tag 1. It decodes with the
        /// same four tags as an entry of the list answer.
        /// </summary>
        private PlayerActInfo _actInfo;
        [ProtoMember(1, IsRequired = true, Name = @"actInfo", DataFormat = DataFormat.Default)]
        public PlayerActInfo actInfo
        {
            get { return _actInfo; }
            set { _actInfo = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Carries only the required actID. The matching answer is not declared among these classes.
    /// </summary>
    [Serializable, ProtoContract(Name = @"Req_getActInfo")]
    public class Req_getActInfo : IExtensible
    {
        private int _actID;
        [ProtoMember(1, IsRequired = true, Name = @"actID", DataFormat = DataFormat.TwosComplement)]
        public int actID
        {
            get { return _actID; }
            set { _actID = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

}
