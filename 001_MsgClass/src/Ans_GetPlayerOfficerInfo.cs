/*
 * Reply message carrying a required officer slot count (field 1) and a list of PlayerOfficerInfo
 * entries (field 2), with unknown-field storage.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    [Serializable, ProtoContract(Name="Ans_GetPlayerOfficerInfo")]
    public class Ans_GetPlayerOfficerInfo : IExtensible
    {
        private readonly List<MsgClass.PlayerOfficerInfo> _officerInfo = new List<MsgClass.PlayerOfficerInfo>();
        private int _officerSlotNum;
        private IExtension extensionObject;

        /// <summary>
        /// Tag 2 here and tag 1 on officerSlotNum fix the wire layout; the order of declarations in
        /// the class does not matter, only these numbers.
        /// </summary>
        [ProtoMember(2, Name="officerInfo", DataFormat=DataFormat.Default)]
        public List<MsgClass.PlayerOfficerInfo> officerInfo
        {
            get
            {
                return this._officerInfo;
            }
        }

        /// <summary>
        /// Required, so it is written even when it is 0.
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="officerSlotNum", DataFormat=DataFormat.TwosComplement)]
        public int officerSlotNum
        {
            get
            {
                return this._officerSlotNum;
            }
            set
            {
                this._officerSlotNum = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
