using System;
using System.Globalization;
using UnityEngine;

namespace NorneDor
{
    /// <summary>
    /// The capture point of a PVP map; the ID is the battle scene id (WarsMultiPvpCfg ID). Position
    /// is written as [x,y,z].
    /// </summary>
    public class WarsCapturePointCfg : BaseCfg
    {
        public int PointID; //占领点
        public float Radius; //半径
        public int CaptureTime; //占领所需秒数
        public int LoseTime; //失去所需秒数
        public Vector3 Position; //位置

        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsCapturePointCfg = item is WarsCapturePointCfg;
            if (!isWarsCapturePointCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsCapturePointCfg");
            }
            WarsCapturePointCfg itemCfg = item as WarsCapturePointCfg;
            int i = 0;

            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.PointID = Convert.ToInt32(str[i++]);
            itemCfg.Radius = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
            itemCfg.CaptureTime = Convert.ToInt32(str[i++]);
            itemCfg.LoseTime = Convert.ToInt32(str[i++]);
            string[] positionArgs = GetItemsFromArray(str[i++]);
            itemCfg.Position = new Vector3(Convert.ToSingle(positionArgs[0], CultureInfo.InvariantCulture), Convert.ToSingle(positionArgs[1], CultureInfo.InvariantCulture), Convert.ToSingle(positionArgs[2], CultureInfo.InvariantCulture));

            // 6 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
