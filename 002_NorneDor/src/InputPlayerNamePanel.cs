/*
 * Dialog where the player types a name to whisper to. OK turns that name into the whisper target
 * and opens ChatPanel's whisper tab, while Cancel and Close only hide the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using MsgClass;

public class InputPlayerNamePanel : BaseUIClass
{
    public InputField PlayerInputField;
    public GameObject CancelBtn;
    public GameObject CloseBtn;
    public GameObject OKBtn;
    void Awake()
    {
        UGUIListener.Get(CancelBtn).onClick = OnCancelBtnClickEvent;
        UGUIListener.Get(CloseBtn).onClick = OnCancelBtnClickEvent;
        UGUIListener.Get(OKBtn).onClick = OnOKBtnClickEvent;
    }

    void OnDestroy()
    {
        UGUIListener.Get(CancelBtn).onClick = null;
        UGUIListener.Get(CloseBtn).onClick = null;
        UGUIListener.Get(OKBtn).onClick = null;
    }

    void OnCancelBtnClickEvent(GameObject obj)
    {
        SetVisible(false);
    }

    void OnOKBtnClickEvent(GameObject obj)
    {
        //如果为空,则不能执行查找操作
        if (PlayerInputField.text.Equals(string.Empty)) { return; }
        else if (PlayerInputField.text.Equals(Wars_Values.p_data.playerName))
        {
            // Typing the local player's own name clears any target and shows error 5515 instead.
            Wars_Values.p_data.curTargetPlayer_AnsChat = null;
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(5515);
            return;
        }
        // The record carries only the typed name, channel 4, fromPlayerID -999 and an empty
        // message. It is stored as the target before the whisper tab is opened and the dialog
        // hides.
        Ans_Chat chatMsg = new Ans_Chat();
        chatMsg.channel = 4;
        chatMsg.msg = string.Empty;
        chatMsg.fromPlayerID = -999;
        chatMsg.fromPlayerName = PlayerInputField.text;
        Wars_Values.p_data.curTargetPlayer_AnsChat = chatMsg;
        ChatPanel._ins.OnTopButtonClick(ChatPanel._ins.Top_Buttons[5]);  //密语界面
        ChatPanel._ins.SetToPlayerName();
        SetVisible(false);
    }

    public override void SetVisible(bool isVisible)
    {
        if (isVisible)
        {
            this.gameObject.SetActive(true);
            // Each opening starts from an empty field.
            PlayerInputField.text = string.Empty;
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }
}
