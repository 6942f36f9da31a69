/*
 * Holds four combat counters for a player and is carried inside Ans_PlayerBattleInfo under tag 18.
 * Every counter is optional with a default of zero, so zeros are not written and absent counters
 * decode as zero. For example, a non-null BattleData with all zeros costs three bytes in its
 * parent: a two-byte key, since (18<<3)|2 = 146 exceeds 127, plus a zero length.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"BattleData")]
	public class BattleData : IExtensible
	{
		private int _shipSunk;
		private int _hits;
		private int _enemyFireCount;
		private int _enemyWaterCount;
		
		/// <summary>
		/// The order of the attributes on these properties varies but has no effect, because only
		/// the tag number and its settings shape the encoding.
		/// </summary>
		[ProtoMember(1, IsRequired = false, Name=@"shipSunk", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int shipSunk
		{
			get { return _shipSunk; }
			set { _shipSunk = value; }
		}
		[DefaultValue(default(int))]
		[ProtoMember(2, IsRequired = false, Name=@"hits", DataFormat = DataFormat.TwosComplement)]
		public int hits
		{
			get { return _hits; }
			set { _hits = value; }
		}
		[ProtoMember(3, IsRequired = false, Name=@"enemyFireCount", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int enemyFireCount
		{
			get { return _enemyFireCount; }
			set { _enemyFireCount = value; }
		}
		[ProtoMember(4, IsRequired = false, Name=@"enemyWaterCount", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int enemyWaterCount
		{
			get { return _enemyWaterCount; }
			set { _enemyWaterCount = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      
	}
	
}
