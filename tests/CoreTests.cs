// The core the game stands on: ServerEventMgr between the network and EventClass, UI
// listeners, tweens, the alarm clocks and the panel lookup, through the game's own classes.
using System;
using System.Collections.Generic;
using GameServer;
using MsgClass;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    public class ServerEventTests : IDisposable
    {
        readonly GameServerHost _server = new GameServerHost();

        public ServerEventTests()
        {
            // Port 0 lets the operating system pick a free port, and the connect call below reads
            // the chosen one from _server.Port.
            _server.Start(0);
            // The key issued to player 7 is the same string as loginInfo.key and SendLogin's
            // certStr, and 7 is the playerID both of them use.
            _server.IssueKey(7, "cert-key");
            NetManager.loginInfo = new WebLoginInfo
            {
                key = "cert-key",
                userInfo = new WebLoginInfo.WebUserInfo { PlatType = "1" },
                playerInfo = new WebLoginInfo.WebPlayerInfo { PlayerID = "7", UserID = "3", Identity = "0" }
            };
            bool connected = false;
            // Only the connect callback sets the flag. PumpUntil gives up after 10 seconds of real
            // time, and the assert message then names the failing step.
            NetManager.ConnectAsync("127.0.0.1", _server.Port, socket => connected = true, null);
            Assert.True(Engine.PumpUntil(() => connected), "connect callback did not run");
        }

        /// <summary>
        /// ServerEventMgr is destroyed before the disconnect, so it stops forwarding first. The
        /// frames pumped after the server stops let pending frame work finish inside this test.
        /// </summary>
        public void Dispose()
        {
            Singleton<ServerEventMgr>.Instance.Destroy();
            NetManager.Disconnect();
            _server.Stop();
            Engine.PumpFor(0.2f);
        }

        /// <summary>
        /// userID 3 and playerID 7 match the ids in loginInfo and the key the constructor issued.
        /// </summary>
        static void SendLogin()
        {
            NetManager.Send(new Req_Login { userID = 3, playerID = 7, certStr = "cert-key" }, CToSEventCode._1001_Login);
        }

        [Fact]
        public void LoginAnswerReachesEventClassListener()
        {
            _server.GetPlayer(7).Name = "Captain";
            var names = new List<string>();
            DelegateSessionData onLogin = sd => names.Add(sd.getData<Ans_Login>().playerName);
            Singleton<ServerEventMgr>.Instance.Init();
            EventClass.AddListener(SToCEventCode._1001_Login, onLogin);
            try
            {
                SendLogin();
                Assert.True(Engine.PumpUntil(() => names.Count > 0));
                Engine.PumpFor(0.2f);
                Assert.Equal(new[] { "Captain" }, names);
            }
            finally
            {
                // EventClass listeners are static, so a listener left behind would fire in later
                // tests.
                EventClass.RemoveListener(SToCEventCode._1001_Login, onLogin);
            }
        }

        /// <summary>
        /// A NetManager listener on the same code proves the answer did arrive. With forwarded
        /// still 0, this shows that Destroy after Init unhooks ServerEventMgr from the network.
        /// </summary>
        [Fact]
        public void AfterDestroyAnswersNoLongerReachEventClass()
        {
            int forwarded = 0, received = 0;
            DelegateSessionData onEvent = sd => forwarded++;
            SessionCallBack onNet = sd => received++;
            Singleton<ServerEventMgr>.Instance.Init();
            Singleton<ServerEventMgr>.Instance.Destroy();
            EventClass.AddListener(SToCEventCode._1001_Login, onEvent);
            NetManager.AddListener(SToCEventCode._1001_Login, onNet);
            try
            {
                SendLogin();
                // The wait is on the raw network listener, because the forwarded count is expected
                // to stay 0 and could not end the wait.
                Assert.True(Engine.PumpUntil(() => received > 0));
                Assert.Equal(0, forwarded);
            }
            finally
            {
                EventClass.RemoveListener(SToCEventCode._1001_Login, onEvent);
                NetManager.RemoveListener(SToCEventCode._1001_Login, onNet);
            }
        }

        [Fact]
        public void RefusedSaleReachesErrorListenerOnly()
        {
            int errorCode = 0, answers = 0;
            DelegateSessionData onError = sd => errorCode = sd.getData<ErrorMes>().errorCode;
            DelegateSessionData onAnswer = sd => answers++;
            Singleton<ServerEventMgr>.Instance.Init();
            EventClass.AddErrorListener(SToCEventCode.Res_SellShip, onError);
            EventClass.AddListener(SToCEventCode.Res_SellShip, onAnswer);
            try
            {
                NetManager.Send(new Req_SellShip { dockID = 3 }, CToSEventCode.Req_SellShip);
                Assert.True(Engine.PumpUntil(() => errorCode != 0));
                Assert.Equal(GameServerHost.ErrorNoShipInDock, errorCode);
                Assert.Equal(0, answers);
            }
            finally
            {
                EventClass.RemoveErrorListener(SToCEventCode.Res_SellShip, onError);
                EventClass.RemoveListener(SToCEventCode.Res_SellShip, onAnswer);
            }
        }
    }

    /// <summary>
    /// Only root objects made through Make are tracked. _hadAudio records whether a SourceManager
    /// existed before the test, so Dispose removes only one that a click created.
    /// </summary>
    public class CoreUiTests : IDisposable
    {
        readonly List<GameObject> _created = new List<GameObject>();
        readonly bool _hadAudio = UnityEngine.Object.FindObjectOfType<SourceManager>() != null;

        public CoreUiTests()
        {
            // onClick plays the click sound through the bundle handler; without loaded bundles the
            // sound is not found and the click goes on.
            if (Wars_Values.ab_handler == null) Make("AssetBundleHandler").AddComponent<AssetBundleHandler>();
        }

        /// <summary>
        /// Time.timeScale is restored because the pause test sets it to 0. Objects are destroyed in
        /// reverse creation order, and any UITween object left by a tween is removed as well.
        /// </summary>
        public void Dispose()
        {
            Time.timeScale = 1f;
            SourceManager audio = UnityEngine.Object.FindObjectOfType<SourceManager>();
            if (!_hadAudio && audio != null) UnityEngine.Object.DestroyImmediate(audio.gameObject);
            for (int i = _created.Count - 1; i >= 0; i--)
            {
                if (_created[i] != null) UnityEngine.Object.DestroyImmediate(_created[i]);
            }
            UITween tween = UnityEngine.Object.FindObjectOfType<UITween>();
            if (tween != null) UnityEngine.Object.DestroyImmediate(tween.gameObject);
        }

        /// <summary>
        /// Children are not tracked, since destroying their root takes them with it. Creating a
        /// root inactive lets a test add components and fill their fields before activation.
        /// </summary>
        GameObject Make(string name, GameObject parent = null, bool active = true)
        {
            var go = new GameObject(name);
            go.SetActive(active);
            if (parent != null) go.transform.SetParent(parent.transform);
            else _created.Add(go);
            return go;
        }

        /// <summary>
        /// The handler is called directly with a fresh PointerEventData, with no raycast or input
        /// module involved. GetComponent&lt;T&gt; returns the first component that implements the
        /// handler interface.
        /// </summary>
        static void Press<T>(GameObject go, Action<T, PointerEventData> handler) where T : class, IEventSystemHandler
        {
            handler(go.GetComponent<T>(), new PointerEventData(EventSystem.current));
        }

        static void Click(GameObject go) { Press<IPointerClickHandler>(go, (h, e) => h.OnPointerClick(e)); }

        [Fact]
        public void ClickReachesHandlerPanelRegistered()
        {
            // The panel is added while its root is inactive and activated only after both buttons
            // are assigned. Clicking Cancel_But must then deactivate the root through the handler
            // the panel registered.
            GameObject root = Make("GoToStoreCheckPanel", null, false);
            var panel = root.AddComponent<GoToStoreCheckPanel>();
            panel.Cancel_But = Make("Cancel_But", root);
            panel.Confirm_But = Make("Confirm_But", root);
            root.SetActive(true);

            Click(panel.Cancel_But);

            Assert.False(root.activeSelf);
        }

        /// <summary>
        /// A press held 0.3 s still counts as a click. A press held 0.6 s gives "long" and "long
        /// up", and the click that follows it is dropped, so the threshold lies between the two
        /// durations.
        /// </summary>
        [Fact]
        public void HeldPressIsLongPressNotClick()
        {
            GameObject button = Make("Button");
            var events = new List<string>();
            UGUIListener listener = UGUIListener.Get(button);
            listener.onClick = go => events.Add("click");
            listener.onLongPress = go => events.Add("long");
            listener.onLongPressUp = go => events.Add("long up");

            Press<IPointerDownHandler>(button, (h, e) => h.OnPointerDown(e));
            Engine.PumpFor(0.3f);
            Press<IPointerUpHandler>(button, (h, e) => h.OnPointerUp(e));
            Click(button);
            Assert.Equal(new[] { "click" }, events);

            Press<IPointerDownHandler>(button, (h, e) => h.OnPointerDown(e));
            Engine.PumpFor(0.6f);
            Press<IPointerUpHandler>(button, (h, e) => h.OnPointerUp(e));
            Click(button);
            Assert.Equal(new[] { "click", "long", "long up" }, events);
        }

        [Fact]
        public void TweenMovesCameraTheShortWayAndCallsBack()
        {
            Transform cam = Make("Camera").transform;
            cam.eulerAngles = new Vector3(0f, 350f, 0f);
            int doneId = 0;

            // The yaw goes from 350 to 90. Going through 0 is 100 degrees, so halfway is about 40,
            // which is inside the 1 to 89 range. The long way would pass 220 at halfway and fail
            // the assert. The id 100 comes back through the callback only at the end.
            UITween.ins.MoveToTargetTrans(cam, new Vector3(10f, 0f, 4f), new Vector3(0f, 90f, 0f), 100, id => doneId = id, 1f);
            Engine.PumpFor(0.5f);
            Assert.Equal(0, doneId);
            Assert.InRange(cam.position.x, 2f, 8f);
            Assert.InRange(cam.eulerAngles.y, 1f, 89f);

            Assert.True(Engine.PumpUntil(() => doneId == 100, 0.1f));
            Assert.True(cam.position == new Vector3(10f, 0f, 4f));
            // The final yaw is compared to three decimal places.
            Assert.Equal(90f, cam.eulerAngles.y, 3);
        }

        /// <summary>
        /// With timeScale 0, the unscaled tween finishes its 0.1 s within the 0.3 s pumped, while
        /// the scaled one never advances from zero.
        /// </summary>
        [Fact]
        public void UnscaledScaleRunsWhilePausedScaledOneWaits()
        {
            Transform box = Make("MessageBox").transform;
            Transform menu = Make("SystemMenu").transform;
            Time.timeScale = 0f;

            UITween.ins.UnscaledTimeScaleA(box, 0f, 1f, 0.1f);
            UITween.ins.ScaleA(menu, 0f, 1f, 0.1f);
            Engine.PumpFor(0.3f);

            Assert.Equal(Vector3.one, box.localScale);
            Assert.Equal(Vector3.zero, menu.localScale);
        }

        [Fact]
        public void GetCompByNameFindsInactivePanelAndItsReplacement()
        {
            // GetCompByName finds a panel even though its object is inactive under UIRoot/Canvas.
            GameObject root = Make("UIRoot");
            root.AddComponent<UIManager>();
            GameObject canvas = Make("Canvas", root);
            GameObject first = Make("BattleStatisticsPanel", canvas, false);
            var panel = first.AddComponent<BattleStatisticsPanel>();

            Assert.Same(panel, UIManager.ins.GetCompByName<BattleStatisticsPanel>("BattleStatisticsPanel"));

            // After the first panel is destroyed, the same name must resolve to the replacement,
            // so the lookup cannot keep returning the destroyed component.
            UnityEngine.Object.DestroyImmediate(first);
            var replacement = Make("BattleStatisticsPanel", canvas, false).AddComponent<BattleStatisticsPanel>();
            Assert.Same(replacement, UIManager.ins.GetCompByName<BattleStatisticsPanel>("BattleStatisticsPanel"));
        }
    }

    /// <summary>
    /// _existed keeps Dispose from destroying a TimeSystem that was there before the test. _ids
    /// collects every clock the test added, so Dispose can remove all of them.
    /// </summary>
    public class TimeSystemTests : IDisposable
    {
        readonly bool _existed = UnityEngine.Object.FindObjectOfType<TimeSystem>() != null;
        readonly List<int> _ids = new List<int>();

        TimeSystem Clocks { get { return MonoSingleton<TimeSystem>.Instance; } }

        public void Dispose()
        {
            foreach (int id in _ids) Clocks.RemoveAlarmClock(id);
            if (!_existed) UnityEngine.Object.DestroyImmediate(Clocks.gameObject);
        }

        int Add(TimeSystem.AlarmClock clock)
        {
            int id = Clocks.AddAlarmClock(ref clock);
            _ids.Add(id);
            return id;
        }

        /// <summary>
        /// Frames are 0.25 s long. After 2.5 s a 3-second clock has ticked three times with a
        /// shrinking remaining time above 0, and has not yet timed up. Time-up then passes
        /// TimeUpArg, reports the clock's id to RemoveAlarmCallback, and adds no further tick.
        /// </summary>
        [Fact]
        public void BySecClockTicksThenTimesUpAndIsRemoved()
        {
            var ticks = new List<double>();
            object timeUpArg = null;
            int removedId = 0;
            int id = Add(new TimeSystem.AlarmClock
            {
                TickType = TimeSystem.AlarmClock.AlarmTickType.BySec,
                CountSeconds = 3,
                TimeUpArg = "fuel",
                TickCallback = (left, arg) => ticks.Add(left),
                TimeUpCallback = (left, arg) => timeUpArg = arg,
                RemoveAlarmCallback = removed => removedId = removed
            });

            Engine.PumpFor(2.5f, 0.25f);
            Assert.Null(timeUpArg);
            Assert.Equal(3, ticks.Count);
            Assert.True(ticks[0] <= 3 && ticks[0] > ticks[1] && ticks[1] > ticks[2] && ticks[2] > 0);

            Assert.True(Engine.PumpUntil(() => timeUpArg != null, 0.25f));
            Assert.Equal("fuel", timeUpArg);
            Assert.Equal(id, removedId);
            Assert.Equal(3, ticks.Count);
        }

        /// <summary>
        /// A ByEnd clock set 2 s past server time never ticks and fires only once. A BySec clock
        /// removed by hand at 0.5 s reports its removal but never times up.
        /// </summary>
        [Fact]
        public void ByEndClockFiresOnlyAtItsTimeAndRemovedClockNever()
        {
            int ticks = 0, endFired = 0, removedFired = 0, removedId = 0;
            Add(new TimeSystem.AlarmClock
            {
                TickType = TimeSystem.AlarmClock.AlarmTickType.ByEnd,
                AlarmTime = Clocks.GetServerTime() + 2,
                TickCallback = (left, arg) => ticks++,
                TimeUpCallback = (left, arg) => endFired++
            });
            int removed = Add(new TimeSystem.AlarmClock
            {
                TickType = TimeSystem.AlarmClock.AlarmTickType.BySec,
                CountSeconds = 1,
                TimeUpCallback = (left, arg) => removedFired++,
                RemoveAlarmCallback = id => removedId = id
            });

            Engine.PumpFor(0.5f, 0.25f);
            Clocks.RemoveAlarmClock(removed);
            Assert.Equal(removed, removedId);
            Engine.PumpFor(1f, 0.25f);
            // About 1.5 s has passed here, still short of the 2 s alarm.
            Assert.Equal(0, endFired);

            Assert.True(Engine.PumpUntil(() => endFired > 0, 0.25f));
            // The extra second after the first firing shows that the clock does not fire again.
            Engine.PumpFor(1f, 0.25f);
            Assert.Equal(1, endFired);
            Assert.Equal(0, ticks);
            Assert.Equal(0, removedFired);
        }
    }
}
