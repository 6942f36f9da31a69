using System.Collections.Generic;
using MsgClass;
using UnityEngine;

/// <summary>
/// Glue between the network layer and EventClass: Init registers with NetManager for the answers,
/// pushes and errors that EventClass listeners wait on and hands each one to
/// EventClass.TriggerEvent / TriggerErrorEvent under its cmd; Destroy undoes that. Answers the game
/// re-raises into EventClass itself (Wars_SceneManage: the player battle info and the respawn
/// error) are left to it. Also sends the chat, activity, achievement and ship-detail requests and
/// keeps the received chat lines, and keeps in Wars_Values.p_data, before the listeners hear of
/// them, the player's wars info (the login asks for it before the menu that listens exists) and
/// its changes, the store purchase records, the inventory and the mails, as it keeps the ship,
/// officer, task and activity answers (_keepShipsOfficersTasks); a battle's result waits in
/// ReceiveDataHandler.battleResultQueue for the menu's result panel. An UnlockScreen closes the
/// waiting box of the request it names (MessageBoxType numbers are the request numbers); the
/// leader's gather takes a member to the battle start panel (_answerGather).
/// </summary>
public class ServerEventMgr : Singleton<ServerEventMgr>
{
    public delegate void UpdateChatChannelDel(Ans_Chat chatInfo);

    /// <summary>
    /// Raised for every new chat line, after it has been stored.
    /// </summary>
    public UpdateChatChannelDel updateChatChannel;

    /// <summary>
    /// Menu lines shown besides the world line, and lines shown in battle, at most.
    /// </summary>
    public const int MaxMenuChats = 2;
    public const int MaxBattleChats = 3;

    private static readonly SToCEventCode[] _answerCodes = new SToCEventCode[]
    {
        SToCEventCode._1001_Login,
        SToCEventCode._1007_RecommendServer,
        SToCEventCode.GetPlayerWarsInfo,
        SToCEventCode.GetPlayerShipInfo,
        SToCEventCode.GetPlayerShipDetail,
        SToCEventCode.PlayerWarsInfoChg,
        SToCEventCode.HaveChangeMoney,
        SToCEventCode.UnlockScreen,
        SToCEventCode.UnLockNewShip,
        SToCEventCode.BuyNewShip,
        SToCEventCode.Res_SellShip,
        SToCEventCode.Res_UnlockParts,
        SToCEventCode.Ans_ModifyOfficer,
        SToCEventCode.s_get_player_officer_info,
        SToCEventCode.s_trans_rank,
        SToCEventCode.Ans_BuyProduct,
        SToCEventCode.Ans_GetProductBuyData,
        SToCEventCode.Evt_ProductBuyData,
        SToCEventCode.Ans_PlayerInventory,
        SToCEventCode.Ans_ArrangeInventory,
        SToCEventCode.Ans_UpdateGoods,
        SToCEventCode.Ans_UseGoods,
        SToCEventCode.Ans_PlayerMails,
        SToCEventCode.NTYC_NotifyPlayerMailsCount,
        SToCEventCode.Ans_DelMail,
        SToCEventCode.Ans_NotifyNewMail,
        SToCEventCode.Ans_GetMailAward,
        SToCEventCode.GatherAllTeamMember,
        SToCEventCode.ChangeBattle,
        SToCEventCode.SweepMission,
        SToCEventCode.REQ_LEAVE_BATTLE_RLT,
        SToCEventCode.effect_capturePointInfoUpdate,
        SToCEventCode.Rsp_RefreshTeamScore,
        SToCEventCode.SHIP_WRECK_RLT,
        SToCEventCode.BattleOver,
        SToCEventCode.AchieveList,
        SToCEventCode.GetPlayerTechInfo,
        SToCEventCode.GetActInfo,
        SToCEventCode.GetActAward,
    };

    private static readonly SToCEventCode[] _errorCodes = new SToCEventCode[]
    {
        SToCEventCode.Res_SellShip,
        SToCEventCode.SweepMission,
        SToCEventCode.AchieveList,
    };

    private bool _isInited = false;

    public void Init()
    {
        if (_isInited)
        {
            return;
        }
        _isInited = true;
        // Several names share one number; each number is registered once, so an answer is handed
        // on once.
        foreach (SToCEventCode code in _distinct(_answerCodes))
        {
            NetManager.AddListener(code, _receiveAnswer);
        }
        foreach (SToCEventCode code in _distinct(_errorCodes))
        {
            NetManager.AddErrorListener(code, _receiveError);
        }
        NetManager.AddListener(SToCEventCode.Chat, _receiveChat);
        ReceiveDataHandler.Init();
    }

    public void Destroy()
    {
        if (!_isInited)
        {
            return;
        }
        _isInited = false;
        foreach (SToCEventCode code in _distinct(_answerCodes))
        {
            NetManager.RemoveListener(code, _receiveAnswer);
        }
        foreach (SToCEventCode code in _distinct(_errorCodes))
        {
            NetManager.RemoveErrorListener(code, _receiveError);
        }
        NetManager.RemoveListener(SToCEventCode.Chat, _receiveChat);
        ReceiveDataHandler.Destroy();
    }

    /// <summary>
    /// Sends a chat line on channel; param is the line's kind as the callers give it (1 a quick
    /// message, 3 a typed one) and toPlayerID/toPlayerName the addressee where there is one.
    /// </summary>
    public void RequestChatInfo(int channel, string msg, int param, int toPlayerID, string toPlayerName)
    {
        Req_Chat req = new Req_Chat();
        req.channel = channel;
        req.msg = msg;
        req.param = param;
        req.toPlayerID = toPlayerID;
        req.toPlayerName = toPlayerName;
        NetManager.Send(req, CToSEventCode.Chat);
    }

    /// <summary>
    /// Stores a chat line (from the server or made locally) where the chat strips read it and
    /// raises updateChatChannel. In battle it joins the battle lines; in the menus a world line
    /// replaces the world line and others join the other lines. The oldest line goes when a list
    /// is full.
    /// </summary>
    public void AddNewChatInfo(Ans_Chat chatInfo)
    {
        PlayerData data = Wars_Values.p_data;
        List<Ans_Chat> channelList;
        if (!data.chatInfoDic.TryGetValue(chatInfo.channel, out channelList))
        {
            channelList = new List<Ans_Chat>();
            data.chatInfoDic.Add(chatInfo.channel, channelList);
        }
        channelList.Add(chatInfo);

        if (Application.loadedLevelName == "BattleMap01")
        {
            _addLimited(data.ansChatsForBattle, chatInfo, MaxBattleChats);
        }
        else if (chatInfo.channel == (int)ChatInfo.ChatChannel.WORLD)
        {
            data.world_AnsChatForMenu = chatInfo;
        }
        else
        {
            _addLimited(data.other_AnsChatsForMenu, chatInfo, MaxMenuChats);
        }

        if (updateChatChannel != null)
        {
            updateChatChannel(chatInfo);
        }
    }

    /// <summary>
    /// Rebuilds the local check list of the player's activities from the list the server sent.
    /// </summary>
    public void FirstUpdatePlayerActInfoList()
    {
        PlayerData data = Wars_Values.p_data;
        data.m_SpecPlayerActInfoList.Clear();
        data.m_SpecPlayerActInfoList.AddRange(data.PlayerActInfoList);
    }

    public void RequestGetActAward(int actID, string param, int actType)
    {
        Req_getActAward req = new Req_getActAward();
        req.actID = actID;
        req.param = param;
        req.actType = actType;
        NetManager.Send(req, CToSEventCode.GetActAward);
    }

    /// <summary>
    /// Reports the achievement whose id is taskType's value as reached.
    /// </summary>
    public void RequestAchieveCompleted(TaskType taskType)
    {
        Req_AchieveUpdate req = new Req_AchieveUpdate();
        req.id = (int)taskType;
        NetManager.Send(req, CToSEventCode.AchieveUpdate);
    }

    public void RequestShipDetail(int dockID)
    {
        Req_GetPlayerShipDetail req = new Req_GetPlayerShipDetail();
        req.dockID = dockID;
        NetManager.Send(req, CToSEventCode.GetPlayerShipDetail);
    }

    private void _receiveAnswer(SessionData sd)
    {
        // An answer with nothing in it arrives as an empty body, which reads as null.
        PlayerData data = Wars_Values.p_data;
        switch ((SToCEventCode)sd.cmd)
        {
            case SToCEventCode.GetPlayerWarsInfo:
                _keepPlayerWarsInfo(sd.getData<Ans_GetPlayerWarsInfo>());
                break;
            case SToCEventCode.PlayerWarsInfoChg:
                _keepPlayerWarsInfoChg(sd.getData<Ans_PlayerWarsInfoChg>());
                break;
            case SToCEventCode.Ans_GetProductBuyData:
                Ans_GetProductBuyData buyData = sd.getData<Ans_GetProductBuyData>();
                data.productBuyDataList.Clear();
                data.productBuyDataList.AddRange(buyData != null ? buyData.productBuyData : new List<ProductBuyData>());
                break;
            case SToCEventCode.Evt_ProductBuyData:
                _keepProductBuyData(sd.getData<ProductBuyData>());
                break;
            case SToCEventCode.Ans_PlayerInventory:
            case SToCEventCode.Ans_ArrangeInventory:
                Ans_PlayerInventory inventory = sd.getData<Ans_PlayerInventory>();
                data.ItemList.Clear();
                _keepGoods(inventory != null ? inventory.playerGoodsInfo : new List<PlayerGoodsInfo>());
                break;
            case SToCEventCode.Ans_UpdateGoods:
                Ans_UpdateGoods update = sd.getData<Ans_UpdateGoods>();
                _keepGoods(update != null ? update.playerGoodsInfo : new List<PlayerGoodsInfo>());
                break;
            case SToCEventCode.Ans_PlayerMails:
                Ans_PlayerMails mails = sd.getData<Ans_PlayerMails>();
                data.MailDic.Clear();
                _keepMails(mails != null ? mails.mail : new List<MailInfo>());
                break;
            case SToCEventCode.Ans_NotifyNewMail:
                Ans_NotifyNewMail newMails = sd.getData<Ans_NotifyNewMail>();
                _keepMails(newMails != null ? newMails.mail : new List<MailInfo>());
                break;
            case SToCEventCode.NTYC_NotifyPlayerMailsCount:
                Ans_PlayerMails unread = sd.getData<Ans_PlayerMails>();
                data.UnreadMailCount = unread != null ? unread.mail.Count : 0;
                break;
            case SToCEventCode.Ans_DelMail:
                Ans_DelMail deleted = sd.getData<Ans_DelMail>();
                foreach (SimpleMailInfo mail in deleted != null ? deleted.delMails : new List<SimpleMailInfo>())
                {
                    data.MailDic.Remove(mail.mailID);
                }
                _keepMails(new List<MailInfo>());
                break;
            case SToCEventCode.BattleOver:
                ReceiveDataHandler.battleResultQueue.Enqueue(sd.getData<Ans_BattleOver>());
                break;
            case SToCEventCode.GatherAllTeamMember:
                _answerGather(sd.getData<Ans_GatherAllTeamMember>());
                break;
            case SToCEventCode.UnlockScreen:
                MessageBox.GotoNext((MessageBoxType)sd.getData<Ans_UnlockScreen>().srcCmd);
                break;
            case SToCEventCode.Ans_GetMailAward:
                Ans_GetMailAward claimed = sd.getData<Ans_GetMailAward>();
                foreach (SimpleMailInfo mail in claimed != null ? claimed.awardMails : new List<SimpleMailInfo>())
                {
                    MailInfo kept;
                    if (data.MailDic.TryGetValue(mail.mailID, out kept))
                    {
                        kept.status = (int)MailBoxPanel.MailStatus.OldAndDrawed;
                    }
                }
                _keepMails(new List<MailInfo>());
                break;
            default:
                _keepShipsOfficersTasks(sd);
                break;
        }
        EventClass.TriggerEvent((SToCEventCode)sd.cmd, sd);
    }

    /// <summary>
    /// The leader's gather calls a member who is not the leader: the gather tips show, the member
    /// answers the call (at the battle start, as the main menu's battle button does) and is taken
    /// to the battle start panel of the gathered battle. The leader's own answer is the panel's.
    /// </summary>
    private void _answerGather(Ans_GatherAllTeamMember gather)
    {
        if (Wars_Values.p_data.teamInfo.members.Find(t => t.memberID == 0).playerID == Wars_Values.p_data.id || UIManager.ins == null)
        {
            return;
        }
        NFLMain.ins.ShowGatherTips();
        NetManager.Send(new Req_TeamMemberChangeStatus { bit = 0, option = 1 }, CToSEventCode.TeamMemberChangeStatus);
        UIManager.ins.SetUIVisible<MainMenuPanel>("MainMenuPanel", false);
        UIManager.ins.SetUIVisible<BattleModeSelectPanel>("BattleModeSelectPanel", false);
        UIManager.ins.GetCompByName<BattleStartPanel>("BattleStartPanel").SetWhichBattle(BattleStartPanel.GatheredBattle(gather.battleType, gather.nationID, gather.missionID));
        UIManager.ins.SetUIVisible<BattleStartPanel>("BattleStartPanel", true);
    }

    /// <summary>
    /// The wars info fills the player's money, level, docks, fuel, premium time, progress and
    /// record, field by field as named, and marks the player's data as got from the server.
    /// </summary>
    private void _keepPlayerWarsInfo(Ans_GetPlayerWarsInfo info)
    {
        if (info == null)
        {
            return;
        }
        PlayerData data = Wars_Values.p_data;
        data.p_moneyG = info.goldMoney;
        data.p_moneyN = info.normalMoney;
        data.p_Medal = info.medal;
        data.p_dockOwned = info.activeDocks;
        data.p_exp = info.exp;
        data.p_fuel = info.fuel;
        data.p_lastRecoverFuelTime = info.lastRecoverFuelTime;
        data.p_speaker = info.speaker;
        data.VipTime = info.premium;
        data.progress = info.progress;
        data.win = info.win;
        data.loss = info.loss;
        data.duce = info.equal;
        data.shipSunk = info.shipSunk;
        data.beSunked = info.beSunked;
        data.lastWinTime = info.lastWinTime;
        data.createTime = info.createTime;
        data.CompletedMissionList.Clear();
        data.CompletedMissionList.AddRange(info.completedMissionIDs);
        data.p_level = info.level;
        data.isGotDataFromServer = true;
    }

    /// <summary>
    /// A change of one kind of the player's goods: num is the new amount (for VIP the end of the
    /// premium time; for fuel param is when it last recovered; for goods slots the slots owned,
    /// which add empty inventory pages).
    /// </summary>
    private void _keepPlayerWarsInfoChg(Ans_PlayerWarsInfoChg info)
    {
        if (info == null)
        {
            return;
        }
        PlayerData data = Wars_Values.p_data;
        switch ((NorneDor.GoodsType)info.goodsType)
        {
            case NorneDor.GoodsType.GOLD_MONEY: data.p_moneyG = info.num; break;
            case NorneDor.GoodsType.NORMAL_MONEY: data.p_moneyN = info.num; break;
            case NorneDor.GoodsType.MEDAL: data.p_Medal = info.num; break;
            case NorneDor.GoodsType.SPEAKER: data.p_speaker = info.num; break;
            case NorneDor.GoodsType.DOCK_SLOT: data.p_dockOwned = info.num; break;
            case NorneDor.GoodsType.OFFICER: data.p_officerSlotsOwned = info.num; break;
            case NorneDor.GoodsType.VIP: data.VipTime = info.num; break;
            case NorneDor.GoodsType.FUEL:
                data.p_fuel = info.num;
                data.p_lastRecoverFuelTime = info.param;
                break;
            case NorneDor.GoodsType.GOODS_SLOT:
                _addInventoryPages(info.num - 1);
                break;
        }
    }

    private void _keepProductBuyData(ProductBuyData buyData)
    {
        if (buyData == null)
        {
            return;
        }
        List<ProductBuyData> list = Wars_Values.p_data.productBuyDataList;
        list.RemoveAll(t => t.productID == buyData.productID);
        list.Add(buyData);
    }

    /// <summary>
    /// Puts each item into its inventory slot (slot ids run across the pages, PlayerData
    /// .InventorySlotPerPage a page); a slot with no goods left is emptied.
    /// </summary>
    private void _keepGoods(List<PlayerGoodsInfo> goods)
    {
        foreach (PlayerGoodsInfo info in goods)
        {
            _addInventoryPages(info.slotID);
            bool isItem = info.goodsType == (int)NorneDor.GoodsType.ITEM && info.goodsID > 0 && info.goodsNum > 0;
            Wars_Values.p_data.GetItemByID(info.slotID).SetItem(isItem ? info.goodsID : 0, isItem ? info.goodsNum : 0, 0);
        }
    }

    // Adds empty pages until slotID is on one.
    private void _addInventoryPages(int slotID)
    {
        List<NorneDor.ItemInfo[]> pages = Wars_Values.p_data.ItemList;
        while (pages.Count * PlayerData.InventorySlotPerPage <= slotID)
        {
            NorneDor.ItemInfo[] page = new NorneDor.ItemInfo[PlayerData.InventorySlotPerPage];
            for (int i = 0; i < page.Length; i++)
            {
                page[i] = new NorneDor.ItemInfo();
                page[i].SetItem(0, 0, 0);
            }
            pages.Add(page);
        }
    }

    /// <summary>
    /// Adds or replaces mails by id, then sorts the mails shown and counts those not yet read and
    /// claimed.
    /// </summary>
    private void _keepMails(List<MailInfo> mails)
    {
        PlayerData data = Wars_Values.p_data;
        foreach (MailInfo mail in mails)
        {
            data.MailDic[mail.mailID] = mail;
        }
        data.SetAndSortDisplayMail();
        data.UnreadMailCount = 0;
        foreach (MailInfo mail in data.MailDic.Values)
        {
            if (mail.status != (int)MailBoxPanel.MailStatus.OldAndDrawed)
            {
                data.UnreadMailCount++;
            }
        }
    }

    /// <summary>
    /// Keeps what the ship, officer, task and activity answers hold in Wars_Values: the tech of the
    /// unlocked ship classes (UnLockTechDic, and the part bonuses they give, shipsPartPropertyDic),
    /// a ship's guns and record from its detail (then ready), the emptied dock of a sold ship (the
    /// selected one, which the sell requests name), the officers (OfficerDic, the owned slots, and
    /// each ship's places from the officers' dock and place), the achievements (AchieveDic) and the
    /// activities (PlayerActInfoList, m_ActivityInfoList and the monthly sign-in's id).
    /// </summary>
    private void _keepShipsOfficersTasks(SessionData sd)
    {
        PlayerData data = Wars_Values.p_data;
        switch ((SToCEventCode)sd.cmd)
        {
            case SToCEventCode.GetPlayerTechInfo:
                Ans_GetPlayerTechInfo tech = sd.getData<Ans_GetPlayerTechInfo>();
                for (int i = 0; tech != null && i < tech.techInfos.Count; i++)
                {
                    PlayerTechInfo info = tech.techInfos[i];
                    data.UnLockTechDic[info.shipClass] = new PlayerData.TechInfo { ShipClass = info.shipClass, Exp = info.exp, Weapon = info.weapon, Protect = info.protect, Performance = info.performance, Camouflage = info.camouflage, Search = info.search };
                    data.shipsPartPropertyDic[info.shipClass] = Singleton<CommonFunc>.Instance.TechInfoToPartProperty(info);
                }
                break;
            case SToCEventCode.GetPlayerShipDetail:
                Ans_GetPlayerShipDetail detail = sd.getData<Ans_GetPlayerShipDetail>();
                if (detail == null || detail.dock < 0 || detail.dock >= data.p_ships.Length)
                {
                    break;
                }
                PlayerData.PLAYERSHIP ship = data.p_ships[detail.dock];
                for (int i = 0; i < ship.guns.Length; i++)
                {
                    ship.guns[i].gunID = -1;
                    ship.guns[i].aBullets = ship.guns[i].bBullets = 0;
                }
                foreach (PlayerShipGunInfo gun in detail.shipGunInfos)
                {
                    ship.guns[gun.setsID].gunID = gun.gunNum;
                    ship.guns[gun.setsID].aBullets = gun.bulletA;
                    ship.guns[gun.setsID].bBullets = gun.bulletB;
                }
                if (detail.statusInfo != null)
                {
                    ship.serviceTime = detail.statusInfo.serviceTime;
                    ship.win = detail.statusInfo.win;
                    ship.loss = detail.statusInfo.loss;
                    ship.duce = detail.statusInfo.equal;
                    ship.shipSunk = detail.statusInfo.shipSunk;
                    ship.beSunked = detail.statusInfo.beSunked;
                    ship.lastWinTime = detail.statusInfo.lastWinTime > 0 ? GamePlayUtility.UnixTimeStampToLocalDateTimeWithOffset(detail.statusInfo.lastWinTime).Date.ToString("yyyy/MM/dd") : string.Empty;
                }
                ship.ready = true;
                break;
            case SToCEventCode.Res_SellShip:
                if (data.GetDockSelected() >= 0)
                {
                    data.p_ships[data.GetDockSelected()].Clear();
                }
                break;
            case SToCEventCode.s_get_player_officer_info:
                Ans_GetPlayerOfficerInfo officers = sd.getData<Ans_GetPlayerOfficerInfo>();
                if (officers != null)
                {
                    data.OfficerDic.Clear();
                    data.p_officerSlotsOwned = officers.officerSlotNum;
                    _keepOfficers(officers.officerInfo);
                }
                break;
            case SToCEventCode.Ans_ModifyOfficer:
                Ans_ModifyOfficer modify = sd.getData<Ans_ModifyOfficer>();
                if (modify != null && modify.modifyType == (int)OfficerInventoryPanel.OfficerModifyType.Dismiss)
                {
                    data.OfficerDic.Remove(modify.dataID);
                }
                _keepOfficers(modify != null ? modify.officerInfo : new List<PlayerOfficerInfo>());
                break;
            case SToCEventCode.s_trans_rank:
                Ans_TransRank trans = sd.getData<Ans_TransRank>();
                _keepOfficers(trans != null ? trans.officerInfo : new List<PlayerOfficerInfo>());
                break;
            case SToCEventCode.AchieveList:
                Ans_AchieveList achieves = sd.getData<Ans_AchieveList>();
                Wars_Values.AchieveDic.Clear();
                for (int i = 0; achieves != null && i < achieves.rows.Count; i++)
                {
                    Wars_Values.AchieveDic[achieves.rows[i].id] = achieves.rows[i];
                }
                break;
            case SToCEventCode.GetActInfo:
                Ans_getPlayerActInfo acts = sd.getData<Ans_getPlayerActInfo>();
                if (acts != null)
                {
                    data.PlayerActInfoList = new List<PlayerActInfo>(acts.actInfo);
                    data.m_ActivityInfoList.Clear();
                    data.m_ActivityInfoList.AddRange(Activity.BuildList(data.PlayerActInfoList));
                    Activity monSign = data.m_ActivityInfoList.Find(t => t.ActivityType == Activity.MonthSignType);
                    data.curMonSignActID = monSign != null ? monSign.ActivityID : -1;
                }
                break;
            case SToCEventCode.GetActAward:
                Ans_playerActInfoChg chg = sd.getData<Ans_playerActInfoChg>();
                if (chg == null || chg.actInfo == null)
                {
                    break;
                }
                data.PlayerActInfoList.RemoveAll(t => t.actID == chg.actInfo.actID);
                data.PlayerActInfoList.Add(chg.actInfo);
                Activity act = data.m_ActivityInfoList.Find(t => t.ActivityID == chg.actInfo.actID);
                if (act != null)
                {
                    act.ApplyState(chg.actInfo);
                }
                break;
        }
    }

    /// <summary>
    /// Keeps the officers given (new or changed) in OfficerDic and puts every officer on a ship in
    /// his ship's place.
    /// </summary>
    private void _keepOfficers(List<PlayerOfficerInfo> infos)
    {
        PlayerData data = Wars_Values.p_data;
        foreach (PlayerOfficerInfo info in infos)
        {
            NorneDor.WarsOfficerInfo officer;
            if (!data.OfficerDic.TryGetValue(info.dataID, out officer))
            {
                officer = new NorneDor.WarsOfficerInfo();
                data.OfficerDic.Add(info.dataID, officer);
            }
            officer.SetItem(info.officerID, info.dataID, info.level, info.exp, info.skilful, info.dock, info.setsID, info.createTime, info.lastShipClass);
        }
        for (int i = 0; i < data.p_ships.Length; i++)
        {
            for (int j = 0; j < data.p_ships[i].officers.Length; j++)
            {
                data.p_ships[i].officers[j].Clear();
            }
        }
        foreach (NorneDor.WarsOfficerInfo officer in data.OfficerDic.Values)
        {
            if (officer.Dock >= 0 && officer.Dock < data.p_ships.Length && officer.SetID >= 0 && officer.SetID < PlayerData.MaxOfficerSlots)
            {
                data.p_ships[officer.Dock].officers[officer.SetID].SetItem(officer.ID, officer.ServerID, officer.Lv, officer.Exp, officer.Skillful, officer.Dock, officer.SetID, officer.PublishDate, officer.LastShipClass);
            }
        }
    }

    private void _receiveError(SessionData sd)
    {
        EventClass.TriggerErrorEvent((SToCEventCode)sd.cmd, sd);
    }

    private void _receiveChat(SessionData sd)
    {
        Ans_Chat chatInfo = sd.getData<Ans_Chat>();
        if (chatInfo == null)
        {
            return;
        }
        AddNewChatInfo(chatInfo);
    }

    private static void _addLimited(List<Ans_Chat> list, Ans_Chat chatInfo, int max)
    {
        list.Add(chatInfo);
        while (list.Count > max)
        {
            list.RemoveAt(0);
        }
    }

    private static List<SToCEventCode> _distinct(SToCEventCode[] codes)
    {
        List<SToCEventCode> list = new List<SToCEventCode>();
        foreach (SToCEventCode code in codes)
        {
            if (!list.Contains(code))
            {
                list.Add(code);
            }
        }
        return list;
    }
}
