// Ships: the tech tree and unlocking (TechTreePanel, ShipUnlockPanel), building a ship,
// the ship details and selling (DetailShipInfoPanel), parts (ShipPartPanel), coatings and flags
// (CoatingPanel, MidCoatingPanel, CoatingSlectItem) and the weapon views (LookWeaponPanel,
// RefitWeaponPanel), on the Menu scene (MenuScene, ShipsScene) against the game-server stand-in.
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ShipTests : IClassFixture<GameWorld>
    {
        /// <summary>Ship classes of the shipped data: the US destroyer every player starts with and the Japanese one.</summary>
        const int UsDestroyer = 0, JapaneseDestroyer = 2;

        [Fact]
        public void UnlockingAClassForGoldThenBuildingANamedShipIntoAFreeDockAndRefusingABadName()
        {
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2, p => { p.Level = 3; p.Gold = 1000; });
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            MenuScene menu = MenuScene.Build();
            ShipsScene ships = ShipsScene.Build(menu);
            PlayerData data = Wars_Values.p_data;
            Assert.True(Engine.PumpUntil(() => data.isGotShipInfoFromServer && data.UnLockTechDic.ContainsKey(UsDestroyer)));

            // The tech tree (open at level 3): the starting class is unlocked, the Japanese destroyer not.
            MenuScene.Tap(menu.MainMenu.SciencetreeBtn);
            Assert.True(ships.TechTree.gameObject.activeSelf);
            GameObject entry = TreeEntry(ships, "Japanese Destroyer");
            Assert.True(entry.transform.Find("Lock").gameObject.activeSelf);
            Assert.False(TreeEntry(ships, "US Destroyer").transform.Find("Lock").gameObject.activeSelf);

            // Its unlock window offers it for its gold price; confirming takes the price.
            MenuScene.Tap(entry);
            ShipUnlockPanel unlock = ships.ShipUnlock;
            Assert.True(unlock.gameObject.activeSelf);
            Engine.PumpFor(0.1f);
            Assert.True(unlock.m_UnlockBtn.activeSelf);
            Assert.False(unlock.m_BuyBtn.activeSelf);
            MenuScene.Tap(unlock.m_UnlockBtn);
            Assert.Equal("110", unlock.m_UnlockWinPriceG.text);
            Assert.Equal("890", unlock.m_UnlockWinSurplusG.text);
            MenuScene.Tap(unlock.m_UnlockWinConfirmBtn);
            Assert.True(Engine.PumpUntil(() => unlock.m_BuyBtn.activeSelf));
            Assert.True(data.UnLockTechDic.ContainsKey(JapaneseDestroyer));
            Assert.True(player.Tech.ContainsKey(JapaneseDestroyer));
            Assert.Equal(1000 - 110, player.Gold);
            Assert.False(unlock.m_UnlockWinObj.activeSelf);
            Assert.Equal(Wars_Values.stringsDic[140], MessageBox.ins.m_ContentText.text);
            MenuScene.Tap(MessageBox.ins.m_OkBtn.gameObject);

            // Building one: its silver cost, a name typed in, and it is in the first free dock.
            MenuScene.Tap(unlock.m_BuyBtn);
            Assert.Equal("5500", unlock.m_BuyWinPrice.text);
            MenuScene.Tap(unlock.m_BuyWinBuyBtn);
            Assert.True(MessageBox.ins.m_InputField.gameObject.activeSelf);
            MessageBox.ins.m_InputField.text = "Kestrel";
            MenuScene.Tap(MessageBox.ins.m_OkBtn.gameObject);
            Assert.True(Engine.PumpUntil(() => data.p_ships[1].shipClass == JapaneseDestroyer));
            Assert.Equal("Kestrel", data.p_ships[1].shipName);
            Assert.Equal("Kestrel", player.Ship(1).Name);
            Assert.Equal(JapaneseDestroyer, player.Ship(1).ShipClass);
            Assert.Equal(PlayerState.StartingNormalMoney - 5500, player.NormalMoney);
            Assert.True(Engine.PumpUntil(() => MessageBox.ins.m_ContentText.text == Wars_Values.stringsDic[110]));
            Assert.Equal("Kestrel", menu.MainMenu.ShipButtons[1].NameText.text);
            MenuScene.Tap(MessageBox.ins.m_OkBtn.gameObject);

            // A name with a bad word: refused before sending, the name box stays for another.
            MenuScene.Tap(unlock.m_BuyBtn);
            MenuScene.Tap(unlock.m_BuyWinBuyBtn);
            MessageBox.ins.m_InputField.text = "admin boat";
            MenuScene.Tap(MessageBox.ins.m_OkBtn.gameObject);
            Assert.True(MessageBox.ins.m_InputField.gameObject.activeInHierarchy);
            Assert.Equal("", MessageBox.ins.m_InputField.text);
            Assert.Contains(MonoSingleton<ErrorMessage>.Instance.MessageList, t => t.text == Wars_Values.stringsDic[ShipUnlockPanel.IllegalNameMsg]);
            Engine.PumpFor(0.5f);
            Assert.Null(player.Ship(2));
            Assert.Equal(-1, data.p_ships[2].shipClass);
        }

        [Fact]
        public void APremiumClassOffersNoUnlockAndTooLittleGoldIsRefusedBeforeSending()
        {
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2, p => p.Level = 3);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            MenuScene menu = MenuScene.Build();
            ShipsScene ships = ShipsScene.Build(menu);
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.isGotShipInfoFromServer));
            MenuScene.Tap(menu.MainMenu.SciencetreeBtn);
            ShipUnlockPanel unlock = ships.ShipUnlock;

            // The Japanese heavy cruiser is a premium ship: its window only says where it comes from.
            MenuScene.Tap(TreeEntry(ships, "Japanese Heavy Cruiser"));
            Engine.PumpFor(0.1f);
            MenuScene.Tap(unlock.m_UnlockBtn);
            Assert.False(unlock.m_UnlockWinConfirmBtn.activeSelf);
            Assert.True(unlock.m_UnlockBtn_Gray.activeSelf);
            Assert.Equal(Wars_Values.typesShipPathDic[3], unlock.m_Prompt.text);

            // The Japanese destroyer costs 110 gold; with the starting 100 the confirm is refused.
            MenuScene.Tap(unlock.m_UnlockWinClose);
            MenuScene.Tap(unlock.m_ReturnBtn);
            MenuScene.Tap(TreeEntry(ships, "Japanese Destroyer"));
            MenuScene.Tap(unlock.m_UnlockBtn);
            Assert.Equal("-10", unlock.m_UnlockWinSurplusG.text);
            MenuScene.Tap(unlock.m_UnlockWinConfirmBtn);
            Assert.Equal(Wars_Values.stringsDic[711], MessageBox.ins.m_ContentText.text);
            Engine.PumpFor(0.5f);
            Assert.False(player.Tech.ContainsKey(JapaneseDestroyer));
            Assert.Equal(PlayerState.StartingGold, player.Gold);
            Assert.True(unlock.m_UnlockWinObj.activeSelf);
        }

        [Fact]
        public void ShipDetailsShowTheStatsOfItsDataGunsAndPartsAndSellingPaysItsPrice()
        {
            ShipState hayate = null;
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2, p =>
            {
                p.Level = 4;
                hayate = p.AddShip(JapaneseDestroyer, "Hayate", 1, GameServerHost.Now());
                // Extra Plating (durability +5%) and Surface Radar (sight +10%), the first part of
                // the protection and search rows (WarsPartCfg).
                MsgClass.PlayerTechInfo tech = p.Unlock(JapaneseDestroyer);
                tech.protect = 1;
                tech.search = 1;
            });
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            MenuScene menu = MenuScene.Build();
            ShipsScene ships = ShipsScene.Build(menu);
            PlayerData data = Wars_Values.p_data;
            Assert.True(Engine.PumpUntil(() => data.isGotShipInfoFromServer && data.shipsPartPropertyDic.ContainsKey(JapaneseDestroyer)));

            // Choosing the dock asks for the ship's detail: its guns and record.
            MenuScene.Tap(menu.MainMenu.ShipButtons[1].gameObject);
            Assert.True(Engine.PumpUntil(() => data.p_ships[1].ready));
            Assert.Equal(hayate.Guns, data.p_ships[1].guns.Take(hayate.Guns.Length).Select(g => g.gunID));

            UIManager.ins.SetUIVisible<DetailShipInfoPanel>("DetailShipInfoPanel", true);
            DetailShipInfoPanel detail = ships.ShipDetail;
            Wars_ObjectData shipData = Wars_Values.ShipInfo(JapaneseDestroyer);
            string km = Wars_Values.stringsDic[DetailShipInfoPanel.ThousandMeterMsg];
            Assert.Equal("Japanese Destroyer", detail.ShipName.text);
            Assert.Equal((shipData.maxHp + (int)(shipData.maxHp * 0.05)).ToString(), detail.InfoValueText[4].text);
            Assert.Equal(player.Displacement(hayate) + Wars_Values.stringsDic[DetailShipInfoPanel.TonMsg], detail.InfoValueText[5].text);
            Assert.Equal(Wars_Values.GunInfo(hayate.Guns[0]).damage.ToString(), detail.InfoValueText[7].text);
            Assert.Equal((shipData.sightRange * 1.1f).ToString("f1") + km, detail.InfoValueText[9].text);
            // Torpedoes and depth charges: the three weapon rows, torpedo damage first.
            Assert.True(detail.InfoTitleText[14].transform.parent.gameObject.activeSelf);
            Assert.Equal(Wars_Values.GunInfo(hayate.Guns[2]).damage.ToString(), detail.InfoValueText[12].text);
            Assert.Equal(Wars_Values.GunInfo(hayate.Guns[3]).damage.ToString(), detail.InfoValueText[14].text);

            // Selling: the price asked is the ship's with its armour, and it is paid.
            int price = GameWorld.Host.SellPrice(hayate);
            MenuScene.Tap(detail.SellBtn);
            Assert.Contains(Wars_Values.stringsDic[DetailShipInfoPanel.SellPrice] + price + Wars_Values.stringsDic[DetailShipInfoPanel.SilverCoinMsg], MessageBox.ins.m_ContentText.text);
            MenuScene.Tap(MessageBox.ins.m_OkBtn.gameObject);
            Assert.True(Engine.PumpUntil(() => data.p_ships[1].shipClass == -1));
            Assert.Null(player.Ship(1));
            Assert.Equal(PlayerState.StartingNormalMoney + price, player.NormalMoney);
            Assert.False(detail.gameObject.activeSelf);
            Assert.True(menu.MainMenu.gameObject.activeSelf);
            Assert.True(menu.MainMenu.ShipButtons[1].EmptyObj.activeSelf);
        }

        [Fact]
        public void APartBelowTheNationLevelIsBoughtForItsRaisedGoldPriceAndWithoutAGoldPriceWaitsForTheLevel()
        {
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2, p => { p.Level = 6; p.Gold = 1000; });
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            MenuScene menu = MenuScene.Build();
            ShipsScene ships = ShipsScene.Build(menu);
            PlayerData data = Wars_Values.p_data;
            Assert.True(Engine.PumpUntil(() => data.isGotShipInfoFromServer && data.UnLockTechDic.ContainsKey(UsDestroyer)));

            MenuScene.Tap(menu.MainMenu.PartBtn);
            ShipPartPanel parts = ships.ShipParts;
            Assert.True(parts.gameObject.activeSelf);
            int speed = System.Array.IndexOf(ShipsScene.PartProperties, (int)Enum_WarsProperty.Speed);
            Assert.Equal("0", parts.m_PropertyValueList[speed].text);

            // The boiler (performance row, set 0: speed +5) needs nation level 10; at level 1 it
            // costs its gold price raised by ExtraRate for each of the 9 missing levels.
            Transform boiler = parts.m_AllParts[2 * 4 + 0];
            Assert.Equal("High Pressure Boiler", boiler.Find("ClickBK/Name").GetComponent<Text>().text);
            Assert.True(boiler.Find("ClickBK/Lock").gameObject.activeSelf);
            MenuScene.Tap(boiler.Find("ClickBK").gameObject);
            Assert.True(parts.m_InstallPartBox.activeSelf);
            int price = (int)(100 * (1f + 9 * 0.5f));
            Assert.Equal(price.ToString(), parts.m_InstallPartMoneyValue.text);
            MenuScene.Tap(parts.m_InstallPartConfirm);
            Assert.True(Engine.PumpUntil(() => boiler.Find("ClickBK/Installed").gameObject.activeSelf));
            Assert.Equal(1000 - price, player.Gold);
            Assert.Equal(1, player.Tech[UsDestroyer].performance);
            Assert.Equal("+5%", parts.m_PropertyValueList[speed].text);
            Assert.Equal(5f, data.shipsPartPropertyDic[UsDestroyer][(int)Enum_WarsProperty.Speed]);
            Assert.False(parts.m_InstallPartBox.activeSelf);
            Assert.True(Engine.PumpUntil(() => !MessageBox.ins.m_RootObj.activeSelf));

            // Extra Plating (protection row) has no gold price: below its nation level only its
            // information shows, with the level it waits for, and nothing is asked.
            Transform plating = parts.m_AllParts[3 * 4 + 0];
            MenuScene.Tap(plating.Find("ClickBK").gameObject);
            Assert.False(parts.m_InstallPartBox.activeSelf);
            Assert.True(parts.m_PartInfoBox.activeSelf);
            Assert.True(parts.m_PartInfoLevelTips.activeSelf);
            Assert.Equal("1912", parts.m_PartInfoNationLevel.text);
            Engine.PumpFor(0.5f);
            Assert.Equal(0, player.Tech[UsDestroyer].protect);
            Assert.Equal(1000 - price, player.Gold);
        }

        [Fact]
        public void ANewPlayersCoatingsAndFlagsAreBoughtAndWornAndAWornFlagThatRunsOutIsTakenOff()
        {
            // A player who owns no appearance: the answers to the main menu and to the coating button are empty.
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2, p => p.Gold = 1000);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            MenuScene menu = MenuScene.Build();
            ShipsScene ships = ShipsScene.Build(menu);
            PlayerData data = Wars_Values.p_data;
            Assert.True(Engine.PumpUntil(() => data.isGotShipInfoFromServer && CoatingPanel.AllCoatingDateList.ContainsKey(UsDestroyer)));

            // The coatings: the default Navy Grey worn, Dazzle Camouflage for 100 gold.
            MenuScene.Tap(menu.MainMenu.ReformBtn);
            CoatingPanel coating = ships.Coating;
            Assert.True(Engine.PumpUntil(() => coating.Body.activeSelf));
            Assert.False(menu.MainMenu.gameObject.activeSelf);
            CoatingSlectItem grey = Item(coating, "Navy Grey");
            CoatingSlectItem dazzle = Item(coating, "Dazzle Camouflage");
            Assert.Equal(CoatingPanel.State.RealUseing, grey.State);
            Assert.True(grey.IsDefault);
            Assert.Equal(CoatingPanel.State.Lock, dazzle.State);
            Assert.Equal(CoatingSlectItem.MoneyType.Gold, dazzle.UsedMoneyType);
            Assert.Contains(">100<", dazzle.MoneyNum.text);

            // Buying Dazzle Camouflage from its details, then putting it on.
            MenuScene.Tap(dazzle.gameObject);
            Assert.True(coating.MidPanel.gameObject.activeSelf);
            MenuScene.Tap(coating.MidPanel.DownBtn.gameObject);
            Assert.Equal(Wars_Values.stringsDic[4511], MessageBox.ins.m_TitleText.text);
            MenuScene.Tap(MessageBox.ins.m_OkBtn.gameObject);
            Assert.True(Engine.PumpUntil(() => dazzle.State == CoatingPanel.State.Unlock));
            Assert.Equal(1000 - 100, player.Gold);
            Assert.Contains(player.Appearances, a => a.appearanceID == 2 && a.shipClass == UsDestroyer && a.expireTime == -1);
            MenuScene.Tap(coating.MidPanel.DownBtn.gameObject);
            Assert.True(Engine.PumpUntil(() => data.p_ships[0].camouflage == 2));
            Assert.Equal(2, player.Ship(0).Camouflage);
            Assert.Equal(CoatingPanel.State.RealUseing, dazzle.State);
            Assert.NotEqual(CoatingPanel.State.RealUseing, Item(coating, "Navy Grey").State);

            // The flags: the Victory Flag (WarsAppearanceCfg 3) bought for 2000 silver is owned for 7 days, then worn.
            MenuScene.Tap(coating.FlagTabBtn);
            CoatingSlectItem victory = Item(coating, "Victory Flag");
            Assert.Equal(CoatingPanel.State.Lock, victory.State);
            MenuScene.Tap(victory.gameObject);
            MenuScene.Tap(coating.MidPanel.DownBtn.gameObject);
            MenuScene.Tap(MessageBox.ins.m_OkBtn.gameObject);
            Assert.True(Engine.PumpUntil(() => victory.State == CoatingPanel.State.TimeLimitUnLock));
            MsgClass.PlayerAppearanceInfo flag = player.Appearances.Single(a => a.appearanceID == 3);
            Assert.Equal(flag.expireTime, victory.Expiretime);
            Assert.Equal(PlayerState.StartingNormalMoney - 2000, player.NormalMoney);
            MenuScene.Tap(coating.MidPanel.DownBtn.gameObject);
            Assert.True(Engine.PumpUntil(() => data.p_ships[0].flagID == 3));

            // Back on the main menu the ship shows its coating.
            MenuScene.Tap(coating.ReturnBtn);
            Assert.True(menu.MainMenu.gameObject.activeSelf);
            Assert.Equal(2, menu.MainMenu.NowShipLocalValue.camouflage);

            // The worn flag's time runs out: listed again, its clock is up at once and the expiry
            // check the item sends takes it away and off the ship.
            flag.expireTime = GameServerHost.Now() - 1;
            MenuScene.Tap(menu.MainMenu.ReformBtn);
            Assert.True(Engine.PumpUntil(() => coating.Body.activeSelf));
            MenuScene.Tap(coating.FlagTabBtn);
            victory = Item(coating, "Victory Flag");
            Assert.True(Engine.PumpUntil(() => victory.State == CoatingPanel.State.Lock));
            Assert.DoesNotContain(player.Appearances, a => a.appearanceID == 3);
            Assert.Null(CoatingPanel.AllCoatingDateList[UsDestroyer][3].AppearenceInfoServer);
            Assert.Equal(-1, data.p_ships[0].flagID);
            Assert.Equal(-1, player.Ship(0).FlagID);
        }

        [Fact]
        public void TheWeaponViewLabelsTheShipsMountsByKindAndALabelOpensTheRefitViewWithItsGun()
        {
            GameWorld.LogIn("Captain", 2, p => p.Level = 2);
            MenuScene menu = MenuScene.Build();
            ShipsScene ships = ShipsScene.Build(menu);
            PlayerData data = Wars_Values.p_data;
            Assert.True(Engine.PumpUntil(() => data.isGotShipInfoFromServer && data.p_ships[0].ready && menu.MainMenu.NowShipLocalValue != null));

            // The US destroyer: two main gun mounts and a torpedo mount (launchers' kind).
            MenuScene.Tap(menu.MainMenu.WeaponBtn);
            LookWeaponPanel look = ships.LookWeapon;
            Assert.True(look.gameObject.activeSelf);
            Assert.True(Engine.PumpUntil(() => look.m_LabelParentObj.activeSelf, 1f / 30f));
            Assert.Equal(2, look.m_AllLabelParent[0].transform.childCount);
            Assert.Equal(0, look.m_AllLabelParent[1].transform.childCount);
            Assert.Equal(1, look.m_AllLabelParent[2].transform.childCount);
            Assert.True(look.m_AllLabelParent[0].activeSelf);
            Assert.Same(look.m_AllLabelParent[0].transform.GetChild(0).gameObject, look.GetAMainGunObj());

            // The second main gun's label: the camera goes to it and the refit view shows its gun.
            MenuScene.Tap(look.m_AllLabelParent[0].transform.GetChild(1).gameObject);
            Assert.False(look.gameObject.activeSelf);
            RefitWeaponPanel refit = ships.RefitWeapon;
            Assert.True(Engine.PumpUntil(() => refit.gameObject.activeSelf, 1f / 30f));
            Wars_GlobalGunData gun = Wars_Values.GunInfo(data.p_ships[0].guns[1].gunID);
            Assert.Equal(gun.gunName, refit.m_GunName.text);
            Assert.Equal(gun.damage.ToString(), refit.m_GunDamage.text);
            Assert.Equal(gun.Range.ToString(), refit.m_GunRange.text);
            Assert.NotNull(refit.GetAMainGunObj());
            Assert.Equal(2, refit.m_GunItemPrototype.transform.parent.GetComponentsInChildren<Text>(false).Count(t => t.name == "Name"));

            // Back to the weapon view.
            MenuScene.Tap(refit.m_ReturnBtn);
            Assert.False(refit.gameObject.activeSelf);
            Assert.True(look.gameObject.activeSelf);
            Assert.True(Engine.PumpUntil(() => look.m_LabelParentObj.activeSelf, 1f / 30f));
        }

        // The shown list item of the appearance with that name.
        static CoatingSlectItem Item(CoatingPanel coating, string name)
        {
            return coating.ItemPrototype.transform.parent.GetComponentsInChildren<CoatingSlectItem>(false)
                .First(i => i.CoatingInfo != null && i.CoatingInfo.AppearanceCfgInfo.Name == name);
        }

        // The tech tree's entry showing that class name.
        static GameObject TreeEntry(ShipsScene ships, string name)
        {
            return ships.TechTree.ShipItemPrototype.transform.parent.GetComponentsInChildren<Text>(true)
                .First(t => t.name == "Name" && t.text == name && t.transform.parent.gameObject != ships.TechTree.ShipItemPrototype)
                .transform.parent.gameObject;
        }
    }
}
