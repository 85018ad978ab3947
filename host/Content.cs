// Host content, as the Unity editor would hold it: the four scenes in build order and the prefabs, with the
// components and field values the scripts read. Art is a blank placeholder sprite.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Content
{
    static readonly string[] Characters = { "GIO", "DANTE", "SNYDER" };
    /// <summary>
    /// Balls and BallTypes are parallel: index i is one ball in both, and store rows, kicker balls
    /// and score values rely on that order.
    /// </summary>
    static readonly string[] Balls = { "Normal Ball", "Soccer Ball", "Beach Ball", "Rugby Ball", "Bowling Ball", "Bomb Ball" };
    static readonly BallType[] BallTypes = { BallType.Normal, BallType.Soccer, BallType.Beach, BallType.Rugby, BallType.Bowling, BallType.Bomb };

    public static void Register()
    {
        Engine.RegisterScene("TitleScreen", TitleScreen);
        Engine.RegisterScene("CoreGame", CoreGame);
        Engine.RegisterScene("RestScene", () => Add<GameCleaner>(Obj("GameCleaner")));
        Engine.RegisterScene("CoreMiniGame", CoreMiniGame);

        Engine.RegisterPrefab("Kick_Arrow", KickArrow);
        // A foreach variable is fresh each pass, so each lambda builds its own character.
        foreach (string c in Characters) Engine.RegisterPrefab("CharactersPref/" + c, () => Player(c));
        Engine.RegisterPrefab("WoodBlock", WoodBlock);
        Engine.RegisterPrefab("Tire", Tire);
        Engine.RegisterPrefab("ScoreUI", ScoreUI);
        Engine.RegisterPrefab("Parse", () => Obj("Parse"));
        Engine.RegisterPrefab("PurchaseSuccesfulPopup", () => Popup("PurchaseSuccesfulPopup", "Purchase successful!"));
        Engine.RegisterPrefab("RestoreSuccesfulPopup", () => Popup("RestoreSuccesfulPopup", "Purchases restored!"));
    }

    // ---- helpers ----
    static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        // The parent is set first so x and y are local to it; an inactive parent hides the child
        // too.
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }
    static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
    static Text Txt(string name, GameObject parent, string text = "", bool active = true) { Text t = Add<Text>(Obj(name, parent, active)); t.text = text; return t; }
    static Image Img(string name, GameObject parent, bool active = true) { return Add<Image>(Obj(name, parent, active)); }
    static Sprite[] Sprites(params string[] names) { return names.Select(Sprite.Placeholder).ToArray(); }
    static GameObject Popup(string name, string text, GameObject parent = null) { GameObject p = Obj(name, parent); Txt("Message", p, text); return p; }
    /// <summary>
    /// initialState is written into the table itself, so each call passes a new AnimatorController.
    /// </summary>
    static Animator Anim(GameObject go, string initial, AnimatorController table) { Animator a = Add<Animator>(go); table.initialState = initial; a.controller = table; return a; }
    static void CameraAndEvents(float x = 0)
    {
        GameObject cam = Obj("Main Camera", null, true, x, 0);
        // The MainCamera tag is what Camera.main finds; z -10 keeps the camera in front of objects
        // Obj places at z 0.
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(x, 0, -10);
        Add<Camera>(cam);
        Add<EventSystem>(Obj("EventSystem"));
    }
    static List<RankingObject> Rankings(GameObject parent)
    {
        List<RankingObject> list = new List<RankingObject>();
        // Ten rows, Ranking1 to Ranking10, all starting inactive.
        for (int i = 1; i <= 10; i++)
        {
            RankingObject r = Add<RankingObject>(Obj("Ranking" + i, parent, false));
            r.RankPosition = Txt("Rank", r.gameObject); r.Username = Txt("UserName", r.gameObject); r.EventScore = Txt("Score", r.gameObject);
            list.Add(r);
        }
        return list;
    }

    // ---- scene 0 ----
    static void TitleScreen()
    {
        CameraAndEvents();
        GameObject canvas = Obj("Canvas");
        GameObject title = Obj("TitleScreen", canvas);
        // The play button's text comes from the id TITLE_PLAY.
        Add<TextLanguageSetter>(Txt("PlayButton", title).gameObject).TextID = "TITLE_PLAY";
        Text totalScore = Txt("TotalScore", title);
        GameObject eventButtons = Obj("EventButtons", title, false);
        Txt("AboutEventButton", eventButtons, "Event");

        // All screens but the title start inactive, so the title is the one shown at start.
        GameObject selection = Obj("CharacterSelectionScreen", canvas, false);
        GameObject about = Obj("AboutCharacterScreen", canvas, false);
        GameObject map = Obj("MapScreen", canvas, false);
        GameObject levelScreen = Obj("LevelSelectionScreen", canvas, false);

        // At y -2109 the popup sits off screen; the host's Screen command skips anything at a y of
        // 2000 or more either way, so it shows as hidden until moved.
        BuyCharacterPopUp buy = Add<BuyCharacterPopUp>(Obj("BuyCharacterPopUp", canvas, true, 0, -2109));
        buy.TextCharacterName = Txt("CharacterName", buy.gameObject);
        buy.TextPrice = Txt("Price", buy.gameObject);
        buy.CharacterImage = Img("CharacterImage", buy.gameObject);
        // One description per character, in Characters order, matching CharactersSprites.
        buy.CharacterBuyDescription = Characters.Select(c => Txt(c + "txt", buy.gameObject, "Unlock " + c + " for good.")).ToArray();
        buy.CharactersSprites = Sprites(Characters);

        CharacterScrollableList list = Add<CharacterScrollableList>(Obj("CharacterList", selection));
        list.SelectableCharacters = Sprites(Characters);
        // A single flag, named as the one location below.
        list.Flags = Sprites("Mexico");
        list.AboutCharacterBackgrounds = Sprites(Characters);
        list.SelectableCharacterPrefab = Engine.MakePrefab(CharacterEntry);
        list.ParentObject = Obj("Content", list.gameObject);
        // No premium characters to start with.
        list.PremiumCharacters = new List<GameObject>();
        list.AboutCharacterScreen = about;
        list.AboutCharacterBackgroundImage = Img("AboutBackground", about);
        list.AboutCharacterNameText = Txt("AboutName", about);
        list.AboutCharacterBIOText = Txt("AboutBIO", about);
        list.scrollbarRef = Add<Scrollbar>(Obj("CharacterScrollbar", selection));
        list.BuyCharacterPopUpRef = buy;
        list.PremiumButtonText = Txt("PremiumButton", selection, "Special characters");

        LevelScrollableList levels = Add<LevelScrollableList>(Obj("LevelList", levelScreen));
        Add<ScrollRect>(levels.gameObject).content = Obj("LevelContent", levels.gameObject).transform;
        levels.SelectableLevelPrefab = Engine.MakePrefab(LevelEntry);
        levels.scrollbarRef = Add<Scrollbar>(Obj("LevelScrollbar", levelScreen));

        GameObject locations = Obj("Locations", map);
        // The same Locations object goes to the menu below.
        list.Locations = locations;
        SelectableScene mexico = Add<SelectableScene>(Obj("Mexico", locations));
        mexico.SceneName = "Mexico";
        mexico.PadLock = Obj("PadLock", mexico.gameObject);
        mexico.MapScreen = map;
        mexico.SelectLevelScreen = levelScreen;
        mexico.ScrollListRef = levels;

        MenuInitializer menu = Add<MenuInitializer>(Obj("MenuInitializer", canvas));
        menu.CharacterSLRef = list; menu.LevelSLRef = levels; menu.TitleScreen = title; menu.LevelSelectionScreen = levelScreen;
        menu.Locations = locations; menu.TotalScore = totalScore; menu.EventButtons = eventButtons;

        RestorePurchases restore = Add<RestorePurchases>(Obj("RestorePurchasesButton", selection));
        restore.CharacterScreen = true;
        restore.Character = list;

        SoundLevelsControl sound = Add<SoundLevelsControl>(Obj("SoundLevels", canvas));
        sound.MusicSlider = Add<Slider>(Obj("MusicSlider", sound.gameObject));
        sound.SFXSlider = Add<Slider>(Obj("SFXSlider", sound.gameObject));
        // The slider value is dropped; MusicVolume and SFXVolume take no argument.
        sound.MusicSlider.onValueChanged.AddListener(v => sound.MusicVolume());
        sound.SFXSlider.onValueChanged.AddListener(v => sound.SFXVolume());

        MenubarAnimations bar = Add<MenubarAnimations>(Obj("Menubar", canvas));
        // Starts closed; both Close and CloseImmediately return to NormalIDLE.
        bar.anim = Anim(bar.gameObject, "NormalIDLE", new AnimatorController().On("Open", "OpenIDLE").On("Close", "NormalIDLE").On("CloseImmediately", "NormalIDLE"));
        bar.Menutxt = Txt("MenuText", bar.gameObject, "Menu");
        bar.CloseOverlay = Obj("CloseOverlay", canvas);

        MiniGameTitleScreenUI ev = Add<MiniGameTitleScreenUI>(Obj("MiniGameTitle", canvas));
        ev.TitleScreen = title;
        ev.AboutEventScreen = Obj("AboutEventScreen", canvas, false);
        ev.TitleEventText = Txt("EventTitle", ev.AboutEventScreen);
        ev.DescriptionEventText = Txt("EventDescription", ev.AboutEventScreen);
        ev.EventRegisterScreen = Obj("EventRegisterScreen", canvas, false);
        ev.RegisterUserName = Add<InputField>(Obj("RegisterUserName", ev.EventRegisterScreen));
        ev.RegisterEmail = Add<InputField>(Obj("RegisterEmail", ev.EventRegisterScreen));
        ev.RegisterPassword = Add<InputField>(Obj("RegisterPassword", ev.EventRegisterScreen));
        ev.RegisterPasswordConfirmation = Add<InputField>(Obj("RegisterPasswordConfirmation", ev.EventRegisterScreen));
        ev.LogInScreen = Obj("LogInScreen", canvas, false);
        ev.LogInUserName = Add<InputField>(Obj("LogInUserName", ev.LogInScreen));
        ev.LogInPassword = Add<InputField>(Obj("LogInPassword", ev.LogInScreen));
        ev.LeaderboardScreen = Obj("LeaderboardScreen", canvas, false);
        ev.RankingObjects = Rankings(ev.LeaderboardScreen);
        ev.GenericPopUp = Obj("GenericPopUp", canvas, false);
        ev.GenericPopUpText = Txt("GenericPopUpText", ev.GenericPopUp);

        GameObject reporter = Obj("Reporter");
        Add<Reporter>(reporter);
        Add<ReporterGUI>(reporter);
        Add<PressButtonSound>(Obj("ButtonSound", canvas));
    }

    static GameObject CharacterEntry()
    {
        SelectableCharacter entry = Add<SelectableCharacter>(Obj("SelectableCharacter"));
        entry.CharacterNameText = Txt("Name", entry.gameObject);
        entry.Flag = Img("Flag", entry.gameObject);
        // Hidden by default; only the flag, character image and lock show.
        entry.Skull = Obj("Skull", entry.gameObject, false);
        entry.Character = Img("Character", entry.gameObject);
        entry.Lock = Img("Lock", entry.gameObject);
        return entry.gameObject;
    }

    static GameObject LevelEntry()
    {
        SelectableLevel entry = Add<SelectableLevel>(Obj("SelectableLevel"));
        entry.LevelNumber = Txt("Number", entry.gameObject);
        // A new level entry starts padlocked and without a check mark.
        entry.PadLock = Obj("PadLock", entry.gameObject);
        entry.CheckMark = Obj("CheckMark", entry.gameObject, false);
        return entry.gameObject;
    }

    // ---- scene 1 ----
    static void CoreGame()
    {
        CameraAndEvents();
        // Must follow CameraAndEvents, which creates the Main Camera this finds.
        CameraControl zoom = Add<CameraControl>(GameObject.Find("Main Camera"));
        zoom.MAXSCALE = 8; zoom.MINSCALE = 5; zoom.zoomScale = 1; zoom.zoomBackPercentage = 10;
        Add<StartObject>(Obj("StartObject"));
        // _LevelOverlay is a root of its own, scanned separately by the host's screen listing.
        Add<Image>(Obj("_LevelOverlay"));

        GameObject canvas = Obj("Canvas");
        // _UIManager is a root, not under Canvas; the host's screen listing scans it separately.
        UIManager ui = Add<UIManager>(Obj("_UIManager"));
        GameObject basket = Obj("BallBasket", ui.gameObject);
        ui.NormalBall = Txt("NormalBallText", basket); ui.SoccerBall = Txt("SoccerBallText", basket); ui.BeachBall = Txt("BeachBallText", basket);
        ui.RugbyBall = Txt("RugbyBallText", basket); ui.Bowling = Txt("BowlingBallText", basket); ui.Bomb = Txt("BombBallText", basket);
        ui.LockImgNormalBall = Obj("LockNormalBall", basket); ui.LockImgSoccerBall = Obj("LockSoccerBall", basket); ui.LockImgBeachBall = Obj("LockBeachBall", basket);
        ui.LockImgRugbyBall = Obj("LockRugbyBall", basket); ui.LockImgBowling = Obj("LockBowlingBall", basket); ui.LockImgBomb = Obj("LockBombBall", basket);
        ui.PopUpComplete = Obj("PopUpComplete", ui.gameObject, false);
        Txt("Title", ui.PopUpComplete, "Level complete!");
        ui.ScoreLabel = Txt("ScoreLabel", ui.PopUpComplete);
        ui.ShareButton = Obj("ShareButton", ui.PopUpComplete, false);
        // Popup builds active objects, so the failure and unlock popups are hidden afterwards.
        ui.PopUpFailed = Popup("PopUpFailed", "Level failed", ui.gameObject); ui.PopUpFailed.SetActive(false);
        ui.PopUpNewCharacterUnlocked = Popup("PopUpNewCharacterUnlocked", "New character unlocked!", ui.gameObject); ui.PopUpNewCharacterUnlocked.SetActive(false);
        ui.SoundImage = Img("SoundButton", ui.gameObject);
        ui.SoundEnabled = Sprite.Placeholder("SoundOn"); ui.SoundDisabled = Sprite.Placeholder("SoundOff");
        ui.time = 3f;

        StoreWindow store = Add<StoreWindow>(Obj("StoreWindow", canvas, false));
        ui.StoreWindowRef = store;
        store.PopUpBallInfo = Obj("PopUpBallInfo", store.gameObject, false);
        store.PriceText = Txt("Price", store.PopUpBallInfo);
        store.PackageInfoScrollContentOBJ = Obj("PackageInfoContent", store.PopUpBallInfo);
        store.PackageBallInfoPrefab = Engine.MakePrefab(BallInfo);
        store.BallsSprites = Sprites(Balls);
        // Six packages, Package1 to Package6, each pointing back to the store.
        store.BallPackages = Enumerable.Range(1, 6).Select(i =>
        {
            SelectableStorePackage p = Add<SelectableStorePackage>(Obj("Package" + i, store.gameObject));
            p.PackageImageRef = Img("Image", p.gameObject);
            p.StoreWindowRef = store;
            return p.gameObject;
        }).ToArray();
        store.NoInternetPopUp = Popup("NoInternetPopUp", "No internet connection", canvas); store.NoInternetPopUp.SetActive(false);

        StorageConsumablePopUp storage = Add<StorageConsumablePopUp>(Obj("StorageConsumablePopUp", canvas, false));
        storage.TextReferences = Enumerable.Range(0, 6).Select(i =>
        {
            // Row names drop the spaces: "Normal Ball" gives NormalBallRow.
            GameObject row = Obj(Balls[i].Replace(" ", string.Empty) + "Row", storage.gameObject);
            return new StorageConsumablePopUp.StorageBall { Name = Balls[i], ballType = BallTypes[i], StorageBallQuantityText = Txt("Storage", row), InGameBallQuantityText = Txt("InGame", row) };
        }).ToArray();
        Add<KillTheLevel>(Obj("KillTheLevel", canvas));
        Add<FacebookTest>(Obj("FacebookTest", canvas));
    }

    static GameObject BallInfo()
    {
        BallsInfo info = Add<BallsInfo>(Obj("BallInfo"));
        info.BallImageRef = Img("BallImage", info.gameObject);
        info.BallTextRef = Txt("BallText", info.gameObject);
        return info.gameObject;
    }

    static GameObject KickArrow()
    {
        Arrow arrow = Add<Arrow>(Obj("Kick_Arrow"));
        arrow._objArrowFill = Obj("Fill", arrow.gameObject);
        Add<SpriteRenderer>(arrow._objArrowFill);
        return arrow.gameObject;
    }

    /// <summary>What both kickers share: layer 9, a wide collider to drag on, a Kick that calls KickBall, and the arrow and ball points.</summary>
    static Transform[] Kicker(MyObject player)
    {
        player.gameObject.layer = 9;
        // GetComponent must find a BoxCollider2D already on the player; Kicker only resizes it.
        player.GetComponent<BoxCollider2D>().size = new Vector2(4, 4);
        Anim(player.gameObject, "Idle", new AnimatorController().On("Kick", "Kick", "PlaySound", "KickBall"));
        // Balls are later placed at the same (0.8, -0.8) as BallPoint, so they start there.
        return new[] { Obj("ArrowPoint", player.gameObject, true, 0.5f, 0.5f).transform, Obj("BallPoint", player.gameObject, true, 0.8f, -0.8f).transform };
    }

    /// <summary>The six balls in the order Normal, Soccer, Beach, Rugby, Bowling, Bomb, at the ball point.</summary>
    static GameObject[] KickerBalls<T>(GameObject player, System.Action<T, int> setup) where T : MyObject
    {
        return Enumerable.Range(0, 6).Select(i =>
        {
            T ball = Add<T>(Obj(Balls[i], player, true, 0.8f, -0.8f));
            ball.gameObject.layer = 8;
            // As with the kicker, the CircleCollider2D must already be on the ball; only its
            // radius is set.
            ball.GetComponent<CircleCollider2D>().radius = 0.3f;
            Add<Rigidbody2D>(ball.gameObject);
            Add<SpriteRenderer>(ball.gameObject);
            Anim(ball.gameObject, "Idle", new AnimatorController().On("Destroy", "Destroy", "PlayDestroySound", "EventRespawn"));
            setup(ball, i);
            return ball.gameObject;
        }).ToArray();
    }

    static GameObject Player(string character)
    {
        GamePlayer player = Add<GamePlayer>(Obj(character));
        Transform[] points = Kicker(player);
        player._arrowPoint = points[0];
        player._ballPoint = points[1];
        player.objBall = KickerBalls<Ball>(player.gameObject, (ball, i) =>
        {
            ball._ballType = BallTypes[i];
            ball._materialForce = 300;
            ball._lifeTime = 3;
            // Only the bomb sets _oneImpact, and only the bowling ball has _forceOfImpact 2
            // instead of 1.
            ball._oneImpact = BallTypes[i] == BallType.Bomb;
            ball._forceOfImpact = BallTypes[i] == BallType.Bowling ? 2 : 1;
            ball.soundHitByPlayer = "ball_hit";
            ball.soundHitFloor = "ball_floor";
        });
        return player.gameObject;
    }

    static GameObject WoodBlock()
    {
        MaterialObject block = Add<MaterialObject>(Obj("WoodBlock"));
        block._resistence = new[] { new ResistenceMaterial { maxResistence = 1 }, new ResistenceMaterial { maxResistence = 1 } };
        block.scorePointsHP = 100;
        block.scorePointsDamage = 10;
        block.soundHitByBall = "block_hit";
        block.soundFallToFloor = "block_fall";
        Add<Rigidbody2D>(block.gameObject);
        Add<BoxCollider2D>(block.gameObject);
        Anim(block.gameObject, "Whole", new AnimatorController().On("NextAnimation", "Damaged").On("Destroy", "Destroyed").On("EndLevel", "Whole"));
        return block.gameObject;
    }

    static GameObject Tire()
    {
        TireWin tire = Add<TireWin>(Obj("Tire"));
        Add<Rigidbody2D>(tire.gameObject);
        Anim(tire.gameObject, "Idle", new AnimatorController().On("Shine", "Shine", "ShineEnd_Event"));
        GameObject win = Obj("WinAnimation", tire.gameObject);
        tire._animVictory = Anim(win, "Idle", new AnimatorController().On("Win", "Win", "AnimationEnd"));
        // The win animation's child reports back to this tire through winParent.
        Add<AnimEvents>(win).winParent = tire;
        // The goal is a child with its own box collider and a link back to the tire.
        TireWinCollider goal = Add<TireWinCollider>(Obj("Goal", tire.gameObject));
        goal._tireWin = tire;
        Add<BoxCollider2D>(goal.gameObject);
        return tire.gameObject;
    }

    static GameObject ScoreUI()
    {
        MiniGameUIScore score = Add<MiniGameUIScore>(Obj("ScoreUI"));
        score.score = Add<TextMesh>(score.gameObject);
        Anim(score.gameObject, "Hidden", new AnimatorController().On("Init", "Show", 1f, "DestroyMyObject").On("Destroy", "Hidden"));
        return score.gameObject;
    }

    // ---- scene 3 ----
    static void CoreMiniGame()
    {
        CameraAndEvents();
        // The player starts at x -7, the tire root below at x 6.
        MiniGamePlayer player = Add<MiniGamePlayer>(Obj("MiniGamePlayer", null, true, -7f, -2.62f));
        player.tag = "MiniGame Player";
        Transform[] points = Kicker(player);
        player._arrowPoint = points[0];
        player._ballPoint = points[1];
        player.objBall = KickerBalls<MiniGameBall>(player.gameObject, (ball, i) =>
        {
            ball._ballType = BallTypes[i];
            // Scores rise with the ball order: Normal 10, Soccer 20, up to Bomb 60.
            ball.ballScoreValue = 10 * (i + 1);
            ball._materialForce = 300;
            ball._lifeTime = 3;
            ball.soundHitByPlayer = "ball_hit";
            ball.soundHitFloor = "ball_floor";
        });

        GameObject canvas = Obj("Canvas");
        MiniGameUI ui = Add<MiniGameUI>(Obj("MiniGameUI", canvas));
        ui.tag = "MiniGame UI";
        ui.score = Txt("Score", ui.gameObject, "0");
        ui.panelImage = Img("Panel", ui.gameObject);
        ui.counter = Txt("Counter", ui.gameObject);
        ui.timer = Txt("Timer", ui.gameObject, "02:00");
        ui.buttonStartGame = Add<Button>(Obj("StartButton", ui.gameObject));
        ui.LeaderboardScreen = Obj("LeaderboardScreen", canvas, false);
        ui.RankingObjects = Rankings(ui.LeaderboardScreen);

        GameObject tireRoot = Obj("TireRoot", null, true, 6f, -2f);
        // The tag is on TireRoot, not on the MiniGameTire child, so a lookup by tag finds the
        // parent.
        tireRoot.tag = "MiniGame TireWin";
        MiniGameTire tire = Add<MiniGameTire>(Obj("MiniGameTire", tireRoot));
        Add<BoxCollider2D>(tire.gameObject);
        // The score point sits one unit above the tire.
        tire.objRef = Obj("ScorePoint", tire.gameObject, true, 0, 1f).transform;
        Add<FacebookTest>(Obj("FacebookTest", canvas));
    }
}
