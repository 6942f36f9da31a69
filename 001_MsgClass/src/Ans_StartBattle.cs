/*
 * Holds the server's answer that starts a battle. Scene and condition IDs are required and always
 * written, while nation, mission, battle type and battle ID are optional. An optional field equal
 * to its default is omitted on write and takes its initializer value on read.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"Ans_StartBattle")]
	public class Ans_StartBattle : IExtensible
	{
		private int _battleSceneID;
		private int _conditionID;
		/// <summary>
		/// nationID and missionID start at -1 to agree with DefaultValue(-1). An unset value is
		/// then not written, and a missing one decodes as -1, so a value survives a round trip
		/// unchanged.
		/// </summary>
		private int _nationID = -1;
		private int _missionID = -1;
		private int _battleType;
		private int _battleID;
		
		/// <summary>
		/// Required, so a battleSceneID of 0 is still encoded.
		/// </summary>
		[ProtoMember(1, IsRequired = true, Name=@"battleSceneID", DataFormat = DataFormat.TwosComplement)]
		public int battleSceneID
		{
			get { return _battleSceneID; }
			set { _battleSceneID = value; }
		}
		[ProtoMember(2, IsRequired = true, Name=@"conditionID", DataFormat = DataFormat.TwosComplement)]
		public int conditionID
		{
			get { return _conditionID; }
			set { _conditionID = value; }
		}
		[DefaultValue((int) -1)]
		[ProtoMember(3, IsRequired = false, Name=@"nationID", DataFormat = DataFormat.TwosComplement)]
		public int nationID
		{
			get { return _nationID; }
			set { _nationID = value; }
		}
		[DefaultValue((int) -1)]
		[ProtoMember(4, IsRequired = false, Name=@"missionID", DataFormat = DataFormat.TwosComplement)]
		public int missionID
		{
			get { return _missionID; }
			set { _missionID = value; }
		}
		[ProtoMember(5, IsRequired = false, Name=@"battleType", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int battleType
		{
			get { return _battleType; }
			set { _battleType = value; }
		}
		[ProtoMember(6, IsRequired = false, Name=@"battleID", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int battleID
		{
			get { return _battleID; }
			set { _battleID = value; }
		}
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      
	}
	
}
