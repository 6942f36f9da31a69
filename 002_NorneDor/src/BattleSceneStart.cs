/*
 * On scene start, shows the PvP score panel and picks its score-and-time background from the
 * current battle type: 1 for 启动, 2 for 占领 (which also shows the occupy panel), and 3 for any other
 * type.
 */
using UnityEngine;

public class BattleSceneStart : MonoBehaviour
{
    public GameObject OccupyPanelObj;

    void Start()
    {
        UIManager.ins.SetUIVisible<PvpScorePanel>("PvpScorePanel", true);

        // battleType is stored as an int, so the enum values are cast for the case labels.
        switch (Wars_Values.CombatData.battleType)
        {
            case (int)BattleType.启动:
                UIManager.ins.GetCompByName<PvpScorePanel>("PvpScorePanel").ShowScoreAndTimeBg(1);
                OccupyPanelObj.SetActive(false);
                break;
            case (int)BattleType.占领:
                UIManager.ins.GetCompByName<PvpScorePanel>("PvpScorePanel").ShowScoreAndTimeBg(2);
                OccupyPanelObj.SetActive(true);
                break;
            default:
                UIManager.ins.GetCompByName<PvpScorePanel>("PvpScorePanel").ShowScoreAndTimeBg(3);
                OccupyPanelObj.SetActive(false);
                break;
        }
    }
}
