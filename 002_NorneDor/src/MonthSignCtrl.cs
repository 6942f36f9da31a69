/*
 * Builds the monthly sign-in grid. SetMonthSignActPanel clears the old cells, instantiates one
 * MonSignRewardItem prefab per reward under the parent, sets the sign and signed buttons from the
 * reward states, and positions the grid by the number of claimed rewards. Each cell also calls
 * SetSignBtnState when its reward changes state.
 */
using UnityEngine;

public class MonthSignCtrl : MonoBehaviour
{
    public UnityEngine.GameObject SignBtn;
    public UnityEngine.GameObject SignedBtn;

    public UnityEngine.Transform MonSignRewardItem_Parent;

    public MonSignSecondDetailPanel secondDetailPanel;

    public void SetMonthSignActPanel(ref Activity curActivity)
    {
        // Both buttons start hidden, so a list with no claimable or claimed reward shows neither
        // button.
        SignBtn.SetActive(false);
        SignedBtn.SetActive(false);

        if (MonSignRewardItem_Parent.childCount > 0)
        {
            foreach (Transform child in MonSignRewardItem_Parent)
            {
                if (child != null)
                {
                    // Old cells are destroyed at the end of the frame, after the new ones have
                    // been added.
                    GameObject.Destroy(child.gameObject);
                }
            }
        }

        GameObject curMonSignRewardItem = Resources.Load("Prefabs/Activity/MonSignRewardItem") as GameObject;

        int RewardedNum = 0; 
        //设置接口
        for (int index = 0; index < curActivity.ActivityRewardList.Count; index++)
        {
            if (curActivity.ActivityRewardList[index].RewardState == RewardState.IsRewared)
            {
                RewardedNum++;
            }

            // Only claimed and claimable rewards switch the buttons, so the last such reward in
            // the list decides. For example, claimed, claimed, claimable ends with SignBtn
            // showing.
            SetSignBtnState(curActivity.ActivityRewardList[index]);

            GameObject monSingRewardItem;
            monSingRewardItem = GameObject.Instantiate<GameObject>(curMonSignRewardItem) as GameObject;

            monSingRewardItem.transform.SetParent(MonSignRewardItem_Parent);
            monSingRewardItem.transform.localEulerAngles = Vector3.zero;
            monSingRewardItem.transform.localScale = Vector3.one;

            ActivityReward actReward = curActivity.ActivityRewardList[index];

            monSingRewardItem.GetComponent<MonSignRewardItem>().SetMonSignReward(ref curActivity, ref actReward);
        }

        SetContentParentPos(RewardedNum);
    }

    void SetContentParentPos(int rewardedNum)
    {
        // Up to 25 claimed rewards keep the grid at its origin; 26 or more move it to y 321.
        if (rewardedNum <= 25)
        {
            this.MonSignRewardItem_Parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
        }
        else
        {
            this.MonSignRewardItem_Parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 321f);
        }
    }

    public void SetSignBtnState(ActivityReward actReward)
    {
        if(actReward.RewardState == RewardState.IsRewared)
        {
            if(!this.SignedBtn.activeSelf)
            {
                this.SignedBtn.SetActive(true);
                if(this.SignBtn.activeSelf)
                {
                    this.SignBtn.SetActive(false);
                }
            }
        }
        else if (actReward.RewardState == RewardState.AllowRewared)
        {
            if (!this.SignBtn.activeSelf)
            {
                this.SignBtn.SetActive(true);
                if (this.SignedBtn.activeSelf)
                {
                    this.SignedBtn.SetActive(false);
                }
            }
        }
    }
}
