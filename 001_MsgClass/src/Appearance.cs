/*
 * Declares protobuf-net contracts for ship appearance messages: a per-dock info request and its
 * list answer, a purchase request, a change request and answer, an expiry check request and
 * answer, and a pushed notice carrying one updated PlayerAppearanceInfo. The list answer and the
 * notice share PlayerAppearanceInfo, so they decode identically. Several optional ints default to
 * -1 or 1 instead of 0. In each case the field initializer matches the DefaultValue, so a value
 * equal to the default is left off the wire and still reads back correctly. The tags per class are
 * fixed and must match on both ends.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace MsgClass
{

    [Serializable, ProtoContract(Name = @"Req_GetPlayerAppearanceInfo")]
    public class Req_GetPlayerAppearanceInfo : IExtensible
    {
        /// <summary>
        /// Required, so dock 0 is still sent explicitly.
        /// </summary>
        private int _dockID;
        [ProtoMember(1, IsRequired = true, Name = @"dockID", DataFormat = DataFormat.TwosComplement)]
        public int dockID
        {
            get { return _dockID; }
            set { _dockID = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"Ans_GetPlayerAppearanceInfo")]
    public class Ans_GetPlayerAppearanceInfo : IExtensible
    {

        /// <summary>
        /// Never null; decoded entries are appended to it. An empty list produces no bytes and
        /// arrives as an empty list.
        /// </summary>
        private readonly List<PlayerAppearanceInfo> _appearanceInfos = new List<PlayerAppearanceInfo>();
        [ProtoMember(1, Name = @"appearanceInfos", DataFormat = DataFormat.Default)]
        public List<PlayerAppearanceInfo> appearanceInfos
        {
            get { return _appearanceInfos; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"PlayerAppearanceInfo")]
    public class PlayerAppearanceInfo : IExtensible
    {
        private int _appearanceID;
        [ProtoMember(1, IsRequired = true, Name = @"appearanceID", DataFormat = DataFormat.TwosComplement)]
        public int appearanceID
        {
            get { return _appearanceID; }
            set { _appearanceID = value; }
        }
        /// <summary>
        /// Optional with default 0: a shipClass of 0 is omitted and an absent tag reads back as 0.
        /// </summary>
        private int _shipClass = default(int);
        [ProtoMember(2, IsRequired = false, Name = @"shipClass", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int shipClass
        {
            get { return _shipClass; }
            set { _shipClass = value; }
        }
        /// <summary>
        /// Default -1, so -1 is not sent and an absent tag decodes as -1. Because 0 is written
        /// explicitly, 0 and -1 remain distinguishable to the receiver.
        /// </summary>
        private int _expireTime = -1;
        [ProtoMember(3, IsRequired = false, Name = @"expireTime",
            DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int expireTime
        {
            get { return _expireTime; }
            set { _expireTime = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"Req_BuyAppearance")]
    public class Req_BuyAppearance : IExtensible
    {
        private int _dockID;
        private int _appearanceID;
        [ProtoMember(1, IsRequired = true, Name = @"dockID", DataFormat = DataFormat.TwosComplement)]
        public int dockID
        {
            get { return _dockID; }
            set { _dockID = value; }
        }
        [ProtoMember(2, IsRequired = true, Name = @"appearanceID", DataFormat = DataFormat.TwosComplement)]
        public int appearanceID
        {
            get { return _appearanceID; }
            set { _appearanceID = value; }
        }
        /// <summary>
        /// Default 1, kept in step with DefaultValue(1). A moneyType of 1 is omitted and restored
        /// by the initializer, while 0 or 2 is written. If only one of the two were edited, an
        /// omitted 1 would decode wrongly.
        /// </summary>
        private int _moneyType = 1;
        [ProtoMember(3, IsRequired = false, Name = @"moneyType",
                DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(1)]
        public int moneyType
        {
            get { return _moneyType; }
            set { _moneyType = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"Req_ChangeAppearance")]
    public class Req_ChangeAppearance : IExtensible
    {
        private int _dockID;
        private int _appearanceID;
        /// <summary>
        /// Has no initializer, so it starts at 0, matching DefaultValue(default(int)) on tag 3. A 0
        /// is left off the wire and decodes back to 0.
        /// </summary>
        private int _appearanceType;
        [ProtoMember(1, IsRequired = true, Name = @"dockID", DataFormat = DataFormat.TwosComplement)]
        public int dockID
        {
            get { return _dockID; }
            set { _dockID = value; }
        }
        [ProtoMember(2, IsRequired = true, Name = @"appearanceID", DataFormat = DataFormat.TwosComplement)]
        public int appearanceID
        {
            get { return _appearanceID; }
            set { _appearanceID = value; }
        }
        [ProtoMember(3, IsRequired = false, Name = @"appearanceType", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int appearanceType
        {
            get { return _appearanceType; }
            set { _appearanceType = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"Ans_ChangeAppearance")]
    public class Ans_ChangeAppearance : IExtensible
    {
        private int _dockID;
        /// <summary>
        /// camouflage and flagID both start at -1, matching their DefaultValue(-1) on tags 2 and 3.
        /// An answer that leaves either at -1 sends only the other tags, and the receiver sees -1
        /// for the missing one.
        /// </summary>
        private int _camouflage = -1;
        private int _flagID = -1;
        [ProtoMember(1, IsRequired = true, Name = @"dockID", DataFormat = DataFormat.TwosComplement)]
        public int dockID
        {
            get { return _dockID; }
            set { _dockID = value; }
        }
        [ProtoMember(2, IsRequired = false, Name = @"camouflage", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int camouflage
        {
            get { return _camouflage; }
            set { _camouflage = value; }
        }
        [ProtoMember(3, IsRequired = false, Name = @"flagID", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int flagID
        {
            get { return _flagID; }
            set { _flagID = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"Req_CheckAppearanceExpire")]
    public class Req_CheckAppearanceExpire : IExtensible
    {
        private int _appearanceID;
        [ProtoMember(1, IsRequired = true, Name = @"appearanceID", DataFormat = DataFormat.TwosComplement)]
        public int appearanceID
        {
            get { return _appearanceID; }
            set { _appearanceID = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"Ans_CheckAppearanceExpire")]
    public class Ans_CheckAppearanceExpire : IExtensible
    {
        private int _appearanceID;
        /// <summary>
        /// isExpire is a required int, not a bool, so it is written even when 0. remainTime below
        /// is optional and omitted when 0.
        /// </summary>
        private int _isExpire;
        private int _remainTime = default(int);
        [ProtoMember(1, IsRequired = true, Name = @"appearanceID", DataFormat = DataFormat.TwosComplement)]
        public int appearanceID
        {
            get { return _appearanceID; }
            set { _appearanceID = value; }
        }
        [ProtoMember(2, IsRequired = true, Name = @"isExpire", DataFormat = DataFormat.TwosComplement)]
        public int isExpire
        {
            get { return _isExpire; }
            set { _isExpire = value; }
        }
        [ProtoMember(3, IsRequired = false, Name = @"remainTime", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int remainTime
        {
            get { return _remainTime; }
            set { _remainTime = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"Ans_NotifyAppearanceInfoUpdate")]
    public class Ans_NotifyAppearanceInfoUpdate : IExtensible
    {
        /// <summary>
        /// The fully qualified name refers to the same PlayerAppearanceInfo used by the list
        /// answer. A notice is therefore one length-prefixed copy of those three tags under tag 1.
        /// </summary>
        private MsgClass.PlayerAppearanceInfo _appearanceInfo;
        [ProtoMember(1, IsRequired = true, Name = @"appearanceInfo", DataFormat = DataFormat.Default)]
        public MsgClass.PlayerAppearanceInfo appearanceInfo
        {
            get { return _appearanceInfo; }
            set { _appearanceInfo = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

}
