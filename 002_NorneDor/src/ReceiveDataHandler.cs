using System.Collections.Generic;

/// <summary>
/// The battle data kept between scenes: the start data of each battle by battle id, the battle
/// being fought, and the battle results waiting for the result panel (each Ans_BattleOver names its
/// battle, whose start data stays in battleStartInfoDic).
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

    public static Dictionary<int, BattleStartInfo> battleStartInfoDic = new Dictionary<int, BattleStartInfo>();
    public static int currentBattleID;
    public static Queue<MsgClass.Ans_BattleOver> battleResultQueue = new Queue<MsgClass.Ans_BattleOver>();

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
}
