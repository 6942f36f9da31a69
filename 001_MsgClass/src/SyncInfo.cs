/*
 * Bundles an optional PositionInfo and an optional ControlInfo as nested messages under tags 1 and
 * 2. A null part is skipped, so a sender can send position only, controls only, or both, and the
 * receiver sees null for any part left out.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"SyncInfo")]
	public class SyncInfo : IExtensible
	{
		private PositionInfo _positionInfo;
		private ControlInfo _controlInfo;
		
		[ProtoMember(1, IsRequired = false, Name=@"positionInfo", DataFormat = DataFormat.Default)]
		[DefaultValue(null)]
		public PositionInfo positionInfo
		{
			get { return _positionInfo; }
			set { _positionInfo = value; }
		}
		[DefaultValue(null)]
		[ProtoMember(2, IsRequired = false, Name=@"controlInfo", DataFormat = DataFormat.Default)]
		public ControlInfo controlInfo
		{
			get { return _controlInfo; }
			set { _controlInfo = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      
	}
	
}
