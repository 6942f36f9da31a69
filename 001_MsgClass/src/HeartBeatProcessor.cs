/*
 * Keeps the socket link alive and decides when it is lost. Once started, Update sends a heartbeat
 * every 3 unscaled seconds; after a fourth send with no reply it shuts the socket and starts a
 * reconnect cycle that retries a token login every 10 seconds. A heartbeat reply ends that cycle
 * and raises the recover callbacks, while three failed attempts raise server-lost and
 * back-to-title instead. NetManager creates the single instance, forwards callback registration to
 * it and calls HeartBeatStart and OnDisconnect; the reply handlers registered in Start feed the
 * counters that Update reads. Separately, once a cert answer has arrived, the login key is
 * refreshed every 4500 seconds.
 */
using MsgClass;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HeartBeatProcessor : MonoBehaviour
{
    /// <summary>
    /// Times are seconds of unscaled time, so changing Time.timeScale does not slow heartbeats,
    /// reconnects or key refreshes.
    /// </summary>
    private const float _hbIntervalTime = 3;
    private const float _hbMaxRetryTimes = 3;
    private const float _dcIntervalTime = 10;
    private const int _dcMaxRetryTimes = 3;
    private const float _tokenUpdateIntervalTime = 4500;

    /// <summary>
    /// Gates all of Update; HeartBeatStart sets it, and OnDisconnect clears it, which _serverLost
    /// reaches through NetManager.Disconnect.
    /// </summary>
    private bool _isStartWorking;
    private float _hbTimeCounter = _hbIntervalTime;
    private int _hbRetryCounter;
    /// <summary>
    /// A value above zero means a reconnect cycle is running; HeartBeatStart sets it to 0 so the
    /// heartbeat branch can run.
    /// </summary>
    private float _dcTimeCounter = _dcIntervalTime;
    private int _dcRetryCounter;
    /// <summary>
    /// Set when heartbeats fail; the next heartbeat reply uses it to end the reconnect cycle and
    /// fire the recover callbacks.
    /// </summary>
    private bool _isLostSignal;
    private float _tokenUpdateTimeCounter = _tokenUpdateIntervalTime;
    private bool _isTokenReceive;

    /// <summary>
    /// Round trip of the last heartbeat in milliseconds, read through GetDelay; 0 until a reply has
    /// arrived.
    /// </summary>
    private int _delay;
    private float _delayTimeRecorder;

    private NetManager.OnServerLostDel _serverLostHandler;
    private NetManager.OnSignalLostDel _signalLostHandler;
    private NetManager.OnSignalRecoverDel _signalRecoverHandler;
    private NetManager.ForceBackToTitleDel _forceBackToTitleHandler;

    private string _serverIP;
    private int _serverPort;

    public void AddServerLostCallback(NetManager.OnServerLostDel del)
    {
        _serverLostHandler += del;
    }

    public void RemoveServerLostCallback(NetManager.OnServerLostDel del)
    {
        _serverLostHandler -= del;
    }

    public void AddSignalLostCallback(NetManager.OnSignalLostDel del)
    {
        _signalLostHandler += del;
    }

    public void RemoveSignalLostCallback(NetManager.OnSignalLostDel del)
    {
        _signalLostHandler -= del;
    }

    public void AddSignalRecoverCallback(NetManager.OnSignalRecoverDel del)
    {
        _signalRecoverHandler += del;
    }

    public void RemoveSignalRecoverCallback(NetManager.OnSignalRecoverDel del)
    {
        _signalRecoverHandler -= del;
    }

    public void AddForceBackToTitleCallback(NetManager.ForceBackToTitleDel del)
    {
        _forceBackToTitleHandler += del;
    }

    public void RemoveForceBackToTitleCallback(NetManager.ForceBackToTitleDel del)
    {
        _forceBackToTitleHandler -= del;
    }

    /// <summary>
    /// Must be called before anything happens; it resets the heartbeat and reconnect counters so
    /// the first heartbeat goes out 3 seconds later, and leaves _isTokenReceive and _isLostSignal
    /// as they are.
    /// </summary>
    public void HeartBeatStart()
    {
        _isStartWorking = true;
        _hbTimeCounter = _hbIntervalTime;
        _hbRetryCounter = 0;
        _dcTimeCounter = 0;
        _dcRetryCounter = 0;
        _tokenUpdateTimeCounter = _tokenUpdateIntervalTime;
    }

    public int GetDelay()
    {
        return _delay;
    }

    /// <summary>
    /// Stops Update but leaves _dcTimeCounter as it was, so only HeartBeatStart returns the
    /// component to the heartbeat phase.
    /// </summary>
    public void OnDisconnect()
    {
        _dcRetryCounter = 0;
        _isLostSignal = false;
        _isStartWorking = false;
    }

    /// <summary>
    /// Survives scene loads because NetManager holds this component in a static field for the life
    /// of the program.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        NetManager.AddListener(SToCEventCode.C_UpdateCertStr, _receiveUpdateCertStr);
        NetManager.AddListener(SToCEventCode.C_HeartBeatData, _receiveHeartBeatData);
        NetManager.AddErrorListener(SToCEventCode.C_Login, _receiveLoginError);
        NetManager.AddErrorListener(SToCEventCode.C_UpdateCertStr, _receiveUpdateCertStrError);
    }

    void Update()
    {
        if (!_isStartWorking)
        {
            return;
        }

        // Reconnect phase: each time 10 seconds run out the socket is shut, and a new attempt is
        // made while fewer than 3 have been counted. Example: the heartbeat failure makes attempt
        // 1 (_dcRetryCounter 1), the timer then makes attempts 2 and 3, and the next expiry, 30
        // seconds after the first attempt, ends in server-lost and back-to-title.
        if (_dcTimeCounter > 0.0001f)
        {
            _dcTimeCounter -= Time.unscaledDeltaTime;
            if (_dcTimeCounter <= 0.0001f)
            {
                _dcTimeCounter = _dcIntervalTime;
                NetManager.ShutDownSocket();
                if (_dcRetryCounter < _dcMaxRetryTimes)
                {
                    _connectByToken();
                    _dcRetryCounter++;
                }
                else
                {
                    _serverLost();
                    _forceBackToTitle();
                }
            }
        }

        // Heartbeats run only outside the reconnect cycle. _hbRetryCounter counts sends since the
        // last reply, so with a 3 second interval the fourth unanswered send, about 12 seconds
        // after the last reply, starts the cycle.
        if (_dcTimeCounter <= 0.0001f && _dcRetryCounter <= 0 && _hbTimeCounter > 0.0001f)
        {
            _hbTimeCounter -= Time.unscaledDeltaTime;
            if (_hbTimeCounter <= 0.0001f)
            {
                _hbTimeCounter = _hbIntervalTime;
                // Send time that _receiveHeartBeatData subtracts to get the delay.
                _delayTimeRecorder = Time.fixedTime;

                HeartBeatData data = new HeartBeatData();
                NetManager.Send(data, CToSEventCode.S_HeartBeatData);
                _hbRetryCounter++;
                if (_hbRetryCounter > _hbMaxRetryTimes)
                {
                    _hbTimeCounter = _hbIntervalTime;
                    _hbRetryCounter = 0;
                    _dcTimeCounter = _dcIntervalTime;
                    NetManager.ShutDownSocket();

                    if (null != _signalLostHandler)
                    {
                        _signalLostHandler();
                    }
                    _isLostSignal = true;
                    // The first reconnect attempt happens at once; the reconnect branch above
                    // makes the later ones.
                    _connectByToken();
                    _dcRetryCounter++;
                }
            }
        }

        // Counting starts only after a C_UpdateCertStr answer has arrived; adding the interval
        // instead of assigning it keeps a frame's overshoot from shifting the schedule.
        if (_isTokenReceive && _tokenUpdateTimeCounter > 0.0001f)
        {
            _tokenUpdateTimeCounter -= Time.unscaledDeltaTime;
            if (_tokenUpdateTimeCounter <= 0.0001f)
            {
                Req_UpdateCertStr updateData = new Req_UpdateCertStr();
                updateData.certStr = NetManager.loginInfo.key;
                updateData.expireTime = NetManager.loginInfo.expireTime;
                NetManager.Send(updateData, CToSEventCode.S_UpdateCertStr);
                _tokenUpdateTimeCounter += _tokenUpdateIntervalTime;
            }
        }
    }

    void OnDestroy()
    {
        // Unregisters the same four handlers that Start registered.
        NetManager.RemoveListener(SToCEventCode.C_UpdateCertStr, _receiveUpdateCertStr);
        NetManager.RemoveListener(SToCEventCode.C_HeartBeatData, _receiveHeartBeatData);
        NetManager.RemoveErrorListener(SToCEventCode.C_Login, _receiveLoginError);
        NetManager.RemoveErrorListener(SToCEventCode.C_UpdateCertStr, _receiveUpdateCertStrError);
    }

    /// <summary>
    /// Any reply clears the unanswered count. The delay is the Time.fixedTime difference in
    /// milliseconds, e.g. sent at 12.00 and received at 12.08 gives 80.
    /// </summary>
    void _receiveHeartBeatData(SessionData sd)
    {
        _hbRetryCounter = 0;
        _delay = (int) ((Time.fixedTime - _delayTimeRecorder) * 1000);

        // Only after a heartbeat failure does a reply end the reconnect cycle; zeroing both dc
        // counters lets the heartbeat branch in Update run again.
        if (_isLostSignal)
        {
            _isLostSignal = false;
            _dcTimeCounter = 0;
            _dcRetryCounter = 0;
            if (null != _signalRecoverHandler)
            {
                _signalRecoverHandler();
            }
        }
    }

    /// <summary>
    /// Stores the new key and expiry in NetManager.loginInfo, which later reconnect logins and key
    /// refreshes send.
    /// </summary>
    void _receiveUpdateCertStr(SessionData sd)
    {
        Ans_UpdateCertStr data = sd.getData(typeof (Ans_UpdateCertStr)) as Ans_UpdateCertStr;
        if (null == data)
        {
            Debug.LogError("Ans_UpdateCertStr data is null!");
            return;
        }

        NetManager.loginInfo.key = data.certStr;
        NetManager.loginInfo.expireTime = data.expireTime;

        _isTokenReceive = true;
    }

    /// <summary>
    /// Ignored while the TitleWars scene is active; otherwise every error code except -101012 ends
    /// in _serverLost.
    /// </summary>
    void _receiveLoginError(SessionData sd)
    {
        Scene scene = SceneManager.GetActiveScene();
        if (string.Compare(scene.name, "TitleWars") == 0)
        {
            return;
        }

        ErrorMes data = sd.getData(typeof (ErrorMes)) as ErrorMes;
        if (null == data)
        {
            Debug.LogError("_receiveQuickLoginError data is null!");
            return;
        }

        Debug.Log("Login Error!! the error code:" + data.errorCode.ToString());
        if (data.errorCode != -101012)
        {
            _serverLost();
        }
    }

    /// <summary>
    /// Only error code -101002 ends in _serverLost; other codes are just logged.
    /// </summary>
    void _receiveUpdateCertStrError(SessionData sd)
    {
        ErrorMes data = sd.getData(typeof (ErrorMes)) as ErrorMes;
        if (null == data)
        {
            Debug.LogError("_receiveUpdateCertStrError data is null!");
            return;
        }

        Debug.Log("UpdateCertStr Error!! the error code:" + data.errorCode.ToString());
        if (data.errorCode == -101002)
        {
            _serverLost();
        }
    }

    /// <summary>
    /// Internal so NetManager.TriggerServerLost can reach it. NetManager.Disconnect calls back into
    /// OnDisconnect, which stops Update before the handlers run.
    /// </summary>
    internal void _serverLost()
    {
        NetManager.Disconnect();
        if (null != _serverLostHandler)
        {
            _serverLostHandler();
        }
    }

    void _forceBackToTitle()
    {
        if (null != _forceBackToTitleHandler)
        {
            _forceBackToTitleHandler();
        }
    }

    /// <summary>
    /// Returns without connecting when either PlayerPrefs key is missing, but the caller still
    /// counts the attempt, so the cycle still runs out to server-lost. A stored port that is not
    /// numeric makes int.Parse throw.
    /// </summary>
    void _connectByToken()
    {
        if (!PlayerPrefs.HasKey("SYRITRAServerIP") || !PlayerPrefs.HasKey("SYRITRAServerPort"))
        {
            return;
        }
        _serverIP = PlayerPrefs.GetString("SYRITRAServerIP");
        _serverPort = int.Parse(PlayerPrefs.GetString("SYRITRAServerPort"));
        NetManager.ConnectAsync(_serverIP, _serverPort, _onTokenConnected, 0);
    }

    /// <summary>
    /// Convert.ToInt32 turns a null string into 0 and throws on non-numeric text; loginInfo and its
    /// userInfo and playerInfo must be filled before a reconnect, or this throws on a null
    /// reference.
    /// </summary>
    void _onTokenConnected(SocketTcp socketTcp)
    {
        Req_Login reqLogin = new Req_Login();
        reqLogin.certStr = NetManager.loginInfo.key;
        reqLogin.channel = NetManager.loginInfo.channel;
        reqLogin.expireTime = NetManager.loginInfo.expireTime;
        reqLogin.identity = System.Convert.ToInt32(NetManager.loginInfo.playerInfo.Identity);
        reqLogin.imei = NetManager.loginInfo.imei;
        reqLogin.locale = NetManager.loginInfo.localLanguage;
        reqLogin.platType = System.Convert.ToInt32(NetManager.loginInfo.userInfo.PlatType);
        reqLogin.playerID = System.Convert.ToInt32(NetManager.loginInfo.playerInfo.PlayerID);
        reqLogin.sex = NetManager.loginInfo.sex;
        reqLogin.userID = System.Convert.ToInt32(NetManager.loginInfo.playerInfo.UserID);
        reqLogin.ver = NetManager.loginInfo.version;
        reqLogin.resourceVer = NetManager.loginInfo.resourceVer;

        NetManager.Send(reqLogin, CToSEventCode.S_Login);
        // Heartbeats pause while the reconnect cycle is open, and only a heartbeat reply closes it:
        // one goes out right after the login.
        _delayTimeRecorder = Time.fixedTime;
        NetManager.Send(new HeartBeatData(), CToSEventCode.S_HeartBeatData);
    }
}
