/*
 * A clickable preset-phrase bar. It shows the string for its message ID and, when clicked, sends
 * that ID through the chat server request. It shares the send cooldown of SendMsgPanel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 快速信息条
/// </summary>
public class QuickInfo : MonoBehaviour
{
    public Text quickInfo;
    private int msgID;              //该块信息对应的信息代码

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        UGUIListener.Get(gameObject).onClick = OnQuickInfoBarClick;
    }

    void OnDestroy()
    {
        UGUIListener.Get(gameObject).onClick = null;
    }

    /// <summary>
    /// Shows the quick info.
    /// </summary>
    /// <param name="msgID">Message I.</param>
    public void ShowQuickInfo(int msgID)
    {
        // The ID is kept because a click sends the ID itself as text, e.g. 11003 is sent as
        // "11003".
        this.quickInfo.text = Wars_Values.stringsDic[msgID];
        this.msgID = msgID;
    }

    /// <summary>
    /// UGUI快捷短语条点击事件.
    /// </summary>
    /// <param name="ob">Ob.</param>
    private void OnQuickInfoBarClick(GameObject ob)
    {
        //将信息发送出去
        string curMsg = msgID.ToString();
        //发送每条信息需要判断CD计时
        if (!UIManager.ins.GetCompByName<SendMsgPanel>("SendMsgPanel").isCoolDown)
        {
            // The static isTeamed of SendMsgPanel picks channel 2 or 3, each with its own argument
            // values.
            if (SendMsgPanel.isTeamed)
            {
                Singleton<ServerEventMgr>.Instance.RequestChatInfo(2, curMsg, 1, 4, string.Empty);
                Debug.Log("关于点击快捷系信息条的事件处理:ServerEventMgr.Instance.RequestChatInfo(2, curMsg, -1)");
            }
            else
            {
                Singleton<ServerEventMgr>.Instance.RequestChatInfo(3, curMsg, 1, 0, string.Empty);
            }
            // After sending, the panel closes. The cooldown check that follows either starts the
            // timer, because isCoolDown is still false, or shows error 5533 if a cooldown was
            // already running.
            UIManager.ins.GetCompByName<SendMsgPanel>("SendMsgPanel").SetVisible(false);
        }
        //由于可能CD值没走完，发送消息无效,但临时更改CD的相关内容
        UIManager.ins.GetCompByName<SendMsgPanel>("SendMsgPanel").CheckSendMsgCDTime(curMsg);
    }
}
