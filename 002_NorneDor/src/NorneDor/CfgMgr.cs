/*
 * Reads tab-separated config tables from the "cfg" asset bundle and files them in typed
 * dictionaries for lookup by table type and ID. ReadTable splits a table into cell arrays with
 * their file line numbers. ReadRows turns each line into a row object through string2Item, and
 * LoadUnique or LoadMultiple then files the rows by ID. The lookup methods cast the stored object
 * back to the dictionary type, so they only work with the row type the table was loaded with. Text
 * tables skip the row classes and write their cells straight into dictionaries the caller owns.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NorneDor
{
    /// <summary>
    /// Holds the config tables. Init reads every table the game uses from the "cfg" bundle: one
    /// text asset per table, named after its row class (WarsItemCfg, WarsScrollBar, ...; the random
    /// table is WarsRandomTable, as Wars_MissionData.WriteToFile names it). A table is tab-separated
    /// with one header line, and each further line becomes one row object through string2Item.
    /// Unique tables are keyed by the row ID; multiple tables keep every row under its ID (the
    /// mission, package, ship class ... the rows belong to), in file order. Three plain text tables
    /// fill the text dictionaries of Wars_Values: Strings, TypesShipName and NPCName.
    /// </summary>
    public class CfgMgr : Singleton<CfgMgr>
    {
        /// <summary>
        /// Each value is a Dictionary&lt;int, T&gt; for the row type loaded under that key. It is
        /// stored as object because every table has a different row type.
        /// </summary>
        private Dictionary<CfgType, object> m_UniqueDic = new Dictionary<CfgType, object>();
        /// <summary>
        /// Each value is a Dictionary&lt;int, List&lt;T&gt;&gt; that keeps every row sharing an ID.
        /// </summary>
        private Dictionary<CfgType, object> m_MultipleDic = new Dictionary<CfgType, object>();

        public void Init()
        {
            // Init starts from empty stores, so calling it again rebuilds every table instead of
            // adding to the old ones.
            m_UniqueDic.Clear();
            m_MultipleDic.Clear();

            LoadUnique<WarsStoreCfg>(CfgType.WarsStore, "WarsStoreCfg");
            LoadUnique<StoreGroupCfg>(CfgType.StoreGroup, "StoreGroupCfg");
            LoadUnique<WarsItemCfg>(CfgType.WarsItem, "WarsItemCfg");
            LoadUnique<RandomShipNameCfg>(CfgType.RandomShipName, "RandomShipNameCfg");
            LoadUnique<WarsOfficerCfg>(CfgType.WarsOfficer, "WarsOfficerCfg");
            LoadUnique<WarsGradeCfg>(CfgType.WarsGrade, "WarsGradeCfg");
            LoadUnique<WarsMissionCfg>(CfgType.WarsMission, "WarsMissionCfg");
            LoadUnique<WarsBattleCfg>(CfgType.WarsBattle, "WarsBattleCfg");
            LoadUnique<WarsWinConditionCfg>(CfgType.WarsWinCondition, "WarsWinConditionCfg");
            LoadUnique<NationCfg>(CfgType.Nation, "NationCfg");
            LoadUnique<WarsPropertyCfg>(CfgType.WarsProperty, "WarsPropertyCfg");
            LoadUnique<FirstNameCfg>(CfgType.FirstName, "FirstNameCfg");
            LoadUnique<SecondNameCfg>(CfgType.SecondName, "SecondNameCfg");
            LoadUnique<BadWordsCfg>(CfgType.BadWords, "BadWordsCfg");
            LoadUnique<WarsGunNameCfg>(CfgType.WarsGunName, "WarsGunNameCfg");
            LoadUnique<CommonErrCodeCfg>(CfgType.CommonErrCode, "CommonErrCodeCfg");
            LoadUnique<WarsMultiPvpCfg>(CfgType.WarsMultiPvp, "WarsMultiPvpCfg");
            LoadUnique<WarsAchieveCfg>(CfgType.WarsAchieve, "WarsAchieveCfg");
            LoadUnique<WarsTipsCfg>(CfgType.WarsTips, "WarsTipsCfg");
            LoadUnique<WarsLvLimitCfg>(CfgType.WarsLvLimit, "WarsLvLimitCfg");
            LoadUnique<WarsCapturePointCfg>(CfgType.WarsCapturePoint, "WarsCapturePointCfg");
            LoadUnique<WarsPartTypeCfg>(CfgType.WarsPartType, "WarsPartTypeCfg");
            LoadUnique<WarsMailCfg>(CfgType.WarsMail, "WarsMailCfg");
            LoadUnique<GlobalSettingCfg>(CfgType.GlobalSetting, "GlobalSettingCfg");
            LoadUnique<WarsRandomTableCfg>(CfgType.WarsRandomTable, "WarsRandomTable");
            LoadUnique<WarsShipMaxValueCfg>(CfgType.WarsShipMaxValue, "WarsShipMaxValueCfg");
            LoadUnique<WarsScrollBar>(CfgType.WarsScrollBar, "WarsScrollBar");

            LoadMultiple<WarsPackageGoodsCfg>(CfgType.WarsPackageGoods, "WarsPackageGoodsCfg");
            LoadMultiple<WarsOfficerTransferCfg>(CfgType.WarsOfficerTransfer, "WarsOfficerTransferCfg");
            LoadMultiple<WarsMissionAICfg>(CfgType.WarsMissionAI, "WarsMissionAICfg");
            LoadMultiple<WarsMissionStageCfg>(CfgType.WarsMissionStage, "WarsMissionStageCfg");
            LoadMultiple<WarsPartCfg>(CfgType.WarsPart, "WarsPartCfg");
            LoadMultiple<WarsAppearanceCfg>(CfgType.WarsAppearance, "WarsAppearanceCfg");
            LoadMultiple<WarsActivityCfg>(CfgType.WarsActivity, "WarsActivityCfg");

            // Text tables that fill the Wars_Values dictionaries: strings (ID, Text), ship class
            // names (ShipClass, Name, Desc, Path) and the names of computer-controlled ships (ID,
            // Name).
            LoadTextTable("Strings", 2, Wars_Values.stringsDic, null, null);
            // A line "5\tName\tDesc\tPath" stores Name, Desc and Path under key 5 in the three
            // dictionaries.
            LoadTextTable("TypesShipName", 4, Wars_Values.typesShipNameDic, Wars_Values.typesShipDescDic, Wars_Values.typesShipPathDic);
            LoadTextTable("NPCName", 2, Wars_Values.npcNameDic, null, null);
        }

        /// <summary>
        /// Gives null when the table was never loaded, when T is not the row type it was loaded
        /// with, or when the ID is absent. A missing ID never throws.
        /// </summary>
        public T GetFromUniqueDic<T>(CfgType type, int id) where T : BaseCfg
        {
            Dictionary<int, T> dic = GetUniqueDic<T>(type);
            T cfg = null;
            if (dic != null)
            {
                dic.TryGetValue(id, out cfg);
            }
            return cfg;
        }

        public Dictionary<int, T> GetUniqueDic<T>(CfgType type) where T : BaseCfg
        {
            object dic;
            if (m_UniqueDic.TryGetValue(type, out dic))
            {
                // The cast gives null for a different T. Asking for WarsItem as BaseCfg fails
                // because Dictionary<int, WarsItemCfg> is not a Dictionary<int, BaseCfg>.
                return dic as Dictionary<int, T>;
            }
            return null;
        }

        /// <summary>
        /// All rows filed under key, or null when the table holds none.
        /// </summary>
        public List<T> GetFromMultipleDic<T>(CfgType type, int key) where T : BaseCfg
        {
            Dictionary<int, List<T>> dic = GetMultipleDic<T>(type);
            List<T> list = null;
            if (dic != null)
            {
                // The list returned is the stored one, so a caller that changes it changes the
                // table for every later lookup.
                dic.TryGetValue(key, out list);
            }
            return list;
        }

        public Dictionary<int, List<T>> GetMultipleDic<T>(CfgType type) where T : BaseCfg
        {
            object dic;
            if (m_MultipleDic.TryGetValue(type, out dic))
            {
                return dic as Dictionary<int, List<T>>;
            }
            return null;
        }

        private void LoadUnique<T>(CfgType type, string fileName) where T : BaseCfg, new()
        {
            Dictionary<int, T> dic = new Dictionary<int, T>();
            // The dictionary is stored before any reading. A missing or empty table therefore
            // still leaves an empty dictionary, and its lookups give null instead of failing.
            m_UniqueDic[type] = dic;

            List<T> rows = ReadRows<T>(fileName);
            for (int i = 0; i < rows.Count; i++)
            {
                // IDs must be unique here. On a repeated ID, Add throws, and the exception leaves
                // Init without loading the tables after this one.
                dic.Add(rows[i].ID, rows[i]);
            }
        }

        private void LoadMultiple<T>(CfgType type, string fileName) where T : BaseCfg, new()
        {
            Dictionary<int, List<T>> dic = new Dictionary<int, List<T>>();
            m_MultipleDic[type] = dic;

            List<T> rows = ReadRows<T>(fileName);
            for (int i = 0; i < rows.Count; i++)
            {
                List<T> list;
                // Rows sharing an ID collect in file order. Rows with IDs 3, 3, 7 give key 3 two
                // rows and key 7 one.
                if (!dic.TryGetValue(rows[i].ID, out list))
                {
                    list = new List<T>();
                    dic.Add(rows[i].ID, list);
                }
                list.Add(rows[i]);
            }
        }

        private List<T> ReadRows<T>(string fileName) where T : BaseCfg, new()
        {
            List<T> rows = new List<T>();
            List<int> lineNumbers;
            List<string[]> lines = ReadTable(fileName, out lineNumbers);
            if (lines == null)
            {
                return rows;
            }

            for (int i = 0; i < lines.Count; i++)
            {
                T item = new T();
                // The label reads like "WarsItemCfg(12)", so string2Item's error logs point at the
                // file line. The new row is both the receiver and the item it fills.
                item.string2Item<T>(fileName + "(" + lineNumbers[i] + ")", item, lines[i]);
                rows.Add(item);
            }
            return rows;
        }

        private void LoadTextTable(string fileName, int columns, Dictionary<int, string> first, Dictionary<int, string> second, Dictionary<int, string> third)
        {
            // The dictionaries are cleared before reading, so a missing table leaves them empty
            // and not holding older text.
            first.Clear();
            if (second != null)
            {
                second.Clear();
            }
            if (third != null)
            {
                third.Clear();
            }

            List<int> lineNumbers;
            List<string[]> lines = ReadTable(fileName, out lineNumbers);
            if (lines == null)
            {
                return;
            }

            for (int i = 0; i < lines.Count; i++)
            {
                string[] cells = lines[i];
                string path = fileName + "(" + lineNumbers[i] + ")";
                int id;
                // A line with the wrong cell count or a non-integer first cell is logged and
                // skipped. Row-class tables instead log and keep such a line.
                if (cells.Length != columns || !int.TryParse(cells[0], out id))
                {
                    DebugHandler.LogError(path + "行列结构出错");
                    continue;
                }

                // Indexer assignment lets a later line with the same ID replace an earlier one
                // rather than throw.
                first[id] = cells[1];
                if (second != null)
                {
                    second[id] = cells[2];
                }
                if (third != null)
                {
                    third[id] = cells[3];
                }
            }
        }

        /// <summary>
        /// The cells of every line after the header, with their line numbers (the header is line
        /// 1); blank lines are skipped. Null when the bundle holds no such table.
        /// </summary>
        private List<string[]> ReadTable(string fileName, out List<int> lineNumbers)
        {
            lineNumbers = new List<int>();
            TextAsset asset = Wars_Values.ab_handler.LoadObject(LoadAssetType.cfg, fileName) as TextAsset;
            if (asset == null)
            {
                DebugHandler.LogError("错误:cfg中找不到配置表" + fileName);
                return null;
            }

            // Splitting on '\n' alone covers both '\n' and "\r\n" endings; the '\r' is trimmed per
            // line below.
            string[] lines = asset.text.TrimStart('\uFEFF').Split('\n');
            List<string[]> result = new List<string[]>();
            // Index 0 is the header line, so reading starts at 1.
            for (int i = 1; i < lines.Length; i++)
            {
                // Without this trim, the last cell of each line would end in '\r' under "\r\n"
                // endings, and it would then fail int parsing or compare unequal.
                string line = lines[i].TrimEnd('\r');
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                // Splitting on tabs keeps empty cells: "5\t\tx" gives three cells with an empty
                // middle one. Column-count checks therefore count trailing empty cells too.
                result.Add(line.Split('\t'));
                lineNumbers.Add(i + 1);
            }
            return result;
        }
    }
}
