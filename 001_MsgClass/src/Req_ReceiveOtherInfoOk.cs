/*
 * Acknowledges receipt of another player's info by naming that player's seat in one required
 * field, so even seat 0 is sent.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"Req_ReceiveOtherInfoOk")]
	public class Req_ReceiveOtherInfoOk : IExtensible
	{
		private int _targetSeatID;
		
		[ProtoMember(1, IsRequired = true, Name=@"targetSeatID", DataFormat = DataFormat.TwosComplement)]
		public int targetSeatID
		{
			get { return _targetSeatID; }
			set { _targetSeatID = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      
	}
	
}
