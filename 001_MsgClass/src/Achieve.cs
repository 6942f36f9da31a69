/*
 * Declares the protobuf-net wire contracts for achievement messages: an empty list request, a list
 * answer of full achievement rows, an award claim request and answer that each carry one id, and
 * an update request whose answer returns slimmer rows. Serialization is driven only by the
 * attributes. The numeric tags, not the property names, are what travel on the wire, so both ends
 * must keep the same tag for each field. Each class holds a lazily created extension object, so
 * fields this code does not declare survive a read-then-write round trip.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace MsgClass
{

    /// <summary>
    /// Has no members, so it serializes to zero bytes and only the message type tells the receiver
    /// what is asked.
    /// </summary>
    [Serializable, ProtoContract(Name = @"Req_AchieveList")]
    public class Req_AchieveList : IExtensible
    {
        /// <summary>
        /// Stays null until protobuf-net calls GetExtensionObject with createIfMissing true. It
        /// then stores any tags not declared on this class.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"Ans_AchieveList")]
    public class Ans_AchieveList : IExtensible
    {

        /// <summary>
        /// Readonly and getter-only, so protobuf-net adds decoded rows to this existing list and it
        /// is never null. An empty list writes nothing and reads back as an empty list. Each row is
        /// written as its own length-prefixed sub-message under tag 1.
        /// </summary>
        private readonly List<AchieveRow> _rows = new List<AchieveRow>();
        [ProtoMember(1, Name = @"rows", DataFormat = DataFormat.Default)]
        public List<AchieveRow> rows
        {
            get { return _rows; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"AchieveRow")]
    public class AchieveRow : IExtensible
    {
        private int _id;
        /// <summary>
        /// IsRequired true makes protobuf-net write the value even when it is 0. The receiver
        /// therefore always gets an explicit id. TwosComplement encodes it as a plain varint, so a
        /// negative value takes ten bytes.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _count;
        [ProtoMember(2, IsRequired = true, Name = @"count", DataFormat = DataFormat.TwosComplement)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }
        private int _counter;
        [ProtoMember(3, IsRequired = true, Name = @"counter", DataFormat = DataFormat.TwosComplement)]
        public int counter
        {
            get { return _counter; }
            set { _counter = value; }
        }
        private int _lastUpdateTime;
        [ProtoMember(4, IsRequired = true, Name = @"lastUpdateTime", DataFormat = DataFormat.TwosComplement)]
        public int lastUpdateTime
        {
            get { return _lastUpdateTime; }
            set { _lastUpdateTime = value; }
        }
        /// <summary>
        /// IsRequired is false and DefaultValue is 0, so a status of 0 is left off the wire. The
        /// initializer is also 0, so an absent field decodes back to 0; the initializer and the
        /// DefaultValue must change together.
        /// </summary>
        private int _status = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"Req_GetAchieveAward")]
    public class Req_GetAchieveAward : IExtensible
    {
        /// <summary>
        /// The claim request and its answer both carry only a required id under tag 1.
        /// </summary>
        private int _id;
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"Ans_GetAchieveAward")]
    public class Ans_GetAchieveAward : IExtensible
    {
        private int _id;
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"Req_AchieveUpdate")]
    public class Req_AchieveUpdate : IExtensible
    {
        private int _id;
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    [Serializable, ProtoContract(Name = @"Ans_AchieveUpdate")]
    public class Ans_AchieveUpdate : IExtensible
    {

        /// <summary>
        /// Same pattern as the list answer: decoded UpdateRow items are appended to this never-null
        /// list, and zero rows send nothing.
        /// </summary>
        private readonly List<UpdateRow> _rows = new List<UpdateRow>();
        [ProtoMember(1, Name = @"rows", DataFormat = DataFormat.Default)]
        public List<UpdateRow> rows
        {
            get { return _rows; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

    /// <summary>
    /// Uses different tags from AchieveRow for the same names (counter is 2 here but 3 there), so
    /// the two row types cannot decode each other's bytes. Only id is required.
    /// </summary>
    [Serializable, ProtoContract(Name = @"UpdateRow")]
    public class UpdateRow : IExtensible
    {
        private int _id;
        [ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = DataFormat.TwosComplement)]
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _counter = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"counter", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int counter
        {
            get { return _counter; }
            set { _counter = value; }
        }
        private int _lastUpdateTime = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"lastUpdateTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int lastUpdateTime
        {
            get { return _lastUpdateTime; }
            set { _lastUpdateTime = value; }
        }
        /// <summary>
        /// The default here is 1, not 0. A status of 1 is omitted and the initializer restores 1 on
        /// read, while 0 is written explicitly. If only the initializer were changed to 0, a sent 1
        /// would arrive as 0.
        /// </summary>
        private int _status = 1;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(1)]
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
        {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }

}
