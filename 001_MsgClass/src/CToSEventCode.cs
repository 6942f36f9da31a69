
/// <summary>
/// Command ids of the requests the client sends. An answer comes back under its request's cmd, so
/// each request shares its number with the SToCEventCode member its listeners wait on, and a
/// request the code names twice has one number. Ranges: 10xx login and session, 20xx player,
/// mail, officers, team, tasks and chat, 22xx ships, 24xx battle, 25xx store, 26xx inventory.
/// Numbers named in the code (member names, its logs) are kept.
/// </summary>
public enum CToSEventCode
{
    // Login and session
    S_Login = 1001,
    _1001_Login = 1001,
    S_HeartBeatData = 1002,
    S_UpdateCertStr = 1003,
    Req_SyncTime = 1004,

    // Player
    GetPlayerWarsInfo = 2001,
    GetPlayerShipInfo = 2002,
    GetPlayerShipDetail = 2004,
    GetPlayerTechInfo = 2005,
    UpdatePlayerName = 2006,
    C2S_UpdPlayerName = 2006,
    UpdatePlayerProgress = 2007,
    CheckAppearanceExpire = 2010,
    ReqCheckAppearanceExpire = 2010,
    GetPlayerAppearanceInfo = 2011,
    ReqBuyAppearance = 2012,
    ReqChangeAppearance = 2013,
    Req_RecoverFuel = 2015,

    // Mail
    Req_PlayerMails = 2016,
    GetMailsCount = 2017,
    DelMail_Req_2018 = 2018,
    Req_DelMail = 2018,
    ReadMails_2019 = 2019,
    GetMailAward_Req_2021 = 2021,
    Req_GetMailAward = 2021,

    // Officers
    c_get_player_officer_info = 2031,
    ReqModifyOfficer = 2032,
    Req_ModifyOfficer = 2032,
    c_trans_rank = 2033,

    // Team
    TeamMemberChangeStatus = 2041,
    GatherAllTeamMember = 2042,
    ChangeBattle = 2043,
    KickTeamMember = 2044,
    InviteJoinTeam = 2045,
    ChangeShip = 2046,

    // Tasks, activities, chat
    AchieveList = 2051,
    GetAchieveAward = 2052,
    AchieveUpdate = 2053,
    GetActAward = 2061,
    GetActInfo = 2062,
    Chat = 2071,

    // Ships
    UnLockClassType = 2201,
    Req_UnLockParts = 2202,
    CreateNewShip = 2203,
    SellShipR = 2204,
    Req_SellShip = 2204,
    EC_Req_ChangeAmmoSet = 2205,

    // Battle
    EnterBattle = 2401,
    ReqEnterBattle = 2401,
    LeaveBattle = 2402,
    HANDLE_LEAVE_BATTLE = 2402,
    HANDLE_BATTLE_READY = 2403,
    HANDLE_RECEIVE_OTHER_INFO_OK = 2405,
    HANDLE_SYNC_PLAYER_INFO = 2406,
    HANDLE_PLAYER_FIRE_GUN = 2407,
    HANDLE_CONFIRM_HIT = 2408,
    HANDLE_CONFIRM_NEXT_STAGE = 2411,
    HANDLE_HOLD_CAPTURE_POINT = 2413,
    HANDLE_REFRESH_TEAM_SCORE = 2418,
    Req_RefreshTeamScore = 2418,
    SweepMission = 2424,
    HANDLE_SHIP_COLLISION = 2427,

    // Store
    BuyProduct = 2501,
    BuyProductReq = 2501,
    Req_GetProductBuyData = 2504,

    // Inventory
    CMSG_ReqPlayerInventory = 2601,
    Req_ArrangeInventory = 2602,
}
