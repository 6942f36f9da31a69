/*
 * Gives the origin and direction of a shot as six required floats, and serves as the optional
 * firePos of Req_PlayerFireGun. Each value is FixedSize, so the message is always 30 bytes: six
 * one-byte keys plus six four-byte values.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"FirePosition")]
	public class FirePosition : IExtensible
	{
		private float _posX;
		private float _posY;
		private float _posZ;
		/// <summary>
		/// The direction components are kept as given, with no normalization here, so a receiver
		/// gets whatever vector length the sender used.
		/// </summary>
		private float _dirX;
		private float _dirY;
		private float _dirZ;
		
		[ProtoMember(1, IsRequired = true, Name=@"posX", DataFormat = DataFormat.FixedSize)]
		public float posX
		{
			get { return _posX; }
			set { _posX = value; }
		}
		[ProtoMember(2, IsRequired = true, Name=@"posY", DataFormat = DataFormat.FixedSize)]
		public float posY
		{
			get { return _posY; }
			set { _posY = value; }
		}
		[ProtoMember(3, IsRequired = true, Name=@"posZ", DataFormat = DataFormat.FixedSize)]
		public float posZ
		{
			get { return _posZ; }
			set { _posZ = value; }
		}
		[ProtoMember(4, IsRequired = true, Name=@"dirX", DataFormat = DataFormat.FixedSize)]
		public float dirX
		{
			get { return _dirX; }
			set { _dirX = value; }
		}
		[ProtoMember(5, IsRequired = true, Name=@"dirY", DataFormat = DataFormat.FixedSize)]
		public float dirY
		{
			get { return _dirY; }
			set { _dirY = value; }
		}
		[ProtoMember(6, IsRequired = true, Name=@"dirZ", DataFormat = DataFormat.FixedSize)]
		public float dirZ
		{
			get { return _dirZ; }
			set { _dirZ = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      
	}
	
}
