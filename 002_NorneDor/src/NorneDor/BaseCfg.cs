using System;

namespace NorneDor
{
    /// <summary>
    /// One row of a config table. CfgMgr creates a row object per line of the table and hands the
    /// tab-separated cells to string2Item, which each row class overrides to read its own columns.
    /// </summary>
    public class BaseCfg
    {
        public int ID;

        /// <summary>
        /// Reads the ID column only; row classes override this to read the rest of their columns.
        /// </summary>
        public virtual void string2Item<T>(string path, T item, string[] str)
        {
            BaseCfg itemCfg = item as BaseCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);

            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }

        /// <summary>
        /// Splits a list cell such as "[1,2,3]" into its pieces. The brackets are optional, an
        /// empty list "[]" gives one empty piece (callers skip empty pieces), and a null cell gives
        /// no pieces at all.
        /// </summary>
        public static string[] GetItemsFromArray(string str)
        {
            if (str == null)
            {
                return new string[0];
            }

            string content = str.Trim();
            if (content.StartsWith("["))
            {
                content = content.Substring(1);
            }
            if (content.EndsWith("]"))
            {
                content = content.Substring(0, content.Length - 1);
            }

            string[] items = content.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = items[i].Trim();
            }
            return items;
        }
    }
}
