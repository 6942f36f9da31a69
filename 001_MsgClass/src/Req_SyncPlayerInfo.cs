/*
 * Sends a movement snapshot as a required nested SyncInfo, plus an optional seat ID.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"Req_SyncPlayerInfo")]
	public class Req_SyncPlayerInfo : IExtensible
	{
		private SyncInfo _syncInfo;
		/// <summary>
		/// Initialized to -1 to agree with DefaultValue(-1). An unset seat is therefore not encoded
		/// and decodes as -1, while seat 0 is encoded explicitly.
		/// </summary>
		private int _syncSeatID = -1;
		
		[ProtoMember(1, IsRequired = true, Name=@"syncInfo", DataFormat = DataFormat.Default)]
		public SyncInfo syncInfo
		{
			get { return _syncInfo; }
			set { _syncInfo = value; }
		}
		
		[DefaultValue((int) -1)]
		[ProtoMember(2, IsRequired = false, Name=@"syncSeatID", DataFormat = DataFormat.TwosComplement)]
		public int syncSeatID
		{
			get { return _syncSeatID; }
			set { _syncSeatID = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      
	}
	
}
