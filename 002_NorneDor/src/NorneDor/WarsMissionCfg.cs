/*
 * Parses rows for three mission tables, one row per call, and all three follow the same pattern. A
 * cursor i walks the split columns in table order, and scalar columns are converted in place. List
 * columns are split with GetItemsFromArray and appended piece by piece, with empty pieces skipped.
 * A final check logs the table path if columns are left over. WarsMissionCfg holds per-mission
 * settings, WarsMissionStageCfg per-stage settings and WarsMissionAICfg AI entries. The stage and
 * AI rows both carry a StageID column.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

namespace NorneDor
{
    /// <summary>
    /// The row has eight columns in this order: ID, StageID, MissionAIID, UseAINumber, AiLevel,
    /// Team, the SpawnPosUse list and the float Rate.
    /// </summary>
    public class WarsMissionAICfg : BaseCfg
    {
        public int StageID;
        public int MissionAIID;
        public int UseAINumber;
        public int AiLevel;
        public int Team;
        public List<int> SpawnPosUse = new List<int>();
        public float Rate;

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsMissionAICfg = item is WarsMissionAICfg;
            if (!isWarsMissionAICfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsMissionAICfg");
            }
            WarsMissionAICfg itemCfg = item as WarsMissionAICfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.StageID = Convert.ToInt32(str[i++]);
            itemCfg.MissionAIID = Convert.ToInt32(str[i++]);
            itemCfg.UseAINumber = Convert.ToInt32(str[i++]);
            itemCfg.AiLevel = Convert.ToInt32(str[i++]);
            itemCfg.Team = Convert.ToInt32(str[i++]);

            // SpawnPosUse has no "null" case. Each non-empty piece must be an integer, or
            // Convert.ToInt32 throws FormatException.
            string[] spawnPosUseArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < spawnPosUseArgs.Length; j++)
            {
                if (!spawnPosUseArgs[j].Equals(string.Empty))
                {
                    int k = System.Convert.ToInt32(spawnPosUseArgs[j]);
                    itemCfg.SpawnPosUse.Add(k);
                }
            }

            // Rate uses the invariant culture, so the table must write decimals with a dot.
            itemCfg.Rate = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);

            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }

    /// <summary>
    /// The row has twenty columns, read in the same order as the fields are declared. Four of them
    /// are lists: NationAllow, WinConIDList, PreMissionIDList and BGMs.
    /// </summary>
    public class WarsMissionCfg : BaseCfg
    {
        public int NationID;
        public List<int> NationAllow = new List<int>();
        public int MaxTonAllow;
        public int TipFuel;
        public int TipSweepFare;
        public float AwardRate;
        public int CostSilver;
        public List<int> WinConIDList = new List<int>();
        public int MaxTeamMember;
        public int RequiredPlayerLv;
        public List<int> PreMissionIDList = new List<int>();
        public int DropPackageID;
        public int DifficultyID;
        public string Name;
        public string IconPath;
        public string BattleMapUse;
        public string Desc;
        public List<string> BGMs = new List<string>();
        public int WipeoutTime;

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsMissionCfg = item is WarsMissionCfg;
            if (!isWarsMissionCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsMissionCfg");
            }
            WarsMissionCfg itemCfg = item as WarsMissionCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.NationID = System.Convert.ToInt32(str[i++]);

            string[] nationAllowArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < nationAllowArgs.Length; j++)
            {
                if (!nationAllowArgs[j].Equals(string.Empty))
                {
                    int k = System.Convert.ToInt32(nationAllowArgs[j]);
                    itemCfg.NationAllow.Add(k);
                }
            }

            itemCfg.MaxTonAllow = Convert.ToInt32(str[i++]);
            itemCfg.TipFuel = Convert.ToInt32(str[i++]);
            itemCfg.TipSweepFare = Convert.ToInt32(str[i++]);
            itemCfg.AwardRate = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
            itemCfg.CostSilver = Convert.ToInt32(str[i++]);

            string[] winConIDListArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < winConIDListArgs.Length; j++)
            {
                if (!winConIDListArgs[j].Equals(string.Empty))
                {
                    int k = System.Convert.ToInt32(winConIDListArgs[j]);
                    itemCfg.WinConIDList.Add(k);
                }
            }

            itemCfg.MaxTeamMember = System.Convert.ToInt32(str[i++]);
            itemCfg.RequiredPlayerLv = Convert.ToInt32(str[i++]);

            string[] preMissionIDListAgrs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < preMissionIDListAgrs.Length; j++)
            {
                if (!preMissionIDListAgrs[j].Equals(string.Empty))
                {
                    int k = Convert.ToInt32(preMissionIDListAgrs[j]);
                    itemCfg.PreMissionIDList.Add(k);
                }
            }

            itemCfg.DropPackageID = Convert.ToInt32(str[i++]);
            itemCfg.DifficultyID = Convert.ToInt32(str[i++]);
            itemCfg.Name = str[i++];
            itemCfg.IconPath = str[i++];
            itemCfg.BattleMapUse = str[i++];
            itemCfg.Desc = str[i++];

            // BGMs is the only string list here. Pieces are kept as text and empty pieces are
            // still dropped, so pieces a, (empty), b store two entries.
            string[] bgmsArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < bgmsArgs.Length; j++)
            {
                if (!bgmsArgs[j].Equals(string.Empty))
                {
                    string temp = bgmsArgs[j];
                    itemCfg.BGMs.Add(temp);
                }
            }

            itemCfg.WipeoutTime = Convert.ToInt32(str[i++]);

            // Twenty reads leave i at 20. Any extra column is logged with the table path, and a
            // missing one has already thrown IndexOutOfRangeException.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }

    /// <summary>
    /// The row has seven columns: ID, StageID, three integer lists (Condition, NextStage,
    /// PlayerPos), and the floats HpRate and DamageRate.
    /// </summary>
    public class WarsMissionStageCfg : BaseCfg
    {
        public int StageID;
        public List<int> Condition = new List<int>();
        public List<int> NextStage = new List<int>();
        public List<int> PlayerPos = new List<int>();
        public float HpRate;
        public float DamageRate;

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsMissionStageCfg = item is WarsMissionStageCfg;
            if (!isWarsMissionStageCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsMissionStageCfg");
            }
            WarsMissionStageCfg itemCfg = item as WarsMissionStageCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.StageID = Convert.ToInt32(str[i++]);

            // This third column fills Condition, even though the local is named stageArgs.
            string[] stageArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < stageArgs.Length; j++)
            {
                if (!stageArgs[j].Equals(string.Empty))
                {
                    int k = Convert.ToInt32(stageArgs[j]);
                    itemCfg.Condition.Add(k);
                }
            }

            string nextStage = str[i++];
            // Only NextStage accepts the literal text "null", which leaves the list empty.
            // Condition and PlayerPos always go through GetItemsFromArray.
            if (nextStage == "null")
            {
                itemCfg.NextStage.Clear();
            }
            else
            {
                string[] nextStageArgs = GetItemsFromArray(nextStage);
                for (int j = 0; j < nextStageArgs.Length; j++)
                {
                    if (!nextStageArgs[j].Equals(string.Empty))
                    {
                        int k = Convert.ToInt32(nextStageArgs[j]);
                        itemCfg.NextStage.Add(k);
                    }
                }
            }


            string[] playPosArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < playPosArgs.Length; j++)
            {
                if (!playPosArgs[j].Equals(string.Empty))
                {
                    int k = Convert.ToInt32(playPosArgs[j]);
                    itemCfg.PlayerPos.Add(k);
                }
            }

            // Both rates use the invariant culture, so "1.5" reads as 1.5 on any locale.
            itemCfg.HpRate = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
            itemCfg.DamageRate = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);

            // Seven reads leave i at 7, and a longer row is logged with the path.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
