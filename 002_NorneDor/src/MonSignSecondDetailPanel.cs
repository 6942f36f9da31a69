/*
 * Popup listing the rewards of a multi-reward sign-in cell. The close and OK buttons both just
 * deactivate it; their handlers are set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonSignSecondDetailPanel : MonoBehaviour
{
    public GameObject CloseBtn;

    public GameObject OKBtn;

    /// <summary>
    /// Slot lists for layouts of two, three and four rewards. Each list must hold at least as many
    /// entries as its layout size.
    /// </summary>
    public List<ActivityRewardUI> rewardUIObjList2 = new List<ActivityRewardUI>();
    public List<ActivityRewardUI> rewardUIObjList3 = new List<ActivityRewardUI>();
    public List<ActivityRewardUI> rewardUIObjList4 = new List<ActivityRewardUI>();


    void Awake()
    {
        UGUIListener.Get(CloseBtn).onClick = OnClosePanelClickEvent;
        UGUIListener.Get(OKBtn).onClick = OnClosePanelClickEvent;
    }

    void OnDestroy()
    {
        UGUIListener.Get(CloseBtn).onClick = null;
        UGUIListener.Get(OKBtn).onClick = null;
    }

    void OnClosePanelClickEvent(GameObject obj)
    {
        this.gameObject.SetActive(false);
    }

    public void ShowItemsDetailSecondPanel(List<RewardUIInfo> rewardItemInfoList)
    {
        this.gameObject.SetActive(true);

        // Every slot is hidden first, so slots filled for an earlier, larger list do not stay
        // visible.
        DisableAllRewardObjs();
        switch (rewardItemInfoList.Count)
        {
            // One reward, or more than four, fills no slot and leaves the panel showing with every
            // slot hidden. Three rewards fill rewardUIObjList3[0] to [2].
            case 1:
                break;
            case 2:
                for (int i = 0; i < rewardItemInfoList.Count; i++)
                {
                    rewardUIObjList2[i].SetRewardUI(rewardItemInfoList[i]);
                }
                break;
            case 3:
                for (int i = 0; i < rewardItemInfoList.Count; i++)
                {
                    rewardUIObjList3[i].SetRewardUI(rewardItemInfoList[i]);
                }
                break;
            case 4:
                for (int i = 0; i < rewardItemInfoList.Count; i++)
                {
                    rewardUIObjList4[i].SetRewardUI(rewardItemInfoList[i]);
                }
                break;
        }
    }

    void DisableAllRewardObjs()
    {
        for (int i = 0; i < rewardUIObjList2.Count; i++)
        {
            rewardUIObjList2[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < rewardUIObjList3.Count; i++)
        {
            rewardUIObjList3[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < rewardUIObjList4.Count; i++)
        {
            rewardUIObjList4[i].gameObject.SetActive(false);
        }
    }
}
