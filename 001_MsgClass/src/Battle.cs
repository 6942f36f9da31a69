/*
 * Declares the protobuf-net request and answer for entering a battle. The request always carries
 * battleType and dockID and may add nationID and missionID, which fall back to -1 when absent. The
 * answer carries two required ints, a waiting player count and a wait time, written even when they
 * are 0.
 */
using System;
using ProtoBuf;

namespace MsgClass
{

    [Serializable, ProtoContract(Name = @"Req_EnterBattle")]
    public class Req_EnterBattle : IExtensible
    {
        /// <summary>
        /// battleType and dockID are required, so both are written on every request, including
        /// values of 0.
        /// </summary>
        private int _battleType;
        private int _dockID;
        [ProtoMember(1, IsRequired = true, Name = @"battleType", DataFormat = DataFormat.TwosComplement)]
        public int battleType
        {
            get { return _battleType; }
            set { _battleType = value; }
        }
        [ProtoMember(2, IsRequired = true, Name = @"dockID", DataFormat = DataFormat.TwosComplement)]
        public int dockID
        {
            get { return _dockID; }
            set { _dockID = value; }
        }
        /// <summary>
        /// The initializer and DefaultValue are both -1, so a -1 nationID is omitted and reads back
        /// as -1. Any other value is sent, and 0 is distinguishable from the default.
        /// </summary>
        private int _nationID = -1;
        [ProtoMember(3, IsRequired = false, Name = @"nationID", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int nationID
        {
            get { return _nationID; }
            set { _nationID = value; }
        }
        /// <summary>
        /// Same pairing as nationID: missionID -1 is not sent and an absent tag decodes as -1,
        /// while 0 is written explicitly.
        /// </summary>
        private int _missionID = -1;
        [ProtoMember(4, IsRequired = false, Name = @"missionID", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int missionID
        {
            get { return _missionID; }
            set { _missionID = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"Ans_EnterBattle")]
    public class Ans_EnterBattle : IExtensible
    {
        /// <summary>
        /// Both answer fields are required ints under tags 1 and 2, so zero waiting players or zero
        /// wait time still appears explicitly on the wire.
        /// </summary>
        private int _waitPlayerNum;
        private int _waitTime;
        [ProtoMember(1, IsRequired = true, Name = @"waitPlayerNum", DataFormat = DataFormat.TwosComplement)]
        public int waitPlayerNum
        {
            get { return _waitPlayerNum; }
            set { _waitPlayerNum = value; }
        }
        [ProtoMember(2, IsRequired = true, Name = @"waitTime", DataFormat = DataFormat.TwosComplement)]
        public int waitTime
        {
            get { return _waitTime; }
            set { _waitTime = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

}
