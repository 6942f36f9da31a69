using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle result panel of the menu (UI object "BattleResultPanel"), shown while battle results
/// wait in ReceiveDataHandler.battleResultQueue. Each showing takes the next result and lists
/// every player of that battle, matched by seat with the battle's start data, in rows: the player's
/// team on the left and the other team on the right, each side ordered by battle grade with its
/// best player marked MVP in a PVP battle (the first MVP icon for the winners, the second for the
/// others). The player's own settlement is applied to the player's data
/// (CommonFunc.DealBattleResultSettleInfo) and a new level shows the level-up panel. Closing it
/// shows the main menu, which brings the panel back while results remain.
/// </summary>
public class BattleResultPanel : BaseUIClass
{
    /// <summary>
    /// One player's result: his battle start data and his settlement at the battle's end.
    /// </summary>
    public class PlayerResultInfo
    {
        public MsgClass.Ans_PlayerBattleInfo startInfo;
        public MsgClass.PlayerBattleSettle overInfo;
    }

    public Transform m_GridTrans;
    public GameObject m_ItemPrefab;
    public GameObject m_WinObj;
    public GameObject m_LoseObj;
    public GameObject m_CloseBtn;
    public BattleLvUpPanel m_LvUpPanel;

    void Awake()
    {
        UGUIListener.Get(m_CloseBtn).onClick = OnClickCloseBtn;
    }

    void OnDestroy()
    {
        UGUIListener.Get(m_CloseBtn).onClick = null;
    }

    public override void SetVisible(bool isVisible)
    {
        if (!isVisible)
        {
            gameObject.SetActive(false);
            return;
        }
        while (ReceiveDataHandler.battleResultQueue.Count > 0)
        {
            MsgClass.Ans_BattleOver result = ReceiveDataHandler.battleResultQueue.Dequeue();
            if (ReceiveDataHandler.battleStartInfoDic.ContainsKey(result.battleID))
            {
                gameObject.SetActive(true);
                Show(result, ReceiveDataHandler.battleStartInfoDic[result.battleID]);
                return;
            }
            DebugHandler.LogError("错误:找不到战斗" + result.battleID + "的开始战斗数据");
        }
        gameObject.SetActive(false);
    }

    private void OnClickCloseBtn(GameObject obj)
    {
        SetVisible(false);
        UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", true);
    }

    private void Show(MsgClass.Ans_BattleOver result, ReceiveDataHandler.BattleStartInfo startData)
    {
        bool isMission = startData.battleType == (int)DataType.BattleType.MISSION;
        MsgClass.Ans_PlayerBattleInfo self = startData.psInfoList.Find(t => t.playerID == Wars_Values.p_data.id);
        int ownTeamId = self != null ? self.team : startData.teamID;
        bool isWin = result.winTeam == ownTeamId;
        m_WinObj.SetActive(isWin);
        m_LoseObj.SetActive(!isWin);

        List<PlayerResultInfo> ownTeam = new List<PlayerResultInfo>();
        List<PlayerResultInfo> rivalTeam = new List<PlayerResultInfo>();
        for (int i = 0; i < result.playerBattleSettle.Count; i++)
        {
            MsgClass.PlayerBattleSettle settle = result.playerBattleSettle[i];
            MsgClass.Ans_PlayerBattleInfo start = startData.psInfoList.Find(t => t.seatID == settle.seatID);
            if (start == null || settle.battleInfo == null)
            {
                continue;
            }
            PlayerResultInfo info = new PlayerResultInfo() { startInfo = start, overInfo = settle };
            (start.team == ownTeamId ? ownTeam : rivalTeam).Add(info);

            if (start.playerID == Wars_Values.p_data.id && settle.settleInfo != null)
            {
                Singleton<CommonFunc>.Instance.DealBattleResultSettleInfo(settle.settleInfo, startData.battleType);
                if (m_LvUpPanel != null && Wars_Values.p_data.p_level > Wars_Values.p_data.playerOldLevel)
                {
                    m_LvUpPanel.ShowLvUpPanel(Wars_Values.p_data.p_level);
                }
            }
        }
        ownTeam.Sort(CompareGrade);
        rivalTeam.Sort(CompareGrade);

        for (int i = m_GridTrans.childCount - 1; i >= 0; i--)
        {
            GameObject.DestroyImmediate(m_GridTrans.GetChild(i).gameObject);
        }
        int rows = Mathf.Max(ownTeam.Count, rivalTeam.Count);
        for (int i = 0; i < rows; i++)
        {
            GameObject itemObj = GameObject.Instantiate(m_ItemPrefab);
            itemObj.transform.SetParent(m_GridTrans);
            Singleton<CommonFunc>.Instance.NormalizeTrans(itemObj.GetComponent<RectTransform>());
            itemObj.SetActive(true);
            ResultMemberItem item = itemObj.GetComponent<ResultMemberItem>();
            bool isShowMvp = !isMission && i == 0;
            item.Show(isMission, i < ownTeam.Count ? ownTeam[i] : null, true, i, isShowMvp, isWin ? 0 : 1);
            item.Show(isMission, i < rivalTeam.Count ? rivalTeam[i] : null, false, i, isShowMvp, isWin ? 1 : 0);
        }
    }

    /// <summary>
    /// Higher battle grade first; equal grades by damage dealt.
    /// </summary>
    private static int CompareGrade(PlayerResultInfo x, PlayerResultInfo y)
    {
        int grade = y.overInfo.battleInfo.battleGrade.CompareTo(x.overInfo.battleInfo.battleGrade);
        if (grade != 0)
        {
            return grade;
        }
        return y.overInfo.battleInfo.damageToken.CompareTo(x.overInfo.battleInfo.damageToken);
    }
}
