/*
 * Runs a single queued modal dialog. Callers pass a MessageBoxInfo to the static Show or
 * ShowUnlimit methods, the entry joins a static list, and only the entry at index 0 is drawn by
 * ShowBox. Clicking ok or cancel runs that entry's delegate, then GotoNext removes the entry and
 * either draws the next one or hides the root. Entries with neither button and a type other than
 * None get a countdown that Update decreases every frame; at zero, every entry of that type is
 * dropped and a timeout notice is queued. A lost server connection clears the queue and all
 * timers.
 */
using NorneDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describes one dialog. Each string field wins over its matching ...StrId field, which is looked
/// up in Wars_Values.stringsDic only when the string is null. By default the content and the ok
/// button are shown, and the title and cancel are hidden.
/// </summary>
public class MessageBoxInfo
{
    public string titleStr;
    public string contentStr;

    public string okStr;

    public string cancelStr;

    public bool isShowInput;
    public bool isShowInputDefaultStr;
    public string InputDefaultStr;

    public string inputTipsStr;

    /// <summary>
    /// Copied into the input field's characterLimit, where Unity's InputField treats zero as no
    /// limit.
    /// </summary>
    public int inputLengthLimit;
    public CreateNameType randomNameType;
    public bool isShowRandomBtn;
    public InputField.ContentType inputContentType;
    public VoidDelegate okDelegate;
    public VoidDelegate cancelDelegate;
    public InputField.OnValidateInput validateInputCallback;
    public MessageBox.InputValueChanged valueChangedCallBack;
    /// <summary>
    /// Keys the auto-close timer and GotoNext(MessageBoxType); an entry left at None never gets a
    /// timer.
    /// </summary>
    public MessageBoxType type = MessageBoxType.None;

    public int contentStrId = -1;

    public int inputTipsStrId = -1;

    public bool isShowContent = true;

    public bool isShowCancel;

    public bool isShowInputTips = true;

    public bool isShowOk = true;

    public bool isShowTitle;

    public bool isShowWarning;

    public int titleStrId = 2;
}

/// <summary>
/// ins is set in Awake and kept across scene loads. The queue, the timers and the current delegates
/// are static, so every caller shares them.
/// </summary>
public class MessageBox : MonoBehaviour
{
    // Methods
    private void Awake()
    {
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
        ins = this;
        // Ok, cancel and random use +=, while the exit-panel buttons replace any handler with =.
        // OnDestroy mirrors this; removing a freshly created delegate works because delegates to
        // the same method on the same object compare equal.
        UGUIListener.Get(this.m_OkBtn.gameObject).onClick += new UGUIListener.VoidDelegate(this.OnClickOk);
        UGUIListener.Get(this.m_CancelBtn.gameObject).onClick += new UGUIListener.VoidDelegate(this.OnClickCancel);
        UGUIListener.Get(this.m_RandomBtn.gameObject).onClick += new UGUIListener.VoidDelegate(this.OnClickRandomBtn);
        UGUIListener.Get(this.m_ConfirmExitBtn).onClick = new UGUIListener.VoidDelegate(this.OnClickConfirmExit);
        UGUIListener.Get(this.m_CancelExitBtn).onClick = new UGUIListener.VoidDelegate(this.OnClickCancelExit);
        NetManager.AddServerLostCallback(new NetManager.OnServerLostDel(this._onServerLost));
    }

    private void OnDestroy()
    {
        UGUIListener.Get(this.m_OkBtn.gameObject).onClick -= new UGUIListener.VoidDelegate(this.OnClickOk);
        UGUIListener.Get(this.m_CancelBtn.gameObject).onClick -= new UGUIListener.VoidDelegate(this.OnClickCancel);
        UGUIListener.Get(this.m_RandomBtn.gameObject).onClick -= new UGUIListener.VoidDelegate(this.OnClickRandomBtn);
        UGUIListener.Get(this.m_ConfirmExitBtn).onClick = null;
        UGUIListener.Get(this.m_CancelExitBtn).onClick = null;
        NetManager.RemoveServerLostCallback(new NetManager.OnServerLostDel(this._onServerLost));
    }

    public static void Show(MessageBoxInfo msgInfo)
    {
        m_BoxInfoList.Add(msgInfo);
        // Example: an entry with isShowOk and isShowCancel both false and type not None starts a
        // 10-second timer. A second entry of the same type, queued while the first is pending,
        // logs an error and does not reset that timer.
        if (!msgInfo.isShowOk && !msgInfo.isShowCancel && (msgInfo.type != MessageBoxType.None))
        {
            if (!m_BoxInfoTimerDic.ContainsKey(msgInfo.type))
            {
                m_BoxInfoTimerDic.Add(msgInfo.type, _maxShowTime);
            }
            else
            {
                Debug.LogError("m_BoxInfoTimerDic add error!! Type: " + msgInfo.type);
            }
        }
        // The box is drawn immediately only when nothing is showing; otherwise the entry waits in
        // the queue behind the current one.
        if ((ins != null) && !ins.m_RootObj.activeSelf && !ins.m_IsShowing)
        {
            ins.ShowBox(false);
        }
    }

    /// <summary>
    /// Queues like Show but never starts a timer, so a box without buttons stays until GotoNext
    /// removes it.
    /// </summary>
    public static void ShowUnlimit(MessageBoxInfo msgInfo)
    {
        m_BoxInfoList.Add(msgInfo);
        if ((ins != null) && !ins.m_RootObj.activeSelf && !ins.m_IsShowing)
        {
            ins.ShowBox(false);
        }
    }

    /// <summary>
    /// Fills every widget from the entry at index 0, so the list must not be empty. isFromGotoNext
    /// skips the 0-to-1 scale tween, so stepping between queued boxes does not animate again.
    /// </summary>
    private void ShowBox(bool isFromGotoNext)
    {
        this.m_IsShowing = true;
        this.m_RootObj.SetActive(true);
        if (!isFromGotoNext)
        {
            UITween.ins.UnscaledTimeScaleA(this.m_ScaleTrans, 0f, 1f, 0.1f);
        }
        m_CurOkDelegate = m_BoxInfoList[0].okDelegate;
        m_CurCancelDelegate = m_BoxInfoList[0].cancelDelegate;
        this.m_TitleText.gameObject.SetActive(m_BoxInfoList[0].isShowTitle);
        if (m_BoxInfoList[0].isShowTitle)
        {
            this.m_TitleText.text = (m_BoxInfoList[0].titleStr != null) ? m_BoxInfoList[0].titleStr : Wars_Values.stringsDic[m_BoxInfoList[0].titleStrId];
        }
        this.m_WarningIcon.SetActive(m_BoxInfoList[0].isShowWarning);
        if (m_BoxInfoList[0].isShowContent)
        {
            string str = (m_BoxInfoList[0].contentStr != null) ? m_BoxInfoList[0].contentStr : Wars_Values.stringsDic[m_BoxInfoList[0].contentStrId];
            // Turns the two-character sequence backslash-n from the table text into a real line
            // break.
            if (str.Contains(@"\n"))
            {
                str = str.Replace(@"\n", "\n");
            }
            this.m_ContentText.text = str;
        }
        this.m_ContentTrans.gameObject.SetActive(m_BoxInfoList[0].isShowContent);
        // With no buttons, the content moves down to y 7.6 to use the free space; otherwise it
        // sits at y 24.3 above the buttons.
        if (!m_BoxInfoList[0].isShowCancel && !m_BoxInfoList[0].isShowOk)
        {
            this.m_ContentTrans.anchoredPosition = new Vector2(this.m_ContentTrans.anchoredPosition.x, 7.6f);
        }
        else
        {
            this.m_ContentTrans.anchoredPosition = new Vector2(this.m_ContentTrans.anchoredPosition.x, 24.3f);
        }
        this.m_OkBtn.gameObject.SetActive(m_BoxInfoList[0].isShowOk);
        if (m_BoxInfoList[0].isShowOk)
        {
            if (m_BoxInfoList[0].okStr == null)
            {
                // Falls back to the shared confirm string.
                this.m_OkText.text = Wars_Values.stringsDic[NetMessageBox.ConfirmMsg];
            }
            else
            {
                this.m_OkText.text = m_BoxInfoList[0].okStr;
            }
        }
        this.m_CancelBtn.gameObject.SetActive(m_BoxInfoList[0].isShowCancel);
        if (m_BoxInfoList[0].isShowCancel)
        {
            if (m_BoxInfoList[0].cancelStr == null)
            {
                // The cancel label falls back to a fixed string-table id, just as the ok label
                // does.
                this.m_CancelText.text = Wars_Values.stringsDic[0x66];
            }
            else
            {
                this.m_CancelText.text = m_BoxInfoList[0].cancelStr;
            }
        }
        this.m_InputField.gameObject.SetActive(m_BoxInfoList[0].isShowInput);
        this.m_InputField.contentType = m_BoxInfoList[0].inputContentType;
        this.m_InputField.characterLimit = m_BoxInfoList[0].inputLengthLimit;
        this.RegistValidateInputCallback(m_BoxInfoList[0].validateInputCallback);
        m_CurValueChangedDelegate = m_BoxInfoList[0].valueChangedCallBack;
        // The listener is removed before being added, so one text change calls ValueChangeCheck once.
        this.m_InputField.onValueChanged.RemoveListener(this.OnInputValueChanged);
        this.m_InputField.onValueChanged.AddListener(this.OnInputValueChanged);
        if (m_BoxInfoList[0].isShowInput)
        {
            if (!m_BoxInfoList[0].isShowInputDefaultStr)
            {
                this.m_InputField.text = string.Empty;
            }
            else
            {
                SetInputStr(m_BoxInfoList[0].InputDefaultStr);
            }
            if (m_BoxInfoList[0].isShowInputTips)
            {
                string str2 = (m_BoxInfoList[0].inputTipsStr != null) ? m_BoxInfoList[0].inputTipsStr : Wars_Values.stringsDic[m_BoxInfoList[0].inputTipsStrId];
                if (str2.Contains(@"\n"))
                {
                    str2 = str2.Replace(@"\n", "\n");
                }
                this.m_InputTips.text = str2;
            }
            this.m_InputTips.gameObject.SetActive(m_BoxInfoList[0].isShowInputTips);
        }
        this.m_RandomObj.SetActive(m_BoxInfoList[0].isShowRandomBtn);
        // The random button runs once as the box opens, so its generated name replaces any
        // InputDefaultStr set above.
        if (m_BoxInfoList[0].isShowRandomBtn)
        {
            this.OnClickRandomBtn(this.m_RandomBtn);
        }
        // A lone button is centred at x 4.9. With both shown, ok goes right to 158.8 and cancel
        // left to -163.5. With neither, positions are left as they were.
        if (m_BoxInfoList[0].isShowOk && !m_BoxInfoList[0].isShowCancel)
        {
            this.m_OkBtn.anchoredPosition = new Vector2(4.9f, this.m_OkBtn.anchoredPosition.y);
        }
        else if (m_BoxInfoList[0].isShowCancel && !m_BoxInfoList[0].isShowOk)
        {
            this.m_CancelBtn.anchoredPosition = new Vector2(4.9f, this.m_CancelBtn.anchoredPosition.y);
        }
        else if (m_BoxInfoList[0].isShowOk && m_BoxInfoList[0].isShowCancel)
        {
            this.m_OkBtn.anchoredPosition = new Vector2(158.8f, this.m_OkBtn.anchoredPosition.y);
            this.m_CancelBtn.anchoredPosition = new Vector2(-163.5f, this.m_CancelBtn.anchoredPosition.y);
        }
        this.m_MessageTypeString = m_BoxInfoList[0].type.ToString();
    }

    /// <summary>
    /// Removes every queued entry of that type and its timer, but redraws only if the front entry
    /// was among them. Example: the list [A, B, A] with GotoNext(A) becomes [B], and B is drawn;
    /// with [B, A], B stays on screen untouched.
    /// </summary>
    public static void GotoNext(MessageBoxType boxType)
    {
        bool flag = false;
        if ((m_BoxInfoList.Count > 0) && (m_BoxInfoList[0].type == boxType))
        {
            ins.m_IsShowing = false;
            flag = true;
        }
        m_BoxInfoList.RemoveAll(t => t.type == boxType);
        if (m_BoxInfoTimerDic.ContainsKey(boxType))
        {
            m_BoxInfoTimerDic.Remove(boxType);
        }
        if (m_BoxInfoList.Count > 0)
        {
            if (flag)
            {
                ins.ShowBox(true);
            }
        }
        else
        {
            ins.ResetState();
        }
    }

    /// <summary>
    /// Drops the front entry and its timer, then draws the next entry, or hides the box once the
    /// list is empty.
    /// </summary>
    public static void GotoNext()
    {
        if (m_BoxInfoList.Count > 0)
        {
            if (m_BoxInfoTimerDic.ContainsKey(m_BoxInfoList[0].type))
            {
                m_BoxInfoTimerDic.Remove(m_BoxInfoList[0].type);
            }
            m_BoxInfoList.RemoveAt(0);
        }
        if (m_BoxInfoList.Count > 0)
        {
            ins.ShowBox(true);
        }
        else
        {
            ins.ResetState();
        }
    }

    /// <summary>
    /// Clears the current delegates so a stale ok or cancel callback cannot run later; the queue
    /// itself is not touched.
    /// </summary>
    private void ResetState()
    {
        this.m_IsShowing = false;
        this.m_ContentText.text = string.Empty;
        m_CurOkDelegate = null;
        m_CurCancelDelegate = null;
        this.m_RootObj.SetActive(false);
    }

    public static string GetInputStr()
    {
        return ins.m_InputField.text;
    }

    public static void SetInputStr(string defaultName)
    {
        ins.m_InputField.text = defaultName;
    }

    public GameObject GetConfirmButton()
    {
        return this.m_OkBtn.gameObject;
    }

    /// <summary>
    /// The cancel delegate runs before the entry is removed, so it can still read the input field.
    /// A box it queues lands behind the current one.
    /// </summary>
    private void OnClickCancel(GameObject obj)
    {
        if (m_CurCancelDelegate != null)
        {
            m_CurCancelDelegate();
        }
        this.m_IsShowing = false;
        GotoNext();
    }

    private void OnClickCancelExit(GameObject obj)
    {
        this.m_ExitGameObj.SetActive(false);
    }

    private void OnClickConfirmExit(GameObject obj)
    {
        NFLMain.ins.QuitGame();
    }

    private void OnClickOk(GameObject obj)
    {
        if (m_BoxInfoList[0].isShowInput)
        {
            // With input shown, a missing delegate or a false result keeps the box open, which
            // lets the caller reject the typed text.
            if ((m_CurOkDelegate != null) && m_CurOkDelegate())
            {
                this.m_IsShowing = false;
                GotoNext();
            }
        }
        else
        {
            if (m_CurOkDelegate != null)
            {
                m_CurOkDelegate();
            }
            this.m_IsShowing = false;
            GotoNext();
        }
    }

    private void OnClickRandomBtn(GameObject obj)
    {
        switch (m_BoxInfoList[0].randomNameType)
        {
            case CreateNameType.Player:
                Dictionary<int, FirstNameCfg> uniqueDic = Singleton<CfgMgr>.Instance.GetUniqueDic<FirstNameCfg>(CfgType.FirstName);
                // Random.Range with int arguments excludes the upper bound, so keys run from 1 to
                // Count, e.g. 1 to 50 for 50 entries. A key missing from the table logs an error
                // and leaves the input unchanged.
                int key = UnityEngine.Random.Range(1, uniqueDic.Count + 1);
                string str = string.Empty;
                if (uniqueDic.ContainsKey(key))
                {
                    str = uniqueDic[key].FirstName;
                    uniqueDic = null;
                }
                else
                {
                    DebugHandler.LogError("错误:FirstNameCfg中无ID为" + key + "这项");
                    uniqueDic = null;
                    return;
                }
                // With m_SecondNameAmount at 1, a player name is one first name followed by one
                // second name.
                for (int i = 0; i < this.m_SecondNameAmount; i++)
                {
                    str = str + this.RandomSecondName();
                }
                this.m_InputField.text = str;
                break;

            case CreateNameType.Ship:
                this.m_InputField.text = RandomShipName();
                break;

            default:
                break;
        }
    }

    private string RandomSecondName()
    {
        Dictionary<int, SecondNameCfg> uniqueDic = Singleton<CfgMgr>.Instance.GetUniqueDic<SecondNameCfg>(CfgType.SecondName);
        int key = UnityEngine.Random.Range(1, uniqueDic.Count + 1);
        string str = string.Empty;
        if (uniqueDic.ContainsKey(key))
        {
            str = uniqueDic[key].SecondName;
            uniqueDic = null;
            return str;
        }
        // A missing key yields an empty string, so the name is then built from the first name
        // alone.
        DebugHandler.LogError("错误:SecondNameCfg中无ID为" + key + "这项");
        uniqueDic = null;
        return string.Empty;
    }

    public static string RandomShipName()
    {
        // The ship-name table is fetched on the first call and cached in a static field for later
        // calls.
        if (WarsDefaultNameDic == null)
        {
            WarsDefaultNameDic = Singleton<CfgMgr>.Instance.GetUniqueDic<RandomShipNameCfg>(CfgType.RandomShipName);
        }
        int num = UnityEngine.Random.Range(1, WarsDefaultNameDic.Count + 1);
        string str = WarsDefaultNameDic[num].Name;
        return str;
    }

    public void RegistValidateInputCallback(InputField.OnValidateInput func)
    {
        // Forces contentType to Custom and replaces the validator; passing null removes any
        // validator left by the previous box.
        this.m_InputField.contentType = InputField.ContentType.Custom;
        this.m_InputField.onValidateInput = func;
    }

    public void ShowExitPanel()
    {
        this.m_ExitGameObj.SetActive(true);
    }

    /// <summary>
    /// Drops the visible box, every queued entry and every timer, so no earlier dialog reappears
    /// after the connection is lost.
    /// </summary>
    private void _onServerLost()
    {
        ins.ResetState();
        m_BoxInfoList.Clear();
        m_BoxInfoTimerDic.Clear();
    }

    private void Update()
    {
        if (m_BoxInfoTimerDic.Count > 0)
        {
            // Iterates over a copy of the keys because GotoNext removes entries from the
            // dictionary inside the loop.
            var keys = new List<MessageBoxType>(m_BoxInfoTimerDic.Keys);
            foreach (var boxType in keys)
            {
                m_BoxInfoTimerDic[boxType] -= Time.deltaTime;
                // At about 60 frames per second, a 10-second timer expires after roughly 600
                // frames; the small threshold also catches values that float rounding leaves just
                // above zero.
                if (m_BoxInfoTimerDic[boxType] <= 0.0001f)
                {
                    GotoNext(boxType);
                    // The timeout notice has type None and the default ok button, so it waits for
                    // a click and never gets a timer of its own.
                    Show(new MessageBoxInfo {
                        contentStrId = _timeOutMsg
                    });
                }
            }
        }
    }

    private void OnInputValueChanged(string a)
    {
        this.ValueChangeCheck();
    }

    private void ValueChangeCheck()
    {
        if (m_CurValueChangedDelegate != null)
        {
            m_CurValueChangedDelegate();
        }
    }

    public static MessageBox ins = null;

    /// <summary>
    /// Seconds a button-less typed box stays up before Update closes it.
    /// </summary>
    private const float _maxShowTime = 10f;

    private const int _timeOutMsg = 0x878;

    private static List<MessageBoxInfo> m_BoxInfoList = new List<MessageBoxInfo>();
    private static Dictionary<MessageBoxType, float> m_BoxInfoTimerDic = new Dictionary<MessageBoxType, float>();

    public GameObject m_RootObj;
    public RectTransform m_ContentTrans;
    public Text m_ContentText;
    public RectTransform m_OkBtn;
    public Text m_OkText;
    public RectTransform m_CancelBtn;
    public Text m_CancelText;
    public RectTransform m_InputFieldTrans;
    public InputField m_InputField;
    public Text m_InputTips;
    public GameObject m_RandomObj;

    public GameObject m_RandomBtn;
    public GameObject m_WarningIcon;
    private static VoidDelegate m_CurOkDelegate;
    private static VoidDelegate m_CurCancelDelegate;
    private static InputValueChanged m_CurValueChangedDelegate;

    public Text m_TitleText;
    public Transform m_ScaleTrans;

    /// <summary>
    /// True while a box is drawn; Show and ShowUnlimit check it together with the root's active
    /// state before drawing.
    /// </summary>
    public bool m_IsShowing;


    /// <summary>
    /// Holds the type name of the box currently drawn; ResetState does not clear it.
    /// </summary>
    public string m_MessageTypeString = string.Empty;
    private static Dictionary<int, RandomShipNameCfg> WarsDefaultNameDic = null;
    public GameObject m_ExitGameObj;
    public GameObject m_ConfirmExitBtn;
    public GameObject m_CancelExitBtn;
    private int m_SecondNameAmount = 1;

    public delegate void InputValueChanged();
}
