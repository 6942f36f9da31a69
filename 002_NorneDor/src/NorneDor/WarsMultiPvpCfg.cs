/*
 * Parses one multiplayer battle row into a WarsMultiPvpCfg, reading columns through the cursor i
 * in table order. Seven of the ten columns are lists: six integer lists and one string list of BGM
 * names. Each list is built by splitting the cell with GetItemsFromArray and dropping empty
 * pieces. The scalar columns sit between the lists, and the row length is checked at the end.
 */
using System;
using System.Collections.Generic;

namespace NorneDor
{
    public class WarsMultiPvpCfg : BaseCfg
    {
        public int MapUse;
        public string BattleMapUse;
        public List<int> Condition = new List<int>();
        public List<int> BattleArea = new List<int>();
        public List<int> Origin = new List<int>();
        public List<int> CapturePoint = new List<int>();
        public List<int> AIShipClass = new List<int>();
        public List<int> WinCondition = new List<int>();
        public List<string> BGMs = new List<string>();

        /// <summary>
        /// Table order differs from declaration order. MapUse is the fifth column, after Origin,
        /// and BattleMapUse is the ninth, after WinCondition, so the reads below define the layout.
        /// </summary>
        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsMultiPvpCfg = item is WarsMultiPvpCfg;
            if (!isWarsMultiPvpCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsMultiPvpCfg");
            }
            WarsMultiPvpCfg itemCfg = item as WarsMultiPvpCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);

            // No list column here treats "null" specially. Each non-empty piece of an integer list
            // must parse as an int, or Convert.ToInt32 throws FormatException.
            string[] conditionArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < conditionArgs.Length; j++)
            {
                if (!conditionArgs[j].Equals(string.Empty))
                {
                    int k = Convert.ToInt32(conditionArgs[j]);
                    itemCfg.Condition.Add(k);
                }
            }

            string[] battleAreaArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < battleAreaArgs.Length; j++)
            {
                if (!battleAreaArgs[j].Equals(string.Empty))
                {
                    int k = Convert.ToInt32(battleAreaArgs[j]);
                    itemCfg.BattleArea.Add(k);
                }
            }

            string[] originArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < originArgs.Length; j++)
            {
                if (!originArgs[j].Equals(string.Empty))
                {
                    int k = Convert.ToInt32(originArgs[j]);
                    itemCfg.Origin.Add(k);
                }
            }

            itemCfg.MapUse = Convert.ToInt32(str[i++]);

            string[] capturePointArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < capturePointArgs.Length; j++)
            {
                if (!capturePointArgs[j].Equals(string.Empty))
                {
                    int k = System.Convert.ToInt32(capturePointArgs[j]);
                    itemCfg.CapturePoint.Add(k);
                }
            }

            string[] aiShipClassArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < aiShipClassArgs.Length; j++)
            {
                if (!aiShipClassArgs[j].Equals(string.Empty))
                {
                    int k = System.Convert.ToInt32(aiShipClassArgs[j]);
                    itemCfg.AIShipClass.Add(k);
                }
            }

            string[] winConditionArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < winConditionArgs.Length; j++)
            {
                if (!winConditionArgs[j].Equals(string.Empty))
                {
                    int k = Convert.ToInt32(winConditionArgs[j]);
                    itemCfg.WinCondition.Add(k);
                }
            }

            itemCfg.BattleMapUse = str[i++];

            // BGM pieces are stored as text, and only empty pieces are dropped.
            string[] bgmsAgrs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < bgmsAgrs.Length; j++)
            {
                if (!bgmsAgrs[j].Equals(string.Empty))
                {
                    string temp = bgmsAgrs[j];
                    itemCfg.BGMs.Add(temp);
                }
            }

            // Ten columns are read. More are logged with the path, and fewer fail earlier with
            // IndexOutOfRangeException.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
