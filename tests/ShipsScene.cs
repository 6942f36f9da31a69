// Test helper: the Menu scene's panels (officers, ships, tasks, activities, the lobby
// guide), built in code under the UI root of a MenuScene as the scene file would hold them, named
// as the code finds them (UIManager.GetCompByName). Build them right after MenuScene.Build, in
// the same frame, so they are there before MainMenuPanel starts:
//
//   MenuScene menu = MenuScene.Build();
//   ShipsScene ships = ShipsScene.Build(menu);
//
// Panels that show and hide their own object start hidden; OfficerInventoryPanel, CoatingPanel
// and LvLimitPanel stay active (their bodies hidden) as they listen from the start. Plain UI
// fields (Text, GameObject, RawImage, Image, (Rect)Transform, Button) get a child object of the
// field's name (Fill); lists, prototypes and the objects a panel looks up by path are made by
// hand. The lobby guide of level 3 (the level the tech tree opens at) has two steps: the tech
// tree button of the main menu, then the tech tree's return button.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Tests
{
    /// <summary>
    /// Build is the way to get a filled instance; a bare new ShipsScene has every panel field null
    /// and an empty GuideSteps.
    /// </summary>
    public sealed class ShipsScene
    {
        public OfficerInventoryPanel OfficerInventory;
        public ShipOfficerPanel ShipOfficers;
        public TechTreePanel TechTree;
        public ShipUnlockPanel ShipUnlock;
        public DetailShipInfoPanel ShipDetail;
        public ShipPartPanel ShipParts;
        public CoatingPanel Coating;
        public LookWeaponPanel LookWeapon;
        public RefitWeaponPanel RefitWeapon;
        public TasksPanel Tasks;
        public TaskManager TaskManager;
        public ActivityPanel Activity;
        public LvLimitPanel LvLimit;
        public GuidePlayManager Guide;

        /// <summary>The level whose lobby guide the scene holds, and its steps.</summary>
        public const int GuideLevel = 3;
        /// <summary>
        /// BuildGuide fills this list in play order, and each step object is named "Step" plus its
        /// index here.
        /// </summary>
        public List<GuideBase> GuideSteps = new List<GuideBase>();

        /// <summary>The part ids the part panel shows bonuses of (its m_PropertyList).</summary>
        public static readonly int[] PartProperties = { 17, 16, 14, 5, 11 };

        /// <summary>
        /// The order matters. TechTree is built before BuildGuide because the guide's second step
        /// targets TechTree.ReturnBtn, which Fill creates when that panel is built. The right bar's
        /// old task and activity components are destroyed before the new panels replace them in its
        /// fields.
        /// </summary>
        public static ShipsScene Build(MenuScene menu)
        {
            var s = new ShipsScene();
            GameObject ui = menu.UIRoot;
            Mask(ui);
            s.OfficerInventory = BuildOfficerInventory(ui);
            // The officer slot prototype is built inactive under this panel's root, and the panel
            // itself also starts hidden.
            s.ShipOfficers = Panel<ShipOfficerPanel>("ShipOfficerPanel", ui, false, (p, root) =>
                p.OfficerSlotPrototype = OfficerSlot("OfficerSlot", root, false));
            // The ship item prototype gets a Name label and a Lock node. ReturnBtn and the panel's
            // other plain fields are left for Fill.
            s.TechTree = Panel<TechTreePanel>("TechTreePanel", ui, false, (p, root) =>
            {
                p.ShipItemPrototype = MenuScene.Node("ShipItem", root);
                MenuScene.Label("Name", p.ShipItemPrototype);
                MenuScene.Node("Lock", p.ShipItemPrototype);
            });
            s.ShipUnlock = Panel<ShipUnlockPanel>("ShipUnlockPanel", ui, false, (p, root) =>
            {
                // Ten labels, named Property0 through Property9.
                p.m_ShipPropertyList = Labels("Property", root, 10);
                // UnlockWin and BuyWin start hidden. UnlockSilver is active itself but sits inside
                // UnlockWin, so it shows only when that window is shown.
                p.m_UnlockWinObj = Hidden("UnlockWin", root);
                p.m_BuyWinObj = Hidden("BuyWin", root);
                p.m_UnlockSilverObj = MenuScene.Node("UnlockSilver", p.m_UnlockWinObj);
            });
            s.ShipDetail = Panel<DetailShipInfoPanel>("DetailShipInfoPanel", ui, false, (p, root) =>
            {
                // Fifteen rows, each with a Title and a Value label. Both arrays use the same
                // index, so InfoTitleText[i] and InfoValueText[i] belong to row i.
                p.InfoTitleText = new Text[15];
                p.InfoValueText = new Text[15];
                for (int i = 0; i < 15; i++)
                {
                    GameObject row = MenuScene.Node("Row" + i, root);
                    p.InfoTitleText[i] = MenuScene.Label("Title", row);
                    p.InfoValueText[i] = MenuScene.Label("Value", row);
                }
                p.ScrollContent = MenuScene.Node("Scroll", root).AddComponent<ScrollRect>();
            });
            s.ShipParts = BuildShipParts(ui);
            s.Coating = BuildCoating(ui);
            s.LookWeapon = BuildLookWeapon(ui);
            // The first main gun's label, a public field the panel sets itself: not a scene object.
            UnityEngine.Object.DestroyImmediate(s.LookWeapon.m_AMainGunObj);
            // DestroyImmediate leaves a reference that equals null only under Unity's == operator.
            // Assigning a real null makes the field plainly empty.
            s.LookWeapon.m_AMainGunObj = null;
            s.RefitWeapon = Panel<RefitWeaponPanel>("RefitWeaponPanel", ui, false, (p, root) =>
            {
                p.m_GunItemPrototype = MenuScene.Node("GunItem", root);
                MenuScene.Label("Name", p.m_GunItemPrototype);
            });
            // The right bar's bare task and activity panels give way to the full ones.
            UnityEngine.Object.DestroyImmediate(menu.RightBar.TaskUIComp.gameObject);
            UnityEngine.Object.DestroyImmediate(menu.RightBar.ActivityUIComp.gameObject);
            s.Tasks = Panel<TasksPanel>("TasksPanel", ui, false, (p, root) =>
            {
                // The task item prototype sits under a List node. It gets Name, Descr and Progress
                // labels plus GetBtn and Rewarded nodes.
                p.TaskItemPrototype = MenuScene.Node("TaskItem", MenuScene.Node("List", root));
                foreach (string name in new[] { "Name", "Descr", "Progress" }) MenuScene.Label(name, p.TaskItemPrototype);
                MenuScene.Node("GetBtn", p.TaskItemPrototype);
                MenuScene.Node("Rewarded", p.TaskItemPrototype);
            });
            // The TaskManager is built with no build step, so Fill alone gives it children. Its
            // root is made active at once.
            s.TaskManager = Panel<TaskManager>("TaskManager", ui, true, null);
            s.Activity = BuildActivity(ui);
            // These two fields held destroyed components from the right-bar destroy calls until
            // here. Now they point at the full panels.
            menu.RightBar.TaskUIComp = s.Tasks;
            menu.RightBar.ActivityUIComp = s.Activity;
            BuildGuide(s, menu);
            return s;
        }

        // The input mask of the weapon views (UIMask.ins).
        static void Mask(GameObject ui)
        {
            // The mask root is created inactive, so UIMask does not wake before maskObj is set.
            // The SetActive(true) at the end wakes it with maskObj already in place.
            GameObject root = MenuScene.Inactive("UIMask");
            // Adding RectTransform replaces the plain Transform, so the mask root lays out as a UI
            // object under the root.
            root.AddComponent<RectTransform>();
            root.transform.SetParent(ui.transform, false);
            root.AddComponent<UIMask>().maskObj = Hidden("Mask", root);
            root.SetActive(true);
        }

        static OfficerInventoryPanel BuildOfficerInventory(GameObject ui)
        {
            // The root stays active so the panel can listen from the start. Only PanelBody is
            // hidden, and every control is placed under it.
            return Panel<OfficerInventoryPanel>("OfficerInventoryPanel", ui, true, (p, root) =>
            {
                p.PanelBody = Hidden("PanelBody", root);
                GameObject body = p.PanelBody;
                p.FilterButton = MenuScene.Node("FilterButton", body);
                p.FilterText = MenuScene.Label("FilterText", p.FilterButton);
                p.SortButton = MenuScene.Node("SortButton", body);
                p.SortText = MenuScene.Label("SortText", p.SortButton);
                GameObject grid = MenuScene.Node("Grid", body);
                // The icon prototype is hidden inside Grid. Fill puts OfficerIcon's plain fields
                // under the icon object.
                GameObject icon = Hidden("OfficerIcon", grid);
                p.IconPrototype = icon.AddComponent<OfficerIcon>();
                Fill(p.IconPrototype, icon);

                GameObject menuObj = Hidden("OptionMenu", body);
                p.OptionMenu = menuObj.AddComponent<FilterMenu>();
                // This Fill must run before the loops below, because it creates FilterPart and
                // SortPart, which the loops use as parents for the toggles and sort buttons.
                Fill(p.OptionMenu, menuObj);
                // One Toggle is made for each FilterType value below Count, named Toggle0, Toggle1
                // and so on, under FilterPart.
                p.OptionMenu.FilterToggles = new Toggle[(int)OfficerInventoryPanel.FilterType.Count];
                for (int i = 0; i < p.OptionMenu.FilterToggles.Length; i++)
                    p.OptionMenu.FilterToggles[i] = MenuScene.Node("Toggle" + i, p.OptionMenu.FilterPart).AddComponent<Toggle>();
                // Three sort buttons, Sort0 to Sort2, under SortPart.
                p.OptionMenu.SortBtns = new GameObject[3];
                for (int i = 0; i < 3; i++) p.OptionMenu.SortBtns[i] = MenuScene.Node("Sort" + i, p.OptionMenu.SortPart);

                GameObject card = Hidden("IDCard", body);
                p.IDCard = card.AddComponent<IDCardPanel>();
                Fill(p.IDCard, card);

                GameObject promotion = Hidden("PromotionUI", body);
                p.PromotionUI = promotion.AddComponent<OfficerPromotionPanel>();
                // The Before and After slots are active themselves but sit inside the hidden
                // PromotionUI, so they show only with it.
                p.PromotionUI.OfficerSlotBefore = OfficerSlot("Before", promotion, true);
                p.PromotionUI.OfficerSlotAfter = OfficerSlot("After", promotion, true);
                p.PromotionUI.IconList = new List<AttachmentIcon>();
                // Two required-item icons, Need0 and Need1, are made. Each is filled under its own
                // node before it is added to IconList.
                for (int i = 0; i < 2; i++)
                {
                    GameObject need = MenuScene.Node("Need" + i, promotion);
                    AttachmentIcon attachment = need.AddComponent<AttachmentIcon>();
                    Fill(attachment, need);
                    p.PromotionUI.IconList.Add(attachment);
                }
                // Fill adds only the plain UI fields still unset here. The slots and IconList are
                // not plain kinds, so they stay as built above.
                Fill(p.PromotionUI, promotion);
            });
        }

        /// <summary>
        /// The slot object stays inactive until the last step, so the component cannot wake before
        /// SubList and its Fill are in place. Its plain fields go under SubList, not under the slot
        /// root.
        /// </summary>
        static OfficerSlotPanel OfficerSlot(string name, GameObject parent, bool active)
        {
            GameObject root = Hidden(name, parent);
            OfficerSlotPanel slot = root.AddComponent<OfficerSlotPanel>();
            slot.SubList = MenuScene.Node("SubList", root);
            Fill(slot, slot.SubList);
            root.SetActive(active);
            return slot;
        }

        // Part slots 0-15 (type * 4 + set) and the ship's overall slot 16, each with its
        // ClickBK/NationLevel, Icon, Installed, Name, Lock and Mask; the part lines 0-11.
        static ShipPartPanel BuildShipParts(GameObject ui)
        {
            return Panel<ShipPartPanel>("ShipPartPanel", ui, false, (p, root) =>
            {
                // The panel gets its own copy of PartProperties, so changes to m_PropertyList
                // leave the static array alone. With the five ids above, Labels makes
                // PropertyName0 to PropertyName4 and PropertyValue0 to PropertyValue4, paired by
                // index with the ids.
                p.m_PropertyList = new List<int>(PartProperties);
                p.m_PropertyNameList = Labels("PropertyName", root, PartProperties.Length);
                p.m_PropertyValueList = Labels("PropertyValue", root, PartProperties.Length);
                // Four type labels, TypeName0 to TypeName3.
                p.m_TypeNames = Labels("TypeName", root, 4);
                // There are seventeen part objects, Part0 to Part16. Each has its children under
                // ClickBK, and the Icon carries a RawImage.
                p.m_AllParts = new Transform[17];
                for (int i = 0; i < p.m_AllParts.Length; i++)
                {
                    GameObject part = MenuScene.Node("Part" + i, root);
                    GameObject click = MenuScene.Node("ClickBK", part);
                    MenuScene.Label("NationLevel", click);
                    MenuScene.Node("Icon", click).AddComponent<RawImage>();
                    MenuScene.Node("Installed", click);
                    MenuScene.Label("Name", click);
                    MenuScene.Node("Lock", click);
                    MenuScene.Node("Mask", click);
                    p.m_AllParts[i] = part.transform;
                }
                // Twelve connecting line nodes, Line0 to Line11.
                p.m_PartLines = new GameObject[12];
                for (int i = 0; i < 12; i++) p.m_PartLines[i] = MenuScene.Node("Line" + i, root);
                // The install box and the part info box both start hidden.
                p.m_InstallPartBox = Hidden("InstallPartBox", root);
                p.m_PartInfoBox = Hidden("PartInfoBox", root);
            });
        }

        static CoatingPanel BuildCoating(GameObject ui)
        {
            // The coating panel root stays active while its Body starts hidden.
            return Panel<CoatingPanel>("CoatingPanel", ui, true, (p, root) =>
            {
                p.Body = Hidden("Body", root);
                GameObject list = MenuScene.Node("List", p.Body);
                // The item prototype is hidden inside List, and Fill gives it its plain fields as
                // children of the item.
                GameObject item = Hidden("CoatingItem", list);
                p.ItemPrototype = item.AddComponent<CoatingSlectItem>();
                Fill(p.ItemPrototype, item);
                GameObject mid = Hidden("MidCoatingPanel", p.Body);
                p.MidPanel = mid.AddComponent<MidCoatingPanel>();
                Fill(p.MidPanel, mid);
                // DownBtn is created by the Fill call just above, so this line must come after it.
                // An Image is then added to DownBtn's object.
                p.MidPanel.DownBtn.gameObject.AddComponent<Image>();
                p.ReturnBtn = MenuScene.Node("ReturnBtn", p.Body);
                p.CoatingTabBtn = MenuScene.Node("CoatingTab", p.Body);
                p.FlagTabBtn = MenuScene.Node("FlagTab", p.Body);
            });
        }

        // The four weapon kinds' buttons and label parents, and the label template.
        static LookWeaponPanel BuildLookWeapon(GameObject ui)
        {
            return Panel<LookWeaponPanel>("LookWeaponPanel", ui, false, (p, root) =>
            {
                // The Labels parent starts hidden. For each of the four kinds, Kind i sits under
                // the root and Labels i sits under the Labels parent, so index i names the same
                // weapon kind in both arrays.
                p.m_LabelParentObj = Hidden("Labels", root);
                p.m_WeaponTypeItems = new GameObject[4];
                p.m_AllLabelParent = new GameObject[4];
                for (int i = 0; i < 4; i++)
                {
                    p.m_WeaponTypeItems[i] = MenuScene.Node("Kind" + i, root);
                    p.m_AllLabelParent[i] = MenuScene.Node("Labels" + i, p.m_LabelParentObj);
                }
                // All four kind colours are white, and the four icon entries stay null.
                p.m_WeaponColorList = new[] { Color.white, Color.white, Color.white, Color.white };
                p.m_WeaponIconList = new Sprite[4];
                // The label template is hidden. m_WeaponLabel holds the template's GameObject, not
                // its WeaponLable component.
                GameObject label = Hidden("WeaponLabel", root);
                WeaponLable lable = label.AddComponent<WeaponLable>();
                Fill(lable, label);
                p.m_WeaponLabel = label;
            });
        }

        static ActivityPanel BuildActivity(GameObject ui)
        {
            return Panel<ActivityPanel>("ActivityPanel", ui, false, (p, root) =>
            {
                // MonthSign is active while its SecondDetail child starts hidden.
                GameObject sign = MenuScene.Node("MonthSign", root);
                p.monthSignCtrl = sign.AddComponent<MonthSignCtrl>();
                Fill(p.monthSignCtrl, sign);
                GameObject detail = Hidden("SecondDetail", sign);
                p.monthSignCtrl.secondDetailPanel = detail.AddComponent<MonSignSecondDetailPanel>();
                Fill(p.monthSignCtrl.secondDetailPanel, detail);
                // Each layout size gets its own list of reward slots, stored by reflection in the
                // matching public field. For count 3, this makes Layout3Slot0 to Layout3Slot2 and
                // sets rewardUIObjList3. If no public field of that name exists, GetField returns
                // null and SetValue throws.
                foreach (int count in new[] { 2, 3, 4 })
                {
                    var slots = new List<ActivityRewardUI>();
                    for (int i = 0; i < count; i++)
                    {
                        GameObject slot = Hidden("Layout" + count + "Slot" + i, detail);
                        ActivityRewardUI rewardUI = slot.AddComponent<ActivityRewardUI>();
                        Fill(rewardUI, slot);
                        slots.Add(rewardUI);
                    }
                    typeof(MonSignSecondDetailPanel).GetField("rewardUIObjList" + count).SetValue(p.monthSignCtrl.secondDetailPanel, slots);
                }
                GameObject confirm = Hidden("ConfirmBuy", root);
                p.activityConfirmBuyPanel = confirm.AddComponent<ActivityConfirmBuyPanel>();
                Fill(p.activityConfirmBuyPanel, confirm);
                // The transform of the Offers node is the parent the panel uses for other reward
                // items.
                p.OtherRewardItem_Parent = MenuScene.Node("Offers", root).transform;
            });
        }

        // LvLimitPanel with the lobby guide: a GuidePlayManager whose mask and finger light the
        // steps, and the level-3 guide of two plain steps.
        static void BuildGuide(ShipsScene s, MenuScene menu)
        {
            // LvLimitPanel stays active, with its Body hidden. The GuideManager is placed under
            // the panel root, which stays inactive until Panel's final SetActive, so
            // GuidePlayManager wakes only after LvGuideList is filled below.
            s.LvLimit = Panel<LvLimitPanel>("LvLimitPanel", menu.UIRoot, true, (p, root) =>
            {
                p.Body = Hidden("Body", root);
                p.UnlockText = MenuScene.Label("UnlockText", p.Body);
                p.OkBtn = MenuScene.Node("OkBtn", p.Body);
                GameObject guide = MenuScene.Node("GuideManager", root);
                p.GuideManager = guide.AddComponent<GuidePlayManager>();
                p.GuideManager.BackgroundObj = Hidden("GuideMask", guide);
                p.GuideManager.PressFinger = (RectTransform)Hidden("Finger", guide).transform;
                var paragraph = new GuideParagraph();
                // There are two targets, in play order: the main menu's tech tree button, then the
                // tech tree's return button.
                foreach (GameObject target in new[] { menu.MainMenu.SciencetreeBtn, s.TechTree.ReturnBtn })
                {
                    // The name uses Count before the step is added, so Step0 and Step1 match their
                    // indices in GuideSteps.
                    GuideBase step = Hidden("Step" + s.GuideSteps.Count, guide).AddComponent<GuideBase>();
                    // TargetUI and TargetButton both point at the same target transform.
                    step.TargetUI = (RectTransform)target.transform;
                    step.TargetButton = (RectTransform)target.transform;
                    paragraph.PlayList.Add(step);
                    s.GuideSteps.Add(step);
                }
                // One LvGuide is registered at GuideLevel (3), holding a single paragraph with
                // both steps.
                var lvGuide = new LvGuide { Lv = GuideLevel };
                lvGuide.ParagraphList.Add(paragraph);
                p.GuideManager.LvGuideList.Add(lvGuide);
                s.Guide = p.GuideManager;
            });
        }

        /// <summary>
        /// A panel T on a new object named name under parent: built inactive, set up by build and
        /// Fill, then woken when active.
        /// </summary>
        static T Panel<T>(string name, GameObject parent, bool active, Action<T, GameObject> build) where T : Component
        {
            // The root is created inactive, so T does not wake until build and Fill have set its
            // fields. SetActive(active) then wakes it when active is true; otherwise it waits
            // until the panel is shown.
            GameObject root = MenuScene.Inactive(name);
            root.AddComponent<RectTransform>();
            root.transform.SetParent(parent.transform, false);
            T panel = root.AddComponent<T>();
            // build may be null, as it is for TaskManager.
            build?.Invoke(panel, root);
            // Fill runs after build. Fields that build already set are skipped, so the hand-made
            // objects are kept and only the remaining plain fields get children of root.
            Fill(panel, root);
            root.SetActive(active);
            return panel;
        }

        /// <summary>
        /// Gives every public field of c of a plain UI kind that is still unset a new child of
        /// parent named as the field: Text, GameObject, RawImage, Image, Button, (Rect)Transform.
        /// </summary>
        public static void Fill(Component c, GameObject parent)
        {
            // Only public instance fields are visited, so non-public fields are left untouched.
            foreach (FieldInfo field in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                object value = field.GetValue(c);
                // Unity objects are tested with Unity's overloaded != operator, so a destroyed
                // object counts as unset and gets a new child. Other values use a plain null
                // check, which means boxed value types are always skipped.
                if (value is UnityEngine.Object set ? set != null : value != null) continue;
                // The match is on the exact field type. A field declared as a base type such as
                // Graphic, or as another control such as Toggle, is not filled.
                if (type == typeof(Text)) field.SetValue(c, MenuScene.Label(field.Name, parent));
                else if (type == typeof(GameObject)) field.SetValue(c, MenuScene.Node(field.Name, parent));
                else if (type == typeof(RawImage)) field.SetValue(c, MenuScene.Node(field.Name, parent).AddComponent<RawImage>());
                else if (type == typeof(Image)) field.SetValue(c, MenuScene.Node(field.Name, parent).AddComponent<Image>());
                else if (type == typeof(Button)) field.SetValue(c, MenuScene.Node(field.Name, parent).AddComponent<Button>());
                else if (type == typeof(RectTransform) || type == typeof(Transform)) field.SetValue(c, MenuScene.Node(field.Name, parent).transform);
            }
        }

        /// <summary>
        /// Labels are named name0 to name(count-1). A count of zero gives an empty array.
        /// </summary>
        static Text[] Labels(string name, GameObject parent, int count)
        {
            var labels = new Text[count];
            for (int i = 0; i < count; i++) labels[i] = MenuScene.Label(name + i, parent);
            return labels;
        }

        /// <summary>
        /// The object is made by Node and then deactivated. Components added to it afterwards do
        /// not wake until it is shown.
        /// </summary>
        static GameObject Hidden(string name, GameObject parent)
        {
            GameObject go = MenuScene.Node(name, parent);
            go.SetActive(false);
            return go;
        }
    }
}
