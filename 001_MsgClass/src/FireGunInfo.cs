/*
 * Records the state of one gun set: its set ID, the ammo set in use, two bullet counts and a list
 * of last fire times. Ans_PlayerBattleInfo holds a list of these under tag 16.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"FireGunInfo")]
	public class FireGunInfo : IExtensible
	{
		/// <summary>
		/// Declared first but encoded last, under tag 5, because protobuf-net writes members in tag
		/// order, not field order. The list is read-only and filled by appending, and each long is
		/// written as its own tagged varint.
		/// </summary>
		private readonly List<long> _lastFireGunTime = new List<long>();
		private int _setsID;
		private int _ammoSetUsing;
		private int _bulletA;
		private int _bulletB;
		
		/// <summary>
		/// Required, so gun set 0 is still written.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"setsID", DataFormat = DataFormat.TwosComplement)]
		public int setsID
		{
			get { return _setsID; }
			set { _setsID = value; }
		}
		[ProtoMember(2, IsRequired = false, Name=@"ammoSetUsing", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int ammoSetUsing
		{
			get { return _ammoSetUsing; }
			set { _ammoSetUsing = value; }
		}
		[ProtoMember(3, IsRequired = false, Name=@"bulletA", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int bulletA
		{
			get { return _bulletA; }
			set { _bulletA = value; }
		}
		[ProtoMember(4, IsRequired = false, Name=@"bulletB", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int bulletB
		{
			get { return _bulletB; }
			set { _bulletB = value; }
		}
		[ProtoMember(5, Name=@"lastFireGunTime", DataFormat = DataFormat.TwosComplement)]
		public List<long> lastFireGunTime
		{
			get { return _lastFireGunTime; }
		}

		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      
	}
	
}
