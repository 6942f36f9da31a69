/*
 * An empty protobuf message whose arrival alone is the signal. It encodes to zero bytes and keeps
 * only unknown fields in its extension object.
 */
using System;
using ProtoBuf;

namespace MsgClass
{
	[Serializable, ProtoContract(Name=@"Req_BattleReady")]
	public class Req_BattleReady : IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
			{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }

      
	}
	
}
