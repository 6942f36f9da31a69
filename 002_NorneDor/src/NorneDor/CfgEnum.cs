namespace NorneDor
{
    /// <summary>
    /// Values up to WarsScrollBar count up from zero by position; append new tables before the 5000
    /// block rather than inserting, or later codes shift.
    /// </summary>
    public enum CfgType
    {
        WarsStore = 0,  //战网商城
        StoreGroup,     //商城分组
        WarsItem,       //道具
        ServerRegion,   //区服大区
        Server,         //区服具体游戏服
        RandomShipName,     //随机船名
        WarsOfficer,    //军官
        WarsGrade,      //军衔
        WarsMission,    //关卡
        BattleDifficulty,   //难度
        WarsBattle,     //战役
        BattleDrop,     //掉落列表
        BattleDropItem, //掉落内容
        WarsWinCondition,   //破坏目标
        Nation,     //国家阵营
        WarsProperty,       //属性统一表格
        OfficerDialogue,    //军官对话
        FirstName,  //船名前缀
        SecondName, //船名后缀
        BadWords,       //屏蔽词
        WarsAI,        //战网机器人
        WarsShip,     //战网船只表
        WarsGun,      //战网武器表
        WarsGunName,    //战网武器名配置
        BattleChengHao, //称号
        ClassShipName,  //名字
        ClipName,       //动作
        Money,          //通用资源
        Dialogue,       //对白
        HarbourName,    //港口名字
        NPCName,        //名字组合
        OfficerDialog,  //军官对话
        ShipName,       //船名（已废弃）
        TypesShipDesc,  //船型战舰信息
        TypesShipName,  //船型名称和描述
        CommonErrCode,  //通用错误码
        WarsMultiPvp,   //五种插卡和比赛模式
        WarsBattleRoom, //对战大厅房间
        WarsAchieve,    //成就
        WarsTips,       //后方新闻
        ShipKindsName,  //船只种类
        WarsLvLimit,    //各种限制玩家等级
        WarsCapturePoint,   //夺控点
        WarsActivity,       //活动
        WarsAdsPic,         //后方新闻
        WarsPartType,       //改造部件类型
        WarsMail,           //邮件模板
        GlobalSetting,      //全局配置
        WarsRandomTable,    //随机数据描述表
        WarsShipMaxValue,   //战船最大值限制
        TechTreeNationGrid,   //科技树国家格子信息
        TechTreeShipItem,     //科技树船型升级信息
        WarsBattleEvent,    //动态事件中心
        WarsScrollBar,    //滚动条公告

        /// <summary>
        /// The second block restarts at 5000, so WarsRandomPackageGoods is 5001 and WarsAppearance
        /// is 5010.
        /// </summary>
        WarsPackageGoods = 5000,        //礼包
        WarsRandomPackageGoods,         //随机礼包
        WarsOfficerTransfer,            //军官调任
        WarsMissionAI,                  //关卡AI
        WarsMissionStage,               //关卡波次
        WarsSpawnPos,                   //随机点区域
        WarsCommon,                     //通用类型，客户端、后台配置表
        PlayerAchieveData,              //玩家成就数据
        WarsPart,                       //船只部件
        WarsStoreID,                    //商城商品ID配置
        WarsAppearance,                 //礼包外观配置
    }

    public enum ItemsPackageType
    {
        Normal,
        Package,
        RandomPackage,
    }

    /// <summary>
    /// 商品类型
    /// </summary>
    public enum GoodsType
    {
        /// <summary>
        /// Values are explicit, so reordering members leaves their codes unchanged; RMB sits apart
        /// at 1000.
        /// </summary>
        RANDOM_GOODS = 0,       //随机获得一种货物
        GOLD_MONEY = 1,         //军费
        NORMAL_MONEY = 2,       //操典
        ITEM = 3,               //道具
        DOCK_SLOT = 4,          //船坞舱位
        SHIP = 5,               //船只
        OFFICER = 6,            //军官
        GOODS_SLOT = 7,         //仓库舱位
        VIP = 8,                //VIP服务
        PRODUCT = 9,            //制造权
        FUEL = 10,              //燃料
        MEDAL = 11,             //功勋
        SPEAKER = 12,           //扩音器
        MOUTHCAR = 13,          //聊天气泡
        COATING = 14,           //涂装部件
        FLAG = 15,              //信号旗
        RMB = 1000,
    }

    public enum EventTimeCycleType
    {
        /// <summary>
        /// The attribute text holds the display label for each cycle; Day, Week and Month take 0, 1
        /// and 2 by position.
        /// </summary>
        [cfgEnumDescription("每天")]
        Day,
        [cfgEnumDescription("每周")]
        Week,
        [cfgEnumDescription("每月")]
        Month,
    }

    public enum WarsLvLimitType
    {
        /// <summary>
        /// Codes start at 2, and Destroyer is set to 3 explicitly, so Battleship becomes 4 and
        /// WipeOut 11.
        /// </summary>
        TechTree = 2,           //科技树
        Destroyer = 3,          //驱逐舰
        Battleship,             //战列舰
        Pvp,                    //海战平台（PVP）
        MakeTeam,               //编队
        Weapon,                 //研发武器
        Armor,                  //研发装甲
        Mission,                //战役
        Part,                   //装置
        WipeOut,                //消灭敌军
    }
}
