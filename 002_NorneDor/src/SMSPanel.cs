/*
 * Shows up to three short chat lines on screen, filled from the menu or battle chat lists when
 * ServerEventMgr raises updateChatChannel or the panel is made visible. Each refresh hides all
 * lines and fills those that have data. About 0.1 seconds later a flag lets Update run a resize
 * pass: each shown line's LayoutElement takes its text height, the ContentSizeFitter is toggled
 * off and on, and a 5-second alarm starts. When the alarm fires, lines are hidden again.
 */
using UnityEngine;
using UnityEngine.UI;
using MsgClass;

/// <summary>
/// 屏幕上显示的几个聊天信息条
/// </summary>
public class SMSPanel : BaseUIClass
{
    /// <summary>
    /// 其他玩家在跟本玩家沟通处的UGUI
    /// </summary>
    public GameObject other1Text;

    public GameObject other2Text;

    public GameObject other3Text;

    /// <summary>
    /// Set by SetIsNeed or SetVisible(true) and consumed by Update, so the resize pass runs on a
    /// later frame than the one that filled the texts.
    /// </summary>
    private bool isNeed;

    /// <summary>
    /// clock and _clockID serve the menu scene, while clock2 and _clockID2 serve the battle scene.
    /// An ID of -1 means no alarm is registered.
    /// </summary>
    TimeSystem.AlarmClock clock;
    TimeSystem.AlarmClock clock2;
    private int _clockID = -1;
    private int _clockID2 = -1;

    public GameObject Prompt;

    public ContentSizeFitter contentFilter;

    Vector2 _tmpVector2 = new Vector2();

    void Awake()
    {
        clock = new TimeSystem.AlarmClock();
        clock2 = new TimeSystem.AlarmClock();
        // The subscription stays in place while the object is inactive, so updates still refill
        // the lines. It is removed only in OnDestroy.
        Singleton<ServerEventMgr>.Instance.updateChatChannel += updateChatChannelEvent2;
        AddDelegate();
    }

    void OnDestroy()
    {
        Singleton<ServerEventMgr>.Instance.updateChatChannel -= updateChatChannelEvent2;
        // Alarms still registered are removed. Removal is skipped when the TimeSystem instance is
        // null.
        if ((_clockID >= 0) && (MonoSingleton<TimeSystem>.Instance != null))
        {
            MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(_clockID);
            _clockID = -1;
        }
        if ((_clockID2 >= 0) && (MonoSingleton<TimeSystem>.Instance != null))
        {
            MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(_clockID2);
            _clockID2 = -1;
        }
        RemoveDelegate();
    }

    void AddDelegate()
    {
        UGUIListener.Get(other1Text).onClick = OpenChatPanelEvent;
        UGUIListener.Get(other2Text).onClick = OpenChatPanelEvent;
        UGUIListener.Get(other3Text).onClick = OpenChatPanelEvent;
    }

    void RemoveDelegate()
    {
        UGUIListener.Get(other1Text).onClick = null;
        UGUIListener.Get(other2Text).onClick = null;
        UGUIListener.Get(other3Text).onClick = null;
    }

    void OpenChatPanelEvent(GameObject ob)
    {
        // Only in the menu scene. In other scenes, clicking a line does nothing.
        if (Application.loadedLevelName == "Menu")
        {
            UIManager.ins.GetCompByName<ChatPanel>("ChatPanel").SetVisible(true);
        }
    }

    void updateChatChannelEvent2(Ans_Chat curChatInfo)
    {
        // The prompt is lit only while this panel is active, but the lines are refilled either
        // way.
        if (Prompt != null && this.gameObject.activeSelf)
        {
            Prompt.SetActive(true);
        }
        UpdateSMSPanel();
    }

    /// <summary>
    /// 根据数据，更新聊天信息条.
    /// </summary>
    private void UpdateSMSPanel()
    {
        // Every refresh starts with all three lines hidden. Scenes other than Menu and BattleMap01
        // leave them hidden.
        Reset();
        if (Application.loadedLevelName == "Menu")
        {
            UpdateSMSPanelForMenu();
        }
        else if (Application.loadedLevelName == "BattleMap01")
        {
            UpdateSMSPanelForBattle();
        }
    }

    void UpdateSMSPanelForMenu()
    {
        // The lines are hidden (Reset) when their text is set, so their Text is looked up among
        // inactive objects too.
        //如果聊天信息滚动条面板为激活状态，则不进行操作
        if (UIManager.ins.GetCompByName<ChatPanel>("ChatPanel") != null && UIManager.ins.GetCompByName<ChatPanel>("ChatPanel").gameObject.activeSelf)
        {
            // While the full ChatPanel is open, the lines stay hidden after Reset, and no resize
            // pass or alarm is scheduled.
            return;
        }
        //如果主菜单不处于激活状态，则菜单界面的聊天部分不进行刷新
        if (!UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").gameObject.activeSelf)
        {
            return;
        }
        if (Wars_Values.p_data.world_AnsChatForMenu != null)
        {
            other1Text.GetComponentInChildren<Text>(true).text = GetShowMsg(Wars_Values.p_data.world_AnsChatForMenu);
            other1Text.SetActive(true);
        }
        else
        {
            other1Text.SetActive(false);
        }
        if (Wars_Values.p_data.other_AnsChatsForMenu.Count == 0)
        {
            if (other2Text.activeSelf) { other2Text.SetActive(false); }
            if (other3Text.activeSelf) { other3Text.SetActive(false); }
        }
        else if (Wars_Values.p_data.other_AnsChatsForMenu.Count == 1)
        {
            other2Text.GetComponentInChildren<Text>(true).text = GetShowMsg(Wars_Values.p_data.other_AnsChatsForMenu[0]);
            other2Text.SetActive(true);
            if (other3Text.activeSelf) { other3Text.SetActive(false); }
        }
        else if (Wars_Values.p_data.other_AnsChatsForMenu.Count == 2)
        {
            other2Text.GetComponentInChildren<Text>(true).text = GetShowMsg(Wars_Values.p_data.other_AnsChatsForMenu[0]);
            other2Text.SetActive(true);
            other3Text.GetComponentInChildren<Text>(true).text = GetShowMsg(Wars_Values.p_data.other_AnsChatsForMenu[1]);
            other3Text.SetActive(true);
        }
        // Heights are read 0.1 seconds later, through SetIsNeed and Update, after the texts set
        // above have gone through layout.
        this.Invoke("SetIsNeed", 0.1f);
    }

    void UpdateSMSPanelForBattle()
    {
        // Battle lines show ansChatsForBattle entries 0 to 2 in order. A count above 3 matches no
        // branch and leaves all lines hidden.
        if (Wars_Values.p_data.ansChatsForBattle.Count == 0)
        {
            if (other1Text.activeSelf) { other1Text.SetActive(false); }
            if (other2Text.activeSelf) { other2Text.SetActive(false); }
            if (other3Text.activeSelf) { other3Text.SetActive(false); }
        }
        else if (Wars_Values.p_data.ansChatsForBattle.Count == 1)
        {
            other1Text.GetComponentInChildren<Text>(true).text = GetShowMsg(Wars_Values.p_data.ansChatsForBattle[0]);
            other1Text.SetActive(true);
            if (other2Text.activeSelf) { other2Text.SetActive(false); }
            if (other3Text.activeSelf) { other3Text.SetActive(false); }
        }
        else if (Wars_Values.p_data.ansChatsForBattle.Count == 2)
        {
            other1Text.GetComponentInChildren<Text>(true).text = GetShowMsg(Wars_Values.p_data.ansChatsForBattle[0]);
            other1Text.SetActive(true);
            other2Text.GetComponentInChildren<Text>(true).text = GetShowMsg(Wars_Values.p_data.ansChatsForBattle[1]);
            other2Text.SetActive(true);
            if (other3Text.activeSelf) { other3Text.SetActive(false); }
        }
        else if (Wars_Values.p_data.ansChatsForBattle.Count == 3)
        {
            other1Text.GetComponentInChildren<Text>(true).text = GetShowMsg(Wars_Values.p_data.ansChatsForBattle[0]);
            other1Text.SetActive(true);
            other2Text.GetComponentInChildren<Text>(true).text = GetShowMsg(Wars_Values.p_data.ansChatsForBattle[1]);
            other2Text.SetActive(true);
            other3Text.GetComponentInChildren<Text>(true).text = GetShowMsg(Wars_Values.p_data.ansChatsForBattle[2]);
            other3Text.SetActive(true);
        }
        this.Invoke("SetIsNeed", 0.1f);
    }

    /// <summary>
    /// 调整框内的文字内容的大小后,目前内部滚动条不会刷新滚动高度,以下解决滚动条刷新bug
    /// </summary>
    private void UpdateOtherTextBgSizeAndReletivePos()
    {
        // Each shown line's LayoutElement takes the height of its child named "Text". The
        // ContentSizeFitter is disabled and re-enabled around this change, so the content size is
        // recomputed from the new heights.
        contentFilter.enabled = false;
        //更改聊天信息条的LayoutElement值
        if (other1Text.activeSelf)
        {
            other1Text.GetComponent<LayoutElement>().preferredHeight = other1Text.transform.FindChild("Text").GetComponent<RectTransform>().rect.height;
        }
        if (other2Text.activeSelf)
        {
            other2Text.GetComponent<LayoutElement>().preferredHeight = other2Text.transform.FindChild("Text").GetComponent<RectTransform>().rect.height;
        }
        if (other3Text.activeSelf)
        {
            other3Text.GetComponent<LayoutElement>().preferredHeight = other3Text.transform.FindChild("Text").GetComponent<RectTransform>().rect.height;
        }
        contentFilter.enabled = true;
        // Every resize pass restarts the display timer, so lines stay up 5 seconds after the
        // latest refresh.
        CheckTextCDTime();
    }

    /// <summary>
    /// 信息轮显时间控制
    /// </summary>
    private void CheckTextCDTime()
    {
        if (Application.loadedLevelName == "Menu")
        {
            // The previous alarm for this scene is removed before a new one is added.
            if (_clockID > -1)
            {
                MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(_clockID);
            }
            // The alarm lasts 5 seconds with tick type ByEnd. Its time-up callback hides lines,
            // and its removal callback resets _clockID.
            clock.CountSeconds = 5;
            clock.TickType = TimeSystem.AlarmClock.AlarmTickType.ByEnd;
            clock.TimeUpCallback = _timeUpCallBack;
            clock.RemoveAlarmCallback = _removeClockCallBack;
            _clockID = MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref clock);
        }
        else if (Application.loadedLevelName == "BattleMap01")
        {
            if (_clockID2 > -1)
            {
                MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(_clockID2);
            }
            clock2.CountSeconds = 5;
            clock2.TickType = TimeSystem.AlarmClock.AlarmTickType.ByEnd;
            clock2.TimeUpCallback = _timeUpCallBack2;
            clock2.RemoveAlarmCallback = _removeClockCallBack2;
            _clockID2 = MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref clock2);
        }
    }

    void _timeUpCallBack(double timeLeft, object extraArg)
    {
        if (other2Text != null)
        {
            other2Text.SetActive(false);
        }
        if (other3Text != null)
        {
            other3Text.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the stored ID only if it belongs to the alarm being removed, so the ID of a newer
    /// alarm is kept.
    /// </summary>
    void _removeClockCallBack(int id)
    {
        if (_clockID == id)
        {
            _clockID = -1;
        }
    }

    /// <summary>
    /// The battle timeout hides all three lines.
    /// </summary>
    void _timeUpCallBack2(double timeLeft, object extraArg)
    {
        if (other1Text != null)
        {
            other1Text.SetActive(false);
        }
        if (other2Text != null)
        {
            other2Text.SetActive(false);
        }
        if (other3Text != null)
        {
            other3Text.SetActive(false);
        }
    }

    void _removeClockCallBack2(int id)
    {
        if (_clockID2 == id)
        {
            _clockID2 = -1;
        }
    }

    void Update()
    {
        // Checked every frame. The flag is cleared after the pass, so each request runs it once.
        if (isNeed)
        {
            UpdateOtherTextBgSizeAndReletivePos();
            isNeed = false;
        }
    }

    void SetIsNeed()
    {
        isNeed = true;
    }

    /// <summary>
    /// UI面板可见度更改.
    /// </summary>
    /// <param name="isVisible">If set to <c>true</c> is visible.</param>
    public override void SetVisible(bool isVisible)
    {
        //展开滚动条的场地，就不用逐渐淡出设置了
        this.gameObject.SetActive(isVisible);
        // Showing refills the lines and requests a resize on the next Update, in addition to the
        // one scheduled 0.1 seconds later. Hiding clears the lines and the prompt.
        if (isVisible)
        {
            UpdateSMSPanel();
            isNeed = true;
        }
        else
        {
            Reset();
            if (Prompt != null)
            {
                Prompt.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 刷新聊天面板，重新计数.
    /// </summary>
    public void Reset()
    {
        other1Text.SetActive(false);
        other2Text.SetActive(false);
        other3Text.SetActive(false);
    }

    private string GetShowMsg(Ans_Chat chatInfo)
    {
        string showMsg = string.Empty;
        // The prefix comes from stringsDic for channels 0 to 6. Any other channel gets no prefix,
        // so the text starts with "-".
        switch (chatInfo.channel)
        {
            case 0:
                showMsg += Wars_Values.stringsDic[5502];
                break;
            case 1:
                showMsg += Wars_Values.stringsDic[5501];
                break;
            case 2:
                showMsg += Wars_Values.stringsDic[5503];
                break;
            case 3:
                showMsg += Wars_Values.stringsDic[5510];
                break;
            case 4:
                showMsg += Wars_Values.stringsDic[5505];
                break;
            case 5:
                showMsg += Wars_Values.stringsDic[5504];
                break;
            case 6:
                showMsg += Wars_Values.stringsDic[5732];
                break;
        }
        // The result is prefix, "-", shortened name, ": " and message. For example, a channel 2
        // chat from "Alexander" saying "hi" becomes the prefix followed by "-Alex...: hi".
        showMsg += "-";
        string name = GetPlayerName(chatInfo.fromPlayerName);
        showMsg += name;
        showMsg += ": ";
        showMsg += chatInfo.msg;
        return showMsg;
    }

    private string GetPlayerName(string playerName)
    {
        string name = null;
        // Names longer than 4 characters are cut to their first 4 characters plus "...", while
        // "Bob" or "Anna" stay whole.
        if (playerName.Length > 4)
        {
            name = playerName.Substring(0, 4) + "...";
        }
        else
        {
            name = playerName;
        }
        return name;
    }

    public void MoveSMSPanel(float moveValue)
    {
        // Adds moveValue to the y of the panel's anchored position and keeps x, e.g. y 20 with
        // moveValue -50 gives -30.
        RectTransform _tempRect = this.gameObject.transform as RectTransform;
        _tmpVector2.x = _tempRect.anchoredPosition.x;
        _tmpVector2.y = _tempRect.anchoredPosition.y + moveValue;
        _tempRect.anchoredPosition = _tmpVector2;
    }
}
