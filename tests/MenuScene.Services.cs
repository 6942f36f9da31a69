// Test helper: the Menu scene's service panels, built like MenuScene's
// main menu: the return bar, the store with its confirm and gift dialogs, the right bar with the
// mailbox (its other panels bare, hidden), the inventory with the item description, the chat
// window and the menu's chat strip (SMSPanelForMenu), the settings panel, and outside the UI the
// scene's music listener and ocean. Each panel is named as the code looks it up; those that start
// hidden are inactive. MenuScene.Build calls BuildServices before the UI root wakes.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tests
{
    public sealed partial class MenuScene
    {
        /// <summary>
        /// Each field below is set by the Build method that makes its object, so tests reach panels
        /// directly instead of searching the scene.
        /// </summary>
        public ReturnPanel ReturnBar;
        public GameStorePanel Store;
        public ConfirmBuyPanel ConfirmBuy;
        public RightBarPanel RightBar;
        public MailBoxPanel MailBox;
        public InventoryPanel Inventory;
        public ChatPanel Chat;
        public SMSPanel ChatStrip;
        public SettingPanel Settings;
        /// <summary>
        /// Music and Ocean are the two objects made outside UIRoot, both by BuildSettings.
        /// </summary>
        public MusicListener Music;
        public OceanControlSystem Ocean;

        /// <summary>Store tabs (Bottom_Buttons; tab 5 is the real-money one FastBuyGold opens).</summary>
        public const int StoreTabs = 6;
        /// <summary>The mail attachments a mail shows.</summary>
        public const int MailAttachmentIcons = 4;

        /// <summary>
        /// Builds the panels under menu.UIRoot in this order. BuildStore also makes the confirm-buy
        /// dialog, BuildChat the menu's chat strip and BuildSettings the music listener and ocean.
        /// Each panel root is made inactive before its component is added, so the component's Awake
        /// waits until the root and UIRoot are active, after every reference below has been set.
        /// </summary>
        static void BuildServices(MenuScene menu)
        {
            BuildReturnPanel(menu);
            BuildStore(menu);
            BuildRightBar(menu);
            BuildInventory(menu);
            BuildChat(menu);
            BuildSettings(menu);
        }

        /// <summary>
        /// Sets only the title label and the return button; the discarded out value is the button's
        /// label, which this panel does not hold.
        /// </summary>
        static void BuildReturnPanel(MenuScene menu)
        {
            GameObject root = Node("ReturnPanel", menu.UIRoot);
            root.SetActive(false);
            menu.ReturnBar = root.AddComponent<ReturnPanel>();
            menu.ReturnBar.m_TitleText = Label("Title", root);
            menu.ReturnBar.m_ReturnBtn = ButtonNode("ReturnBtn", root, out Text _);
        }

        /// <summary>
        /// The store's price labels, tabs, product list, item template and gift dialog all sit
        /// under one inactive root. The confirm-buy dialog is made as a sibling under UIRoot and
        /// returned into menu.ConfirmBuy.
        /// </summary>
        static void BuildStore(MenuScene menu)
        {
            GameObject root = Node("GameStorePanel", menu.UIRoot);
            root.SetActive(false);
            GameStorePanel store = root.AddComponent<GameStorePanel>();
            menu.Store = store;
            store.m_TitleText = Label("Title", root);
            store.Btn_Return = ButtonNode("ReturnBtn", root, out Text _);
            store.m_FastGoldBtn = ButtonNode("FastGoldBtn", root, out Text _);
            store.m_GoldText = Label("Gold", root);
            store.m_MedalText = Label("Medal", root);
            // Each tab button's first child holds its image, whose child holds its label.
            GameObject tabs = Node("Tabs", root);
            store.Bottom_Buttons = new GameObject[StoreTabs];
            for (int i = 0; i < StoreTabs; i++)
            {
                GameObject tab = ButtonNode("Tab" + i, tabs, out Text _);
                // ButtonNode gives each tab a child named Text, which Find must locate or this
                // line throws. It is moved to index 1 so the Image made next can take index 0.
                tab.transform.Find("Text").SetSiblingIndex(1);
                GameObject image = Node("Image", tab);
                image.transform.SetSiblingIndex(0);
                image.AddComponent<Image>();
                Label("Label", image);
                store.Bottom_Buttons[i] = tab;
            }
            // The cast needs the node's transform to be a RectTransform, or it throws.
            store.m_SelectBKTrans = (RectTransform)Node("SelectBK", tabs).transform;
            GameObject scroll = Node("Props", root);
            store.m_PropsScrollRect = scroll.AddComponent<ScrollRect>();
            store.m_PropsTrans = Node("Content", scroll).transform;
            // The ScrollRect scrolls the same Content node the store fills with products.
            store.m_PropsScrollRect.content = (RectTransform)store.m_PropsTrans;
            store.m_TempParent = Node("Parked", root).transform;
            // The parked parent is inactive, so anything moved under it is hidden until moved
            // back.
            store.m_TempParent.gameObject.SetActive(false);
            // The template and the gift dialog live inside the store root; the confirm-buy dialog
            // does not.
            store.m_StorePropPrefab = BuildStoreProp(root);
            store.m_SendGoodsPanel = BuildSendGoods(root);
            menu.ConfirmBuy = BuildConfirmBuy(menu.UIRoot);
        }

        // The inactive item template the store copies for each product.
        static GameObject BuildStoreProp(GameObject parent)
        {
            GameObject root = Node("StoreProp", parent);
            root.SetActive(false);
            StoreProp prop = root.AddComponent<StoreProp>();
            prop.m_GoldIcon = Node("GoldIcon", root).AddComponent<Image>();
            prop.m_MedalIcon = Node("MedalIcon", root).AddComponent<Image>();
            prop.m_NameText = Label("Name", root);
            prop.m_IconImage = Node("Icon", root).AddComponent<RawImage>();
            prop.m_BuyBtnTrans = (RectTransform)ButtonNode("BuyBtn", root, out Text _).transform;
            prop.m_GiveBtn = ButtonNode("GiveBtn", root, out Text _);
            prop.m_MoneyTypeImage = Node("MoneyType", root).AddComponent<Image>();
            prop.m_MoneyCostText = Label("Cost", root);
            prop.m_NationText = Label("Nation", root);
            return root;
        }

        /// <summary>
        /// Built inactive and left so here; every price, amount and button reference the dialog
        /// reads is a direct child of its root.
        /// </summary>
        static ConfirmBuyPanel BuildConfirmBuy(GameObject parent)
        {
            GameObject root = Node("ConfirmBuyPanel", parent);
            root.SetActive(false);
            ConfirmBuyPanel panel = root.AddComponent<ConfirmBuyPanel>();
            panel.m_GoldIcon = Node("GoldIcon", root).AddComponent<Image>();
            panel.m_MedalIcon = Node("MedalIcon", root).AddComponent<Image>();
            panel.m_NameText = Label("Name", root);
            panel.m_DescText = Label("Desc", root);
            panel.m_Icon = Node("Icon", root).AddComponent<RawImage>();
            panel.m_MinusBtn = ButtonNode("MinusBtn", root, out Text _);
            panel.m_AddBtn = ButtonNode("AddBtn", root, out Text _);
            panel.m_AmountText = Label("Amount", root);
            panel.m_NeedMoneyText = Label("NeedMoney", root);
            panel.m_ConfirmBtn = ButtonNode("ConfirmBtn", root, out Text _);
            panel.m_CancelBtn = ButtonNode("CancelBtn", root, out Text _);
            panel.m_CloseBtn = ButtonNode("CloseBtn", root, out Text _);
            panel.m_MoneyTypeImage = Node("MoneyType", root).AddComponent<Image>();
            return panel;
        }

        /// <summary>
        /// The dialog has left and right halves; the close button and all of the gift form's
        /// inputs, amount controls and labels sit under the right half.
        /// </summary>
        static SendGoodsPanel BuildSendGoods(GameObject parent)
        {
            GameObject root = Node("SendGoodsPanel", parent);
            root.SetActive(false);
            SendGoodsPanel panel = root.AddComponent<SendGoodsPanel>();
            panel.m_GoldIcon = Node("GoldIcon", root).AddComponent<Image>();
            panel.m_MedalIcon = Node("MedalIcon", root).AddComponent<Image>();
            panel.m_LeftObj = Node("Left", root);
            panel.m_RightObj = Node("Right", root);
            panel.m_RightClose = ButtonNode("CloseBtn", panel.m_RightObj, out Text _);
            panel.m_CancelBtn = ButtonNode("CancelBtn", panel.m_RightObj, out Text _);
            panel.m_NameText = Label("Name", panel.m_RightObj);
            panel.m_DescText = Label("Desc", panel.m_RightObj);
            panel.m_Icon = Node("Icon", panel.m_RightObj).AddComponent<RawImage>();
            panel.m_MinusBtn = ButtonNode("MinusBtn", panel.m_RightObj, out Text _);
            panel.m_AddBtn = ButtonNode("AddBtn", panel.m_RightObj, out Text _);
            panel.m_AmountText = Label("Amount", panel.m_RightObj);
            panel.m_NeedMontyText = Label("NeedMoney", panel.m_RightObj);
            panel.m_SentBtn = ButtonNode("SendBtn", panel.m_RightObj, out Text _);
            panel.m_ToIDInput = Node("ToID", panel.m_RightObj).AddComponent<InputField>();
            panel.m_TitleInput = Node("MailTitle", panel.m_RightObj).AddComponent<InputField>();
            panel.m_ContentInput = Node("MailContent", panel.m_RightObj).AddComponent<InputField>();
            panel.m_MoneyTypeImage = Node("MoneyType", panel.m_RightObj).AddComponent<Image>();
            return panel;
        }

        // The right bar: the mailbox (always awake, its body hidden) and the other panels bare and
        // hidden.
        static void BuildRightBar(MenuScene menu)
        {
            GameObject root = Node("RightBarPanel", menu.UIRoot);
            root.SetActive(false);
            RightBarPanel bar = root.AddComponent<RightBarPanel>();
            menu.RightBar = bar;
            bar.BodyObject = Node("Body", root);
            // Each out argument writes the button's label straight into the bar's matching label
            // field.
            bar.OpenActivity_Bn = ButtonNode("ActivityBtn", bar.BodyObject, out bar.ActivityLabel);
            bar.OpenMail_Bn = ButtonNode("MailBtn", bar.BodyObject, out bar.MailLabel);
            bar.OpenTask_Bn = ButtonNode("TaskBtn", bar.BodyObject, out bar.TaskLabel);
            bar.OpenTeam_Bn = ButtonNode("TeamBtn", bar.BodyObject, out bar.TeamLabel);
            bar.OpenBattleEvent_Bn = ButtonNode("BattleEventBtn", bar.BodyObject, out bar.BattleEventLabel);
            bar.RankingLabel = Label("Ranking", bar.BodyObject);
            bar.FleetLabel = Label("Fleet", bar.BodyObject);
            bar.BattleEventEffect = Node("BattleEventEffect", bar.OpenBattleEvent_Bn);
            // The mail badge is a child of the mail button and starts hidden, so a test sees it
            // only after the panel turns it on.
            bar.MailNotify = Node("MailNotify", bar.OpenMail_Bn);
            bar.MailNotify.SetActive(false);
            // The activity, task, team and battle-event panels get no references; they stay
            // inactive so their Awake and Start do not run unless something shows them.
            bar.ActivityUIComp = Bare<ActivityPanel>("ActivityPanel", root);
            bar.TaskUIComp = Bare<TasksPanel>("TasksPanel", root);
            bar.TeamUIComp = Bare<NewTeamPanel>("NewTeamPanel", root);
            bar.BattleEventComp = Bare<WarsBattleEventPanel>("WarsBattleEventPanel", root);
            // The mailbox is built last; its own root is activated inside BuildMailBox, but it
            // still waits for this bar root and UIRoot.
            bar.MailUIComp = BuildMailBox(menu, root);
            // Activating the bar here wakes the bar and the mailbox together, as soon as UIRoot is
            // active too.
            root.SetActive(true);
        }

        /// <summary>
        /// Makes a node holding only the given component, inactive, with none of its references
        /// filled.
        /// </summary>
        static T Bare<T>(string name, GameObject parent) where T : Component
        {
            GameObject go = Node(name, parent);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// The panel root is active while the Body under it is hidden. Opening the box shows
        /// MailPanelBody, which MailTests wait for after tapping the mail button.
        /// </summary>
        static MailBoxPanel BuildMailBox(MenuScene menu, GameObject parent)
        {
            GameObject root = Node("MailBoxPanel", parent);
            root.SetActive(false);
            MailBoxPanel box = root.AddComponent<MailBoxPanel>();
            menu.MailBox = box;
            box.MailPanelBody = Node("Body", root);
            box.MailPanelBody.SetActive(false);
            box.NoMailText = Label("NoMail", box.MailPanelBody);
            box.DeleteAllBtn = ButtonNode("DeleteAllBtn", box.MailPanelBody, out box.DelText);
            box.DrawAllBtn = ButtonNode("DrawAllBtn", box.MailPanelBody, out box.DrawText);
            box.InvisBlockBtn = Node("InvisBlock", box.MailPanelBody);
            box.MailBoxScrollBar = Node("ScrollBar", box.MailPanelBody).AddComponent<Scrollbar>();
            box.MailBox = Node("List", box.MailPanelBody);
            // The slot prototype sits inside the List node; MailTests count shown mails as the
            // active MailBoxSlots under the same parent.
            box.MailProtoType = BuildMailSlot(box.MailBox);
            // The single mail view is placed inside the body, so it hides with the list.
            box.Mail = BuildMail(box.MailPanelBody);
            root.SetActive(true);
            return box;
        }

        static MailBoxSlot BuildMailSlot(GameObject parent)
        {
            GameObject root = Node("MailSlot", parent);
            root.SetActive(false);
            MailBoxSlot slot = root.AddComponent<MailBoxSlot>();
            // The Button is on the slot's root object, so tapping the slot's gameObject presses
            // it.
            slot.SlotButton = root.AddComponent<Button>();
            slot.LetterTitle = Label("Title", root);
            slot.Sender = Label("Sender", root);
            slot.OutOfDate = Label("OutOfDate", root);
            slot.SelectBG = Node("SelectBG", root);
            slot.SystemTag = Node("SystemTag", root);
            slot.SystemTagText = Label("Text", slot.SystemTag);
            slot.StatusMark = Node("StatusMark", root);
            slot.AttachedMark = Node("AttachedMark", root);
            // The read-state label and the status and attached marks are plain children that the
            // slot switches per mail.
            slot.ReadStateTex = Label("ReadState", root);
            return slot;
        }

        static MailPanel BuildMail(GameObject parent)
        {
            GameObject root = Node("MailPanel", parent);
            root.SetActive(false);
            MailPanel mail = root.AddComponent<MailPanel>();
            mail.LetterTitle = Label("Title", root);
            mail.Sender = Label("Sender", root);
            mail.SendDate = Label("Date", root);
            mail.Content = Label("Content", root);
            mail.AttachmentText = Label("AttachmentLabel", root);
            mail.DrawedText = Label("DrawedLabel", root);
            mail.DeleteBtn = ButtonNode("DeleteBtn", root, out mail.DeleteBtnText);
            mail.DrawBtn = ButtonNode("DrawBtn", root, out mail.DrawBtnText);
            mail.DrawedIcon = Node("DrawedIcon", root);
            // MailAttachmentIcons sets how many attachment icons exist; each holds a RawImage
            // named Icon and a Count label.
            mail.Attachment = new AttachmentIcon[MailAttachmentIcons];
            for (int i = 0; i < MailAttachmentIcons; i++)
            {
                GameObject icon = Node("Attachment" + i, root);
                mail.Attachment[i] = icon.AddComponent<AttachmentIcon>();
                mail.Attachment[i].IconPic = Node("Icon", icon).AddComponent<RawImage>();
                mail.Attachment[i].Count = Label("Count", icon);
            }
            return mail;
        }

        /// <summary>
        /// The inventory page, its paging and refresh buttons, and the item description all sit
        /// under one inactive root.
        /// </summary>
        static void BuildInventory(MenuScene menu)
        {
            GameObject root = Node("InventoryPanel", menu.UIRoot);
            root.SetActive(false);
            InventoryPanel panel = root.AddComponent<InventoryPanel>();
            menu.Inventory = panel;
            panel.PackagePart = Node("Package", root);
            panel.InventoryList = new List<IconBody>();
            // One IconBody per slot on a page, PlayerData.InventorySlotPerPage of them, each with
            // its own icon and count.
            for (int i = 0; i < PlayerData.InventorySlotPerPage; i++)
            {
                GameObject slot = Node("Slot" + i, panel.PackagePart);
                IconBody icon = slot.AddComponent<IconBody>();
                icon.Icon = Node("Icon", slot).AddComponent<RawImage>();
                icon.CountText = Label("Count", slot);
                panel.InventoryList.Add(icon);
            }
            panel.SelectEffect = Node("SelectEffect", root);
            panel.SelectEffect.SetActive(false);
            panel.PageNum = Label("PageNum", root);
            panel.PreviousPage = ButtonNode("PreviousPage", root, out Text _);
            // PreviousButton and NextButton are the Button components of the same nodes held as
            // PreviousPage and NextPage.
            panel.PreviousButton = panel.PreviousPage.GetComponent<Button>();
            panel.NextPage = ButtonNode("NextPage", root, out Text _);
            panel.NextButton = panel.NextPage.GetComponent<Button>();
            panel.RefreshBtn = ButtonNode("RefreshBtn", root, out Text _);
            panel.BuySlotBtn = ButtonNode("BuySlotBtn", root, out Text _);
            panel.InvisBlockBtn = Node("InvisBlock", root);

            // The item description is an inactive child of the inventory root, reached through
            // panel.DescriptionUI.
            GameObject desc = Node("ItemDescription", root);
            desc.SetActive(false);
            ItemDescription description = desc.AddComponent<ItemDescription>();
            description.TitleText = Label("Title", desc);
            description.Description = Label("Description", desc);
            description.StoryDesc = Label("Story", desc);
            description.ItemName = Label("ItemName", desc);
            description.ItemCount = Label("ItemCount", desc);
            description.Icon = Node("Icon", desc).AddComponent<RawImage>();
            description.TimeLeftObj = Node("TimeLeft", desc);
            description.TimeLeft = Label("Left", description.TimeLeftObj);
            description.TimeExpired = Label("Expired", description.TimeLeftObj);
            description.UseButton = ButtonNode("UseBtn", desc, out description.UseText);
            description.DropButton = ButtonNode("DropBtn", desc, out description.DropText);
            panel.DescriptionUI = description;
        }

        static void BuildChat(MenuScene menu)
        {
            GameObject root = Node("ChatPanel", menu.UIRoot);
            root.SetActive(false);
            ChatPanel chat = root.AddComponent<ChatPanel>();
            menu.Chat = chat;
            GameObject tabs = Node("Tabs", root);
            // The tab count is read from TopButtonChannels on the freshly added component, before
            // its Awake, so it is the length the component starts with.
            chat.Top_Buttons = new GameObject[chat.TopButtonChannels.Length];
            for (int i = 0; i < chat.Top_Buttons.Length; i++) chat.Top_Buttons[i] = ButtonNode("Tab" + i, tabs, out Text _);
            GameObject lines = Node("Lines", root);
            chat.InfoParent = lines.transform;
            GameObject row = Node("Line", lines);
            // The chat line template stays inactive; it is the prototype for chat lines under
            // InfoParent.
            row.SetActive(false);
            CommonInfoCtrl line = row.AddComponent<CommonInfoCtrl>();
            line.PlayerName = Label("PlayerName", row);
            // The name and message labels each get a CanvasGroup alongside their Text.
            line.PlayerName.gameObject.AddComponent<CanvasGroup>();
            line.Message = Label("Message", row);
            line.Message.gameObject.AddComponent<CanvasGroup>();
            // This cast also relies on the row's transform being a RectTransform.
            line.commonInfo_RectTrans = (RectTransform)row.transform;
            line.commonInfo_LayOutElement = row.AddComponent<LayoutElement>();
            chat.InfoPrototype = line;
            chat.MsgInput = Node("Input", root).AddComponent<InputField>();
            chat.SendBtn = ButtonNode("SendBtn", root, out Text _);
            chat.CloseBtn = ButtonNode("CloseBtn", root, out Text _);
            chat.ToPlayerObj = Node("ToPlayer", root);
            chat.ToPlayerNameText = Label("Name", chat.ToPlayerObj);

            // The menu's chat strip: the world line and two others, each a row with its "Text".
            GameObject strip = Node("SMSPanelForMenu", menu.UIRoot);
            // The strip root is inactive while its fields are set, then activated; it still waits
            // for UIRoot to wake.
            strip.SetActive(false);
            SMSPanel sms = strip.AddComponent<SMSPanel>();
            menu.ChatStrip = sms;
            sms.contentFilter = strip.AddComponent<ContentSizeFitter>();
            sms.Prompt = Node("Prompt", strip);
            sms.other1Text = StripLine("World", strip);
            sms.other2Text = StripLine("Other1", strip);
            sms.other3Text = StripLine("Other2", strip);
            strip.SetActive(true);
            // Applies the saved menu-chat setting to the strip when the scene starts.
            Node("InitChat", menu.UIRoot).AddComponent<InitChat>();
        }

        /// <summary>
        /// Returns the row itself, not its label, so the SMSPanel's text fields hold the rows, each
        /// carrying a LayoutElement and a child label named Text.
        /// </summary>
        static GameObject StripLine(string name, GameObject parent)
        {
            GameObject line = Node(name, parent);
            line.AddComponent<LayoutElement>();
            Label("Text", line);
            return line;
        }

        static void BuildSettings(MenuScene menu)
        {
            GameObject root = Node("SettingPanel", menu.UIRoot);
            root.SetActive(false);
            SettingPanel settings = root.AddComponent<SettingPanel>();
            menu.Settings = settings;
            settings.MusicToggle = Node("Music", root).AddComponent<Toggle>();
            settings.AudioToggle = Node("Audio", root).AddComponent<Toggle>();
            settings.QualitySlider = Node("Quality", root).AddComponent<Slider>();
            // A Slider's maximum defaults to 1, so quality is widened to 0 to 5 while the
            // water-effect slider keeps 0 to 1.
            settings.QualitySlider.maxValue = 5;
            settings.WaterFXSlider = Node("WaterFX", root).AddComponent<Slider>();
            settings.WaterFXSlider.maxValue = 1;
            // Two ship-operation toggles, each on its own node under the settings root.
            settings.ShipOperateToggles = new Toggle[2];
            for (int i = 0; i < settings.ShipOperateToggles.Length; i++) settings.ShipOperateToggles[i] = Node("Operate" + i, root).AddComponent<Toggle>();
            settings.SensitivitySlider = Node("Sensitivity", root).AddComponent<Slider>();
            settings.MenuChatToggle = Node("MenuChat", root).AddComponent<Toggle>();
            settings.BattleChatToggle = Node("BattleChat", root).AddComponent<Toggle>();
            settings.CloseBtn = ButtonNode("CloseBtn", root, out Text _);

            // The scene's music and its ocean (the water the menu's ship floats on).
            menu.Music = Single<MusicListener>("MusicListener");
            // The ocean object starts inactive and is activated only after its water renderer and
            // material are set.
            GameObject ocean = Inactive("Ocean");
            menu.Ocean = ocean.AddComponent<OceanControlSystem>();
            menu.Ocean.Ocean = Node("Water", ocean).AddComponent<Renderer>();
            // A blank material from the shipped bundles (the ocean's shader values are held on it).
            menu.Ocean.Ocean.sharedMaterial = Wars_Values.LoadObject(LoadAssetType.included, "FoamU") as Material;
            ocean.SetActive(true);
        }
    }
}
