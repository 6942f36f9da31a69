/*
 * Asks to leave a battle, with one optional integer isForce. A zero value is not written, so a
 * plain request encodes to zero bytes and decodes with isForce 0.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"Req_LeaveBattle")]
	public class Req_LeaveBattle : IExtensible
	{
		private int _isForce;
		
		[DefaultValue(default(int))]
		[ProtoMember(1, IsRequired = false, Name=@"isForce", DataFormat = DataFormat.TwosComplement)]
		public int isForce
		{
			get { return _isForce; }
			set { _isForce = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      
	}
	
}
