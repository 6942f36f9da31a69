using System;
using System.Globalization;

namespace NorneDor
{
    /// <summary>
    /// A battle mode offered on one game server. GameType 1 is a mission, 2 PVP; BattleType is the value
    /// sent as Req_EnterBattle.battleType (DataType.BattleType). The settings after TipNormalMoney
    /// tune the battle scene (Wars_SceneManage.LoadBattleSettings).
    /// </summary>
    public class WarsBattleCfg : BaseCfg
    {
        public int ServerID; //游戏服
        public int GameType; //1战役 2对战
        public int BattleType; //战斗类型
        public int Order; //排序
        public string Name; //名称
        public string Desc; //描述
        public string Icon; //图标
        public int TipNormalMoney; //消耗银币
        public int TeamPlayerMaxNum; //最大人数
        public bool IsGetSilver; //可获得银币
        public bool IsGetMedal; //可获得功勋
        public float DisRate; //射击距离比例
        public bool UsePreAim; //预瞄
        public bool NotSlowDown; //低血量不减速
        public bool FullSight; //全视野
        public bool DisplayHP; //显示血条
        public bool SelfLock; //自动锁定
        public float WeaponReloadRate; //装填修正
        public bool AutoAim; //自动瞄准

        /// <summary>
        /// Fills item from one table row whose cells follow the field order, ID first and AutoAim
        /// last. path only labels the error logs.
        /// </summary>
        public override void string2Item<T>(string path, T item, string[] str)
        {
            bool isWarsBattleCfg = item is WarsBattleCfg;
            if (!isWarsBattleCfg)
            {
                DebugHandler.LogError("错误:传的参数类型不是WarsBattleCfg");
            }
            // A wrong type is only logged. as gives null for any other type, so the first write
            // below then throws NullReferenceException.
            WarsBattleCfg itemCfg = item as WarsBattleCfg;
            int i = 0;

            // An empty or non-numeric cell throws FormatException. A row shorter than 20 cells
            // throws IndexOutOfRangeException before the count check, so only extra cells reach
            // that log.
            itemCfg.ID = Convert.ToInt32(str[i++]);
            itemCfg.ServerID = Convert.ToInt32(str[i++]);
            itemCfg.GameType = Convert.ToInt32(str[i++]);
            itemCfg.BattleType = Convert.ToInt32(str[i++]);
            itemCfg.Order = Convert.ToInt32(str[i++]);
            itemCfg.Name = str[i++];
            itemCfg.Desc = str[i++];
            itemCfg.Icon = str[i++];
            itemCfg.TipNormalMoney = Convert.ToInt32(str[i++]);
            itemCfg.TeamPlayerMaxNum = Convert.ToInt32(str[i++]);
            // Flags: any number above 0 is true, so 0 and negatives read as false.
            itemCfg.IsGetSilver = Convert.ToInt32(str[i++]) > 0 ? true : false;
            itemCfg.IsGetMedal = Convert.ToInt32(str[i++]) > 0 ? true : false;
            // Invariant culture keeps the dot as the decimal separator whatever the device's
            // locale.
            itemCfg.DisRate = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
            itemCfg.UsePreAim = Convert.ToInt32(str[i++]) > 0 ? true : false;
            itemCfg.NotSlowDown = Convert.ToInt32(str[i++]) > 0 ? true : false;
            itemCfg.FullSight = Convert.ToInt32(str[i++]) > 0 ? true : false;
            itemCfg.DisplayHP = Convert.ToInt32(str[i++]) > 0 ? true : false;
            itemCfg.SelfLock = Convert.ToInt32(str[i++]) > 0 ? true : false;
            itemCfg.WeaponReloadRate = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
            itemCfg.AutoAim = Convert.ToInt32(str[i++]) > 0 ? true : false;

            // 20 columns are expected; other counts are logged and the row is kept.
            if (str.Length != i)
            {
                DebugHandler.LogError(path + "行列结构出错");
            }
        }
    }
}
