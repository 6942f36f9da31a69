/*
 * Holds four control inputs as floats inside SyncInfo tag 2. Every field is required and
 * FixedSize, so each one is always written as a one-byte key plus four bytes. A full message is
 * therefore always 20 bytes.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"ControlInfo")]
	public class ControlInfo : IExtensible
	{
		/// <summary>
		/// Values are stored and sent as given. Nothing here clamps them or checks their range, so
		/// NaN or infinity pass through unchanged.
		/// </summary>
		private float _speed;
		private float _turn;
		private float _focus;
		private float _shootDis;
		
		[ProtoMember(1, IsRequired = true, Name=@"speed", DataFormat = DataFormat.FixedSize)]
		public float speed
		{
			get { return _speed; }
			set { _speed = value; }
		}
		[ProtoMember(2, IsRequired = true, Name=@"turn", DataFormat = DataFormat.FixedSize)]
		public float turn
		{
			get { return _turn; }
			set { _turn = value; }
		}
		[ProtoMember(3, IsRequired = true, Name=@"focus", DataFormat = DataFormat.FixedSize)]
		public float focus
		{
			get { return _focus; }
			set { _focus = value; }
		}
		[ProtoMember(4, IsRequired = true, Name=@"shootDis", DataFormat = DataFormat.FixedSize)]
		public float shootDis
		{
			get { return _shootDis; }
			set { _shootDis = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      
	}
	
}
