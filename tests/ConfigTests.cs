// The config tables and the ship and gun data, through CfgMgr, the row classes and
// Wars_Values on a loaded game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorneDor;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test here shares one GameWorld fixture, which xUnit builds once for the class and
    /// passes to no test directly.
    /// </summary>
    public class ConfigTests : IClassFixture<GameWorld>
    {
        [Fact]
        public void InitReadsEveryShippedTableWithoutAnErrorAndAnswersByIdAndKey()
        {
            // The helper runs CfgMgr.Init with Console output captured and unloads the cfg bundle
            // afterwards. The test fails if any line written during Init carries "[Error]".
            string log = InitFromShippedBundle();
            Assert.DoesNotContain("[Error]", log);

            CfgMgr cfg = CfgMgr.Instance;
            WarsGradeCfg grade = cfg.GetFromUniqueDic<WarsGradeCfg>(CfgType.WarsGrade, 1);
            // The five columns of WarsGrade row 1 are compared as one array, so a failure shows
            // every column at once.
            Assert.Equal(new[] { 1, 400, 400, 1000, 100 }, new[] { grade.ID, grade.PlayerExp, grade.NationExp, grade.FleetExp, grade.OfficerExp });
            Assert.Equal("Repair Kit", cfg.GetFromUniqueDic<WarsItemCfg>(CfgType.WarsItem, 101).ItemData.ItemName);
            // An id absent from the table gives null rather than throwing.
            Assert.Null(cfg.GetFromUniqueDic<WarsItemCfg>(CfgType.WarsItem, 99999));

            // List cells: "[2,4]", "[1]" and an empty cell.
            WarsMissionCfg mission = cfg.GetFromUniqueDic<WarsMissionCfg>(CfgType.WarsMission, 2);
            // Mission 2's list cells become int and string lists: "[2,4]" gives {2, 4} and "[1]"
            // gives {1}.
            Assert.Equal(new[] { 2, 4 }, mission.WinConIDList);
            Assert.Equal(new[] { 1 }, mission.PreMissionIDList);
            Assert.Equal(new[] { "BGM_Battle02" }, mission.BGMs);
            // Mission 1 has an empty PreMissionIDList cell, which must come out as an empty list,
            // not null.
            Assert.Empty(cfg.GetFromUniqueDic<WarsMissionCfg>(CfgType.WarsMission, 1).PreMissionIDList);

            // Several rows under one key, in file order; the last stage's "null" next stage is none.
            List<WarsMissionStageCfg> stages = cfg.GetFromMultipleDic<WarsMissionStageCfg>(CfgType.WarsMissionStage, 1);
            Assert.Equal(new[] { 0, 1 }, stages.Select(s => s.StageID));
            Assert.Equal(new[] { 1 }, stages[0].NextStage);
            Assert.Empty(stages[1].NextStage);
            // A missing key in a multiple-row table gives null, not an empty list, so callers must
            // check for null.
            Assert.Null(cfg.GetFromMultipleDic<WarsMissionStageCfg>(CfgType.WarsMissionStage, 99999));

            // OfficerPromotionPanel reads the whole transfer table: every officer's TransferItem is a key.
            Dictionary<int, List<WarsOfficerTransferCfg>> transfers = cfg.GetMultipleDic<WarsOfficerTransferCfg>(CfgType.WarsOfficerTransfer);
            // Officers whose TransferItem is 0 are skipped, so 0 stands for no transfer item.
            Assert.All(cfg.GetUniqueDic<WarsOfficerCfg>(CfgType.WarsOfficer).Values.Where(o => o.OfficerData.TransferItem != 0),
                o => Assert.Contains(o.OfficerData.TransferItem, transfers.Keys));

            // The strings table: the ids the code names, the login screen's StringEnum ids among them.
            foreach (int id in new[] { 2156, 655 }.Concat(Enum.GetValues(typeof(StringEnum)).Cast<int>()))
                Assert.False(string.IsNullOrEmpty(Wars_Values.stringsDic.GetValueOrDefault(id)), "string " + id);
        }

        [Fact]
        public void GetItemsFromArraySplitsAListCellANullCellAndAnEmptyOne()
        {
            // Brackets are stripped and the rest is split on commas, leaving the pieces as
            // strings.
            Assert.Equal(new[] { "1", "2", "3" }, BaseCfg.GetItemsFromArray("[1,2,3]"));
            Assert.Empty(BaseCfg.GetItemsFromArray(null));
            // Callers skip empty pieces, so an empty cell and "[]" are empty lists to them.
            Assert.All(BaseCfg.GetItemsFromArray(""), piece => Assert.Equal(string.Empty, piece));
            // "[]" behaves like the empty cell. Any pieces it yields are empty strings, which is
            // why Assert.All is used here instead of Assert.Empty.
            Assert.All(BaseCfg.GetItemsFromArray("[]"), piece => Assert.Equal(string.Empty, piece));
        }

        [Fact]
        public void ShipAndGunListsHoldTheShippedDataObjectsConsistentWithTheTables()
        {
            // Both lists are loaded before the data bundle is released. Unload(false) frees the
            // bundle but leaves the objects already loaded from it usable, which lets GunInfo and
            // ShipInfo still answer.
            Wars_Values.LoadTypesShipInfos();
            Wars_Values.LoadTypesGunInfos();
            LetGo("data", false);
            CfgMgr cfg = CfgMgr.Instance;
            string[] ships = Wars_Values.dataPath.shipData;
            string[] guns = Wars_Values.dataPath.gunData;
            // Each list must hold one entry per path named in dataPath.
            Assert.Equal(ships.Length, Wars_Values.CheckShipInfoLength());
            Assert.Equal(guns.Length, Wars_Values.CheckGunInfoLength());

            Dictionary<int, WarsGunNameCfg> gunNames = cfg.GetUniqueDic<WarsGunNameCfg>(CfgType.WarsGunName);
            // A gun's index in gunData is also its gunID and its key in the WarsGunName table.
            for (int g = 0; g < guns.Length; g++)
            {
                Wars_GlobalGunData gun = Wars_Values.GunInfo(g);
                Assert.Equal(guns[g], gun.gameObject.name);
                Assert.Equal(g, gun.gunID);
                Assert.Equal(gunNames[g].Name, gun.gunName);
                Assert.Equal(gunNames[g].Desc, gun.gunDesc);
                // gunType must be a defined Wars_GunType value; the gun's file name serves as the
                // failure message.
                Assert.True(Enum.IsDefined(typeof(Wars_GunType), gun.gunType), guns[g]);
            }

            for (int s = 0; s < ships.Length; s++)
            {
                Wars_ObjectData ship = Wars_Values.ShipInfo(s);
                Assert.Equal(ships[s], ship.gameObject.name);
                Assert.Equal(s, ship.objectNum);
                Assert.NotNull(cfg.GetFromUniqueDic<NationCfg>(CfgType.Nation, ship.nationID));
                // Each ship index must also key the name dictionary, the Nation, the appearance
                // and the part tables.
                Assert.Contains(s, Wars_Values.typesShipNameDic.Keys);
                Assert.NotNull(cfg.GetFromMultipleDic<WarsAppearanceCfg>(CfgType.WarsAppearance, s));
                Assert.NotNull(cfg.GetFromMultipleDic<WarsPartCfg>(CfgType.WarsPart, s));
                // Each mount's default gun is one the mount takes.
                int[] mounted = ship.shipData[0].defaultGunMounted;
                // There is one default gun entry per gun set.
                Assert.Equal(ship.gunSets.Length, mounted.Length);
                // A negative entry is an empty mount and is skipped. For example, mounted = {3,
                // -1} checks only mount 0, against gun 3's type.
                for (int m = 0; m < mounted.Length; m++)
                    if (mounted[m] >= 0)
                        Assert.True(ship.gunSets[m].availableType[Wars_Values.GunInfo(mounted[m]).gunType], ships[s] + " mount " + m);
            }
        }

        [Fact]
        public void BadWordsFilterMasksAShippedBadWordAndPassesACleanName()
        {
            // The first shipped bad word is uppercased and wedged between "Cpt " and "x", so the
            // filter must match regardless of case and inside a longer word.
            string word = CfgMgr.Instance.GetUniqueDic<BadWordsCfg>(CfgType.BadWords).Values.First().BadWordString;
            string name = "Cpt " + word.ToUpperInvariant() + "x";

            // False means something was masked, with one '*' per character of the word. A
            // four-letter word therefore gives "Cpt ****x".
            Assert.False(GamePlayUtility.BadWorldsFilter(name, out string masked));
            Assert.Equal("Cpt " + new string('*', word.Length) + "x", masked);
            // A clean name returns true and comes back unchanged.
            Assert.True(GamePlayUtility.BadWorldsFilter("Cpt Nelson", out string clean));
            Assert.Equal("Cpt Nelson", clean);
        }

        // CfgMgr.Init on the shipped cfg bundle. Returns the log.
        static string InitFromShippedBundle()
        {
            // The finally unloads the cfg bundle even if Init throws, together with every object
            // loaded from it.
            try
            {
                return CaptureLog(() => CfgMgr.Instance.Init());
            }
            finally
            {
                LetGo("cfg", true);
            }
        }

        // Unloads a bundle the game loaded on demand, as LoadImportant lets go of cfg and data once read.
        static void LetGo(string bundleName, bool unloadAllLoadedObjects)
        {
            // A bundle name that is not loaded is ignored. Removing the entry keeps the dictionary
            // from listing a bundle already unloaded.
            Dictionary<string, AssetBundle> loaded = Wars_Values.ab_handler.m_LoadedBundleDic;
            if (loaded.TryGetValue(bundleName, out AssetBundle bundle))
            {
                bundle.Unload(unloadAllLoadedObjects);
                loaded.Remove(bundleName);
            }
        }

        static string CaptureLog(Action action)
        {
            // The current Console.Out is kept so the finally restores it even when the action
            // throws. Only text written through Console is captured.
            TextWriter console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            // The log is read after the console has been restored, so the returned text holds only
            // the action's output.
            return log.ToString();
        }
    }
}
