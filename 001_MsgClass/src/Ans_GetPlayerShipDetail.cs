/*
 * Reply message describing one ship: two required integers (dock, shipClass), repeated
 * PlayerShipGunInfo and PlayerOfficerInfo lists, and an optional nested PlayerShipStatusInfo. Each
 * nested type is written as a length-delimited sub-message under its own tag, and unknown fields
 * are kept through the extension hook.
 */
namespace MsgClass
{
    using ProtoBuf;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    [Serializable, ProtoContract(Name="Ans_GetPlayerShipDetail")]
    public class Ans_GetPlayerShipDetail : IExtensible
    {
        private int _dock;
        private readonly List<MsgClass.PlayerOfficerInfo> _officerInfo = new List<MsgClass.PlayerOfficerInfo>();
        private readonly List<MsgClass.PlayerShipGunInfo> _shipGunInfos = new List<MsgClass.PlayerShipGunInfo>();
        private int _shipClass;
        /// <summary>
        /// Stays null until assigned; null marks the status block as absent.
        /// </summary>
        private MsgClass.PlayerShipStatusInfo _statusInfo;
        private IExtension extensionObject;

        [ProtoMember(2, IsRequired=true, Name="shipClass", DataFormat=DataFormat.TwosComplement)]
        public int shipClass
        {
            get
            {
                return this._shipClass;
            }
            set
            {
                this._shipClass = value;
            }
        }

        /// <summary>
        /// Each gun entry goes on the wire as its own tag-3 record; readers append them in arrival
        /// order, so list order is preserved.
        /// </summary>
        [ProtoMember(3, Name="shipGunInfos", DataFormat=DataFormat.Default)]
        public List<MsgClass.PlayerShipGunInfo> shipGunInfos
        {
            get
            {
                return this._shipGunInfos;
            }
        }

        [ProtoMember(4, Name="officerInfo", DataFormat=DataFormat.Default)]
        public List<MsgClass.PlayerOfficerInfo> officerInfo
        {
            get
            {
                return this._officerInfo;
            }
        }

        /// <summary>
        /// Field 1, required alongside shipClass (field 2).
        /// </summary>
        [ProtoMember(1, IsRequired=true, Name="dock", DataFormat=DataFormat.TwosComplement)]
        public int dock
        {
            get
            {
                return this._dock;
            }
            set
            {
                this._dock = value;
            }
        }

        /// <summary>
        /// The null default means a missing field 5 leaves this property null, so readers must
        /// check it before use.
        /// </summary>
        [ProtoMember(5, IsRequired=false, Name="statusInfo", DataFormat=DataFormat.Default), DefaultValue((string) null)]
        public MsgClass.PlayerShipStatusInfo statusInfo
        {
            get
            {
                return this._statusInfo;
            }
            set
            {
                this._statusInfo = value;
            }
        }

        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
        }
    }
}
