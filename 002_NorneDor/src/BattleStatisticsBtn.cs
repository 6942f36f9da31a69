/*
 * Clicking this object opens BattleStatisticsPanel through UIManager; the click handler is set in
 * Start and cleared on destroy.
 */
using UnityEngine;

public class BattleStatisticsBtn : MonoBehaviour
{
    void Start()
    {
        UGUIListener.Get(gameObject).onClick = OnClickBtn;
    }
    void OnDestroy()
    {
        UGUIListener.Get(gameObject).onClick = null;
    }
    private void OnClickBtn(GameObject obj)
    {
        UIManager.ins.GetCompByName<BattleStatisticsPanel>("BattleStatisticsPanel").SetVisible(true);
    }
}
