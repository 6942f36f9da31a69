// Tutorial tests: a new player (progress 0) logs in, lands on the "Tutorial" scene, whose objects
// TutorialScene.Build makes; the steps are played through the real classes: taps on the officer,
// the telescope and the buttons, fingers dragged over the screen (Input.TouchScreen), the ship's
// body moved into a zone (the stand-in integrates no forces; the zone's trigger is the stand-in's
// overlap check). TutorialManager.CurrentStep jumps to a step as the code itself does.
using GameServer;
using MsgClass;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.MenuScene;

namespace Tests
{
    public class TutorialTests : IClassFixture<GameWorld>
    {
        [Fact]
        public void TheTutorialWaitsForTheImportantDataThenEachStepShowsItsObjectsAndEndsOnWhatItWaitsFor()
        {
            GameWorld.LogIn("Captain", 0);
            Assert.Equal(TutorialScene.SceneName, SceneManager.GetActiveScene().name);
            // The scene opens while the important data is still loading: nothing starts.
            AssetBundleHandler.runLoadImportant = false;
            TutorialScene t = TutorialScene.Build();
            Engine.PumpFor(1f);
            Assert.False(t.Events[TutorialScene.Intro].activeSelf);
            Assert.False(t.SkipButton.activeSelf);
            Assert.Null(t.Manager.GetShip("WoErKe(USA)(Clone)"));
            AssetBundleHandler.runLoadImportant = true;
            FramePump.Tick(1f / 60f);
            Assert.True(t.Events[TutorialScene.Intro].activeSelf);
            Assert.NotNull(t.Manager.GetShip("WoErKe(USA)(Clone)"));

            // Intro: the step ends once its title is shown; the skip button stays up throughout.
            Assert.True(Engine.PumpUntil(() => t.Player.step == TutorialScene.Ships));
            Assert.True(t.Title.GetComponent<UnityEngine.UI.Text>().color.a > 0.9f);
            Assert.False(t.Events[TutorialScene.Intro].activeSelf);
            Assert.True(t.Events[TutorialScene.Ships].activeSelf);
            Assert.True(t.SkipButton.activeSelf);

            // Ships, then the look around: DD1 is the player's, the view behind it (heading 76);
            // 90 degrees of turning end the step, counted the short way across north.
            Assert.True(Engine.PumpUntil(() => t.Player.step == TutorialScene.Look && NFLSceneManager.player != null));
            Wars_ShipLocalValue dd1 = t.DD1.shipObj;
            Assert.Same(dd1, NFLSceneManager.player);
            Assert.Equal(76f, BattleCamera.GetCameraFaceAngle(), 3);
            Drag(-300f, -300f, -200f);
            Assert.Equal(356f, BattleCamera.GetCameraFaceAngle(), 3);
            FramePump.Tick(1f / 60f);
            Assert.Equal(TutorialScene.Look, t.Player.step);
            Drag(-100f);
            Assert.True(Engine.PumpUntil(() => t.Player.step == TutorialScene.Sail));

            // Sail: the officer's tap shows the zone; the slider gets the ship under way; only the
            // player's ship entering the zone ends the step, and stops it.
            Assert.True(Engine.PumpUntil(() => t.Officer.gameObject.activeInHierarchy));
            Assert.False(t.Zone1.gameObject.activeSelf);
            Tap(t.Officer.gameObject);
            Assert.True(t.Zone1.gameObject.activeInHierarchy);
            t.Speed.m_SpeedSlider.value = 0f;
            Assert.Equal(1f, dd1.objectSpeed);
            Arrive(t.CL1.shipObj, t.Zone1.transform.position);
            Engine.PumpFor(0.5f);
            Assert.Equal(TutorialScene.Sail, t.Player.step);
            Arrive(t.CL1.shipObj, t.CL1Player.StartPos);
            Arrive(dd1, t.Zone1.transform.position + new Vector3(-25f, 0f, 0f));
            Assert.True(Engine.PumpUntil(() => t.Player.step == TutorialScene.SailOn));
            Assert.Equal(0f, dd1.objectSpeed);

            // On to the second zone at the speed the officer sets.
            Assert.True(Engine.PumpUntil(() => t.Officer.gameObject.activeInHierarchy));
            Tap(t.Officer.gameObject);
            Assert.True(dd1.objectSpeed > 0f);
            Arrive(dd1, t.Zone2.transform.position);
            Assert.True(Engine.PumpUntil(() => t.Player.step == TutorialScene.Aim));

            // Aim: officer, officer, the telescope (zoomed in), officer, a lock on CL1, officer.
            TapOfficer(t, t.Step4);
            TapOfficer(t, t.Step4b);
            Assert.True(t.Zoom.gameObject.activeInHierarchy);
            Assert.False(t.ZoomMask.activeSelf);
            Tap(t.Telescope.gameObject);
            Assert.Equal(1f, t.Camera.zoomValue);
            TapOfficer(t, t.Step4c);
            Assert.True(t.Lock.gameObject.activeInHierarchy);
            TurnTo(t.CL1.shipObj.transform.position);
            Assert.True(Engine.PumpUntil(() => t.Step4d.gameObject.activeInHierarchy));
            Assert.Same(t.CL1.shipObj, TargetingSystem.GetLockedTarget());
            TapOfficer(t, t.Step4d);
            Assert.True(Engine.PumpUntil(() => t.Player.step == TutorialScene.Fire));
            Assert.True(t.Events[TutorialScene.Fire].activeSelf);
            Assert.False(t.Events[TutorialScene.Aim].activeSelf);
        }

        [Fact]
        public void ShipsFightLocallyAHitTakesTheCheckersDamageAndTheFirstWaveGivesWayToTheSecond()
        {
            GameWorld.LogIn("Captain", 0);
            TutorialScene t = TutorialScene.Build();
            Assert.True(Engine.PumpUntil(() => t.Player.step == TutorialScene.Look && NFLSceneManager.player != null));
            Wars_ShipLocalValue dd1 = t.DD1.shipObj, cl1 = t.CL1.shipObj;
            Assert.Equal(new[] { 0, 1 }, new[] { dd1.playerTeam, cl1.playerTeam });
            Assert.Equal(dd1.shipData.maxHp, dd1.hp);
            Assert.NotNull(cl1.gunMounted[0]);

            // From the aim step (its officer frees the view) to the firing step.
            t.Manager.CurrentStep = (Step)TutorialScene.Aim;
            TapOfficer(t, t.Step4);
            t.Manager.CurrentStep = (Step)TutorialScene.Fire;
            TurnTo(cl1.transform.position);
            Assert.True(Engine.PumpUntil(() => cl1.GetComponent<BulletHitCheck>() != null && TargetingSystem.GetLockedTarget() == cl1));
            int start = cl1.hp;
            Tap(t.WeaponCtrl.AutoAim);
            BattleScene.PointerEnter(t.WeaponCtrl.FireButton);
            Assert.True(Engine.PumpUntil(() => cl1.hp < start));
            int hits = int.Parse(t.Kills.HitMessage.Message.text);
            Assert.Equal(start - 3000 * hits, cl1.hp);
            Assert.True(cl1.GetComponent<BulletHitCheck>().GetHitStatus());
            // The player stops firing and takes the view back from the auto aim.
            BattleScene.PointerExit(t.WeaponCtrl.FireButton);
            Drag(10f);
            Assert.False(t.Camera.IsAutoAim);

            // The fleet step: the first wave is gone and WoErKe is the player's; its speed
            // change ends the step.
            t.Manager.CurrentStep = (Step)TutorialScene.Fleet;
            FramePump.Tick(1f / 60f);
            Wars_ShipLocalValue woerke = t.Manager.GetShip("WoErKe(USA)(Clone)");
            Assert.Same(woerke, NFLSceneManager.player);
            Assert.Null(t.Manager.GetShip("TargetShip(JAPAN)(Clone)"));
            Assert.Equal(Wars_Values.stringsDic[t.Dialog.DialogStringIDs[7]], t.Dialog.Content.text);
            t.Speed.m_SpeedSlider.value = 0.3f;
            Assert.True(Engine.PumpUntil(() => t.Player.step == TutorialScene.Find));

            // The second wave, set round WoErKe, with ChangLiang locked; the step waits until the
            // player turns the view to it.
            Wars_ShipLocalValue changLiang = t.Manager.GetShip("ChangLiang(JAPAN)(Clone)");
            Assert.Equal(1, changLiang.playerTeam);
            Assert.Equal(woerke.transform.position + new Vector3(-100f, 0f, 500f), changLiang.transform.position);
            Assert.NotNull(t.Manager.GetShip("TargetShip(JAPAN)(Clone)"));
            Assert.Same(changLiang, TargetingSystem.GetLockedTarget());
            Assert.True(t.PerspectivePrompt.gameObject.activeSelf);
            Engine.PumpFor(0.5f);
            Assert.Equal(TutorialScene.Find, t.Player.step);
            TurnTo(changLiang.transform.position);
            Assert.True(Engine.PumpUntil(() => t.Player.step == TutorialScene.Fight));
            Assert.False(t.PerspectivePrompt.gameObject.activeSelf);
            Assert.False(t.Dialog.gameObject.activeSelf);
        }

        [Fact]
        public void TheLastStepMarksTheTutorialAchievementDoneAndGoesToTheMenu()
        {
            GameServerHost.Account account = GameWorld.LogIn("Captain", 0);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            TutorialScene t = TutorialScene.Build();
            Assert.True(Engine.PumpUntil(() => t.Events[TutorialScene.Intro].activeSelf));
            t.Manager.CurrentStep = (Step)TutorialScene.End;
            Assert.True(Engine.PumpUntil(() => SceneManager.GetActiveScene().name == "Menu"));
            AchieveRow tutorial = GameWorld.Host.Achievements(player)[(int)TaskType.Tutorial];
            Assert.Equal(1, tutorial.counter);
            Assert.Equal(GameServerHost.AchieveNotRewarded, tutorial.status);
        }

        [Fact]
        public void TheSkipButtonAsksThenLeavesForTheMenuAtAnyStepWithoutTheAchievement()
        {
            GameServerHost.Account account = GameWorld.LogIn("Captain", 0);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            TutorialScene t = TutorialScene.Build();
            Assert.True(Engine.PumpUntil(() => t.Player.step == TutorialScene.Look && t.SkipButton.activeInHierarchy));

            // Cancelled, the tutorial goes on where it was.
            Tap(t.SkipButton);
            Assert.True(Engine.PumpUntil(() => MessageBox.ins.m_RootObj.activeSelf));
            Assert.Equal(Wars_Values.stringsDic[SkipButCtrl.RemindTutorialMsg], MessageBox.ins.m_ContentText.text);
            Tap(MessageBox.ins.m_CancelBtn.gameObject);
            Engine.PumpFor(0.5f);
            Assert.Equal(TutorialScene.SceneName, SceneManager.GetActiveScene().name);
            Assert.Equal(TutorialScene.Look, t.Player.step);

            Tap(t.SkipButton);
            Assert.True(Engine.PumpUntil(() => MessageBox.ins.m_RootObj.activeSelf));
            Tap(MessageBox.ins.m_OkBtn.gameObject);
            Assert.True(Engine.PumpUntil(() => SceneManager.GetActiveScene().name == "Menu"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(GameServerHost.AchieveNotCompleted, GameWorld.Host.Achievements(player)[(int)TaskType.Tutorial].status);
        }

        // The officer of this step is up (its panel shown with the step's line): a tap on it.
        static void TapOfficer(TutorialScene t, CinemaPlayer step)
        {
            Assert.True(Engine.PumpUntil(() => step.gameObject.activeInHierarchy && t.Officer.gameObject.activeInHierarchy));
            Tap(t.Officer.gameObject);
        }

        // The stand-in's physics integrates no forces: the ship's body is put where its sailing
        // would take it (the next physics step sees it in the zone).
        static void Arrive(Wars_ShipLocalValue ship, Vector3 at)
        {
            ship.GetComponent<Rigidbody>().position = at;
        }

        // Drags the view round until it faces the point (the player's drag sensitivity turns
        // 0.02 degrees per pixel per step of NFLSensitivity).
        static void TurnTo(Vector3 point)
        {
            Vector3 to = point - BattleCamera.CameraFocusPoint;
            float turn = Mathf.DeltaAngle(BattleCamera.GetCameraFaceAngle(), Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
            float pixels = turn / (0.02f * PlayerPrefs.GetFloat("NFLSensitivity", 5f));
            Drag(pixels / 3f, pixels / 3f, pixels / 3f);
        }

        // A finger put on the middle of the screen, moved sideways by each of dx in turn (one
        // move a frame) and lifted.
        static void Drag(params float[] dx)
        {
            Vector2 at = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Input.TouchScreen(new Touch { fingerId = 1, position = at, phase = TouchPhase.Began });
            FramePump.Tick(1f / 60f);
            foreach (float d in dx)
            {
                at += new Vector2(d, 0f);
                Input.TouchScreen(new Touch { fingerId = 1, position = at, deltaPosition = new Vector2(d, 0f), phase = TouchPhase.Moved });
                FramePump.Tick(1f / 60f);
            }
            Input.TouchScreen(new Touch { fingerId = 1, position = at, phase = TouchPhase.Ended });
            FramePump.Tick(1f / 60f);
        }
    }
}
