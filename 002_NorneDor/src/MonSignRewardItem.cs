/*
 * Shows one day cell of a monthly sign-in activity. SetMonSignReward stores the activity and
 * reward, flattens the reward's currencies and items into rewardItemInfoList, and sets the icon,
 * count text and state overlays. It also hooks the reward's state-change callback, so the cell
 * later refreshes itself and the shared sign buttons. A cell with several rewards opens the detail
 * panel on click, while a cell with a single reward shows a tip while long-pressed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class MonSignRewardItem : MonoBehaviour
{
    public UnityEngine.UI.RawImage ItemIcon;
    public GameObject VIP;
    public UnityEngine.GameObject TextBg;
    public UnityEngine.GameObject TextCount;

    public UnityEngine.GameObject RewardedMask;
    public UnityEngine.GameObject AllowRewardImg;

    private Activity activity;
    /// <summary>
    /// The reward this cell shows. Its RewardState drives the overlays, and its RewardID and
    /// Counter are sent when the reward is claimed.
    /// </summary>
    private ActivityReward activityReward;

    //按钮区
    public UnityEngine.GameObject ClickZone;

    /// <summary>
    /// Flattened rewards for this cell, rebuilt on every SetMonSignReward call.
    /// </summary>
    private List<RewardUIInfo> rewardItemInfoList = new List<RewardUIInfo>();

    public void SetMonSignReward(ref Activity curActivity, ref ActivityReward curActReward)
    {
        activity = curActivity;
        activityReward = curActReward;
        // A RewardID of "1" hides the VIP mark; any other value shows it.
        if (activityReward.RewardID.Equals("1"))
        {
            VIP.SetActive(false);
        }
        else
        {
            VIP.SetActive(true);
        }

        //初始化零散奖励条件集合
        InitRewardItemInfoList();
        //显示奖励图标和显示奖励数值
        SetRewardIcon();
        
        //设置奖励的状态
        SetRewardState(ref activityReward);
        
        // Plain assignment replaces whatever handler the reward held before, so only the cell set
        // up last reacts to that reward's state changes.
        activityReward._ChangeRewardStateEvent = ChangeRewardStateEvent;

        // A cell with no rewards gets neither a click handler nor long-press handlers.
        if (rewardItemInfoList.Count > 1)
        {
            UGUIListener.Get(ClickZone).onClick = OnRewardIconClickEvent;
        }
        else if(rewardItemInfoList.Count == 1 && this.gameObject != null)
        {
            UGUIListener.Get(ClickZone).onLongPress = _longPressRewardIcon;
            UGUIListener.Get(ClickZone).onLongPressUp = _longPressUpRewardIcon;
        }
    }

    void OnRewardIconClickEvent(GameObject obj)
    {
        if (ActivityPanel._ins != null)
        {
            // Passes the whole list; the detail panel fills slots only for lists of two to four
            // entries.
            ActivityPanel._ins.monthSignCtrl.secondDetailPanel.ShowItemsDetailSecondPanel(rewardItemInfoList);
        }
    }
    void OnDisable()
    {
        if (this.gameObject != null)
        {
            UGUIListener.Get(this.gameObject).onLongPress = null;
            UGUIListener.Get(this.gameObject).onLongPressUp = null;

            UGUIListener.Get(this.gameObject).onClick = null;
        }
    }
    void OnDestroy()
    {
    }

    void _longPressRewardIcon(GameObject ob)
    {
        // Only an Item entry carries a reward record with a name, description and icon, so a
        // single currency reward shows no tip.
        if (rewardItemInfoList.Count == 1)
        {
            if (rewardItemInfoList[0] == null)
            {
                return;
            }
            else
            {
                if (rewardItemInfoList[0].rewardType == RewardType.Item)
                {
                    RectTransform rectTran = this.ItemIcon.transform as RectTransform;
                    UIManager.ins.GetCompByName<TipPanel>("TipPanel").SetItemInfo(rewardItemInfoList[0].reward.RewardName,
                                                                                                                    rewardItemInfoList[0].reward.RewardDescr, rewardItemInfoList[0].reward.RewardIcon, rectTran);
                }
            }
        }
    }
    void _longPressUpRewardIcon(GameObject ob)
    {
        UIManager.ins.SetUIVisible<TipPanel>("TipPanel", false);
    }

    #region -回调函数
    void ChangeRewardStateEvent()
    {
        // Returns early when either lookup fails, so a late callback does nothing once the UI
        // manager or the activity panel is gone.
        if (UIManager.ins == null)
        {
            return;
        }
        if (UIManager.ins.GetCompByName<ActivityPanel>("ActivityPanel") == null)
        {
            return;
        }

        SetRewardState(ref activityReward);

        // After the overlays update, the shared sign button pair is switched to match this
        // reward's new state.
        UIManager.ins.GetCompByName<ActivityPanel>("ActivityPanel").monthSignCtrl.SetSignBtnState(activityReward);
    }
    #endregion

    void InitRewardItemInfoList()
    {
        // Entries are added in a fixed order: gold, silver, medal, oil, then each item in
        // RewardList. Zero currency amounts are skipped, so 100 gold plus two items gives three
        // entries.
        rewardItemInfoList.Clear();

        if (activityReward.GoldNum != 0)
        {
            RewardUIInfo rewardItemInfo = new RewardUIInfo();
            rewardItemInfo.rewardType = RewardType.Gold;
            rewardItemInfo.rewardNum = activityReward.GoldNum;
            rewardItemInfo.reward = null;

            rewardItemInfoList.Add(rewardItemInfo);
        }
        if (activityReward.SilverNum != 0)
        {
            RewardUIInfo rewardItemInfo = new RewardUIInfo();
            rewardItemInfo.rewardType = RewardType.Silver;
            rewardItemInfo.rewardNum = activityReward.SilverNum;
            rewardItemInfo.reward = null;

            rewardItemInfoList.Add(rewardItemInfo);
        }
        if (activityReward.MedalNum != 0)
        {
            RewardUIInfo rewardItemInfo = new RewardUIInfo();
            rewardItemInfo.rewardType = RewardType.Medal;
            rewardItemInfo.rewardNum = activityReward.MedalNum;
            rewardItemInfo.reward = null;

            rewardItemInfoList.Add(rewardItemInfo);
        }
        if (activityReward.oilNum != 0)
        {
            RewardUIInfo rewardItemInfo = new RewardUIInfo();
            rewardItemInfo.rewardType = RewardType.Oil;
            rewardItemInfo.rewardNum = activityReward.oilNum;
            rewardItemInfo.reward = null;

            rewardItemInfoList.Add(rewardItemInfo);
        }
        for (int index = 0; index < activityReward.RewardList.Count; index++)
        {
            RewardUIInfo rewardItemInfo = new RewardUIInfo();
            rewardItemInfo.rewardType = RewardType.Item;
            // Item amounts are truncated to int by the cast.
            rewardItemInfo.rewardNum = (int)activityReward.RewardList[index].RewardNum;
            rewardItemInfo.reward = activityReward.RewardList[index];

            rewardItemInfoList.Add(rewardItemInfo);
        }
    }

    void SetRewardState(ref ActivityReward curActReward)
    {
        switch (curActReward.RewardState)
        {
            case RewardState.NotCompleted:
                {
                    this.RewardedMask.SetActive(false);
                    this.AllowRewardImg.SetActive(false);
                    break;
                }
            case RewardState.AllowRewared:
                {
                    this.RewardedMask.SetActive(false);
                    this.AllowRewardImg.SetActive(true);

                    // Every claimable cell sets the single SignBtn click handler by assignment, so
                    // the last claimable cell set up decides which reward the button claims.
                    if (ActivityPanel._ins != null)
                    {
                        //注册事件  申请领取
                        UGUIListener.Get(ActivityPanel._ins.monthSignCtrl.SignBtn).onClick = OnRequestRewardEvent;
                    }

                    break;
                }
            case RewardState.IsRewared:
                {
                    this.RewardedMask.SetActive(true);
                    this.AllowRewardImg.SetActive(false);
                    break;
                }
        }
    }
    void OnRequestRewardEvent(GameObject obj)
    {
        // Sends the activity ID, the reward's Counter as text and the activity type, then records
        // this reward's ID as the chosen item.
        if (activity != null)
        {
            //请求领取奖励
            Singleton<ServerEventMgr>.Instance.RequestGetActAward(activity.ActivityID, activityReward.Counter.ToString(), activity.ActivityType);
            Wars_Values.p_data.curActivityItemChoiced_RewardID = activityReward.RewardID;
        }
    }

    void SetRewardIcon()
    {
        // Several rewards show the activity panel's quality icon with a count of "1". A single
        // reward shows its own texture and amount, so one 500-silver entry shows the silver
        // texture and 500. With no rewards, the icon and texts are left as they were.
        if (rewardItemInfoList.Count > 1)
        {
            if (ActivityPanel._ins != null)
            {
                ItemIcon.texture = ActivityPanel._ins.GetQualityIcon();
            }

            this.TextBg.SetActive(true);
            this.TextCount.SetActive(true);
            this.TextCount.GetComponent<Text>().text = "1";
        }
        else if (rewardItemInfoList.Count == 1)
        {
            switch (rewardItemInfoList[0].rewardType)
            {
                case RewardType.Gold:
                    {
                        ItemIcon.texture = ActivityPanel._ins.Gold;
                        break;
                    }
                case RewardType.Silver:
                    {
                        ItemIcon.texture = ActivityPanel._ins.Silver;
                        break;
                    }
                case RewardType.Medal:
                    {
                        ItemIcon.texture = ActivityPanel._ins.Medal;
                        break;
                    }
                case RewardType.Oil:
                    {
                        ItemIcon.texture = ActivityPanel._ins.Oil;
                        break;
                    }
                case RewardType.Item:
                    {
                        ItemIcon.texture = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Item, rewardItemInfoList[0].reward.RewardIcon) as Texture;
                        break;
                    }
            }

            this.TextBg.SetActive(true);
            this.TextCount.SetActive(true);
            this.TextCount.GetComponent<Text>().text = rewardItemInfoList[0].rewardNum.ToString();
        }
    }
}
