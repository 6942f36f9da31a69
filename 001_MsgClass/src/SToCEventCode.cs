
/// <summary>
/// Command ids of the answers and pushes the server sends. An answer carries its request's number
/// (see CToSEventCode); names for the same message share one number; a push that answers no
/// request has a number of its own.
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

    // Player, ships, officers, appearance
    GetPlayerWarsInfo = 1101,
    GetPlayerShipInfoList = 1102,
    GetPlayerShipInfo = 1103,
    GetPlayerShipDetail = 1104,
    UpdatePlayerName = 1106,
    UpdatePlayerProgress = 1107,
    PlayerWarsInfoChg = 1108,
    Ans_PlayerWarsInfoChg = 1108,
    HaveChangeMoney = 1110,
    UnlockScreen = 1111,
    UnLockNewShip = 1201,
    BuyNewShip = 1202,
    Res_SellShip = 1203,
    SellShipS = 1203,
    SellShipSuccess = 1203,
    Res_UnlockParts = 1204,
    Ans_ModifyOfficer = 1206,
    AnsModifyOfficer = 1206,
    s_modify_officer = 1206,
    s_get_player_officer_info = 1207,
    s_trans_rank = 1208,

    // Store and inventory
    Ans_BuyProduct = 1301,
    Ans_GetProductBuyData = 1302,
    Evt_ProductBuyData = 1303,
    Ans_PlayerInventory = 1304,
    Ans_ArrangeInventory = 1305,
    Ans_UpdateGoods = 1306,
    Ans_UseGoods = 1307,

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

    // Battle entry and teams
    REQ_LEAVE_BATTLE_RLT = 3002,
    SweepMission = 3003,

    // In battle
    REQ_PLAYER_FIRE_GUN_RLT = 3012,
    REQ_NEXT_STAGE_RLT = 3013,
    REQ_CONFIRM_HIT_RLT = 3014,
    Answer_ConfirmHit = 3014,
    REQ_SYNC_PLAYER_INFO_RLT = 3015,
    PLAYER_DEVICE_SHIP_COLLIDITION_RLT = 3016,
    effect_capturePointInfoUpdate = 3017,
    Rsp_RefreshTeamScore = 3018,
    REQ_PLAYER_BATTLE_INFO = 3020,
    Answer_PlayerBattleInfo = 3020,
    effect_playerEntrance = 3020,
    REQ_PLAYER_RESPAWN_RLT = 3021,
    SHIP_WRECK_RLT = 3022,
    effect_wreck = 3022,
    SHIP_DEBUFF_RLT = 3023,
    Answer_PlayerShipDebuff = 3023,
    SHIP_HP_CHANGE_RLT = 3024,
    Answer_ShipHPChange = 3024,
    REQ_BATTLE_OVER_RLT = 3025,
    BattleOver = 3025,

    // Tasks, activities, chat
    AchieveList = 4001,
    GetAchieveAward = 4002,
    Chat = 5001,
}
