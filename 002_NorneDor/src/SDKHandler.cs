/*
 * Connects the game to a login and payment SDK layer. Start records a device id into player data.
 * Login, account switch and pay entry points only log. Version, exit-UI and device values come
 * back as fixed strings, while the channel can come from GameSetting. The OnLoginFinished,
 * OnSwitchAccountFinished and OnPayFinished callbacks take an integer return code: 0 failed, 1
 * succeeded, 2 cancelled. On login or switch success, they parse a JSON payload into a
 * ZenUserInfo, store it in Wars_Values.playerSDKInfo, and then raise the matching EventClass
 * event. A static ins set in Awake, together with DontDestroyOnLoad, keeps one reachable object
 * across scenes.
 */
using UnityEngine;
using System;
using SimpleJson;

public class SDKHandler : MonoBehaviour {

    /// <summary>
    /// Return codes shared by the three callbacks; any other value only logs an error.
    /// </summary>
    private const int FAILED = 0;
    private const int SUCCEED = 1;
    private const int CANCEL = 2;

    /// <summary>
    /// Set in Awake to the latest instance.
    /// </summary>
    public static SDKHandler ins;

    void Awake()
    {
        ins = this;
        DontDestroyOnLoad(gameObject);
    }

	// Use this for initialization
	void Start () {
        // Writes into Wars_Values.p_data, so that object must exist before this Start runs.
        Wars_Values.p_data.imei = GetImei();
	}

    /// <summary>
    /// 登录函数
    /// </summary>
    public void Login()
    {
        // Only logs the call.
        DebugHandler.Log("SDKHandler.Login");
    }
   

    /// <summary>
    /// 切换账号函数
    /// </summary>
    public void SwitchAccount()
    {
        DebugHandler.Log("SDKHandler.SwitchAccount");
    }

    /// <summary>
    /// 支付函数
    /// </summary>
    public void Pay()
    {
        // Only logs a message; nothing is charged here.
        Debug.Log("跳转到活动的充值界面");
    }

    public void Pay(ZenPayInfo payInfo) 
    {
    }

    public void Pay(string payInfoStr)
    {
            DebugHandler.Log("SDKHandler.Pay.payInfoStr:" + payInfoStr);
    }

    /// <summary> 综合SDK的充值方法 </summary>
    public void AllPay(ZenPayInfo payInfo)
    {
    }

    /// <summary>
    /// 此方法逐渐淘汰～～，外部給SDK的訊息，嘗試更換成一個新函數
    /// </summary>
    public string Action(int type, string param, long callbackId)
    {
        // Returns an empty string whatever the arguments are.
        return string.Empty;
    }

    // Android:从native获取手机imei
    public string GetImei()
    {
        string imei = null;


        // The result is this fixed literal, which is logged before it is returned.
        imei = "TestAndroidImei"; // android获取imei号

        DebugHandler.Log("SDKHandler.GetImei.imei:" + imei);

        return imei;
    }



    /// <summary>
    /// 退出游戏
    /// </summary>
    /// <returns>0：系统默认UI，1：自定义UI</returns>
    public string ExitGame()
    {
        string returnCode = null;

        // "0" requests the system default exit UI and "1" a custom UI.
        returnCode = "0"; // 0：系统默认UI，1：自定义UI

        DebugHandler.Log("SDKHandler.ExitGame.returnCode:" + returnCode);

        // Any value other than "0" or "1" is logged as an error but still returned; the fixed "0"
        // passes this check.
        if(!returnCode.Equals("0") && !returnCode.Equals("1"))
        {
            DebugHandler.LogError("Error:SDKHandler.ExitGame.returnCode is not 0 or 1");
        }

        return returnCode;
    }

    //Android: 获取app版本号(android包和PC标准包不同)
    public string GetApkVersionName()
    {
        string version = null;

        version = "TestAndroidApkVersionName"; // android渠道包

        DebugHandler.Log("SDKHandler.GetApkVersionName():" + version);

        return version;
    }

    /// <summary>
    /// 注意此函式的使用時機和目的
    /// </summary>
    public string GetApkVersionNum()
    {
        // Returned as text, so any caller must parse "-1" itself if it needs a number.
        string versionCode = "-1";

        versionCode = "-1"; // android渠道包版本号
        DebugHandler.Log("SDKHandler.GetApkVersionNum():" + versionCode);
        return versionCode;
    }

    //Android获取sdk版本号
    public string GetSdkVersion()
    {
        string packageName = null;

        packageName = "TestAndroidSdkVersion"; // android渠道sdk版本号
        DebugHandler.Log("SDKHandler.GetSdkVersion():" + packageName);
        
        return packageName;
    }

    //Android: 获取SDK代表渠道号
    public string GetChannelName()
    {
        string channelName = null;

        // With the game's own login, the channel comes from GameSetting.ChannelName, the value
        // GameAnalysticsHandler also passes to TalkingDataGA.OnStart; otherwise a fixed name is
        // used.
        if (GameSetting.ins.IsUseOwnLogin)
            channelName = GameSetting.ins.ChannelName;
        else
            channelName = "TestAndroidChannelName";

        DebugHandler.Log("SDKHandler.GetChannelName():" + channelName);

        return channelName;
    }



    public void SendUCExtraData()
    {
    }

    public void OnFinished(string str)
    {
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Dispatches on returnCode. 1 parses data and publishes the user, 0 and 2 raise the error or
    /// cancel event, and any other code only logs an error. Each EventClass event is null-checked,
    /// so having no subscribers is allowed.
    /// </summary>
    public void OnLoginFinished(int returnCode, string data)
    {
        DebugHandler.Log("returnCode:" + returnCode + ",SDKHandler.OnLoginFinished");
        switch (returnCode)
        {
            case SUCCEED:   //登录成功返回码
                DebugHandler.Log("SDKHandler.OnLoginFinished.SUCCEED");

                ZenUserInfo loginedInfo = new ZenUserInfo();
                // data must be JSON object text, or the cast to JsonObject fails.
                SimpleJson.JsonObject jsonObject = (SimpleJson.JsonObject)SimpleJson.SimpleJson.DeserializeObject(data);

                // Each key is copied only if present, so a missing key leaves that ZenUserInfo
                // field at its default. Values are stored through ToString, so a JSON number such
                // as 1 is kept as "1".
                if (jsonObject.ContainsKey("state"))
                    loginedInfo.state = jsonObject["state"].ToString();
                if (jsonObject.ContainsKey("ret"))
                    loginedInfo.ret = jsonObject["ret"].ToString();
                if (jsonObject.ContainsKey("msg"))
                    loginedInfo.msg = jsonObject["msg"].ToString();
                if (jsonObject.ContainsKey("state"))
                    loginedInfo.state = jsonObject["state"].ToString();
                if (jsonObject.ContainsKey("userId"))
                    loginedInfo.userId = jsonObject["userId"].ToString();
                if (jsonObject.ContainsKey("key"))
                    loginedInfo.key = jsonObject["key"].ToString();
                if (jsonObject.ContainsKey("time"))
                    loginedInfo.time = jsonObject["time"].ToString();
                if (jsonObject.ContainsKey("accountName"))
                    loginedInfo.accountName = jsonObject["accountName"].ToString();
                if (jsonObject.ContainsKey("nickName"))
                    loginedInfo.nickName = jsonObject["nickName"].ToString();
                if (jsonObject.ContainsKey("hallpoint"))
                    loginedInfo.hallpoint = jsonObject["hallpoint"].ToString();
                if (jsonObject.ContainsKey("platCoin"))
                    loginedInfo.platCoin = jsonObject["platCoin"].ToString();
                if (jsonObject.ContainsKey("platType"))
                    loginedInfo.platType = jsonObject["platType"].ToString();
                if (jsonObject.ContainsKey("platId"))
                    loginedInfo.platId = jsonObject["platId"].ToString();
                if (jsonObject.ContainsKey("gender"))
                    loginedInfo.gender = jsonObject["gender"].ToString();
                if (jsonObject.ContainsKey("icon"))
                    loginedInfo.icon = jsonObject["icon"].ToString();
                if (jsonObject.ContainsKey("iconUrl"))
                    loginedInfo.iconUrl = jsonObject["iconUrl"].ToString();
                if (jsonObject.ContainsKey("unauditedIconUrl"))
                    loginedInfo.unauditedIconUrl = jsonObject["unauditedIconUrl"].ToString();

                DebugHandler.Log("SDK登录解析Json成功");

                // Stored before OnSdkLogin fires, so handlers can read the new user from
                // Wars_Values.playerSDKInfo.
                Wars_Values.playerSDKInfo = loginedInfo;

                DebugHandler.Log("loginedInfo.time: " + loginedInfo.time);
                if (EventClass.OnSdkLogin != null)
                {
                    EventClass.OnSdkLogin();
                }
                break;
            case FAILED:   //登录失败返回码
                DebugHandler.Log("SDKHandler.OnLoginFinished.LOGIN_FAILED");
                if (EventClass.OnSdkLoginError != null)
                {
                    EventClass.OnSdkLoginError();
                }
                break;
            case CANCEL:   //用户取消登录
                DebugHandler.Log("SDKHandler.OnLoginFinished.LOGIN_CANCEL");
                if (EventClass.OnSdkLoginCancel != null)
                {
                    EventClass.OnSdkLoginCancel();
                }
                break;
            default:
                DebugHandler.LogError("SDKHandler.OnLoginFinished的返回码中无" + returnCode + "这一项");
                break;
        }
        
    }

    /// <summary>
    /// Follows the same code handling as OnLoginFinished but raises the OnSdkSwitchCount events
    /// instead.
    /// </summary>
    public void OnSwitchAccountFinished(int returnCode, string data)
    {
        DebugHandler.Log("returnCode:" + returnCode + ",SDKHandler.OnSwitchAccountFinished");

        switch (returnCode)
        {
            case SUCCEED:   //切换账号成功返回码
                DebugHandler.Log("SDKHandler.OnSwitchAccountFinished.SUCCEED");

                ZenUserInfo switchedInfo = new ZenUserInfo();
                // Like the login payload, data must be JSON object text for this cast to work.
                SimpleJson.JsonObject jsonObject = (SimpleJson.JsonObject)SimpleJson.SimpleJson.DeserializeObject(data);

                // Fields are copied key by key exactly as in OnLoginFinished; a missing key leaves
                // its field at the default.
                if (jsonObject.ContainsKey("state"))
                    switchedInfo.state = jsonObject["state"].ToString();
                if (jsonObject.ContainsKey("ret"))
                    switchedInfo.ret = jsonObject["ret"].ToString();
                if (jsonObject.ContainsKey("msg"))
                    switchedInfo.msg = jsonObject["msg"].ToString();
                if (jsonObject.ContainsKey("state"))
                    switchedInfo.state = jsonObject["state"].ToString();
                if (jsonObject.ContainsKey("userId"))
                    switchedInfo.userId = jsonObject["userId"].ToString();
                if (jsonObject.ContainsKey("key"))
                    switchedInfo.key = jsonObject["key"].ToString();
                if (jsonObject.ContainsKey("time"))
                    switchedInfo.time = jsonObject["time"].ToString();
                if (jsonObject.ContainsKey("accountName"))
                    switchedInfo.accountName = jsonObject["accountName"].ToString();
                if (jsonObject.ContainsKey("nickName"))
                    switchedInfo.nickName = jsonObject["nickName"].ToString();
                if (jsonObject.ContainsKey("hallpoint"))
                    switchedInfo.hallpoint = jsonObject["hallpoint"].ToString();
                if (jsonObject.ContainsKey("platCoin"))
                    switchedInfo.platCoin = jsonObject["platCoin"].ToString();
                if (jsonObject.ContainsKey("platType"))
                    switchedInfo.platType = jsonObject["platType"].ToString();
                if (jsonObject.ContainsKey("platId"))
                    switchedInfo.platId = jsonObject["platId"].ToString();
                if (jsonObject.ContainsKey("gender"))
                    switchedInfo.gender = jsonObject["gender"].ToString();
                if (jsonObject.ContainsKey("icon"))
                    switchedInfo.icon = jsonObject["icon"].ToString();
                if (jsonObject.ContainsKey("iconUrl"))
                    switchedInfo.iconUrl = jsonObject["iconUrl"].ToString();
                if (jsonObject.ContainsKey("unauditedIconUrl"))
                    switchedInfo.unauditedIconUrl = jsonObject["unauditedIconUrl"].ToString();


                DebugHandler.Log("SDK切换账号解析Json成功");

                // Replaces the stored user before OnSdkSwitchCount fires, so subscribers see the
                // switched account.
                Wars_Values.playerSDKInfo = switchedInfo;

                DebugHandler.Log("switchedInfo.time: " + switchedInfo.time);
                if (EventClass.OnSdkSwitchCount != null)
                {
                    EventClass.OnSdkSwitchCount();
                }

                break;
            case FAILED:   //切换账号失败返回码
                DebugHandler.Log("SDKHandler.OnSwitchAccountFinished.SWITCH_ACCOUNT_FAILED");
                if (EventClass.OnSdkSwitchCountError != null)
                {
                    EventClass.OnSdkSwitchCountError();
                }
                break;
            case CANCEL:   //用户取消切换账号
                DebugHandler.Log("SDKHandler.OnSwitchAccountFinished.SWITCH_ACCOUNT_CANCEL");
                if (EventClass.OnSdkSwitchCountCancel != null)
                {
                    EventClass.OnSdkSwitchCountCancel();
                }
                break;
            default:
                DebugHandler.LogError("SDKHandler.OnSwitchAccountFinished的返回码中无" + returnCode + "这一项");
                break;
        }
    }

    /// <summary>
    /// payInfo is logged through ToString before the switch, so it must be non-null even on failure
    /// or cancel. Each event receives the same payInfo object, and data is only logged.
    /// </summary>
    public void OnPayFinished(int returnCode, ZenPayInfo payInfo, string data)
    {
        DebugHandler.Log("returnCode:" + returnCode + ",MySDKCallback.OnPayFinished.data:" + data + ",payInfo:" + payInfo.ToString());

        switch (returnCode)
        {
            case SUCCEED:   //支付成功返回码
                DebugHandler.Log("MySDKCallback.OnPayFinished.SUCCEED");
                if (EventClass.OnSdkPay != null)
                {
                    EventClass.OnSdkPay(payInfo);
                }
                break;
            case FAILED:    //支付失败返回码
                DebugHandler.Log("MySDKCallback.OnPayFinished.SDK_PAY_FAILED");
                if (EventClass.OnSdkPayError != null)
                {
                    EventClass.OnSdkPayError(payInfo);
                }
                break;
            case CANCEL:   //用户取消支付
                DebugHandler.Log("MySDKCallback.OnPayFinished.SDK_PAY_CANCEL");
                if (EventClass.OnSdkPayCancel != null)
                {
                    EventClass.OnSdkPayCancel(payInfo);
                }
                break;
            default:
                DebugHandler.LogError("MySDKCallback.OnPayFinished的返回码中无" + returnCode + "这一项");
                break;
        }
    }

    class JsonData
    {
        public string methodName { get; set; }

        public int callbackId { get; set; }

        public string data { get; set; }

        public int errorCode { get; set; }

        public string payInfo { get; set; }
    }
}
