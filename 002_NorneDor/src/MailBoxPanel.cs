/*
 * Runs the mailbox screen: a pool of slot widgets filled from Wars_Values.p_data.ShowMailList,
 * plus buttons that delete finished mails and draw all attachments. SetVisible(true) first asks
 * the server for the mail list if it has not yet arrived. The reply handler then sets
 * isGotMailFromServer and calls SetVisible(true) again, which this time shows the body and runs
 * UpdateUI. Delete, draw and new-mail replies each close a waiting box and call UpdateUI, which
 * redraws only while the body is active. The mail data itself lives in p_data, not here.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MailBoxPanel : BaseUIClass
{
    #region enumeration
    /// <summary>
    /// Only All is used here, as the typeID of the list request.
    /// </summary>
    public enum MailType : int
    {
        All = 0,
        System = 1,
        Character = 2,
    };

    /// <summary>
    /// Mails with status OldAndDrawed are the ones counted and sent for deletion by the delete
    /// button.
    /// </summary>
    public enum MailStatus : int
    {
        New = 0,
        Old = 1,
        OldAndDrawed = 2,
    };
    #endregion

    #region Message String ID
    /// <summary>
    /// String ids that are looked up in Wars_Values.stringsDic or passed to ErrorMessage and
    /// MessageBox; their text is not held in this class.
    /// </summary>
    public const int MailTitleMsg = 2111;
    public const int NoMailMsg = 2117;
    public const int DelAllMsg = 2118;
    public const int DrawAllMsg = 2119;
    public const int DelAllWarningMsg = 2120;
    public const int InventoryFullMsg = 2121;
    public const int NoDelMailMsg = 2127;
    public const int NoAttachmentMailMsg = 2128;
    public const int CleanMailMsg = 2221;
    #endregion

    #region UI_MEMBER_VARIABLES
    public Text NoMailText;
    public Text DelText;
    public Text DrawText;
    public GameObject MailPanelBody;
    public GameObject DeleteAllBtn;
    public GameObject DrawAllBtn;
    public GameObject MailBox;
    public GameObject InvisBlockBtn;

    public MailPanel Mail;

    public MailBoxSlot MailProtoType;

    public Scrollbar MailBoxScrollBar;

    public float MoveTime = 0.3f;
    public float MoveOffset = 330;

    public int OnePageItem = 5;
    #endregion

    #region MEMBER_VARIABLES
    /// <summary>
    /// Pool of slot copies built in Awake. Its size caps how many mails UpdateUI can show.
    /// </summary>
    List<MailBoxSlot> _letterList = new List<MailBoxSlot>();

    /// <summary>
    /// -1 means no mail is selected. The value is passed to each slot in UpdateUI and reset when
    /// the panel closes.
    /// </summary>
    int _selectedMailID = -1;
    #endregion

    #region PUBLIC_FUNCTION API
    public void Init()
    {
        InvisBlockBtn.SetActive(false);
        MailBoxScrollBar.value = 1;
    }

    #region MAIN_API
    /// <summary>
    /// When shown, it warns if more than 50 mails are listed, opens ReturnPanel for this panel, and
    /// then either requests the list or draws the view. On the request path MailPanelBody stays
    /// inactive until _receivePlayerMails calls back in here. When hidden, the selection is cleared
    /// and the open mail is hidden too.
    /// </summary>
    public override void SetVisible(bool isVisible)
    {
        if (isVisible)
        {
            // 50 matches the number of slots created in Awake and the limit shown in the title.
            if (Wars_Values.p_data.ShowMailList.Count > 50)
            {
                MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(CleanMailMsg);
            }
            UIManager.ins.GetCompByName<ReturnPanel>("ReturnPanel").SetOpenTypeAndOpen(ReturnPanel.OpenPanelType.Mail, this);
            if (Wars_Values.p_data.isGotMailFromServer == false)
            {
                Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.PlayerMailsWaiting);
                _requestPlayerMails();
            }
            else
            {
                MailPanelBody.SetActive(isVisible);
                this.Init();
                UpdateUI();
            }
        }
        else
        {
            _selectedMailID = -1;
            MailPanelBody.SetActive(isVisible);
            _setMailVisible(false);
        }
    }

    /// <summary>
    /// A negative mailID keeps the current selection and only shows or hides the mail. Otherwise a
    /// slot is marked selected only when its id matches: with slots holding ids 7 and 9, passing 9
    /// selects the second slot and deselects the first.
    /// </summary>
    public void SetMailVisible(bool isVisible, int mailID)
    {
        if (mailID >= 0)
        {
            for (int i = 0; i < _letterList.Count; i++)
            {
                if (_letterList[i].GetMailID() == mailID)
                {
                    _letterList[i].SetSelect(true);
                }
                else
                {
                    _letterList[i].SetSelect(false);
                }
            }
            _selectedMailID = mailID;
        }
        _setMailVisible(isVisible);
    }

    public void SetMailInfo(MsgClass.MailInfo info)
    {
        Mail.SetMailInfo(info);
    }

    /// <summary>
    /// Every slot is reset before the refill. For example, with 3 mails slots 0 to 2 are filled and
    /// made visible, and the other 47 stay reset. The empty-mailbox text and the title count use
    /// MailDic, not ShowMailList, so the two counts can differ.
    /// </summary>
    public void UpdateUI()
    {
        if (!MailPanelBody.activeSelf)
        {
            return;
        }

        for (int i = 0; i < _letterList.Count; ++i)
        {
            _letterList[i].Reset();
        }

        int nMailCount = 0;
        for (int i = 0; i < Wars_Values.p_data.ShowMailList.Count && i < _letterList.Count; i++)
        {
            _letterList[i].SetVisible(true);
            _letterList[i].SetSlotInfo(Wars_Values.p_data.ShowMailList[i], _selectedMailID);
            ++nMailCount;
        }

        if (Wars_Values.p_data.MailDic.Count > 0)
        {
            this.NoMailText.gameObject.SetActive(false);
        }
        else
        {
            this.NoMailText.gameObject.SetActive(true);
        }
        string TitleString;
        Wars_Values.stringsDic.TryGetValue(MailTitleMsg, out TitleString);
        // With 12 mails the title text is followed by "(12/50)". A missing string id leaves
        // TitleString null, which concatenation treats as empty.
        UIManager.ins.GetCompByName<ReturnPanel>("ReturnPanel").SetTitle(TitleString + "(" + Wars_Values.p_data.MailDic.Count.ToString() + "/" + 50 + ")");
    }
    #endregion

    #region NETWORK
    /// <summary>
    /// Each listener added here must be removed with the same method in _removeNetworkEvent, which
    /// OnDestroy calls.
    /// </summary>
    void _addNetworkEvent()
    {
        EventClass.AddListener(SToCEventCode.Ans_PlayerMails, _receivePlayerMails);
        EventClass.AddListener(SToCEventCode.Ans_DelMail, _receiveDelMail);
        EventClass.AddListener(SToCEventCode.Ans_NotifyNewMail, _receiveNotifyNewMail);
        EventClass.AddListener(SToCEventCode.Ans_GetMailAward, _receiveGetMailAward);
    }

    void _removeNetworkEvent()
    {
        EventClass.RemoveListener(SToCEventCode.Ans_PlayerMails, _receivePlayerMails);
        EventClass.RemoveListener(SToCEventCode.Ans_DelMail, _receiveDelMail);
        EventClass.RemoveListener(SToCEventCode.Ans_NotifyNewMail, _receiveNotifyNewMail);
        EventClass.RemoveListener(SToCEventCode.Ans_GetMailAward, _receiveGetMailAward);
    }
    #endregion

    #region DELEGATE
    private void _addDelegate()
    {
        UGUIListener.Get(DeleteAllBtn).onClick = _onDeleteReaded;
        UGUIListener.Get(DrawAllBtn).onClick = _onDrawAll;

        // A recovered signal triggers a new list request while the panel body is open.
        NetManager.AddSignalRecoverCallback(_onSignalRecover);
    }

    private void _removeDelegate()
    {
        UGUIListener.Get(DeleteAllBtn).onClick = null;
        UGUIListener.Get(DrawAllBtn).onClick = null;

        NetManager.RemoveSignalRecoverCallback(_onSignalRecover);
    }
    #endregion

    #region NET_MSG_FUNCTION API
    /// <summary>
    /// Requests every mail type; the reply arrives at _receivePlayerMails.
    /// </summary>
    private void _requestPlayerMails()
    {
        try
        {
            MsgClass.Req_PlayerMails data = new MsgClass.Req_PlayerMails();
            data.typeID = (int)MailType.All;
            NetManager.Send(data, CToSEventCode.Req_PlayerMails);
        }
        catch (System.Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Builds the delete request from the listed mails with status OldAndDrawed, each given by id
    /// and type. The request is sent even when none match, but _onDeleteReaded only calls this
    /// after counting at least one.
    /// </summary>
    private void _requestDelMail()
    {
        try
        {
            MsgClass.Req_DelMail data = new MsgClass.Req_DelMail();
            for (int i = 0; i < Wars_Values.p_data.ShowMailList.Count; ++i)
            {
                if (Wars_Values.p_data.ShowMailList[i].status == (int)MailStatus.OldAndDrawed)
                {
                    MsgClass.SimpleMailInfo mail = new MsgClass.SimpleMailInfo();
                    mail.mailID = Wars_Values.p_data.ShowMailList[i].mailID;
                    mail.typeID = Wars_Values.p_data.ShowMailList[i].typeID;
                    data.delMails.Add(mail);
                }
            }
            NetManager.Send(data, CToSEventCode.Req_DelMail);
        }
        catch (System.Exception ex)
        {
            throw ex;
        }
    }

    /// <summary>
    /// Asks for the attachments of each mail in HighPriorityMailList, not ShowMailList. Which mails
    /// that list holds is decided outside this class.
    /// </summary>
    private void _requestGetMailAward()
    {
        try
        {
            MsgClass.Req_GetMailAward data = new MsgClass.Req_GetMailAward();
            for (int i = 0; i < Wars_Values.p_data.HighPriorityMailList.Count; ++i)
            {
                MsgClass.SimpleMailInfo mail = new MsgClass.SimpleMailInfo();
                mail.mailID = Wars_Values.p_data.HighPriorityMailList[i].mailID;
                mail.typeID = Wars_Values.p_data.HighPriorityMailList[i].typeID;
                data.awardMails.Add(mail);
            }
            NetManager.Send(data, CToSEventCode.Req_GetMailAward);
        }
        catch (System.Exception ex)
        {
            throw ex;
        }
    }

    private void _receivePlayerMails(SessionData sd)
    {
        MessageBox.GotoNext(MessageBoxType.PlayerMailsWaiting);
        MsgClass.Ans_PlayerMails data = sd.getData<MsgClass.Ans_PlayerMails>();

        //如果解析讀取有發生問題，也中斷函式，不讓遊戲卡住
        if (data == null)
        {
            Debug.LogWarning("The _receivePlayerMails data is null!!");
            return;
        }
        // The flag must be set before SetVisible(true), so that the second call takes the draw
        // branch instead of requesting again.
        Wars_Values.p_data.isGotMailFromServer = true;

        SetVisible(true);
    }

    private void _receiveDelMail(SessionData sd)
    {
        MessageBox.GotoNext(MessageBoxType.DelMailWaiting);
        MsgClass.Ans_DelMail data = sd.getData<MsgClass.Ans_DelMail>();

        //如果解析讀取有發生問題，也中斷函式，不讓遊戲卡住
        if (data == null)
        {
            Debug.LogWarning("The _receiveDelMail data is null!!");
            return;
        }

        UpdateUI();
    }

    private void _receiveNotifyNewMail(SessionData sd)
    {
        MessageBox.GotoNext(MessageBoxType.DelMailWaiting);
        MsgClass.Ans_DelMail data = sd.getData<MsgClass.Ans_DelMail>();

        //如果解析讀取有發生問題，也中斷函式，不讓遊戲卡住
        if (data == null)
        {
            Debug.LogWarning("The _receiveNotifyNewMail data is null!!");
            return;
        }

        UpdateUI();
    }

    /// <summary>
    /// Does not read the reply; it only closes the waiting box and redraws.
    /// </summary>
    private void _receiveGetMailAward(SessionData sd)
    {
        MessageBox.GotoNext(MessageBoxType.GetMailAwardWaiting);
        UpdateUI();
    }
    #endregion

    /// <summary>
    /// Counts finished mails first, so a delete with nothing to delete is refused with NoDelMailMsg
    /// instead of being sent.
    /// </summary>
    private void _onDeleteReaded(GameObject obj)
    {
        int nDelCount = 0;
        for (int i = 0; i < Wars_Values.p_data.ShowMailList.Count; ++i)
        {
            if (Wars_Values.p_data.ShowMailList[i].status == (int)MailStatus.OldAndDrawed)
            {
                ++nDelCount;
            }
        }

        if (nDelCount <= 0)
        {
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(NoDelMailMsg);
            return;
        }

        _onDeleteReadedConfirm();
    }

    /// <summary>
    /// 按下提領所有郵件按鈕之後會預先進行一次判斷是否還有空的道具空間。
    /// 如果有則執行 request，否則跳出一個提示視窗告知玩家。
    /// </summary>
    /// <param name="obj"></param>
    private void _onDrawAll(GameObject obj)
    {
        // A count of zero or less shows NoAttachmentMailMsg and sends nothing.
        if (Wars_Values.p_data.UnreadMailCount <= 0)
        {
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(NoAttachmentMailMsg);
            return;
        }

        // A result of 0 means no free item slot. The player is told, and nothing is sent.
        if (Wars_Values.p_data.GetEmptySlotByType(NorneDor.GoodsType.ITEM) <= 0)
        {
            MessageBoxInfo info = new MessageBoxInfo();
            info.contentStrId = InventoryFullMsg;
            MessageBox.Show(info);
        }
        else
        {
            Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.GetMailAwardWaiting);
            _requestGetMailAward();
        }
    }

    private void _onSignalRecover()
    {
        if (MailPanelBody.activeSelf)
        {
            //重新撈取郵件清單
            _requestPlayerMails();
        }
    }

    /// <summary>
    /// Shows the waiting box before sending, so the GotoNext call in _receiveDelMail has a box to
    /// close. Returns true in every case.
    /// </summary>
    private bool _onDeleteReadedConfirm()
    {
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.DelMailWaiting);
        _requestDelMail();

        return true;
    }

    /// <summary>
    /// 顯示某封信件 
    /// </summary>
    /// <param name="isVisible">如果傳入 true 則表示希望秀出該封信件，反之則希望藏起來</param>
    private void _setMailVisible(bool isVisible)
    {
        Mail.SetVisible(isVisible);
    }
    #endregion

    #region UNITY_FUNTION
    /// <summary>
    /// Builds 50 slot copies from the prototype, each inactive and given the prototype's parent and
    /// scale. The prototype itself is initialised but not added to the list. Button texts are then
    /// filled from stringsDic before any handlers are attached.
    /// </summary>
    void Awake()
    {
        MailProtoType.Init();

        //一頁全部印出來的量
        for (int i = 0; i < 50; ++i)
        {
            MailBoxSlot newItem = Object.Instantiate(MailProtoType).GetComponent<MailBoxSlot>();
            newItem.gameObject.SetActive(false);
            newItem.gameObject.transform.SetParent(MailProtoType.transform.parent);
            newItem.gameObject.transform.localScale = MailProtoType.transform.localScale;
            _letterList.Add(newItem);
        }

        string text;
        Wars_Values.stringsDic.TryGetValue(NoMailMsg, out text);
        NoMailText.text = text;

        Wars_Values.stringsDic.TryGetValue(DelAllMsg, out text);
        DelText.text = text;

        Wars_Values.stringsDic.TryGetValue(DrawAllMsg, out text);
        DrawText.text = text;

        _addDelegate();
        _addNetworkEvent();
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        _removeNetworkEvent();
        _removeDelegate();
    }
    #endregion
}
