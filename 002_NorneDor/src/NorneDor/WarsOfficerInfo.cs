/*
 * Holds one officer's state by combining static officer config with per-instance values. The
 * constructor and Clear set identical defaults: Skillful at 10, and Dock, SetID and LastShipClass
 * at -1. SetItem looks the ID up in the WarsOfficer table of the CfgMgr singleton, copies its
 * OfficerData and then applies the caller's values. An ID with no config entry resets the object
 * through Clear instead.
 */
using System.Collections.Generic;

namespace NorneDor
{
#region Officer Info Cfg

public class WarsOfficerInfo
{
    /// <summary>
    /// Members start at 1, so default(JobType), used for an empty officer, is 0 and matches no
    /// named job.
    /// </summary>
    public enum JobType
    {
        Gunner = 1, //炮术长
        Engineer = 2, //舰匠官
        Observer = 3, //侦察官
        Signaller = 4, //联络官
        Commander = 5, //指挥官
        Medic = 6, //医官
        DamageControl = 7,  //损管
        AirBoss = 8 //艇长
    }
    public int ID;
    public int ServerID;
    public JobType Job;
    public string OfficerName;
    public PlayerData.NationType Nation;
    public int LvLimit;
    public int Rank;
    public int RankLimit;
    public int SkillID;
    public List<int> PropertyID;
    public List<int> Property;
    public List<int> GrowUpRate;
    public int TransferItem;
    public int TransferID;
    public float DeathRate;
    public string IconID;
    public int Lv;
    public int Exp;
    public int Skillful;
    public int PublishDate;
    public int Dock;
    public int SetID;
    public int LastShipClass;

    public WarsOfficerInfo()
    {
        ID = 0;
        ServerID = 0;
        Job = default(JobType);
        OfficerName = string.Empty;
        Nation = PlayerData.NationType.American;
        LvLimit = 0;
        Rank = 0;
        RankLimit = 0;
        SkillID = 0;
        PropertyID = new List<int>();
        Property = new List<int>();
        GrowUpRate = new List<int>();
        TransferItem = 0;
        TransferID = 0;
        DeathRate = 0;
        IconID = string.Empty;
        Lv = 0;
        Exp = 0;
        // These non-zero defaults must stay identical to the ones set in Clear.
        Skillful = 10;
        PublishDate = 0;
        Dock = -1;
        SetID = -1;
        LastShipClass = -1;
    }

    public void SetItem(int id, int serverID, int lv, int exp, int skillful, int dock, int setID, int timeStamp, int lastShipClass)
    {
        WarsOfficerCfg cfg = Singleton<CfgMgr>.Instance.GetFromUniqueDic<WarsOfficerCfg>(CfgType.WarsOfficer, id);
        if (cfg != null)
        {
            // The lists are emptied before refilling, so repeated calls on one instance do not
            // accumulate entries.
            PropertyID.Clear();
            Property.Clear();
            GrowUpRate.Clear();

            ID = cfg.OfficerData.ID;
            Job = cfg.OfficerData.Job;
            OfficerName = cfg.OfficerData.OfficerName;
            Nation = cfg.OfficerData.Nation;
            LvLimit = cfg.OfficerData.LvLimit;
            Rank = cfg.OfficerData.Rank;
            RankLimit = cfg.OfficerData.RankLimit;
            SkillID = cfg.OfficerData.SkillID;
            // The loop runs to PropertyID.Count and indexes Property and GrowUpRate with the same
            // i, so the config's three lists must be at least that long. Elements are copied into
            // this object's own lists rather than sharing the config's lists.
            for (int i = 0; i < cfg.OfficerData.PropertyID.Count; i++)
            {
                PropertyID.Add(cfg.OfficerData.PropertyID[i]);
                Property.Add(cfg.OfficerData.Property[i]);
                GrowUpRate.Add(cfg.OfficerData.GrowUpRate[i]);
            }
            TransferItem = cfg.OfficerData.TransferItem;
            TransferID = cfg.OfficerData.TransferID;
            DeathRate = cfg.OfficerData.DeathRate;
            IconID = cfg.OfficerData.IconID;
            ServerID = serverID;
            Lv = lv;
            Exp = exp;
            Skillful = skillful;
            PublishDate = timeStamp;
            Dock = dock;
            SetID = setID;
            LastShipClass = lastShipClass;
        }
        else
        {
            // With no config found, every caller-supplied value, such as serverID and lv, is
            // ignored as well.
            Clear();
        }
    }

    public void Clear()
    {
        ID = 0;
        ServerID = 0;
        Job = default(JobType);
        OfficerName = string.Empty;
        Nation = PlayerData.NationType.American;
        LvLimit = 0;
        Rank = 0;
        RankLimit = 0;
        SkillID = 0;
        PropertyID.Clear();
        Property.Clear();
        GrowUpRate.Clear();
        TransferItem = 0;
        TransferID = 0;
        DeathRate = 0;
        IconID = string.Empty;
        Lv = 0;
        Exp = 0;
        Skillful = 10;
        PublishDate = 0;
        Dock = -1;
        SetID = -1;
        LastShipClass = -1;
    }
}
#endregion
}
