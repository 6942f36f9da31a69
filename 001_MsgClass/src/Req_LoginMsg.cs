/*
 * Defines the protobuf-net login request and its reply. The request puts user and player IDs, an
 * expiry and a certificate string in required tags 1 to 4. Its remaining tags, 5 to 13, are
 * optional, and each is omitted when it equals its declared default. The reply follows the same
 * pattern with four required fields and four optional integers. Both keep an extension object, so
 * unknown fields survive a round trip.
 */
using System;
using System.ComponentModel;
using ProtoBuf;

namespace MsgClass
{
	
	[Serializable, ProtoContract(Name=@"Req_Login")]
	public class Req_Login : IExtensible
	{
		
		/// <summary>
		/// Tags 1 to 4 carry IsRequired, so protobuf-net writes them even at 0, and a reader always
		/// finds them present.
		/// </summary>
		private int _userID;
		[ProtoMember(1, IsRequired = true, Name=@"userID", DataFormat = DataFormat.TwosComplement)]
		public int userID
		{
			get { return _userID; }
			set { _userID = value; }
		}
		
		private int _playerID;
		[ProtoMember(2, IsRequired = true, Name=@"playerID", DataFormat = DataFormat.TwosComplement)]
		public int playerID
		{
			get { return _playerID; }
			set { _playerID = value; }
		}
		
		private int _expireTime;
		[ProtoMember(3, IsRequired = true, Name=@"expireTime", DataFormat = DataFormat.TwosComplement)]
		public int expireTime
		{
			get { return _expireTime; }
			set { _expireTime = value; }
		}
		
		private string _certStr;
		[ProtoMember(4, IsRequired = true, Name=@"certStr", DataFormat = DataFormat.Default)]
		public string certStr
		{
			get { return _certStr; }
			set { _certStr = value; }
		}
		
		private int _sex;
		/// <summary>
		/// Optional ints with a default of 0 are left off the wire at 0. A receiver therefore reads
		/// an absent sex, platType, identity or locale as 0.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int sex
		{
			get { return _sex; }
			set { _sex = value; }
		}
		
		/// <summary>
		/// This string defaults to "0", not to empty. The initializer and DefaultValue("0") must
		/// match, so that "0" is skipped when writing and an absent tag reads back as "0" instead
		/// of null.
		/// </summary>
		private string _imei = "0";
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"imei", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("0")]
		public string imei
		{
			get { return _imei; }
			set { _imei = value; }
		}
		
		/// <summary>
		/// Uses the same "0" default as imei. An empty string is not the default here, so it is
		/// written explicitly.
		/// </summary>
		private string _channel = "0";
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"channel", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("0")]
		public string channel
		{
			get { return _channel; }
			set { _channel = value; }
		}
		
		private string _ver = "0";
		/// <summary>
		/// Uses the same "0" rule. Changing only the initializer or only the attribute would make
		/// an omitted value decode differently from what was sent.
		/// </summary>
		[global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"ver", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("0")]
		public string ver
		{
			get { return _ver; }
			set { _ver = value; }
		}
		
		private int _platType;
		[global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"platType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int platType
		{
			get { return _platType; }
			set { _platType = value; }
		}
		
		private int _identity;
		[global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"identity", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int identity
		{
			get { return _identity; }
			set { _identity = value; }
		}
		
		private int _locale;
		[global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"locale", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int locale
		{
			get { return _locale; }
			set { _locale = value; }
		}
		
		private string _resourceVer = "0";
		/// <summary>
		/// resourceVer follows the same "0" rule as the other version strings.
		/// </summary>
		[global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"resourceVer", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("0")]
		public string resourceVer
		{
			get { return _resourceVer; }
			set { _resourceVer = value; }
		}
		
		/// <summary>
		/// Unlike the other strings, playerName defaults to empty. An empty name is omitted, and a
		/// missing tag yields "" rather than null.
		/// </summary>
		private string _playerName = "";
		[global::ProtoBuf.ProtoMember(13, IsRequired = false, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
		[global::System.ComponentModel.DefaultValue("")]
		public string playerName
		{
			get { return _playerName; }
			set { _playerName = value; }
		}
		private IExtension extensionObject;

		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
	[Serializable, ProtoContract(Name=@"Ans_Login")]
	public class Ans_Login : IExtensible
	{
		
		/// <summary>
		/// Tags 1 to 4 of the reply are required and always written. ret and time go out as
		/// varints, while retMsg and playerName are length-prefixed strings.
		/// </summary>
		private int _ret;
		[ProtoMember(1, IsRequired = true, Name=@"ret", DataFormat = DataFormat.TwosComplement)]
		public int ret
		{
			get { return _ret; }
			set { _ret = value; }
		}
		
		private string _retMsg;
		[ProtoMember(2, IsRequired = true, Name=@"retMsg", DataFormat = DataFormat.Default)]
		public string retMsg
		{
			get { return _retMsg; }
			set { _retMsg = value; }
		}
		
		private int _time;
		[ProtoMember(3, IsRequired = true, Name=@"time", DataFormat = DataFormat.TwosComplement)]
		public int time
		{
			get { return _time; }
			set { _time = value; }
		}
		
		private string _playerName;
		[ProtoMember(4, IsRequired = true, Name=@"playerName", DataFormat = DataFormat.Default)]
		public string playerName
		{
			get { return _playerName; }
			set { _playerName = value; }
		}
		
		private int _isBattling;
		/// <summary>
		/// The optional integers from isBattling through hasSecurityPasswd default to 0, so only
		/// nonzero values reach the wire.
		/// </summary>
		[global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"isBattling", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int isBattling
		{
			get { return _isBattling; }
			set { _isBattling = value; }
		}
		
		private int _progress;
		[global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"progress", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int progress
		{
			get { return _progress; }
			set { _progress = value; }
		}
		
		private int _hasSecurityPasswd;
		[global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"hasSecurityPasswd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
		[global::System.ComponentModel.DefaultValue(default(int))]
		public int hasSecurityPasswd
		{
			get { return _hasSecurityPasswd; }
			set { _hasSecurityPasswd = value; }
		}
		
		private int _timeOffset;
		/// <summary>
		/// Uses the short attribute names but follows the same rule: an offset of 0 is not sent. A
		/// negative offset, encoded as a two's complement varint, costs ten bytes.
		/// </summary>
		[ProtoMember(8, IsRequired = false, Name=@"timeOffset", DataFormat = DataFormat.TwosComplement)]
		[DefaultValue(default(int))]
		public int timeOffset
		{
			get { return _timeOffset; }
			set { _timeOffset = value; }
		}
		
		/// <summary>
		/// Holds unknown fields read from the wire, so writing the reply again keeps them.
		/// </summary>
		private IExtension extensionObject;
		
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{ return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
	}
	
}
