using System.Collections.Generic;
using MsgClass;
using UnityEngine;

/// <summary>
/// Glue between the network layer and EventClass: Init registers with NetManager for the answers,
/// pushes and errors that EventClass listeners wait on and hands each one to
/// EventClass.TriggerEvent / TriggerErrorEvent under its cmd; Destroy undoes that. Answers the game
/// re-raises into EventClass itself (Wars_SceneManage: the player battle info and the respawn
/// error) are left to it. Also sends the chat, activity, achievement and ship-detail requests and
/// keeps the received chat lines, and keeps the player's wars info in Wars_Values.p_data before
/// its listeners hear of it (the login asks for it before the menu that listens exists).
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
        SToCEventCode.SweepMission,
        SToCEventCode.REQ_LEAVE_BATTLE_RLT,
        SToCEventCode.effect_capturePointInfoUpdate,
        SToCEventCode.Rsp_RefreshTeamScore,
        SToCEventCode.SHIP_WRECK_RLT,
        SToCEventCode.BattleOver,
        SToCEventCode.AchieveList,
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
        if (sd.cmd == (int)SToCEventCode.GetPlayerWarsInfo)
        {
            _keepPlayerWarsInfo(sd.getData<Ans_GetPlayerWarsInfo>());
        }
        EventClass.TriggerEvent((SToCEventCode)sd.cmd, sd);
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
