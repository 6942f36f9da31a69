using System.Collections.Generic;
using NorneDor;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle's clock (UI object "BattleRemainTime"): the time left of the battle's time condition
/// (a win condition of type stayNSec, Param0 seconds; the mission's for a mission, the PVP map's
/// otherwise), counted from the start of the battle scene and shown as minutes:seconds. It stops
/// when the battle is over (m_IsBattleOver); a battle without a time condition shows no time.
/// </summary>
public class BattleRemainTime : MonoBehaviour
{
    public Text m_TimeText;
    public bool m_IsBattleOver;

    private float _remainTime = -1f;

    void Start()
    {
        List<int> conditions;
        if (Wars_Values.CombatData.battleType == (int)DataType.BattleType.MISSION)
        {
            WarsMissionCfg missionCfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsMissionCfg>(CfgType.WarsMission, Wars_Values.CombatData.MissionID);
            conditions = missionCfg == null ? null : missionCfg.WinConIDList;
        }
        else
        {
            WarsMultiPvpCfg pvpCfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsMultiPvpCfg>(CfgType.WarsMultiPvp, Wars_Values.CombatData.BattleSceneID);
            conditions = pvpCfg == null ? null : pvpCfg.WinCondition;
        }
        if (conditions != null)
        {
            for (int i = 0; i < conditions.Count; i++)
            {
                WarsWinConditionCfg cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsWinConditionCfg>(CfgType.WarsWinCondition, conditions[i]);
                int seconds;
                if (cfg != null && cfg.ConditionType == (int)MissionAimType.stayNSec && int.TryParse(cfg.Param0, out seconds))
                {
                    _remainTime = seconds;
                    break;
                }
            }
        }
        ShowTime();
    }

    void Update()
    {
        if (m_IsBattleOver || _remainTime <= 0f)
            return;
        _remainTime = Mathf.Max(0f, _remainTime - Time.deltaTime);
        ShowTime();
    }

    private void ShowTime()
    {
        if (_remainTime < 0f)
        {
            m_TimeText.text = string.Empty;
            return;
        }
        int seconds = Mathf.CeilToInt(_remainTime);
        m_TimeText.text = (seconds / 60).ToString("D2") + ":" + (seconds % 60).ToString("D2");
    }
}
