// Stand-in for the game's server: what it keeps of one player. The wars info (money of each kind,
// level, docks, fuel, record), the ships by dock, the unlocked ship classes (tech), the owned
// appearances, the goods in the inventory and the mails. Goods kinds and amounts follow the
// client's GoodsType; ship and gun ids are the shipped DataPath indices (ShippedData).
using System.Collections.Generic;
using MsgClass;

namespace GameServer
{
    /// <summary>The client's NorneDor.GoodsType: the kind of a good, an amount of money or a slot.</summary>
    public enum GoodsType
    {
        RandomGoods = 0,
        Gold = 1,
        NormalMoney = 2,
        Item = 3,
        DockSlot = 4,
        Ship = 5,
        Officer = 6,
        GoodsSlot = 7,
        Vip = 8,
        Product = 9,
        Fuel = 10,
        Medal = 11,
        Speaker = 12,
        MouthCar = 13,
        Coating = 14,
        Flag = 15,
    }

    /// <summary>One ship in one of the player's docks.</summary>
    public class ShipState
    {
        public int Dock;
        public int ShipClass;
        public string Name;
        /// <summary>Deck and belt armour levels, front, middle, rear.</summary>
        public int[] ArmorDeck = new int[3];
        public int[] ArmorBelt = new int[3];
        /// <summary>By gun mount: the gun id (-1 none) and the shells of each kind it carries.</summary>
        public int[] Guns = new int[0];
        public int[] BulletsA = new int[0];
        public int[] BulletsB = new int[0];
        /// <summary>The coating and flag worn (appearance ids), -1 for none.</summary>
        public int Camouflage = -1;
        public int FlagID = -1;
        /// <summary>Unix seconds.</summary>
        public int BuildDate;
        /// <summary>Above 0 while under repair (the client's PLAYERSHIP.repair), until RepairTime.</summary>
        public int Status;
        public int RepairTime;
        /// <summary>The unlocked parts of each kind (bit flags, as in PlayerTechInfo).</summary>
        public int Weapon, Protect, Performance, Search;
        /// <summary>Record: served seconds, wins, losses, draws, sunk, sunk by others, last win (unix seconds).</summary>
        public int ServiceTime, Win, Loss, Equal, ShipSunk, BeSunked, LastWinTime;
    }

    public class PlayerState
    {
        /// <summary>The client's PlayerData.PROGRESS.SELECT_NATION.</summary>
        public const int ProgressSelectNation = 2;

        public const int StartingGold = 100;
        public const int StartingNormalMoney = 20000;
        /// <summary>A full tank (FuelSystem.PlayerEnergyMax).</summary>
        public const int StartingFuel = 120;
        public const int StartingDocks = 3;
        /// <summary>One inventory page (PlayerData.InventorySlotPerPage).</summary>
        public const int StartingGoodsSlots = 12;
        public const int StartingOfficerSlots = 5;
        /// <summary>The WarsMailCfg row of the welcome mail that comes with the first ship.</summary>
        public const int WelcomeMailCfgID = 1;
        /// <summary>The client's MailBoxPanel.MailType.System and MailStatus.New / OldAndDrawed.</summary>
        public const int MailTypeSystem = 1;
        public const int MailStatusNew = 0;
        public const int MailStatusOldAndDrawed = 2;
        public const int MailLifetime = 30 * 24 * 3600;

        public int PlayerID;
        public string Name;
        /// <summary>The logins accepted for the player, and the listed game server of the last one.</summary>
        public int Logins;
        public int ServerID;
        /// <summary>The listed game server holding the player's unfinished battle, 0 for none.</summary>
        public int BattleServerID;
        /// <summary>The heartbeats received from the player's connections.</summary>
        public int HeartBeats;

        public int Gold = StartingGold;
        public int NormalMoney = StartingNormalMoney;
        public int Medal;
        public int Fuel = StartingFuel;
        /// <summary>When fuel last recovered (unix seconds; 0 never).</summary>
        public int LastRecoverFuelTime;
        public int Speaker;
        public int Level = 1;
        public int Exp;
        public int ActiveDocks = StartingDocks;
        public int GoodsSlots = StartingGoodsSlots;
        public int OfficerSlots = StartingOfficerSlots;
        /// <summary>When the premium account ends (unix seconds); -1 none.</summary>
        public int PremiumEnd = -1;
        public int Win, Loss, Equal, ShipSunk, BeSunked, LastWinTime, CreateTime;
        public List<int> CompletedMissionIDs = new List<int>();

        /// <summary>The ships by dock; a dock missing here is empty.</summary>
        public SortedDictionary<int, ShipState> Ships = new SortedDictionary<int, ShipState>();
        /// <summary>The unlocked ship classes with their tech, by ship class.</summary>
        public SortedDictionary<int, PlayerTechInfo> Tech = new SortedDictionary<int, PlayerTechInfo>();
        /// <summary>The owned coatings and flags (expireTime -1 for good).</summary>
        public List<PlayerAppearanceInfo> Appearances = new List<PlayerAppearanceInfo>();
        /// <summary>The inventory: goods by slot.</summary>
        public List<PlayerGoodsInfo> Goods = new List<PlayerGoodsInfo>();
        public List<MailInfo> Mails = new List<MailInfo>();
        /// <summary>The purchase record of each store product bought, by product id.</summary>
        public Dictionary<int, ProductBuyData> ProductBuys = new Dictionary<int, ProductBuyData>();
        /// <summary>The officers; dataID is an officer's own id, dock and setsID -1 while ashore.</summary>
        public List<PlayerOfficerInfo> Officers = new List<PlayerOfficerInfo>();
        /// <summary>The nation levels by nation id; a nation missing here is at level 1, as the client starts it.</summary>
        public Dictionary<int, int> NationLevels = new Dictionary<int, int>();
        /// <summary>The achievements by id (WarsAchieveCfg), made on first use (GameServerHost.Achievements).</summary>
        public SortedDictionary<int, AchieveRow> Achievements = new SortedDictionary<int, AchieveRow>();
        /// <summary>The progress in each activity by activity id (WarsActivityCfg), made on first use.</summary>
        public SortedDictionary<int, PlayerActInfo> Activities = new SortedDictionary<int, PlayerActInfo>();
        /// <summary>The player's team (shared by its members) and the dock chosen for its battles; null without a team.</summary>
        public TeamInfo Team;
        public int TeamDock;
        /// <summary>The battle the player is in or waits for (GameServerHost.Battle.cs), or null.</summary>
        public BattleState Battle;

        readonly ShippedData _data;
        int _progress;
        int _lastMailID;
        int _lastOfficerID;

        public PlayerState(ShippedData data, int playerID, int now)
        {
            _data = data;
            PlayerID = playerID;
            Name = "";
            CreateTime = now;
        }

        /// <summary>
        /// The step of the new player's progress (0 before a name is made). Reaching nation
        /// selection without a ship gives the starting ship (ShippedData.StartingShip) in dock 0
        /// with its class unlocked, and the welcome mail.
        /// </summary>
        public int Progress
        {
            get { return _progress; }
            set
            {
                _progress = value;
                if (value >= ProgressSelectNation && Ships.Count == 0)
                {
                    ShippedData.ShipClass start = _data.StartingShip();
                    Unlock(start.ID);
                    AddShip(start.ID, _data.Table("RandomShipNameCfg")[0]["Name"], 0, CreateTime);
                    AddMail(MailTypeSystem, WelcomeMailCfgID.ToString(), WelcomeMailCfgID.ToString(), "", CreateTime);
                }
            }
        }

        /// <summary>The ship in dock, or null.</summary>
        public ShipState Ship(int dock)
        {
            return Ships.TryGetValue(dock, out ShipState ship) ? ship : null;
        }

        /// <summary>The first owned dock without a ship, or -1.</summary>
        public int FreeDock()
        {
            for (int dock = 0; dock < ActiveDocks; dock++)
                if (!Ships.ContainsKey(dock)) return dock;
            return -1;
        }

        /// <summary>
        /// Puts a new ship of shipClass in dock, as the shipped data fits it out: its default guns
        /// with full shells (default count times bind), default armour, no coating.
        /// </summary>
        public ShipState AddShip(int shipClass, string name, int dock, int buildDate)
        {
            ShippedData.ShipClass data = _data.Ships[shipClass];
            var ship = new ShipState
            {
                Dock = dock,
                ShipClass = shipClass,
                Name = name,
                ArmorDeck = (int[])data.DefaultArmorDeck.Clone(),
                ArmorBelt = (int[])data.DefaultArmorBelt.Clone(),
                Guns = (int[])data.DefaultGuns.Clone(),
                BulletsA = new int[data.DefaultGuns.Length],
                BulletsB = new int[data.DefaultGuns.Length],
                BuildDate = buildDate
            };
            for (int i = 0; i < ship.Guns.Length; i++)
            {
                if (ship.Guns[i] < 0) continue;
                ShippedData.Gun gun = _data.Guns[ship.Guns[i]];
                ship.BulletsA[i] = gun.DefaultBulletCount[0] * gun.Bind;
                ship.BulletsB[i] = gun.DefaultBulletCount[1] * gun.Bind;
            }
            Ships[dock] = ship;
            return ship;
        }

        /// <summary>Marks shipClass unlocked (its tech starts empty); returns its tech.</summary>
        public PlayerTechInfo Unlock(int shipClass)
        {
            if (!Tech.TryGetValue(shipClass, out PlayerTechInfo tech))
            {
                tech = new PlayerTechInfo { shipClass = shipClass };
                Tech.Add(shipClass, tech);
            }
            return tech;
        }

        /// <summary>The ship's displacement, added up as the client does.</summary>
        public int Displacement(ShipState ship)
        {
            return _data.Displacement(ship.ShipClass, ship.ArmorDeck, ship.ArmorBelt, ship.Guns, ship.BulletsA, ship.BulletsB);
        }

        /// <summary>The player's amount of a counted kind (money, fuel, medals, slots, premium end); 0 for others.</summary>
        public int Amount(GoodsType type)
        {
            switch (type)
            {
                case GoodsType.Gold: return Gold;
                case GoodsType.NormalMoney: return NormalMoney;
                case GoodsType.Medal: return Medal;
                case GoodsType.Fuel: return Fuel;
                case GoodsType.Speaker: return Speaker;
                case GoodsType.DockSlot: return ActiveDocks;
                case GoodsType.GoodsSlot: return GoodsSlots;
                case GoodsType.Officer: return OfficerSlots;
                case GoodsType.Vip: return PremiumEnd;
                default: return 0;
            }
        }

        /// <summary>Changes a counted kind by change (see Amount) and returns the new amount.</summary>
        public int Change(GoodsType type, int change)
        {
            switch (type)
            {
                case GoodsType.Gold: return Gold += change;
                case GoodsType.NormalMoney: return NormalMoney += change;
                case GoodsType.Medal: return Medal += change;
                case GoodsType.Fuel: return Fuel += change;
                case GoodsType.Speaker: return Speaker += change;
                case GoodsType.DockSlot: return ActiveDocks += change;
                case GoodsType.GoodsSlot: return GoodsSlots += change;
                case GoodsType.Officer: return OfficerSlots += change;
                case GoodsType.Vip: return PremiumEnd += change;
                default: throw new System.ArgumentException("not a counted kind: " + type);
            }
        }

        /// <summary>Adds a mail (status new, lasting MailLifetime) and returns it.</summary>
        public MailInfo AddMail(int typeID, string title, string content, string senderName, int now)
        {
            var mail = new MailInfo
            {
                typeID = typeID,
                mailID = ++_lastMailID,
                status = MailStatusNew,
                title = title,
                content = content,
                senderName = senderName,
                createTime = now,
                expireTime = now + MailLifetime
            };
            Mails.Add(mail);
            return mail;
        }

        /// <summary>Adds an officer of WarsOfficerCfg row officerID at level, ashore, and returns it.</summary>
        public PlayerOfficerInfo AddOfficer(int officerID, int level, int now)
        {
            var officer = new PlayerOfficerInfo
            {
                dataID = ++_lastOfficerID,
                officerID = officerID,
                level = level,
                dock = -1,
                setsID = -1,
                skilful = StartingSkilful,
                lastShipClass = -1,
                createTime = now
            };
            Officers.Add(officer);
            return officer;
        }

        /// <summary>The skill of an officer new to his ship class (the client's WarsOfficerInfo default).</summary>
        public const int StartingSkilful = 10;

        /// <summary>The player's level in nation (1 until raised).</summary>
        public int NationLevel(int nation)
        {
            return NationLevels.TryGetValue(nation, out int level) ? level : 1;
        }

        /// <summary>The mails not yet read and claimed.</summary>
        public List<MailInfo> UnreadMails()
        {
            return Mails.FindAll(m => m.status != MailStatusOldAndDrawed);
        }
    }
}
