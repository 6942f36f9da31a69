using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One reward slot of an activity row or of the sign-in detail popup: the icon of the reward's
/// kind (the currency icons of ActivityPanel, an item's own icon) and its amount.
/// </summary>
public class ActivityRewardUI : MonoBehaviour
{
    public RawImage Icon;
    public Text Count;

    /// <summary>
    /// Shows the slot and fills it from info.
    /// </summary>
    public void SetRewardUI(RewardUIInfo info)
    {
        this.gameObject.SetActive(true);

        switch (info.rewardType)
        {
            case RewardType.Gold:
                Icon.texture = ActivityPanel._ins.Gold;
                break;
            case RewardType.Silver:
                Icon.texture = ActivityPanel._ins.Silver;
                break;
            case RewardType.Medal:
                Icon.texture = ActivityPanel._ins.Medal;
                break;
            case RewardType.Oil:
                Icon.texture = ActivityPanel._ins.Oil;
                break;
            case RewardType.Item:
                Icon.texture = GamePlayUtility.LoadIcon(GamePlayUtility.LoadIconType.Item, info.reward.RewardIcon) as Texture;
                break;
        }

        Count.text = info.rewardNum.ToString();
    }
}
