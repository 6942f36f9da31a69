/*
 * Shows the matchmaking wait screen: the predicted wait, a per-second count of time already
 * waited, the selected battle name, and a cancel button. The cancel button stays grey during a
 * configured countdown and then can send a forced leave request. Both timers run through
 * InvokeRepeating and are cancelled on hide or destroy, and p_data.IsShowingPvpWaitTime follows
 * the panel's visibility. In a team of more than one member, only the leader gets the cancel
 * button, and a leader change restarts the countdown for the new leader.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDownTimePanel : BaseUIClass
{
    public Text m_PredictTimeText;
    public Text m_HasWaitTimeText;
    public Text m_BattleNameText;
    public Image m_CancelBtnImage;
    public Text m_CancelText;//取消按钮显示的倒计时时间
    public Image m_BtnGrayImage;
    public Image m_BtnNormalImage;

    private int m_HasWaitTime;

    private int m_CancelCountDownTime;//取消按钮倒计时的时间
    private int m_TimeCount;//当前显示倒计时时间

    void Awake()
    {
        AddDelegate();
        // Countdown length in seconds, read once from GlobalSetting entry 2 and converted to an
        // integer.
        m_CancelCountDownTime = System.Convert.ToInt32(Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.GlobalSettingCfg>(NorneDor.CfgType.GlobalSetting, 2).Value);
    }

    void AddDelegate()
    {
        UGUIListener.Get(m_CancelBtnImage.gameObject).onClick = OnClickCancelBtn;
        EventClass.OnChangeTeamLeader = _receiveChangeTeamLeader;
    }
    void RemoveDelegate()
    {
        UGUIListener.Get(m_CancelBtnImage.gameObject).onClick = null;
        EventClass.OnChangeTeamLeader = null;
    }
    void OnDestroy()
    {
        RemoveDelegate();
        CancelInvoke("UpdateShow");
        CancelInvoke("DelayToEnableCancelBtn");
        Wars_Values.p_data.IsShowingPvpWaitTime = false;
    }

    public override void SetVisible(bool isVisible)
    {
        if (isVisible)
        {
            gameObject.SetActive(true);
            InitShow();
            Wars_Values.p_data.IsShowingPvpWaitTime = true;
        }
        else
        {
            gameObject.SetActive(false);
            CancelInvoke("UpdateShow");
            CancelInvoke("DelayToEnableCancelBtn");
            Wars_Values.p_data.IsShowingPvpWaitTime = false;
        }
    }

    void InitShow()
    {
        m_CancelBtnImage.sprite = m_BtnGrayImage.sprite;
        if (Wars_Values.p_data.teamInfo != null && Wars_Values.p_data.teamInfo.members.Count > 1)
        {
            // The member with memberID 0 is taken as the leader, so the members list is expected
            // to contain one.
            bool isTeamLeader = Wars_Values.p_data.teamInfo.members.Find(t => t.memberID == 0).playerID == Wars_Values.p_data.id ? true : false;
            if (isTeamLeader)
            {
                m_TimeCount = m_CancelCountDownTime;
                m_CancelText.text = Wars_Values.stringsDic[102] + "(" + m_TimeCount.ToString() + ")";
                m_CancelBtnImage.gameObject.SetActive(true);
                InvokeRepeating("DelayToEnableCancelBtn", 1, 1);
            }
            else
            {
                m_CancelBtnImage.gameObject.SetActive(false);
            }
        }
        else
        {
            // Players with no team info or no teammates always get the cancel button and the
            // countdown.
            m_TimeCount = m_CancelCountDownTime;
            m_CancelText.text = Wars_Values.stringsDic[102] + "(" + m_TimeCount.ToString() + ")";
            m_CancelBtnImage.gameObject.SetActive(true);
            InvokeRepeating("DelayToEnableCancelBtn", 1, 1);
        }
    }
    void DelayToEnableCancelBtn()
    {
        // Ticks once a second. A countdown of 10 shows (9) after one second, reaches 0 after ten
        // ticks, then drops the number, switches to the normal sprite and stops; a configured 0
        // enables the button on the first tick.
        if (m_TimeCount > 0)
        {
            m_TimeCount--;
            m_CancelText.text = Wars_Values.stringsDic[102] + "(" + m_TimeCount.ToString() + ")";
        }
        if (m_TimeCount == 0)
        {
            m_CancelText.text = Wars_Values.stringsDic[102];
            m_CancelBtnImage.sprite = m_BtnNormalImage.sprite;
            CancelInvoke("DelayToEnableCancelBtn");
        }
    }

    public void Show(int predictWaitTime,int waitPlayersCount)
    {
        // Stops any earlier counter, so repeated Show calls do not stack repeating invokes.
        CancelInvoke("UpdateShow");

        // Formats the prediction as mm:ss, so 125 seconds gives 02:05.
        int predictWaitTimeInMin = (int)predictWaitTime / 60;
        string minStr = predictWaitTimeInMin > 0 ? predictWaitTimeInMin.ToString() + Wars_Values.stringsDic[609] : string.Empty;
        int secondStr = (int)predictWaitTime % 60;
        m_PredictTimeText.text = predictWaitTimeInMin.ToString("D2") + ":" + secondStr.ToString("D2");

        m_HasWaitTime = 0;
        m_HasWaitTimeText.text = "0" + Wars_Values.stringsDic[609] + "0" + Wars_Values.stringsDic[610]; ;

        InvokeRepeating("UpdateShow", 1, 1);

        m_BattleNameText.text = UIManager.ins.GetCompByName<BattleStartPanel>("BattleStartPanel").CurSelectBattleName;
    }
    public void CanelInvokeUpdateShow()
    {
        // Guards calls made after the component is destroyed, when Unity's overloaded equality
        // makes it compare equal to null.
        if (this != null)
        {
            CancelInvoke("UpdateShow");
            CancelInvoke("DelayToEnableCancelBtn");
        }
    }
    void UpdateShow()
    {
        // Counts up from 0 each second and writes minutes and seconds without padding, so 75
        // becomes 1 and 15 with the unit strings after each.
        m_HasWaitTime++;
        int m_HasWaitTimeInMin = (int)m_HasWaitTime / 60;
        int secondStr = m_HasWaitTime % 60;
        m_HasWaitTimeText.text = m_HasWaitTimeInMin.ToString() + Wars_Values.stringsDic[609] + secondStr.ToString() + Wars_Values.stringsDic[610];
    }
    //大厅取消按钮点击事件
    private void OnClickCancelBtn(GameObject obj)
    {
        // The sprite acts as the enabled flag: clicks do nothing until the countdown has switched
        // to the normal sprite.
        if (m_CancelBtnImage.sprite == m_BtnNormalImage.sprite)
        {
            NetManager.Send(new MsgClass.Req_LeaveBattle(){ isForce = 1 }, CToSEventCode.LeaveBattle, null);
            Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.LeaveBattle);
        }
    }

    private void _receiveChangeTeamLeader(int newLeaderPlayerId)
    {
        // Ignored while hidden; only the player who becomes leader restarts the countdown here,
        // and the button is left as it is for everyone else.
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (newLeaderPlayerId == Wars_Values.p_data.id)
        {
            CancelInvoke("DelayToEnableCancelBtn");
            m_CancelBtnImage.gameObject.SetActive(true);
            m_CancelBtnImage.sprite = m_BtnGrayImage.sprite;
            m_TimeCount = m_CancelCountDownTime;
            m_CancelText.text = Wars_Values.stringsDic[102] + "(" + m_TimeCount.ToString() + ")";
            InvokeRepeating("DelayToEnableCancelBtn", 1, 1);
        }
    }
}
