/*
 * Defines the protobuf-net contracts for a reply that carries a list of per-nation records, each
 * holding three required integers. The reply writes its list as repeated field 1, with each
 * PlayerNationInfo embedded as a nested sub-message. Both classes keep an extension object, so
 * unknown fields read from the wire survive a round trip.
 */
using System;
using ProtoBuf;
using System.Collections.Generic;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"Ans_GetPlayerNationInfo")]
	public class Ans_GetPlayerNationInfo : IExtensible
	{
		/// <summary>
		/// The list is read-only and created empty, so it is never null. Deserialization appends
		/// into this same instance, and an empty list puts nothing on the wire.
		/// </summary>
		private readonly List<PlayerNationInfo> _nationInfos = new List<PlayerNationInfo>();
		[ProtoMember(1, Name=@"nationInfos", DataFormat = DataFormat.Default)]
		public List<PlayerNationInfo> nationInfos
		{
			get { return _nationInfos; }
		}
		private IExtension extensionObject;
		
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"PlayerNationInfo")]
	public class PlayerNationInfo : IExtensible
	{
		
		private int _nationID;
		[ProtoMember(1, IsRequired = true, Name=@"nationID", DataFormat = DataFormat.TwosComplement)]
		public int nationID
		{
			get { return _nationID; }
			set { _nationID = value; }
		}
		
		private int _exp;
		[ProtoMember(2, IsRequired = true, Name=@"exp", DataFormat = DataFormat.TwosComplement)]
		public int exp
		{
			get { return _exp; }
			set { _exp = value; }
		}
		
		private int _level;
		[ProtoMember(3, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
		public int level
		{
			get { return _level; }
			set { _level = value; }
		}
		private IExtension extensionObject;
		
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
}
