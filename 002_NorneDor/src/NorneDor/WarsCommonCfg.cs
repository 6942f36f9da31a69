/*
 * Fills one WarsCommonCfg record from a table row that is already split into string columns. The
 * columns are read strictly left to right through the cursor i and each is converted into its
 * field. Four columns hold integer lists, and any of them may be the literal text "null" to mean
 * no entries. After the last read, the column count is compared with the cursor so that a row with
 * extra columns is reported along with the table path.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

namespace NorneDor
{
    public class WarsCommonCfg : BaseCfg
    {
        public int ClassType;
        public int MaxHp;
        public float MaxSpeed;
        public float MinSpeed;
        public int UnLockNormal;
        public int UnLockGold;
        public int CostNormal;
        public int Sell;
        public int BattleRating;
        public int RequiredLevel;
        public int Score;
        public int RespawnTime;
        public int CommonType;
        public float unlockNormalRate;
        public string TypeShipName;
        public string Describe;
        public List<int> CamoGold = new List<int>();
        public List<int> CamoREXP = new List<int>();
        public List<int> RequiredUpgrades = new List<int>();
        public List<int> Upgradables = new List<int>();

        /// <summary>
        /// The reads below fix the row layout, not the order in which the fields are declared. For
        /// example, CamoGold and CamoREXP are columns 3 and 4, ahead of MaxHp. TypeShipName and
        /// Describe are not read from the row at all.
        /// </summary>
        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsCommonCfg = item is WarsCommonCfg;
            if (!isWarsCommonCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsCommonCfg");
            }
            WarsCommonCfg itemCfg = item as WarsCommonCfg;
            // Every read uses str[i++], so adding or removing a table column means shifting every
            // read that comes after it.
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.ClassType = Convert.ToInt32(str[i++]);

            string camoGold = str[i++];
            // The exact text "null" leaves the list empty. Any other value goes through
            // GetItemsFromArray, and each non-empty piece is parsed as an int, so pieces 1,
            // (empty), 3 add 1 and 3.
            if (camoGold == "null")
            {
                itemCfg.CamoGold.Clear();
            }
            else
            {
                string[] camoGoldArgs = GetItemsFromArray(camoGold);
                for (int j = 0; j < camoGoldArgs.Length; j++)
                {
                    // Empty pieces are skipped because Convert.ToInt32 throws FormatException on
                    // an empty string.
                    if (!camoGoldArgs[j].Equals(string.Empty))
                    {
                        int k = Convert.ToInt32(camoGoldArgs[j]);
                        itemCfg.CamoGold.Add(k);
                    }
                }
            }

            string camOREXP = str[i++];
            if (camOREXP == "null")
            {
                itemCfg.CamoREXP.Clear();
            }
            else
            {
                string[] camoREXPArgs = GetItemsFromArray(camOREXP);
                for (int j = 0; j < camoREXPArgs.Length; j++)
                {
                    if (!camoREXPArgs[j].Equals(string.Empty))
                    {
                        int k = Convert.ToInt32(camoREXPArgs[j]);
                        itemCfg.CamoREXP.Add(k);
                    }
                }
            }

            itemCfg.MaxHp = Convert.ToInt32(str[i++]);
            // Float columns use the invariant culture, so "1.5" parses as 1.5 on any machine
            // locale. The int columns use Convert.ToInt32's current-culture default.
            itemCfg.MaxSpeed = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
            itemCfg.MinSpeed = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
            itemCfg.UnLockNormal = Convert.ToInt32(str[i++]);
            itemCfg.UnLockGold = Convert.ToInt32(str[i++]);
            itemCfg.CostNormal = Convert.ToInt32(str[i++]);
            itemCfg.Sell = Convert.ToInt32(str[i++]);
            itemCfg.BattleRating = Convert.ToInt32(str[i++]);
            itemCfg.RequiredLevel = Convert.ToInt32(str[i++]);
            itemCfg.Score = Convert.ToInt32(str[i++]);
            itemCfg.RespawnTime = Convert.ToInt32(str[i++]);

            string requiredUpgrades = str[i++];
            // This column and the next follow the same "null" rule as the camo columns. Pieces are
            // appended to the existing list.
            if (requiredUpgrades == "null")
            {
                itemCfg.RequiredUpgrades.Clear();
            }
            else
            {
                string[] requiredUpgradesArgs = GetItemsFromArray(requiredUpgrades);
                for (int j = 0; j < requiredUpgradesArgs.Length; j++)
                {
                    if (!requiredUpgradesArgs[j].Equals(string.Empty))
                    {
                        int k = Convert.ToInt32(requiredUpgradesArgs[j]);
                        itemCfg.RequiredUpgrades.Add(k);
                    }
                }
            }

            string upgradables = str[i++];
            if (upgradables == "null")
            {
                itemCfg.Upgradables.Clear();
            }
            else
            {
                string[] upgradablesArgs = GetItemsFromArray(upgradables);
                for (int j = 0; j < upgradablesArgs.Length; j++)
                {
                    if (!upgradablesArgs[j].Equals(string.Empty))
                    {
                        int k = Convert.ToInt32(upgradablesArgs[j]);
                        itemCfg.Upgradables.Add(k);
                    }
                }
            }

            itemCfg.CommonType = Convert.ToInt32(str[i++]);
            itemCfg.unlockNormalRate = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);

            // Nineteen reads leave i at 19. A longer row is logged with the path, while a shorter
            // one has already thrown IndexOutOfRangeException at one of the reads above.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
