/*
 * Shows a separate overlay for connection events from NetManager, apart from the MessageBox queue.
 * A lost server shows its text with an ok button that closes the overlay. A lost signal shows its
 * text without a button, and only the signal-recover callback closes it. Texts come from
 * Wars_Values.stringsDic, with a fallback that shows the raw id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NetMessageBox : MonoBehaviour
{
    public Text ContentText;
    public GameObject OkBtn;
    public Text OkBtnText;
    public Transform ScaleTrans;
    public GameObject RootObj;

    public const int ConfirmMsg = 0x22;
    public const int ServerLostMsg = 0x418;
    public const int SignalLostMsg = 0x49B;
    public static NetMessageBox ins = null;

    public void Close()
    {
        this.ContentText.text = string.Empty;
        this.RootObj.SetActive(false);
    }

    private void Awake()
    {
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
        ins = this;
        UGUIListener.Get(this.OkBtn).onClick = new UGUIListener.VoidDelegate(this._onClickOk);
        NetManager.AddServerLostCallback(new NetManager.OnServerLostDel(this._onServerLost));
        NetManager.AddSignalLostCallback(new NetManager.OnSignalLostDel(this._onSignalLost));
        NetManager.AddSignalRecoverCallback(new NetManager.OnSignalRecoverDel(this._onSignalRecover));
    }

    private void _close()
    {
        this.ContentText.text = string.Empty;
        this.RootObj.SetActive(false);
    }

    private void _onClickOk(GameObject ob)
    {
        this._close();
    }

    private void _onServerLost()
    {
        this.OkBtn.SetActive(true);
        this._show(0x418);
    }

    private void _onSignalLost()
    {
        // With ok hidden, the user cannot dismiss the signal-lost notice.
        this.OkBtn.SetActive(false);
        this._show(0x49b);
    }

    private void _onSignalRecover()
    {
        this._close();
    }

    private void _show(int msgID)
    {
        string str;
        // The ok label is refreshed on every show when the confirm string exists; otherwise the
        // previous label stays.
        if (Wars_Values.stringsDic.TryGetValue(ConfirmMsg, out str))
        {
            this.OkBtnText.text = str;
        }
        if (Wars_Values.stringsDic.ContainsKey(msgID))
        {
            this._show(Wars_Values.stringsDic[msgID]);
        }
        else
        {
            // An id missing from the table is shown in decimal, e.g. 0x418 gives "Net Error:
            // 1048".
            this._show("Net Error: " + msgID);
        }
    }

    private void _show(string msg)
    {
        this.RootObj.SetActive(true);
        UITween.ins.ScaleA(this.ScaleTrans, 0f, 1f, 0.1f);
        if (msg.Contains(@"\n"))
        {
            msg = msg.Replace(@"\n", "\n");
        }
        this.ContentText.text = msg;
    }

    private void OnDestroy()
    {
        UGUIListener.Get(this.OkBtn).onClick = null;
        NetManager.RemoveServerLostCallback(new NetManager.OnServerLostDel(this._onServerLost));
        NetManager.RemoveSignalLostCallback(new NetManager.OnSignalLostDel(this._onSignalLost));
        NetManager.RemoveSignalRecoverCallback(new NetManager.OnSignalRecoverDel(this._onSignalRecover));
    }

    public delegate void InputValueChanged();
}
