/*
 * Defines the protobuf-net request and reply for unlocking parts. The request sends three required
 * integers under tags 1 to 3. The reply embeds a PlayerTechInfo message under required tag 1 and
 * carries partType and partSet as optional integers that are omitted at 0. Both classes keep
 * unknown fields in an extension object.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace MsgClass
{
	
	[Serializable, ProtoContract(Name=@"Req_UnLockParts")]
	public class Req_UnLockParts : IExtensible
	{
		
		private int _classType;
		[ProtoMember(1, IsRequired = true, Name=@"classType", DataFormat = DataFormat.TwosComplement)]
		public int classType
		{
			get { return _classType; }
			set { _classType = value; }
		}
		
		private int _partType;
		[ProtoMember(2, IsRequired = true, Name=@"partType", DataFormat = DataFormat.TwosComplement)]
		public int partType
		{
			get { return _partType; }
			set { _partType = value; }
		}
		
		private int _partSet;
		[ProtoMember(3, IsRequired = true, Name=@"partSet", DataFormat = DataFormat.TwosComplement)]
		public int partSet
		{
			get { return _partSet; }
			set { _partSet = value; }
		}
		private IExtension extensionObject;
		
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"Ans_UnlockParts")]
	public class Ans_UnlockParts : IExtensible
	{
		
		private PlayerTechInfo _playerTechInfo;
		/// <summary>
		/// Serialized as a length-prefixed nested message through PlayerTechInfo's own contract.
		/// Because the field starts null, reading tag 1 creates a new instance.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"playerTechInfo", DataFormat = DataFormat.Default)]
		public PlayerTechInfo playerTechInfo
		{
			get { return _playerTechInfo; }
			set { _playerTechInfo = value; }
		}
		
		private int _partType;
		/// <summary>
		/// Optional with a default of 0, so a reply whose partType is 0 omits tag 2 and the reader
		/// keeps 0. partSet under tag 3 behaves the same way.
		/// </summary>
		[global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"partType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int partType
		{
			get { return _partType; }
			set { _partType = value; }
		}
		
		private int _partSet;
		[global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"partSet", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int partSet
		{
			get { return _partSet; }
			set { _partSet = value; }
		}
		private IExtension extensionObject;
		
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
