/*
 * Register hands the engine one builder per scene index, and each builder only creates GameObjects
 * and components and assigns their fields, leaving Awake and Start to the engine. Every object is
 * made through the helpers at the bottom: Obj for plain objects, Ui for RectTransform objects, and
 * Label, Picture, Button, Particle and Box built on top of them. Game first makes an inactive
 * Assets holder for template objects. It then builds audio, camera, player, track, UI panels and
 * the skin selector, and hands the finished references to GameManager last. A listener whose
 * target is a component on the button's own object is attached with Listen only after that
 * component has been added.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// What the game's two scenes hold, built as the engine builds a scene when it loads it: objects
/// first, fields wired, and only then awakened. Each Button is named after the method its click
/// calls and each Text after the field that refers to it. Art is a blank placeholder.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Scene index 0, which the first frame after Launch loads, gets the splash; index 1 gets the
    /// game.
    /// </summary>
    public static void Register()
    {
        EngineHost.Register(0, Splash);
        EngineHost.Register(1, Game);
    }

    // ------------------------------------------------------------------ scene 0: splash and services

    static void Splash()
    {
        // The null is cast because both Ui overloads take a reference type as parent, and a bare
        // null would be ambiguous; a null parent leaves the canvas at the root.
        var canvas = Ui("SplashCanvas", (Transform)null);
        var ring = Picture("RingPage", canvas);
        // At the start only the logo page shows: the ring page is inactive, and the white page
        // below is both inactive and fully transparent.
        ring.gameObject.SetActive(false);
        var logo = Picture("LogoPage", canvas);
        // The fade-out component is present from the start but disabled, so it stays idle until
        // something enables it.
        logo.gameObject.AddComponent<SplashTelbetor_FadeOut>().enabled = false;
        var white = Picture("WhiteFadePage", canvas);
        white.color = new Color(1, 1, 1, 0);
        white.gameObject.AddComponent<SplashFade>();
        white.gameObject.SetActive(false);

        // LoaderObject holds the three pages directly, including the two that start inactive.
        var loader = Obj("Loader").AddComponent<LoaderObject>();
        loader.RingPage = ring.gameObject;
        loader.LogoPage = logo.gameObject;
        loader.WhiteFadePage = white.gameObject;

        // This object is tagged with its own name, as AudioButton, SoundPlayer and GameManager are
        // in scene 1.
        Obj("Telbetor_Init", null, "Telbetor_Init").AddComponent<Telbetor_Init>();
        Obj("Heyzap").AddComponent<Heyzap_Init_Listener>();
        var analytics = Obj("GameAnalytics");
        // GAInit, DontDestroyOnLoad and ScoreKeeper share the one GameAnalytics object.
        analytics.AddComponent<GAInit>();
        analytics.AddComponent<DontDestroyOnLoad>();
        analytics.AddComponent<ScoreKeeper>();
        var playGames = Obj("GooglePlayGames");
        // The login status label is a child of the GooglePlayGames object, not of the splash
        // canvas.
        playGames.AddComponent<GooglePlayGamesInit>().loginStatusText = Label("loginStatusText", playGames.transform);
    }

    // ------------------------------------------------------------------ scene 1: the game

    static void Game()
    {
        // Prefabs live under an inactive holder: they never wake, and their copies do.
        var assets = Obj("Assets").transform;
        // Everything later parented to Assets is inactive in the hierarchy even though its own
        // active flag is set: the player's three particles, the two explode particles, the
        // difficulty switch, the pause countdown, the mystery box and the four track pieces.
        assets.gameObject.SetActive(false);

        // The click sound object and its AudioSource are tagged AudioButton; the SoundPlayer
        // object gets a bare AudioSource before SoundPlayer is added.
        var click = Obj("AudioButton", null, "AudioButton").AddComponent<AudioSource>();
        click.clip = new AudioClip("click");
        var soundObject = Obj("SoundPlayer", null, "SoundPlayer");
        soundObject.AddComponent<AudioSource>();
        var sounds = soundObject.AddComponent<SoundPlayer>();
        // SoundPlayer gets three combo clips, two bump clips and one fail clip.
        sounds.comboSounds = new[] { new AudioClip("combo1"), new AudioClip("combo2"), new AudioClip("combo3") };
        sounds.bumpSounds = new[] { new AudioClip("bump1"), new AudioClip("bump2") };
        sounds.failSound = new AudioClip("fail");

        var gmObject = Obj("GameManager", null, "GameManager");
        var gm = gmObject.AddComponent<GameManager>();
        // The leaderboard id is read from HighHoopsGameServices when the scene is built.
        gm.leaderboardID = HighHoopsGameServices.leaderboard_level;

        // Camera rig
        var rig = Obj("CamRig");
        var camMover = rig.AddComponent<CamMover>();
        // CamMover starts disabled, and its targets are assigned further down, once the player
        // exists.
        camMover.enabled = false;
        var vertical = Obj("CamVertical", rig.transform);
        // The camera sits at local (0, 7, -9) under CamVertical, 7 up and 9 back from the rig's
        // origin, because Obj sets the local position after parenting.
        var cam = Obj("Main Camera", vertical.transform, "MainCamera", new Vector3(0, 7, -9)).AddComponent<Camera>();

        // Player: the trigger sits on the ball's height so the ground ray starts inside it.
        var player = Obj("Player", null, "Player");
        var body = player.AddComponent<SphereCollider>();
        body.isTrigger = true;
        body.center = new Vector3(0, 1, 0);
        var ball = Obj("Ball", player.transform);
        ball.AddComponent<Animator>();
        var fireObject = Obj("FireParticle", ball.transform);
        fireObject.AddComponent<ParticleSystem>();
        var fire = fireObject.AddComponent<FireParticle>();
        fire.trail = fireObject.AddComponent<TrailRenderer>();
        var shortTrail = Obj("Trail", ball.transform);
        shortTrail.AddComponent<TrailRenderer>();
        shortTrail.AddComponent<Trail_Shortener>();
        var hopper = player.AddComponent<Player>();
        // The Player component starts disabled; its references are filled in before the scene is
        // awakened.
        hopper.enabled = false;
        hopper.ball = ball;
        // The limits of ±3 lie 1.5 beyond each edge of the ground strip, which is 3 wide and
        // centred on x 0.
        hopper.borderLeft = -3;
        hopper.borderRight = 3;
        // The dummy is a root object parked 100 above the track.
        hopper.playerDummy = Obj("PlayerDummy", null, null, new Vector3(0, 100, 0));
        // These three particle templates sit under the inactive Assets holder.
        hopper.particleSquash = Particle("ParticleSquash", assets);
        hopper.particleDiamondCollect = Particle("ParticleDiamondCollect", assets);
        hopper.particleFakeTrail = Particle("ParticleFakeTrail", assets);
        Obj("PlayerShadow").AddComponent<PlayerShadow>().player = player;
        var finderObject = Obj("RespawnPosFinder");
        var finder = finderObject.AddComponent<RespawnPosFinder>();
        finder.sphere = new RespawnSphere[3];
        for (int i = 0; i < 3; i++)
        {
            // The three spheres sit at local x -1, 0 and 1 (i - 1), each with its own trigger
            // collider.
            var sphere = Obj("RespawnSphere" + (i + 1), finderObject.transform, null, new Vector3(i - 1, 0, 0));
            sphere.AddComponent<SphereCollider>().isTrigger = true;
            finder.sphere[i] = sphere.AddComponent<RespawnSphere>();
        }
        // The finder, and with it the spheres, is made inactive only after the spheres are built.
        // Player gets the finder object now, and GameManager gets its component at the end.
        finderObject.SetActive(false);
        hopper.respawnPosFinder = finderObject;
        camMover.playerBall = ball;
        camMover.camVerticalMover = vertical;
        camMover.cam = cam;
        camMover.lookAtTarget = ball.transform;

        // Track
        var map = Obj("MapBuilder").AddComponent<MapBuilder>();
        map.gameManager = gmObject;
        map.groundMaterial = new Material { name = "Ground" };
        map.groundTextures = new[] { new Texture { name = "GroundTexture1" }, new Texture { name = "GroundTexture2" } };
        map.groundColors = new[] { new Color(0.2f, 0.2f, 0.3f), new Color(0.3f, 0.2f, 0.2f), new Color(0.2f, 0.3f, 0.2f), new Color(0.3f, 0.3f, 0.2f) };
        map.playerColors = new[] { new Color(1f, 0.5f, 0f), new Color(0f, 0.8f, 1f), new Color(1f, 0.2f, 0.6f), new Color(0.6f, 1f, 0.2f) };
        map.cubeColors = new[] { new Color(1f, 1f, 0f), new Color(1f, 0f, 0.3f), new Color(0f, 1f, 0.5f), new Color(0.5f, 0f, 1f) };
        var diamondMaterial = new Material { name = "Diamond" };
        // Easy pieces carry no enemy cube and normal ones do; both share the same ground and
        // diamond materials.
        map.piecesEasy = new[] { Piece("PieceEasy1", assets, map.groundMaterial, diamondMaterial, false), Piece("PieceEasy2", assets, map.groundMaterial, diamondMaterial, false) };
        map.piecesNormal = new[] { Piece("PieceNormal1", assets, map.groundMaterial, diamondMaterial, true), Piece("PieceNormal2", assets, map.groundMaterial, diamondMaterial, true) };
        // There are no hard pieces: this is an empty array, not null.
        map.piecesHard = new GameObject[0];
        var zoneSwitch = Obj("DifficultySwitch", assets);
        zoneSwitch.AddComponent<DifficultySwitch>();
        // The switch is a 20 x 20 trigger one unit deep, standing across the track at its own
        // origin.
        Box(zoneSwitch, Vector3.zero, new Vector3(20, 20, 1), true);
        map.difficultySwitch = zoneSwitch;
        // EndMap is a root object parked at z -1000, behind the start. Relative to it, its trigger
        // spans z 0 to 3 and its ground z 0 to 60.
        var end = Obj("EndMap", null, null, new Vector3(0, 0, -1000));
        end.AddComponent<EndMap>().gameManager = gm;
        Box(end, new Vector3(0, 0, 1.5f), new Vector3(20, 20, 3), true);
        Ground(end.transform, 0, 60, map.groundMaterial);
        map.endMapPiece = end;
        map.vortexPart = Obj("VortexParticle").AddComponent<ParticleSystem>();

        // The destroyer stands 70 behind the origin as a 100 x 100 trigger wall, and it is told
        // which object is the player.
        var destroyer = Obj("MapDestroyer", null, null, new Vector3(0, 0, -70));
        destroyer.AddComponent<MapDestroyer>().player = player;
        Box(destroyer, Vector3.zero, new Vector3(100, 100, 1), true);
        var start = Obj("StartPiece", null, "MapElement");
        // The start piece covers z -20 to 11 (centre -4.5, length 31), and its ground strip runs
        // over the same span.
        Box(start, new Vector3(0, 0, -4.5f), new Vector3(20, 20, 31), true);
        Ground(start.transform, -20, 31, map.groundMaterial);

        // Each of the five particle objects is tagged with its own name and parked 100 below the
        // track.
        foreach (var tag in new[] { "RingParticle1", "RingParticle2", "RingParticle3", "RingParticle4", "ParticleShine" })
            Obj(tag, null, tag, new Vector3(0, -100, 0)).AddComponent<ParticleSystem>();
        var comboObject = Obj("ComboFeedback", null, "ComboFeedback");
        comboObject.AddComponent<Animator>();
        var combo = comboObject.AddComponent<ComboFeedback>();
        // The combo text and its shadow are separate TextMesh children of the ComboFeedback
        // object.
        combo.comboText = Obj("comboText", comboObject.transform).AddComponent<TextMesh>();
        combo.shadowText = Obj("shadowText", comboObject.transform).AddComponent<TextMesh>();

        var countdownObject = Obj("CountdownFeedback");
        // State Countdown_321 shows 3, 2, 1, then calls RevivePlayer at 0.9 s and DeActivateMe at
        // 0.98 s.
        Countdown(countdownObject.AddComponent<Animator>(), "Countdown_321", "RevivePlayer", "DeActivateMe");
        var countdown = countdownObject.AddComponent<CountdownFeedback>();
        countdown.cdText = Obj("cdText", countdownObject.transform).AddComponent<TextMesh>();
        countdown.player = player;
        // The revive countdown object stays inactive until something turns it on.
        countdownObject.SetActive(false);

        var pauseCountdownObject = Obj("PauseCountdown", assets);
        var pauseClock = pauseCountdownObject.AddComponent<Animator>();
        // In unscaled time the pause countdown's clock ignores Time.timeScale, so it keeps running
        // while the game's time scale is zero.
        pauseClock.updateMode = AnimatorUpdateMode.UnscaledTime;
        // PauseCD ends with ResumeAfterPause at 0.9 s and SelfDestroy at 0.98 s.
        Countdown(pauseClock, "PauseCD", "ResumeAfterPause", "SelfDestroy");
        var pauseCountdown = pauseCountdownObject.AddComponent<PauseCountdown>();
        pauseCountdown.cdText = Obj("cdText", pauseCountdownObject.transform).AddComponent<TextMesh>();
        // This object is the inactive template under Assets, and PauseButton below holds it as
        // pauseCountdown.
        pauseCountdown.player = player;

        // Main canvas: home
        var canvas = Ui("MainCanvas", (Transform)null);
        gm.home_Top = Ui("home_Top", canvas);
        gm.homeCurrentLevelUI = Label("homeCurrentLevelUI", gm.home_Top.transform);
        var debugPanel = Ui("debugPanel", canvas);
        // The button is created with no actions because its listener targets CheatMenuButton, a
        // component that must first be added to the same object; Listen then wires it.
        // ClickOpenSkinSelector, ClickPauseButton and clickToggleCheatBtn follow the same order.
        var cheatOpener = Button("ClickOpenCheatMenu", gm.home_Top.transform);
        var cheatMenu = cheatOpener.AddComponent<CheatMenuButton>();
        cheatMenu.cheatMenuParent = debugPanel;
        Listen(cheatOpener, cheatMenu.ClickOpenCheatMenu);
        gm.home_Top_Right_Diamonds = Ui("home_Top_Right_Diamonds", canvas);
        gm.homeDiamondsUI = Label("homeDiamondsUI", gm.home_Top_Right_Diamonds.transform);
        // diamondIcon is an Image under the diamonds panel.
        gm.diamondIcon = Picture("diamondIcon", gm.home_Top_Right_Diamonds);

        var homeMain = gm.home_Bottom_Main = Ui("home_Bottom_Main", canvas);
        var menuMain = homeMain.AddComponent<Menu_Home_Main>();
        // StartButton is a plain image carrying a StartButton component and no Button, so
        // Commands' click cannot find it; screen lists it in parentheses while its image is
        // enabled.
        var startButton = Picture("StartButton", homeMain).gameObject.AddComponent<StartButton>();
        startButton.gameManager = gmObject;
        var settings = gm.home_Bottom_Settings = Ui("home_Bottom_Settings", canvas);
        // The home main panel and the settings panel are swapped by a lambda rather than by a
        // script.
        Button("OpenSettings", homeMain.transform, () => { homeMain.SetActive(false); settings.SetActive(true); });
        var openSkins = Button("ClickOpenSkinSelector", homeMain.transform);
        Button("ClickShowLeaderboard", homeMain.transform, gm.ClickShowLeaderboard);

        var menuSettings = settings.AddComponent<Menu_Home_Settings>();
        menuSettings.gameManager = gmObject;
        var vibration = Button("ChangeVibrationSetting", settings.transform, menuSettings.ChangeVibrationSetting);
        menuSettings.spriteVibOn = Picture("spriteVibOn", vibration);
        var sound = Button("ChangeSoundSetting", settings.transform, menuSettings.ChangeSoundSetting);
        menuSettings.spriteSoundOn = Picture("spriteSoundOn", sound);
        menuSettings.home_Privacy_Btn = Button("ShowGDPRWindow", settings.transform, menuSettings.ShowGDPRWindow);
        Button("RateApp", settings.transform, menuMain.RateApp);
        Button("ClickFacebookButton", settings.transform, gm.ClickFacebookButton);
        Button("ClickInstagramButton", settings.transform, gm.ClickInstagramButton);
        // Two listeners run in the order they were added: Menu_Home_Settings.CloseSettings first,
        // then the swap back to the home main panel.
        Button("CloseSettings", settings.transform, menuSettings.CloseSettings, () => { settings.SetActive(false); homeMain.SetActive(true); });
        settings.AddComponent<HideAtStart>(); // starts shown so that Menu_Home_Settings.Start runs, then hides

        // No-ads purchase: the store button sits near the top edge, so moving it 500 up takes it off screen.
        var iap = Ui("IAP_Canvas", canvas).AddComponent<IAP_Canvas>();
        // The anchor's y of 560 is inside the ±640 half-height that Commands.OnScreen allows; 500
        // more gives 1060, which is outside it.
        var noAds = Button("ClickIAPButton", Ui("NoAdsAnchor", canvas, 0, 560).transform, iap.ClickIAPButton);
        // The store button on the same object asks for product no_ads and reports purchase
        // completion or failure to IAP_Canvas.
        var store = noAds.AddComponent<IAPButton>();
        store.productId = "no_ads";
        store.onPurchaseComplete.AddListener(iap.PurchaseNoAdsCompleted);
        store.onPurchaseFailed.AddListener(iap.PurchaseNoAdsFailed);
        // IAP_Canvas keeps the Button component, while GameManager keeps the whole object.
        iap.noAdsBtn = noAds.GetComponent<Button>();
        gm.noAdsButton = noAds;
        iap.home_Message = Ui("home_Message", canvas);
        iap.homeMessageText = Label("homeMessageText", iap.home_Message.transform);
        // The message panel is hidden at build, but the loading spinner below is left visible.
        iap.home_Message.SetActive(false);
        iap.IconLoadingSpinning = Picture("IconLoadingSpinning", canvas).gameObject;

        // In game
        gm.inGame_Top = Ui("inGame_Top", canvas);
        gm.scoreUI = Label("scoreUI", gm.inGame_Top.transform);
        // goalUI hangs from the canvas, not from inGame_Top, so hiding the in-game top panel
        // leaves it showing.
        gm.goalUI = Label("goalUI", canvas.transform);
        gm.progressSlider = Ui("progressSlider", gm.inGame_Top).AddComponent<Slider>();
        gm.sliderFillBG = Picture("sliderFillBG", gm.inGame_Top);
        // The slider background is mid grey, 0.5 on each channel.
        gm.sliderFillBG.color = new Color(0.5f, 0.5f, 0.5f);
        gm.inGame_TopRight_Pause = Ui("inGame_TopRight_Pause", canvas);
        var pauseObject = Button("ClickPauseButton", gm.inGame_TopRight_Pause.transform);
        // The pause button also gets an Image, so whether it shows depends on that image as well
        // (see Commands.Shows).
        pauseObject.AddComponent<Image>();
        var pause = pauseObject.AddComponent<PauseButton>();
        Listen(pauseObject, pause.ClickPauseButton);
        pause.pausedImage = Picture("pausedImage", canvas).gameObject;
        pause.pausedImage.SetActive(false);
        // pauseCountdown is the inactive template under Assets, not a live object in the scene.
        pause.pauseCountdown = pauseCountdownObject;
        pause.player = player;

        // Game over
        var over = gm.gameOver_Main = Ui("gameOver_Main", canvas);
        gm.endLevelText = Label("endLevelText", over.transform);
        gm.endLevelText_Complete = Label("endLevelText_Complete", over.transform);
        gm.gameOver_Finished_Bottom = Ui("gameOver_Finished_Bottom", over);
        Button("ClickRestartButton", gm.gameOver_Finished_Bottom.transform, gm.ClickRestartButton);
        gm.freeGemsButton = Button("ClickFreeGemsButton", gm.gameOver_Finished_Bottom.transform, gm.ClickFreeGemsButton);
        gm.freeGemsButton.SetActive(false);
        var continueBottom = gm.gameOver_Continue_Bottom = Ui("gameOver_Continue_Bottom", over);
        var offer = continueBottom.AddComponent<ContinueCountdown>();
        // Ui always creates a RectTransform, so this cast holds.
        offer.continueButton = (RectTransform)Button("ClickContinueButton", continueBottom.transform, gm.ClickContinueButton).transform;
        offer.countdownImage = Picture("countdownImage", continueBottom);
        offer.gameManager = gm;
        // When the offer countdown ends, the object to disable is the continue panel itself.
        offer.objectToDisableAtEndOfCD = continueBottom;
        Button("ClickContinueButtonTEST", continueBottom.transform, gm.ClickContinueButtonTEST);
        Button("disableContinueEnableRestart", continueBottom.transform, offer.disableContinueEnableRestart);
        gm.gameOver_Share_Bottom = Ui("gameOver_Share_Bottom", over);
        Button("ShareScreenshotAndRestart", gm.gameOver_Share_Bottom.transform, gm.ShareScreenshotAndRestart);
        Button("ClickSkipShareAndCheckInter", gm.gameOver_Share_Bottom.transform, gm.ClickSkipShareAndCheckInter);
        // The three bottom panels and the game-over panel that holds them all start inactive.
        foreach (var panel in new[] { gm.gameOver_Finished_Bottom, continueBottom, gm.gameOver_Share_Bottom, over }) panel.SetActive(false);
        gm.rewardGemsUI = Ui("rewardGemsUI", canvas);
        // rewardGemsText is created but kept in no field.
        Label("rewardGemsText", gm.rewardGemsUI.transform);
        var whiteFade = Picture("whiteFade", canvas);
        // Like the splash's white page, this is white at alpha 0, with its object inactive.
        whiteFade.color = new Color(1, 1, 1, 0);
        whiteFade.gameObject.AddComponent<WhiteFade>();
        gm.whiteFade = whiteFade.gameObject;
        gm.whiteFade.SetActive(false);

        // Debug panel, opened by 31 clicks on ClickOpenCheatMenu
        var dp = debugPanel.transform;
        gm.debugPanel = debugPanel;
        gm.testNoAdsStatusText = Label("testNoAdsStatusText", dp);
        var noAdsSwitch = Button("Cheat_SwitchNoAdsStatus", dp, gm.Cheat_SwitchNoAdsStatus);
        var toggle = Button("clickToggleCheatBtn", dp);
        var toggler = toggle.AddComponent<CheatMenuButton2>();
        // The no-ads switch starts hidden, and CheatMenuButton2 holds it as the button to
        // activate.
        toggler.buttonToActivate = noAdsSwitch;
        Listen(toggle, toggler.clickToggleCheatBtn);
        noAdsSwitch.SetActive(false);
        Button("CheatNoAdsCompleted", dp, iap.CheatNoAdsCompleted);
        Button("Cheat_Level_Plus", dp, gm.Cheat_Level_Plus);
        Button("Cheat_Level_PlusTen", dp, gm.Cheat_Level_PlusTen);
        Button("Cheat_Level_Minus", dp, gm.Cheat_Level_Minus);
        Button("Cheat_Level_MinusTen", dp, gm.Cheat_Level_MinusTen);
        Button("Cheat_Confirm_Level", dp, gm.Cheat_Confirm_Level);
        Button("EraseSaveFile", dp, gm.EraseSaveFile);
        Button("ShowMediationTestSuite", dp, gm.ShowMediationTestSuite);
        Button("TenjinTestEvent", dp, gm.TenjinTestEvent);
        Button("Telbetor_GDPR_Country_TestButton", dp, gm.Telbetor_GDPR_Country_TestButton);
        Button("Telbetor_IsGDPROptin_TestButton", dp, gm.Telbetor_IsGDPROptin_TestButton);
        Button("Telbetor_Square_Fetch_TestButton", dp, gm.Telbetor_Square_Fetch_TestButton);
        Button("Telbetor_Square_Show_TestButton", dp, gm.Telbetor_Square_Show_TestButton);
        Button("Telbetor_Square_Hide_TestButton", dp, gm.Telbetor_Square_Hide_TestButton);
        // The debug panel was active while its buttons were created and is hidden only now.
        debugPanel.SetActive(false);

        // Skin selector: its own camera and canvas, skins in slots 200 apart on a draggable list.
        var skinCanvas = Ui("SkinSelectCanvas", (Transform)null);
        var selector = Obj("SkinSelector").AddComponent<SkinSelector>();
        selector.gameManager = gm;
        selector.skinSelectCam = Obj("SkinSelectCamera").AddComponent<Camera>();
        selector.mainCanvas = canvas;
        selector.skinSelectCanvas = skinCanvas;
        selector.particleBoxExplode = Particle("ParticleBoxExplode", assets);
        selector.particleBoxExplode2 = Particle("ParticleBoxExplode2", assets);
        var list = Ui("SkinList", skinCanvas);
        // This is the RectTransform that Commands.Swipe moves, and the slots sit under it.
        selector.panel = (RectTransform)list.transform;
        selector.center = (RectTransform)Ui("Center", skinCanvas).transform;
        var mystery = Obj("MysteryBox", assets);
        mystery.AddComponent<MeshRenderer>();
        selector.mysteryBox = mystery;
        // There are three skins, each a root object tagged Player like the player itself.
        selector.skins = new GameObject[3];
        selector.skinSlots = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            selector.skins[i] = Obj("Skin" + (i + 1), null, "Player");
            selector.skins[i].AddComponent<MeshRenderer>();
            // The slots sit at x 0, 200 and 400 in the list (200 * i).
            selector.skinSlots[i] = Ui("SkinSlot" + (i + 1), list, 200 * i, 0);
        }
        selector.scaleFactor = 1.5f;
        selector.okBtn = Button("ClickOkSelectSkin", skinCanvas.transform, selector.ClickOkSelectSkin);
        selector.unlockBtn = Button("BuySkin", skinCanvas.transform, selector.BuySkin);
        // BuySkin's visibility also depends on this Image being enabled.
        selector.unlockBtn.AddComponent<Image>();
        Button("ClickBackButton", skinCanvas.transform, selector.ClickBackButton);
        selector.priceTag = Ui("priceTag", skinCanvas);
        selector.priceText = Label("priceText", selector.priceTag.transform);
        selector.priceDiamondIcon = Picture("priceDiamondIcon", selector.priceTag);
        selector.diamondsOwnedUI = Label("diamondsOwnedUI", skinCanvas.transform);
        selector.diamondsOwnedIcon = Picture("diamondsOwnedIcon", skinCanvas);
        // The selector and GameManager share one Text for the home diamond count.
        selector.diamondsOwnedHomeScreenUI = gm.homeDiamondsUI;
        // openSkins was built before the selector existed, so its listener is added only here.
        Listen(openSkins, selector.ClickOpenSkinSelector);
        selector.redDot = Picture("redDot", openSkins).gameObject;
        // The red dot sits on the open-skins button and starts hidden.
        selector.redDot.SetActive(false);

        // GameManager gets its scene references last, after every object they point at exists.
        gm.player = player;
        gm.playerBall = ball;
        gm.mapBuilder = map;
        gm.skinSelector = selector;
        gm.countdownFeedback = countdownObject;
        gm.respawnPosFinder = finder;
        gm.cam = cam;
        // The diamond is taken from inside the first easy piece template.
        gm.diamond = map.piecesEasy[0].GetComponentInChildren<Diamond>().gameObject;
        gm.fireParticle = fire;
    }

    /// <summary>
    /// A track piece 42 long (7 hops): ground strip, a ring at 4, a diamond at 10 and, on normal
    /// pieces, a cube at 13 where a hopping ball lands, and a pillar beside the track.
    /// </summary>
    static GameObject Piece(string name, Transform assets, Material groundMaterial, Material diamondMaterial, bool normal)
    {
        // Pieces are tagged MapElement, like the start piece, and are built under the inactive
        // Assets holder.
        var piece = Obj(name, assets, "MapElement");
        var element = piece.AddComponent<MapElement>();
        element.enabled = false;
        // The end offset equals the piece length, so the end lies at local z 42.
        element.endOffset = new Vector3(0, 0, 42);
        element.cubeSpawnPoints = new GameObject[0];
        // The piece trigger spans z 0 to 42 (centre 21, length 42) and is 20 wide and 20 high.
        Box(piece, new Vector3(0, 0, 21), new Vector3(20, 20, 42), true);
        Ground(piece.transform, 0, 42, groundMaterial);

        var ring = Obj("Ring", piece.transform, null, new Vector3(0, 1, 4));
        var ringBox = ring.AddComponent<MeshCollider>();
        ringBox.isTrigger = true;
        // The ring's trigger is 3 x 3 and 0.1 thick, centred 1 above the ground and 4 along the
        // piece.
        ringBox.size = new Vector3(3, 3, 0.1f);
        ring.AddComponent<MeshRenderer>();
        // Ring_MoveRotate is present but disabled.
        ring.AddComponent<Ring_MoveRotate>().enabled = false;
        ring.AddComponent<Ring_NotPerfect>();
        var perfect = Obj("Ring_Perfect", ring.transform);
        perfect.AddComponent<Animator>();
        perfect.AddComponent<MeshRenderer>();
        // The perfect zone is 1.2 x 1.2 at the ring's centre, so a ball within 0.6 of that centre
        // on x and y is inside both triggers.
        Box(perfect, Vector3.zero, new Vector3(1.2f, 1.2f, 2f), true);
        perfect.AddComponent<Ring_Perfect>();

        var diamond = Obj("Diamond", piece.transform, "Diamond", new Vector3(0, 1, 10));
        // The diamond is a 0.6 cube trigger, 1 above the ground and 10 along the piece, and its
        // mesh child gets the shared diamond material.
        Box(diamond, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f), true);
        var mesh = Obj("DiamondMesh", diamond.transform);
        mesh.AddComponent<MeshRenderer>().sharedMaterial = diamondMaterial;
        var gem = diamond.AddComponent<Diamond>();
        gem.diamondMesh = mesh;
        // The Diamond component starts disabled.
        gem.enabled = false;

        if (normal)
        {
            var cube = Obj("EnemyCube", piece.transform, "Cube", new Vector3(0, 0.25f, 13));
            // The cube's box is solid, not a trigger: centred 0.25 up and 1 high, it spans y -0.25
            // to 0.75.
            Box(cube, Vector3.zero, new Vector3(1.5f, 1f, 1.5f), false);
            cube.AddComponent<MeshRenderer>();
            // One statement adds the Animator and hands that same Animator to EnemyCube.
            cube.AddComponent<EnemyCube>().animator = cube.AddComponent<Animator>();
            element.enemyCube = cube;
            var pillar = Obj("Pillar", piece.transform, null, new Vector3(8, 0, 16));
            pillar.AddComponent<MeshRenderer>();
            pillar.AddComponent<Pillar>();
            var spot = pillar.AddComponent<RandomizePosition>();
            // Randomisation is on, with X values of -8, 8 and 10; the pillar is first placed at x
            // 8, z 16.
            spot.randomize = true;
            spot.XPosition1 = -8;
            spot.XPosition2 = 8;
            spot.XPosition3 = 10;
        }
        return piece;
    }

    /// <summary>A 3-wide ground strip whose top is at y 0, from z to z + length.</summary>
    static void Ground(Transform parent, float z, float length, Material material)
    {
        var ground = Obj("Ground", parent, "Ground");
        // A box 1 high centred 0.5 below y 0 has its top at 0. For example, z -20 with length 31
        // gives centre -4.5 and spans -20 to 11.
        Box(ground, new Vector3(0, -0.5f, z + length / 2), new Vector3(3, 1, length), false);
        ground.AddComponent<MeshRenderer>().sharedMaterial = material;
    }

    /// <summary>A 1 s clip that shows 3, 2, 1, then calls the two methods.</summary>
    static void Countdown(Animator animator, string state, string then, string last)
    {
        // Events at 0, 0.3 and 0.6 s each call ChangeNumber with the digit as its argument.
        animator.AddEvent(state, 0f, "ChangeNumber", "3");
        animator.AddEvent(state, 0.3f, "ChangeNumber", "2");
        animator.AddEvent(state, 0.6f, "ChangeNumber", "1");
        animator.AddEvent(state, 0.9f, then);
        // The last method always comes 0.08 s after the second, so the two always run in that
        // order.
        animator.AddEvent(state, 0.98f, last);
    }

    // ------------------------------------------------------------------ helpers

    static GameObject Obj(string name, Transform parent = null, string tag = null, Vector3 at = default)
    {
        var g = new GameObject(name);
        // Parenting comes before the local position is set, so at is always relative to the
        // parent, whatever SetParent does to the world position.
        if (parent != null) g.transform.SetParent(parent);
        // A null tag leaves the object's tag as it was made.
        if (tag != null) g.tag = tag;
        g.transform.localPosition = at;
        return g;
    }

    /// <summary>
    /// This forwards to the Transform overload; a null parent gives a null Transform and a root
    /// object.
    /// </summary>
    static GameObject Ui(string name, GameObject parent, float x = 0, float y = 0) => Ui(name, parent?.transform, x, y);

    static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
    {
        // The RectTransform is requested in the constructor, so every UI object has one from the
        // start, and Commands.OnScreen applies the canvas bounds to it.
        var g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// Label takes a Transform parent and Picture a GameObject parent, matching what their callers
    /// pass.
    /// </summary>
    static Text Label(string name, Transform parent) => Ui(name, parent).AddComponent<Text>();
    static Image Picture(string name, GameObject parent) => Ui(name, parent).AddComponent<Image>();

    /// <summary>
    /// With no actions, the button has no listeners yet and waits for a later Listen; with several,
    /// they are added, and later run, in the order given.
    /// </summary>
    static GameObject Button(string name, Transform parent, params Action[] onClick)
    {
        var g = Ui(name, parent);
        g.AddComponent<Button>();
        foreach (var a in onClick) Listen(g, a);
        return g;
    }

    /// <summary>
    /// The object must already carry a Button component for GetComponent to find.
    /// </summary>
    static void Listen(GameObject button, Action onClick) => button.GetComponent<Button>().onClick.AddListener(onClick);

    static GameObject Particle(string name, Transform assets)
    {
        // Particle templates always go under the given holder, which in this file is always
        // Assets.
        var g = Obj(name, assets);
        g.AddComponent<ParticleSystem>();
        return g;
    }

    /// <summary>
    /// Callers here ignore the returned collider.
    /// </summary>
    static BoxCollider Box(GameObject g, Vector3 center, Vector3 size, bool trigger)
    {
        var box = g.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }
}
