/*
 * Lets the player start a random mission or a PVP battle, after checking that fuel or silver coins
 * cover the cost, or return to the main menu. Button handlers are attached in Awake and detached
 * in OnDestroy. Both battle paths end in ReqEnterBattle, which sends the request and opens a
 * waiting box.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using NorneDor;
using Random = UnityEngine.Random;


public class ModeSelectPanel : BaseUIClass
{
    #region  Public变量

    public GameObject m_RandomBtn;
    public GameObject m_PvpBtn;
    public GameObject m_CancleBtn;
    #endregion

    #region Unity回调方法

    void Awake()
    {
        AddDelegate();
    }

    void Start()
    {

    }
    #endregion

    #region 接口方法

    /// <summary>
    /// Init runs on every show, not only the first.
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
    #endregion
    #region 普通方法
    #region 初始化方法

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
    }
    private void InitData()
    {

    }
    private void InitShow()
    {

    }
    #endregion
    /// <summary>
    /// 添加回调函数监听
    /// </summary>
    private void AddDelegate()
    {
        UGUIListener.Get(m_RandomBtn).onClick += this.OnClickMissionBtn;
        UGUIListener.Get(m_PvpBtn).onClick += this.OnClickPvpBtn;
        UGUIListener.Get(m_CancleBtn).onClick += this.OnClickCancleBtn;
        AddNetworkEvent();
    }
    /// <summary>
    /// 移除回调函数监听
    /// </summary>
    private void RemoveDelegate()
    {
        UGUIListener.Get(m_RandomBtn).onClick -= this.OnClickMissionBtn;
        UGUIListener.Get(m_PvpBtn).onClick -= this.OnClickPvpBtn;
        UGUIListener.Get(m_CancleBtn).onClick -= this.OnClickCancleBtn;
        RemoveNetworkEvent();
    }
    private void AddNetworkEvent()
    {
    }

    private void RemoveNetworkEvent()
    {

    }

    /// <summary>
    /// 释放回调监听
    /// </summary>
    void OnDestroy()
    {

        RemoveDelegate();
    }

    private void OnClickMissionBtn(GameObject obj)
    {
        Debug.Log("OnClickMissionBtn");
        // Random.Range with ints excludes the upper bound; with 3 nations, for example, the index
        // is 0 to 2. nationMission and each missions array must be non-empty.
        int curIndex = Random.Range(0, Wars_Values.missionData.nationMission.Length);
        int curMissionID = Wars_Values.missionData.nationMission[curIndex].missions[Random.Range(0, Wars_Values.missionData.nationMission[curIndex].missions.Length)].ID;
        // Refuses only if the remaining fuel would go negative, so paying exactly the TipFuel of
        // the chosen mission (10 of 10, say) is allowed.
        if ((Wars_Values.p_data.p_fuel - Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsMissionCfg>(CfgType.WarsMission, curMissionID).TipFuel) < 0)
        {
            DebugHandler.LogError("错误:Mission开战所须的燃油不足!");
            string curMsg = "任务开战所需燃油不足";
            Singleton<CommonFunc>.Instance.ShowMsgBox(curMsg);
            return;
        }
        // The nation argument is the random array index picked above, not a separate nation id.
        ReqEnterBattle((int)BattleType.MISSION, Wars_Values.p_data.GetDockSelected(), curIndex, curMissionID);
    }
    private void ReqEnterBattle(int battleType, int dockID, int nationID, int missionID)
    {
        // No reply is handled here; the box stays up until other code deals with the server
        // response.
        NetManager.Send(new MsgClass.Req_EnterBattle() { battleType = battleType, dockID = dockID, nationID = nationID, missionID = missionID }, CToSEventCode.ReqEnterBattle, null);
        Debug.Log("已发送EnterBattle请求到服务器");
        Singleton<CommonFunc>.Instance.ShowSendMsgBox(MessageBoxType.EnterBattle);
    }
    private void OnClickPvpBtn(GameObject obj)
    {
        Debug.Log("OnClickPvpBtn");
        // Checks silver coins (p_moneyN) against TipNormalMoney of the WarsBattle config entry
        // keyed 3; as with fuel, reaching exactly zero is allowed.
        if ((Wars_Values.p_data.p_moneyN - Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsBattleCfg>(CfgType.WarsBattle, 3).TipNormalMoney) < 0)
        {
            DebugHandler.LogError("错误:PVP开战所需的银币不足!");
            string curMsg = "对战所需银币不足";
            Singleton<CommonFunc>.Instance.ShowMsgBox(curMsg);
            return;
        }
        // PVP has no nation or mission, so -1 is passed for both.
        ReqEnterBattle((int)BattleType.PVP, Wars_Values.p_data.GetDockSelected(), -1, -1);

    }
    private void OnClickCancleBtn(GameObject obj)
    {
        Debug.Log("OnClickCancleBtn");
        // Shows the main menu without hiding this panel.
        UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", true);
    }
    #endregion
}
