/*
 * Runs the pre-game login screen. It restores remembered credentials and the last server from
 * PlayerPrefs, then lets the player log in with an account, register one, quick-register a random
 * one, or log in through the SDK; each of these is a form POST to the account web service with a
 * real-time timeout. A successful reply is parsed field by field into m_WebLoginInfo and copied
 * into NetManager.loginInfo. The server list is then fetched, rebuilt as clickable items and a
 * current server is picked. Entering the game opens a socket whose connect callback sends the
 * login message, and the login reply stores player data and changes scene. Start must register the
 * callbacks before anything else, and OnDestroy removes them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using NorneDor;
using LitJson;
using System;
using System.Text;

/// <summary>
/// Inspector fields hold the login, register, server-select, settings and tips UI. Every flow in
/// the class shares m_CurServer, m_WebLoginInfo and m_CurShowModule, so the screens are not
/// independent: a server chosen after one login path is the one the next connect uses.
/// </summary>
public class LoginPanel : MonoBehaviour 
{
    /// <summary>
    /// m_LoginType starts at SYRITRASelf, the first member. In this class it is only ever
    /// reassigned to SDK, in WebLoginSDKResult. _receiveLogin saves typed credentials only while it
    /// is SYRITRASelf.
    /// </summary>
    public enum LoginType
    {
        SYRITRASelf,
        SDK,
        Facebook,
    }

    /// <summary>
    /// Sent as the "gameId" field by the register, login and SDK forms. The server-list and
    /// version-check requests write the same number as a literal, so changing this field does not
    /// change those two requests.
    /// </summary>
    public static int MGameId = 31065;

    public enum ServerState
    {
        None=0,
        Crowd,
        Hot,
        Fluency,
        Maintain,
    }

    //选服界面显示的来源
    private SelectServerFrom m_SelectServerFrom;

    /// <summary>
    /// Defaults to SYRITRASelf until an SDK web login succeeds. It decides whether _receiveLogin
    /// writes account and password to PlayerPrefs.
    /// </summary>
    private LoginType m_LoginType;

    /// <summary>
    /// Created on first parse and then reused, so each parse overwrites fields in place. If a later
    /// parse stops at a missing key, the fields it did not reach keep values from the previous
    /// reply. _receiveConnected reads it to build Req_Login.
    /// </summary>
    private WebLoginInfo m_WebLoginInfo;

    //通用UI根节点
    public GameObject m_CommonUIRoot;

    //登录界面相关
    public GameObject m_LoginPart;

    /// <summary>
    /// The enter button changes meaning with the input fields: with any text it logs in, and with
    /// both fields empty it quick-registers (see m_IsEnterGame).
    /// </summary>
    public GameObject m_EnterGame;
    public Text m_EnterGameText;

    public GameObject m_RegisterNew;

    /// <summary>
    /// Its state is copied to the PlayerPrefs key "IsSaveSYRITRACount" on every change.
    /// _receiveLogin reads that stored key, not the toggle, when deciding whether to keep
    /// credentials.
    /// </summary>
    public Toggle m_RememberAccount;
    public GameObject m_ForgetCodeBtn;

    public InputField m_AccountInput;
    public InputField m_PasswordInput;

    /// <summary>
    /// True when either the account or the password field has text. OnInputChanged and
    /// InitLocalSetting keep it current, and OnClickEnterGame uses it to choose between normal
    /// login and quick registration.
    /// </summary>
    private bool m_IsEnterGame;

    //注册界面相关
    public GameObject m_RegisterNewRoot;
    public GameObject m_RegImmediately;
    public GameObject m_CancleReg;

    public InputField m_NewAccount;
    public InputField m_NewPassword;
    public InputField m_NewPassword2;

    //注册界面使用的变量
    private bool m_IsNewRegAccount;

    /// <summary>
    /// The server that entering the game connects to. InitLocalSetting restores it with only Host,
    /// Port and ServerName. GetRecommendServerAndShow replaces it with a full list entry, or sets
    /// it to null when the fetch fails. GotoGameFunc and FastRegEnterGame treat null as having no
    /// server.
    /// </summary>
    private ServerInfo m_CurServer;
    /// <summary>
    /// Together with LastServerObj, remembers the previously highlighted list item so OnClickServer
    /// can restore that item's name to the normal color.
    /// </summary>
    private ServerInfo LastServerInfo;

    private GameObject LastServerObj;

    //选服务器界面相关  
    [SerializeField] private Transform m_ServerStateTrans;//服务器状态图片
    public GameObject m_ServerRegionPrefab;
    public GameObject m_ServerPrefab;

    //SDK相关按钮
    public GameObject m_SDKBtn;

    /// <summary>
    /// Set by GetRecommendServerAndShow: true after a failed fetch. GotoGameFunc checks it so that
    /// no second box is shown on top of the LoginTimeout message the fetch already displayed.
    /// </summary>
    private bool m_IsGetServersError;

    public GameObject m_SelectServerObj;

    public GameObject m_SelectServerReturnBtn;

    public Image m_CurSelectState;

    public Text m_CurSelectName;

    public GameObject m_GotoGameBtn;

    /// <summary>
    /// Cloned once per server by ShowServers. Its first child must contain children named "Name",
    /// "State" and "ClickBK", and that child must be named "Temp" for the "Server{ID}/Temp/ClickBK"
    /// path lookups to reach the same ClickBK.
    /// </summary>
    public GameObject m_ServerItemPrefab;

    public Transform m_ServersParent;

    /// <summary>
    /// The selection frame. OnClickServer reparents it under the clicked item, and it is parked,
    /// hidden, under m_ScrollViewTrans whenever the item list is destroyed.
    /// </summary>
    public RectTransform m_SelectBkTrans;

    public RectTransform m_ScrollViewTrans;

    /// <summary>
    /// Download link read from the version reply when an upgrade is required. OnOpenNewApkUrl opens
    /// it when the player confirms.
    /// </summary>
    private string m_NewUrl = string.Empty;

    //设置界面相关
    public GameObject m_SettingBtn;
    public GameObject m_SettingMainObj;

    //提示框
    public GameObject m_TipsRoot;
    public Text m_TipsContentText;
    public GameObject m_TipsCancelBtn;
    public Text m_TipsCancelText;
    public GameObject m_TipsOKBtn;
    public Text m_TipsOKText;

    /// <summary>
    /// Read by _receiveConnected, where only Login sends Req_Login, and by _receiveLogin, where it
    /// picks which input fields hold the account to remember.
    /// </summary>
    private LoginModule m_CurShowModule = LoginModule.Login;

    //快速登录功能所用的随机账号和密码
    private string m_RandomName = string.Empty;
    /// <summary>
    /// With m_RandomName, holds the credentials generated for the latest quick-registration
    /// attempt. Both are replaced on every retry of the WebRegFast loop.
    /// </summary>
    private string m_RandomCode = string.Empty;

    /// <summary>
    /// Sent as the sex field of Req_Login and copied into NetManager.loginInfo after each
    /// successful web parse.
    /// </summary>
    public int sex=1;

    /// <summary>
    /// Inclusive bounds used only by OnClickRegImmediately. With the defaults, an account of 5 to
    /// 50 characters and a password of 6 to 16 pass, while 4 or 17 characters are rejected. The
    /// login button checks its own literal minimum of 6 instead.
    /// </summary>
    public int m_AccountMinCount = 5;
    public int m_AccountMaxCount = 50;
    public int m_CodeMinCount = 6;
    public int m_CodeMaxCount = 16;

    #region 服务器列表颜色
    /// <summary>
    /// RRGGBBAA hex used inside rich-text color tags. GetServerNameColor picks among the first four
    /// by server status, and OnClickServer uses the two BtnText values for unselected and selected
    /// item names.
    /// </summary>
    private string Red = "FF000AFF";
    private string Yellow = "FFC400FF";
    private string Green = "2EF400FF";
    private string Gray = "C0BFC0FF";
    private string BtnText_Normal = "A7AFB3FF";
    private string BtnText_Choiced = "FFFFFFFF";
    #endregion

    //md5加密后的密钥
    private string _secretKey = "YOUR_SECRET_KEY";
    /// <summary>
    /// Server ID from the last 1007 reply, kept as a string because ServerInfo IDs are strings.
    /// GoToLastBattleServer looks it up again when the player accepts the recommendation.
    /// </summary>
    private string RecommendServerID = "0";

#region 选服界面需要使用的变量
    /// <summary>
    /// 服务器区ID与其持有的服务器列表的对应关系
    /// </summary>
    private Dictionary<int, List<ServerCfg>> m_ServerRegionInfosDic = new Dictionary<int, List<ServerCfg>>();

    /// <summary>
    /// 服务器区列表（从表格得到）
    /// </summary>
    private List<ServerRegionCfg> m_ServerRegionsList = new List<ServerRegionCfg>();

    /// <summary>
    /// 所有服务器的列表
    /// </summary>
    private List<ServerCfg> m_AllServersList = new List<ServerCfg>();
#endregion

    /// <summary>
    /// 中转服务器最大连接时间
    /// </summary>
    public float MConnectWebMaxTime = 60.0f;

    /// <summary>
    /// 中转服务器快速注册账号的最大时间
    /// </summary>
    public float MWebRegAccountMaxTime = 5.0f;

    /// <summary>
    /// 服务器列表里目前装的服务器
    /// </summary>
    private List<ServerInfo> m_ServersInfoList = new List<ServerInfo>();

    /// <summary>
    /// Registers every UI, network and SDK callback first, then restores saved settings into the
    /// inputs and m_CurServer. OnDestroy undoes the registration.
    /// </summary>
    void Start()
    {
        AddDelegate();

        InitLocalSetting();
    }

    /// <summary>
    /// On the first run the remember key does not exist yet, so the toggle's inspector state is
    /// written as the initial value. On later runs the stored value drives the toggle and, when it
    /// is on, refills both inputs.
    /// </summary>
    private void InitLocalSetting()
    {
        if (PlayerPrefs.HasKey("IsSaveSYRITRACount"))
        {
            m_RememberAccount.isOn = (PlayerPrefs.GetInt("IsSaveSYRITRACount") == 1);
            if (m_RememberAccount.isOn)
            {
                m_AccountInput.text = PlayerPrefs.GetString("SYRITRAAcount");
                m_PasswordInput.text = PlayerPrefs.GetString("SYRITRAPassword");
            }
        }
        else
        {
            PlayerPrefs.SetInt("IsSaveSYRITRACount", m_RememberAccount.isOn ? 1 : 0);
            //立即清理掉变更的部分,防止再读取账号保存状态时没读取到正确内容的bug再现
            PlayerPrefs.Save();
        }

        // The saved server is restored only when all three keys exist. The restored object has no
        // ServerID or status; GetRecommendServerAndShow later matches it by host and port to get
        // the full entry.
        if (PlayerPrefs.HasKey("SYRITRAServerIP") &&
            PlayerPrefs.HasKey("SYRITRAServerPort") &&
            PlayerPrefs.HasKey("SYRITRAServerShowName"))
        {
            if (m_CurServer == null)
            {
                m_CurServer = new ServerInfo();
            }

            m_CurServer.Host = PlayerPrefs.GetString("SYRITRAServerIP");
            m_CurServer.Port = PlayerPrefs.GetString("SYRITRAServerPort");
            m_CurServer.ServerName = PlayerPrefs.GetString("SYRITRAServerShowName");
        }
        else
        {
            // If any of the three keys is missing, all three are removed, so a partial server
            // record is never restored on a later start.
            PlayerPrefs.DeleteKey("SYRITRAServerIP");
            PlayerPrefs.DeleteKey("SYRITRAServerPort");
            PlayerPrefs.DeleteKey("SYRITRAServerShowName");
            //立即清理掉变更的部分,防止再读取账号保存状态时没读取到正确内容的bug再现
            PlayerPrefs.Save();
        }

        // Same rule as OnInputChanged. For example, a remembered account fills the inputs and the
        // button reads EnterGame; with both fields empty it reads QuickPlayGame.
        m_IsEnterGame = (m_AccountInput.text.Length > 0) || (m_PasswordInput.text.Length > 0);
        m_EnterGameText.text = m_IsEnterGame ? Wars_Values.stringsDic[(int)StringEnum.EnterGame] : Wars_Values.stringsDic[(int)StringEnum.QuickPlayGame];
    }

    #region 初始化和反初始化
    /// <summary>
    /// Some handlers are added with += and others assigned with =, which replaces whatever was on
    /// that listener before. The EventClass SDK callbacks are single static slots, so this panel
    /// becomes their only receiver.
    /// </summary>
    private void AddDelegate()
    {
        //添加Socket事件回调
        AddNetworkEvent();

        //绑定登录界面按钮事件
        UGUIListener.Get(m_EnterGame).onClick += OnClickEnterGame;
        // RegisterNew uses +=, so the handler stacks if AddDelegate runs twice; Start calls it
        // once.
        UGUIListener.Get(m_RegisterNew).onClick += OnClickRegisterNew;
        m_RememberAccount.onValueChanged.AddListener((a) =>
        {
            OnClickRememberAccount();
        });

        UGUIListener.Get(m_ForgetCodeBtn).onClick = OnClickForgetCodeBtn;

        // The int argument is ignored by OnInputChanged, which rereads both fields on every
        // change.
        EventClass.OnInputChange += OnInputChanged;

        //注册界面
        UGUIListener.Get(m_RegImmediately).onClick += OnClickRegImmediately;
        UGUIListener.Get(m_CancleReg).onClick += OnClickCancleReg;

        //选服界面

        UGUIListener.Get(m_SelectServerReturnBtn).onClick = OnClickSelectServerReturnBtn;

        UGUIListener.Get(m_GotoGameBtn).onClick = OnClickGotoGameBtn;

        //SDK按键
        UGUIListener.Get(m_SDKBtn).onClick = OnClickSDKBtn;

        //绑定设置界面按钮事件
        UGUIListener.Get(m_SettingBtn).onClick = OnClickSettingBtn;

        //第三方
        EventClass.OnSdkLogin = _receiveSdkLogin;
        EventClass.OnSdkLoginError = _receiveSdkLoginError;
        EventClass.OnSdkLoginCancel = _receiveSdkLoginCancel;

        EventClass.OnSdkSwitchCount = _receiveSdkSwitchCount;
        EventClass.OnSdkSwitchCountError = _receiveSdkSwitchCountError;
        EventClass.OnSdkSwitchCountCancel = _receiveSdkSwitchCountCancel;
    }

    /// <summary>
    /// Called from OnDestroy. It clears the static EventClass slots and NetManager callbacks so
    /// they stop invoking methods of a destroyed panel.
    /// </summary>
    private void RemoveDelegate()
    {
        //移除Socket事件回调
        RemoveNetworkEvent();

        //移除登录界面按钮事件
        UGUIListener.Get(m_EnterGame).onClick -= OnClickEnterGame;
        // Mirrors each += in AddDelegate with -=. Listeners that were assigned with = are reset to
        // null instead.
        UGUIListener.Get(m_RegisterNew).onClick -= OnClickRegisterNew;
        m_RememberAccount.onValueChanged.RemoveListener((a) =>
        {
            OnClickRememberAccount();
        });

        UGUIListener.Get(m_ForgetCodeBtn).onClick = null;

        EventClass.OnInputChange -= OnInputChanged;

        //注册界面
        UGUIListener.Get(m_RegImmediately).onClick -= OnClickRegImmediately;
        UGUIListener.Get(m_CancleReg).onClick -= OnClickCancleReg;

        //选服界面
        UGUIListener.Get(m_SelectServerReturnBtn).onClick = null;

        UGUIListener.Get(m_GotoGameBtn).onClick = null;

        //SDK按键
        UGUIListener.Get(m_SDKBtn).onClick = null;

        //绑定设置界面按钮事件
        UGUIListener.Get(m_SettingBtn).onClick = null;

        //第三方
        EventClass.OnSdkLogin = null;
        EventClass.OnSdkLoginError = null;
        EventClass.OnSdkLoginCancel = null;

        EventClass.OnSdkSwitchCount = null;
        EventClass.OnSdkSwitchCountError = null;
        EventClass.OnSdkSwitchCountCancel = null;
    }

    /// <summary>
    /// Connect-fail and connect-error both route to _receiveConnectError. Replies to message 1001
    /// (login) and 1007 (recommended server) are dispatched by code to the two handlers below.
    /// </summary>
    private void AddNetworkEvent()
    {
        NetManager.AddCallbackOnConnectFail(_receiveConnectError);
        NetManager.AddCallbackOnConnectError(_receiveConnectError);
        NetManager.AddCallbackOnDisConnected(_receiveDisConnected);

        EventClass.AddListener(SToCEventCode._1001_Login, _receiveLogin);
        EventClass.AddListener(SToCEventCode._1007_RecommendServer, _receiveRecommendServer);
    }

    private void RemoveNetworkEvent()
    {
        NetManager.RemoveCallbackOnConnectFail(_receiveConnectError);
        NetManager.RemoveCallbackOnConnectError(_receiveConnectError);
        NetManager.RemoveCallbackOnDisConnected(_receiveDisConnected);

        EventClass.RemoveListener(SToCEventCode._1001_Login, _receiveLogin);
        EventClass.RemoveListener(SToCEventCode._1007_RecommendServer, _receiveRecommendServer);
    }
    #endregion

    #region 网络事件
    /// <summary>
    /// Passed as the completion callback to NetManager.ConnectAsync by GotoGameFunc and
    /// FastRegEnterGame. In the Login module it sends Req_Login built from m_WebLoginInfo, so a
    /// successful web login parse must have happened first. In the SelectServer module it sends
    /// nothing.
    /// </summary>
    public void _receiveConnected(SocketTcp socketTcp)
    {
        DebugHandler.Log("_receiveConnected");
        if (m_CurShowModule == LoginModule.SelectServer)
        {
        }
        else if (m_CurShowModule == LoginModule.Login)
        {
            MsgClass.Req_Login lMsg = new MsgClass.Req_Login();

            // The key and expireTime come from the web login reply; the game server receives them
            // in the login message.
            lMsg.certStr = m_WebLoginInfo.key;
            lMsg.channel = Wars_Values.p_data.channelName;
            lMsg.expireTime = m_WebLoginInfo.expireTime;
            DebugHandler.Log("m_WebLoginInfo.expireTime: " + m_WebLoginInfo.expireTime);
            // The IDs are stored as strings in the web reply, and Convert.ToInt32 throws
            // FormatException if one is not numeric. A null string converts to 0.
            lMsg.identity = Convert.ToInt32(m_WebLoginInfo.playerInfo.Identity);
            lMsg.imei = Wars_Values.p_data.imei;
            lMsg.locale = (int)Singleton<CommonFunc>.Instance.GetUsedLanguage();
            lMsg.platType = Convert.ToInt32(m_WebLoginInfo.userInfo.PlatType);
            lMsg.playerID = Convert.ToInt32(m_WebLoginInfo.playerInfo.PlayerID);
            lMsg.sex = sex;
            lMsg.userID = Convert.ToInt32(m_WebLoginInfo.playerInfo.UserID);
            lMsg.ver = GameSetting.ins.version;
            lMsg.resourceVer = Wars_Values.resourceVer;
            // The answer arrives as SToCEventCode._1001_Login and is handled by _receiveLogin.
            NetManager.Send(lMsg, CToSEventCode._1001_Login, null);
        }
    }

    /// <summary>
    /// Serves both connect failure and connect error. It calls GotoNext for the Login box type, the
    /// type GotoGameFunc and FastRegEnterGame use for their waiting box, then shows the timeout
    /// text.
    /// </summary>
    public void _receiveConnectError()
    {
        DebugHandler.LogError("LoginPanel.OnConnectError");
        MessageBox.GotoNext(MessageBoxType.Login);
        MessageBox.Show(new MessageBoxInfo() { contentStrId = (int)StringEnum.ConnectTimeout, });
    }

    /// <summary>
    /// Logs and advances past the Login-type waiting box without showing a message of its own.
    /// </summary>
    public void _receiveDisConnected()
    {
        DebugHandler.LogError("LoginPanel._receiveDisConnected");
        MessageBox.GotoNext(MessageBoxType.Login);
    }

    /// <summary>
    /// Handles the game server's login reply. It copies name, progress, time offset and server into
    /// player data, saves the server, keeps or deletes the credentials according to the stored
    /// remember flag, then starts the heartbeat, time sync and wars-info request, and changes
    /// scene.
    /// </summary>
    private void _receiveLogin(SessionData sd)
    {
        DebugHandler.Log("LoginPanel._receiveLogin");
        GameAnalysticsHandler._ins.SetEventGameProgress(GameAnalysticsHandler.GameProgressEnum.NFLLoginGameServer);
        MsgClass.Ans_Login lMsg = sd.getData<MsgClass.Ans_Login>();

        //矫正玩家信息
        Wars_Values.p_data.playerName = lMsg.playerName;
        // The player ID comes from the web reply, not from the game server's answer.
        Wars_Values.p_data.id = Convert.ToInt32(m_WebLoginInfo.playerInfo.PlayerID);
        DebugHandler.Log("playerID:" + m_WebLoginInfo.playerInfo.PlayerID);
        Wars_Values.p_data.progress = lMsg.progress;
        DebugHandler.Log("PlayerProgress:" + lMsg.progress.ToString());
        // ServerID is set only on entries taken from the fetched list; a server restored from
        // PlayerPrefs has none until GetRecommendServerAndShow matches it.
        Wars_Values.p_data.serverID = Convert.ToInt32(m_CurServer.ServerID);
        GameAnalysticsHandler._ins.SetGameServer(m_CurServer.ServerID.ToString());
        Wars_Values.p_data.timeOffset = lMsg.timeOffset;

        //保存服务器本地缓存
        SaveLocalServer();

        //保存账号缓存
        if (PlayerPrefs.HasKey("IsSaveSYRITRACount") &&
           (PlayerPrefs.GetInt("IsSaveSYRITRACount") == 1))
        {
            // SDK logins never write account or password here; only logins that use this game's
            // own account do.
            if (m_LoginType == LoginType.SYRITRASelf)
            {
                string _acoount = string.Empty;
                string _password = string.Empty;
                // Source of the saved account: quick registration saves the random pair; otherwise
                // the Login module saves the login inputs and any other module saves the
                // registration inputs.
                if (m_CurShowModule == LoginModule.SelectServer && m_SelectServerFrom == SelectServerFrom.FastRegister)
                {
                    _acoount = m_RandomName;
                    _password = m_RandomCode;
                }
                else
                {
                    _acoount = (m_CurShowModule == LoginModule.Login) ? m_AccountInput.text : m_NewAccount.text;
                    _password = (m_CurShowModule == LoginModule.Login) ? m_PasswordInput.text : m_NewPassword.text;
                }
                PlayerPrefs.SetString("SYRITRAAcount", _acoount);
                PlayerPrefs.SetString("SYRITRAPassword", _password);

                //立即清理掉变更的部分,防止再读取账号保存状态时没读取到正确内容的bug再现
                PlayerPrefs.Save();
            }
        }
        else
        {
            // With the remember flag off or missing, both stored credentials are removed,
            // including the ones GetWebLoginInfoFromJsonData wrote during this login.
            if (PlayerPrefs.HasKey("SYRITRAAcount"))
            {
                PlayerPrefs.DeleteKey("SYRITRAAcount");
            }

            if (PlayerPrefs.HasKey("SYRITRAPassword"))
            {
                PlayerPrefs.DeleteKey("SYRITRAPassword");
            }

            //立即清理掉变更的部分,防止再读取账号保存状态时没读取到正确内容的bug再现
            PlayerPrefs.Save();
        }

        // Closes the Login-type waiting box shown while connecting.
        MessageBox.GotoNext(MessageBoxType.Login);
        NetManager.HeartBeatStart();
        MonoSingleton<TimeSystem>.Instance.RequestServerTime();
        NetManager.Send(new MsgClass.Req_GetPlayerWarsInfo(), CToSEventCode.GetPlayerWarsInfo);
        // For example, progress 0 with the tutorial enabled loads "Tutorial"; any other progress,
        // or the tutorial disabled, loads "Menu".
        ChangeScenePanel.GoTo((lMsg.progress == 0 && GameSetting.ins.IsNeedTutorial) ? "Tutorial" : "Menu");
    }

    /// <summary>
    /// Handles message 1007. It stores the recommended ID and asks the player to move there, with
    /// GoToLastBattleServer as the OK action.
    /// </summary>
    private void _receiveRecommendServer(SessionData sd)
    {
        DebugHandler.Log("1007 LoginPanel._receiveRecommendServer");
        MsgClass.Ans_RecommendServer reMsg = sd.getData<MsgClass.Ans_RecommendServer>();
        RecommendServerID = reMsg.recommendSvrID.ToString();
        // Relies on the recommended ID being present in m_ServersInfoList from the most recent
        // list fetch, because the name is read from the lookup result directly.
        string tempName = GetRecommendServerInfo(m_ServersInfoList, RecommendServerID).ServerName;
        MessageBox.Show(new MessageBoxInfo()
        {
            contentStr = Wars_Values.stringsDic[(int)StringEnum.RecommendServerGoToTips1] + tempName + Wars_Values.stringsDic[(int)StringEnum.RecommendServerGoToTips2],
            okDelegate = GoToLastBattleServer
        });
    }

    /// <summary>
    /// OK action of the recommendation box. It makes the recommended server current, replays a
    /// click on its list item so the highlight and header update, then enters the game.
    /// </summary>
    private bool GoToLastBattleServer()
    {
        ServerInfo recomServer
             = GetRecommendServerInfo(m_ServersInfoList, RecommendServerID);
        m_CurServer = recomServer;
        // Item roots are named "Server" + ID by ShowServers, and ClickBK sits under the child
        // named Temp.
        string tempName = "Server" + m_CurServer.ServerID.ToString() + "/Temp/ClickBK";
        GameObject tempClickBkObj = m_ServersParent.Find(tempName).gameObject;
        OnClickServer(tempClickBkObj);
        GotoGameFunc();
        return true;
    }
    #endregion

    #region 登录界面事件
    /// <summary>
    /// When any text is present, the account must be non-empty and the password at least 6
    /// characters before WebLoginNormal starts with MConnectWebMaxTime. With both fields empty it
    /// quick-registers instead, using MWebRegAccountMaxTime.
    /// </summary>
    private void OnClickEnterGame(GameObject obj)
    {
        if (m_IsEnterGame)
        {
            #region 检查登录账号密码
            // Only a password typed makes m_IsEnterGame true, so this check is what stops a login
            // attempt with an empty account.
            if (m_AccountInput.text
                .Equals(string.Empty))
            {
                MessageBoxInfo boxInfo = new MessageBoxInfo()
                { contentStrId = (int)StringEnum.InputAccountTips };
                MessageBox.Show(boxInfo);
                return;
            }
            
            if (m_PasswordInput.text.Length < 6)
            {
                MessageBoxInfo boxInfo = new MessageBoxInfo()
                { contentStrId = (int)StringEnum.InputPasswordTips };
                MessageBox.Show(boxInfo);
                return;
            }
            #endregion

            StartCoroutine(WebLoginNormal(MConnectWebMaxTime));
        }
        else
        {
            StartCoroutine(WebRegFast(MWebRegAccountMaxTime));
        }
    }

    /// <summary>
    /// Clears all three registration inputs before showing the registration root, so values from an
    /// earlier attempt never reappear.
    /// </summary>
    private void OnClickRegisterNew(GameObject obj)
    {
        UIMask.ins.SetEnable(true);
        m_NewAccount.text = string.Empty;
        m_NewPassword.text = string.Empty;
        m_NewPassword2.text = string.Empty;
        m_LoginPart.SetActive(false);
        m_RegisterNewRoot.SetActive(true);
    }

    /// <summary>
    /// Saved right away because _receiveLogin and InitLocalSetting read the stored flag rather than
    /// the toggle.
    /// </summary>
    private void OnClickRememberAccount()
    {
        PlayerPrefs.SetInt("IsSaveSYRITRACount", m_RememberAccount.isOn ? 1 : 0);
        //立即清理掉变更的部分,防止再读取账号保存状态时没读取到正确内容的bug再现
        PlayerPrefs.Save();
    }

    public void OnClickForgetCodeBtn(GameObject obj)
    {
        DebugHandler.Log("OnClickForgetCodeBtn");
    }

    /// <summary>
    /// Recomputes the login-or-quick-play mode on every input change and relabels the enter button.
    /// </summary>
    private void OnInputChanged(int which)
    {
        m_IsEnterGame = (m_AccountInput.text.Length > 0) || (m_PasswordInput.text.Length > 0);
        m_EnterGameText.text = m_IsEnterGame ? Wars_Values.stringsDic[(int)StringEnum.EnterGame] : Wars_Values.stringsDic[(int)StringEnum.QuickPlayGame];
        DebugHandler.Log("LoginPanel.OnInputChanged.AccountInput.Text: \"" + m_AccountInput.text + "\"");
    }
    #endregion

    #region 注册界面事件
    /// <summary>
    /// Validates the registration form before sending. Out-of-range lengths show one message that
    /// includes both ranges, built from three text pieces and the four bounds, e.g. "…5-50…6-16…"
    /// with the defaults.
    /// </summary>
    private void OnClickRegImmediately(GameObject obj)
    {
        if (m_NewAccount.text.Length < m_AccountMinCount
           || m_NewAccount.text.Length > m_AccountMaxCount
           || m_NewPassword.text.Length < m_CodeMinCount
           || m_NewPassword.text.Length > m_CodeMaxCount)
        {
            MessageBox.Show(new MessageBoxInfo()
            {
                contentStr = Wars_Values.stringsDic[(int)StringEnum.ErrorMessageTips]
                + m_AccountMinCount.ToString()
                + "-"
                + m_AccountMaxCount.ToString()
                + Wars_Values.stringsDic[(int)StringEnum.ErrorMessageTips2]
                + m_CodeMinCount.ToString()
                + "-"
                + m_CodeMaxCount.ToString()
                + Wars_Values.stringsDic[(int)StringEnum.ErrorMessageTips3]
            });
            return;
        }
        // The confirm field must match exactly; the comparison is ordinal and case-sensitive.
        if (!m_NewPassword.text.Equals(m_NewPassword2.text))
        {
            MessageBoxInfo boxInfo = new MessageBoxInfo()
            { contentStrId = (int)StringEnum.Password2Wrong };
            MessageBox.Show(boxInfo);
            return;
        }

        // Registration uses the shorter MWebRegAccountMaxTime, 5 seconds by default.
        StartCoroutine(WebRegNormal(MWebRegAccountMaxTime));
    }
    
    /// <summary>
    /// Reads the web reply field by field in a fixed order into m_WebLoginInfo and stops at the
    /// first missing key, returning false; GetJsonInt or GetJsonString has already shown the error
    /// box by then. isFromReg requires the extra Password and mPwd fields. On success it writes
    /// credentials to PlayerPrefs whatever the remember flag says, fills NetManager.loginInfo and
    /// reports analytics.
    /// </summary>
    private bool GetWebLoginInfoFromJsonData(bool isFromReg, JsonData returnData)
    {
        if (m_WebLoginInfo == null)
        {
            m_WebLoginInfo = new WebLoginInfo();
        }
        
        //expireTime
        if (
            !GetJsonInt(ref m_WebLoginInfo.expireTime, returnData, "expireTime")
            )
        {
            // Returning here leaves the fields parsed so far, and nothing else, updated in
            // m_WebLoginInfo.
            return false;
        }

        //key
        if (!GetJsonString(ref m_WebLoginInfo.key, returnData, "key")
            )
        {
            return false;
        }

        //playerInfo
        if(m_WebLoginInfo.playerInfo == null)
        {
            // The nested objects are created once and then overwritten field by field on later
            // replies.
            m_WebLoginInfo.playerInfo = new WebLoginInfo.WebPlayerInfo();
        }

        //PlayerID
        if (
            !GetJsonString(ref m_WebLoginInfo.playerInfo.PlayerID, returnData, "playerInfo", "PlayerID")
            )
        {
            return false;
        }
        // Player data gets its ID as soon as PlayerID is read, even if a later field fails. A
        // non-numeric ID throws here.
        Wars_Values.p_data.id = Convert.ToInt32(m_WebLoginInfo.playerInfo.PlayerID);
        DebugHandler.Log("ID:" + Wars_Values.p_data.id.ToString());

        //UserID
        if (
            !GetJsonString(ref m_WebLoginInfo.playerInfo.UserID, returnData, "playerInfo", "UserID")
            )
        {
            return false;
        }

        //Identity
        if (
            !GetJsonString(ref m_WebLoginInfo.playerInfo.Identity, returnData, "playerInfo", "Identity")
            )
        {
            return false;
        }

        //错误返回
        if (
            !GetJsonInt(ref m_WebLoginInfo.ret, returnData, "ret")
            )
        {
            // Goes through GetJsonInt, which also fails when ret equals DataAnalysisError, so that
            // code aborts the parse even though every key is present.
            return false;
        }

        //userInfo
        if (m_WebLoginInfo.userInfo == null)
        {
            // userInfo must be created before its fields are passed by ref below.
            m_WebLoginInfo.userInfo = new WebLoginInfo.WebUserInfo();
        }

        //Amount
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.Amount, returnData, "userInfo", "Amount")
            )
        {
            return false;
        }

        //CreateTime
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.CreateTime, returnData, "userInfo", "CreateTime")
            )
        {
            return false;
        }

        //Email
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.Email, returnData, "userInfo", "Email")
            )
        {
            return false;
        }

        //GameID
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.GameID, returnData, "userInfo", "GameID")
            )
        {
            return false;
        }

        //GameName
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.GameName, returnData, "userInfo", "GameName")
            )
        {
            return false;
        }

        //Gender
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.Gender, returnData, "userInfo", "Gender")
            )
        {
            return false;
        }

        //IDCard
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.IDCard, returnData, "userInfo", "IDCard")
            )
        {
            return false;
        }

        //LastLoginIp
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.LastLoginIp, returnData, "userInfo", "LastLoginIp")
            )
        {
            return false;
        }

        //LastLoginTime
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.LastLoginTime, returnData, "userInfo", "LastLoginTime")
            )
        {
            return false;
        }

        //LoginName
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.LoginName, returnData, "userInfo", "LoginName")
            )
        {
            return false;
        }

        //Mobile
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.Mobile, returnData, "userInfo", "Mobile")
            )
        {
            return false;
        }

        //NickName
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.NickName, returnData, "userInfo", "NickName")
            )
        {
            return false;
        }

        //Password(只有注册的时候才有Password)
        if (isFromReg && 
            (
            !GetJsonString(ref m_WebLoginInfo.userInfo.Password, returnData, "userInfo", "Password")
            )
            )
        {
            return false;
        }

        //PlatID
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.PlatID, returnData, "userInfo", "PlatID")
            )
        {
            return false;
        }

        //PlatType
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.PlatType, returnData, "userInfo", "PlatType")
            )
        {
            return false;
        }

        //QQ
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.QQ, returnData, "userInfo", "QQ")
            )
        {
            return false;
        }

        //Status
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.Status, returnData, "userInfo", "Status")
            )
        {
            return false;
        }

        //TrueName
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.TrueName, returnData, "userInfo", "TrueName")
            )
        {
            return false;
        }

        //UserID
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.UserID, returnData, "userInfo", "UserID")
            )
        {
            return false;
        }

        // Registration replies carry the password in mPwd; a normal login takes it from the
        // password input, because the reply does not include it.
        if (isFromReg)
        {
            //mPwd
            if (
                !GetJsonString(ref m_WebLoginInfo.userInfo.mPwd, returnData, "userInfo", "mPwd")
                )
            {
                return false;
            }
        }

        else
        {
            m_WebLoginInfo.userInfo.mPwd = m_PasswordInput.text;
        }

        // Written on every successful parse. _receiveLogin later deletes these keys again if the
        // stored remember flag is off.
        PlayerPrefs.SetString("SYRITRAAcount", m_WebLoginInfo.userInfo.LoginName);

        if (isFromReg)
        {
            PlayerPrefs.SetString("SYRITRAPassword", m_WebLoginInfo.userInfo.mPwd);
        }
        else
        {
            PlayerPrefs.SetString("SYRITRAPassword", m_PasswordInput.text);
        }

        //立即清理掉变更的部分,防止再读取账号保存状态时没读取到正确内容的bug再现
        PlayerPrefs.Save();
        // NetManager.loginInfo is built from m_WebLoginInfo and then given the device, channel,
        // version and language fields that the web reply does not contain.
        NetManager.loginInfo = Singleton<CommonFunc>.Instance.DeepClone<WebLoginInfo>(m_WebLoginInfo);
        NetManager.loginInfo.channel = Wars_Values.p_data.channelName;
        NetManager.loginInfo.imei = Wars_Values.p_data.imei;
        NetManager.loginInfo.sex = sex;
        NetManager.loginInfo.version = GameSetting.ins.version;
        NetManager.loginInfo.resourceVer = Wars_Values.resourceVer;
        NetManager.loginInfo.apkVersion = Wars_Values.p_data.apkVersionName;
        NetManager.loginInfo.localLanguage = (int)Singleton<CommonFunc>.Instance.GetUsedLanguage();

        //GA统计
        GameAnalysticsHandler._ins.SetAccount(Wars_Values.p_data.id.ToString());
        // Marks the web-login step in analytics; _receiveLogin later marks the game-server step.
        GameAnalysticsHandler._ins.SetEventGameProgress(GameAnalysticsHandler.GameProgressEnum.NFLLoginWebServer);

        // True only when every required field was present.
        return true;
    }

    /// <summary>
    /// SDK version of the parse. It reads regStatus first: above 0 means the reply is for a newly
    /// registered account, so Password and mPwd are required, as with isFromReg. Unlike the other
    /// parse it writes nothing to PlayerPrefs.
    /// </summary>
    private bool GetThirdPartyWebLoginInfoFromJsonData(JsonData returnData)
    {
        int regStatus = 0;
        if (!GetJsonInt(ref regStatus, returnData, "regStatus"))
        {
            return false;
        }

        // For example, regStatus 1 takes mPwd from the reply, while 0 takes it from the password
        // input.
        bool isFromThirdReg = regStatus > 0;

        if (m_WebLoginInfo == null)
        {
            m_WebLoginInfo = new WebLoginInfo();
        }

        //expireTime
        if (
            !GetJsonInt(ref m_WebLoginInfo.expireTime, returnData, "expireTime")
            )
        {
            return false;
        }

        //key
        if (!GetJsonString(ref m_WebLoginInfo.key, returnData, "key")
            )
        {
            return false;
        }

        //playerInfo
        if (m_WebLoginInfo.playerInfo == null)
        {
            m_WebLoginInfo.playerInfo = new WebLoginInfo.WebPlayerInfo();
        }

        //PlayerID
        if (
            !GetJsonString(ref m_WebLoginInfo.playerInfo.PlayerID, returnData, "playerInfo", "PlayerID")
            )
        {
            return false;
        }
        // The ID is published to player data before the remaining fields are checked, as in the
        // non-SDK parse.
        Wars_Values.p_data.id = Convert.ToInt32(m_WebLoginInfo.playerInfo.PlayerID);
        DebugHandler.Log("ID:" + Wars_Values.p_data.id.ToString());

        //UserID
        if (
            !GetJsonString(ref m_WebLoginInfo.playerInfo.UserID, returnData, "playerInfo", "UserID")
            )
        {
            return false;
        }

        //Identity
        if (
            !GetJsonString(ref m_WebLoginInfo.playerInfo.Identity, returnData, "playerInfo", "Identity")
            )
        {
            return false;
        }

        //错误返回
        if (
            !GetJsonInt(ref m_WebLoginInfo.ret, returnData, "ret")
            )
        {
            return false;
        }

        //userInfo
        if (m_WebLoginInfo.userInfo == null)
        {
            m_WebLoginInfo.userInfo = new WebLoginInfo.WebUserInfo();
        }

        //Amount
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.Amount, returnData, "userInfo", "Amount")
            )
        {
            return false;
        }

        //CreateTime
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.CreateTime, returnData, "userInfo", "CreateTime")
            )
        {
            return false;
        }

        //Email
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.Email, returnData, "userInfo", "Email")
            )
        {
            return false;
        }

        //GameID
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.GameID, returnData, "userInfo", "GameID")
            )
        {
            return false;
        }

        //GameName
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.GameName, returnData, "userInfo", "GameName")
            )
        {
            return false;
        }

        //Gender
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.Gender, returnData, "userInfo", "Gender")
            )
        {
            return false;
        }

        //IDCard
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.IDCard, returnData, "userInfo", "IDCard")
            )
        {
            return false;
        }

        //LastLoginIp
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.LastLoginIp, returnData, "userInfo", "LastLoginIp")
            )
        {
            return false;
        }

        //LastLoginTime
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.LastLoginTime, returnData, "userInfo", "LastLoginTime")
            )
        {
            return false;
        }

        //LoginName
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.LoginName, returnData, "userInfo", "LoginName")
            )
        {
            return false;
        }

        //Mobile
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.Mobile, returnData, "userInfo", "Mobile")
            )
        {
            return false;
        }

        //NickName
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.NickName, returnData, "userInfo", "NickName")
            )
        {
            return false;
        }

        //Password(只有注册的时候才有Password)
        if (isFromThirdReg &&
            (
            !GetJsonString(ref m_WebLoginInfo.userInfo.Password, returnData, "userInfo", "Password")
            )
            )
        {
            return false;
        }

        //PlatID
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.PlatID, returnData, "userInfo", "PlatID")
            )
        {
            return false;
        }

        //PlatType
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.PlatType, returnData, "userInfo", "PlatType")
            )
        {
            return false;
        }

        //QQ
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.QQ, returnData, "userInfo", "QQ")
            )
        {
            return false;
        }

        //Status
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.Status, returnData, "userInfo", "Status")
            )
        {
            return false;
        }

        //TrueName
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.TrueName, returnData, "userInfo", "TrueName")
            )
        {
            return false;
        }

        //UserID
        if (
            !GetJsonString(ref m_WebLoginInfo.userInfo.UserID, returnData, "userInfo", "UserID")
            )
        {
            return false;
        }

        // The same source rule for mPwd as the non-SDK parse, controlled here by regStatus.
        if (isFromThirdReg)
        {
            //mPwd
            if (
                !GetJsonString(ref m_WebLoginInfo.userInfo.mPwd, returnData, "userInfo", "mPwd")
                )
            {
                return false;
            }
        }
        else
        {
            m_WebLoginInfo.userInfo.mPwd = m_PasswordInput.text;
        }

        // Same NetManager.loginInfo fill as the non-SDK parse, so the later game-server login sees
        // identical fields whichever path was taken.
        NetManager.loginInfo = Singleton<CommonFunc>.Instance.DeepClone<WebLoginInfo>(m_WebLoginInfo);
        NetManager.loginInfo.channel = Wars_Values.p_data.channelName;
        NetManager.loginInfo.imei = Wars_Values.p_data.imei;
        NetManager.loginInfo.sex = sex;
        NetManager.loginInfo.version = GameSetting.ins.version;
        NetManager.loginInfo.resourceVer = Wars_Values.resourceVer;
        NetManager.loginInfo.apkVersion = Wars_Values.p_data.apkVersionName;
        NetManager.loginInfo.localLanguage = (int)Singleton<CommonFunc>.Instance.GetUsedLanguage();

        //GA统计
        GameAnalysticsHandler._ins.SetAccount(Wars_Values.p_data.id.ToString());
        GameAnalysticsHandler._ins.SetEventGameProgress(GameAnalysticsHandler.GameProgressEnum.NFLLoginWebServer);

        return true;
    }

    /// <summary>
    /// Goes back from the registration screen to the login part without clearing what was typed.
    /// </summary>
    private void OnClickCancleReg(GameObject obj)
    {
        UIMask.ins.SetEnable(true);
        m_RegisterNewRoot.SetActive(false);
        m_LoginPart.SetActive(true);
    }
    #endregion

    #region 选服界面事件
    /// <summary>
    /// Chooses the effective status: a negative ManualStatus falls back to RealStatus. For example
    /// Manual "-1" and Real "2" give "2", a yellow name and the "2" sprite. int.Parse throws if
    /// ManualStatus is not numeric.
    /// </summary>
    private void ShowCurServer(ServerInfo serverInfo)
    {
        string tempRstatus = (int.Parse(serverInfo.ManualStatus) < 0) ? serverInfo.RealStatus : serverInfo.ManualStatus;
        // The name is wrapped in a rich-text color tag, so the Text component must have rich text
        // enabled.
        m_CurSelectName.text = "<color=#" + GetServerNameColor(tempRstatus) + ">" + serverInfo.ServerName + "</color>";
        m_CurSelectState.GetComponent<Image>().sprite = GetServerStateSprite(tempRstatus);

        // Shows the current-server header, whose parent starts hidden until a server is selected.
        m_CurSelectName.transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Status strings are used as child names under m_ServerStateTrans. A missing child makes Find
    /// return null, and GetComponent then throws; ShowServers catches that case.
    /// </summary>
    private Sprite GetServerStateSprite(string state)
    {
        Sprite result = m_ServerStateTrans.Find(state).GetComponent<Image>().sprite;
        return result;
    }
    
    /// <summary>
    /// Maps "0" to gray, "1" to green, "2" to yellow and "3" to red. Any other status returns an
    /// empty string.
    /// </summary>
    private string GetServerNameColor(string state)
    {
        string result = string.Empty;
        switch (state)
        {
            case "0":
                result = Gray;
                break;

            case "1":
                result = Green;
                break;

            case "2":
                result = Yellow;
                break;

            case "3":
                result = Red;
                break;
        }
        return result;
    }

    /// <summary>
    /// Returns from the server list to the login part without touching m_CurServer or the list.
    /// </summary>
    private void OnClickSelectServerReturnBtn(GameObject obj)
    {
        m_LoginPart.SetActive(true);
        m_SelectServerObj.SetActive(false);
    }

    /// <summary>
    /// The button handler and GoToLastBattleServer share GotoGameFunc.
    /// </summary>
    private void OnClickGotoGameBtn(GameObject obj)
    {
        GotoGameFunc();
    }

    /// <summary>
    /// Enters the game on m_CurServer. Both statuses must parse; otherwise the error is logged and
    /// nothing connects. An effective status of 0 blocks entry with a maintenance message.
    /// Otherwise it closes any open socket, connects asynchronously with _receiveConnected as the
    /// callback, records the server in player data and shows a Login-type waiting box without an OK
    /// button.
    /// </summary>
    private void GotoGameFunc()
    {
        if (m_CurServer != null)
        {
            // Sentinels that are overwritten on a successful parse; they are never used after a
            // failed one, because the catch returns.
            int preRstatus = -1000, rstatus = -1000;
            try
            {
                preRstatus = int.Parse(m_CurServer.ManualStatus);
                rstatus = int.Parse(m_CurServer.RealStatus);
            }
            catch
            {
                DebugHandler.LogError("服务器状态解析成int出错,ManualStatus:" + m_CurServer.ManualStatus + ",RealStatus:" + m_CurServer.RealStatus);
                return;
            }

            // For example, Manual "-1" and Real "0" give 0, which is maintenance; Manual "1"
            // overrides any RealStatus.
            int tempRstatus = (preRstatus < 0) ? rstatus : preRstatus;//大于0时等于手动,否则传真实状态
            if (tempRstatus == 0)
            {
                MessageBox.Show(new MessageBoxInfo()
                {
                    contentStr = Wars_Values.stringsDic[(int)StringEnum.ServerMaintenance]
                });
                return;
            }
            // The previous socket is closed before a new connection starts, so a second press of
            // the button does not leave two connections open.
            NetManager.ShutDownSocket();
            int tempPort = int.Parse(m_CurServer.Port);
            NetManager.ConnectAsync(m_CurServer.Host,
                tempPort,
                _receiveConnected,
                0);
            // Stored before the connection completes; _receiveLogin later sets serverID again from
            // m_CurServer.
            Wars_Values.p_data.ServerId = m_CurServer.ServerID;
            Wars_Values.p_data.ServerName = m_CurServer.ServerName;

            MessageBoxInfo boxInfo = new MessageBoxInfo();
            boxInfo.type = MessageBoxType.Login;
            boxInfo.contentStrId = (int)StringEnum.GoToGameTips;
            boxInfo.isShowOk = false;
            MessageBox.Show(boxInfo);
        }
        else
        {
            // When the list fetch failed, its LoginTimeout box is already showing, so only the
            // case of a fetched list with no chosen server reports NoRecommendServer.
            if (!m_IsGetServersError)
            {
                MessageBoxInfo boxInfo = new MessageBoxInfo()
                { contentStrId = (int)StringEnum.NoRecommendServer };
                MessageBox.Show(boxInfo);
            }
        }
    }
    
    /// <summary>
    /// Unhooks every static callback and stops running web coroutines, so no reply is handled after
    /// the panel is gone.
    /// </summary>
    private void OnDestroy()
    {
        RemoveDelegate();
        StopAllCoroutines();
    }

    /// <summary>
    /// Writes the three keys that InitLocalSetting requires together. It is called only after the
    /// game server accepts the login.
    /// </summary>
    private void SaveLocalServer()
    {
        PlayerPrefs.SetString("SYRITRAServerIP", m_CurServer.Host);
        PlayerPrefs.SetString("SYRITRAServerPort", m_CurServer.Port);
        PlayerPrefs.SetString("SYRITRAServerShowName", m_CurServer.ServerName);

        //立即清理掉变更的部分,防止再读取账号保存状态时没读取到正确内容的bug再现
        PlayerPrefs.Save();
    }

    /// <summary>
    /// obj is a ClickBK object, and its ServerID was attached by ShowServers. The method makes that
    /// server current, recolors the previous and the new item names, refreshes the header and moves
    /// the selection frame onto the item. Unknown IDs are logged and ignored.
    /// </summary>
    private void OnClickServer(GameObject obj)
    {
        // Reads the ID that ShowServers attached to this ClickBK with UIContext.Attach.
        string serverIdStr = UIContext.Get<string>(obj);

        DebugHandler.Log("点击了服务器" + serverIdStr);

        // IDs are compared as strings, e.g. "12" does not match "012".
        ServerInfo tempServerInfo = m_ServersInfoList.Find((ServerInfo t) =>
        {
            return t.ServerID.Equals(serverIdStr);
        });

        if (tempServerInfo == null)
        {
            DebugHandler.LogError("错误:没找到对应ID的服务器");
            return;
        }
        m_CurServer = tempServerInfo;

        // ClickBK sits under the Temp child, so two parents up is the item root named "Server" +
        // ID.
        GameObject tempNameBkObj = obj.transform.parent.parent.gameObject;

        //把上一个的名字文本改回去
        if (LastServerObj != null && !tempNameBkObj.name.Equals(LastServerObj.name))
        {
            // Skipped when the same item is clicked again, since its name is about to be set to
            // the selected color anyway.
            Text tempNameText_OLD = LastServerObj.transform.GetChild(0).
                Find("Name").GetComponent<Text>();
            tempNameText_OLD.text = "<color=#" + BtnText_Normal + ">" + LastServerInfo.ServerName + "</color>";
        }

        // Item names are rewritten with the selected color on each click, replacing the plain text
        // ShowServers set.
        Text tempNameText = tempNameBkObj.transform.GetChild(0).Find("Name").GetComponent<Text>();
        tempNameText.text = "<color=#" + BtnText_Choiced + ">" + m_CurServer.ServerName + "</color>";

        ShowCurServer(m_CurServer);

        // The frame joins the ClickBK's parent, the Temp child, so it scrolls with the item.
        Transform sercerParent = obj.transform.parent;
        m_SelectBkTrans.SetParent(sercerParent);
        // A fixed anchored offset of the frame inside an item, paired with identity scale and
        // rotation.
        m_SelectBkTrans.anchoredPosition = new Vector2(0.8771f, -0.3966f);
        m_SelectBkTrans.localScale = Vector3.one;
        m_SelectBkTrans.localEulerAngles = Vector3.zero;
        m_SelectBkTrans.gameObject.SetActive(true);
        // Placed right after the "BK" sibling, so it draws above that background but below every
        // later sibling, since UGUI draws later siblings on top.
        m_SelectBkTrans.SetSiblingIndex(sercerParent.Find("BK").GetSiblingIndex() + 1);

        // Remembered so that the next click can reset this item's name color.
        LastServerObj = tempNameBkObj;
        LastServerInfo = m_CurServer;
    }

    #endregion

    /// <summary>
    /// Starts the SDK login UI; the result comes back through the EventClass SDK callbacks
    /// registered in AddDelegate.
    /// </summary>
    private void OnClickSDKBtn(GameObject obj)
    {
        DebugHandler.Log("LoginPanel.OnClickSDKBtn");
        // After this, the SDK reports through _receiveSdkLogin, _receiveSdkLoginError or
        // _receiveSdkLoginCancel.
        SDKHandler.ins.Login();
    }

    #region 设定界面事件
    /// <summary>
    /// Only shows the settings root; nothing here hides it again.
    /// </summary>
    private void OnClickSettingBtn(GameObject obj)
    {
        m_SettingMainObj.SetActive(true);
    }
    #endregion

    #region SDK

    /// <summary>
    /// SDK login succeeded: the credentials are expected in Wars_Values.playerSDKInfo, which
    /// WebLoginSDK reads.
    /// </summary>
    private void _receiveSdkLogin()
    {
        DebugHandler.Log("LoginPanel._receiveSdkLogin");
        // Uses the longer MConnectWebMaxTime timeout, like a normal login.
        StartCoroutine(WebLoginSDK(MConnectWebMaxTime));
    }

    /// <summary>
    /// Error and cancel both reopen the SDK login immediately instead of returning to the login
    /// screen.
    /// </summary>
    private void _receiveSdkLoginError()
    {
        DebugHandler.Log("LoginPanel._receiveSdkLoginError");
        SDKHandler.ins.Login();
    }

    private void _receiveSdkLoginCancel()
    {
        DebugHandler.Log("LoginPanel._receiveSdkLoginCancel");
        SDKHandler.ins.Login();
    }

    /// <summary>
    /// An account switch reuses the same web login as a fresh SDK login.
    /// </summary>
    private void _receiveSdkSwitchCount()
    {
        DebugHandler.Log("LoginPanel._receiveSdkSwitchCount");
        StartCoroutine(WebLoginSDK(MConnectWebMaxTime));
    }

    /// <summary>
    /// A failed or cancelled switch reopens the switch dialog rather than the login dialog.
    /// </summary>
    private void _receiveSdkSwitchCountError()
    {
        DebugHandler.Log("LoginPanel._receiveSdkSwitchCountError");
        SDKHandler.ins.SwitchAccount();
    }

    private void _receiveSdkSwitchCountCancel()
    {
        DebugHandler.Log("LoginPanel._receiveSdkSwitchCountCancel");
        SDKHandler.ins.SwitchAccount();
    }

    #endregion

    #region Web操作的响应函数
    /// <summary>
    /// Walks the keys as a path, so ("playerInfo", "PlayerID") reads
    /// data["playerInfo"]["PlayerID"]. A missing key logs, shows DataParsingError and returns false
    /// with result unchanged. At least one key is needed, because the last one is logged; every
    /// call here passes one or two.
    /// </summary>
    private bool GetJsonInt(ref int result, JsonData data, params string[] itemNames)
    {
        JsonData tempData = null;
        tempData = data;

        // Keys are checked at each level, so a missing parent object is reported under its own
        // name, not the leaf's.
        for (int i = 0; i < itemNames.Length; i++)
        {
            if (tempData.HasKey(itemNames[i]))
            {
                tempData = tempData[itemNames[i]];
            }
            else
            {
                DebugHandler.LogError("错误:Web端返回数据解析" + itemNames[i] + "项出错!");
                string e = Wars_Values.stringsDic[(int)StringEnum.DataParsingError];
                Singleton<CommonFunc>.Instance.ShowMsgBox(e);
                return false;
            }
        }

        // LitJson's int conversion throws if the value is not an int, e.g. a quoted number.
        result = (int)tempData;
        DebugHandler.Log(itemNames[itemNames.Length - 1] + ":" + result.ToString());
        //判断是否是重大解析错误
        if ((itemNames.Length == 1) && (itemNames[0].Equals("ret")) && (result == (int)ErrorCode.DataAnalysisError))
        {
            // Only a top-level "ret" equal to DataAnalysisError counts as this error. result has
            // already been set to that code when false is returned.
            string e = Wars_Values.stringsDic[(int)StringEnum.BigDataParsingError];
            Singleton<CommonFunc>.Instance.ShowMsgBox(e);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same path walk as GetJsonInt, with the same box on a missing key and no special check on any
    /// value.
    /// </summary>
    private bool GetJsonString(ref string result, JsonData data, params string[] itemNames)
    {

        JsonData tempData = null;
        tempData = data;

        for (int i = 0; i < itemNames.Length; i++)
        {
            if (tempData.HasKey(itemNames[i]))
            {
                tempData = tempData[itemNames[i]];
            }
            else
            {
                DebugHandler.LogError("错误:Web端返回数据解析" + itemNames[i] + "项出错!");
                Singleton<CommonFunc>.Instance.ShowMsgBox(Wars_Values.stringsDic[(int)StringEnum.DataParsingError]);
                return false;
            }
        }

        // LitJson's string conversion throws if the value is not a string, which is why
        // numeric-looking IDs arrive here as strings.
        result = (string)tempData;
        DebugHandler.Log(itemNames[itemNames.Length - 1] + ":" + result);
        return true;
    }

    /// <summary>
    /// 注册需要等待的异步操作,由于返回的JSON数据结构不同,所以从GetWebRegInfoFromJsonData拆开为三个
    /// </summary>
    IEnumerator WebRegNormal(float waitTime)
    {
        // Coroutine for the registration form: it shows the ConnectWeb box, posts, and polls until
        // done or timed out. A timeout, a network error or a parsed reply each decide the next
        // screen.
        UIMask.ins.SetEnable(true);
        DebugHandler.Log("正在向Web发送注册账号请求");
        MessageBoxType boxType = MessageBoxType.ConnectWeb;
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(boxType);

        bool isPassTime = false;
        // Real time is used so that a changed Time.timeScale does not stretch the timeout. The
        // check runs once per frame after a yield, so with waitTime 5 the loop ends on the first
        // frame past 5 seconds.
        float endTime = Time.realtimeSinceStartup;
        float beginTime = Time.realtimeSinceStartup;

        #region 生成消息变量

        #region 生成加密密码
        // The password is hashed twice: MD5 of (MD5 of the password followed by the secret key).
        // The "isEncrypt" field tells the server the password is in this form.
        string encryptPassword = GamePlayUtility.MD5Encrypt(
GamePlayUtility.MD5Encrypt(m_NewPassword.text) + _secretKey);
        #endregion

        #region 生成请求消息
        WWWForm regForm = new WWWForm();

        regForm.AddField("username", m_NewAccount.text);

        regForm.AddField("pwd", encryptPassword);

        regForm.AddField("gameId", MGameId);

        regForm.AddField("imei", Wars_Values.p_data.imei);

        regForm.AddField("version", GameSetting.ins.version);

        regForm.AddField("resourceVer", Wars_Values.resourceVer);

        regForm.AddField("apkVersion", Wars_Values.p_data.apkVersionName);

        regForm.AddField("channel", Wars_Values.p_data.channelName);

        regForm.AddField("isEncrypt", 1);
        #endregion

        #endregion

        // Normal and quick registration post to the same endpoint with the same fields.
        string webSyritraRegUrl = GameSetting.ins.LoginWebUrl + "/account/mobileReg";
        using (WWW webLoginWWW = new WWW(webSyritraRegUrl, regForm))
        {
            while (!webLoginWWW.isDone)
            {
                yield return null;
                endTime = Time.realtimeSinceStartup;
                if ((endTime - beginTime) > waitTime)
                {
                    isPassTime = true;
                    break;
                }
            }
            // A timeout path closes the ConnectWeb box inside WebConnectPassTimeTips. The other
            // paths close it after handling.
            if (isPassTime)
            {
                WebConnectPassTimeTips();
            }
            else
            {
                if (webLoginWWW.isDone)
                {
                    if (webLoginWWW.error != null)
                    {
                        WebDisconnectTips(webLoginWWW.error);
                    }
                    else
                    {
                        // The mask is disabled before parsing, so an error box raised during
                        // parsing is not covered by it.
                        UIMask.ins.SetEnable(false);
                        string regWebInfo = webLoginWWW.text;
                        WebRegNormalResult(regWebInfo);
                    }
                }
                MessageBox.GotoNext(MessageBoxType.ConnectWeb);
            }
        }
    }

    private void WebRegNormalResult(string returnInfo)
    {
        // JsonMapper.ToObject throws on text that is not JSON. Nothing catches it here, so the
        // coroutine would end before GotoNext runs.
        JsonData returnData = JsonMapper.ToObject(returnInfo);

        int retValue = (int)ErrorCode.DataAnalysisError;
        if (!GetJsonInt(ref retValue, returnData, "ret"))
        {
            return;
        }
        // On success the account is remembered regardless of the toggle, the login inputs are
        // filled with it, and the flow moves straight to the server list.
        if (retValue == (int)ErrorCode.NoError)
        {
            DebugHandler.Log("Web普通注册成功");
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(83);

            GetWebLoginInfoFromJsonData(true, returnData);
            // LoginName comes from the reply, but the password saved is the one the player typed,
            // not mPwd.
            PlayerPrefs.SetString(
                "SYRITRAAcount", 
                m_WebLoginInfo.userInfo.LoginName);
            PlayerPrefs.SetString(
                "SYRITRAPassword", 
                m_NewPassword.text);
            PlayerPrefs.SetInt(
                "IsSaveSYRITRACount", 
                1);

            //立即清理掉变更的部分,防止再读取账号保存状态时没读取到正确内容的bug再现
            PlayerPrefs.Save();
            
            m_AccountInput.text = m_WebLoginInfo.userInfo.LoginName;

            DebugHandler.Log("用户名" + m_WebLoginInfo.userInfo.LoginName);

            m_PasswordInput.text = m_NewPassword.text;
            m_RememberAccount.isOn = true;
            m_RegisterNewRoot.SetActive(false);
            m_SelectServerObj.SetActive(true);
            // Fetches the server list synchronously and auto-selects the matching or recommended
            // server.
            GetRecommendServerAndShow();
        }
        else
        {
            WebRegException(retValue);
        }
    }

    /// <summary>
    /// Maps a registration ret code to localized text and disables the mask. VersionTooLow and
    /// ChangeAPK show no text; they start a version check instead.
    /// </summary>
    private void WebRegException(int retValue)
    {
        string e = string.Empty;
        switch (retValue)
        {
            case (int)ErrorCode.RegAccountSvrParameterError:
                e = Wars_Values.stringsDic[(int)StringEnum.RegAccountSvrParameterError];
                break;

            case (int)ErrorCode.RegAccountSvrUserInfoError:
                e = Wars_Values.stringsDic[(int)StringEnum.RegAccountSvrUserInfoError];
                break;

            case (int)ErrorCode.RegAccountSvrInterfaceError:
                e = Wars_Values.stringsDic[(int)StringEnum.RegAccountSvrInterfaceError];
                break;

            case (int)ErrorCode.RegAccountSvrDatabaseError:
                e = Wars_Values.stringsDic[(int)StringEnum.RegAccountSvrDatabaseError];
                break;

            case (int)ErrorCode.RegAccountSvrConnectTimeOut:
                e = Wars_Values.stringsDic[(int)StringEnum.RegAccountConnectTimeOut];
                break;

            case (int)ErrorCode.RegAccountSvrNotOpen:
                e = Wars_Values.stringsDic[(int)StringEnum.RegAccountNotOpen];
                break;

            case (int)ErrorCode.RegAccountSvrIPRestrict:
                e = Wars_Values.stringsDic[(int)StringEnum.RegAccountIPRestrict];
                break;
            case (int)ErrorCode.RegAccountSvrVersionTooLow:
                e = Wars_Values.stringsDic[(int)StringEnum.RegAccountVersionLow];
                break;

            default:
                e = Wars_Values.stringsDic[(int)StringEnum.RegAccountOrLoginSvrUnknowError];
                break;
        }

        // ChangeAPK has no case of its own above, so its text falls to the unknown-error default,
        // but that text is not shown because of this branch.
        if (retValue == (int)ErrorCode.RegAccountSvrVersionTooLow
            || retValue == (int)ErrorCode.RegAccountSvrChangeAPK)
        {
            GetVersionInfo(false, -1);
        }
        else
        {
            Singleton<CommonFunc>.Instance.ShowMsgBox(e);
        }

        DebugHandler.LogError("错误:注册出错, ret:" + retValue.ToString());
        // Runs on every path, so the mask set by the registration coroutines is always released
        // here.
        UIMask.ins.SetEnable(false);
    }

    IEnumerator WebRegFast(float waitTime)
    {
        // Quick registration with random credentials. It keeps retrying with a new name and code
        // until an attempt succeeds, the time runs out, or the server reports VersionTooLow.
        UIMask.ins.SetEnable(true);
        DebugHandler.Log("正在向Web发送注册账号请求");
        MessageBoxType boxType = MessageBoxType.ConnectWeb;
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(boxType);
        // beginTime is taken once, before the loop, so all attempts together share one waitTime
        // budget: 5 seconds by default.
        float endTime = Time.realtimeSinceStartup;
        float beginTime = Time.realtimeSinceStartup;

        bool isPassTime = false;
        bool isRegSuccess = false;
        int retValue = (int)ErrorCode.DataAnalysisError;
        string returnInfo=string.Empty;

        do
        {
            //循环替换随机的用户名和密码
            m_RandomName = GetRandomName();
            // A new pair is drawn on every attempt, so a reply saying the name is taken leads to a
            // retry under a different name.
            m_RandomCode = GetRandomCode();

            #region 生成加密密码
            string encryptPassword = GamePlayUtility.MD5Encrypt(
GamePlayUtility.MD5Encrypt(m_RandomCode) + _secretKey);
            #endregion

            #region 生成消息变量
            DebugHandler.Log("快速注册->正在向Web发送注册账号请求");

            WWWForm regForm = new WWWForm();

            regForm.AddField("username", m_RandomName);

            regForm.AddField("pwd", encryptPassword);

            regForm.AddField("gameId", MGameId);

            regForm.AddField("imei", Wars_Values.p_data.imei);

            regForm.AddField("version", GameSetting.ins.version);

            regForm.AddField("resourceVer", Wars_Values.resourceVer);

            regForm.AddField("apkVersion", Wars_Values.p_data.apkVersionName);

            regForm.AddField("channel", Wars_Values.p_data.channelName);
            
            regForm.AddField("isEncrypt", 1);
            #endregion

            // The same endpoint and fields as WebRegNormal, with the random pair in place of the
            // inputs.
            string webSyritraRegUrl = GameSetting.ins.LoginWebUrl + "/account/mobileReg";
            using (WWW webRegWWW = new WWW(webSyritraRegUrl, regForm))
            {
                while (!webRegWWW.isDone)
                {
                    yield return null;
                    endTime = Time.realtimeSinceStartup;
                    if ((endTime - beginTime) > waitTime)
                    {
                        isPassTime = true;
                        break;
                    }
                }
                if (isPassTime)
                {
                    WebConnectPassTimeTips();
                }
                else
                {
                    if (webRegWWW.isDone)
                    {
                        if (webRegWWW.error != null)
                        {
                            DebugHandler.Log("快速注册失败,正尝试重新注册");
                            // A network error leads to one frame's wait and another attempt;
                            // neither a message box nor the mask changes.
                            yield return null;
                        }
                        else
                        {
                            returnInfo = webRegWWW.text;
                            DebugHandler.Log(returnInfo);
                            JsonData returnData = JsonMapper.ToObject(returnInfo);

                            if (!GetJsonInt(ref retValue, returnData, "ret"))
                            {
                                // In a do-while, continue jumps to the loop condition, so a reply
                                // without "ret" retries while time remains.
                                continue;
                            }
                            if (retValue == (int)ErrorCode.NoError)
                            {
                                yield return null;
                                // Waits a frame before parsing; the registration reply must
                                // include Password and mPwd.
                                if (GetWebLoginInfoFromJsonData(true, returnData))
                                {
                                    isRegSuccess = true;
                                    PlayerPrefs.SetString(
                                        "SYRITRAAcount",
                                        m_WebLoginInfo.userInfo.LoginName);
                                    // Unlike normal registration, the saved password is mPwd from
                                    // the reply, while the input field shows m_RandomCode.
                                    PlayerPrefs.SetString(
                                        "SYRITRAPassword",
                                        m_WebLoginInfo.userInfo.mPwd
                                        );
                                    PlayerPrefs.SetInt(
                                        "IsSaveSYRITRACount",
                                        1);

                                    //立即清理掉变更的部分,防止再读取账号保存状态时没读取到正确内容的bug再现
                                    PlayerPrefs.Save();

                                    m_AccountInput.text = m_RandomName;
                                    DebugHandler.Log("用户名" + m_RandomName);
                                    m_PasswordInput.text = m_RandomCode;
                                    m_RememberAccount.isOn = true;
                                    m_IsNewRegAccount = true;
                                    MessageBoxInfo tempInfo = new MessageBoxInfo();
                                    // The message lists the generated account and password; its OK
                                    // action, FastRegEnterGame, fetches servers and connects.
                                    string tipStr = Wars_Values.stringsDic[(int)StringEnum.QuickRegisterSuccessTips1] + "\\n";
                                    tipStr += Wars_Values.stringsDic[(int)StringEnum.QuickRegisterSuccessTips2] + m_RandomName + "\\n";
                                    tipStr += Wars_Values.stringsDic[(int)StringEnum.QuickRegisterSuccessTips3] + m_RandomCode + "\\n";
                                    tempInfo.contentStr = tipStr;
                                    tempInfo.okDelegate = FastRegEnterGame;
                                    MessageBox.Show(tempInfo);
                                    UIMask.ins.SetEnable(false);
                                }
                            }
                            else
                            {
                                // Shows the error, then the loop retries with new credentials,
                                // unless the code was VersionTooLow or time has run out.
                                WebRegException(retValue);
                            }
                        }
                    }
                }
            }
        } while ((!isRegSuccess)
            && (!isPassTime)
            && (retValue != (int)ErrorCode.RegAccountSvrVersionTooLow));
        // On timeout WebConnectPassTimeTips has already called this once; on every other exit this
        // closes the ConnectWeb box.
        MessageBox.GotoNext(MessageBoxType.ConnectWeb);
    }

    /// <summary>
    /// OK action after quick registration: it fetches the list, then connects to the chosen server
    /// and shows the Login waiting box. Unlike GotoGameFunc it neither checks the maintenance
    /// status nor shuts an existing socket first.
    /// </summary>
    private bool FastRegEnterGame()
    {
        //进入游戏
        bool getServersResult = GetRecommendServerAndShow();
        // GetRecommendServerAndShow returns true when the fetch failed, so NoRecommendServer
        // appears only when the list loaded but no server could be chosen.
        if (m_CurServer != null)
        {
            // int.Parse throws if Port is not numeric, and then the waiting box below is never
            // shown.
            int newPort = int.Parse(m_CurServer.Port);
            NetManager.ConnectAsync(m_CurServer.Host,
                newPort,
                _receiveConnected,
                0);
            MessageBoxInfo tempBox = new MessageBoxInfo();
            tempBox.type = MessageBoxType.Login;
            tempBox.contentStrId = (int)StringEnum.GoToGameTips;
            tempBox.isShowOk = false;
            MessageBox.Show(tempBox);
        }
        else
        {
            if (!getServersResult)
            {
                MessageBoxInfo tempInfo = new MessageBoxInfo()
                {
                    contentStrId = (int)StringEnum.NoRecommendServer
                };
                MessageBox.Show(tempInfo);
            }
        }
        return true;
    }

    /// <summary>
    /// Coroutine for account login. It shows the ConnectWeb box, posts the account name with the
    /// hashed password, and waits with the same per-frame real-time check as registration.
    /// </summary>
    IEnumerator WebLoginNormal(float waitTime)
    {
        MessageBoxType boxType = MessageBoxType.ConnectWeb;
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(boxType);

        // Unlike registration, this path neither enables the mask nor sends imei.
        bool isPassTime = false;
        float endTime = Time.realtimeSinceStartup;
        float beginTime = Time.realtimeSinceStartup;

        #region 生成消息变量

        #region 生成加密密码
        // Same double hash as registration, so the server can compare stored values directly.
        string encryptPassword = GamePlayUtility.MD5Encrypt(
GamePlayUtility.MD5Encrypt(m_PasswordInput.text) + _secretKey);
        #endregion

        #region 生成请求消息
        WWWForm loginForm = new WWWForm();

        loginForm.AddField("username", m_AccountInput.text);

        loginForm.AddField("pwd", encryptPassword);

        loginForm.AddField("gameId", MGameId);

        loginForm.AddField("version", GameSetting.ins.version);
        
        loginForm.AddField("resourceVer", Wars_Values.resourceVer);

        loginForm.AddField("apkVersion", Wars_Values.p_data.apkVersionName);  

        loginForm.AddField("channel", Wars_Values.p_data.channelName);
        
        loginForm.AddField("isEncrypt", 1);
        #endregion

        #endregion

        // Login uses the nameLogin endpoint; registration uses mobileReg.
        string webSyritraLoginUrl = GameSetting.ins.LoginWebUrl + "/account/nameLogin";
        using (WWW webLoginWWW = new WWW(webSyritraLoginUrl, loginForm))
        {
            while (!webLoginWWW.isDone)
            {
                yield return null;
                endTime = Time.realtimeSinceStartup;
                if ((endTime - beginTime) > waitTime)
                {
                    isPassTime = true;
                    break;
                }
            }
            if (isPassTime)
            {
                WebConnectPassTimeTips();
            }
            else 
            {
                // The reply text is parsed only when no error string is present.
                if (webLoginWWW.isDone)
                {
                    if (webLoginWWW.error != null)
                    {
                        WebDisconnectTips(webLoginWWW.error);
                    }
                    else
                    {
                        string loginWebInfo = webLoginWWW.text;
                        DebugHandler.Log("webLoginWWW.text" + webLoginWWW.text);
                        WebLoginNormalResult(loginWebInfo);
                    }
                }
                // Closes the ConnectWeb box after both error and success handling.
                MessageBox.GotoNext(MessageBoxType.ConnectWeb);
            }
        }
    }

    /// <summary>
    /// On ret NoError with a complete parse, it shows the server list, fetches and auto-selects,
    /// then hides the login part. Other codes are mapped to localized text, except VersionTooLow
    /// and ChangeAPK, which start the version check.
    /// </summary>
    private void WebLoginNormalResult(string loginWebInfo)
    {
        JsonData returnData = JsonMapper.ToObject(loginWebInfo);

        int retValue = (int)ErrorCode.DataAnalysisError;
        // A missing "ret", or ret equal to DataAnalysisError, stops here after GetJsonInt has
        // shown its own box.
        if (!GetJsonInt(ref retValue, returnData, "ret"))
        {
            return;
        }
        if (retValue == (int)ErrorCode.NoError)
        {
            // isFromReg is false, so the password is taken from the input field rather than from
            // the reply.
            if (GetWebLoginInfoFromJsonData(false, returnData))
            {
                m_SelectServerObj.SetActive(true);
                GetRecommendServerAndShow();
                m_LoginPart.SetActive(false);
            }
            else
            {
                DebugHandler.LogError("错误:从Web端返回的数据解析出错");
                string e = Wars_Values.stringsDic[(int)StringEnum.LoginSvrDataParsingError];
                Singleton<CommonFunc>.Instance.ShowMsgBox(e);
            }
        }
        else
        {
            //出错提示
            DebugHandler.LogError("错误:Web登录出错");
            
            string e = string.Empty;
            // Login failure codes share the registration service's texts for timeout, closed
            // service, IP limit and version; unknown codes fall to the general text.
            switch (retValue)
            {
                case (int)ErrorCode.LoginSvrPlayerNotExist:
                    e = Wars_Values.stringsDic[(int)StringEnum.LoginSvrPlayerNotExist];
                    break;

                case (int)ErrorCode.LoginSvrPasswordIncorrect:
                    e = Wars_Values.stringsDic[(int)StringEnum.LoginSvrPasswordIncorrect];
                    break;

                case (int)ErrorCode.RegAccountSvrConnectTimeOut:
                    e = Wars_Values.stringsDic[(int)StringEnum.RegAccountConnectTimeOut];
                    break;

                case (int)ErrorCode.RegAccountSvrNotOpen:
                    e = Wars_Values.stringsDic[(int)StringEnum.RegAccountNotOpen];
                    break;

                case (int)ErrorCode.RegAccountSvrIPRestrict:
                    e = Wars_Values.stringsDic[(int)StringEnum.RegAccountIPRestrict];
                    break;

                case (int)ErrorCode.RegAccountSvrVersionTooLow:
                    e = Wars_Values.stringsDic[(int)StringEnum.RegAccountVersionLow];
                    break;

                default:
                    e = Wars_Values.stringsDic[(int)StringEnum.RegAccountOrLoginSvrUnknowError];
                    break;
            }

            // As in WebRegException, a version code starts a version check and suppresses the
            // mapped text.
            if(retValue == (int)ErrorCode.RegAccountSvrVersionTooLow
                || retValue == (int)ErrorCode.RegAccountSvrChangeAPK)
            {
                GetVersionInfo(false, -1);
            }
            else
            {
                Singleton<CommonFunc>.Instance.ShowMsgBox(e);
            }
        }
    }

    /// <summary>
    /// Coroutine for logging in with the credentials the SDK left in Wars_Values.playerSDKInfo.
    /// Unlike the other web coroutines it shows no ConnectWeb box and never calls GotoNext for it.
    /// </summary>
    IEnumerator WebLoginSDK(float waitTime)
    {
        bool isPassTime = false;
        float endTime = Time.realtimeSinceStartup;
        float beginTime = Time.realtimeSinceStartup;

        #region 生成消息变量

        #region 生成请求消息

        // The field names follow what the mobileLogin endpoint reads; the SDK's ret and key are
        // passed through unchanged.
        WWWForm loginForm = new WWWForm();

        loginForm.AddField("Ret", Wars_Values.playerSDKInfo.ret);
        DebugHandler.Log("Ret: " + Wars_Values.playerSDKInfo.ret);

        loginForm.AddField("userId", Wars_Values.playerSDKInfo.userId);
        DebugHandler.Log("userId: " + Wars_Values.playerSDKInfo.userId);

        // time must be a decimal integer string; int.Parse throws otherwise and the coroutine ends
        // before posting.
        loginForm.AddField("time", int.Parse(Wars_Values.playerSDKInfo.time));
        DebugHandler.Log("time: " + int.Parse(Wars_Values.playerSDKInfo.time));

        loginForm.AddField("key", Wars_Values.playerSDKInfo.key);

        loginForm.AddField("gameId", MGameId);
        DebugHandler.Log("gameId: " + MGameId);

        loginForm.AddField("username", Wars_Values.playerSDKInfo.username);
        DebugHandler.Log("username: " + Wars_Values.playerSDKInfo.username);

        // Sent as given by the SDK, without hashing and without an "isEncrypt" field.
        loginForm.AddField("pwd", Wars_Values.playerSDKInfo.password);

        loginForm.AddField("imei", Wars_Values.p_data.imei);
        DebugHandler.Log("imei: " + Wars_Values.p_data.imei);

        loginForm.AddField("version", GameSetting.ins.version);
        DebugHandler.Log("version: " + GameSetting.ins.version);

        loginForm.AddField("apkVersion", Wars_Values.p_data.apkVersionName);
        DebugHandler.Log("apkVersion: " + Wars_Values.p_data.apkVersionName);

        loginForm.AddField("channel", Wars_Values.p_data.channelName);
        DebugHandler.Log("channel: " + Wars_Values.p_data.channelName);

        DebugHandler.Log("LoginPanel.WebLoginSDK.loginForm填充数据完毕");
        #endregion
        #endregion

        // The SDK login uses its own endpoint, mobileLogin.
        string sdkLoginUrl = GameSetting.ins.LoginWebUrl + "/account/mobileLogin";
        using (WWW webLoginWWW = new WWW(sdkLoginUrl, loginForm))
        {
            while (!webLoginWWW.isDone)
            {
                yield return null;
                endTime = Time.realtimeSinceStartup;
                if ((endTime - beginTime) > waitTime)
                {
                    isPassTime = true;
                    break;
                }
            }
            if (isPassTime)
            {
                WebConnectPassTimeTips();
            }
            else
            {
                // The handling after the wait matches WebLoginNormal, but with the SDK result
                // parser.
                if (webLoginWWW.isDone)
                {
                    if (webLoginWWW.error != null)
                    {
                        DebugHandler.Log("登录Web失败");
                        WebDisconnectTips(webLoginWWW.error);
                    }
                    else
                    {
                        DebugHandler.Log("登录Web成功");
                        string loginWebInfo = webLoginWWW.text;
                        WebLoginSDKResult(loginWebInfo);
                    }
                }
            }
        }
    }

    /// <summary>
    /// On ret NoError it parses with GetThirdPartyWebLoginInfoFromJsonData, marks the login type as
    /// SDK and opens the server list. Other codes show one mapped message and return, leaving the
    /// login type unchanged.
    /// </summary>
    private void WebLoginSDKResult(string loginWebInfo)
    {
        DebugHandler.Log("第三方Web登录返回Info: " + loginWebInfo);

        // JsonMapper throws on text that is not JSON; nothing catches it here.
        JsonData returnData = JsonMapper.ToObject(loginWebInfo);

        int retValue = (int)ErrorCode.DataAnalysisError;
        // A missing "ret" returns silently, because GetJsonInt has already shown its message.
        if (!GetJsonInt(ref retValue, returnData, "ret"))
        {
            return;
        }

        if (retValue == (int)ErrorCode.NoError)
        {
            DebugHandler.Log("通过第三方账号登录Web成功");
            // A parse failure leaves m_LoginType unchanged and the server list closed.
            if (!GetThirdPartyWebLoginInfoFromJsonData(returnData))
            {
                return;
            }
        }
        else
        {
            //出错提示
            DebugHandler.LogError("错误:Web登录出错");

            string e = string.Empty;
            // Codes specific to the SDK login get their own texts; other codes fall to the shared
            // ones or the unknown default.
            switch (retValue)
            {
                case (int)ErrorCode.ThirdParty_UC_SignError:
                    e = Wars_Values.stringsDic[(int)StringEnum.ThirdPartyUCSignError];
                    break;
                case (int)ErrorCode.ThirdParty_UC_UserNotExist:
                    e = Wars_Values.stringsDic[(int)StringEnum.ThirdPartyUCUserInfoError];
                    break;

                case (int)ErrorCode.ThirdParty_UC_AccountNotMatch:
                    e = Wars_Values.stringsDic[(int)StringEnum.ThirdPartyUCUserIdError];
                    break;

                case (int)ErrorCode.ThirdParty_UC_GetUserInfoError:
                    e = Wars_Values.stringsDic[(int)StringEnum.ThirdPartyUCUserNameError];
                    break;

                case (int)ErrorCode.RegAccountSvrConnectTimeOut:
                    e = Wars_Values.stringsDic[(int)StringEnum.RegAccountConnectTimeOut];
                    break;

                case (int)ErrorCode.RegAccountSvrNotOpen:
                    e = Wars_Values.stringsDic[(int)StringEnum.RegAccountNotOpen];
                    break;

                default:
                    e = Wars_Values.stringsDic[(int)StringEnum.RegAccountOrLoginSvrUnknowError];
                    break;
            }

            // No version check on this path, even for version codes; they show the unknown-error
            // text.
            Singleton<CommonFunc>.Instance.ShowMsgBox(e);
            return;
        }

        // Set only after a full parse, so _receiveLogin skips saving typed credentials for this
        // session.
        m_LoginType = LoginType.SDK;

        //进入游戏
        m_SelectServerObj.SetActive(true);
        GetRecommendServerAndShow();
        m_LoginPart.SetActive(false);
    }

    /// <summary>
    /// Shared timeout handler: it shows ConnectWebTimeOut, closes the ConnectWeb box and releases
    /// the mask.
    /// </summary>
    private void WebConnectPassTimeTips()
    {
        DebugHandler.LogError("错误:连接Web超时");
        string e = Wars_Values.stringsDic[(int)StringEnum.ConnectWebTimeOut];
        Singleton<CommonFunc>.Instance.ShowMsgBox(e);
        // The box is closed here because the callers' timeout branches skip their own GotoNext.
        MessageBox.GotoNext(MessageBoxType.ConnectWeb);
        UIMask.ins.SetEnable(false);
    }

    /// <summary>
    /// Shared network-error handler. It leaves the ConnectWeb box for the caller to close.
    /// </summary>
    private void WebDisconnectTips(string errorStr)
    {
        DebugHandler.LogError("连接Web出错:" + errorStr);
        string e = Wars_Values.stringsDic[(int)StringEnum.ConnectAccountError];
        Singleton<CommonFunc>.Instance.ShowMsgBox(e);
        // Releases the mask enabled by the registration coroutines.
        UIMask.ins.SetEnable(false);
    }

    /// <summary>
    /// Builds a 9-character name: four characters, each a letter or a digit, followed by the last
    /// five digits of the seconds elapsed since the Unix epoch in local time.
    /// </summary>
    private string GetRandomName()
    {
        string result = string.Empty;
        for (int i = 0; i < 4; i++)
        {
            // Range(0, 10) excludes 10, so 0, 2, 4, 6 and 8 pick a letter: a 5-in-10 chance per
            // character.
            if (UnityEngine.Random.Range(0, 10) % 2 == 0)
            {
                result += RandomOneAlphabet();
            }
            else
            {
                result += RandomOneNum();
            }
        }

        System.DateTime currentTime = System.DateTime.Now;
        // The epoch is converted to local time, so the difference is measured from local midnight
        // of that day.
        System.TimeSpan t = currentTime - new System.DateTime(1970, 1, 1, 0, 0, 0, 0).ToLocalTime();
        // For example, 1,234,567,890 seconds modulo 100000 gives 67890, and "D5" pads 42 to
        // "00042".
        result += (((long)t.TotalSeconds) % 100000).ToString("D5");
        return result;
    }

    /// <summary>
    /// One lowercase letter: 'a' plus 0 to 25, since the integer Range excludes its maximum.
    /// </summary>
    private string RandomOneAlphabet()
    {
        string result = System.Convert.ToChar(System.Convert.ToInt32('a') + UnityEngine.Random.Range(0, 26)).ToString();
        return result;
    }

    /// <summary>
    /// One decimal digit, 0 to 9.
    /// </summary>
    private string RandomOneNum()
    {
        string result = UnityEngine.Random.Range(0, 10).ToString();
        return result;
    }

    /// <summary>
    /// Shared by all instances and used only to generate quick-registration passwords.
    /// </summary>
    private static readonly System.Security.Cryptography.RNGCryptoServiceProvider s_CodeRng = new System.Security.Cryptography.RNGCryptoServiceProvider();

    //生成随机密码使用的安全随机数
    private int SecureRange(int min, int max)
    {
        // Four random bytes are read as an unsigned 32-bit integer.
        byte[] bytes = new byte[4];
        s_CodeRng.GetBytes(bytes);
        uint value = BitConverter.ToUInt32(bytes, 0);
        // max must be greater than min, or the modulo divides by zero. For example, SecureRange(0,
        // 26) returns value % 26, which is in 0..25.
        return min + (int)(value % (uint)(max - min));
    }

    /// <summary>
    /// Two lowercase letters followed by six zero-padded digits: always 8 characters, inside the 6
    /// to 16 password range.
    /// </summary>
    private string GetRandomCode()
    {
        string result = System.Convert.ToChar(System.Convert.ToInt32('a') + SecureRange(0, 26)).ToString();
        result += System.Convert.ToChar(System.Convert.ToInt32('a') + SecureRange(0, 26)).ToString();
        // "D6" pads the number, e.g. 4821 becomes "004821", so the length never varies.
        string tempStr = SecureRange(0, 1000000).ToString("D6");
        result += tempStr;
        return result;
    }
    #endregion

    #region Rev0.3.6.75InitialServerList
    /// <summary>
    /// 加快进入服务器列表的feature
    /// </summary>
    /// <returns></returns>
    private bool GetRecommendServerAndShow()
    {
        // Fetches the server list, rebuilds the items and selects a server. It returns the error
        // flag: true when the fetch or the ret check failed. The request is awaited inside this
        // call, so the frame does not advance until the reply arrives.
        m_IsGetServersError = false;
        UIMask.ins.SetEnable(true);
        MessageBoxInfo boxInfo = new MessageBoxInfo();
        boxInfo.contentStr = Wars_Values.stringsDic[(int)StringEnum.GettingNewServers];
        boxInfo.type = MessageBoxType.GetServers;
        boxInfo.isShowOk = false;
        MessageBox.Show(boxInfo);

        // Cleared before the request, so after a failure the list is empty and later lookups by ID
        // find nothing.
        m_ServersInfoList.Clear();

        // The request sends only gameId and version, so the list depends on those two values.
        string webSrvUrl = GameSetting.ins.LoginWebUrl + "/server/allVersionServer";

        WWWForm loginForm = new WWWForm();
        loginForm.AddField("gameId", 31065);
        loginForm.AddField("version", GameSetting.ins.version);

        WWW webSvrWWW = new WWW(webSrvUrl, loginForm);
        while (!webSvrWWW.isDone) { }

        // A network error becomes an empty string, which skips parsing and leaves ret at
        // DataAnalysisError, taking the failure branch.
        string serverListInfo = webSvrWWW.error == null ? webSvrWWW.text : string.Empty;
        JsonData returnData = null;
        int retValue = (int)ErrorCode.DataAnalysisError;
        if (!string.IsNullOrEmpty(serverListInfo))
        {
            returnData = JsonMapper.ToObject(serverListInfo);
            retValue = (int)returnData["ret"];
        }
        UIMask.ins.SetEnable(false);
        // Any ret other than NoError counts as failure: the current server is cleared and the list
        // UI is emptied.
        if (retValue != (int)ErrorCode.NoError)
        {
            m_CurServer = null;
            string tipsStr = Wars_Values.stringsDic[(int)StringEnum.LoginTimeout];
            Singleton<CommonFunc>.Instance.ShowMsgBox(tipsStr);
            MessageBox.GotoNext(MessageBoxType.GetServers);

            //把选择服务器时的选项框隐藏或恢复默认状态
            m_SelectBkTrans.SetParent(m_ScrollViewTrans);
            // The frame is hidden after being parked outside the item list, so the destroy loop
            // below does not take it with the items.
            m_SelectBkTrans.gameObject.SetActive(false);
            for (int i = m_ServersParent.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(m_ServersParent.GetChild(i).gameObject);
            }
            // Empties the header text, matching the null m_CurServer.
            m_CurSelectName.text = string.Empty;

            m_IsGetServersError = true;
        }
        else
        {
            m_IsGetServersError = false;
            // Each entry's fields must be JSON strings; a numeric value would make the string cast
            // throw.
            string recommendServerID = (string)returnData["recommendSvr"];

            for(int i=0;i < returnData["status"].Count; i++)
            {
                ServerInfo tempServerInfo = new ServerInfo();
                tempServerInfo.Host = (string)returnData["status"][i]["Host"];
                tempServerInfo.ManualStatus = (string)returnData["status"][i]["ManualStatus"];
                tempServerInfo.Num = (string)returnData["status"][i]["Num"];
                tempServerInfo.Port = (string)returnData["status"][i]["Port"];
                tempServerInfo.RealStatus = (string)returnData["status"][i]["RealStatus"];
                tempServerInfo.ServerID = (string)returnData["status"][i]["ServerID"];
                tempServerInfo.ServerName = (string)returnData["status"][i]["ServerName"];
                tempServerInfo.Time = (string)returnData["status"][i]["Time"];
                tempServerInfo.GameID = (string)returnData["status"][i]["GameID"];
                tempServerInfo.Version = (string)returnData["status"][i]["Version"];
                m_ServersInfoList.Add(tempServerInfo);
            }

            // Items are rebuilt before selection, because the simulated click below finds them by
            // name.
            ShowServers();

            // Selection rule: with no current server, take the recommended one. Otherwise find an
            // entry with the same host and port and adopt it, which fills in ServerID and status
            // for a server restored from PlayerPrefs. If no entry matches, fall back to the
            // recommended one.
            if (m_CurServer == null)
            {
                ServerInfo tempInfo
                    = GetRecommendServerInfo(m_ServersInfoList, recommendServerID);
                m_CurServer = tempInfo;
            }
            else
            {

                // Matched by host and port rather than ID, because that is all PlayerPrefs stores.
                string ipStr = m_CurServer.Host;
                string portStr = m_CurServer.Port;
                ServerInfo tempInfo = null;
                tempInfo = m_ServersInfoList.Find((ServerInfo t) =>
                {
                    return t.Host.Equals(ipStr)
                        && t.Port.Equals(portStr);
                });
                // A matched entry replaces the restored object, so later code sees its ID and
                // status.
                if (tempInfo != null)
                {
                    m_CurServer = tempInfo;
                    m_CurSelectName.text = m_CurServer.ServerName;
                }
                else
                {
                    // For example, a saved address that is no longer listed switches the selection
                    // to the recommended server.
                    ServerInfo recomServer
                        = GetRecommendServerInfo(m_ServersInfoList, recommendServerID);
                    m_CurServer = recomServer;
                }
            }

            //这里还要模拟自动点击一次
            string tempName = "Server" + m_CurServer.ServerID.ToString() + "/Temp/ClickBK";
            // Transform.Find with a path searches below m_ServersParent, so this depends on the
            // item names set by ShowServers.
            GameObject tempClickBkObj = m_ServersParent.Find(tempName).gameObject;
            OnClickServer(tempClickBkObj);
            
        }
        // Closes the GetServers box on both paths.
        MessageBox.GotoNext(MessageBoxType.GetServers);
        // True means the fetch failed; callers treat this as the error flag.
        return m_IsGetServersError;
    }

    /// <summary>
    /// Linear search on the string ServerID. It returns null and logs the ID when no entry matches,
    /// so callers must handle a null result.
    /// </summary>
    private ServerInfo GetRecommendServerInfo(List<ServerInfo> infoList, string recomID)
    {
        // The first match wins if two entries share an ID.
        ServerInfo findInfo = infoList.Find((ServerInfo t) =>
        {
            return t.ServerID.Equals(recomID);
        }
        );
        // The missing ID is logged once here, and the null is returned to the caller.
        if (findInfo == null)
        {
            Debug.LogError("错误:找不到推荐的服务器,ID:" + recomID);
        }
        return findInfo;
    }

    /// <summary>
    /// Rebuilds one clickable item per entry in m_ServersInfoList, in list order, showing each name
    /// and status sprite.
    /// </summary>
    private void ShowServers()
    {
        //接下来需要把选项框撤回默认设置,因为会影响List中内容的下标
        m_SelectBkTrans.SetParent(m_ScrollViewTrans);
        // Destroying an item also destroys its children, so the frame must already sit outside the
        // item list.
        m_SelectBkTrans.gameObject.SetActive(false);
        //删除上一次的的服务器,然后重新制作
        for (int k = m_ServersParent.childCount - 1; k >= 0; k--)
        {
            // DestroyImmediate is used because Destroy waits until the end of the frame, and the
            // old items with the same names would still be found by Find in this call.
            DestroyImmediate(m_ServersParent.GetChild(k).gameObject);
        }
        // Items are created in the order of the web reply's "status" array.
        for (int j = 0; j < m_ServersInfoList.Count; j++)
        {
            //生成服务器条目
            GameObject tempServerObj = GameObject.Instantiate(m_ServerItemPrefab) as GameObject;
            // The ServerID becomes both the item name and the click context.
            string tempServerId = m_ServersInfoList[j].ServerID;

            // The ClickBK under the first child receives the clicks and carries the ID.
            GameObject tempClickBkObj = tempServerObj.transform.GetChild(0).Find("ClickBK").gameObject;
            // OnClickServer reads this attached ID back with UIContext.Get.
            UIContext.Attach(tempClickBkObj, tempServerId);
            //点击监听

            UGUIListener.Get(tempClickBkObj).onClick += OnClickServer;

            //服务器父节点记录
            tempServerObj.transform.SetParent(m_ServersParent);
            // The parent's layout is expected to position the items, since each starts at zero
            // local position.
            tempServerObj.transform.localPosition = Vector3.zero;
            tempServerObj.transform.localScale = Vector3.one;
            tempServerObj.transform.localEulerAngles = Vector3.zero;

            tempServerObj.SetActive(true);
            // This "Server" + ID name is what GoToLastBattleServer and GetRecommendServerAndShow
            // build their Find paths from.
            tempServerObj.name = "Server" + tempServerId;
            // Plain text here; OnClickServer later wraps it in a color tag.
            tempServerObj.transform.GetChild(0).Find("Name").GetComponent<Text>().text = m_ServersInfoList[j].ServerName;

            // Sentinels, replaced whenever both values parse.
            int preRstatus = -1000, rstatus = -1000;
            try
            {
                preRstatus = int.Parse(m_ServersInfoList[j].ManualStatus);
                rstatus = int.Parse(m_ServersInfoList[j].RealStatus);
            }
            catch
            {
                DebugHandler.LogError("服务器状态解析成int出错,ManualStatus:" + m_ServersInfoList[j].ManualStatus + ",RealStatus:" + m_ServersInfoList[j].RealStatus);
                // break, not continue: a status that fails to parse ends the loop, so this item
                // keeps the prefab sprite and no later server gets an item.
                break;
            }

            // Same rule as ShowCurServer and GotoGameFunc: a negative manual status falls back to
            // the real one.
            int tempRstatus = (preRstatus < 0) ? rstatus : preRstatus;//大于0时等于手动,否则传真实状态

            // A status without a matching child under m_ServerStateTrans throws in
            // GetServerStateSprite; the item keeps its prefab sprite and the error is logged.
            try
            {
                string tempRstatusStr = tempRstatus.ToString();
                tempServerObj.transform.GetChild(0).Find("State").GetComponent<Image>().sprite
                    = GetServerStateSprite(tempRstatusStr);
            }
            catch
            {
                // Logs the effective status that had no matching sprite.
                DebugHandler.LogError("错误:服务器状态超出范围,severState:" + tempRstatus.ToString());
            }

        }
    }
    #endregion

    /// <summary>
    /// Fills the in-panel tips box and shows it. A null callback leaves whatever handler that
    /// button already had, because handlers are assigned only when given.
    /// </summary>
    public void ShowTips(string cancelStr, string okStr, string contentStr, UGUIListener.VoidDelegate cancelFunc, UGUIListener.VoidDelegate okFunc)
    {
        m_TipsCancelText.text = cancelStr;
        m_TipsOKText.text = okStr;
        m_TipsContentText.text = contentStr;
        m_TipsRoot.SetActive(true);
        // Assignment with = replaces the previous handler, so only the latest callback runs.
        if (cancelFunc != null)
        {
            UGUIListener.Get(m_TipsCancelBtn).onClick = cancelFunc;
        }

        if (okFunc != null)
        {
            UGUIListener.Get(m_TipsOKBtn).onClick = okFunc;
        }
    }

    /// <summary>
    /// Starts CheckGameVersion. The error handlers call it with (false, -1), so the NFLSDK_NotInit
    /// branch in CheckNewVersionAPKResult is not taken from those calls.
    /// </summary>
    private void GetVersionInfo(bool isFromLoginError=false, int errorCode = (int)ErrorCode.Default)
    {
        // Runs as a coroutine on this panel, so it is stopped by OnDestroy.
        StartCoroutine(CheckGameVersion(isFromLoginError, errorCode));
    }

    /// <summary>
    /// Asks the version service for the newest version. A timeout or network error offers quit or
    /// retry; a reply is handed to CheckNewVersionAPKResult, which this coroutine waits on.
    /// </summary>
    IEnumerator CheckGameVersion(bool isFromLoginError=false, int errorCode = (int)ErrorCode.Default)
    {
        // Sends the channel from GameSetting, not the channel name in player data used by the
        // login forms.
        WWWForm linkForm = new WWWForm();
        linkForm.AddField("gameId", 31065);
        linkForm.AddField("channel", GameSetting.ins.ChannelName);

        // The version-check endpoint sits on the same LoginWebUrl base as the account requests.
        string linkUrl = GameSetting.ins.LoginWebUrl + "/verControl/getVersionInfo";
        using (WWW linkWWW = new WWW(linkUrl, linkForm))
        {
            // Measured in real time against GameSetting.ConnectWebMaxTime, not this panel's own
            // timeouts.
            float beginTime = Time.realtimeSinceStartup;
            bool isConnectOutOfTime = false;
            // Each loop checks the time and then yields, so the timeout is detected within one
            // frame of passing.
            while (!linkWWW.isDone && !isConnectOutOfTime)
            {
                float passedTime = Time.realtimeSinceStartup - beginTime;
                // Past the limit, the box offers quit (OnQuitGame) or retry
                // (OnContinueCheckGameVersion), with texts picked by the current language index.
                if (passedTime > GameSetting.ins.ConnectWebMaxTime)
                {
                    isConnectOutOfTime = true;
                    // The request is disposed before showing the box, and the using block ends
                    // after yield break.
                    linkWWW.Dispose();

                    string cancelStr = GameSetting.ins.CancelText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];//"取消"
                    string tryAgainStr = GameSetting.ins.TryAgainText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];//"再次尝试"
                    string contentStr = GameSetting.ins.DisConnectTipsText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];//"链接服务器超时,请再次尝试"
                    MessageBox.Show(new MessageBoxInfo() 
                    { 
                        isShowCancel = true, 
                        isShowOk = true, 
                        contentStr = contentStr,
                        cancelStr = cancelStr, 
                        okStr = tryAgainStr, 
                        cancelDelegate=OnQuitGame, 
                        okDelegate=OnContinueCheckGameVersion 
                    });

                    // Ends this check; a retry starts a new coroutine.
                    yield break;
                }
                yield return null;
            }
            if (linkWWW.isDone)
            {
                // A network error offers the same quit-or-retry choice as a timeout.
                if (linkWWW.error != null)
                {
                    Debug.LogError(linkWWW.error + ": " + linkUrl);
                    string cancelStr = GameSetting.ins.CancelText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];//"取消"
                    string tryAgainStr = GameSetting.ins.TryAgainText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];//"再次尝试"
                    string contentStr = GameSetting.ins.DisConnectTipsText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];//"链接服务器超时,请再次尝试"
                    MessageBox.Show(new MessageBoxInfo() 
                    { 
                        isShowCancel = true, 
                        isShowOk = true, 
                        contentStr = contentStr,
                        cancelStr = cancelStr, 
                        okStr = tryAgainStr, 
                        cancelDelegate = OnQuitGame, 
                        okDelegate = OnContinueCheckGameVersion 
                    });
                }
                else
                {
                    string loginWebInfo = linkWWW.text;
                    DebugHandler.Log("linkWWW.text" + linkWWW.text);
                    // Waits for the result coroutine, so this check finishes only after it.
                    yield return StartCoroutine(CheckNewVersionAPKResult(loginWebInfo, isFromLoginError, errorCode));
                }
            }
        }
    }

    /// <summary>
    /// Cancel action of the version boxes: quits the game and returns true as the delegate result.
    /// </summary>
    private bool OnQuitGame()
    {
        NFLMain.ins.QuitGame();
        return true;
    }

    /// <summary>
    /// Retry action: it starts a new check with default arguments, so the login-error context of
    /// the first check is not carried over.
    /// </summary>
    private bool OnContinueCheckGameVersion()
    {
        // Called right before the new check is started on the next line.
        StopCoroutine(CheckGameVersion(false, (int)ErrorCode.Default));
        StartCoroutine(CheckGameVersion(false, (int)ErrorCode.Default));

        return true;
    }

    /// <summary>
    /// 此方法处理返回的结果并打开对应的Url
    /// </summary>
    IEnumerator CheckNewVersionAPKResult(string resultInfo, bool isFromLoginError=false, int errorCode = (int)ErrorCode.Default)
    {
        // Reads, in order, the resource version, the announcement version, the CDN URL and ret.
        // Any missing one logs and stops with no message to the player. The CDN URL is written
        // straight into GameSetting.BundleResourceWebUrl, even if a later field then fails.
        JsonData returnData = JsonMapper.ToObject(resultInfo);

        //解析获取新的资源版本号
        string NewResourceVer = string.Empty;
        // Uses GamePlayUtility's JSON helpers, not this panel's GetJsonString.
        if (!GamePlayUtility.GetJsonString(ref NewResourceVer, returnData, "newestResourceVer"))
        {
            DebugHandler.LogError("LoginPanel.1:获取Bundle资源版本号出错");
            yield break;
        }
        //解析获取游戏公告版本号
        string NewestAnnounceVer = string.Empty;
        if (!GamePlayUtility.GetJsonString(ref NewestAnnounceVer, returnData, "newestAnnounceVer"))
        {
            DebugHandler.LogError("LoginPanel.1:获取游戏公告版本号出错");
            yield break;
        }
        //解析CDN资源地址
        if (!GamePlayUtility.GetJsonString(ref GameSetting.ins.BundleResourceWebUrl, returnData, "cdnUrl"))
        {
            // Stopping here leaves the resource and announcement versions unused.
            DebugHandler.LogError("LoginPanel.1:获取CDN URL出错");
            yield break;
        }

        // Starts at DataAnalysisError so that a value is set before the parse.
        int retValue = (int)ErrorCode.DataAnalysisError;
        if (!GamePlayUtility.GetJsonInt(ref retValue, returnData, "ret"))
        {
            DebugHandler.LogError("LoginPanel:检查APK版本更新已完成,ret解析出错");
            yield break;
        }
        // A parameter error only logs; the player sees nothing and login continues as before.
        if (retValue == (int)ErrorCode.CheckVerParameterError)
        {
            DebugHandler.LogError("LoginPanel:检查APK版本更新已完成,出现错误:参数不全");
            yield break;
        }
        else if (retValue == (int)ErrorCode.NoError)
        {
            //解析服务器端的版本号
            string newestVer = string.Empty;
            if (!GamePlayUtility.GetJsonString(ref newestVer, returnData, "newestVer"))
            {
                DebugHandler.LogError("LoginPanel:检查APK版本更新已完成,newestVer解析出错");
                yield break;
            }
            //对比两个APK的版本号
            int clientVersion = int.Parse(GameSetting.ins.version);
            // Versions are compared as integers, e.g. client "100205" against server "100300"
            // gives 100205 < 100300 and an upgrade prompt.
            int serverVersion = int.Parse(newestVer);
            // A client version of "000000" parses to 0 and would be lower than any server version,
            // so it is exempted here and never prompted.
            if (clientVersion >= serverVersion || GameSetting.ins.version.Equals("000000"))
            {
                DebugHandler.Log("不用升级");
                // Listeners are told the version check passed only when no upgrade is needed.
                if (EventClass.OnCheckNewVersionAPKFinished != null)
                {
                    EventClass.OnCheckNewVersionAPKFinished();
                }

                // The NFLSDK_NotInit error is shown only when the caller passed that code with
                // isFromLoginError true.
                if (isFromLoginError)
                {
                    if (errorCode == (int)ErrorCode.NFLSDK_NotInit)
                    {
                        Singleton<CommonFunc>.Instance.ShowErrorMsgBox(errorCode);
                    }
                }
            }
            else
            {
                //需要升级版本号
                if (!GamePlayUtility.GetJsonString(ref m_NewUrl, returnData, "newUrl"))
                {
                    // Without a URL no prompt is shown, and the resource check below is skipped
                    // too.
                    DebugHandler.LogError("LoginPanel:检查APK版本更新已完成,必须升级,url解析出错");
                    yield break;
                }
                DebugHandler.Log("LoginPanel:检查APK版本更新已完成,版本需要升级");
                string cancelStr = GameSetting.ins.CancelText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];//"取消"
                string okStr = GameSetting.ins.ConfirmText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];//"确定"

                string contentStr = GameSetting.ins.GameHasNewVersionText[(int)Singleton<CommonFunc>.Instance.GetUsedLanguage()];
                // The upgrade prompt offers only quitting or opening the new package URL.
                MessageBox.Show(new MessageBoxInfo() 
                { 
                    isShowCancel = true, 
                    isShowOk = true, 
                    cancelStr = cancelStr, 
                    okStr = okStr, 
                    contentStr = contentStr, 
                    cancelDelegate=OnQuitGame, 
                    okDelegate=OnOpenNewApkUrl 
                });

                // Leaves before CheckResourceVersion, so resources are not reloaded while an
                // upgrade is pending.
                yield break;
            }

            // Runs only on the no-upgrade path.
            CheckResourceVersion(NewResourceVer);
        }
        else
        {
            // Any ret other than NoError or CheckVerParameterError only logs.
            DebugHandler.LogError("Exception:ret is not 0 or -1");
        }
    }

    /// <summary>
    /// Any string difference between the local and server resource versions, older or newer,
    /// reloads through the "LogoCopy" scene; equal strings stay on this screen.
    /// </summary>
    private void CheckResourceVersion(string newResourceVer)
    {
        //新的资源版本比原有的旧
        if (!Wars_Values.resourceVer.Equals(newResourceVer))
        {
            // Leaves the login screen, so anything in progress here stops with the scene change.
            ChangeScenePanel.GoTo("LogoCopy");
        }
    }

    /// <summary>
    /// OK action of the upgrade prompt: opens m_NewUrl, which was set just before the prompt was
    /// shown.
    /// </summary>
    private bool OnOpenNewApkUrl()
    {
        Application.OpenURL(m_NewUrl);
        return true;
    }
}
