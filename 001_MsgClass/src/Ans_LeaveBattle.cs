/*
 * Holds the reply to a leave-battle request as a protobuf contract with three optional integers
 * under tags 1 to 3. Each field is non-required with a default of zero. A zero value is therefore
 * left off the wire, and a missing field reads back as zero, so a receiver cannot tell an absent
 * field from an explicit zero.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"Ans_LeaveBattle")]
	public class Ans_LeaveBattle : IExtensible
	{
		private int _seatID;
		private int _isForce;
		private int _reason;
		
		[DefaultValue(default(int))]
		[ProtoMember(1, IsRequired = false, Name=@"seatID", DataFormat = DataFormat.TwosComplement)]
		public int seatID
		{
			get { return _seatID; }
			set { _seatID = value; }
		}
		[ProtoMember(2, IsRequired = false, Name=@"isForce", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int isForce
		{
			get { return _isForce; }
			set { _isForce = value; }
		}
		[ProtoMember(3, IsRequired = false, Name=@"reason", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int reason
		{
			get { return _reason; }
			set { _reason = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      
	}
	
}
