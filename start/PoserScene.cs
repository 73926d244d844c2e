// The start's scene: the prefabs (placeholder rigs and elements) and the scene objects with their
// references, as Unity's inspector would set them. The tests build it through the same code.
using System.Collections.Generic;
using DigitalRubyShared;
using UnityEngine;

/// <summary>
/// Every object is made by name through Obj or Add, and the typed commands reach objects only by
/// those names (NAME#N for the N-th), so renaming an object here changes what a command must type.
/// </summary>
public static class PoserScene
{
    /// <summary>
    /// The button at index i is named after (poserLanguage)i and shows languageNames[i], so the
    /// order of this array decides which display text sits under which language name.
    /// </summary>
    static readonly string[] languageNames = { "English", "한국어", "日本語", "简体中文", "繁體中文", "Русский", "Bahasa Indonesia", "Español", "Português", "Deutsch", "Français", "Tiếng Việt", "العربية" };
    /// <summary>
    /// One shop item is built per code in this order, and each item's child objects take the code
    /// as their name prefix, so codes must stay distinct.
    /// </summary>
    static readonly string[] productCodes = { PRODUCTS_ID.ez_pro, PRODUCTS_ID.ez_fantasy, PRODUCTS_ID.ez_weapons, PRODUCTS_ID.ez_horse, PRODUCTS_ID.ez_dragon, PRODUCTS_ID.ez_bicycle, PRODUCTS_ID.ez_pro_horse, PRODUCTS_ID.ez_pro_dragon };

    /// <summary>
    /// Registers the prefabs, builds the scene inactive, wires it, then activates it so every
    /// Awake runs once, and runs the first frame (Start).
    /// </summary>
    public static void Build()
    {
        Host.Reset();
        // Prefabs are registered before any scene object is made or activated, so code run later
        // from Awake, Start or a popup can load them by path, as OpenPopup does with
        // StartPoseElement.
        RegisterPrefabs();

        GameObject root = new GameObject("UI Root");
        // Everything under UI Root is added while it is inactive, so no component under it wakes
        // before main's references are filled in.
        root.SetActive(false);
        // Models is its own root, outside UI Root, so it is not switched off with it; loaded
        // figures go under it through main.modelRoot.
        GameObject models = new GameObject("Models");

        poserMainManager main = Add<poserMainManager>(root, "MainManager");
        main.modelRoot = models.transform;
        main.myAdManager = Add<AdMobManager>(root, "AdManager");
        main.permissionAPI = Add<PoserPermissionsAPI>(root, "PermissionsAPI");
        main.rotaionChecker = Add<PoserRotationChecker>(root, "RotationChecker");
        Add<PoserBillingManager>(root, "BillingManager");

        main.startMenu = BuildStartMenu(root);
        main.accountManager = Add<PoserUserAccountManager>(root, "AccountManager");
        main.accountManager.popup = BuildLoginPopup(root);
        // Created inactive, then given a panel of its own like the other popups.
        main.selectAccountPopup = Add<PoserSelectAccountPopup>(root, "SelectAccountPopup", false);
        main.selectAccountPopup.gameObject.AddComponent<UIPanel>();
        main.shop = BuildShop(root);
        main.loadModelPopup = BuildLoadModelPopup(root);
        main.startPosePopup = Add<poserPopupStartPoseManager>(root, "StartPosePopup", false);
        // This grid is the parent that OpenPopup clears and refills with StartPoseElement copies
        // each time the popup opens.
        main.startPosePopup.myGrid = Add<UIGrid>(main.startPosePopup.gameObject, "PoseGrid");
        main.shoePopup = BuildShoePopup(root);
        main.selector = Add<PoserUISelectorController>(root, "Selector");
        main.selector.myGrid = Add<UIGrid>(main.selector.gameObject, "SelectorGrid");
        main.modelPosePopupManager = Add<PoserModelPosePopupManager>(root, "PosePopup", false);
        main.popupsBG = Obj(root, "PopupsBG", false);
        main.toastMessageController = Add<PoserToastMessage>(root, "Toast", false);
        main.toastMessageController.labelTitle = Add<UILabel>(main.toastMessageController.gameObject, "ToastTitle");
        main.toastMessageController.labelMessage = Add<UILabel>(main.toastMessageController.gameObject, "ToastMessage");
        main.underMainMenu = Obj(root, "UnderMainMenu");
        // FixedLabel also puts a PoserFixedString on the label's object.
        main.labelControlModeCurrent = FixedLabel(main.underMainMenu, "ControlModeLabel");
        main.spriteControlModeIcon = Add<UISprite>(main.underMainMenu, "ControlModeIcon");

        BuildTabPopups(root);
        PoserSwitchButton switchButton = BuildSmallParts(root);

        // A stored pose of the placeholder horse rig: a rotation for each joint in its list order
        // (pelvis, spine, neck, jaw, seat, stirrups, legs), the stirrups a little forward.
        PresetHorseController preset = Add<PresetHorseController>(root, "HorsePreset");
        // Angles are written in the 0 to 360 range that localEulerAngles reads back: 355 stands
        // for -5 degrees and 330 for -30, so the second leg swings opposite to the first at 30.
        preset.listJoints = new List<Vector3>
        {
            new Vector3(5f, 0f, 0f), new Vector3(355f, 0f, 0f), new Vector3(20f, 0f, 0f), new Vector3(10f, 0f, 0f), Vector3.zero,
            new Vector3(0f, 0f, 10f), new Vector3(0f, 0f, 350f), new Vector3(30f, 0f, 0f), new Vector3(330f, 0f, 0f)
        };
        // The x and y match where the stirrup joints sit in the horse prefab (-0.3 or 0.3, -0.4);
        // z = 0.1 is the forward shift, as the joints themselves have z = 0.
        preset.StirrupPositionLeft = new Vector3(-0.3f, -0.4f, 0.1f);
        preset.StirrupPositionRight = new Vector3(0.3f, -0.4f, 0.1f);
        preset.StirrupScaleLeft = preset.StirrupScaleRight = Vector3.one;

        // Activation comes only after every reference, the preset included, is set; the switch
        // button is set up after it, once the main manager has woken.
        root.SetActive(true);
        // The control-mode switch starts on the current mode and tells the main manager.
        switchButton.SetInit(main.gameObject, (int)main.curControlMode);
        Host.Frame();
    }

    static PoserStartMenu BuildStartMenu(GameObject _root)
    {
        PoserStartMenu menu = Add<PoserStartMenu>(_root, "StartMenu", false);
        GameObject go = menu.gameObject;
        // Panel depths are 10 here, 20 for the login popup and 30 for the shop, so in NGUI the
        // shop draws above the login popup and both above the start menu.
        go.AddComponent<UIPanel>().depth = 10;

        menu.bgSprite = Add<UISprite>(go, "Background");
        // The background spans the screen through the menu's panel, so it follows a turn.
        foreach (UIRect.AnchorPoint anchor in new[] { menu.bgSprite.leftAnchor, menu.bgSprite.rightAnchor, menu.bgSprite.bottomAnchor, menu.bgSprite.topAnchor })
            anchor.target = go.transform;
        menu.bgSprite2 = Obj(go, "Background2");
        menu.logoRect = Add<UIWidget>(go, "Logo");
        // Anchored ties both rects to the background's centre, so they move with it when the
        // background is re-anchored on a turn.
        menu.menuRect = Anchored(go, "Menu", menu.bgSprite);
        menu.patternRect = Anchored(go, "Pattern", menu.bgSprite);
        menu.labelMyTier = FixedLabel(go, "Tier");
        menu.labelVersionName = Add<UILabel>(go, "Version");
        menu.labelLanguage = Add<UILabel>(go, "LanguageLabel");
        menu.loginSprite = Add<UISprite>(go, "LoginIcon");
        menu.loginLabel = Add<UILabel>(go, "LoginLabel");
        menu.tokenLabel = Add<UILabel>(go, "TokenLabel");
        menu.labelID_ForMainPage = Add<UILabel>(go, "MainPageID");
        menu.loginButton = Add<PoserStartMenuButton>(go, "LoginButton");
        // The activity marker is a sprite object placed under the login button.
        menu.loginButton.activityThis = Add<UISprite>(menu.loginButton.gameObject, "LoginActivity").gameObject;

        // The sub popup starts hidden; its five children (help, community, contact, language,
        // credit) are toggled inside it.
        menu.subPopup = Obj(go, "SubPopup", false);
        menu.subPopupRect = menu.subPopup.AddComponent<UIWidget>();
        menu.depthHelp = Obj(menu.subPopup, "Help");
        menu.depthCommunity = Obj(menu.subPopup, "Community");
        menu.depthContact = Obj(menu.subPopup, "Contact");
        menu.depthLanguage = Obj(menu.subPopup, "Language");
        menu.depthCredit = Obj(menu.subPopup, "Credit");

        // Both lists are rebuilt in step, so str_lang[i] is the name label of myLanguageButtons[i]
        // and both belong to language i.
        menu.str_lang = new List<UILabel>();
        menu.myLanguageButtons = new List<PoserLanguageElement>();
        for (int i = 0; i < languageNames.Length; i++)
        {
            // Each button knows its menu and its index, which is how a click reports back which
            // language was chosen.
            PoserLanguageElement button = Add<PoserLanguageElement>(menu.depthLanguage, "Language_" + (poserLanguage)i);
            button.myParent = menu;
            button.myIndex = i;
            button.spriteSelector = Add<UISprite>(button.gameObject, "Selected_" + (poserLanguage)i);
            UILabel name = Add<UILabel>(button.gameObject, "LanguageName_" + (poserLanguage)i);
            name.text = languageNames[i];
            menu.str_lang.Add(name);
            menu.myLanguageButtons.Add(button);
        }
        return menu;
    }

    static PoserLoginPopup BuildLoginPopup(GameObject _root)
    {
        PoserLoginPopup popup = Add<PoserLoginPopup>(_root, "LoginPopup", false);
        // Depth 20 puts the login popup above the start menu (10) and below the shop (30).
        popup.gameObject.AddComponent<UIPanel>().depth = 20;
        popup.bgWidget = Add<UIWidget>(popup.gameObject, "LoginBackground");
        popup.loginPopup = Obj(popup.gameObject, "Login");
        popup.descLabel = Add<UILabel>(popup.loginPopup, "Guide");
        popup.connectingPopup = Obj(popup.gameObject, "Connecting");
        // Cancel starts hidden inside the connecting view.
        popup.cancelButton = Obj(popup.connectingPopup, "Cancel", false);
        return popup;
    }

    static PoserShop BuildShop(GameObject _root)
    {
        PoserShop shop = Add<PoserShop>(_root, "Shop", false);
        shop.gameObject.AddComponent<UIPanel>().depth = 30;
        shop.labelRestorePurchase = Obj(shop.gameObject, "RestorePurchase");
        // items[i] is built from productCodes[i], so the array has one slot per code and keeps
        // their order.
        shop.items = new PoserShopItem[productCodes.Length];
        for (int i = 0; i < productCodes.Length; i++)
        {
            string code = productCodes[i];
            PoserShopItem item = Add<PoserShopItem>(shop.gameObject, "Item_" + code);
            item.purchaseCode = code;
            // The newest packs carry the new badge and the pro sets the sale badge.
            item.itemInfo = new PoserShopItemInfo { isNew = code == PRODUCTS_ID.ez_bicycle, isDiscount = code.StartsWith("ez_pro_"), discountRate = 0.3f };
            item.background = Add<UISprite>(item.gameObject, code + "_Background");
            item.nameLabel = Add<UILabel>(item.gameObject, code + "_Name");
            item.descLabel = Add<UILabel>(item.gameObject, code + "_Desc");
            item.priceObj = Obj(item.gameObject, code + "_PriceGroup");
            item.priceLabel = Add<UILabel>(item.priceObj, code + "_Price");
            item.detailButton = Add<UIButton>(item.gameObject, code + "_Detail");
            item.purchaseButton = Add<UIButton>(item.gameObject, code + "_Purchase");
            // The purchased mark starts hidden while the sale and new badges start shown.
            item.purchaseComplete = Obj(item.gameObject, code + "_Complete", false);
            item.discountObj = Obj(item.gameObject, code + "_Sale");
            item.discountLabel = Add<UILabel>(item.discountObj, code + "_SaleLabel");
            item.newObj = Obj(item.gameObject, code + "_New");
            shop.items[i] = item;
        }
        return shop;
    }

    static poserLoadModelPopupController BuildLoadModelPopup(GameObject _root)
    {
        poserLoadModelPopupController popup = Add<poserLoadModelPopupController>(_root, "LoadModelPopup", false);
        GameObject go = popup.gameObject;
        popup.labelPopupName = FixedLabel(go, "PopupName");
        popup.spriteIcon = Add<UISprite>(go, "PopupIcon");
        popup.labelPurchase = Add<UILabel>(go, "PurchaseLabel");
        popup.labelPurchaseDesc = Add<UILabel>(go, "PurchaseDesc");
        popup.labelWatchAds = Add<UILabel>(go, "WatchAds");
        popup.TapGrid = Add<UIGrid>(go, "TapGrid");
        popup.scrollTap = Add<UIScrollView>(go, "TapScroll");

        popup.lists = new GameObject[4];
        // The scroll views are kept apart from lists so the drag area can be handed each one by
        // type.
        UIScrollView[] scrolls = new UIScrollView[4];
        string[] listNames = { "Humans", "Costumes", "Animals", "Vehicles" };
        for (int i = 0; i < 4; i++)
        {
            scrolls[i] = Add<UIScrollView>(go, listNames[i]);
            popup.lists[i] = scrolls[i].gameObject;
        }
        // Figures 0-11 in the first list (10 and 11 for pro users only), costume figures 12-22,
        // the horse and the dragon, and four vehicles.
        popup.myChildren = ModelButtons(popup, popup.lists[0], "Human_", 0, 12, 10);
        // 99 is above every index these three lists reach (the highest is 22), so none of their
        // buttons is pro-only.
        popup.myCostumes = ModelButtons(popup, popup.lists[1], "Costume_", 12, 11, 99);
        popup.myAnimal = ModelButtons(popup, popup.lists[2], "Animal_", 0, 2, 99);
        popup.myVehicles = ModelButtons(popup, popup.lists[3], "Vehicle_", 0, 4, 99);

        popup.scrollColider = Add<ScrollColider>(go, "DragArea");
        // The drag area carries a UIDragScrollView and knows all four scroll views.
        popup.scrollColider.gameObject.AddComponent<UIDragScrollView>();
        popup.scrollColider.scrollHuman = scrolls[0];
        popup.scrollColider.scrollCostume = scrolls[1];
        popup.scrollColider.scrollAnimal = scrolls[2];
        popup.scrollColider.scrollVehicle = scrolls[3];
        return popup;
    }

    /// <summary>
    /// _first shifts both the object name and myIndex while the array stays zero-based: costumes
    /// with _first 12 and _count 11 give Costume_12 to Costume_22 at positions 0 to 10, and a
    /// button is pro-only once its index reaches _firstProOnly (10 for humans, so 10 and 11).
    /// </summary>
    static PoserUIButtonController_ModelSelect[] ModelButtons(poserLoadModelPopupController _parent, GameObject _list, string _prefix, int _first, int _count, int _firstProOnly)
    {
        PoserUIButtonController_ModelSelect[] buttons = new PoserUIButtonController_ModelSelect[_count];
        for (int i = 0; i < _count; i++)
        {
            buttons[i] = Add<PoserUIButtonController_ModelSelect>(_list, _prefix + (_first + i));
            buttons[i].myParent = _parent;
            buttons[i].myIndex = _first + i;
            buttons[i].isProOnly = _first + i >= _firstProOnly;
            // Every button gets its own lock object, created active.
            buttons[i].lockIcon = Obj(buttons[i].gameObject, _prefix + (_first + i) + "_Lock");
        }
        return buttons;
    }

    static poserShoePropPopupManager BuildShoePopup(GameObject _root)
    {
        poserShoePropPopupManager popup = Add<poserShoePropPopupManager>(_root, "ShoePopup", false);
        GameObject go = popup.gameObject;
        popup.GridController = Add<UIGrid>(go, "ShoeGrid");
        popup.scrollMain = Add<UIScrollView>(go, "ShoeScroll");
        popup.labelPurchase = Add<UILabel>(go, "ShoePurchase");
        popup.labelDesc = Add<UILabel>(go, "ShoeDesc");
        popup.labelTitle = Add<UILabel>(go, "ShoeTitle");
        popup.labelClosePopup = Add<UILabel>(go, "ShoeClose");
        popup.labelAccept = Add<UILabel>(go, "ShoeAccept");
        popup.labelWatchAds = Add<UILabel>(go, "ShoeWatchAds");
        return popup;
    }

    /// <summary>
    /// The popups reached by PoserTapElementController's click types, three tabs each.
    /// </summary>
    static void BuildTabPopups(GameObject _root)
    {
        // All nine popups are children of root, active, and named as shown, so their tab objects
        // are named ModelPresetPopup_Tab0 and so on.
        PoserTabPopup[] popups =
        {
            Add<poserModelPresetLoadPopupManager>(_root, "ModelPresetPopup"), Add<poserHeadPropPopupManager>(_root, "HeadPropPopup"),
            Add<PoserMainPropPopupManager>(_root, "MainPropPopup"), Add<PoserAnimationPresetPopup>(_root, "AnimationPresetPopup"),
            Add<PoserHandPoseAndPropPopupManager>(_root, "HandPosePopup"), Add<PoserColorPickPopup>(_root, "ColorPickPopup"),
            Add<PoserFingerEditManager>(_root, "FingerEditPopup"), Add<PoserWingEditManager>(_root, "WingEditPopup"),
            Add<DragonFootEditManager>(_root, "DragonFootPopup")
        };
        foreach (PoserTabPopup popup in popups)
        {
            for (int i = 0; i < 3; i++)
                popup.myTabs.Add(TabElement(popup.gameObject, popup.name + "_Tab" + i));
        }
        // The cast depends on the wing popup staying at position 7 of the array; a different type
        // there throws InvalidCastException.
        PoserWingEditManager wing = (PoserWingEditManager)popups[7];
        for (int i = 0; i < 3; i++)
            wing.myJointTabs.Add(TabElement(wing.gameObject, "WingEditPopup_Joint" + i));
    }

    static PoserSwitchButton BuildSmallParts(GameObject _root)
    {
        // The switch button is returned so Build can call SetInit only after the scene is active.
        PoserSwitchButton switchButton = Add<PoserSwitchButton>(_root, "SwitchButton");
        switchButton.labelButtonName = FixedLabel(switchButton.gameObject, "SwitchLabel").GetComponent<PoserFixedString>();
        switchButton.spriteCurrent = Add<UISprite>(switchButton.gameObject, "SwitchCurrent");
        switchButton.spriteNext = Add<UISprite>(switchButton.gameObject, "SwitchNext");
        switchButton.buttonNameList = new[] { "Img_PoserUI_Icon_CharacterMove01", "Img_PoserUI_Icon_CameraMove01" };
        // The two arrays run in parallel: position i in buttonNameList and in buttonDescIndex
        // describe the same control mode.
        switchButton.buttonDescIndex = new[] { 9, 10 };

        Add<MeshRenderer>(_root, "Eye").gameObject.AddComponent<poserModelEyeController>();

        poserTestHumanoid humanoid = Add<Animator>(_root, "TestHumanoid").gameObject.AddComponent<poserTestHumanoid>();
        // The animator gets an empty avatar before the scene wakes.
        humanoid.GetComponent<Animator>().avatar = new Avatar();
        humanoid.root = Obj(humanoid.gameObject, "HumanoidRoot").transform;

        SCROLL_Show scrollShow = Add<SCROLL_Show>(_root, "ScrollShow");
        scrollShow.nomarlModelT = Obj(scrollShow.gameObject, "ScrollContent").transform;
        scrollShow.log = Add<UILabel>(scrollShow.gameObject, "ScrollLog");

        Add<AsteroidScript>(_root, "Asteroid");
        return switchButton;
    }

    static void RegisterPrefabs()
    {
        // With a null name the tab parts go straight onto the prefab's root object, and its title
        // label is named Tab_Title.
        TabElement(Prefab("PoseTabElement"), null);

        GameObject slot = Prefab("PrefabUI_HandPoseSlot");
        PoserUIHandElementConroller hand = slot.AddComponent<PoserUIHandElementConroller>();
        hand.myIcon = Add<UISprite>(slot, "Icon");
        hand.lockIcon = Obj(slot, "Lock");
        hand.proIcon = Obj(slot, "Pro");
        hand.selectFrame = Obj(slot, "Select");

        GameObject pose = Prefab("StartPoseElement");
        pose.AddComponent<StartPoseElementController>().myPortrait = Add<UISprite>(pose, "Portrait");

        GameObject element = Prefab("SelectorElement");
        element.AddComponent<UISprite>();
        element.AddComponent<UIButton>();
        // The check sprite starts inactive.
        element.AddComponent<poserTabElementController>().toggleOnOffSprite = Add<UISprite>(element, "Check", false);

        GameObject model = Prefab("PoserModel");
        poserModelController figure = model.AddComponent<poserModelController>();
        figure.RootHip = Obj(model, "Hips");
        // FindAllChild walks only below Hips, parent before children, so this figure's joint list
        // is Spine, Head, LeftLeg, RightLeg at indices 0 to 3.
        Joint(Joint(figure.RootHip, "Spine", 0f, 0.5f), "Head", 0f, 0.5f);
        Joint(figure.RootHip, "LeftLeg", -0.2f, -0.5f);
        Joint(figure.RootHip, "RightLeg", 0.2f, -0.5f);
        // The highlights hang under the model root, not under Hips, so they stay out of the joint
        // walk while Awake's GetComponentsInChildren still finds both.
        Highlight(model, "highlight_Spine", 0f);
        Highlight(model, "highlight_LeftLeg", -0.9f);
        figure.myShoes = new GameObject[11];
        for (int i = 0; i < figure.myShoes.Length; i++)
            figure.myShoes[i] = Obj(model, string.Format("Shoe_{0:00}", i), i == 0);

        GameObject horseObj = Prefab("PoserHorse");
        poserHorseController horse = horseObj.AddComponent<poserHorseController>();
        // The animator is present but disabled.
        horseObj.AddComponent<Animator>().enabled = false;
        horseObj.AddComponent<FingersPanRotateScaleScript>();
        horse.RootHip = Obj(horseObj, "horse_BIP");
        GameObject pelvis = Joint(horse.RootHip, "horse_Pelvis", 0f, 1f);
        GameObject spine = Joint(pelvis, "horse_Spine1", 0f, 0.2f);
        // Walked by FindAllChild, horse_BIP gives ten joints in this order: pelvis, spine1, neck,
        // jaw, HORSEMAN_BONE, rider seat, left and right stirrup, left and right leg.
        Joint(Joint(spine, "horse_Neck", 0f, 0.4f), "horse_Jaw", 0f, 0.2f);
        Joint(Joint(spine, "HORSEMAN_BONE", 0f, 0.5f), "horse_rider_seat", 0f, 0.1f);
        Joint(spine, "horse_stirrup_left", -0.3f, -0.4f);
        Joint(spine, "horse_stirrup_right", 0.3f, -0.4f);
        Joint(pelvis, "horse_leg_left", -0.2f, -0.5f);
        Joint(pelvis, "horse_leg_right", 0.2f, -0.5f);
        foreach (string part in new[] { "Pelvis", "Spine1", "Jaw", "StirrUp_left", "StirrUp_right", "leg_left", "leg_right" })
            Highlight(horse.RootHip, "highlight_" + part, part.StartsWith("leg") ? -0.9f : 0.5f);
        horse.groupEquipBody = new[] { Add<MeshRenderer>(horseObj, "horse_armor_body").gameObject };
        horse.groupEquipHead = new[] { Add<MeshRenderer>(horseObj, "horse_armor_head").gameObject };
        horse.groupEquipETC = new[] { Add<MeshRenderer>(horseObj, "horse_saddle").gameObject };
        horse.bodyRenderer = Add<SkinnedMeshRenderer>(horseObj, "horse_body");
        // The box body renderer starts inactive.
        horse.bodyRendererBox = Add<SkinnedMeshRenderer>(horseObj, "horse_body_box", false);
        horse.myBodyTexture = new[] { Texture("horse_body_0"), Texture("horse_body_1") };
        // Each texture array holds two textures, each made in code and given only a name.
        horse.myBodyTextureWire = new[] { Texture("horse_wire_0"), Texture("horse_wire_1") };

        GameObject dragonObj = Prefab("PoserDragon");
        PoserDragonController dragon = dragonObj.AddComponent<PoserDragonController>();
        dragon.RootHip = Obj(dragonObj, "dragon_BIP");
        // The dragon's walk from dragon_BIP gives dragon_Pelvis, then dragon_wing_left.
        Joint(Joint(dragon.RootHip, "dragon_Pelvis", 0f, 1f), "dragon_wing_left", -0.5f, 0.5f);

        Prefab("PoserVehicle").AddComponent<PoserVehicleController>();
    }

    static PoserTapElementController TabElement(GameObject _parent, string _name)
    {
        // A null name means the tab is built on _parent itself instead of a new child.
        GameObject go = _name == null ? _parent : Obj(_parent, _name);
        PoserTapElementController tab = go.AddComponent<PoserTapElementController>();
        tab.background = go.AddComponent<UISprite>();
        tab.thisButton = go.AddComponent<UIButton>();
        tab.labelTitle = Add<UILabel>(go, (_name ?? "Tab") + "_Title");
        return tab;
    }

    static GameObject Prefab(string _path)
    {
        GameObject go = new GameObject(_path);
        // The prefab object is named after its path and registered under that same string.
        Host.RegisterPrefab(_path, go);
        return go;
    }

    static GameObject Joint(GameObject _parent, string _name, float _x, float _y)
    {
        GameObject go = Obj(_parent, _name);
        // Joints are placed only in the x-y plane; z stays 0.
        go.transform.localPosition = new Vector3(_x, _y, 0f);
        return go;
    }

    /// <summary>
    /// A clickable part: a skinned renderer with a small box mesh and its collider, placed at _y.
    /// </summary>
    static void Highlight(GameObject _parent, string _name, float _y)
    {
        // Joint places it at (0, _y, 0) under _parent.
        GameObject go = Joint(_parent, _name, 0f, _y);
        Mesh box = new Mesh();
        // Setting the vertices lets Unity recompute the bounds, so the mesh spans 0.2 on each axis
        // from -0.1 to 0.1; it has no triangles.
        box.vertices = new[] { new Vector3(-0.1f, -0.1f, -0.1f), new Vector3(0.1f, 0.1f, 0.1f) };
        go.AddComponent<SkinnedMeshRenderer>().sharedMesh = box;
        go.AddComponent<MeshCollider>();
        // The controller is what poserModelController.Awake collects through
        // GetComponentsInChildren.
        go.AddComponent<PoserHighlightController>();
    }

    static Texture Texture(string _name)
    {
        // A bare texture carrying only a name.
        return new Texture { name = _name };
    }

    static UIWidget Anchored(GameObject _parent, string _name, UIWidget _target)
    {
        UIWidget widget = Add<UIWidget>(_parent, _name);
        foreach (UIRect.AnchorPoint anchor in new[] { widget.leftAnchor, widget.rightAnchor, widget.bottomAnchor, widget.topAnchor })
        {
            anchor.target = _target.transform;
            // relative 0.5 ties each of the four edges to the middle of _target, so the widget
            // follows the target's centre.
            anchor.relative = 0.5f;
        }
        return widget;
    }

    static UILabel FixedLabel(GameObject _parent, string _name)
    {
        UILabel label = Add<UILabel>(_parent, _name);
        // The label gets a PoserFixedString on its own object.
        label.gameObject.AddComponent<PoserFixedString>();
        return label;
    }

    static GameObject Obj(GameObject _parent, string _name, bool _active = true)
    {
        GameObject go = new GameObject(_name);
        // worldPositionStays false keeps the new object's local position at zero under its parent,
        // so later localPosition values are relative to that parent.
        go.transform.SetParent(_parent.transform, false);
        // Only the object's own flag is set; under an inactive root it stays inactive in the
        // hierarchy until the root is activated.
        go.SetActive(_active);
        return go;
    }

    static T Add<T>(GameObject _parent, string _name, bool _active = true) where T : Component
    {
        // The object is already inactive when _active is false, so Unity holds back the new
        // component's Awake until it is activated.
        return Obj(_parent, _name, _active).AddComponent<T>();
    }
}
