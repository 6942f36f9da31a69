/*
 * Builds the battle statistics list for the current battle each time the panel is shown, and hides
 * the panel when the background behind it is clicked. On each show it splits the battle's player
 * list into the local player's team and everyone else and sorts both by seat. It then rebuilds the
 * grid rows and fills each row's left half from the own team and its right half from the rivals.
 * Win condition texts are filled only on the first show, from the mission config or the multi-PvP
 * config depending on battle type.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class BattleStatisticsPanel : BaseUIClass 
{
    public Transform m_GridTrans;
    public GameObject m_ItemPrefab;
    public GameObject m_OtherClickBK;
    public Text[] m_ConditionTextList;

    /// <summary>
    /// Set on the first fill, so win condition texts are written once per panel instance.
    /// </summary>
    private bool m_IsShowedWinCondition = false;

    void Awake()
    {
        AddDelegate();
    }
    void AddDelegate()
    {
        UGUIListener.Get(m_OtherClickBK).onClick = OnClickOtherBK;
    }
    void RemoveDelegate()
    {
        UGUIListener.Get(m_OtherClickBK).onClick = null;
    }
    void OnDestroy()
    {
        RemoveDelegate();
    }

    /// <summary>
    /// Showing always rebuilds the list, so reopening the panel reflects the latest battle data;
    /// hiding only deactivates it.
    /// </summary>
    public override void SetVisible(bool isVisible)
    {
        if (isVisible)
        {
            gameObject.SetActive(true);
            Init();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    void OnClickOtherBK(GameObject obj)
    {
        SetVisible(false);
    }
    void Init()
    {
        InitShow();
    }

    void InitShow()
    {
        // The local player's own entry supplies the team id, so the start info for the current
        // battle ID must already be stored and must include the local player.
        int ownTeamId = ReceiveDataHandler.battleStartInfoDic[ReceiveDataHandler.currentBattleID].psInfoList.Find(t => t.playerID == Wars_Values.p_data.id).team;
        List<MsgClass.Ans_PlayerBattleInfo> ownTeamInfoList = ReceiveDataHandler.battleStartInfoDic[ReceiveDataHandler.currentBattleID].psInfoList.FindAll(t => t.team == ownTeamId);
        ownTeamInfoList.Sort((x, y) => x.seatID.CompareTo(y.seatID));
        List<MsgClass.Ans_PlayerBattleInfo> rivalTeamInfoList = ReceiveDataHandler.battleStartInfoDic[ReceiveDataHandler.currentBattleID].psInfoList.FindAll(t => t.team != ownTeamId);
        rivalTeamInfoList.Sort((x, y) => x.seatID.CompareTo(y.seatID));
        // Old rows are destroyed at once, walking from the last child down, so the child indices
        // stay valid while removing.
        for (int i = m_GridTrans.childCount - 1; i >= 0; i--)
        {
            GameObject.DestroyImmediate(m_GridTrans.GetChild(i).gameObject);
        }
        int ownTeamCount = ownTeamInfoList.Count;
        int rivalTeamCount = rivalTeamInfoList.Count;
        // One row per index of the larger team. For example, 3 own players and 5 rivals give 5
        // rows, and the left halves of rows 3 and 4 are left as the prefab has them.
        int maxCount = ownTeamCount > rivalTeamCount ? ownTeamCount : rivalTeamCount;
        List<GameObject> itemList = new List<GameObject>();
        for (int i = 0; i < maxCount; i++)
        {
            GameObject itemObj = GameObject.Instantiate(m_ItemPrefab);
            itemObj.transform.SetParent(m_GridTrans);
            Singleton<CommonFunc>.Instance.NormalizeTrans(itemObj.GetComponent<RectTransform>());
            itemList.Add(itemObj);
        }
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i < ownTeamInfoList.Count)
            {
                itemList[i].SetActive(true);
                // The row index also sets the parity for the dark backing in
                // BattleStatisticsItem.Show.
                itemList[i].GetComponent<BattleStatisticsItem>().Show(ownTeamInfoList[i], true, i);
            }
        }
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i < rivalTeamInfoList.Count)
            {
                itemList[i].SetActive(true);
                itemList[i].GetComponent<BattleStatisticsItem>().Show(rivalTeamInfoList[i], false, i);
            }
        }
        //释放空间
        ownTeamInfoList = null;
        rivalTeamInfoList = null;
        if (!m_IsShowedWinCondition)
        {
            m_IsShowedWinCondition = true;
            //勝利条件显示
            if (Wars_Values.CombatData.battleType == 1)
            {
                List<int> winConIDList = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsMissionCfg>(NorneDor.CfgType.WarsMission, Wars_Values.CombatData.MissionID).WinConIDList;
                for (int i = 0; i < winConIDList.Count; i++)
                {
                    // m_ConditionTextList needs at least as many entries as there are condition
                    // IDs; each text is numbered from 1, giving "1." followed by the condition
                    // string.
                    m_ConditionTextList[i].gameObject.SetActive(true);
                    NorneDor.WarsWinConditionCfg winConCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsWinConditionCfg>(NorneDor.CfgType.WarsWinCondition, winConIDList[i]);
                    m_ConditionTextList[i].text = (i + 1).ToString() + "." + Singleton<CommonFunc>.Instance.GetWinConditionStr(winConCfg);
                }
            }
            else
            {
                int battleSceneID = Wars_Values.CombatData.BattleSceneID;
                List<int> twoPvpWinConditionList = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsMultiPvpCfg>(NorneDor.CfgType.WarsMultiPvp, battleSceneID).WinCondition;
                for (int i = 0; i < twoPvpWinConditionList.Count; i++)
                {
                    m_ConditionTextList[i].gameObject.SetActive(true);
                    NorneDor.WarsWinConditionCfg winConCfg = Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsWinConditionCfg>(NorneDor.CfgType.WarsWinCondition, twoPvpWinConditionList[i]);
                    m_ConditionTextList[i].text = (i + 1).ToString() + "." + Singleton<CommonFunc>.Instance.GetWinConditionStr(winConCfg);
                }
            }
        }
    }
}
