using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The activity window of the right bar: the monthly sign-in grid of the player's sign-in activity
/// (PlayerData.curMonSignActID) and one offer row (OtherRewardItem) for each reward of the other
/// activities in PlayerData.m_ActivityInfoList. It also holds what its rows share: the confirm
/// dialog of paid offers and the currency and bundle icons. Each row is a copy of the resource
/// prefab Prefabs/Activity/OtherRewardItem.
/// </summary>
public class ActivityPanel : BaseUIClass
{
    public static ActivityPanel _ins;

    public MonthSignCtrl monthSignCtrl;
    public ActivityConfirmBuyPanel activityConfirmBuyPanel;

    //奖励图标
    public Texture Gold;
    public Texture Silver;
    public Texture Oil;
    public Texture Medal;
    /// <summary>
    /// Shown for a reward made of several pieces.
    /// </summary>
    public Texture QualityIcon;

    //其他活动奖励的父节点
    public Transform OtherRewardItem_Parent;

    void Awake()
    {
        _ins = this;
        EventClass.AddListener(SToCEventCode.GetActInfo, _receiveActInfo);
    }

    void OnDestroy()
    {
        EventClass.RemoveListener(SToCEventCode.GetActInfo, _receiveActInfo);
        if (_ins == this)
        {
            _ins = null;
        }
    }

    /// <summary>
    /// Showing asks the server for the player's progress in every activity (actID 0); the answer,
    /// kept in PlayerData by ServerEventMgr, shows again.
    /// </summary>
    public override void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
        if (isVisible)
        {
            UIManager.ins.GetCompByName<ReturnPanel>("ReturnPanel").SetOpenTypeAndOpen(ReturnPanel.OpenPanelType.Activity, this);
            InitShow();
            MsgClass.Req_getActInfo req = new MsgClass.Req_getActInfo();
            req.actID = 0;
            NetManager.Send(req, CToSEventCode.GetActInfo);
        }
    }

    void _receiveActInfo(SessionData sd)
    {
        if (gameObject.activeSelf)
        {
            InitShow();
        }
    }

    public Texture GetQualityIcon()
    {
        return QualityIcon;
    }

    /// <summary>
    /// Rebuilds the sign-in grid and the offer rows from the player's activities. Rows destroy
    /// themselves when hidden, so every show builds them again.
    /// </summary>
    void InitShow()
    {
        if (activityConfirmBuyPanel != null)
        {
            activityConfirmBuyPanel.gameObject.SetActive(false);
        }

        List<Activity> activityList = Wars_Values.p_data.m_ActivityInfoList;

        Activity monSignActivity = activityList.Find(t => t.ActivityID == Wars_Values.p_data.curMonSignActID);
        monthSignCtrl.gameObject.SetActive(monSignActivity != null);
        if (monSignActivity != null)
        {
            monthSignCtrl.SetMonthSignActPanel(ref monSignActivity);
        }

        foreach (Transform child in OtherRewardItem_Parent)
        {
            if (child != null)
            {
                GameObject.Destroy(child.gameObject);
            }
        }

        GameObject otherRewardItemPrefab = Resources.Load("Prefabs/Activity/OtherRewardItem") as GameObject;
        for (int i = 0; i < activityList.Count; i++)
        {
            Activity activity = activityList[i];
            if (activity == monSignActivity)
            {
                continue;
            }

            for (int index = 0; index < activity.ActivityRewardList.Count; index++)
            {
                GameObject rewardItem = GameObject.Instantiate<GameObject>(otherRewardItemPrefab) as GameObject;
                rewardItem.transform.SetParent(OtherRewardItem_Parent);
                rewardItem.transform.localEulerAngles = Vector3.zero;
                rewardItem.transform.localScale = Vector3.one;
                rewardItem.SetActive(true);

                ActivityReward actReward = activity.ActivityRewardList[index];
                rewardItem.GetComponent<OtherRewardItem>().SetOtherRewardItem(ref activity, ref actReward);
            }
        }
    }
}
