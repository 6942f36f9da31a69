/*
 * Detail view of one opened mail, with Delete and Draw buttons. SetMailInfo fills the view and
 * stores the mail's ID, type and info. Each button checks the mail state, shows a waiting box and
 * sends a request. Answers arrive through EventClass listeners registered in Awake and are matched
 * against the stored mail ID before the view changes. An answer for another mail therefore only
 * moves the waiting box on. The listeners stay registered from Awake until OnDestroy, including
 * while the panel is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailPanel : BaseUIClass
{
    public Text LetterTitle;
    public Text Sender;
    public Text SendDate;
    public Text Content;

    public Text AttachmentText;
    public Text DrawedText;
    public Text DeleteBtnText;
    public Text DrawBtnText;

    public AttachmentIcon[] Attachment;

    public GameObject DeleteBtn;
    public GameObject DrawBtn;
    public GameObject DrawedIcon;

    /// <summary>
    /// A value of 0 means no mail. Init sets it.
    /// </summary>
    private int _mailID;
    private MailBoxPanel.MailType _mailType;

    /// <summary>
    /// Init does not clear this, so it keeps the last valid mail shown.
    /// </summary>
    private MsgClass.MailInfo _mailInfo;

    #region layout
    public const int SystemNameMsg = 2112;
    public const int FromMsg = 2113;
    public const int DelWarningMsg = 2120;
    public const int InventoryFullMsg = 2121;
    public const int AttachmentMsg = 2122;
    public const int DrawedMsg = 2123;
    public const int DrawBtnMsg = 2124;
    public const int DeleteBtnMsg = 2125;
    public const int IsDrawedMsg = 2129;
    #endregion

    #region interface
    /// <summary>
    /// Clears the ID, the type and every attachment icon. It runs on hide and at the start of each
    /// SetMailInfo, so icons from an earlier mail do not remain.
    /// </summary>
    public void Init()
    {
        _mailID = 0;
        _mailType = MailBoxPanel.MailType.All;

        for (int i = 0; i < Attachment.Length; i++)
        {
            Attachment[i].Init();
        }
    }

    /// <summary>
    /// Unlike the list slot, this runs Init on hide, not on show.
    /// </summary>
    public override void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        if (isVisible == false)
        {
            Init();
        }
    }

    public void SetMailInfo(MsgClass.MailInfo info)
    {
        Init();

        if (info == null || info.mailID <= 0)
        {
            Init();
            return;
        }

        _mailID = info.mailID;
        _mailType = (MailBoxPanel.MailType)info.typeID;
        _mailInfo = info;

        string tmp_Str;

        // System mail stores config IDs in its title and content. A failed parse gives id 0, and
        // with no matching WarsMail config the raw text is shown.
        if (info.typeID == (int)MailBoxPanel.MailType.System)
        {
            int id = -1;
            int.TryParse(info.title, out id);

            NorneDor.WarsMailCfg cfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsMailCfg>(NorneDor.CfgType.WarsMail, id);
            if (cfg != null)
            {
                LetterTitle.text = cfg.Title;
            }
            else
            {
                LetterTitle.text = info.title;
            }
        }
        else
        {
            LetterTitle.text = info.title;
        }

        Wars_Values.stringsDic.TryGetValue(FromMsg, out tmp_Str);
        Sender.text = tmp_Str;

        if (info.typeID == (int)MailBoxPanel.MailType.System)
        {
            Wars_Values.stringsDic.TryGetValue(SystemNameMsg, out tmp_Str);
            Sender.text += tmp_Str;
        }
        else
        {
            Sender.text += info.senderName;
        }

        // GamePlayUtility converts createTime, which is then shown as year-month-day
        // hours:minutes:seconds.
        System.DateTime sendDate = GamePlayUtility.UnixTimeStampToSpecificDateTime(info.createTime);
        SendDate.text = sendDate.ToString("yyyy-MM-dd HH:mm:ss");

        if (info.typeID == (int)MailBoxPanel.MailType.System)
        {
            int id = -1;
            int.TryParse(info.content, out id);

            NorneDor.WarsMailCfg cfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsMailCfg>(NorneDor.CfgType.WarsMail, id);
            if (cfg != null)
            {
                Content.text = cfg.Content;
            }
            else
            {
                Content.text = info.content;
            }
        }
        else
        {
            Content.text = info.content;
        }

        // Only as many awards are shown as there are icons. Extra awards get no icon.
        for (int i = 0; i < Mathf.Min(Attachment.Length, info.mailAwardInfo.Count); i++)
        {
            Attachment[i].SetItemInfo(info.mailAwardInfo[i]);
        }

        // The drawn icon appears when there is nothing to draw or the awards were already claimed.
        if (info.mailAwardInfo.Count <= 0)
        {
            _setDrawed(true);
        }
        else if (info.status == (int)MailBoxPanel.MailStatus.OldAndDrawed)
        {
            _setDrawed(true);
        }
        else
        {
            _setDrawed(false);
        }
    }
    #endregion

    #region private

    /// <summary>
    /// Both handlers act only on answers that include the current _mailID.
    /// </summary>
    private void _addNetworkEvent()
    {
        EventClass.AddListener(SToCEventCode.DelMail_Ans_2018, _receiveDelMail);
        EventClass.AddListener(SToCEventCode.GetMailAward_Ans_2021, _receiveGetMailAward);
    }
    private void _removeNetworkEvent()
    {
        EventClass.RemoveListener(SToCEventCode.DelMail_Ans_2018, _receiveDelMail);
        EventClass.RemoveListener(SToCEventCode.GetMailAward_Ans_2021, _receiveGetMailAward);
    }

    private void _addDelegate()
    {
        UGUIListener.Get(DeleteBtn).onClick = _onDeleteBtnPress;
        UGUIListener.Get(DrawBtn).onClick = _onDrawBtnPress;
    }
    private void _removeDelegate()
    {
        UGUIListener.Get(DeleteBtn).onClick = null;
        UGUIListener.Get(DrawBtn).onClick = null;
    }

    //Send request to delete the mail
    private void _requestDelMail()
    {
        try
        {
            MsgClass.Req_DelMail req = new MsgClass.Req_DelMail();

            MsgClass.SimpleMailInfo reqInfo = new MsgClass.SimpleMailInfo();
            reqInfo.mailID = _mailID;
            reqInfo.typeID = (int)_mailType;
            req.delMails.Add(reqInfo);

            NetManager.Send(req, CToSEventCode.DelMail_Req_2018, null);
        }
        catch (System.Exception error)
        {
            throw error;
        }
    }

    //Send request to get the attachment in this mail
    private void _requestGetMailAward()
    {
        try
        {
            MsgClass.Req_GetMailAward req = new MsgClass.Req_GetMailAward();

            MsgClass.SimpleMailInfo reqInfo = new MsgClass.SimpleMailInfo();
            reqInfo.mailID = _mailID;
            reqInfo.typeID = (int)_mailType;
            req.awardMails.Add(reqInfo);

            NetManager.Send(req, CToSEventCode.GetMailAward_Req_2021, null);
        }
        catch (System.Exception error)
        {
            throw error;
        }
    }
    #endregion

    #region listener
    /// <summary>
    /// Deleting a mail with unclaimed awards first asks for confirmation, with a cancel option and
    /// a warning. Otherwise it goes straight to the request.
    /// </summary>
    private void _onDeleteBtnPress(GameObject obj)
    {
        if (_mailInfo.status != (int)MailBoxPanel.MailStatus.OldAndDrawed &&
            _mailInfo.mailAwardInfo.Count > 0)
        {
            MessageBox.Show(new MessageBoxInfo 
            { 
                contentStrId = DelWarningMsg, 
                isShowCancel = true, 
                isShowWarning = true, 
                okDelegate = _onDeleteConfirm 
            });
        }
        else
        {
            _onDeleteConfirm();
        }
    }
    private void _onDrawBtnPress(GameObject obj)
    {
        if (null == _mailInfo)
        {
            return;
        }

        //Attachment has been drawed
        if (_mailInfo.status == (int)MailBoxPanel.MailStatus.OldAndDrawed)
        {
            // The awards were already claimed, so an error string is shown and nothing is sent.
            MonoSingleton<ErrorMessage>.Instance.SetErrorMsg(IsDrawedMsg);
            return;
        }

        //Count the number of slot will be used
        int usedSlot = 0;
		// Counts the inventory slots the awards need. The two money types are skipped and add
		// nothing.
		int itemSlot = 0;

        for(int i = 0; i < _mailInfo.mailAwardInfo.Count; i++)
        {
            //Check this item whether is a special one
            if (_mailInfo.mailAwardInfo[i].goodsType == (int)NorneDor.GoodsType.NORMAL_MONEY ||
                _mailInfo.mailAwardInfo[i].goodsType == (int)NorneDor.GoodsType.GOLD_MONEY)
            {
                continue;
            }

			// If CountSlot cannot find an award's item data, an error is logged and the claim
			// stops with nothing sent.
			if (NorneDor.ItemInfo.CountSlot(_mailInfo.mailAwardInfo[i].goodsID, _mailInfo.mailAwardInfo[i].goodsNum, out itemSlot))
            {
				usedSlot += itemSlot;
            }
            else
            {
				DebugHandler.LogError("Can't find the attachment item data, ID: " + _mailInfo.mailAwardInfo[i].goodsID);
                return;
            }
        }

        // Example: awards needing 3 slots with 2 empty item slots show the inventory-full box and
        // send nothing. Exactly equal counts pass.
        int emptySlot = Wars_Values.p_data.GetEmptySlotByType(NorneDor.GoodsType.ITEM);

        if (emptySlot < usedSlot)
        {
            MessageBox.Show(new MessageBoxInfo 
            { 
                contentStrId = InventoryFullMsg
            });
            return;
        }

        // The waiting box is shown before sending, and _receiveGetMailAward moves it on.
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.GetMailAwardWaiting);

        _requestGetMailAward();
    }
    private void _onCloseBtnPress(GameObject obj)
    {
        UIManager.ins.GetCompByName<MailBoxPanel>("MailBoxPanel").SetMailVisible(false, -1);
    }
    /// <summary>
    /// Shows the waiting box and sends the delete. It is called directly and also serves as the
    /// okDelegate of the warning box.
    /// </summary>
    private bool _onDeleteConfirm()
    {
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.DelMailWaiting);
        _requestDelMail();

        return true;
    }

    #region Network Event
    private void _receiveDelMail(SessionData sd)
    {
        // Runs before the null check, so the waiting box is moved on even when the answer carries
        // no data.
        MessageBox.GotoNext(MessageBoxType.DelMailWaiting);

        MsgClass.Ans_DelMail ans = sd.getData<MsgClass.Ans_DelMail>();

        if (ans == null)
        {
            Debug.LogWarning("The _receiveDelMail data is null!!");
            return;
        }

        // The view is hidden only when the deleted list includes the mail being shown.
        for (int i = 0; i < ans.delMails.Count; i++)
        {
            if (ans.delMails[i].mailID == _mailID)
            {
                UIManager.ins.GetCompByName<MailBoxPanel>("MailBoxPanel").SetMailVisible(false, -1);
                break;
            }
        }
    }
    private void _receiveGetMailAward(SessionData sd)
    {
        MessageBox.GotoNext(MessageBoxType.GetMailAwardWaiting);

        MsgClass.Ans_GetMailAward ans = sd.getData<MsgClass.Ans_GetMailAward>();

        if (ans == null)
        {
            Debug.LogWarning("The _receiveGetMailAward data is null!!");
            return;
        }
        
        // A matching answer shows the drawn icon.
        for (int i = 0; i < ans.awardMails.Count; i++)
        {
            if (ans.awardMails[i].mailID == _mailID)
            {
                _setDrawed(true);
                break;
            }
        }
    }
    #endregion
    #endregion

    #region function
    private void _setDrawed(bool isDrawed)
    {
        DrawedIcon.SetActive(isDrawed);
    }
    #endregion

    #region MonoBehavior
    /// <summary>
    /// The static labels are filled once. The button and network handlers are bound here and
    /// removed in OnDestroy.
    /// </summary>
    private void Awake()
    {
        string tmp_Str;

        Wars_Values.stringsDic.TryGetValue(AttachmentMsg, out tmp_Str);
        AttachmentText.text = tmp_Str;
        Wars_Values.stringsDic.TryGetValue(DrawedMsg, out tmp_Str);
        DrawedText.text = tmp_Str;
        Wars_Values.stringsDic.TryGetValue(DeleteBtnMsg, out tmp_Str);
        DeleteBtnText.text = tmp_Str;
        Wars_Values.stringsDic.TryGetValue(DrawBtnMsg, out tmp_Str);
        DrawBtnText.text = tmp_Str;

        _addDelegate();
        _addNetworkEvent();
    }
    private void OnDestroy()
    {
        _removeNetworkEvent();
        _removeDelegate();
    }
    #endregion
}
