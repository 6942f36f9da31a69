// Login and the step into the game, through the title scene's LoginPanel against the stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameServer;
using NorneDor;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LoginTests : IClassFixture<GameWorld>
    {
        [Fact]
        public void AccountLoginSavesPlayerStartsHeartbeatAndGoesToMenu()
        {
            FreshTitle();
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2);

            // Web login, then the server list, each answered once.
            List<string> requests;
            lock (GameWorld.Host.WebRequests) requests = GameWorld.Host.WebRequests.ToList();
            Assert.Equal(new[] { "/account/nameLogin", "/server/allVersionServer" }, requests.Where(r => !r.StartsWith("/cdn/") && !r.StartsWith("/verControl/")));
            // Ans_Login reached LoginPanel (through ServerEventMgr): the player's data is saved.
            PlayerData player = Wars_Values.p_data;
            Assert.Equal(account.PlayerID, player.id);
            Assert.Equal("Captain", player.playerName);
            Assert.Equal(2, player.progress);
            Assert.Equal(GameServerHost.ServerID, player.serverID);
            Assert.Equal(account.LoginName, PlayerPrefs.GetString("SYRITRAAcount"));
            Assert.Equal(GameWorld.Host.Port.ToString(), PlayerPrefs.GetString("SYRITRAServerPort"));
            // A progress past name creation goes to the main menu.
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            // The heartbeat runs: the first one goes out 3 s after the login.
            PlayerState onServer = GameWorld.Host.GetPlayer(account.PlayerID);
            Assert.True(Engine.PumpUntil(() => onServer.HeartBeats > 0, 0.1f));
        }

        [Fact]
        public void QuickPlayRegistersAccountLogsInAndIsRemembered()
        {
            LoginPanel panel = FreshTitle();
            Assert.Equal(Text(StringEnum.QuickPlayGame), panel.m_EnterGameText.text);

            // With both fields empty, enter-game registers a random account and tells its name and password.
            TitleLogin.Click(panel.m_EnterGame);
            Assert.True(Await(() => MessageBox.ins.m_ContentText.text.StartsWith(Text(StringEnum.QuickRegisterSuccessTips1))));
            string name = panel.m_AccountInput.text, password = panel.m_PasswordInput.text;
            GameServerHost.Account account = GameWorld.Host.FindAccount(name);
            Assert.Equal(GameServerHost.EncryptPassword(password), account.Password);
            Assert.Contains(password, MessageBox.ins.m_ContentText.text);

            // Its OK logs the new account in; a new player goes to the tutorial.
            TitleLogin.Click(MessageBox.ins.m_OkBtn.gameObject);
            Assert.True(Await(() => SceneManager.GetActiveScene().name == "Tutorial"));
            Assert.Equal(account.PlayerID, Wars_Values.p_data.id);
            Assert.Equal(1, GameWorld.Host.GetPlayer(account.PlayerID).Logins);

            // Remember me: back on the title screen the fields hold the account and enter-game logs it in.
            NetManager.Disconnect();
            ChangeScenePanel.GoTo(GameWorld.TitleScene);
            Assert.True(Engine.PumpUntil(() => SceneManager.GetActiveScene().name == GameWorld.TitleScene && TitleLogin.Ready));
            panel = TitleLogin.Panel;
            Assert.Equal(name, panel.m_AccountInput.text);
            Assert.Equal(password, panel.m_PasswordInput.text);
            Assert.Equal(Text(StringEnum.EnterGame), panel.m_EnterGameText.text);
            TitleLogin.Click(panel.m_EnterGame);
            Assert.True(Await(() => TitleLogin.ServerListShown));

            // A quick play the game leaves at the message, before its OK: the next start holds the
            // account and the password the registration answered, and enter-game logs it in.
            panel = FreshTitle();
            TitleLogin.Click(panel.m_EnterGame);
            Assert.True(Await(() => MessageBox.ins.m_ContentText.text.StartsWith(Text(StringEnum.QuickRegisterSuccessTips1))));
            name = panel.m_AccountInput.text;
            SceneManager.LoadScene(GameWorld.TitleScene);
            Assert.True(Engine.PumpUntil(() => TitleLogin.Ready && TitleLogin.Panel != panel));
            panel = TitleLogin.Panel;
            Assert.Equal(name, panel.m_AccountInput.text);
            TitleLogin.Click(panel.m_EnterGame);
            Assert.True(Await(() => TitleLogin.ServerListShown));
        }

        [Fact]
        public void RememberMeOffForgetsTheAccountAfterTheLogin()
        {
            LoginPanel panel = FreshTitle();
            TitleLogin.Click(panel.m_RememberAccount.gameObject);
            GameWorld.LogIn("Captain", 2);
            Assert.Equal(0, PlayerPrefs.GetInt("IsSaveSYRITRACount"));
            Assert.False(PlayerPrefs.HasKey("SYRITRAAcount"));
            Assert.False(PlayerPrefs.HasKey("SYRITRAPassword"));

            NetManager.Disconnect();
            ChangeScenePanel.GoTo(GameWorld.TitleScene);
            Assert.True(Engine.PumpUntil(() => SceneManager.GetActiveScene().name == GameWorld.TitleScene && TitleLogin.Ready));
            Assert.False(TitleLogin.Panel.m_RememberAccount.isOn);
            Assert.Equal("", TitleLogin.Panel.m_AccountInput.text);
            Assert.Equal(Text(StringEnum.QuickPlayGame), TitleLogin.Panel.m_EnterGameText.text);
        }

        [Fact]
        public void WrongOrEmptyPasswordShowsItsTextAndMakesNoGameLogin()
        {
            LoginPanel panel = FreshTitle();
            GameServerHost.Account account = GameWorld.Host.AddAccount("captain", GameWorld.LogInPassword);

            TitleLogin.EnterGame(account.LoginName, "not-the-password");
            Assert.True(Await(() => MessageShown(Text(StringEnum.LoginSvrPasswordIncorrect))));
            TitleLogin.Click(MessageBox.ins.m_OkBtn.gameObject);

            // An empty password is refused before the web service is asked.
            int webLogins = WebRequests("/account/nameLogin");
            TitleLogin.EnterGame(account.LoginName, "");
            Assert.True(MessageShown(Text(StringEnum.InputPasswordTips)));
            Engine.PumpFor(1f);
            Assert.Equal(webLogins, WebRequests("/account/nameLogin"));
            Assert.True(panel.m_LoginPart.activeSelf);
            Assert.False(panel.m_SelectServerObj.activeSelf);
            Assert.Equal(0, GameWorld.Host.GetPlayer(account.PlayerID).Logins);
        }

        [Fact]
        public void LoginAwayFromTheBattleServerIsSentToTheRecommendedServer()
        {
            FreshTitle();
            int battleServer = GameWorld.Host.AddServer("Server 2");
            GameServerHost.Account account = GameWorld.Host.AddAccount("captain", GameWorld.LogInPassword);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            player.Name = "Captain";
            player.Progress = 2;
            player.BattleServerID = battleServer;

            // The list's recommended server is server 1; the login there is answered with server 2.
            TitleLogin.EnterGame(account.LoginName, GameWorld.LogInPassword);
            Assert.True(Await(() => TitleLogin.ServerListShown));
            TitleLogin.GotoGame();
            string tips = Text(StringEnum.RecommendServerGoToTips1) + "Server 2" + Text(StringEnum.RecommendServerGoToTips2);
            Assert.True(Await(() => MessageShown(tips)));
            Assert.Equal(0, player.Logins);

            // Its OK chooses server 2 and logs in there.
            TitleLogin.Click(MessageBox.ins.m_OkBtn.gameObject);
            Assert.True(Await(() => SceneManager.GetActiveScene().name == "Menu"));
            Assert.Equal(battleServer, player.ServerID);
            Assert.Equal(battleServer, Wars_Values.p_data.serverID);
            Assert.Equal(GameWorld.Host.PortOf(battleServer).ToString(), PlayerPrefs.GetString("SYRITRAServerPort"));
        }

        [Fact]
        public void ServerChosenFromTheListIsLoggedInUnlessUnderMaintenance()
        {
            LoginPanel panel = FreshTitle();
            int second = GameWorld.Host.AddServer("Server 2");
            GameWorld.Host.SetManualStatus(GameServerHost.ServerID, 0);
            GameServerHost.Account account = GameWorld.Host.AddAccount("captain", GameWorld.LogInPassword);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            player.Progress = 2;
            TitleLogin.EnterGame(account.LoginName, GameWorld.LogInPassword);
            Assert.True(Await(() => TitleLogin.ServerListShown));

            // The recommended server is under maintenance: no login.
            TitleLogin.GotoGame();
            Assert.True(MessageShown(Text(StringEnum.ServerMaintenance)));
            Engine.PumpFor(0.5f);
            Assert.Equal(0, player.Logins);
            TitleLogin.Click(MessageBox.ins.m_OkBtn.gameObject);

            TitleLogin.Click(panel.m_ServersParent.Find("Server" + second + "/Temp/ClickBK").gameObject);
            Assert.Contains("Server 2", panel.m_CurSelectName.text);
            TitleLogin.GotoGame();
            Assert.True(Await(() => SceneManager.GetActiveScene().name == "Menu"));
            Assert.Equal(second, player.ServerID);
            Assert.Equal(second, Wars_Values.p_data.serverID);
        }

        [Fact]
        public void NewPlayerNamesCaptainInTheMainMenuNameBox()
        {
            FreshTitle();
            GameServerHost.Account account = LogInToMenu("", 0);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            MainMenuPanel menu = MenuPanels.Build();
            MessageBox box = MessageBox.ins;
            Assert.True(Engine.PumpUntil(() => box.m_RootObj.activeSelf && box.m_InputField.gameObject.activeSelf));

            // The box opens with a random name, and the random button makes another, each a first and a second name.
            Assert.Contains(box.m_InputField.text, RandomNames());
            TitleLogin.Click(box.m_RandomBtn);
            Assert.Contains(box.m_InputField.text, RandomNames());

            // A shipped bad word is refused before anything is sent.
            box.m_InputField.text = "TheAdmin";
            TitleLogin.Click(box.m_OkBtn.gameObject);
            Assert.Equal("", box.m_InputField.text);
            Assert.True(ErrorShown(Wars_Values.stringsDic[MainMenuPanel.IllegalNameMsg]));
            Assert.True(box.m_RootObj.activeSelf);

            box.m_InputField.text = "Nelson";
            TitleLogin.Click(box.m_OkBtn.gameObject);
            Assert.True(Await(() => Wars_Values.p_data.progress == (int)PlayerData.PROGRESS.CREATE_NAME && Wars_Values.p_data.playerName == "Nelson"));
            Assert.Equal("Nelson", player.Name);
            Assert.Equal("Nelson", menu.PlayerNameText.text);
            Assert.False(box.m_RootObj.activeSelf);
            // A named player without a ship goes on to choose a nation.
            Assert.True(UIManager.ins.GetCompByName<FirstNationPanel>("FirstNationPanel").gameObject.activeSelf);
        }

        [Fact]
        public void NameAnotherPlayerHasIsRefusedAndTheNameBoxReturns()
        {
            FreshTitle();
            PlayerState other = GameWorld.Host.GetPlayer(GameWorld.Host.AddAccount("other", GameWorld.LogInPassword).PlayerID);
            other.Name = "Nelson";
            GameServerHost.Account account = LogInToMenu("", 0);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);
            MenuPanels.Build();
            MessageBox box = MessageBox.ins;
            Assert.True(Engine.PumpUntil(() => box.m_RootObj.activeSelf && box.m_InputField.gameObject.activeSelf));

            box.m_InputField.text = "Nelson";
            TitleLogin.Click(box.m_OkBtn.gameObject);
            Assert.True(Await(() => ErrorShown(CfgMgr.Instance.GetFromUniqueDic<CommonErrCodeCfg>(CfgType.CommonErrCode, GameServerHost.ErrorNameTaken).Value)));
            Assert.True(box.m_RootObj.activeSelf && box.m_InputField.gameObject.activeSelf);
            Assert.Equal("", player.Name);
            Assert.Equal(0, player.Progress);
            Assert.Equal(0, Wars_Values.p_data.progress);
        }

        [Fact]
        public void DroppedConnectionReconnectsWithTheTokenAndRecovers()
        {
            FreshTitle();
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2);
            PlayerState player = GameWorld.Host.GetPlayer(account.PlayerID);

            // Unanswered heartbeats lose the signal, the saved server is reached again with the
            // token, and the signal comes back.
            GameWorld.Host.DropPlayer(account.PlayerID);
            Assert.True(Engine.PumpUntil(() => NetMessageBox.ins.RootObj.activeSelf, 0.1f));
            Assert.True(Await(() => !NetMessageBox.ins.RootObj.activeSelf));
            Assert.Equal(2, player.Logins);
            int beats = player.HeartBeats;
            Assert.True(Engine.PumpUntil(() => player.HeartBeats > beats, 0.1f));
        }

        [Fact]
        public void RefusedTokenEndsTheSessionAtTheFirstReconnect()
        {
            FreshTitle();
            GameServerHost.Account account = GameWorld.LogIn("Captain", 2);
            // The server forgets the player's keys and drops the connection.
            GameWorld.Host.ResetAccounts();
            GameWorld.Host.DropPlayer(account.PlayerID);

            // The signal is lost after about 12 s; the refused token login ends the session then,
            // well before the reconnect attempts would run out (30 s later).
            Assert.True(Engine.PumpUntil(() => NetMessageBox.ins.RootObj.activeSelf, 0.1f));
            float lostAt = Time.time;
            Assert.True(Await(() => NetMessageBox.ins.OkBtn.activeSelf));
            Assert.True(Time.time - lostAt < 10f);
            string serverLost;
            if (!Wars_Values.stringsDic.TryGetValue(NetMessageBox.ServerLostMsg, out serverLost)) serverLost = "Net Error: " + NetMessageBox.ServerLostMsg;
            Assert.True(NetMessageBox.ins.RootObj.activeSelf);
            Assert.Equal(serverLost, NetMessageBox.ins.ContentText.text);
            Assert.Equal(0, GameWorld.Host.GetPlayer(account.PlayerID).Logins);
        }

        [Fact]
        public void EscapeOpensTheSystemMenuAndExitReportsTheQuit()
        {
            FreshTitle();
            ExitLogin exit = UnityEngine.Object.FindObjectOfType<ExitLogin>();
            Input.PressKey(KeyCode.Escape);
            FramePump.Tick();
            Assert.True(exit.SystemMenu.activeSelf && exit.SystemMenuBK.activeSelf);
            Assert.False(MessageBox.ins.m_ExitGameObj.activeSelf);

            int before = Calls().Length;
            TitleLogin.Click(exit.Exit);
            Assert.True(Application.quitRequested);
            Assert.Contains("TalkingDataGA.OnEnd", Calls().Skip(before));
            // The ended game's objects go without a second report of the exit.
            GameWorld.Reset();
            Assert.DoesNotContain("TalkingDataGA.OnKill", Calls().Skip(before));
        }

        internal static LoginPanel FreshTitle()
        {
            GameWorld.Load();
            Assert.True(Engine.PumpUntil(() => TitleLogin.Ready));
            return TitleLogin.Panel;
        }

        // From the title screen: a new player's login goes to the main menu when the game is built
        // without its tutorial.
        static GameServerHost.Account LogInToMenu(string playerName, int progress)
        {
            GameSetting.ins.IsNeedTutorial = false;
            GameServerHost.Account account = GameWorld.LogIn(playerName, progress);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            return account;
        }

        // Pumps frames of about the real time one takes, so that the game's own time limits while
        // it waits for the stand-in (the 10 s wait boxes, the 5 s quick registration, the 10 s
        // reconnect interval) do not run out faster than the network answers.
        internal static bool Await(Func<bool> condition)
        {
            return Engine.PumpUntil(condition, 0.002f);
        }

        static string Text(StringEnum id)
        {
            return Wars_Values.stringsDic[(int)id];
        }

        static bool MessageShown(string text)
        {
            return MessageBox.ins.m_RootObj.activeSelf && MessageBox.ins.m_ContentText.text == text;
        }

        internal static bool ErrorShown(string text)
        {
            return MonoSingleton<ErrorMessage>.Instance.MessageList.Any(line => line.gameObject.activeSelf && line.text == text);
        }

        static int WebRequests(string path)
        {
            lock (GameWorld.Host.WebRequests) return GameWorld.Host.WebRequests.Count(r => r == path);
        }

        static string[] Calls()
        {
            lock (TalkingDataGA.calls) return TalkingDataGA.calls.Select(c => c.method).ToArray();
        }

        // Every first name followed by every second name of the shipped tables.
        internal static List<string> RandomNames()
        {
            var names = new List<string>();
            foreach (FirstNameCfg first in CfgMgr.Instance.GetUniqueDic<FirstNameCfg>(CfgType.FirstName).Values)
                foreach (SecondNameCfg second in CfgMgr.Instance.GetUniqueDic<SecondNameCfg>(CfgType.SecondName).Values)
                    names.Add(first.FirstName + second.SecondName);
            return names;
        }
    }

    /// <summary>
    /// The main menu objects the naming and rename paths touch, built for a test in the (empty)
    /// Menu scene: a UIManager holding MainMenuPanel (shown), UserInfoPanel, ChangeNamePanel and
    /// FirstNationPanel (hidden). Each object or component a panel, or a component it holds,
    /// refers to is a plain node of its own.
    /// </summary>
    internal static class MenuPanels
    {
        public static MainMenuPanel Build()
        {
            GameObject root = Node("UIRoot", null);
            root.SetActive(false);
            root.AddComponent<UIManager>();
            MainMenuPanel menu = Panel<MainMenuPanel>("MainMenuPanel", root, true);
            // Awake finds the dock list's ScrollRect above the prototype dock; Start reads the battle button's Button.
            GameObject docks = Node("Docks", menu.gameObject);
            docks.AddComponent<ScrollRect>();
            menu.ShipButtonPrototype = Node("ShipButton", docks).AddComponent<ShipButton>();
            Wire(menu.ShipButtonPrototype, 0);
            menu.BattleButtonObj = Node("BattleButton", menu.gameObject);
            menu.BattleButtonObj.AddComponent<Button>();
            Wire(menu, 2);
            // One (empty) dock button per dock a player can own, as the scene holds them.
            menu.ShipButtons = new List<ShipButton>(new ShipButton[PlayerData.MaxDockSlot]);
            Wire(Panel<UserInfoPanel>("UserInfoPanel", root, false), 1);
            Wire(Panel<ChangeNamePanel>("ChangeNamePanel", root, false), 1);
            Wire(Panel<FirstNationPanel>("FirstNationPanel", root, false), 1);
            root.SetActive(true);
            return menu;
        }

        static T Panel<T>(string name, GameObject parent, bool shown) where T : Component
        {
            GameObject go = Node(name, parent);
            go.SetActive(shown);
            return go.AddComponent<T>();
        }

        // Fills the unset serialized references of a component with nodes (and, depth levels down,
        // the references of the behaviours made for them); lists start empty.
        static void Wire(Component owner, int depth)
        {
            for (Type type = owner.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    Type fieldType = field.FieldType;
                    object value = field.GetValue(owner);
                    if (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        if (value == null) field.SetValue(owner, Activator.CreateInstance(fieldType));
                        continue;
                    }
                    if (fieldType.IsArray)
                    {
                        if (value == null) field.SetValue(owner, Rows(field.Name, owner.gameObject, fieldType.GetElementType()));
                        continue;
                    }
                    if (value is UnityEngine.Object set && set != null) continue;
                    if (fieldType == typeof(GameObject))
                    {
                        field.SetValue(owner, Node(field.Name, owner.gameObject));
                    }
                    else if (fieldType == typeof(Transform) || fieldType == typeof(RectTransform))
                    {
                        field.SetValue(owner, Node(field.Name, owner.gameObject).transform);
                    }
                    else if (typeof(Component).IsAssignableFrom(fieldType) && !fieldType.IsAbstract && fieldType != typeof(MonoBehaviour))
                    {
                        Component made = Node(field.Name, owner.gameObject).AddComponent(fieldType);
                        field.SetValue(owner, made);
                        if (depth > 0 && made is MonoBehaviour) Wire(made, depth - 1);
                    }
                }
            }
        }

        // An array of objects or components holds RowCount nodes (BasicShipInfo reads six rows);
        // other arrays start empty.
        const int RowCount = 6;

        static Array Rows(string name, GameObject parent, Type elementType)
        {
            bool nodes = elementType == typeof(GameObject) || (typeof(Component).IsAssignableFrom(elementType) && !elementType.IsAbstract);
            Array rows = Array.CreateInstance(elementType, nodes ? RowCount : 0);
            for (int i = 0; i < rows.Length; i++)
            {
                GameObject row = Node(name + i, parent);
                rows.SetValue(elementType == typeof(GameObject) ? row : (object)(elementType == typeof(RectTransform) || elementType == typeof(Transform) ? row.transform : row.AddComponent(elementType)), i);
            }
            return rows;
        }

        static GameObject Node(string name, GameObject parent)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
