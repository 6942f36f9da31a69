/*
 * Drives the capture-point panel: a fill bar for hold progress, a coloured tip text, and two rows
 * of ship icons, one for the local team and one for the opposing team. Start subscribes to three
 * server events, hides all icons and reads the capture and lose times from config. Player-entrance
 * events give each seat an icon slot and store the seat ID on the icon's GameObject through
 * UIContext; wreck events later find the icon by that stored ID and hide its FrontBg child.
 * Capture-point updates store the server state in Wars_Values.p_data.occupyPvpInfo, set the bar at
 * once and restart a coroutine that moves the progress on between updates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MsgClass;

public class OccupyPanel : MonoBehaviour
{
    public Slider m_OccupySlider;
    public Text m_TipsText;
    public Image[] m_OwnTeamImages;
    public Image[] m_OtherTeamImages;
    public Color Red;
    public Color Green;
    public Image Slider_Image;

    /// <summary>
    /// Current hold time, in the same units as m_CaptureTime; the bar fill is this value divided by
    /// m_CaptureTime.
    /// </summary>
    private float m_OccupyTime;
    /// <summary>
    /// These defaults stay in place when no config row exists for the battle scene.
    /// </summary>
    private float m_CaptureTime = 60f;
    private float m_LoseTime = 30f;
    /// <summary>
    /// Refresh interval of the ContinueShow coroutine, in seconds.
    /// </summary>
    private float MPerTime = 0.1f;
    private int m_OwnTeamId;
    /// <summary>
    /// True until the first player-entrance event arrives, which must describe the local player.
    /// </summary>
    private bool m_IsFirstReceive = true;

    void Start()
    {
        AddDelegate();
        Reset();
        GetOccupyCfgData();
    }

    void GetOccupyCfgData()
    {
        // The row is looked up by battle scene ID; when none is found only an error is logged, and
        // the times stay at 60 and 30.
        NorneDor.WarsCapturePointCfg cfgData=Singleton<NorneDor.CfgMgr>.Instance.GetFromUniqueDic<NorneDor.WarsCapturePointCfg>(NorneDor.CfgType.WarsCapturePoint, Wars_Values.CombatData.BattleSceneID);
        if (cfgData == null)
        {
            Debug.LogError("错误:在WarsCapturePointCfg中找不到ID为" + Wars_Values.CombatData.BattleSceneID + "的占领点配置信息");
        }
        else
        {
            m_CaptureTime = cfgData.CaptureTime;
            m_LoseTime = cfgData.LoseTime;
        }
    }

    void AddDelegate()
    {
        EventClass.AddListener(SToCEventCode.effect_playerEntrance, _receivePlayerBattleInfo);
        EventClass.AddListener(SToCEventCode.effect_wreck, _receiveWreck);
        EventClass.AddListener(SToCEventCode.effect_capturePointInfoUpdate, _receiveCPInfoUpdate);
    }

    void RemoveDelegate()
    {
        EventClass.RemoveListener(SToCEventCode.effect_playerEntrance, _receivePlayerBattleInfo);
        EventClass.RemoveListener(SToCEventCode.effect_wreck, _receiveWreck);
        EventClass.RemoveListener(SToCEventCode.effect_capturePointInfoUpdate, _receiveCPInfoUpdate);
    }

    void OnDestroy()
    {
        // Removing the listeners and stopping the coroutine keeps server events and the progress
        // loop from reaching this panel after it is destroyed.
        RemoveDelegate();
        StopAllCoroutines();
    }

    void Reset()
    {
        // Every slot starts hidden; player-entrance events reveal them one at a time.
        for (int i = 0; i < m_OwnTeamImages.Length; i++)
        {
            m_OwnTeamImages[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < m_OtherTeamImages.Length; i++)
        {
            m_OtherTeamImages[i].gameObject.SetActive(false);
        }
    }

    void _receiveCPInfoUpdate(SessionData sd)
    {
        DebugHandler.Log("OccupySlider._receiveCPInfoUpdate");
        Wars_Values.p_data.occupyPvpInfo = sd.getData<Ans_CPInfoUpdate>();
        // A holdTeam of -1 means no team holds the point, so the bar and the tip are cleared
        // instead.
        if (Wars_Values.p_data.occupyPvpInfo.holdTeam != -1)
        {
            UpdateShow(Wars_Values.p_data.occupyPvpInfo.holdTime);
        }
        else
        {
            Slider_Image.fillAmount = 0f;
            m_TipsText.text = string.Empty;
        }

        // The running extrapolation is stopped first, so a single coroutine built on the newest
        // holdTime drives the bar.
        StopAllCoroutines();
        if (Wars_Values.p_data.occupyPvpInfo.timeFlag != 0)
        {
            // A timeFlag of 0 freezes the bar; 1 counts up, and any other non-zero value counts
            // down.
            StartCoroutine(ContinueShow(Wars_Values.p_data.occupyPvpInfo.holdTime, 1 == Wars_Values.p_data.occupyPvpInfo.timeFlag));
        }
    }

    void UpdateShow(float occupyTime)
    {
        m_OccupyTime = occupyTime;
        // Draws only while a team holds the point and the status is Running; otherwise
        // m_OccupyTime still changes, but the bar and the text keep their last values.
        bool isShow = Wars_Values.p_data.occupyPvpInfo.holdTeam != -1 && (int)EnumGroup.CapturePointStatus.Running == Wars_Values.p_data.occupyPvpInfo.status;
        if (!isShow)
        {
            return;
        }

        // The local team is read from the battle start info by player ID here, not taken from
        // m_OwnTeamId.
        int ownTeamId = ReceiveDataHandler.battleStartInfoDic[Wars_Values.CombatData.battleID].psInfoList.Find(t => t.playerID == Wars_Values.p_data.id).team;
        // Example: a holdTime of 45 with a capture time of 60 gives a fill of 0.75.
        Slider_Image.fillAmount = m_OccupyTime / m_CaptureTime;
        // Picks one of two strings from Wars_Values.stringsDic by whether the local team is the
        // holder, then colours the text green or red to match.
        string tipsStr = (ownTeamId == Wars_Values.p_data.occupyPvpInfo.holdTeam)
                                                ? Wars_Values.stringsDic[693] : Wars_Values.stringsDic[694];
        m_TipsText.text = tipsStr;
        if (ownTeamId == Wars_Values.p_data.occupyPvpInfo.holdTeam)
        {
            m_TipsText.color = Green;
        }
        else
        {
            m_TipsText.color = Red;
        }
    }

    IEnumerator ContinueShow(float occupyTime, bool isAdd)
    {
        // Elapsed time comes from realtimeSinceStartup, counted from the start of the coroutine,
        // so Time.timeScale does not affect it; each server update sets a new base value.
        float m_BeginTime = Time.realtimeSinceStartup;
        while (true)
        {
            yield return new WaitForSeconds(MPerTime);
            float addTime = Time.realtimeSinceStartup - m_BeginTime;
            // Counting up adds 1 per second. Counting down subtracts m_CaptureTime / m_LoseTime
            // per second, so with 60 and 30 a full bar of 60 empties in 30 seconds.
            m_OccupyTime = occupyTime + addTime * (isAdd ? 1f : -m_CaptureTime / m_LoseTime);
            int ownTeamId = ReceiveDataHandler.battleStartInfoDic[Wars_Values.CombatData.battleID].psInfoList.Find(t => t.playerID == Wars_Values.p_data.id).team;
            // The sound plays once, as the fill crosses from below 0.7499 to that value or above,
            // which is about three quarters of the capture time (45 of 60). The check runs before
            // the fill is updated, so it compares against the previous tick's value.
            if (Slider_Image.fillAmount < Mathf.Abs(0.7499f) && m_OccupyTime / m_CaptureTime >= Mathf.Abs(0.7499f))
            {
                if (ownTeamId == Wars_Values.p_data.occupyPvpInfo.holdTeam)
                {
                    SourceManager._instance.Play2DSound("Sound_of_we_will_win");
                }
                else
                {
                    SourceManager._instance.Play2DSound("Sound_of_enemy_will_win");
                }
            }
            // Image.fillAmount clamps to the range 0 to 1, so a time past the capture time shows
            // as full and a time below zero shows as empty.
            Slider_Image.fillAmount = m_OccupyTime / m_CaptureTime;
        }
    }

    void _receiveWreck(SessionData sd)
    {
        // Seat IDs were attached to the icons by _receivePlayerBattleInfo; icons without one are
        // skipped.
        Ans_Wreck infoData = sd.getData(typeof(Ans_Wreck)) as Ans_Wreck;

        // The local team's row is searched first, and a match there ends the handler.
        for (int i = 0; i < m_OwnTeamImages.Length; i++)
        {
            bool hasValue = true;
            int sid = UIContext.Get<int>(m_OwnTeamImages[i].gameObject, ref hasValue);
            if (hasValue == false)
            {
                continue;
            }
            if (sid == infoData.wreckSeatID)
            {
                UpdateShipSunk(true, i);
                return;
            }
        }

        for (int i = 0; i < m_OtherTeamImages.Length; i++)
        {
            bool hasValue = true;
            int sid = UIContext.Get<int>(m_OtherTeamImages[i].gameObject, ref hasValue);
            if (hasValue == false)
            {
                continue;
            }

            if (sid == infoData.wreckSeatID)
            {
                UpdateShipSunk(false, i);
                break;
            }
        }
    }

    /// <summary>
    /// Hiding the FrontBg child marks the icon at index in the chosen row as sunk; the icon itself
    /// stays visible.
    /// </summary>
    void UpdateShipSunk(bool isOwnTeam, int index)
    {
        (isOwnTeam ? m_OwnTeamImages : m_OtherTeamImages)[index].transform.FindChild("FrontBg").gameObject.SetActive(false);
    }

    void _receivePlayerBattleInfo(SessionData sd)
    {
        DebugHandler.Log("OccupyPanel._receivePlayerBattleInfo");
        Ans_PlayerBattleInfo infoData = sd.getData<Ans_PlayerBattleInfo>();
        // status is a bit set, and its ON_WRECK_STATE bit tells whether the ship had already sunk
        // when it entered.
        GamePlayUtility.BitFlagObject p = new GamePlayUtility.BitFlagObject(infoData.status);
        bool isSunk = p.GetBitStatus((int)EnumGroup.BattleShipStatus.ON_WRECK_STATE);
        if (m_IsFirstReceive)
        {
            // The flag is cleared before the player check, so only the very first message can fill
            // the local slot.
            m_IsFirstReceive = false;
            if (sd.getData<Ans_PlayerBattleInfo>().playerID != Wars_Values.p_data.id)
            {
                DebugHandler.LogError("错误:首个推送的战斗准备信息不是本玩家!");
                return;
            }
            m_OwnTeamId = infoData.team;
            // Slot 0 of the own-team row is kept for the local player.
            m_OwnTeamImages[0].gameObject.SetActive(true);
            UIContext.Attach(m_OwnTeamImages[0].gameObject, infoData.seatID);

            if (isSunk)
            {
                UpdateShipSunk(true, 0);
                // When the ship had already sunk on entry, BattleSettingPanel is told of the wreck
                // if that panel exists; the armor display is refreshed in either case.
                if (UIManager.ins.GetCompByName<BattleSettingPanel>("BattleSettingPanel") != null)
                {
                    UIManager.ins.GetCompByName<BattleSettingPanel>("BattleSettingPanel")._receiveWreck();
                }
            }
            UIManager.ins.GetCompByName<ArmorSystem>("ArmorSystem").RefreshAromr();
            return;
        }

        // Later entrances go into a row by comparing their team with the stored local team.
        bool isOwn = m_OwnTeamId == infoData.team;
        if (isOwn)
        {
            // GetIndexInGroup returns the slot that already holds this seat, so a repeated
            // entrance for the same seat updates the same icon.
            int index = GetIndexInGroup(ref m_OwnTeamImages, infoData.seatID);
            m_OwnTeamImages[index].gameObject.SetActive(true);
            UIContext.Attach(m_OwnTeamImages[index].gameObject, infoData.seatID);
            if (isSunk)
            {
                UpdateShipSunk(true, index);
            }
        }
        else
        {
            int index = GetIndexInGroup(ref m_OtherTeamImages, infoData.seatID);
            m_OtherTeamImages[index].gameObject.SetActive(true);
            UIContext.Attach(m_OtherTeamImages[index].gameObject, infoData.seatID);
            if (isSunk)
            {
                UpdateShipSunk(false, index);
            }
        }
    }

    int GetIndexInGroup(ref Image[] teamImages, int beFindSeatID)
    {
        // First pass: a slot already tied to this seat ID wins.
        for (int i = 0; i < teamImages.Length; i++)
        {
            bool hasValue = true;
            int sid = UIContext.Get<int>(teamImages[i].gameObject, ref hasValue);
            if (hasValue == false)
            {
                continue;
            }
            if (sid == beFindSeatID)
            {
                return i;
            }
        }
        // Second pass: the first slot with no seat attached. Example: with slots holding seat 5,
        // nothing and nothing, seat 7 gets 1 and seat 5 gets 0. -1000 marks that every slot is
        // taken, and that case is logged.
        int newIndex = -1000;
        for (int i = 0; i < teamImages.Length; i++)
        {
            bool hasValue = true;
            int sid = UIContext.Get<int>(teamImages[i].gameObject, ref hasValue);
            if (hasValue == true)
            {
                continue;
            }

            newIndex = i;
            break;
        }
        if (newIndex == -1000)
        {
            Debug.LogError("错误:在TeamImages的Length不够");
        }
        return newIndex;
    }

    int FindNewIndexInTeam(ref Image[] teamImages)
    {
        // Returns the first slot with no seat attached, or -1 when every slot has one; the seat
        // value read in the loop is not used.
        int ret = -1;
        for (int i = 0; i < teamImages.Length; i++)
        {
            bool hasValue = true;
            int tmpSid = UIContext.Get<int>(teamImages[i].gameObject, ref hasValue);
            if (hasValue == true)
            {
                continue;
            }
            ret = i;
            break;
        }

        return ret;
    }
}
