/*
 * Reply message carrying a list of PlayerShipInfo records as repeated field 1, with storage for
 * fields outside the contract.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;

    [Serializable, ProtoContract(Name="Ans_GetPlayerShipInfo")]
    public class Ans_GetPlayerShipInfo : IExtensible
    {
        /// <summary>
        /// Filled in place on read; with no entries, nothing for field 1 is written and the list
        /// reads back empty.
        /// </summary>
        private readonly List<MsgClass.PlayerShipInfo> _playerShipInfos = new List<MsgClass.PlayerShipInfo>();
        private IExtension extensionObject;

        [ProtoMember(1, Name="playerShipInfos", DataFormat=DataFormat.Default)]
        public List<MsgClass.PlayerShipInfo> playerShipInfos
        {
            get
            {
                return this._playerShipInfos;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
