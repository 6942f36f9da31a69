using System.Collections.Generic;

/// <summary>
/// The battle data kept between scenes: the start data of each battle by battle id, the battle
/// being fought, and the battle results waiting for the result panel (each Ans_BattleOver names its
/// battle, whose start data stays in battleStartInfoDic). Init (with ServerEventMgr.Init) also
/// takes the answers that lead into a battle: the player's team (kept in Wars_Values.p_data.teamInfo,
/// told through EventClass.OnTeamChanged and OnTeamShipChanged), the answer to EnterBattle (the
/// menu waits: CountDownTimePanel counts, the main menu in its waiting mode), the end of that wait
/// (LeaveBattle answered), and StartBattle, which fills CombatData, makes the battle's start data
/// the current one and loads the battle scene.
/// </summary>
public static class ReceiveDataHandler
{
    /// <summary>
    /// Start data of one battle: every player's battle info and the local player's ship, team and
    /// battle type.
    /// </summary>
    public class BattleStartInfo
    {
        public int battleType;
        public int teamID;
        public string shipClassName;
        public string shipName;
        public List<MsgClass.Ans_PlayerBattleInfo> psInfoList = new List<MsgClass.Ans_PlayerBattleInfo>();
    }

    /// <summary>
    /// The scene every battle is fought in.
    /// </summary>
    public const string BattleScene = "BattleMap01";

    public static Dictionary<int, BattleStartInfo> battleStartInfoDic = new Dictionary<int, BattleStartInfo>();
    public static int currentBattleID;
    public static Queue<MsgClass.Ans_BattleOver> battleResultQueue = new Queue<MsgClass.Ans_BattleOver>();

    private static bool _isInited;

    /// <summary>
    /// The local player's seat in the current battle, or -1 when the battle or the player is not
    /// known.
    /// </summary>
    public static int GetPlayerSeatId()
    {
        BattleStartInfo info;
        if (!battleStartInfoDic.TryGetValue(currentBattleID, out info))
        {
            return -1;
        }
        MsgClass.Ans_PlayerBattleInfo player = info.psInfoList.Find(t => t.playerID == Wars_Values.p_data.id);
        return player == null ? -1 : player.seatID;
    }

    public static void Init()
    {
        if (_isInited)
        {
            return;
        }
        _isInited = true;
        NetManager.AddListener(SToCEventCode.TeamInfo, _receiveTeamInfo);
        NetManager.AddListener(SToCEventCode.EnterBattle, _receiveEnterBattle);
        NetManager.AddErrorListener(SToCEventCode.EnterBattle, _receiveError);
        NetManager.AddListener(SToCEventCode.REQ_LEAVE_BATTLE_RLT, _receiveLeaveBattle);
        NetManager.AddErrorListener(SToCEventCode.REQ_LEAVE_BATTLE_RLT, _receiveError);
        NetManager.AddListener(SToCEventCode.StartBattle, _receiveStartBattle);
    }

    public static void Destroy()
    {
        if (!_isInited)
        {
            return;
        }
        _isInited = false;
        NetManager.RemoveListener(SToCEventCode.TeamInfo, _receiveTeamInfo);
        NetManager.RemoveListener(SToCEventCode.EnterBattle, _receiveEnterBattle);
        NetManager.RemoveErrorListener(SToCEventCode.EnterBattle, _receiveError);
        NetManager.RemoveListener(SToCEventCode.REQ_LEAVE_BATTLE_RLT, _receiveLeaveBattle);
        NetManager.RemoveErrorListener(SToCEventCode.REQ_LEAVE_BATTLE_RLT, _receiveError);
        NetManager.RemoveListener(SToCEventCode.StartBattle, _receiveStartBattle);
    }

    /// <summary>
    /// A team without members (the player was kicked or left) is no team.
    /// </summary>
    private static void _receiveTeamInfo(SessionData sd)
    {
        MsgClass.Ans_GetPlayerTeamInfo ans = sd.getData<MsgClass.Ans_GetPlayerTeamInfo>();
        Wars_Values.p_data.teamInfo = ans.teamInfo.members.Count > 0 ? ans.teamInfo : null;
        if (EventClass.OnTeamChanged != null)
        {
            EventClass.OnTeamChanged();
        }
        if (EventClass.OnTeamShipChanged != null)
        {
            EventClass.OnTeamShipChanged();
        }
    }

    /// <summary>
    /// The battle waits for its players: the request's box closes and the main menu waits, the
    /// count-down panel showing the expected and the passed waiting time.
    /// </summary>
    private static void _receiveEnterBattle(SessionData sd)
    {
        MsgClass.Ans_EnterBattle ans = sd.getData<MsgClass.Ans_EnterBattle>();
        MessageBox.GotoNext(MessageBoxType.EnterBattle);
        if (UIManager.ins == null)
        {
            return;
        }
        UIManager.ins.SetUIVisible<BattleStartPanel>("BattleStartPanel", false);
        MainMenuPanel mainMenu = UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel");
        mainMenu.SetVisible(true);
        mainMenu.EnableWaitingBattleMode(true);
        CountDownTimePanel waitPanel = UIManager.ins.GetCompByName<CountDownTimePanel>("CountDownTimePanel");
        waitPanel.SetVisible(true);
        waitPanel.Show(ans.waitTime, ans.waitPlayerNum);
    }

    /// <summary>
    /// Ends the menu's wait for a battle; in the battle scene the battle handles its own leaving.
    /// </summary>
    private static void _receiveLeaveBattle(SessionData sd)
    {
        if (!Wars_Values.p_data.IsShowingPvpWaitTime || UIManager.ins == null)
        {
            return;
        }
        MessageBox.GotoNext(MessageBoxType.LeaveBattle);
        UIManager.ins.SetUIVisible<CountDownTimePanel>("CountDownTimePanel", false);
        UIManager.ins.GetCompByName<MainMenuPanel>("MainMenuPanel").EnableWaitingBattleMode(false);
    }

    private static void _receiveError(SessionData sd)
    {
        Singleton<CommonFunc>.Instance.ShowErrorMsgBox(sd);
    }

    private static void _receiveStartBattle(SessionData sd)
    {
        MsgClass.Ans_StartBattle ans = sd.getData<MsgClass.Ans_StartBattle>();
        CombatInfo combat = Wars_Values.CombatData;
        combat.battleID = ans.battleID;
        combat.battleType = ans.battleType;
        combat.BattleSceneID = ans.battleSceneID;
        combat.Condition = ans.conditionID;
        combat.Nation = ans.nationID;
        combat.MissionID = ans.missionID;
        combat.Match = 0;
        currentBattleID = ans.battleID;
        battleStartInfoDic[ans.battleID] = new BattleStartInfo { battleType = ans.battleType };
        if (Wars_Values.p_data.IsShowingPvpWaitTime && UIManager.ins != null)
        {
            UIManager.ins.SetUIVisible<CountDownTimePanel>("CountDownTimePanel", false);
        }
        ChangeScenePanel.GoTo(BattleScene);
    }
}
