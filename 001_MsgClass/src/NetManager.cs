/*
 * Static entry point for the game's socket traffic. It wraps one SocketClientProxy for connecting,
 * sending and per-command listeners, and it creates persistent PackageProcessor and
 * HeartBeatProcessor objects the first time the class is used. Received replies and errors are
 * queued with their callbacks under locks by AddDataAndCallBack and AddErrorDataAndCallBack.
 * PackageProcessor then takes them in batches on the main thread and hands each CallbackDataSet
 * back to a pool. Connection-state and heartbeat callbacks are only forwarded to those two
 * components, and loginInfo supplies the credentials the heartbeat code sends when reconnecting
 * and refreshing the key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MsgClass;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Numeric IDs arrive as strings and are converted with Convert.ToInt32 when a reconnect login is
/// built; key and expireTime are overwritten by each cert refresh answer.
/// </summary>
[Serializable]
public class WebLoginInfo
{
    [Serializable]
    public class WebUserInfo
    {
        public string UserID;
        public string GameID;
        public string GameName;
        public string LoginName;
        public string Password;
        public string PlatType;
        public string PlatID;
        public string Email;
        public string Mobile;
        public string Amount;
        public string NickName;
        public string Gender;
        public string TrueName;
        public string IDCard;
        public string QQ;
        public string Status;
        public string CreateTime;
        public string LastLoginTime;
        public string LastLoginIp;
        public string mPwd;
    }

    [Serializable]
    public class WebPlayerInfo
    {
        public string PlayerID;
        public string UserID;
        public string Identity;
    }

    public int ret;
    public WebUserInfo userInfo;
    public WebPlayerInfo playerInfo;
    public string key;
    public int expireTime;
    public string channel;
    public string version;
    public string resourceVer;
    public string apkVersion;
    public string imei;
    public int sex;
    public int localLanguage;
}

public static class NetManager
{
    /// <summary>
    /// Largest batch one Get call hands out. PackageProcessor keeps calling while anything is
    /// queued, so the cap sizes each batch rather than the work of one frame; for example, 1200
    /// queued replies come out as 500, 500 and 200.
    /// </summary>
    public const int ProcessPackagePerFrame = 500;

    public delegate void OnConnectFailDel();
    public delegate void OnConnectErrorDel();
	public delegate void OnDisConnectedDel();
    public delegate void OnServerLostDel();
    public delegate void OnSignalLostDel();
    public delegate void OnSignalRecoverDel();
    public delegate void ForceBackToTitleDel();

    /// <summary>
    /// Holds one finished connect and its callback until PackageProcessor runs the callback and
    /// clears both fields.
    /// </summary>
    public class ConnectCallbackDataSet
    {
        public SocketTcp Data;
        public OnConnected CallBack;
    }

    /// <summary>
    /// A reply or error paired with the listener to call; instances are pooled through
    /// _getEmptyData and ReturnDataSet.
    /// </summary>
    public class CallbackDataSet
    {
        public SessionData Data;
        public SessionCallBack CallBack;
    }

    /// <summary>
    /// Must be set before a reconnect or key refresh; HeartBeatProcessor reads it and writes key
    /// and expireTime.
    /// </summary>
    public static WebLoginInfo loginInfo;

    /// <summary>
    /// These static initializers create GameObjects when the class is first used, so that first use
    /// has to come from Unity's main thread.
    /// </summary>
    private static PackageProcessor _packageProcessor = new GameObject("PackageProcessor").AddComponent<PackageProcessor>();
    private static HeartBeatProcessor _heartBeatProcessor = new GameObject("HeartBeatProcessor").AddComponent<HeartBeatProcessor>();

    static object _connectKey = new object();
    private static object _dataListKey = new object();
    private static object _errorListKey = new object();

    private static ConnectCallbackDataSet _connectData = new ConnectCallbackDataSet();
    private static List<CallbackDataSet> _dataList = new List<CallbackDataSet>();
    private static List<CallbackDataSet> _errorList = new List<CallbackDataSet>();

    /// <summary>
    /// One buffer shared by GetDataAndCallBack and GetErrorDataAndCallBack; the next call to either
    /// overwrites a returned list, so callers must finish iterating it first.
    /// </summary>
    private static List<CallbackDataSet> _tmpDataList = new List<CallbackDataSet>();

    static SocketClientProxy _net = new SocketClientProxy();

    /// <summary>
    /// Reused CallbackDataSet objects, locked on the queue itself.
    /// </summary>
    private static Queue<CallbackDataSet> _dataPool = new Queue<CallbackDataSet>();

    public static bool IsConnected()
    {
        return null != _connectData;
    }

    public static ConnectCallbackDataSet GetConnectDataAndCallBack()
    {
        lock (_connectKey)
        {
            return _connectData;
        }
    }

    public static void SetConnectCallBack(SocketTcp st, OnConnected callBack)
    {
        lock (_dataListKey)
        {
            _connectData.Data = st;
            _connectData.CallBack = callBack;
        }
    }

    public static void ClearConnectDataAndCallBack()
    {
        _connectData.Data = null;
        _connectData.CallBack = null;
    }

    public static bool IsReceiveData()
    {
        return _dataList.Count > 0 ? true : false;
    }

    /// <summary>
    /// Moves up to ProcessPackagePerFrame entries, oldest first, into the shared buffer under the
    /// lock, and returns null when nothing is queued.
    /// </summary>
    public static List<CallbackDataSet> GetDataAndCallBack()
    {
        lock (_dataListKey)
        {
            if (_dataList.Count <= 0)
            {
                return null;
            }

            _tmpDataList.Clear();
            if (_dataList.Count <= ProcessPackagePerFrame)
            {
                for (var i = 0; i < _dataList.Count; i++)
                {
                    _tmpDataList.Add(_dataList[i]);
                }
                _dataList.Clear();
            }
            else
            {
                for (var i = 0; i < ProcessPackagePerFrame; i++)
                {
                    _tmpDataList.Add(_dataList[i]);
                }
                _dataList.RemoveRange(0, ProcessPackagePerFrame);
            }

            return _tmpDataList;
        }
    }

    /// <summary>
    /// The pooled set is filled outside the lock; only the append to the list is guarded.
    /// </summary>
    public static void AddDataAndCallBack(SessionData data, SessionCallBack callBack)
    {
        var cbDataSet = _getEmptyData();
        cbDataSet.Data = data;
        cbDataSet.CallBack = callBack;
        lock (_dataListKey)
        {
            _dataList.Add(cbDataSet);
        }
    }

    public static bool IsReceiveError()
    {
        return _errorList.Count > 0 ? true : false;
    }

    public static List<CallbackDataSet> GetErrorDataAndCallBack()
    {
        lock (_errorListKey)
        {
            if (_errorList.Count <= 0)
            {
                return null;
            }

            _tmpDataList.Clear();
            if (_errorList.Count <= ProcessPackagePerFrame)
            {
                for (var i = 0; i < _errorList.Count; i++)
                {
                    _tmpDataList.Add(_errorList[i]);
                }
                _errorList.Clear();
            }
            else
            {
                for (var i = 0; i < ProcessPackagePerFrame; i++)
                {
                    _tmpDataList.Add(_errorList[i]);
                }
                _errorList.RemoveRange(0, ProcessPackagePerFrame);
            }

            return _tmpDataList;
        }
    }

    public static void AddErrorDataAndCallBack(SessionData data, SessionCallBack callBack)
    {
        var cbErrDataSet = _getEmptyData();
        cbErrDataSet.Data = data;
        cbErrDataSet.CallBack = callBack;
        lock (_errorListKey)
        {
            _errorList.Add(cbErrDataSet);
        }
    }

    /// <summary>
    /// Call only after the callback has run. Clearing the fields drops the SessionData reference,
    /// which PackageProcessor returns to its own pool separately.
    /// </summary>
    public static void ReturnDataSet(CallbackDataSet dataSet)
    {
        dataSet.Data = null;
        dataSet.CallBack = null;
        // The receive thread takes sets from the pool while the main thread returns them.
        lock (_dataPool)
        {
            _dataPool.Enqueue(dataSet);
        }
    }

    public static void Connect(string host, int port)
    {
        if (_net == null)
        {
            Logger.Error("NetService initial fail!!");
            return;
        }

        _net.Connect(host, port);
    }

    public static void ConnectAsync(string host, int port, OnConnected onConnected, object requestState)
    {
        if (_net == null)
        {
            Logger.Error("NetService initial fail!!");
            return;
        }

        _net.ConnectAsync(host, port, onConnected, requestState);
    }

    /// <summary>
    /// Stops the heartbeat state before closing the socket, so Update starts no reconnects after
    /// this disconnect.
    /// </summary>
    public static void Disconnect()
    {
        _heartBeatProcessor.OnDisconnect();
        _net.ShutDown();
    }

    /// <summary>
    /// Closes only the socket and leaves the heartbeat state alone; HeartBeatProcessor uses it
    /// between reconnect attempts so its counters survive.
    /// </summary>
    public static void ShutDownSocket()
    {
        if (null != _net)
        {
            _net.ShutDown();
        }
    }

    public static void HeartBeatStart()
    {
        _heartBeatProcessor.HeartBeatStart();
    }
    
    /************消息监听***************/
    public static void AddListener(SToCEventCode cmd, SessionCallBack callBack)
    {
        // A null callback is logged and not registered; the proxy keys listeners by the int value
        // of cmd.
        if(!CheckCallBackExist("AddNetListenter", callBack))
            return ;

        _net.AddListener((int)cmd, callBack);
    }
    
    public static void AddErrorListener(SToCEventCode cmd, SessionCallBack callBack)
    {
        if (!CheckCallBackExist("AddNetErrorListenter", callBack))
            return ;

        _net.AddErrListener((int)cmd, callBack);
    }

    public static void RemoveListener(SToCEventCode cmd, SessionCallBack callBack)
    {
        if (!CheckCallBackExist("RemoveNetListenter", callBack))
            return ;

        _net.RemoveListener((int)cmd, callBack);
    }

    public static void RemoveErrorListener(SToCEventCode cmd, SessionCallBack callBack)
    {
        if (!CheckCallBackExist("RemoveNetErrorListenter", callBack))
            return ;

        _net.RemoveErrListener((int)cmd, callBack);
    }

    /// <summary>
    /// Passes null for both per-request callbacks; the heartbeat and cert replies in
    /// HeartBeatProcessor arrive through listeners registered with AddListener and
    /// AddErrorListener.
    /// </summary>
    public static void Send(object obj, CToSEventCode cmd, object cbParam = null)
    {
        if (_net == null)
        {
            Logger.Error("NetService initial fail!!");
            return;
        }

        _net.Send(obj, (int)cmd ,string.Empty, null, cbParam, null);
    }

    /// <summary>
    /// 清空网络连接
    /// </summary>
    public static void Clear()
    {
        if(_net == null)
        {
            Logger.Error("NetService initial fail!!") ;
            return ;
        }

        _net.Clear() ;
    }

	/****连接到服务器进行消息检测连接状态********/
	public static void AddCallbackOnConnectFail(OnConnectFailDel func)
	{
		// These handlers are stored on PackageProcessor, which raises them from its Update when
		// SocketTcp reports the matching state.
		_packageProcessor.ConnectFailHandler += func;
	}

	public static void AddCallbackOnDisConnected(OnDisConnectedDel func)
	{
		_packageProcessor.DisconnectHandler += func;
	}

	public static void AddCallbackOnConnectError(OnConnectErrorDel func)
	{
		_packageProcessor.ConnectErrorHandler += func;
	}

	public static void RemoveCallbackOnConnectFail(OnConnectFailDel func)
	{
		_packageProcessor.ConnectFailHandler -= func;
	}

	public static void RemoveCallbackOnDisConnected(OnDisConnectedDel func)
	{
		_packageProcessor.DisconnectHandler -= func;
	}

	public static void RemoveCallbackOnConnectError(OnConnectErrorDel func)
	{
		_packageProcessor.ConnectErrorHandler -= func;
	}

    /// <summary>
    /// Heartbeat-related callbacks are stored on HeartBeatProcessor, which raises them from its
    /// heartbeat and reconnect logic.
    /// </summary>
    public static void AddServerLostCallback(OnServerLostDel del)
    {
        _heartBeatProcessor.AddServerLostCallback(del);
    }

    public static void RemoveServerLostCallback(OnServerLostDel del)
    {
        _heartBeatProcessor.RemoveServerLostCallback(del);
    }

    public static void AddSignalLostCallback(OnSignalLostDel del)
    {
        _heartBeatProcessor.AddSignalLostCallback(del);
    }

    public static void RemoveSignalLostCallback(OnSignalLostDel del)
    {
        _heartBeatProcessor.RemoveSignalLostCallback(del);
    }

    public static void AddSignalRecoverCallback(OnSignalRecoverDel del)
    {
        _heartBeatProcessor.AddSignalRecoverCallback(del);
    }

    public static void RemoveSignalRecoverCallback(OnSignalRecoverDel del)
    {
        _heartBeatProcessor.RemoveSignalRecoverCallback(del);
    }

    public static void AddForceBackToTitleCallback(ForceBackToTitleDel del)
    {
        _heartBeatProcessor.AddForceBackToTitleCallback(del);
    }

    public static void RemoveForceBackToTitleCallback(ForceBackToTitleDel del)
    {
        _heartBeatProcessor.RemoveForceBackToTitleCallback(del);
    }

	/// <summary>
	/// Forwards to static SocketTcp state checks, which PackageProcessor polls every frame.
	/// </summary>
	public static bool CheckConnectFail()
	{
		return SocketTcp.CheckConnectFail();
	}
    
	public static bool CheckConnectError()
	{
		return SocketTcp.CheckConnectError();
	}
	
	public static bool CheckDisconnect()
	{
		return SocketTcp.CheckDisconnect();
	}

    public static int GetDelay()
    {
        return _heartBeatProcessor.GetDelay();
    }

    /// <summary>
    /// Disconnects, which also stops the heartbeat, then raises the server-lost callbacks.
    /// </summary>
    public static void TriggerServerLost()
    {
        _heartBeatProcessor._serverLost();
    }

    /// <summary>
    /// Allocates a new set when the pool is empty, so the pool never holds more sets than were once
    /// outstanding together.
    /// </summary>
    private static CallbackDataSet _getEmptyData()
    {
        lock (_dataPool)
        {
            if (_dataPool.Count <= 0)
            {
                return new CallbackDataSet();
            }

            return _dataPool.Dequeue();
        }
    }

    /// <summary>
    /// Shared guard for the listener methods: returns false when the proxy is missing or the
    /// callback is null, and tipsStr names the caller in the log.
    /// </summary>
    private static bool CheckCallBackExist(string tipsStr, SessionCallBack callBack)
    {
        if (_net == null)
        {
            Logger.Error("NetService initial fail!!");
            return false;
        }

        if (null == callBack)
        {
            Logger.Error(tipsStr + " fail!! The callback is null!");
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// Variant that forwards per-request success and error callbacks to the proxy.
    /// </summary>
    private static void Send(object obj, CToSEventCode cmd, SessionCallBack callBack, object cbParam, SessionCallBack errorcallBack)
    {
        if (_net == null)
        {
            Logger.Error("NetService initial fail!!");
            return;
        }

Debug.LogError("xxxx:"+((int)cmd));
        _net.Send(obj, (int)cmd ,string.Empty, callBack, cbParam, errorcallBack);
    }
}
