/*
 * Frames messages over the SocketTcp connection with a 16-byte big-endian header: total length,
 * type, option, reserve, cmd and seq. Receive reassembles TCP chunks into whole packets, buffering
 * partial data in tempData and recursing on leftover bytes. It then stores the parsed header in
 * protected properties and calls the virtual DecodePacket, which reads them. When inSandbox is
 * set, SecurityPolicy first consumes an XML policy reply after each connect.
 */
using System;
using System.Text;

/**
 * Socket客户端
 */

public class SocketClient : SocketTcp
{
    /// <summary>
    /// When true, the first sandboxFileLength bytes after a connect are checked as a policy reply
    /// before packet parsing; hasSandbox records that the reply was seen.
    /// </summary>
    public bool inSandbox = false;
    bool hasSandbox = false;

    protected int size { get; private set; }
    protected byte type { get; private set; }
    protected byte option { get; private set; }
    protected short reserve { get; private set; }
    protected int cmd { get; private set; }
    protected int seq { get; private set; }
    
    public ushort sandboxFileLength = 111;
    
    
    const int DATA_LEN = 4;
    const int DATA_TYPE_LEN = 1;
    const int DATA_OPTION_LEN = 1;
    const int DATA_RESERVE_LEN = 2;
    const int DATA_CMD_LEN = 4;
    const int DATA_SEQ_LEN = 4;
    const int DATA_HEAD_LEN = 16;
    
    
    
    
    
    /// <summary>
    /// Rolling sequence source; Send increments it before use, so the first packet gets 2 and
    /// values then cycle through 1..500.
    /// </summary>
    int reqIdSeed = 1;


    public override void Connect()
    {
        // An open connection is kept as it is; otherwise a sandboxed client must see the policy
        // reply again on the new connection.
        if (Connected(false))
        { return; }
        if (inSandbox)
        {
            hasSandbox = false;
        }
        base.Connect();
    }

    public override  void Connect(String host, int port)
    {

        if (Connected(false))
        { return; }
        if (inSandbox)
        {
            hasSandbox = false;
        } 
        base.Connect(host, port);
    }


    public override void ConnectAsync(String host, int port, OnConnected onConnected, System.Object requestState)
    {
        if (Connected(false))
        { return; }
        if (inSandbox)
        {
            hasSandbox = false;
        } 
        base.ConnectAsync(host, port, onConnected, requestState);
    }

    public override void ShutDown()
    {
        base.ShutDown();
    }

    /// <summary>
    /// Received bytes that do not yet form a whole packet or a whole policy reply; prepended to the
    /// next chunk.
    /// </summary>
    byte[] tempData;
	protected override void Receive(byte[] inData, int len)
    {
        byte[] allData;
        if (tempData!=null)
        {
            allData = new byte[tempData.Length + len];
            len = allData.Length;
            Buffer.BlockCopy(tempData, 0, allData, 0, tempData.Length);
            Buffer.BlockCopy(inData, 0, allData, tempData.Length, inData.Length);
            tempData = null;
        }
        else
        {
            allData = inData;
        }
        // While the policy reply is pending, SecurityPolicy takes the bytes and forwards anything
        // after the reply itself.
        if (SecurityPolicy(allData,allData.Length)) { return; }
        // Fewer than 16 bytes cannot hold a header yet, so wait for more.
        if (len < DATA_HEAD_LEN )
        {
            tempData = allData;
            return;
        }

        int offset = 0;
        size = ReadInt32(allData, offset);
        // A length field below 16 cannot cover its own header; the data is dropped along with any
        // buffered remainder.
        if (size < DATA_HEAD_LEN)
        {
            Logger.Fatal("SocketClient.Receive(),包长度错误.");
            tempData = null;
            return;
        }
        offset += DATA_LEN;
        type = ReadByte(allData, offset);
        offset += DATA_TYPE_LEN;
        option = ReadByte(allData, offset);
        offset += DATA_OPTION_LEN;
        reserve = ReadInt16(allData, offset);
        offset += DATA_RESERVE_LEN;
        cmd = ReadInt32(allData, offset);
        offset += DATA_CMD_LEN;
        seq = ReadInt32(allData, offset);
        offset += DATA_SEQ_LEN;
        // length is the byte count present after the header, and datalength is the payload size
        // the header announces. Example: a length field of 26 in a 30-byte chunk gives length 14
        // and datalength 10. The 10 payload bytes are decoded, and the 4 trailing bytes go to a
        // recursive Receive, which buffers them because they are under 16.
        int length = len - DATA_HEAD_LEN;
        Byte[] dataArr = null;
        int datalength = size - DATA_HEAD_LEN;
        if (datalength > 0 && length >= datalength)
        {
            dataArr = new byte[datalength];
            Buffer.BlockCopy(allData, DATA_HEAD_LEN, dataArr, 0, dataArr.Length);
        }
        // With size exactly 16 both are zero and DecodePacket gets null.
        if (length == datalength)
        {
            DecodePacket(dataArr);
        }
        else if (length < datalength)
        {
            // Incomplete payload: keep the whole chunk, header included, so it is parsed again
            // once more data arrives.
            tempData = allData;
        }
        else if (length > datalength)
        {
            DecodePacket(dataArr);
            var otherData = new byte[len - DATA_HEAD_LEN - datalength];
            Buffer.BlockCopy(allData, DATA_HEAD_LEN + datalength, otherData, 0, otherData.Length);
            Receive(otherData, otherData.Length);
            return;
        }
    }

    /// <summary>
    /// Each reader copies the bytes and reverses them, so BitConverter, which uses the machine byte
    /// order, yields the big-endian wire value on a little-endian machine.
    /// </summary>
    uint  ReadUInt32(byte[] bs, int offset)
    {
        byte[] data = new byte[4];
        Buffer.BlockCopy(bs, offset, data, 0, data.Length);
        Array.Reverse(data);
        return BitConverter.ToUInt32(data, 0);
    }

    int ReadInt32(byte[] bs, int offset)
    {
        byte[] data = new byte[4];
        Buffer.BlockCopy(bs, offset, data, 0, data.Length);
        Array.Reverse(data);
        return BitConverter.ToInt32(data, 0);
    }
    
    ushort ReadUInt16(byte[] bs, int offset)
    {
        byte[] data = new byte[2];
        Buffer.BlockCopy(bs, offset, data, 0, data.Length);
        Array.Reverse(data);
        return BitConverter.ToUInt16(data, 0);
    }

    short ReadInt16(byte[] bs, int offset)
    {
        byte[] data = new byte[2];
        Buffer.BlockCopy(bs, offset, data, 0, data.Length);
        Array.Reverse(data);
        return BitConverter.ToInt16(data, 0);
    }
    
    byte ReadByte(byte[] bs, int offset)
    {
        byte[] data = new byte[1];
        Buffer.BlockCopy(bs, offset, data, 0, data.Length);
        return data[0];
    }
    sbyte ReadSByte(byte[] bs, int offset)
    {
        sbyte[] data = new sbyte[1];
        Buffer.BlockCopy(bs, offset, data, 0, data.Length);
        return data[0];
    }
    /// <summary>
    /// Runs after the header properties are set, and subclasses read size, type, option, reserve,
    /// cmd and seq from them. The base version does nothing.
    /// </summary>
    protected virtual void DecodePacket(byte[] dataArr)
    {
    }

    public bool SendSimple(byte[] data, byte type, byte option, short reserve,int cmd)
    {
        if (Connected(false))
        {
            Send(data, type, option, reserve, cmd);
            return true;
        }
        else
        {
            return false;
        }
     }
	/// <summary>
	/// Does not check the connection itself; returns the seq written into the header so the reply
	/// can be matched to it.
	/// </summary>
	public int Send(byte[] data, byte type, byte option, short reserve, int cmd)
    {
        reqIdSeed++;
        if (reqIdSeed > 500)
        {
            reqIdSeed = 1;
        }
        SendDataSave(AddHead(data, type, option, reserve, cmd,reqIdSeed));
        return reqIdSeed;
	}

    /// <summary>
    /// 添加包头
    /// </summary>
    /// <param name="data"></param>
    /// <param name="type"></param>
    /// <param name="option"></param>
    /// <param name="reserve"></param>
    /// <param name="cmd"></param>
    /// <returns></returns>
    protected byte[] AddHead(byte[] data, byte type, byte option, short reserve, int cmd,int seq)
    {
        // A null payload sends a header-only packet whose length field is 16.
        int length = data != null ? data.Length : 0;
        byte[] allData = new byte[length + DATA_HEAD_LEN];
        uint offset = 0;
        IntSaveToBytes(allData, offset, length + DATA_HEAD_LEN, DATA_LEN);
        offset += DATA_LEN;
        ByteSaveToBytes(allData, offset, type, DATA_TYPE_LEN);
        offset += DATA_TYPE_LEN;
        ByteSaveToBytes(allData, offset, option, DATA_OPTION_LEN);
        offset += DATA_OPTION_LEN;
        ShortSaveToBytes(allData, offset, reserve, DATA_RESERVE_LEN);
        offset += DATA_RESERVE_LEN;
        IntSaveToBytes(allData, offset, cmd, DATA_CMD_LEN);
        offset += DATA_CMD_LEN;
        IntSaveToBytes(allData, offset, seq, DATA_SEQ_LEN);
        if (data != null)
        {
            Buffer.BlockCopy(data, 0, allData, DATA_HEAD_LEN, length);
        }
        return allData;
    }

    /// <summary>
    /// Writes the low byteNum bytes most significant first: 26 with byteNum 4 shifts by 24, 16, 8
    /// and 0, giving 00 00 00 1A.
    /// </summary>
    static  void IntSaveToBytes(byte[] bs, uint offset, int data, int byteNum)
    {
        for (int i = 0; i < byteNum; i++)
        {
            bs[offset + i] = (byte)(data >> (byteNum - i - 1) * 8);
        }
    }
    static void UIntSaveToBytes(byte[] bs, uint offset, uint data, int byteNum)
    {
        for (int i = 0; i < byteNum; i++)
        {
            bs[offset + i] = (byte)(data >> (byteNum - i - 1) * 8);
        }
    }
    static void ShortSaveToBytes(byte[] bs, uint offset, short data, int byteNum)
    {
        for (int i = 0; i < byteNum; i++)
        {
            bs[offset + i] = (byte)(data >> (byteNum - i - 1) * 8);
        }
    }
    static void ByteSaveToBytes(byte[] bs, uint offset, byte data, int byteNum)
    {
        for (int i = 0; i < byteNum; i++)
        {
            bs[offset + i] = data;
        }
    }


    /// <summary>
    /// Returns true when the bytes were taken by the policy check and Receive must stop. Returns
    /// false outside sandbox mode or once the reply was seen.
    /// </summary>
    protected bool SecurityPolicy(byte[] allData, int len)
    {
        if (!inSandbox)
        {
            return false;
        }
        if (hasSandbox)
        {
            return false;
        }
        // Short data is buffered until at least sandboxFileLength bytes have arrived.
        if (len < sandboxFileLength)
        {
            tempData = allData;
        }
        else
        {
            // The reply is accepted if its ASCII text contains an XML declaration; a failed check
            // is logged and leaves hasSandbox false, so the next chunk is tested again.
            String str = System.Text.Encoding.ASCII.GetString(allData);
            if (str.IndexOf("<?xml version='1.0'?>")>-1)
            {
                hasSandbox = true;
            }
            else
            {
                Logger.Fatal("SocketClient.SecurityPolicy(),沙箱文件错误.");
            }
            // Bytes past the reply are fed back to Receive, which parses them as packets once the
            // reply was accepted.
            if (len > sandboxFileLength)
            {
                byte[] otherData = new byte[len - sandboxFileLength];
                System.Buffer.BlockCopy(allData, sandboxFileLength, otherData, 0, otherData.Length);
                Receive(otherData, otherData.Length);
            }
        }
        return true;
    }


    public override void Clear()
    {
        tempData = null;
        base.Clear();
    }

}
