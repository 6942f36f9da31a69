// The lobby guide: LvLimitPanel's notice of what a new level opens and the guide of that
// level (GuidePlayManager, GuideBase), on the Menu scene (MenuScene, ShipsScene; the level-3 guide
// lights the tech tree button, then the tech tree's return button).
using GameServer;
using MsgClass;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GuideTests : IClassFixture<GameWorld>
    {
        [Fact]
        public void ReachingAGatedLevelNamesWhatOpensAndItsGuideWaitsForEachTargetButton()
        {
            GameWorld.LogIn("Captain", 2, p => p.Level = 2);
            MenuScene menu = MenuScene.Build();
            ShipsScene ships = ShipsScene.Build(menu);
            Assert.True(Engine.PumpUntil(() => Wars_Values.p_data.isGotShipInfoFromServer));
            LvLimitPanel limits = ships.LvLimit;
            Assert.False(limits.Body.activeSelf);

            // A battle's settlement brings level 3: the tech tree and skirmishes open (WarsLvLimitCfg).
            Singleton<CommonFunc>.Instance.DealBattleResultSettleInfo(new SettleInfo { playerLevel = ShipsScene.GuideLevel, nationLevel = 1 }, 2, 0, 0);
            Assert.True(limits.Body.activeSelf);
            Assert.Equal("Tech Tree\nSkirmish", limits.UnlockText.text);
            Assert.False(limits.IsNowInGuide());

            // Closing the notice starts the level's guide: its first step lights the tech tree button.
            GameObject mask = ships.Guide.BackgroundObj;
            GameObject treeButton = menu.MainMenu.SciencetreeBtn;
            Transform buttonParent = treeButton.transform.parent;
            MenuScene.Tap(limits.OkBtn);
            Assert.False(limits.Body.activeSelf);
            Assert.True(limits.IsNowInGuide());
            Assert.True(mask.activeSelf);
            Assert.Same(mask.transform, treeButton.transform.parent);
            Assert.Same(treeButton.transform, ships.Guide.PressFinger.parent);

            // It waits for that button.
            Engine.PumpFor(1f);
            Assert.True(ships.GuideSteps[0].gameObject.activeSelf);
            Assert.Same(mask.transform, treeButton.transform.parent);

            // The button does its work (the tech tree opens), then the next step lights the tree's return.
            MenuScene.Tap(treeButton);
            Assert.True(ships.TechTree.gameObject.activeSelf);
            Assert.Same(buttonParent, treeButton.transform.parent);
            Assert.False(ships.GuideSteps[0].gameObject.activeSelf);
            Assert.True(ships.GuideSteps[1].gameObject.activeSelf);
            Assert.Same(mask.transform, ships.TechTree.ReturnBtn.transform.parent);

            // The last step's button ends the guide.
            MenuScene.Tap(ships.TechTree.ReturnBtn);
            Assert.False(ships.TechTree.gameObject.activeSelf);
            Assert.False(limits.IsNowInGuide());
            Assert.False(mask.activeSelf);
            Assert.Same(ships.TechTree.transform, ships.TechTree.ReturnBtn.transform.parent);
        }
    }
}
