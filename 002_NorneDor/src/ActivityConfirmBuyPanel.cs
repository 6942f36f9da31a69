using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Confirmation of a paid activity offer (ActivityPanel.activityConfirmBuyPanel): shows the offer
/// and its gold price, the first number of the reward's RewardID; confirming claims the reward
/// from the server, which takes the price.
/// </summary>
public class ActivityConfirmBuyPanel : MonoBehaviour
{
    public Text Title;
    public Text Content;
    public Text Price;
    public GameObject ConfirmBtn;
    public GameObject CancelBtn;

    private Activity activity;
    private ActivityReward activityReward;

    void Awake()
    {
        UGUIListener.Get(ConfirmBtn).onClick = OnConfirmClick;
        UGUIListener.Get(CancelBtn).onClick = OnCancelClick;
    }

    void OnDestroy()
    {
        UGUIListener.Get(ConfirmBtn).onClick = null;
        UGUIListener.Get(CancelBtn).onClick = null;
    }

    public void ShowActConfirmBuyPanel(ref Activity curActivity, ref ActivityReward curActReward)
    {
        activity = curActivity;
        activityReward = curActReward;

        List<int> NumList = ActivityReward.ParseRewardID(activityReward.RewardID, RewardIDType.IntType);
        Title.text = activity.ActivityName;
        Content.text = activityReward.RewardTip;
        Price.text = NumList[0].ToString();

        this.gameObject.SetActive(true);
    }

    void OnConfirmClick(GameObject obj)
    {
        //请求领取（购买）奖励
        Singleton<ServerEventMgr>.Instance.RequestGetActAward(activity.ActivityID, activityReward.Counter.ToString(), activity.ActivityType);
        Wars_Values.p_data.curActivityItemChoiced_RewardID = activityReward.RewardID;
        this.gameObject.SetActive(false);
    }

    void OnCancelClick(GameObject obj)
    {
        this.gameObject.SetActive(false);
    }
}
