/*
 * Converts between protobuf byte arrays and message objects through protobuf-net's non-generic
 * Serializer, logging any exception and returning null instead of throwing.
 */
using ProtoBuf;
using System;
using System.IO;

public class SerializerPB
{
    /// <summary>
    /// 数据包解包
    /// </summary>
    public static T BytesToMsg<T>(byte[] bs)
    {
       return (T) BytesToMsg(typeof(T), bs);
       
    }

    public static object BytesToMsg(Type t, byte[] bs)
    {
        object res =null;
        // Null or empty input skips deserialization and yields null; a thrown error is logged and
        // also yields null.
        if (bs != null && bs.Length > 0)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    stream.Write(bs, 0, bs.Length);
                    // Rewind after the write so Deserialize reads from the first byte.
                    stream.Position = 0L;
                    res = Serializer.NonGeneric.Deserialize(t, stream);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
         }
        return res;
    }

    /// <summary>
    /// 成包;
    /// </summary>
    public static byte[] MsgToBytes(object t)
    {
        // Stays null for a null message or a failed serialization.
        byte[] res = null;

        if (t != null)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    Serializer.NonGeneric.Serialize(stream, t);
                    res = stream.ToArray();

                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
          }
        return res;
    }
}
