/*
 * Shows one paid reward offer of an activity: its title, tip text, the rewards laid out in a slot
 * list chosen by how many there are, and a pay button labelled with the price. SetOtherRewardItem
 * fills the item and hooks the reward's state-change callback so the buttons refresh. Pressing pay
 * opens the confirm-buy panel, or starts the SDK payment flow when p_moneyG is below the price.
 * The item destroys itself whenever it is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class OtherRewardItem : MonoBehaviour
{
    //背景
    public UnityEngine.UI.Image Act_Bg;
    //活动标题
    public UnityEngine.UI.Text Act_Tip;
    //奖励描述
    public UnityEngine.UI.Text ActReward_Name;
    //按钮
    public UnityEngine.GameObject But_Pay;
    public UnityEngine.GameObject But_IsRewarded;

    //活动类型  Reward左侧是活动类型
    private Activity activity;
    private ActivityReward activityReward;


    /// <summary>
    /// Flattened rewards, rebuilt on every SetOtherRewardItem call in the order gold, silver,
    /// medal, oil, then items.
    /// </summary>
    private List<RewardUIInfo> rewardUIInfoList = new List<RewardUIInfo>();

    /// <summary>
    /// Slot lists for layouts of one to four rewards; SetRewardsUI points rewardUIObjList at one of
    /// them.
    /// </summary>
    public List<ActivityRewardUI> rewardUIObjList1 = new List<ActivityRewardUI>();
    public List<ActivityRewardUI> rewardUIObjList2 = new List<ActivityRewardUI>();
    public List<ActivityRewardUI> rewardUIObjList3 = new List<ActivityRewardUI>();
    public List<ActivityRewardUI> rewardUIObjList4 = new List<ActivityRewardUI>();

    [HideInInspector]
    public List<ActivityRewardUI> rewardUIObjList = new List<ActivityRewardUI>();


    void Awake()
    {
        if (But_Pay != null)
        {
            UGUIListener.Get(But_Pay).onClick = OnPayButClick;
        }
    }
    void OnDestroy()
    {
        if (But_Pay != null)
        {
            UGUIListener.Get(But_Pay).onClick = null;
        }
    }

    void OnPayButClick(GameObject ob)
    {
        // The first number parsed from RewardID is the price. If it is 60 and p_moneyG is 50, the
        // SDK payment starts instead of the confirm panel.
        List<int> NumList = ActivityReward.ParseRewardID(this.activityReward.RewardID, RewardIDType.IntType);
        if (Wars_Values.p_data.p_moneyG >= NumList[0])
        {
            //付费购买
            if(activity != null)
            {
                ActivityPanel._ins.activityConfirmBuyPanel.ShowActConfirmBuyPanel(ref activity, ref activityReward);
            }
        }
        else
        {
            // 跳转充值界面
            SDKHandler.ins.Pay();
        }
    }

    public void SetOtherRewardItem(ref Activity curActivity, ref ActivityReward curActReward)
    {
        activity = curActivity;
        activityReward = curActReward;

        this.Act_Tip.text = curActivity.ActivityName;
        this.ActReward_Name.text = activityReward.RewardTip;

        //初始化零散奖励条件集合
        InitRewardUIInfoList();
        //设置奖励UI
        SetRewardsUI();
        //根据条件，设置按钮状态
        SetButton();

        // Assignment replaces any earlier handler on the reward, so only the item set up last
        // refreshes when that reward's state changes.
        this.activityReward._ChangeRewardStateEvent = ChangeRewardStateEvent;
    }

    void InitRewardUIInfoList()
    {
        rewardUIInfoList.Clear();

        if (this.activityReward.GoldNum != 0)
        {
            RewardUIInfo rewardUiInfo = new RewardUIInfo();
            rewardUiInfo.rewardType = RewardType.Gold;
            rewardUiInfo.rewardNum = this.activityReward.GoldNum;
            rewardUiInfo.reward = null;

            rewardUIInfoList.Add(rewardUiInfo);
        }

        if (this.activityReward.SilverNum != 0)
        {
            RewardUIInfo rewardUiInfo = new RewardUIInfo();
            rewardUiInfo.rewardType = RewardType.Silver;
            rewardUiInfo.rewardNum = this.activityReward.SilverNum;
            rewardUiInfo.reward = null;

            rewardUIInfoList.Add(rewardUiInfo);
        }
        if (this.activityReward.MedalNum != 0)
        {
            RewardUIInfo rewardUiInfo = new RewardUIInfo();
            rewardUiInfo.rewardType = RewardType.Medal;
            rewardUiInfo.rewardNum = this.activityReward.MedalNum;
            rewardUiInfo.reward = null;

            rewardUIInfoList.Add(rewardUiInfo);
        }
        if (this.activityReward.oilNum != 0)
        {
            RewardUIInfo rewardUiInfo = new RewardUIInfo();
            rewardUiInfo.rewardType = RewardType.Oil;
            rewardUiInfo.rewardNum = this.activityReward.oilNum;
            rewardUiInfo.reward = null;

            rewardUIInfoList.Add(rewardUiInfo);
        }
        for (int index = 0; index < this.activityReward.RewardList.Count; index++)
        {
            RewardUIInfo rewardUiInfo = new RewardUIInfo();
            rewardUiInfo.rewardType = RewardType.Item;
            // Item amounts are truncated to int by the cast.
            rewardUiInfo.rewardNum = (int)this.activityReward.RewardList[index].RewardNum;
            rewardUiInfo.reward = this.activityReward.RewardList[index];

            rewardUIInfoList.Add(rewardUiInfo);
        }
    }

    void SetRewardsUI()
    {
        // Counts from 1 to 4 pick the matching slot list; a count of 0 sets up no slot.
        switch (rewardUIInfoList.Count)
        {
            case 1:
                rewardUIObjList = rewardUIObjList1;
                break;
            case 2:
                rewardUIObjList = rewardUIObjList2;
                break;
            case 3:
                rewardUIObjList = rewardUIObjList3;
                break;
            case 4:
                rewardUIObjList = rewardUIObjList4;
                break;
        }

        for (int index = 0; index < rewardUIInfoList.Count; index++)
        {
            // Slot order follows reward order, so slot 0 gets the first entry: gold if present.
            rewardUIObjList[index].SetRewardUI(rewardUIInfoList[index]);
        }
    }

    void SetButton()
    {
        // NotCompleted and NotAwarded show only the pay button, AllowRewared shows both buttons,
        // and IsRewared shows only the rewarded mark. Any other state leaves both buttons as they
        // were.
        switch (this.activityReward.RewardState)
        {
            case RewardState.NotCompleted:
                {
                    But_Pay.SetActive(true);
                    But_IsRewarded.SetActive(false);
                    break;
                }
            case RewardState.NotAwarded:
                {
                    But_Pay.SetActive(true);
                    But_IsRewarded.SetActive(false);
                    break;
                }
            case RewardState.AllowRewared:
                {
                    But_Pay.SetActive(true);
                    But_IsRewarded.SetActive(true);
                    break;
                }
            case RewardState.IsRewared:
                {
                    But_Pay.SetActive(false);
                    But_IsRewarded.SetActive(true);
                    break;
                }
        }

        if (But_Pay.activeSelf)
        {
            // The label is the price placed between string-table entries 5566 and 5567. It goes
            // into the first Text found under the pay button, if there is one.
            List<int> NumList = ActivityReward.ParseRewardID(this.activityReward.RewardID, RewardIDType.IntType);
            string payBtnTip = Wars_Values.stringsDic[5566] + NumList[0].ToString() + Wars_Values.stringsDic[5567];

            UnityEngine.UI.Text Pay_Num = But_Pay.transform.GetComponentInChildren<UnityEngine.UI.Text>();
            if (Pay_Num != null)
            {
                Pay_Num.text = payBtnTip;
            }
        }
    }

    void ChangeRewardStateEvent()
    {
        // Only the buttons are refreshed; the reward slots are not rebuilt.
        SetButton();
    }

    void OnDisable()
    {
        // Disabling the item, including by hiding a parent, destroys it, so it must be created
        // again to be shown.
        GameObject.Destroy(this.gameObject);
    }
}
