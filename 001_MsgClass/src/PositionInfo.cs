/*
 * Stores a position and a Y rotation as floats for SyncInfo. X, Z and rotation are required and
 * always sent. posY is optional with a default of 0, so a height of exactly 0 is omitted and
 * decodes back as 0, which cuts the message from 20 to 15 bytes.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"PositionInfo")]
	public class PositionInfo : IExtensible
	{
		private float _posX;
		private float _posZ;
		private float _rotY;
		private float _posY;
		
		[ProtoMember(1, IsRequired = true, Name=@"posX", DataFormat = DataFormat.FixedSize)]
		public float posX
		{
			get { return _posX; }
			set { _posX = value; }
		}
		[ProtoMember(2, IsRequired = true, Name=@"posZ", DataFormat = DataFormat.FixedSize)]
		public float posZ
		{
			get { return _posZ; }
			set { _posZ = value; }
		}
		[ProtoMember(3, IsRequired = true, Name=@"rotY", DataFormat = DataFormat.FixedSize)]
		public float rotY
		{
			get { return _rotY; }
			set { _rotY = value; }
		}
		[ProtoMember(4, IsRequired = false, Name=@"posY", DataFormat = DataFormat.FixedSize)]
		[DefaultValue(default(float))]
		public float posY
		{
			get { return _posY; }
			set { _posY = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      
	}
	
}
