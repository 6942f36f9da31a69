// Not part of the game: the start program's stand-in for the game's scene files. Unity would
// build each scene's objects from its scene file; here they are built in code when the scene
// loads (SceneManager.sceneLoaded), with the values and the plain engine objects (UI nodes, no
// art) their scripts read. Open installs the builders and loads the first scene, "Logo"; the
// title scene, "TitleWars", is built when the game loads it. A scene without a builder here
// ("Loading" comes with its panel, "Menu" and "Tutorial" are built by later work) loads empty.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        /// <summary>What the scenes are built with: where the web stand-in is and the client's version.</summary>
        public class Settings
        {
            /// <summary>GameSetting.LoginWebUrl: the web services' base url, without a trailing slash.</summary>
            public string LoginWebUrl;

            /// <summary>GameSetting.BundleResourceWebUrl: the content server's base url, ending with a slash.</summary>
            public string BundleResourceWebUrl;

            /// <summary>GameSetting.version, the client's version as the version check compares it.</summary>
            public string Version = ClientVersion;

            /// <summary>GameSetting.ChannelName.</summary>
            public string ChannelName = "10000";
        }

        /// <summary>The version the start program's client has.</summary>
        public const string ClientVersion = "000001";

        public const string Logo = "Logo";
        public const string TitleWars = "TitleWars";

        static Settings _settings;
        static bool _installed;

        /// <summary>Builds each scene as it loads from now on, then loads "Logo" (at the end of the next frame).</summary>
        public static void Open(Settings settings)
        {
            _settings = settings;
            if (!_installed)
            {
                _installed = true;
                SceneManager.sceneLoaded += OnSceneLoaded;
            }
            SceneManager.LoadScene(Logo);
        }

        static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            switch (scene.name)
            {
                case Logo:
                    BuildLogo(_settings);
                    break;
                case TitleWars:
                    BuildTitleWars();
                    break;
            }
        }

        /// <summary>
        /// The first scene's objects, in the order they wake: GameSetting, NFLMain, SDKHandler,
        /// GameAnalysticsHandler, AssetBundleHandler, MessageBox, NetMessageBox, ErrorMessage and
        /// LoadPanel, whose Start begins loading.
        /// </summary>
        public static void BuildLogo(Settings settings)
        {
            GameObject setting = Inactive("GameSetting");
            GameSetting gs = setting.AddComponent<GameSetting>();
            gs.LoginWebUrl = settings.LoginWebUrl;
            gs.BundleResourceWebUrl = settings.BundleResourceWebUrl;
            gs.version = settings.Version;
            gs.ChannelName = settings.ChannelName;
            gs.IsUseSystemLanguage = false;
            gs.m_LanguageType = SystemLanguage.English;
            gs.LoadingTipsText = Texts("Loading...");
            gs.DisConnectTipsText = Texts("Cannot reach the server. Check the network and try again.");
            gs.CancelText = Texts("Cancel");
            gs.ConfirmText = Texts("OK");
            gs.TryAgainText = Texts("Try again");
            gs.GameHasNewVersionText = Texts("A new version of the game is out. Please update it.");
            gs.UpdateText = Texts("Update");
            gs.ThisUpdateSizeText = Texts("This update downloads ");
            gs.IsWifiText = Texts("you are on Wi-Fi.");
            gs.IsNotWifiText = Texts("you are not on Wi-Fi.");
            gs.UpdateSizeText = Texts("Update size");
            gs.UpdatingText = Texts("Updating...");
            setting.SetActive(true);

            Single<NFLMain>("NFLMain");
            Single<SDKHandler>("SDKHandler");
            GameObject analytics = Inactive("GameAnalysticsHandler");
            GameAnalysticsHandler gah = analytics.AddComponent<GameAnalysticsHandler>();
            gah.TutorialInfoList = new List<GameAnalysticsHandler.TutorialInfo>();
            gah.NewbieGuideInfoList = new List<GameAnalysticsHandler.NewbieGuideInfo>();
            gah.ItemInfoList = new List<GameAnalysticsHandler.ItemInfo>();
            gah.MainUIClickInfoList = new List<GameAnalysticsHandler.MainUIClickInfo>();
            gah.GameProgressInfoList = new List<GameAnalysticsHandler.GameProgressInfo>();
            gah.BattleModeSelectInfoList = new List<GameAnalysticsHandler.BattleModeSelectInfo>();
            analytics.SetActive(true);
            Single<AssetBundleHandler>("AssetBundleHandler");

            BuildMessageBox();
            BuildNetMessageBox();
            BuildErrorMessage();
            BuildLoadPanel();
        }

        /// <summary>
        /// The title scene's objects: the input mask, an EventSystem, the scene's music
        /// (MusicListener), the fader that tells the scene change is over
        /// (DelayHideChangeScenePanel: the loading view then goes), the system menu (ExitLogin)
        /// and LoginPanel with its parts: the login (account and password fields raising the input
        /// change event, remember me on, enter-game and register buttons), the registration, the
        /// server list (the status icons "0" to "3", the item template LoginPanel copies per
        /// server: Temp/BK, ClickBK, Name, State), the settings and the tips.
        /// </summary>
        public static void BuildTitleWars()
        {
            GameObject mask = Inactive("UIMask");
            mask.AddComponent<RectTransform>();
            mask.AddComponent<UIMask>().maskObj = Node("Mask", mask);
            mask.GetComponent<UIMask>().maskObj.SetActive(false);
            mask.SetActive(true);
            Single<EventSystem>("EventSystem");
            Single<MusicListener>("MusicListener");
            ChangeSceneFader(null);

            GameObject exit = Inactive("ExitLogin");
            exit.AddComponent<RectTransform>();
            ExitLogin exitLogin = exit.AddComponent<ExitLogin>();
            exitLogin.SystemMenuBK = Node("SystemMenuBK", exit);
            exitLogin.SystemMenu = Node("SystemMenu", exit);
            exitLogin.Exit = ButtonNode("Exit", exitLogin.SystemMenu, out Text _);
            exitLogin.RetrurnGame = ButtonNode("ReturnGame", exitLogin.SystemMenu, out Text _);
            exitLogin.SystemMenuBK.SetActive(false);
            exitLogin.SystemMenu.SetActive(false);
            exit.SetActive(true);

            GameObject root = Inactive("LoginPanel");
            root.AddComponent<RectTransform>();
            LoginPanel panel = root.AddComponent<LoginPanel>();
            panel.m_CommonUIRoot = Node("CommonUI", root);
            panel.m_SettingBtn = ButtonNode("SettingBtn", panel.m_CommonUIRoot, out Text _);
            panel.m_SDKBtn = ButtonNode("SDKBtn", panel.m_CommonUIRoot, out Text _);

            panel.m_LoginPart = Node("LoginPart", root);
            panel.m_AccountInput = InputNode("AccountInput", panel.m_LoginPart, true);
            panel.m_PasswordInput = InputNode("PasswordInput", panel.m_LoginPart, true);
            panel.m_RememberAccount = Node("RememberAccount", panel.m_LoginPart).AddComponent<Toggle>();
            panel.m_RememberAccount.isOn = true;
            panel.m_ForgetCodeBtn = ButtonNode("ForgetCodeBtn", panel.m_LoginPart, out Text _);
            panel.m_EnterGame = ButtonNode("EnterGame", panel.m_LoginPart, out panel.m_EnterGameText);
            panel.m_RegisterNew = ButtonNode("RegisterNew", panel.m_LoginPart, out Text _);

            panel.m_RegisterNewRoot = Node("RegisterNew", root);
            panel.m_NewAccount = InputNode("NewAccount", panel.m_RegisterNewRoot, false);
            panel.m_NewPassword = InputNode("NewPassword", panel.m_RegisterNewRoot, false);
            panel.m_NewPassword2 = InputNode("NewPassword2", panel.m_RegisterNewRoot, false);
            panel.m_RegImmediately = ButtonNode("RegImmediately", panel.m_RegisterNewRoot, out Text _);
            panel.m_CancleReg = ButtonNode("CancelReg", panel.m_RegisterNewRoot, out Text _);
            panel.m_RegisterNewRoot.SetActive(false);

            panel.m_SelectServerObj = Node("SelectServer", root);
            panel.m_SelectServerReturnBtn = ButtonNode("ReturnBtn", panel.m_SelectServerObj, out Text _);
            GameObject current = Node("CurServer", panel.m_SelectServerObj);
            panel.m_CurSelectState = Node("State", current).AddComponent<Image>();
            panel.m_CurSelectName = Label("Name", current);
            current.SetActive(false);
            panel.m_GotoGameBtn = ButtonNode("GotoGameBtn", panel.m_SelectServerObj, out Text _);
            GameObject scrollView = Node("ScrollView", panel.m_SelectServerObj);
            panel.m_ScrollViewTrans = (RectTransform)scrollView.transform;
            panel.m_SelectBkTrans = (RectTransform)Node("SelectBK", scrollView).transform;
            panel.m_SelectBkTrans.gameObject.SetActive(false);
            panel.m_ServersParent = Node("Servers", scrollView).transform;
            GameObject states = Node("ServerStates", panel.m_SelectServerObj);
            foreach (string state in new[] { "0", "1", "2", "3" }) Node(state, states).AddComponent<Image>();
            typeof(LoginPanel).GetField("m_ServerStateTrans", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, states.transform);
            panel.m_ServerItemPrefab = Node("ServerItem", panel.m_SelectServerObj);
            GameObject item = Node("Temp", panel.m_ServerItemPrefab);
            Node("BK", item).AddComponent<Image>();
            ButtonNode("ClickBK", item, out Text _);
            Label("Name", item);
            Node("State", item).AddComponent<Image>();
            panel.m_ServerItemPrefab.SetActive(false);
            panel.m_SelectServerObj.SetActive(false);

            panel.m_SettingMainObj = Node("Setting", root);
            panel.m_SettingMainObj.SetActive(false);
            panel.m_TipsRoot = Node("Tips", root);
            panel.m_TipsContentText = Label("Content", panel.m_TipsRoot);
            panel.m_TipsCancelBtn = ButtonNode("CancelBtn", panel.m_TipsRoot, out panel.m_TipsCancelText);
            panel.m_TipsOKBtn = ButtonNode("OKBtn", panel.m_TipsRoot, out panel.m_TipsOKText);
            panel.m_TipsRoot.SetActive(false);
            root.SetActive(true);
        }

        // An input field; on the login part each edit raises the input change event LoginPanel
        // follows (InputDeleteSomeChar, which also keeps spaces out).
        static InputField InputNode(string name, GameObject parent, bool raisesChange)
        {
            GameObject go = Node(name, parent);
            go.SetActive(false);
            InputField field = go.AddComponent<InputField>();
            if (raisesChange)
            {
                InputDeleteSomeChar filter = go.AddComponent<InputDeleteSomeChar>();
                filter.m_InputField = field;
                filter.m_DeleteChars = new List<char> { ' ' };
            }
            go.SetActive(true);
            return field;
        }

        static void BuildLoadPanel()
        {
            GameObject root = Inactive("LoadPanel");
            root.AddComponent<RectTransform>();
            LoadPanel panel = root.AddComponent<LoadPanel>();
            panel.m_TempObj = Node("Temp", root);
            Slider slider = Node("Slider", root).AddComponent<Slider>();
            panel.m_Slider = slider;
            panel.m_ParticleTrans = (RectTransform)Node("Particle", slider.gameObject).transform;

            panel.m_TotalLoadObj = Node("TotalLoad", root);
            panel.m_LoadingText = Label("LoadingText", panel.m_TotalLoadObj);
            panel.m_ProgressPercent = Label("ProgressPercent", panel.m_TotalLoadObj);
            panel.m_ProgressNum = Label("ProgressNum", panel.m_TotalLoadObj);

            panel.m_BundleLoadObj = Node("BundleLoad", root);
            panel.m_BundleLoadUpdateSizeText = Label("UpdateSizeText", panel.m_BundleLoadObj);
            panel.m_BundleLoadProgressText = Label("ProgressText", panel.m_BundleLoadObj);
            panel.m_BundleLoadLoadedSizeText = Label("LoadedSizeText", panel.m_BundleLoadObj);
            panel.m_BundleLoadUpdatingText = Label("UpdatingText", panel.m_BundleLoadObj);
            panel.m_BundleLoadObj.SetActive(false);

            panel.m_TipsRoot = Node("Tips", root);
            panel.m_TipsContentText = Label("Content", panel.m_TipsRoot);
            panel.m_TipsCancelBtn = ButtonNode("CancelBtn", panel.m_TipsRoot, out panel.m_TipsCancelText);
            panel.m_TipsOKBtn = ButtonNode("OKBtn", panel.m_TipsRoot, out panel.m_TipsOKText);
            panel.m_TipsRoot.SetActive(false);
            root.SetActive(true);
        }

        static void BuildMessageBox()
        {
            GameObject root = Inactive("MessageBox");
            root.AddComponent<RectTransform>();
            root.AddComponent<CanvasGroup>();
            MessageBox box = root.AddComponent<MessageBox>();
            box.m_RootObj = Node("Root", root);
            GameObject scale = Node("Scale", box.m_RootObj);
            box.m_ScaleTrans = scale.transform;
            box.m_TitleText = Label("Title", scale);
            box.m_WarningIcon = Node("WarningIcon", scale);
            box.m_ContentText = Label("Content", scale);
            box.m_ContentTrans = box.m_ContentText.rectTransform;
            box.m_OkBtn = (RectTransform)ButtonNode("OkBtn", scale, out box.m_OkText).transform;
            box.m_CancelBtn = (RectTransform)ButtonNode("CancelBtn", scale, out box.m_CancelText).transform;
            box.m_InputField = Node("InputField", scale).AddComponent<InputField>();
            box.m_InputFieldTrans = (RectTransform)box.m_InputField.transform;
            box.m_InputTips = Label("InputTips", scale);
            box.m_RandomObj = Node("Random", scale);
            box.m_RandomBtn = ButtonNode("RandomBtn", box.m_RandomObj, out Text _);
            box.m_RootObj.SetActive(false);
            box.m_ExitGameObj = Node("ExitGame", root);
            box.m_ConfirmExitBtn = ButtonNode("ConfirmBtn", box.m_ExitGameObj, out Text _);
            box.m_CancelExitBtn = ButtonNode("CancelBtn", box.m_ExitGameObj, out Text _);
            box.m_ExitGameObj.SetActive(false);
            root.SetActive(true);
        }

        static void BuildNetMessageBox()
        {
            GameObject root = Inactive("NetMessageBox");
            root.AddComponent<RectTransform>();
            NetMessageBox box = root.AddComponent<NetMessageBox>();
            box.RootObj = Node("Root", root);
            GameObject scale = Node("Scale", box.RootObj);
            box.ScaleTrans = scale.transform;
            box.ContentText = Label("Content", scale);
            box.OkBtn = ButtonNode("OkBtn", scale, out box.OkBtnText);
            box.RootObj.SetActive(false);
            root.SetActive(true);
        }

        static void BuildErrorMessage()
        {
            GameObject root = Inactive("ErrorMessage");
            root.AddComponent<RectTransform>();
            ErrorMessage errors = root.AddComponent<ErrorMessage>();
            errors.GridRoot = Node("Grid", root);
            errors.MessageList = new List<Text>();
            for (int i = 0; i < 5; i++)
            {
                Text line = Label("Message" + i, errors.GridRoot);
                line.gameObject.SetActive(false);
                errors.MessageList.Add(line);
            }
            root.SetActive(true);
        }

        /// <summary>
        /// The fader every scene holds, under parent (null: a root object): its
        /// DelayHideChangeScenePanel tells the scene change is over, and the loading view then goes.
        /// </summary>
        public static void ChangeSceneFader(Transform parent)
        {
            GameObject fader = Inactive("ChangeSceneFader");
            fader.AddComponent<RectTransform>();
            fader.transform.SetParent(parent, false);
            fader.AddComponent<CanvasGroup>();
            fader.AddComponent<DelayHideChangeScenePanel>();
            fader.SetActive(true);
        }

        static string[] Texts(string english)
        {
            // One entry per Language (CH, EN, JP); every one holds the English text.
            return new[] { english, english, english };
        }

        static GameObject Inactive(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        static T Single<T>(string name) where T : Component
        {
            GameObject go = Inactive(name);
            T component = go.AddComponent<T>();
            go.SetActive(true);
            return component;
        }

        static GameObject Node(string name, GameObject parent)
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static Text Label(string name, GameObject parent)
        {
            return Node(name, parent).AddComponent<Text>();
        }

        static GameObject ButtonNode(string name, GameObject parent, out Text label)
        {
            GameObject button = Node(name, parent);
            button.AddComponent<Button>();
            label = Label("Text", button);
            return button;
        }
    }
}
