
/// <summary>
/// Command ids of the answers and pushes the server sends. An answer carries its request's number
/// (see CToSEventCode); names for the same message share one number; a push that answers no
/// request has a number of its own in its range.
/// </summary>
public enum SToCEventCode
{
    // Login and session
    C_Login = 1001,
    _1001_Login = 1001,
    C_HeartBeatData = 1002,
    C_UpdateCertStr = 1003,
    Ans_SyncTime = 1004,
    _1007_RecommendServer = 1007,

    // Player
    GetPlayerWarsInfo = 2001,
    GetPlayerShipInfoList = 2002,
    GetPlayerShipInfo = 2003,
    GetPlayerShipDetail = 2004,
    GetPlayerTechInfo = 2005,
    UpdatePlayerName = 2006,
    UpdatePlayerProgress = 2007,
    HaveChangeMoney = 2008,
    UnlockScreen = 2009,
    PlayerWarsInfoChg = 2015,
    Ans_PlayerWarsInfoChg = 2015,

    // Mail
    Ans_PlayerMails = 2016,
    NTYC_NotifyPlayerMails = 2016,
    NTYC_NotifyPlayerMailsCount = 2017,
    DelMail_Ans_2018 = 2018,
    Ans_DelMail = 2018,
    Ans_NotifyNewMail = 2020,
    NTYC_NotifyNewMail = 2020,
    GetMailAward_Ans_2021 = 2021,
    Ans_GetMailAward = 2021,

    // Officers
    s_get_player_officer_info = 2031,
    Ans_ModifyOfficer = 2032,
    AnsModifyOfficer = 2032,
    s_modify_officer = 2032,
    s_trans_rank = 2033,

    // Team: the answers under the requests' numbers; TeamInfo is the whole team, pushed to every
    // member whenever it changes
    TeamInfo = 2040,
    GatherAllTeamMember = 2042,
    ChangeBattle = 2043,

    // Tasks, activities, chat
    AchieveList = 2051,
    GetAchieveAward = 2052,
    GetActAward = 2061,
    GetActInfo = 2062,
    Chat = 2071,

    // Ships
    UnLockNewShip = 2201,
    Res_UnlockParts = 2202,
    BuyNewShip = 2203,
    Res_SellShip = 2204,
    SellShipS = 2204,
    SellShipSuccess = 2204,

    // Battle: StartBattle is pushed when the battle a player entered begins
    StartBattle = 2400,
    EnterBattle = 2401,
    REQ_LEAVE_BATTLE_RLT = 2402,
    REQ_PLAYER_BATTLE_INFO = 2404,
    Answer_PlayerBattleInfo = 2404,
    effect_playerEntrance = 2404,
    REQ_SYNC_PLAYER_INFO_RLT = 2406,
    REQ_PLAYER_FIRE_GUN_RLT = 2407,
    REQ_CONFIRM_HIT_RLT = 2408,
    Answer_ConfirmHit = 2408,
    SHIP_WRECK_RLT = 2409,
    effect_wreck = 2409,
    REQ_NEXT_STAGE_RLT = 2410,
    REQ_BATTLE_OVER_RLT = 2412,
    BattleOver = 2412,
    effect_capturePointInfoUpdate = 2413,
    Rsp_RefreshTeamScore = 2418,
    REQ_PLAYER_RESPAWN_RLT = 2419,
    SweepMission = 2424,
    SHIP_DEBUFF_RLT = 2425,
    Answer_PlayerShipDebuff = 2425,
    SHIP_HP_CHANGE_RLT = 2426,
    Answer_ShipHPChange = 2426,
    PLAYER_DEVICE_SHIP_COLLIDITION_RLT = 2427,

    // Store
    Ans_BuyProduct = 2501,
    Ans_GetProductBuyData = 2504,
    Evt_ProductBuyData = 2505,

    // Inventory
    Ans_PlayerInventory = 2601,
    Ans_ArrangeInventory = 2602,
    Ans_UpdateGoods = 2603,
    Ans_UseGoods = 2604,
}
