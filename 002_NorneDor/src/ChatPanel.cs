using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MsgClass;

/// <summary>
/// The menu's chat window: one tab (Top_Buttons) per channel, the lines of the open channel as
/// CommonInfoCtrl rows, and a box that sends a line on that channel. Top_Buttons[i] shows channel
/// TopButtonChannels[i]; index 5 is the private tab, which the callers open before SetToPlayerName
/// reads the addressee from PlayerData.curTargetPlayer_AnsChat. A line arriving on a channel that
/// is not on screen sets that channel's unread flag in PlayerData.chatChannelStates. It opens on the
/// World tab.
/// </summary>
public class ChatPanel : BaseUIClass
{
    /// <summary>
    /// A line typed by the player (ServerEventMgr.RequestChatInfo's param).
    /// </summary>
    public const int TypedMsgParam = 3;

    public static ChatPanel _ins = null;

    public GameObject[] Top_Buttons;
    public ChatInfo.ChatChannel[] TopButtonChannels = new ChatInfo.ChatChannel[]
    {
        ChatInfo.ChatChannel.SYSTEM,
        ChatInfo.ChatChannel.NATION,
        ChatInfo.ChatChannel.TEAM,
        ChatInfo.ChatChannel.WORLD,
        ChatInfo.ChatChannel.FLEET,
        ChatInfo.ChatChannel.PRIVATE,
    };

    //the row copied for each line, and where the rows go
    public CommonInfoCtrl InfoPrototype;
    public Transform InfoParent;

    public InputField MsgInput;
    public GameObject SendBtn;
    public GameObject CloseBtn;

    //the addressee, shown on the private tab only
    public GameObject ToPlayerObj;
    public Text ToPlayerNameText;

    private int m_CurTopIndex;
    private List<CommonInfoCtrl> m_InfoList = new List<CommonInfoCtrl>();

    void Awake()
    {
        _ins = this;
        // Opens on the World tab: players talk on World (the chat strips, SendMsgPanel's default).
        m_CurTopIndex = Array.IndexOf(TopButtonChannels, ChatInfo.ChatChannel.WORLD);
        for (int i = 0; i < Top_Buttons.Length; i++)
        {
            UGUIListener.Get(Top_Buttons[i]).onClick = OnTopButtonClick;
        }
        UGUIListener.Get(SendBtn).onClick = OnSendBtnClick;
        UGUIListener.Get(CloseBtn).onClick = OnCloseBtnClick;
        Singleton<ServerEventMgr>.Instance.updateChatChannel += OnNewChatInfo;
    }

    void OnDestroy()
    {
        for (int i = 0; i < Top_Buttons.Length; i++)
        {
            UGUIListener.Get(Top_Buttons[i]).onClick = null;
        }
        UGUIListener.Get(SendBtn).onClick = null;
        UGUIListener.Get(CloseBtn).onClick = null;
        Singleton<ServerEventMgr>.Instance.updateChatChannel -= OnNewChatInfo;
        if (_ins == this)
        {
            _ins = null;
        }
    }

    public override void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        if (isVisible)
        {
            ShowCurChannel();
        }
    }

    /// <summary>
    /// Opens the tab obj (one of Top_Buttons).
    /// </summary>
    public void OnTopButtonClick(GameObject obj)
    {
        int index = Array.IndexOf(Top_Buttons, obj);
        if (index < 0)
        {
            return;
        }
        m_CurTopIndex = index;
        ShowCurChannel();
    }

    /// <summary>
    /// Shows the name of the private chat's addressee.
    /// </summary>
    public void SetToPlayerName()
    {
        Ans_Chat target = Wars_Values.p_data.curTargetPlayer_AnsChat;
        ToPlayerNameText.text = (target != null) ? target.fromPlayerName : string.Empty;
    }

    private ChatInfo.ChatChannel CurChannel
    {
        get { return TopButtonChannels[m_CurTopIndex]; }
    }

    private void ShowCurChannel()
    {
        ToPlayerObj.SetActive(CurChannel == ChatInfo.ChatChannel.PRIVATE);
        SetUnread((int)CurChannel, false);

        for (int i = 0; i < m_InfoList.Count; i++)
        {
            Destroy(m_InfoList[i].gameObject);
        }
        m_InfoList.Clear();
        // The rows start coroutines, which need an active panel; SetVisible(true) builds them.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        // Own private lines take their addressee from preTargetPlayer_AnsChats in order, so the
        // rows count from the first one again.
        if (CurChannel == ChatInfo.ChatChannel.PRIVATE)
        {
            Wars_Values.p_data.AnsChats_Index = 0;
        }
        List<Ans_Chat> chatList;
        if (Wars_Values.p_data.chatInfoDic.TryGetValue((int)CurChannel, out chatList))
        {
            for (int i = 0; i < chatList.Count; i++)
            {
                AddInfoRow(chatList[i]);
            }
        }
    }

    private void AddInfoRow(Ans_Chat chatInfo)
    {
        CommonInfoCtrl row = Instantiate(InfoPrototype).GetComponent<CommonInfoCtrl>();
        row.transform.SetParent(InfoParent);
        row.transform.localScale = InfoPrototype.transform.localScale;
        row.gameObject.SetActive(true);
        row.SetCommonInfoBar(chatInfo);
        m_InfoList.Add(row);
    }

    private void OnNewChatInfo(Ans_Chat chatInfo)
    {
        if (this == null)
        {
            return;
        }
        if (gameObject.activeInHierarchy && chatInfo.channel == (int)CurChannel)
        {
            AddInfoRow(chatInfo);
        }
        else
        {
            SetUnread(chatInfo.channel, true);
        }
    }

    private void SetUnread(int channel, bool isUnread)
    {
        bool[] states = Wars_Values.p_data.chatChannelStates;
        if (channel >= 0 && channel < states.Length)
        {
            states[channel] = isUnread;
        }
    }

    /// <summary>
    /// Sends the typed line on the open channel; an empty line is not sent, nor a private line
    /// without an addressee.
    /// </summary>
    private void OnSendBtnClick(GameObject obj)
    {
        string msg = MsgInput.text;
        if (msg.Equals(string.Empty))
        {
            return;
        }

        if (CurChannel == ChatInfo.ChatChannel.PRIVATE)
        {
            Ans_Chat target = Wars_Values.p_data.curTargetPlayer_AnsChat;
            if (target == null)
            {
                return;
            }
            // One entry per private line sent, in sending order, as CommonInfoCtrl reads them.
            Wars_Values.p_data.preTargetPlayer_AnsChats.Add(target);
            Singleton<ServerEventMgr>.Instance.RequestChatInfo((int)CurChannel, msg, TypedMsgParam, target.fromPlayerID, target.fromPlayerName);
        }
        else
        {
            Singleton<ServerEventMgr>.Instance.RequestChatInfo((int)CurChannel, msg, TypedMsgParam, 0, string.Empty);
        }
        MsgInput.text = string.Empty;
    }

    private void OnCloseBtnClick(GameObject obj)
    {
        SetVisible(false);
    }
}
