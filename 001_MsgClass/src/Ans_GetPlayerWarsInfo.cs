/*
 * Describes a protobuf-net reply that holds a player's wars summary as flat integers plus one
 * repeated list of mission IDs. Tags 1 to 7 are required and always written. Tags 8 to 17 and 19
 * are optional and are left off the wire when they equal their declared default. Every field is a
 * plain int using two's complement varint encoding, so negative values still round-trip but take
 * ten bytes each. Unknown fields are kept in the extension object, so data from a newer peer is
 * not dropped when the message is written again.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using ProtoBuf;

namespace MsgClass
{
	
	[Serializable, ProtoContract(Name=@"Ans_GetPlayerWarsInfo")]
	public class Ans_GetPlayerWarsInfo : IExtensible
	{
		
		private int _goldMoney;
		/// <summary>
		/// IsRequired makes protobuf-net write this tag even when the value is 0, so a reader
		/// always finds it present.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"goldMoney", DataFormat = DataFormat.TwosComplement)]
		public int goldMoney
		{
			get { return _goldMoney; }
			set { _goldMoney = value; }
		}
		
		private int _normalMoney;
		[ProtoMember(2, IsRequired = true, Name=@"normalMoney", DataFormat = DataFormat.TwosComplement)]
		public int normalMoney
		{
			get { return _normalMoney; }
			set { _normalMoney = value; }
		}
		
		private int _medal;
		[ProtoMember(3, IsRequired = true, Name=@"medal", DataFormat = DataFormat.TwosComplement)]
		public int medal
		{
			get { return _medal; }
			set { _medal = value; }
		}
		
		private int _level;
		[ProtoMember(4, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}
		
		private int _activeDocks;
		[ProtoMember(5, IsRequired = true, Name=@"activeDocks", DataFormat = DataFormat.TwosComplement)]
		public int activeDocks
		{
			get { return _activeDocks; }
			set { _activeDocks = value; }
		}
		
		private int _exp;
		[ProtoMember(6, IsRequired = true, Name=@"exp", DataFormat = DataFormat.TwosComplement)]
		public int exp
		{
			get { return _exp; }
			set { _exp = value; }
		}
		
		private int _fuel;
		[ProtoMember(7, IsRequired = true, Name=@"fuel", DataFormat = DataFormat.TwosComplement)]
		public int fuel
		{
			get { return _fuel; }
			set { _fuel = value; }
		}
		
		/// <summary>
		/// The initializer and DefaultValue(-1) must stay equal. A premium of -1 is omitted when
		/// writing, and a missing tag leaves -1 on read, whereas 0 is written explicitly. If only
		/// one of the two were changed, an omitted value would decode to a different number than
		/// the one sent.
		/// </summary>
		private int _premium = -1;
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"premium", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(-1)]
		public int premium
		{
			get { return _premium; }
			set { _premium = value; }
		}
		
		private int _progress;
		/// <summary>
		/// From here on, the optional fields default to 0. A value of 0 is never sent, and a reader
		/// that gets no tag keeps the 0 set at construction. As a result the receiver cannot tell
		/// an explicit 0 from an absent field.
		/// </summary>
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int progress
		{
			get { return _progress; }
			set { _progress = value; }
		}
		
		private int _lastRecoverFuelTime;
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"lastRecoverFuelTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int lastRecoverFuelTime
		{
			get { return _lastRecoverFuelTime; }
			set { _lastRecoverFuelTime = value; }
		}
		
		private int _win;
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"win", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int win
		{
			get { return _win; }
			set { _win = value; }
		}
		
		private int _loss;
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"loss", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int loss
		{
			get { return _loss; }
			set { _loss = value; }
		}
		
		private int _equal;
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"equal", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int equal
		{
			get { return _equal; }
			set { _equal = value; }
		}
		
		private int _shipSunk;
		[global::ProtoBuf.ProtoMember(14, IsRequired = false, Name=@"shipSunk", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int shipSunk
		{
			get { return _shipSunk; }
			set { _shipSunk = value; }
		}
		
		private int _beSunked;
		[global::ProtoBuf.ProtoMember(15, IsRequired = false, Name=@"beSunked", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int beSunked
		{
			get { return _beSunked; }
			set { _beSunked = value; }
		}
		
		private int _lastWinTime;
		[global::ProtoBuf.ProtoMember(16, IsRequired = false, Name=@"lastWinTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int lastWinTime
		{
			get { return _lastWinTime; }
			set { _lastWinTime = value; }
		}
		
		private int _createTime;
		[global::ProtoBuf.ProtoMember(17, IsRequired = false, Name=@"createTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int createTime
		{
			get { return _createTime; }
			set { _createTime = value; }
		}
		
		/// <summary>
		/// Repeated tag 18 has no setter, so protobuf-net fills this read-only list in place.
		/// Because it is not marked packed, each ID goes out as its own tagged varint. Callers add
		/// to the list rather than replacing it.
		/// </summary>
		private readonly List<int> _completedMissionIDs = new List<int>();
		[ProtoMember(18, Name=@"completedMissionIDs", DataFormat = DataFormat.TwosComplement)]
		public List<int> completedMissionIDs
		{
			get { return _completedMissionIDs; }
		}
		
		private int _speaker;
		[global::ProtoBuf.ProtoMember(19, IsRequired = false, Name=@"speaker", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int speaker
		{
			get { return _speaker; }
			set { _speaker = value; }
		}
		private IExtension extensionObject;
		
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
