/*
 * Requests that a gun fire, naming the gun set and barrel, which are always written, along with an
 * optional FirePosition and an optional shooter seat.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"Req_PlayerFireGun")]
	public class Req_PlayerFireGun : IExtensible
	{
		private int _gunSetID;
		private int _barrelID;
		private FirePosition _firePos;
		/// <summary>
		/// Starts at -1 to match DefaultValue(-1). When no shooter seat is set, nothing is sent and
		/// the receiver reads -1, while seat 0 differs from the default and is written.
		/// </summary>
		private int _shooterSeatID = -1;
		
		[ProtoMember(1, IsRequired = true, Name=@"gunSetID", DataFormat = DataFormat.TwosComplement)]
		public int gunSetID
		{
			get { return _gunSetID; }
			set { _gunSetID = value; }
		}
		[ProtoMember(2, IsRequired = true, Name=@"barrelID", DataFormat = DataFormat.TwosComplement)]
		public int barrelID
		{
			get { return _barrelID; }
			set { _barrelID = value; }
		}
		/// <summary>
		/// A null firePos is left out of the encoding entirely.
		/// </summary>
		[DefaultValue(null)]
		[ProtoMember(3, IsRequired = false, Name=@"firePos", DataFormat = DataFormat.Default)]
		public FirePosition firePos
		{
			get { return _firePos; }
			set { _firePos = value; }
		}
		
		[DefaultValue((int) -1)]
		[ProtoMember(4, IsRequired = false, Name=@"shooterSeatID", DataFormat = DataFormat.TwosComplement)]
		public int shooterSeatID
		{
			get { return _shooterSeatID; }
			set { _shooterSeatID = value; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      
	}
	
}
