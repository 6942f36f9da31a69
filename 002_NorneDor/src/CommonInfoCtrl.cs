/*
 * Displays one chat line as a clickable sender name followed by its message, inside a bar whose
 * height follows the message. SetCommonInfoBar stores the Ans_Chat and fills both texts while they
 * are transparent. Two coroutines then run in turn, each after a frame ends: the first places the
 * message right after the name and narrows it to the width that remains, and the second sizes the
 * bar's LayoutElement from the message height and fades both texts in. Clicking the name makes the
 * stored chat the current whisper target.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using MsgClass;

public class CommonInfoCtrl : MonoBehaviour
{
    public Text PlayerName;   //发送信息的名字
    public Text Message;    //发送信息的内容
    public RectTransform commonInfo_RectTrans;
    public LayoutElement commonInfo_LayOutElement;

    //此UI消息系统相对应的聊天信息源
    public Ans_Chat chatInfo = null;

    void Awake()
    {
        AddDelegate();
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {
    }

    void OnDestroy()
    {
        RemoveDelegate();
    }

    void AddDelegate()
    {
        UGUIListener.Get(PlayerName.gameObject).onClick = OnPlayerNameClick;
    }

    void RemoveDelegate()
    {
        UGUIListener.Get(PlayerName.gameObject).onClick = null;
    }

    void OnPlayerNameClick(GameObject ob)
    {
        // The line's chat becomes the target first. If the local player sent it, the target is
        // cleared again and error 5515 is shown instead of opening the whisper tab.
        Wars_Values.p_data.curTargetPlayer_AnsChat = chatInfo;
        if (Wars_Values.p_data.curTargetPlayer_AnsChat.fromPlayerID == Wars_Values.p_data.id)
        {
            Wars_Values.p_data.curTargetPlayer_AnsChat = null;
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(5515);
            return;
        }
        ChatPanel._ins.OnTopButtonClick(ChatPanel._ins.Top_Buttons[5]);  //密语界面
        ChatPanel._ins.SetToPlayerName();
    }

    /// <summary>
    /// Sets the common info bar.
    /// </summary>
    /// <param name="curChatInfo">Current chat info.</param>
    public void SetCommonInfoBar(Ans_Chat curChatInfo)
    {
        this.chatInfo = curChatInfo;
        // 初始时，透明度设置为0
        this.PlayerName.gameObject.GetComponent<CanvasGroup>().alpha = 0;
        // Alpha returns to 1 only at the end of _processPosition2, so neither text is seen until
        // its position and the bar height are final.
        this.Message.gameObject.GetComponent<CanvasGroup>().alpha = 0;

        //根据curChatInfo,设置释放发送信息的玩家名称
        if (curChatInfo.channel == 4)
        {
            //密语频道
            if (curChatInfo.fromPlayerID == Wars_Values.p_data.id)
            {
                // For the local player's own whisper, the shown name comes from
                // preTargetPlayer_AnsChats at AnsChats_Index, not from curChatInfo. The index is
                // then advanced, so consecutive own whispers take consecutive entries of that list
                // in order.
                PlayerName.text = "[" + Wars_Values.stringsDic[5508] + Wars_Values.p_data.preTargetPlayer_AnsChats[Wars_Values.p_data.AnsChats_Index].fromPlayerName + "]: ";
                Wars_Values.p_data.AnsChats_Index++;
            }
            else
            {
                // Incoming whispers show the sender name followed by string 5509 inside the
                // brackets.
                PlayerName.text = "[" + curChatInfo.fromPlayerName + Wars_Values.stringsDic[5509] + "]: ";
            }
        }
        else
        {
            // Other channels show just the bracketed name, e.g. "[Ann]: ".
            PlayerName.text = "[" + curChatInfo.fromPlayerName + "]: ";
        }
        //根据curChatInfo,设置信息内容
        Message.text = curChatInfo.msg;
        //---------------根据数据设置位置-------------------
        InitNameAndMessagePos();
    }

    /// <summary>
    /// Inits the name and message position.
    /// </summary>
    void InitNameAndMessagePos()
    {
        this.PlayerName.gameObject.SetActive(true);
        this.Message.gameObject.SetActive(true);
        // Positions depend on text sizes from the layout pass, so they are set in a coroutine
        // after the frame ends.
        StartCoroutine(_processPosition());
    }

    private IEnumerator _processPosition()
    {
        yield return new WaitForEndOfFrame();
        float offsetX = 4f;
        this.PlayerName.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetX, 0);
        // The message starts where the name ends: with a name 80 wide, it is placed at x = 4 + 80
        // = 84.
        this.Message.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(this.PlayerName.gameObject.GetComponent<RectTransform>().anchoredPosition.x + this.PlayerName.gameObject.GetComponent<RectTransform>().rect.width, 0);
        //更改Message部分的宽度
        float message_width = this.gameObject.GetComponent<RectTransform>().rect.width - this.PlayerName.gameObject.GetComponent<RectTransform>().rect.width - 4;
        // The message width is the bar width minus the name width minus 4, e.g. 400 - 80 - 4 =
        // 316. The message height is kept.
        this.Message.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(message_width, this.Message.gameObject.GetComponent<RectTransform>().rect.height);

        // A second end-of-frame wait follows because the message height changes only after the new
        // width has been laid out.
        StartCoroutine(_processPosition2());
    }

    /// <summary>
    /// 用于控制Layoutelement组件,对Content排版进行微调
    /// </summary>
    /// <returns>The position2.</returns>
    private IEnumerator _processPosition2()
    {
        yield return new WaitForEndOfFrame();
        float message_height = this.Message.gameObject.GetComponent<RectTransform>().rect.height;
        this.commonInfo_LayOutElement.enabled = true;
        // Bar height is the wrapped message height plus 5, so 40 becomes 45. The LayoutElement is
        // enabled here, so it joins the parent layout only once this value is set.
        this.commonInfo_LayOutElement.preferredHeight = message_height + 5;
        this.PlayerName.gameObject.GetComponent<CanvasGroup>().alpha = 1;
        this.Message.gameObject.GetComponent<CanvasGroup>().alpha = 1;
    }
}
