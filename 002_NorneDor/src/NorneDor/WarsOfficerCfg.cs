/*
 * Fills the officer held by the config entry from one table row, not fields of the config itself.
 * string2Item walks the columns left to right with the running index i. The three list columns are
 * split by GetItemsFromArray into integer lists, and empty pieces are skipped. Floats are parsed
 * with the invariant culture.
 */
using System;
using System.Globalization;

namespace NorneDor
{
    /// <summary>
    /// An officer. The row is kept as a WarsOfficerInfo so WarsOfficerInfo.SetItem can copy from
    /// it; PropertyID, Property and GrowUpRate are parallel lists.
    /// </summary>
    public class WarsOfficerCfg : BaseCfg
    {
        /// <summary>
        /// string2Item adds to this object's PropertyID, Property and GrowUpRate lists without
        /// creating them, and never clears them, so filling one instance twice appends the second
        /// row's values after the first.
        /// </summary>
        public WarsOfficerInfo OfficerData = new WarsOfficerInfo();

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsOfficerCfg = item is WarsOfficerCfg;
            if (!isWarsOfficerCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsOfficerCfg");
            }
            WarsOfficerCfg itemCfg = item as WarsOfficerCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            // The ID is copied in so OfficerData carries its own id when it is used apart from the
            // config.
            itemCfg.OfficerData.ID = itemCfg.ID;
            // Job and Nation are written as their numbers.
            itemCfg.OfficerData.Job = (WarsOfficerInfo.JobType)Convert.ToInt32(str[i++]);
            itemCfg.OfficerData.OfficerName = str[i++];
            itemCfg.OfficerData.Nation = (PlayerData.NationType)Convert.ToInt32(str[i++]);
            itemCfg.OfficerData.LvLimit = Convert.ToInt32(str[i++]);
            itemCfg.OfficerData.Rank = Convert.ToInt32(str[i++]);
            itemCfg.OfficerData.RankLimit = Convert.ToInt32(str[i++]);
            itemCfg.OfficerData.SkillID = Convert.ToInt32(str[i++]);

            // An empty cell yields an empty list. Entries pair up by position across the three
            // lists, so an empty piece skipped in only one column shifts the pairing of every
            // later entry.
            string[] propertyIDArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < propertyIDArgs.Length; j++)
            {
                if (!propertyIDArgs[j].Equals(string.Empty))
                {
                    int k = Convert.ToInt32(propertyIDArgs[j]);
                    itemCfg.OfficerData.PropertyID.Add(k);
                }
            }

            string[] propertyArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < propertyArgs.Length; j++)
            {
                if (!propertyArgs[j].Equals(string.Empty))
                {
                    int k = Convert.ToInt32(propertyArgs[j]);
                    itemCfg.OfficerData.Property.Add(k);
                }
            }

            // Growth rates are whole numbers here; Convert.ToInt32 throws FormatException on a
            // piece like "1.5".
            string[] growUpRateArgs = GetItemsFromArray(str[i++]);
            for (int j = 0; j < growUpRateArgs.Length; j++)
            {
                if (!growUpRateArgs[j].Equals(string.Empty))
                {
                    int k = Convert.ToInt32(growUpRateArgs[j]);
                    itemCfg.OfficerData.GrowUpRate.Add(k);
                }
            }

            itemCfg.OfficerData.TransferItem = Convert.ToInt32(str[i++]);
            itemCfg.OfficerData.TransferID = Convert.ToInt32(str[i++]);
            // The invariant culture makes "0.5" read as one half even where the system locale
            // writes decimals with a comma.
            itemCfg.OfficerData.DeathRate = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
            itemCfg.OfficerData.IconID = str[i++];

            // Fifteen columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
