/*
 * One row of the mail list. SetSlotInfo copies a MailInfo into the row: title, sender, days until
 * expiry, system tag, unread and attachment marks, and selection. Clicking the row opens the mail
 * in MailBoxPanel. If the mail is not yet in OldAndDrawed state and has no attachment, the click
 * also marks it read locally, tells the server, lowers the unread count, and has the list
 * re-sorted and redrawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailBoxSlot : BaseUIClass
{
    public Text LetterTitle;
    public Text Sender;
    public Text OutOfDate;

    public Text SystemTagText;
    public Button SlotButton;

    public GameObject SelectBG;
    public GameObject SystemTag;
    public GameObject StatusMark;
    public GameObject AttachedMark;

    public Text ReadStateTex;

    public Color UnSelectedTextColor;
    public Color SelectedTextColor;

    /// <summary>
    /// A value of -1 means the slot holds no mail. Init and Reset set it.
    /// </summary>
    private int                 _mailID;    
    /// <summary>
    /// Kept by reference, and the click handler changes its status in place.
    /// </summary>
    private MsgClass.MailInfo   _allInfo;

    #region layout
	public const int SystemNameMsg = 2112;
    public const int FromMsg = 2113;
    public const int LeftMsg = 2114;
    public const int DayMsg = 2115;
    public const int LessThanMsg = 2220;
	#endregion

    public MailBoxSlot() { }

	#region interface
    /// <summary>
    /// Runs on every SetVisible(true). It clears the selection and the mail ID and restores the
    /// expiry text colour.
    /// </summary>
    public void Init()
    {
        SetSelect(false);
        _mailID = -1;
		OutOfDate.color = new Color(106/255f, 192/255f, 224/255f, 1);
    }
    public void Reset()
    {
        SetVisible(false);
        SetSelect(false);
        _mailID = -1;
    }
    public override void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);

        if (isVisible == true)
        {
            Init();
        }
    }
    public void SetSlotInfo(MsgClass.MailInfo info, int selectedMailID)
    {
        //Check the info
        if (info == null || info.mailID <= 0)
        {
            // Mail IDs must be positive. Anything else hides the slot and logs an error.
            SetVisible(false);
            DebugHandler.LogError("Error! there have illegal mail!!");
            return;
        }

        _mailID = info.mailID;
        _allInfo = info;

        string tmp_Str;

        //Show the mail data
        if (info.typeID == (int)MailBoxPanel.MailType.System)
        {
            // For system mail, the title field holds a config ID, and a failed parse leaves id at
            // 0. If no WarsMail config matches, the raw title is shown. The system tag is shown
            // either way.
            int id = -1;
            int.TryParse(info.title, out id);

            NorneDor.WarsMailCfg cfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsMailCfg>(NorneDor.CfgType.WarsMail, id);
            if (cfg != null)
            {
                LetterTitle.text = cfg.Title;
                SystemTag.SetActive(true);
            }
            else
            {
                LetterTitle.text = info.title;
                SystemTag.SetActive(true);
            }
        }
        else
        {
            LetterTitle.text = info.title;
            SystemTag.SetActive(false);
        }

        // The sender line reads as the From string followed by the system name or the sender's
        // name.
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


        //Check the expired time and update
        double serverTime = MonoSingleton<TimeSystem>.Instance.GetServerTime();
        // The remaining time in seconds is divided by one day and truncated, so 216000 s (2.5
        // days) shows 2 days. Anything under one day, including an expired mail, shows the
        // less-than string with 1 day.
        double timeLeft = info.expireTime - serverTime;
        int day = (int)(timeLeft / (3600 * 24));

        if (day > 0)
        {
            Wars_Values.stringsDic.TryGetValue(LeftMsg, out tmp_Str);
            OutOfDate.text = tmp_Str;
            OutOfDate.text += day.ToString();
            Wars_Values.stringsDic.TryGetValue(DayMsg, out tmp_Str);
            OutOfDate.text += tmp_Str;
        }
        else
        {
            Wars_Values.stringsDic.TryGetValue(LessThanMsg, out tmp_Str);
            OutOfDate.text = tmp_Str;
            OutOfDate.text += "1";
            Wars_Values.stringsDic.TryGetValue(DayMsg, out tmp_Str);
            OutOfDate.text += tmp_Str;
        }

        _updateBGPic();

        // Selection is only switched on here. Clearing it is left to Init, Reset or SetSelect.
        if (selectedMailID >= 0 && info.mailID == selectedMailID)
        {
            SetSelect(true);
        }
    }
    public int GetMailID()
    {
        return _mailID;
    }
    /// <summary>
    /// SelectBG is optional, but the title and sender colours always change.
    /// </summary>
    public void SetSelect(bool show)
    {
        if (SelectBG != null)
        {
            SelectBG.SetActive(show);
        }

        if (show == true)
        {
            LetterTitle.color = SelectedTextColor;
            Sender.color = SelectedTextColor;
        }
        else
        {
            LetterTitle.color = UnSelectedTextColor;
            Sender.color = UnSelectedTextColor;
        }
    }
	#endregion

	#region private
    private void _addDelegate()
    {
        UGUIListener.Get(gameObject).onClick = _onClickMail;
    }
    private void _removeDelegate()
    {
        UGUIListener.Get(gameObject).onClick = null;
    }

    //Send Req to let this mail "that has read" msg
    private void _requestReadMails()
    {
        try
        {
            // Sends a single entry with this slot's mail ID and type, with no answer handler
            // attached.
            MsgClass.Req_ReadMails req = new MsgClass.Req_ReadMails();

            MsgClass.SimpleMailInfo reqInfo = new MsgClass.SimpleMailInfo();
            reqInfo.mailID = _allInfo.mailID;
            reqInfo.typeID = _allInfo.typeID;
            req.readMails.Add(reqInfo);

            NetManager.Send(req, CToSEventCode.ReadMails_2019, null);
        }
        catch (System.Exception error)
        {
            throw error;
        }
    }
	#endregion

	#region listener
    /// <summary>
    /// The mail panel is opened with this slot's mail ID before its content is filled in.
    /// </summary>
    private void _onClickMail(GameObject obj)
    {
        //Link to the MailPanel
        UIManager.ins.GetCompByName<MailBoxPanel>("MailBoxPanel").SetMailVisible(true, _mailID);
        UIManager.ins.GetCompByName<MailBoxPanel>("MailBoxPanel").SetMailInfo(_allInfo);

        //When open the mail, if it is not opened and has no attachment, set it opened and send it to the server to record here
        if (_allInfo.status != (int)MailBoxPanel.MailStatus.OldAndDrawed && _allInfo.mailAwardInfo.Count <= 0)
        {
            // The status is set before the request, so the re-sorted list already treats this mail
            // as read.
            _allInfo.status = (int)MailBoxPanel.MailStatus.OldAndDrawed;
            // The request is sent before the list re-sorts, which may put another mail in this
            // slot; the list re-sorts at once without waiting for an answer.
            _requestReadMails();
            // Lowered once per mail, because the status check above keeps a second click from
            // reaching here.
            Wars_Values.p_data.UnreadMailCount--;
			Wars_Values.p_data.SetAndSortDisplayMail();

            UIManager.ins.GetCompByName<MailBoxPanel>("MailBoxPanel").UpdateUI();
        }
    }

    #region Network Event
    #endregion
	#endregion

	#region function
    /// <summary>
    /// An unread mail shows StatusMark, plus AttachedMark when it carries awards. A read-and-drawn
    /// mail shows neither.
    /// </summary>
    private void _updateBGPic()
    {
        if (_allInfo.status == (int)MailBoxPanel.MailStatus.OldAndDrawed)
        {
            StatusMark.SetActive(false);
            AttachedMark.SetActive(false);
        }
        else
        {
            StatusMark.SetActive(true);

            if (_allInfo.mailAwardInfo.Count > 0)
            {
                AttachedMark.SetActive(true);
            }
            else
            {
                AttachedMark.SetActive(false);
            }
        }
    }
	#endregion
	
	#region MonoBehaviour
    /// <summary>
    /// The system tag label is filled once. The click handler is bound to the whole slot and
    /// unbound in OnDestroy.
    /// </summary>
    private void Awake()
    {
        string tmp_Str;
        Wars_Values.stringsDic.TryGetValue(MailBoxSlot.SystemNameMsg, out tmp_Str);
        SystemTagText.text = tmp_Str;
        _addDelegate();
    }
    private void OnDestroy()
    {
        _removeDelegate();
    }
	#endregion
}
