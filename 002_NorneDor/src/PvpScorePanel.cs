/*
 * Shows the two team scores and the target score of a multiple-normal PvP battle, and plays a
 * sound as the match nears its end. Awake subscribes to the server's team-score refresh and asks
 * for the current scores. It then reads the goal from the first win condition of type 3 in the
 * battle scene's config. Each refresh writes the new scores into the two Text fields, which also
 * hold the previous scores for the next refresh, so their text must parse as an integer.
 * ShowScoreAndTimeBg switches which background pieces are visible and moves the remaining-time
 * widget to match.
 */
using System.Collections.Generic;
using NorneDor;
using UnityEngine;
using UnityEngine.UI;
public class PvpScorePanel : BaseUIClass {
    /// <summary>
    /// Key into Wars_Values.stringsDic for the label placed in front of the goal value.
    /// </summary>
    private const int _conditionMsg = 2169;
    public Text m_SelfTeamScoreText;
    public Text m_OtherTeamScoreText;
    public Text m_GoalText;
    public GameObject TimeBg;
    public GameObject ScoreBg;
    public GameObject Score;
    /// <summary>
    /// Target score parsed from the win condition. It stays 0 when the battle type is not
    /// MultipleNormal or Param0 does not parse, and then the near-goal check in the refresh handler
    /// holds for any non-negative score.
    /// </summary>
    private int _goalScore;

    void Awake()
    {
        // The listener is added for every battle type and removed in OnDestroy, so the two calls
        // must stay paired.
        EventClass.AddListener(SToCEventCode.Rsp_RefreshTeamScore, _receiveRefreshTeamScore);
        if (Wars_Values.CombatData.battleType == Common.BattleType.MultipleNormal)
        {
            // The request goes out before the config lookup, so scores can still arrive even if no
            // goal config is found below.
            MsgClass.Req_RefreshTeamScore ans = new MsgClass.Req_RefreshTeamScore();
            NetManager.Send(ans, CToSEventCode.Req_RefreshTeamScore);

            List<int> configList = CfgMgr.Instance.GetFromUniqueDic<WarsMultiPvpCfg>(NorneDor.CfgType.WarsMultiPvp, Wars_Values.CombatData.BattleSceneID).WinCondition;
            WarsWinConditionCfg cfg = null;
            for (int i = 0; i < configList.Count; i++)
            {
                WarsWinConditionCfg temp = CfgMgr.Instance.GetFromUniqueDic<WarsWinConditionCfg>(NorneDor.CfgType.WarsWinCondition, configList[i]);
                if (temp.ConditionType == 3)
                {
                    cfg = temp;
                    break;
                }
            }

            if (cfg == null)
            {
                Debug.LogError("错误:重生模式PVP ID为" + Wars_Values.CombatData.BattleSceneID.ToString() + "找不到目标积分配置");
                return;
            }

            // If the label key is missing, the goal text keeps its prefab value but _goalScore is
            // still set.
            if (Wars_Values.stringsDic.ContainsKey(_conditionMsg))
            {
                m_GoalText.text = Wars_Values.stringsDic[_conditionMsg] + cfg.Param0;
            }
            int.TryParse(cfg.Param0, out _goalScore);
        }
    }

    void OnDestroy()
    {
        EventClass.RemoveListener(SToCEventCode.Rsp_RefreshTeamScore, _receiveRefreshTeamScore);
    }

    public override void SetVisible(bool isVisible)
    {
        if (isVisible)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void _receiveRefreshTeamScore(SessionData data)
    {
        DebugHandler.Log("2418 PvpScorePanel._receiveRefreshTeamScore");
        MsgClass.Ans_RefreshTeamScore msg = data.getData<MsgClass.Ans_RefreshTeamScore>();
        int selfTeamID = ReceiveDataHandler.battleStartInfoDic[ReceiveDataHandler.currentBattleID].teamID;
        // A message with more than two teams is rejected before any text is read or changed.
        if (msg.battleTeamInfo.Count > 2)
        {
            DebugHandler.LogError("错误:2418 PvpScorePanel._receiveRefreshTeamScore pvp积分推送的队伍组数大于2");
            return;
        }

        // The displayed texts are the only record of the scores from before this update.
        int selfScore = int.Parse(m_SelfTeamScoreText.text);
        int otherScore = int.Parse(m_OtherTeamScoreText.text);
        // null means the higher score was more than 200 from the goal before this update;
        // otherwise it records whether our team led. Example: goal 1000 with scores 820 and 790
        // gives 180 ≤ 200, so selfPreWip is true.
        bool? selfPreWip = null;
        if (_goalScore - Mathf.Max(selfScore, otherScore) <= 200)
        {
            selfPreWip = selfScore > otherScore;
        }

        for (int i = 0; i < msg.battleTeamInfo.Count; i++)
        {
            // Every entry whose ID is not ours counts as the other team; a team absent from the
            // message keeps its previous score.
            if (msg.battleTeamInfo[i].battleTeamID == selfTeamID)
            {
                selfScore = msg.battleTeamInfo[i].battleScore;
                m_SelfTeamScoreText.text = msg.battleTeamInfo[i].battleScore.ToString();
            }
            else
            {
                otherScore = msg.battleTeamInfo[i].battleScore;
                m_OtherTeamScoreText.text = msg.battleTeamInfo[i].battleScore.ToString();
            }
        }
        // A tie counts as not leading, so it selects the enemy sound.
        bool selfWip = selfScore > otherScore;
        bool isStartDepot = _goalScore - Mathf.Max(selfScore, otherScore) <= 200;
        // The sound plays when the leading score first comes within 200 of the goal, then again
        // each time the lead changes inside that range. Example: goal 1000, old scores 750 and 600
        // (250 away, so no prior state), new scores 820 and 600: now 180 away with our team ahead,
        // so the we-will-win sound plays.
        if (isStartDepot && !selfPreWip.HasValue)
        {
            if (selfWip)
            {
                SourceManager._instance.Play2DSound("Sound_of_we_will_win");
            }
            else
            {
                SourceManager._instance.Play2DSound("Sound_of_enemy_will_win");
            }
        }
        else if (isStartDepot && selfPreWip.HasValue)
        {
            if(selfPreWip != selfWip)
            {
                if (selfWip)
                {
                    SourceManager._instance.Play2DSound("Sound_of_we_will_win");
                }
                else
                {
                    SourceManager._instance.Play2DSound("Sound_of_enemy_will_win");
                }
            }
        }
    }

    public void ShowScoreAndTimeBg(int type)
    {
        // The widget is looked up before the switch, so it must exist even for unhandled types.
        RectTransform battleTimeRect = UIManager.ins.GetCompByName<BattleRemainTime>("BattleRemainTime").GetComponent<RectTransform>();
        // 1 shows only the time background, 2 adds the score background, and 3 also shows the
        // score and raises the time widget from -44 to -26; other values change nothing.
        switch (type)
        {
            case 1:
                TimeBg.SetActive(true);
                ScoreBg.SetActive(false);
                Score.SetActive(false);
                battleTimeRect.anchoredPosition = new Vector2(22, -44);
                break;
            case 2:
                TimeBg.SetActive(true);
                ScoreBg.SetActive(true);
                Score.SetActive(false);
                battleTimeRect.anchoredPosition = new Vector2(22, -44);
                break;
            case 3:
                TimeBg.SetActive(true);
                ScoreBg.SetActive(true);
                Score.SetActive(true);
                battleTimeRect.anchoredPosition = new Vector2(22, -26);
                break;
            default:
                break;
        }
    }
}
