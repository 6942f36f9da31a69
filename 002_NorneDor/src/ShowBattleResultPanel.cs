/*
 * On Awake, shows BattleResultPanel when ReceiveDataHandler has queued battle results.
 */
using UnityEngine;

public class ShowBattleResultPanel : MonoBehaviour
{
    void Awake()
    {
        Debug.Log("ShowBattleResultPanel.Awake");

        if (ReceiveDataHandler.battleResultQueue.Count > 0)
            UIManager.ins.SetUIVisible<BattleResultPanel> ("BattleResultPanel", true);
    }
}
