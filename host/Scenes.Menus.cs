// The menu scenes: MainScene (the NGUI "UI Root" with its camera and the title, level, garage,
// prestige and gold-shop panels, the unlock layer, and the garage's 3D view) and LoadingScene.
// Prefabs are inactive templates under "Templates"; a button is a UIButton whose tweenTarget is its
// "Background" sprite.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Prefix of every panel path, so each panel is a child of the object that carries the
    /// UICamera.
    /// </summary>
    const string Panels = "UI Root/Camera/";

    /// <summary>
    /// The execution orders are set before either scene is declared. Engine consults them whenever
    /// it sorts scripts for Awake, Start and the per-frame messages.
    /// </summary>
    static partial void AddMenuScenes()
    {
        // NGUI_Task.Start must see the first login before NGUI_CoverPanel.Start clears it, and
        // NGUI_Prestige.Start reads the cover's width.
        Engine.SetExecutionOrder(typeof(NGUI_Task), -2);
        // Both orders are below the default of 0, so Task runs ahead of every other script and the
        // cover runs right after it.
        Engine.SetExecutionOrder(typeof(NGUI_CoverPanel), -1);
        Scene("MainScene", () =>
        {
            Add("UI Root", typeof(UIRoot));
            Add("UI Root/Camera", typeof(UICamera));
            // Built before Cover and Garage, which point fields at Garage3D/Middle, Small, Big and
            // Camera.
            Garage3D();
            Cover();
            Task();
            Garage();
            Prestige();
            GoldShopPanel();
            Add(Panels + "UnlockLevelLayer", typeof(UnlockLevelLayer));
        });
        Scene("LoadingScene", () =>
        {
            Add("UI Root", typeof(UIRoot));
            Add("UI Root/Camera", typeof(UICamera));
            // Panel builds Loading/Mgr with its Background and Border, and the light and spinner
            // below are further children of that Mgr.
            Panel<Loading>("Loading");
            // The light object carries its own UIPanel, and its m_light field is the Sweep child's
            // object, which carries the TweenPosition.
            Get<LoadingLight>(Add(Panels + "Loading/Mgr/Light", typeof(LoadingLight), typeof(UIPanel))).m_light = Add(Panels + "Loading/Mgr/Light/Sweep", typeof(TweenPosition));
            // The spinner's rotateSpeed is set to 5 after the component is added.
            Add(Panels + "Loading/Mgr/Spinner", typeof(LoadingSp)).GetComponent<LoadingSp>().rotateSpeed = 5;
            Add("LoadingScene", typeof(LoadingScene));
        });
    }

    /// <summary>A full-screen panel: the component on "UI Root/Camera/name", its m_mgr, background and border.</summary>
    static T Panel<T>(string name) where T : UI_PanelSingleton<T>
    {
        // The constraint to UI_PanelSingleton<T> is what gives the panel its m_mgr, m_background
        // and m_border fields. The parts the later builders add also sit under name/Mgr.
        T panel = Add(Panels + name, typeof(T)).GetComponent<T>();
        panel.m_mgr = Add(Panels + name + "/Mgr");
        panel.m_background = Add(Panels + name + "/Mgr/Background", typeof(UISprite));
        panel.m_border = Add(Panels + name + "/Mgr/Border", typeof(UISprite));
        return panel;
    }

    /// <summary>
    /// Lets a component be taken straight off the GameObject that an Add call returns, as with the
    /// loading light and the page markers.
    /// </summary>
    static T Get<T>(GameObject go) where T : Component { return go.GetComponent<T>(); }

    static GameObject Btn(string path)
    {
        // A button is three components on one object: the UIButton, a TweenPosition, and a
        // UIPlayTween that plays the tweens on that object.
        GameObject go = Add(path, typeof(UIButton), typeof(TweenPosition), typeof(UIPlayTween));
        // The button's tint goes to the Background sprite child, because the button object itself
        // carries no widget to colour.
        go.GetComponent<UIButton>().tweenTarget = Add(path + "/Background", typeof(UISprite));
        return go;
    }

    static GameObject Sprite(string path) { return Add(path, typeof(UISprite)); }
    static GameObject Label(string path) { return Add(path, typeof(UILabel)); }

    /// <summary>An inactive prefab template with its component.</summary>
    static T Template<T>(string path) where T : Component
    {
        // Deactivates the folder above the template, so for T + "Mode" that is the Templates
        // folder. The template's scripts are then inactive in the hierarchy and get no Awake or
        // Start. A path with no '/' makes LastIndexOf return -1, and Substring then throws.
        Add(path.Substring(0, path.LastIndexOf('/'))).SetActive(false);
        return Add(path, typeof(T)).GetComponent<T>();
    }

    /// <summary>The garage's 3D view: the three machines (hidden until the garage shows one) and its camera.</summary>
    static void Garage3D()
    {
        Add("Garage3D", typeof(EasyTouchMyInput));
        string[] names = { "Middle", "Small", "Big" };
        for (int i = 0; i < 3; i++)
        {
            GameObject model = Add("Garage3D/" + names[i]);
            // Each machine sits 20 units further along x, with Middle at 0, Small at 20 and Big at
            // 40, so the three stand apart.
            model.transform.position = new Vector3(20 * i, 0, 0);
            model.SetActive(false);
        }
        Add("Garage3D/Camera", typeof(Camera)).SetActive(false);
    }

    static void Cover()
    {
        const string M = Panels + "Cover/Mgr/";
        var cover = Panel<NGUI_CoverPanel>("Cover");
        cover.m_logo = Add(M + "Logo", typeof(UISprite), typeof(TweenPosition), typeof(UIPlayTween));
        cover.m_sound = Btn(M + "Sound");
        cover.m_music = Btn(M + "Music");
        cover.m_moreGame = Btn(M + "MoreGame");
        cover.m_startBtn = Btn(M + "Start");
        cover.m_startBackground = Add(M + "StartBackground", typeof(UISprite), typeof(TweenPosition), typeof(UIPlayTween));
        cover.m_garageBtn = Btn(M + "Garage");
        // Rate, Share, Quit and YSCL get their own scripts on the button objects and have no field
        // on the cover.
        Btn(M + "Rate").AddComponent<NGUI_CoverRate>();
        Btn(M + "Share").AddComponent<NGUI_CoverSocial>();
        Btn(M + "Quit").AddComponent<NGUI_CoverQuit>();
        Btn(M + "YSCL").AddComponent<NGUI_YSCL>();
        cover.m_shareCodeDes = Label(M + "Share/CodeDes");
        cover.m_couponHint = Label(M + "Coupon/Hint");
        cover.m_couponInput = Add(M + "Coupon/Input", typeof(UIInput));
        // These are the three models that Garage3D() set up earlier in the MainScene builder.
        cover.m_excavatorMiddle0 = Add("Garage3D/Middle");
        cover.m_excavatorSmall0 = Add("Garage3D/Small");
        cover.m_excavatorBig = Add("Garage3D/Big");
    }

    static void Task()
    {
        const string M = Panels + "Task/Mgr/", T = Panels + "Task/Templates/";
        var task = Panel<NGUI_Task>("Task");
        // The panel's background sprite gets a UIPlayTween so the tweens on that object can be
        // played together.
        task.m_background.AddComponent<UIPlayTween>();
        task.m_title = Sprite(M + "Title");
        task.m_backBtn = Btn(M + "Back");
        task.m_prestigeBtn = Btn(M + "Prestige");
        task.m_dibuGold = Add(M + "Gold");
        task.m_dibuGoldNum = Label(M + "Gold/Num");
        task.m_dibuGoldBuy = Btn(M + "GoldBuy");
        task.m_driverLevelMgr = Add(M + "Driver", typeof(TweenPosition), typeof(UIPlayTween));
        task.m_driverLevelBackground = Sprite(M + "Driver/Background");
        task.m_driverLevelLevel = Sprite(M + "Driver/Level");
        task.m_driverLevelTitle = Sprite(M + "Driver/Title");
        task.m_driverLevelHuman = Sprite(M + "Driver/Human");

        // Modes and Ways each pair a TweenAlpha with a UIPlayTween on the same object, so playing
        // the board fades it.
        task.m_modeBoardMgr = Add(M + "Modes", typeof(UISprite), typeof(UIPlayTween), typeof(TweenAlpha));
        task.m_modeUIGrid = Add(M + "Modes/Grid", typeof(UIGrid));
        // The Mode template's buttons, star counter and name are wired into its Mode script. The
        // template object itself then becomes the panel's m_modePrefab.
        var mode = Template<Mode>(T + "Mode");
        mode.m_excavatorBtn = Btn(T + "Mode/Excavator");
        mode.m_trialBtn = Btn(T + "Mode/Trial");
        mode.m_starBg = Add(T + "Mode/StarBg");
        mode.m_starNum = Label(T + "Mode/StarBg/Num");
        mode.m_name = Sprite(T + "Mode/Name");
        task.m_modePrefab = mode.gameObject;

        task.m_wayBoardMgr = Add(M + "Ways", typeof(UISprite), typeof(UIPlayTween), typeof(TweenAlpha));
        task.m_wayScrollWay = Add(M + "Ways/Scroll", typeof(UIScrollView));
        task.m_wayUIGrid = Add(M + "Ways/Scroll/Grid", typeof(UIGrid));
        var way = Template<Way>(T + "Way");
        way.m_wayBtn = Btn(T + "Way/Button");
        task.m_wayPrefab = way.gameObject;

        // The level board: two pages of eight, one grid cell (1000 wide) each.
        task.m_middleTaskBoarMgr = Add(M + "Levels", typeof(UIPlayTween), typeof(TweenAlpha));
        task.m_middleScrollTask = Add(M + "Levels/Scroll", typeof(UIScrollView));
        task.m_middleUITaskGrid = Add(M + "Levels/Scroll/Grid", typeof(UIGrid), typeof(UICenterOnChild));
        // UIGrid places its children cellWidth apart, so the two page cells sit 1000 apart, and
        // UICenterOnChild settles the scroll on one of them.
        task.m_middleUITaskGrid.GetComponent<UIGrid>().cellWidth = 1000;
        task.m_middleUITaskGrid.GetComponent<UIGrid>().cellHeight = 400;
        task.m_PageNumMgr = Add(M + "Levels/Pages", typeof(PageNumMgr)).GetComponent<PageNumMgr>();
        // The marker array holds indices 0 and 1, one marker for each page of the level board.
        task.m_PageNumMgr.m_PageItems = new[] { Get<UISprite>(Sprite(M + "Levels/Pages/0")), Get<UISprite>(Sprite(M + "Levels/Pages/1")) };
        var level = Template<TaskButton>(T + "Level");
        level.m_btn = Btn(T + "Level/Button");
        level.m_num = Label(T + "Level/Num");
        level.m_levelNum = Label(T + "Level/LevelNum");
        level.m_rank = Label(T + "Level/Rank");
        level.m_starMgr = Add(T + "Level/Stars");
        // Five star sprites, numbered 0 to 4, each with its own field on the level template.
        level.m_star0 = Sprite(T + "Level/Stars/0");
        level.m_star1 = Sprite(T + "Level/Stars/1");
        level.m_star2 = Sprite(T + "Level/Stars/2");
        level.m_star3 = Sprite(T + "Level/Stars/3");
        level.m_star4 = Sprite(T + "Level/Stars/4");
        task.m_middleTaskPrefab = level.gameObject;

        task.m_miniBuyPromptMgr = Add(M + "MiniBuy");
        // Both purchase prompts start inactive, and their buttons are built under them while they
        // are hidden.
        task.m_miniBuyPromptMgr.SetActive(false);
        task.m_miniBuyPromptOK = Btn(M + "MiniBuy/OK");
        task.m_miniBuyPromptCancel = Btn(M + "MiniBuy/Cancel");
        task.m_miniBuyPromptClose = Btn(M + "MiniBuy/Close");
        task.m_buyPromptMgr = Add(M + "BuyPrompt");
        task.m_buyPromptMgr.SetActive(false);
        task.m_buyPromptBg = Sprite(M + "BuyPrompt/Bg");
        task.m_buyPromptBuy = Btn(M + "BuyPrompt/Buy");
        task.m_buypromptCancel = Btn(M + "BuyPrompt/Cancel");
    }

    static void Garage()
    {
        // B nests under M, so the back button, scroll and description live inside the garage
        // background while the gold display sits beside it.
        const string M = Panels + "Garage/Mgr/", B = M + "Background/";
        var garage = Panel<NGUI_Garage>("Garage");
        garage.m_background.AddComponent<UIPlayTween>();
        garage.m_backBtn = Btn(B + "Back");
        garage.m_scrollView = Add(B + "Scroll", typeof(UIScrollView));
        garage.m_uiGrid = Add(B + "Scroll/Grid", typeof(UIGrid));
        garage.m_desc = Sprite(B + "Desc");
        garage.m_dibuGold = Add(M + "Gold");
        garage.m_dibuGoldBackground = Sprite(M + "Gold/Background");
        garage.m_dibuGoldNum = Add(M + "Gold/Num", typeof(UILabel), typeof(NumberChange));
        garage.m_dibuGoldBuy = Btn(M + "GoldBuy");
        // The garage's camera field is the Garage3D camera built earlier, not a UI camera.
        garage.m_3dCamera = Add("Garage3D/Camera");
        var card = Template<Excavator>(Panels + "Garage/Templates/Excavator");
        card.m_background = Sprite(Panels + "Garage/Templates/Excavator/Background");
        garage.m_prefabExcavator = card.gameObject;
    }

    static void Prestige()
    {
        // Unlike the other builders, T here is the template's own path, so its children are added
        // as T + "/Background" and so on.
        const string M = Panels + "Prestige/Mgr/", T = Panels + "Prestige/Templates/Item";
        var prestige = Panel<NGUI_Prestige>("Prestige");
        // The prestige board carries scale and rotation tweens that its UIPlayTween plays
        // together.
        prestige.m_prestigeBoardMgr = Add(M + "Board", typeof(TweenScale), typeof(TweenRotation), typeof(UIPlayTween));
        prestige.m_title = Sprite(M + "Board/Title");
        prestige.m_scoreIcon = Sprite(M + "Board/ScoreIcon");
        prestige.m_scoreLabel = Label(M + "Board/Score");
        prestige.m_backBtn = Btn(M + "Back");
        prestige.m_scrollPrestige = Add(M + "Board/Scroll", typeof(UIScrollView));
        prestige.m_uiGrid = Add(M + "Board/Scroll/Grid", typeof(UIGrid));
        var item = Template<PrestigeItem>(T);
        item.m_background = Sprite(T + "/Background");
        item.m_icon = Sprite(T + "/Icon");
        item.m_score = Label(T + "/Score");
        item.m_label = Label(T + "/Label");
        prestige.m_prefabPrestigeItem = item.gameObject;
    }

    static void GoldShopPanel()
    {
        const string M = Panels + "GoldShop/Mgr/";
        var shop = Panel<GoldShop>("GoldShop");
        shop.m_backBtn = Btn(M + "Back");
        shop.m_title = Sprite(M + "Title");
        shop.m_goldNum = Label(M + "Gold");
        shop.m_Shadow = Add(M + "Shadow");
        // One pack is built per entry of GoldPrice.m_GoldPrice, and m_iIndex ties pack i to entry
        // i. With five prices, Pack0 to Pack4 are built, and only Pack3 and Pack4 get a Sale
        // sprite.
        for (int i = 0; i < GoldPrice.m_GoldPrice.Length; i++)
        {
            string pack = M + "Pack" + i;
            Add(pack, typeof(AGoldShopButton), typeof(UIButton)).GetComponent<AGoldShopButton>().m_iIndex = i;
            Sprite(pack + "/Title");
            Sprite(pack + "/Mark/Money");
            Sprite(pack + "/Mark");
            if (i >= 3) Sprite(pack + "/Sale");
        }
    }
}
