/*
 * Adds request tracking and callback dispatch on top of SocketClient's packet framing. Send
 * serializes and sends a message, then records a pooled SessionData in requestList under the
 * returned seq. DecodePacket takes the matching session out of requestList, or creates one for an
 * unsolicited packet, fills it from the packet and dispatches it at once. Responses go to the
 * request's callback and the cmd listeners. Errors go to the error callback and error listeners.
 * All of them are handed to NetManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



/**
 * Socket客户端代理
 */

public class SocketClientProxy : SocketClient
{
    #region 定义消息句柄
    public SessionError onError;
    public SessionCallBack onMsgBack;
    #endregion


    /// <summary>
    /// 请求列表
    /// </summary>
    protected IDictionary<int, SessionData> requestList = new Dictionary<int, SessionData>();
    /// <summary>
    /// 响应列表
    /// </summary>
    protected IList<SessionData> responeList = new List<SessionData>();

    /// <summary>
    /// 监听回调列表
    /// </summary>
    IDictionary<int, SessionCallBack> listeners = new Dictionary<int, SessionCallBack>();
    /// <summary>
    /// 错误监听回调列表
    /// </summary>
    IDictionary<int, SessionCallBack> errorListeners = new Dictionary<int, SessionCallBack>();



    /// <summary>
    /// Snapshots the pending sessions and empties the list before dispatching, so the loop is not
    /// affected by additions made during dispatch.
    /// </summary>
    void HandlerRespones()
    {
        if (responeList.Count < 1)
            return;
        var temp = new List<SessionData>(responeList);
        responeList.Clear();
        for (int i = 0; i < temp.Count; i++)
        {
            var data = temp[i];
            HandlerRespone(data);
        }
    }
    void HandlerRespone(SessionData sd)
    {
        // Only TYPE_RESPONSE and TYPE_ERROR are dispatched; any other type is dropped. Each
        // handoff has its own try block, so a failure in one does not stop the other.
        if (sd.type == SessionData.TYPE_RESPONSE)
        {
            if (sd.callBack != null)
            {
                try
                {

                    NetManager.AddDataAndCallBack(sd, sd.callBack);

                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
            // The cmd listener runs in addition to the request's own callback, so both see the
            // same session.
            if (listeners.ContainsKey(sd.cmd))
            {
                try
                {
                    NetManager.AddDataAndCallBack(sd, listeners[sd.cmd]);

                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
        }
        else if (sd.type == SessionData.TYPE_ERROR)
        {
            if (sd.errorcallBack != null)
            {
                try
                {

                    NetManager.AddErrorDataAndCallBack(sd, sd.errorcallBack);

                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }

            if (errorListeners.ContainsKey(sd.cmd))
            {
                try
                {

                    NetManager.AddErrorDataAndCallBack(sd, errorListeners[sd.cmd]);
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
            }
        }
    }

    /// <summary>
    /// Several callbacks for one cmd are combined into a single multicast delegate.
    /// </summary>
    public void AddListener(int cmd, SessionCallBack callBack)
    {

        if (listeners.ContainsKey(cmd))
        {
            listeners[cmd] = (SessionCallBack)System.Delegate.Combine(listeners[cmd], callBack);
        }
        else
        {
            listeners.Add(cmd, callBack);
        }

    }
    public void AddErrListener(int cmd, SessionCallBack callBack)
    {

         if (errorListeners.ContainsKey(cmd))
         {
             errorListeners[cmd] = (SessionCallBack)System.Delegate.Combine(errorListeners[cmd], callBack);
         }
         else
         {
             errorListeners.Add(cmd, callBack);
         }

    }

    /// <summary>
    /// Removing the last callback leaves the cmd key mapped to null rather than deleting it.
    /// </summary>
    public void RemoveListener(int cmd, SessionCallBack callBack)
    {

        if (listeners.ContainsKey(cmd) && listeners[cmd] != null)
        {
            listeners[cmd] = (SessionCallBack)System.Delegate.Remove(listeners[cmd], callBack);
        }
    }
    public void RemoveErrListener(int cmd, SessionCallBack callBack)
    {

        if (errorListeners.ContainsKey(cmd) && errorListeners[cmd] != null)
        {
            errorListeners[cmd] = (SessionCallBack)System.Delegate.Remove(errorListeners[cmd], callBack);
        }
    }
    public void Send(object obj, int cmd, string modulName, SessionCallBack callBack, object cbParam,
        SessionCallBack errorcallBack)
    {
        // When disconnected, nothing is serialized or tracked and no callback will fire.
        if (!Connected(false)) {
            Debug.Log("The socket disconnected! can't send the cmd:"+cmd);
            return;
        }

        byte[] data = SerializerPB.MsgToBytes(obj);
        Send(data, cmd, modulName, callBack, cbParam, errorcallBack);
    }


    public void Send(byte[] data, int cmd, string modulName, SessionCallBack callBack, object cbParam,
        SessionCallBack errorcallBack)
    {
        // Plain requests use TYPE_REQUEST, the protobuf option and reserve 0.
        Send(data, SessionData.TYPE_REQUEST,
            SessionData.OPTION_PROTOBUF, SessionData.NORMAL, cmd, modulName, callBack, cbParam, errorcallBack);
    }

    public void Send(byte[] data, byte type, byte option, short reserve, int cmd, string modulName,
        SessionCallBack callBack, object cbParam, SessionCallBack errorcallBack)
    {
        // The answer is read on the receive thread: the request is listed before it can arrive.
        lock (requestList)
        {
        int seq = Send(data, type, option, reserve, cmd);

        SessionData sd = CreateSession(seq, cmd, modulName, callBack, cbParam, errorcallBack);
        // A seq can repeat once the 1..500 counter wraps. If the earlier request is still pending,
        // the new session is not tracked and its reply is matched to the old one.
        if (!requestList.ContainsKey(sd.seq))
        {
            requestList.Add(sd.seq, sd);
        }
        else
        {
            Debug.LogError("The key was used by the other event for send request!!");
        }
        }
    }

    protected override void DecodePacket(byte[] dataArr)
    {
        SessionData sd;
        lock (requestList)
        {
        // seq, cmd, size, type, option and reserve are the header properties that SocketClient set
        // just before calling this.
        if (!requestList.ContainsKey(seq))
        {
            // A packet with no pending request, such as a server push, gets a fresh session with
            // no callbacks, so only cmd listeners can receive it.
            sd = CreateSession(seq, cmd, null, null, null,null);
        }
        else
        {
            sd = requestList[seq];
            requestList.Remove(seq);
        }
        }
        // The matched session keeps its callbacks from Send; initMsg overwrites type, so the
        // server's type decides between response and error dispatch.
        sd.initMsg(dataArr, size, type, option, reserve, cmd);
        responeList.Add(sd);
        HandlerRespones();
    }

    protected SessionData CreateSession( int seq, int cmd, string modulName, SessionCallBack callBack, object cbParam, SessionCallBack errorcallBack)
    {
        // Instances come from ObjectPool and are reset by init.
        SessionData res = ObjectPool.GetInstance<SessionData>(typeof(SessionData));
        res.init(seq, cmd, callBack, cbParam, modulName, errorcallBack);
        return res;
    }


    /// <summary>
    /// Drops pending requests, queued responses, listeners and handlers, then resets the framing
    /// state in SocketClient.
    /// </summary>
    public override void Clear()
    {

        requestList.Clear();
        responeList.Clear();
        listeners.Clear();
        errorListeners.Clear();
        onError = null;
        onMsgBack = null;
        base.Clear();
    }
}
