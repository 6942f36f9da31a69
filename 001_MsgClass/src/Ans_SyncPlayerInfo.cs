/*
 * Relays one seat's movement snapshot, pairing the seat ID with a nested SyncInfo. Both fields are
 * required, so the seat ID is written even when it is zero.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"Ans_SyncPlayerInfo")]
	public class Ans_SyncPlayerInfo : IExtensible
	{
		private int _syncSeatID;
		private SyncInfo _syncInfo;
		
		[ProtoMember(1, IsRequired = true, Name=@"syncSeatID", DataFormat = DataFormat.TwosComplement)]
		public int syncSeatID
		{
			get { return _syncSeatID; }
			set { _syncSeatID = value; }
		}
		[ProtoMember(2, IsRequired = true, Name=@"syncInfo", DataFormat = DataFormat.Default)]
		public SyncInfo syncInfo
		{
			get { return _syncInfo; }
			set { _syncInfo = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      
	}
	
}
