
/// <summary>
/// Kind of a queued MessageBox; MessageBox.GotoNext closes every box of a kind. A kind named after
/// a request has that request's CToSEventCode number, so an error answer to the request, whose cmd
/// CommonFunc casts to this type, closes the waiting box of that request. Kinds tied to no request
/// stay below the command ids.
/// </summary>
public enum MessageBoxType
{
    None = 0,
    ConnectWeb = 1,
    GetServers = 2,
    CreateNameWaiting = 3,
    RequestDetailWaiting = 4,
    RequestTaskAwardWaiting = 5,
    GotoNextBattleStage = 6,
    ShowBattleResult = 7,
    UseItem = 8,

    Login = (int)CToSEventCode.S_Login,
    UnLockClassType = (int)CToSEventCode.UnLockClassType,
    CreateNewShip = (int)CToSEventCode.CreateNewShip,
    SellShipWaiting = (int)CToSEventCode.SellShipR,
    UnLockParts = (int)CToSEventCode.Req_UnLockParts,
    ModifyOfficerWaiting = (int)CToSEventCode.Req_ModifyOfficer,
    TransRankWaiting = (int)CToSEventCode.c_trans_rank,
    BuyProduct = (int)CToSEventCode.BuyProduct,
    ArrangeInventory = (int)CToSEventCode.Req_ArrangeInventory,
    PlayerMailsWaiting = (int)CToSEventCode.Req_PlayerMails,
    DelMailWaiting = (int)CToSEventCode.Req_DelMail,
    GetMailAwardWaiting = (int)CToSEventCode.Req_GetMailAward,
    EnterBattle = (int)CToSEventCode.EnterBattle,
    LeaveBattle = (int)CToSEventCode.LeaveBattle,
    SweepMission = (int)CToSEventCode.SweepMission,
}
