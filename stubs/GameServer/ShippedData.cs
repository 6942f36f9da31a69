// Stand-in for the game's server: the game data it shares with the client, read from the shipped
// sources the build copies beside it (GameData/: 002_NorneDor/Bundles/cfg/*.txt, the ship and gun
// data objects of Bundles/data and the DataPath list of Bundles/logic). A ship class or gun id is
// its index in DataPath's shipData or gunData list, as on the client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameServer
{
    public class ShippedData
    {
        /// <summary>One ship class, as its Wars_ObjectData holds it (shipData[0] for the hull).</summary>
        public class ShipClass
        {
            public int ID;
            public int NationID;
            /// <summary>Wars_ObjectData.CommonType by name: Normal, NotReleased, ActGetted, Premium, TempGoldOnly.</summary>
            public string CommonType;
            public int Sell;
            public int MinDisplace;
            public int[] DefaultGuns;
            public int[] DefaultArmorDeck;
            public int[] DefaultArmorBelt;
            public int ArmorWeightDeck;
            public int ArmorWeightBelt;
            /// <summary>Hull type by name (DD, CL, CA, BB...), year, the build price in silver, the unlock prices (-1 none) and the sell price's armour rates.</summary>
            public string Type;
            public int Year;
            public int Cost;
            public int UnlockCostGold;
            public int UnlockCostSilver;
            public int ArmorSellDeck;
            public int ArmorSellBelt;
            /// <summary>The hull's hit points and the hit points of each armour level of a part.</summary>
            public int MaxHp;
            public int ArmorHP;
        }

        /// <summary>One computer-controlled ship of the missions (Wars_MissionData.AI, by UseAINumber).</summary>
        public class AIShip
        {
            public int[] ShipClass;
            /// <summary>NPCName id of its captain and RandomShipNameCfg id of its name.</summary>
            public int AIName;
            public int AIShipName;
        }

        /// <summary>One gun, as its Wars_GlobalGunData holds it.</summary>
        public class Gun
        {
            public int ID;
            public int Weight;
            public int Bind;
            public int WeightPerBind;
            public int[] DefaultBulletCount;
            /// <summary>Wars_GunType (0 a gun with two ammo sets), the damage of a hit and the bullet type of each ammo set (0 HE, 1 AP, 2 torpedo, 3 depth charge).</summary>
            public int GunType;
            public int Damage;
            public int[] BulletType;
        }

        readonly string _folder;
        readonly Dictionary<string, List<Dictionary<string, string>>> _tables = new Dictionary<string, List<Dictionary<string, string>>>();

        public List<ShipClass> Ships { get; } = new List<ShipClass>();
        public List<Gun> Guns { get; } = new List<Gun>();
        public List<AIShip> AIShips { get; } = new List<AIShip>();

        /// <summary>The data the build copied beside this program.</summary>
        public static ShippedData Load()
        {
            return new ShippedData(Path.Combine(AppContext.BaseDirectory, "GameData"));
        }

        public ShippedData(string folder)
        {
            _folder = folder;
            JsonElement paths = Fields(Path.Combine(folder, "logic", "DataPath.prefab"));
            foreach (JsonElement name in paths.GetProperty("shipData").EnumerateArray())
            {
                JsonElement f = Fields(Path.Combine(folder, "data", name.GetString() + ".prefab"));
                JsonElement hull = f.GetProperty("shipData")[0];
                Ships.Add(new ShipClass
                {
                    ID = Ships.Count,
                    NationID = f.GetProperty("nationID").GetInt32(),
                    CommonType = f.GetProperty("commonType").GetString(),
                    Sell = f.GetProperty("sell").GetInt32(),
                    MinDisplace = hull.GetProperty("minDisplace").GetInt32(),
                    DefaultGuns = Ints(hull.GetProperty("defaultGunMounted")),
                    DefaultArmorDeck = Ints(hull.GetProperty("defaultArmorDeck")),
                    DefaultArmorBelt = Ints(hull.GetProperty("defaultArmorBelt")),
                    ArmorWeightDeck = hull.GetProperty("armorWeightDeck").GetInt32(),
                    ArmorWeightBelt = hull.GetProperty("armorWeightBelt").GetInt32(),
                    Type = f.GetProperty("type").GetString(),
                    Year = f.GetProperty("year").GetInt32(),
                    Cost = f.GetProperty("cost").GetInt32(),
                    UnlockCostGold = f.GetProperty("unlockCostGold").GetInt32(),
                    UnlockCostSilver = f.GetProperty("unlockCostSilver").GetInt32(),
                    ArmorSellDeck = hull.GetProperty("armorSellDeck").GetInt32(),
                    ArmorSellBelt = hull.GetProperty("armorSellBelt").GetInt32(),
                    MaxHp = f.GetProperty("maxHp").GetInt32(),
                    ArmorHP = hull.GetProperty("ArmorHP").GetInt32()
                });
            }
            foreach (JsonElement name in paths.GetProperty("gunData").EnumerateArray())
            {
                JsonElement f = Fields(Path.Combine(folder, "data", name.GetString() + ".prefab"));
                Guns.Add(new Gun
                {
                    ID = Guns.Count,
                    Weight = f.GetProperty("weight").GetInt32(),
                    Bind = f.GetProperty("bind").GetInt32(),
                    WeightPerBind = f.GetProperty("weightPerBind").GetInt32(),
                    DefaultBulletCount = Ints(f.GetProperty("defaultBulletCount")),
                    GunType = f.GetProperty("gunType").GetInt32(),
                    Damage = f.GetProperty("damage").GetInt32(),
                    BulletType = Ints(f.GetProperty("defaultBulletType"))
                });
            }
            JsonElement mission = Fields(Path.Combine(folder, "logic", "MissionData.prefab"));
            if (mission.TryGetProperty("AI", out JsonElement ais))
            {
                foreach (JsonElement ai in ais.EnumerateArray())
                {
                    AIShips.Add(new AIShip
                    {
                        ShipClass = Ints(ai.GetProperty("shipClass")),
                        AIName = ai.GetProperty("aiName").GetInt32(),
                        AIShipName = ai.GetProperty("aiShipName").GetInt32()
                    });
                }
            }
        }

        /// <summary>The rows of cfg table name (its file name without ".txt"), each by column header.</summary>
        public List<Dictionary<string, string>> Table(string name)
        {
            if (!_tables.TryGetValue(name, out List<Dictionary<string, string>> rows))
            {
                rows = new List<Dictionary<string, string>>();
                string[] lines = File.ReadAllText(Path.Combine(_folder, "cfg", name + ".txt")).Replace("\r", "").Split('\n');
                string[] header = lines[0].Split('\t');
                for (int i = 1; i < lines.Length; i++)
                {
                    if (lines[i].Length == 0) continue;
                    string[] cells = lines[i].Split('\t');
                    var row = new Dictionary<string, string>();
                    for (int c = 0; c < header.Length && c < cells.Length; c++) row[header[c]] = cells[c];
                    rows.Add(row);
                }
                _tables.Add(name, rows);
            }
            return rows;
        }

        /// <summary>
        /// The ship a player starts with: the first ship class of the first nation in NationCfg
        /// that is unlocked the normal way.
        /// </summary>
        public ShipClass StartingShip()
        {
            int nation = int.Parse(Table("NationCfg")[0]["ID"]);
            return Ships.Find(s => s.NationID == nation && s.CommonType == "Normal");
        }

        /// <summary>
        /// A ship's displacement as the client adds it up (ShipSelfActive): the empty hull, each
        /// armour level times its weight and each gun with the weight of its shells.
        /// </summary>
        public int Displacement(int shipClass, int[] armorDeck, int[] armorBelt, int[] guns, int[] bulletsA, int[] bulletsB)
        {
            ShipClass ship = Ships[shipClass];
            int total = ship.MinDisplace;
            for (int i = 0; i < 3; i++) total += armorDeck[i] * ship.ArmorWeightDeck + armorBelt[i] * ship.ArmorWeightBelt;
            for (int i = 0; i < guns.Length; i++)
            {
                if (guns[i] < 0) continue;
                Gun gun = Guns[guns[i]];
                total += gun.Weight + bulletsA[i] / gun.Bind * gun.WeightPerBind + bulletsB[i] / gun.Bind * gun.WeightPerBind;
            }
            return total;
        }

        static JsonElement Fields(string prefab)
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(prefab)))
                return doc.RootElement.GetProperty("components")[0].GetProperty("fields").Clone();
        }

        static int[] Ints(JsonElement array)
        {
            var list = new List<int>();
            foreach (JsonElement e in array.EnumerateArray()) list.Add(e.GetInt32());
            return list.ToArray();
        }
    }
}
