/*
 * Shows one system line as "[name] message" in a bar sized to its text. The text is set while
 * transparent. Then two coroutine steps, each after a frame ends, first set its x offset to 4 and
 * then set the LayoutElement height from the laid-out text and make it visible.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MsgClass;

public class LocalInfoCtrl : MonoBehaviour
{
    public Text LocalMessage;   //系统阶段内容
    Ans_Chat chatInfo = null;
    public LayoutElement localInfo_LayOutElement;

    bool _needInit;

    /// <summary>
    /// Sets the local info bar.
    /// </summary>
    /// <param name="curChatInfo">Current chat info.</param>
    public void SetLocalInfoBar(Ans_Chat curChatInfo)
    {
        this.chatInfo = curChatInfo;
        // 初始时，透明度设置为0
        this.LocalMessage.gameObject.GetComponent<CanvasGroup>().alpha = 0;
        LocalMessage.text += "[" + curChatInfo.fromPlayerName + "] ";
        LocalMessage.text += curChatInfo.msg;
        InitLocalInfoPos();
    }

    void InitLocalInfoPos()
    {
        this.LocalMessage.gameObject.SetActive(true);
        StartCoroutine(_processPosition());
    }

    private IEnumerator _processPosition()
    {
        // Waits for the end of the frame so the newly activated text has been laid out.
        yield return new WaitForEndOfFrame();
        float offsetX = 4f;
        this.LocalMessage.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetX, 0);

        StartCoroutine(_processPosition2());
    }

    /// <summary>
    /// 用于控制Layoutelement组件,对Content排版进行微调
    /// </summary>
    /// <returns>The position2.</returns>
    private IEnumerator _processPosition2()
    {
        yield return new WaitForEndOfFrame();

        // Height is the text's laid-out height plus 5, so 30 gives 35. It is read only after the
        // second frame end, once the text has been positioned.
        this.localInfo_LayOutElement.preferredHeight = this.LocalMessage.gameObject.GetComponent<RectTransform>().rect.height + 5;
        this.LocalMessage.gameObject.GetComponent<CanvasGroup>().alpha = 1;
    }
}
