/*
 * In-battle chat input panel. The player types a message or clicks one of nine preset-phrase bars,
 * picks one of two channels, and sends through ServerEventMgr. Each send starts a cooldown alarm
 * whose length depends on the channel, and isCoolDown blocks further sends, including those from
 * the preset bars, until the alarm fires. Hiding the panel brings the battle SMSPanel back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SendMsgPanel : BaseUIClass
{
    /// <summary>
    /// 内容
    /// </summary>
    public Transform m_InfosContent;

    public GameObject SwitchChannelBn;

    /// <summary>
    /// 是否开启组队聊天频道
    /// </summary>
    [HideInInspector]
    public static bool isTeamed = false;

    float curChannel_SendCD = 0;
    /// <summary>
    /// Cooldown in seconds: index 0 (4 s) when isTeamed is false, index 1 (2 s) when it is true.
    /// </summary>
    float[] SendMsg_CDs = new float[2] { 4, 2 };
    TimeSystem.AlarmClock clock;
    /// <summary>
    /// True from a send until the alarm fires. Hiding or reopening the panel clears it only when no
    /// alarm is registered.
    /// </summary>
    public bool isCoolDown;

    public InputField inputField;
    public GameObject SendMsgBn;
    public GameObject BgObj;

    private GameObject quickInfoPrefab;

    private int _clockID = -1;

    List<string> quickInfoList = new List<string>();

    void Awake()
    {
        AddDelegate();
    }

    void OnDestroy()
    {
        RemoveDelegate();

        if ((_clockID >= 0) && (MonoSingleton<TimeSystem>.Instance != null))
        {
            MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(_clockID);
            _clockID = -1;
        }
    }

    /// <summary>
    /// Sets the visible.
    /// </summary>
    /// <param name="isVisible">If set to <c>true</c> is visible.</param>
    public override void SetVisible(bool isVisible)
    {
        if (isVisible)
        {
            this.Init();
            BgObj.SetActive(true);
        }
        else
        {
            // Hiding the panel clears the cooldown only when no cooldown clock is running.
            if (_clockID < 0) { isCoolDown = false; }
            this.gameObject.SetActive(false);
            // Hiding this panel also shows SMSPanelForBattle.
            UIManager.ins.GetCompByName<SMSPanel>("SMSPanelForBattle").SetVisible(true);
            BgObj.SetActive(false);
        }
    }

    void Init()
    {
        // A new clock object is made on each opening, and CheckSendMsgCDTime uses it. The preset
        // bars that call that check are also created in Init.
        clock = new TimeSystem.AlarmClock();
        if (_clockID < 0) { isCoolDown = false; }
        this.gameObject.SetActive(true);
        InitQuickInfoBarList();
        ResetChannelBnState();
    }

    void AddDelegate()
    {
        UGUIListener.Get(SwitchChannelBn).onClick = OnSwitchChannelBnClick;
        UGUIListener.Get(SendMsgBn).onClick = OnInputFieldFinishedClick;
        // The panel closes when the pointer enters the background object.
        UGUIListener.Get(BgObj).onEnter = OnOtherZoneEnterEvent;
    }

    void RemoveDelegate()
    {
        UGUIListener.Get(SwitchChannelBn).onClick = null;
        UGUIListener.Get(SendMsgBn).onClick = null;
        UGUIListener.Get(BgObj).onEnter = null;
    }

    void OnOtherZoneEnterEvent(GameObject obj)
    {
        SetVisible(false);
    }

    /// <summary>
    /// 按钮点击事件.
    /// </summary>
    /// <param name="ob">Ob.</param>
    private void OnSwitchChannelBnClick(GameObject ob)
    {
        // Toggles the channel and its cooldown, so switching to team sets a 2-second cooldown.
        if (isTeamed)
        {
            SwitchChannelBn.transform.GetComponentInChildren<Text>().text = Wars_Values.stringsDic[5510];//世界
            isTeamed = false;
            curChannel_SendCD = SendMsg_CDs[0];
        }
        else
        {
            SwitchChannelBn.transform.GetComponentInChildren<Text>().text = Wars_Values.stringsDic[5503];//组队
            isTeamed = true;
            curChannel_SendCD = SendMsg_CDs[1];
        }
    }

    //重置中战斗中发消息频道数据
    void ResetChannelBnState()
    {
        isTeamed = false;
        curChannel_SendCD = SendMsg_CDs[0];
        SwitchChannelBn.transform.GetComponentInChildren<Text>().text = Wars_Values.stringsDic[5510];
    }

    /// <summary>
    /// Called when [input field finished click].
    /// </summary>
    /// <param name="ob">Ob.</param>
    void OnInputFieldFinishedClick(GameObject ob)
    {
        // When no cooldown is running, the text is sent, the field is cleared and the panel is
        // hidden. CheckSendMsgCDTime then either starts the cooldown or, if one was already
        // running, shows error 5533.
        string curMsg = inputField.text;
        if (!isCoolDown)
        {
            if (isTeamed)
            {
                DebugHandler.Log("战斗中，发送信息到组队频道！");
                Singleton<ServerEventMgr>.Instance.RequestChatInfo(2, curMsg, 3, 4, string.Empty);//组队频道
            }
            else
            {
                DebugHandler.Log("战斗中，发送信息到己方频道！");
                Singleton<ServerEventMgr>.Instance.RequestChatInfo(3, curMsg, 3, 0, string.Empty);//己方频道
            }
            inputField.text = string.Empty;
            this.SetVisible(false);
        }
        CheckSendMsgCDTime(curMsg);
    }

    /// <summary>
    /// Returns whether a cooldown is active after the call. A running cooldown shows error 5533 and
    /// returns true. A null or empty message starts nothing and returns false. Otherwise any old
    /// alarm is removed, a new curChannel_SendCD-second alarm is added, and true is returned.
    /// </summary>
    public bool CheckSendMsgCDTime(string sendMsg)
    {
        if (isCoolDown)
        {
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(5533);
        }
        else
        {
            if (string.IsNullOrEmpty(sendMsg)) { return isCoolDown; }
            // 倒计时时间
            if (_clockID > -1)
            {
                MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(_clockID);
            }
            clock.CountSeconds = curChannel_SendCD;
            clock.TickType = TimeSystem.AlarmClock.AlarmTickType.ByEnd;
            clock.TimeUpCallback = _timeUpCallBack;
            clock.RemoveAlarmCallback = _removeClockCallBack;
            _clockID = MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref clock);

            //CD开始
            isCoolDown = true;
        }
        return isCoolDown;
    }

    /// <summary>
    /// Ends the cooldown when the alarm fires.
    /// </summary>
    void _timeUpCallBack(double timeLeft, object extraArg)
    {
        isCoolDown = false;
    }

    /// <summary>
    /// Resets _clockID only for the matching alarm, which lets SetVisible and Init tell that no
    /// alarm is registered.
    /// </summary>
    void _removeClockCallBack(int id)
    {
        if (_clockID == id)
        {
            _clockID = -1;

        }
    }

    //初始化快速短语条列表
    void InitQuickInfoList()
    {
        if (quickInfoList.Count != 0) { return; }
        int msgID = 10999;
        for (int i = 0; i < 9; i++)
        {
            msgID++;
            quickInfoList.Add(Wars_Values.stringsDic[msgID]);
        }
    }

    //初始化快捷信息条列表
    void InitQuickInfoBarList()
    {
        // Bars are built once. If the content already has children, nothing is added.
        if (m_InfosContent.childCount != 0) { return; }
        if (quickInfoPrefab == null)
        {
            quickInfoPrefab = Resources.Load("Prefabs/UI/QuickInfo") as GameObject;
        }
        // msgID is raised before use, so the nine bars get IDs 11000 to 11008.
        int msgID = 10999;
        for (int i = 0; i < 9; i++)
        {
            msgID++;
            GameObject obj = Object.Instantiate(quickInfoPrefab);
            obj.transform.SetParent(m_InfosContent);
            // SetParent keeps the world transform by default, so local rotation and scale are
            // reset after parenting.
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<QuickInfo>().ShowQuickInfo(msgID);
        }
    }
}
