/*
 * Pumps network results into game code on Unity's main thread each frame. It first runs a pending
 * connect callback. It then drains NetManager's reply and error queues in batches, invoking each
 * listener and returning the session data and callback set to their pools. Finally it polls
 * SocketTcp for connect failure, connect error and disconnect, and raises the matching handlers,
 * which NetManager's AddCallbackOn methods fill.
 */
using MsgClass;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PackageProcessor : MonoBehaviour
{
    #region Function
    /// <summary>
    /// Public multicast delegates; NetManager adds and removes handlers with += and -=.
    /// </summary>
    public NetManager.OnConnectFailDel ConnectFailHandler;
    public NetManager.OnConnectErrorDel ConnectErrorHandler;
    public NetManager.OnDisConnectedDel DisconnectHandler;

    #endregion

    #region Private Function

    /// <summary>
    /// Survives scene loads because NetManager creates it once in a static field.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (NetManager.IsConnected())
        {
            var connData = NetManager.GetConnectDataAndCallBack();
            if (null != connData.Data && null != connData.CallBack)
            {
                connData.CallBack(connData.Data);
                NetManager.ClearConnectDataAndCallBack();
            }


            // Loops until both queues are empty, taking reply and error batches in turn; each list
            // is fully walked before the next Get call because both share one buffer.
            while (NetManager.IsReceiveData() || NetManager.IsReceiveError())
            {
                if (NetManager.IsReceiveData())
                {
                    var dataList = NetManager.GetDataAndCallBack();

                    foreach (var dataSet in dataList)
                    {
                        // Entries missing data or a callback are skipped and are not handed back
                        // to either pool.
                        if (null != dataSet.Data && null != dataSet.CallBack)
                        {
                            dataSet.CallBack(dataSet.Data);
    						SocketTcp.ReturnSessionDataToPool(dataSet.Data);
                            NetManager.ReturnDataSet(dataSet);
                        }
                    }
                }

                if (NetManager.IsReceiveError())
                {
                    var dataList = NetManager.GetErrorDataAndCallBack();

                    foreach (var dataSet in dataList)
                    {
                        if (null != dataSet.Data && null != dataSet.CallBack)
                        {
                            dataSet.CallBack(dataSet.Data);
    						SocketTcp.ReturnSessionDataToPool(dataSet.Data);
                            NetManager.ReturnDataSet(dataSet);
                        }
                    }
                }
            }
        }

        // These checks run every frame after queued replies are handled, even when nothing was
        // pending.
        ProcessOnConnectFail();
        ProcessOnConnectError();
		ProcessOnDisconnect();
    }

    void ProcessOnConnectFail()
    {
        if (NetManager.CheckConnectFail())
        {
            if (null != ConnectFailHandler)
            {
                ConnectFailHandler();
            }
        }
    }

    void ProcessOnConnectError()
    {
        if (NetManager.CheckConnectError())
        {
            if (null != ConnectErrorHandler)
            {
                ConnectErrorHandler();
            }
        }
    }

	void ProcessOnDisconnect()
	{
		if(NetManager.CheckDisconnect())
		{
			if(null != DisconnectHandler)
			{
				DisconnectHandler();
			}
		}
	}

    /// <summary>
    /// Releases the network connection through NetManager.Clear when the application exits.
    /// </summary>
    private void OnApplicationQuit()
    {
        NetManager.Clear();
    }

    #endregion
}
