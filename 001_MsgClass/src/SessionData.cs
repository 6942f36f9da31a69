/*
 * Holds one request/response exchange. init records the outgoing request's seq, cmd and callbacks,
 * and initMsg later fills in the received header fields and payload. getData decodes the payload
 * with SerializerPB. Clear implements IClear for ObjectPool reuse by dropping the payload and some
 * callback references.
 */
using System;


public class SessionData : IClear
{
    
    /// <summary>
    /// 正常的请求类型
    /// </summary>
    public const int NORMAL = 0;

    /// <summary>
    /// 消息类型 请求
    /// </summary>
    public const byte TYPE_REQUEST          = 1;

    /// <summary>
    /// 消息类型 返回
    /// </summary>
    public const byte TYPE_RESPONSE         = 2;

    /// <summary>
    /// 消息类型 错误
    /// </summary>
    public const byte TYPE_ERROR            = 3;
    /// <summary>
    /// BIT_ values are bit positions in option, and each OPTION_ value is the matching mask, 1
    /// shifted left by that position: 1&lt;&lt;0=1, 1&lt;&lt;1=2, 1&lt;&lt;2=4.
    /// </summary>
    public const byte BIT_STRING            = 0;
    public const byte BIT_PROTOBUF          = 1;
    public const byte BIT_COMPRESS          = 2;
    public const byte OPTION_STRING         = 1;
    public const byte OPTION_PROTOBUF       = 2;
    public const byte OPTION_COMPRESS       = 4;
    
    /// <summary>
    /// 空的字节流
    /// </summary>
    public static readonly byte[] EMPTY     = new byte[0];
    
    /// <summary>
    /// 数据长度
    /// </summary>
    public int size { get; private set; }
    
    /// <summary>
    /// 类型001 请求 002 正常返回 003 错误返回
    /// </summary>
    public byte type { get; private set; }
    
    /// <summary>
    /// 选项最低位是010protobuff,01是json,0是string
    ///                  100是否有压缩
    /// </summary>
    public  byte option { get; private set; }
    
    /// <summary>
    /// 保留
    /// </summary>
    public short reserve { get; private set; }
    
    /// <summary>
    /// CMD
    /// </summary>
    public int cmd { get; private set; }
    
    /// <summary>
    /// 请求序列号
    /// </summary>
    public int seq { get; private set; }

    /// <summary>
    /// 接收到的数据
    /// </summary>
    public byte[] receiveData { get; private set; }
    
    /// <summary>
    /// 正常的回调函数
    /// </summary>
    public SessionCallBack callBack { get; private set; }
    
    /// <summary>
    /// 回调自带的参数
    /// </summary>
    public object callBackParam { get; private set; }
    
    /// <summary>
    /// 协议是哪个模块发出的请求
    /// </summary>
    public string requestModuleName { get; private set; }
    
    /// <summary>
    /// 失败的回调原型
    /// </summary>
    public SessionCallBack errorcallBack { get; private set; }

   

    /// <summary>
    /// Returns whatever SerializerPB gives back, so a null or empty payload or a decode failure
    /// yields null for a reference type T.
    /// </summary>
    public T getData<T>()
    {
       
        return SerializerPB.BytesToMsg<T>(receiveData);
    }

    public object getData(Type t)
    {

        return SerializerPB.BytesToMsg(t, receiveData);
    }

    /// <summary>
    /// Prepares an instance for a new outgoing request and resets every received field. type
    /// defaults to TYPE_RESPONSE and option to OPTION_PROTOBUF until initMsg overwrites them from
    /// the incoming header.
    /// </summary>
    public void init(int seq, int cmd, SessionCallBack callBack, object callBackParam,
        string requestModuleName, SessionCallBack errorcallBack)
    {
        this.seq = seq;
        this.cmd = cmd;
        this.callBack = callBack;
        this.callBackParam = callBackParam;
        this.requestModuleName = requestModuleName;
        this.errorcallBack = errorcallBack;
        this.receiveData = null;
        this.size = 0;
        this.option = OPTION_PROTOBUF;
        this.reserve = 0;
        this.type = TYPE_RESPONSE;
    }
 /// <summary>
 /// Called when the matching packet arrives; seq and the callbacks from init are kept, and only the
 /// header fields and payload are replaced.
 /// </summary>
 public void initMsg(byte[] dataArr, int size, byte type, byte option, short reserve, int cmd)
    {
        this.receiveData = dataArr == null ? EMPTY : dataArr;
        this.size = size;
        this.type = type;
        this.option = option;
        this.reserve = reserve;
        this.cmd = cmd;

    }

    /// <summary>
    /// Required by IClear; ObjectPool.ReturnInstance calls it before storing the object. seq, cmd
    /// and the header fields stay as they are until the next init.
    /// </summary>
    public void Clear()
    {
        receiveData = null;
        callBackParam = null;
        callBackParam = null;
        errorcallBack = null;
    }

    /// <summary>
    /// 数据转字符串
    /// </summary>
    public override string ToString()
    {
        String str = "[SessionData:";
        str += "seq=" + seq + ",";
        str += "cmd=" + cmd + ",";
        str += "type=" + type + ",";
        str += "option=" + option + ",";
        str += "reserve" + reserve + ",";
        str += "size=" + size + ",";
        str += "requestModuleName=" + requestModuleName + ",";
        str += "callBack=" + callBack + ",";
        str += "callBackParam=" + callBackParam + ",";
        // An array concatenates as its type name, so payload bytes are not printed.
        str += "receiveData=" + receiveData + ",";
        str += "errorcallBack=" + errorcallBack + "]";

        return str;
    }
}
