/*
 * Shows one admin chat line as a bracketed sender name followed by the message text, keeping both
 * invisible until the layout has been measured. SetAdminInfoBar fills the texts with alpha zero,
 * then two coroutines run in sequence, each after an end-of-frame wait: the first places the
 * message just after the name and sizes it to the remaining width, and the second copies the
 * message height into the layout element and reveals both texts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using MsgClass;

public class AdminInfoCtrl : MonoBehaviour
{
    public Text AdminName;
    public Text AdminMessage;
    public RectTransform adminInfo_RectTrans;
    public LayoutElement adminInfo_LayOutElement;

    private bool _needInit = false;
    private Ans_Chat chatInfo = null;

    public void SetAdminInfoBar(Ans_Chat curChatInfo)
    {
        this.chatInfo = curChatInfo;
        this.AdminName.gameObject.GetComponent<CanvasGroup>().alpha = 0.0f;
        this.AdminMessage.gameObject.GetComponent<CanvasGroup>().alpha = 0.0f;
        this.AdminName.text = "[" + chatInfo.fromPlayerName + "] ";
        this.AdminMessage.text = chatInfo.msg;
        InitNameAndMessagePos();
    }

    private void InitNameAndMessagePos()
    {
        this.AdminName.gameObject.SetActive(true);
        this.AdminMessage.gameObject.SetActive(true);
        StartCoroutine(_processPosition());
    }

    private IEnumerator _processPosition()
    {
        // Waiting until the end of the frame lets UI layout size the name rect for its new text
        // before its width is read.
        yield return new WaitForEndOfFrame();
        float offsetX = 4;
        this.AdminName.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(offsetX, 0.0f);
        this.AdminMessage.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(this.AdminName.gameObject.GetComponent<RectTransform>().anchoredPosition.x + this.AdminName.gameObject.GetComponent<RectTransform>().rect.width, 0.0f);
        // Example: a 300-wide bar with a 60-wide name leaves 300 - 60 - 4 = 236 for the message.
        float message_width = this.gameObject.GetComponent<RectTransform>().rect.width - this.AdminName.gameObject.GetComponent<RectTransform>().rect.width - 4;
        this.AdminMessage.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(message_width, this.AdminName.gameObject.GetComponent<RectTransform>().rect.height);
        StartCoroutine(_processPosition2());
    }

    private IEnumerator _processPosition2()
    {
        // A second end-of-frame wait lets the message rect take its new size before its height is
        // read; 5 is added as padding.
        yield return new WaitForEndOfFrame();
        this.adminInfo_LayOutElement.preferredHeight = this.AdminMessage.gameObject.GetComponent<RectTransform>().rect.height + 5;
        this.AdminName.gameObject.GetComponent<CanvasGroup>().alpha = 1.0f;
        this.AdminMessage.gameObject.GetComponent<CanvasGroup>().alpha = 1.0f;
    }
}
