
/// <summary>
/// Command ids of the requests the client sends. An answer comes back under its request's cmd, so
/// each request shares its number with the SToCEventCode member its listeners wait on, and a
/// request the code names twice has one number. Names that carry a number take that number.
/// </summary>
public enum CToSEventCode
{
    // Login and session
    S_Login = 1001,
    _1001_Login = 1001,
    S_HeartBeatData = 1002,
    S_UpdateCertStr = 1003,
    Req_SyncTime = 1004,

    // Player, ships, officers, appearance
    GetPlayerShipInfo = 1102,
    GetPlayerShipDetail = 1104,
    GetPlayerTechInfo = 1105,
    UpdatePlayerName = 1106,
    C2S_UpdPlayerName = 1106,
    UpdatePlayerProgress = 1107,
    Req_RecoverFuel = 1108,
    GetPlayerAppearanceInfo = 1112,
    CheckAppearanceExpire = 1113,
    ReqCheckAppearanceExpire = 1113,
    ReqBuyAppearance = 1114,
    ReqChangeAppearance = 1115,
    UnLockClassType = 1201,
    CreateNewShip = 1202,
    SellShipR = 1203,
    Req_SellShip = 1203,
    Req_UnLockParts = 1204,
    ChangeShip = 1205,
    ReqModifyOfficer = 1206,
    Req_ModifyOfficer = 1206,
    c_get_player_officer_info = 1207,
    c_trans_rank = 1208,
    EC_Req_ChangeAmmoSet = 1209,

    // Store and inventory
    BuyProduct = 1301,
    BuyProductReq = 1301,
    Req_GetProductBuyData = 1302,
    CMSG_ReqPlayerInventory = 1304,
    Req_ArrangeInventory = 1305,

    // Mail
    Req_PlayerMails = 2016,
    GetMailsCount = 2017,
    DelMail_Req_2018 = 2018,
    Req_DelMail = 2018,
    ReadMails_2019 = 2019,
    GetMailAward_Req_2021 = 2021,
    Req_GetMailAward = 2021,

    // Battle entry and teams
    EnterBattle = 3001,
    ReqEnterBattle = 3001,
    LeaveBattle = 3002,
    HANDLE_LEAVE_BATTLE = 3002,
    SweepMission = 3003,
    TeamMemberChangeStatus = 3004,
    GatherAllTeamMember = 3005,
    ChangeBattle = 3006,
    KickTeamMember = 3007,
    InviteJoinTeam = 3008,

    // In battle
    HANDLE_BATTLE_READY = 3010,
    HANDLE_RECEIVE_OTHER_INFO_OK = 3011,
    HANDLE_PLAYER_FIRE_GUN = 3012,
    HANDLE_CONFIRM_NEXT_STAGE = 3013,
    HANDLE_CONFIRM_HIT = 3014,
    HANDLE_SYNC_PLAYER_INFO = 3015,
    HANDLE_SHIP_COLLISION = 3016,
    HANDLE_HOLD_CAPTURE_POINT = 3017,
    HANDLE_REFRESH_TEAM_SCORE = 3018,
    Req_RefreshTeamScore = 3018,

    // Tasks, activities, chat
    AchieveList = 4001,
    GetAchieveAward = 4002,
    AchieveUpdate = 4003,
    GetActAward = 4011,
    Chat = 5001,
}
