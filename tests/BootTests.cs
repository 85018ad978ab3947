using System.IO;
using System.Linq;
using Bravotec.Constants;
using UnityEngine;
using Xunit;

public class BootTests : SceneTest
{
    [Fact]
    public void GetInstanceCreatesTheManagersEndsIdleAndReportsTheAppOpen()
    {
        // The baseline is taken first, so the check below needs exactly one APP_OPEN from this
        // boot, whatever earlier tests already sent.
        int opens = Server.Counts.TryGetValue("APP_OPEN", out int n) ? n : 0;
        GeneralGameManager gm = null;
        Engine.Run(() => gm = GeneralGameManager.GetInstance());
        // The checks below expect the boot to have reached IdleGame and reported APP_OPEN within
        // these frames.
        Engine.Frames(3);

        GameObject master = GameObject.Find("_MasterGame");
        foreach (System.Type t in new[] { typeof(GeneralGameManager), typeof(AdsManager), typeof(StoreManager), typeof(LanguageManager),
            typeof(LevelGameManager), typeof(UserPlayerManager), typeof(InputManager), typeof(FacebookManager), typeof(Bravotec.Server.ServerCall) })
            Assert.True(master.GetComponent(t) != null, t.Name);
        Assert.True(InputManager.GetInstance().RaycastSingleObject);
        Assert.IsType<IdleGame>(gm.GetGeneralManagerState());
        Assert.Equal(opens + 1, Server.Counts["APP_OPEN"]);
        Assert.Contains("Log: app Open", Logs);

        gm.GetGeneralManagerState().ChangeToState("COREGAME");
        Assert.IsType<CoreGame>(gm.GetGeneralManagerState());
        gm.GetGeneralManagerState().ChangeToState("IDLEGAME");
        Assert.IsType<IdleGame>(gm.GetGeneralManagerState());
        Assert.Same(gm, GeneralGameManager.GetInstance());
    }
}

public class GameDataTests : GameTest
{
    [Fact]
    public void LevelsLoadFromResourcesWithSavedProgressOverTheDesignValues()
    {
        string root = Path.Combine(Persistent, "project");
        Directory.CreateDirectory(root);
        Directory.SetCurrentDirectory(root);
        Engine.ResourcesPath = Path.Combine(root, "Assets", "Resources");
        UCharacter hero = new UCharacter { characterName = "HERO", fameToUnlock = 5 };
        hero.nextToUnlockWhenUnlocked = hero.nextToUnlockWhenComplete = new Bravotec.Generics.GeneralData.GSEUObject[0];
        hero.Save("HERO", false);
        UGameLevel level = new UGameLevel { levelName = "L1", scoreToWinLevel = 10, SceneToUse = "S", CharacterToUse = "HERO", LevelIndex = 1 };
        level.Save("L1", false);
        // The index files cover a CRLF line end, an empty list and no trailing newline; HERO and
        // L1 must still load.
        File.WriteAllText(Path.Combine(Engine.ResourcesPath, "Character_json.txt"), "HERO\r\n");
        File.WriteAllText(Path.Combine(Engine.ResourcesPath, "Scene_json.txt"), "");
        File.WriteAllText(Path.Combine(Engine.ResourcesPath, "Level_json.txt"), "L1");

        Assert.True(((UCharacter)LevelGameManager.GetInstance().dicAllObjects["HERO"].unlockedObject).IS_LOCKED);

        // The player's save unlocks it; a later design change raises the fame cost.
        UCharacter progress = new UCharacter { characterName = "HERO", fameToUnlock = 1 };
        progress.IS_LOCKED = false;
        // True marks the player's save; the false saves write design values.
        progress.Save("HERO", true);
        hero.fameToUnlock = 50;
        hero.Save("HERO", false);
        level.LevelIndex = 7;
        level.Save("L1", false);
        new UGameLevel { levelName = "L1", LevelIndex = 99, CurrentScore = 42 }.Save("L1", true);

        // The reload must merge the two: IS_LOCKED and CurrentScore 42 come from the save, while
        // fameToUnlock 50 (saved 1) and LevelIndex 7 (saved 99) stay the design values.
        Engine.Reset();
        Engine.ResourcesPath = Path.Combine(root, "Assets", "Resources");
        LevelGameManager lgm = LevelGameManager.GetInstance();
        UCharacter loaded = (UCharacter)lgm.dicAllObjects["HERO"].unlockedObject;
        Assert.False(loaded.IS_LOCKED);
        Assert.Equal(UnlockState.Unlocked, loaded.enumObjectState);
        Assert.Equal(50, loaded.fameToUnlock);
        UGameLevel l1 = (UGameLevel)lgm.dicAllObjects["L1"].unlockedObject;
        Assert.Equal(42, l1.CurrentScore);
        Assert.Equal(7, l1.LevelIndex);
        Assert.Equal(10, l1.scoreToWinLevel);
        Assert.Equal(UnlockType.Level, lgm.dicAllObjects["L1"].unlockedType);
    }

    [Fact]
    public void TxtLoaderReadsSavesAndFindsResources()
    {
        string root = Path.Combine(Persistent, "txt");
        Directory.CreateDirectory(Path.Combine(root, "Assets", "Resources", "MapLevels"));
        Directory.SetCurrentDirectory(root);
        Engine.ResourcesPath = Path.Combine(root, "Assets", "Resources");

        TXTLoader.saveTxt("Notes", "first line");
        TXTLoader.saveRelativeTxt("MapLevels/", "Map1", "1,2,3");
        Assert.Equal("first line" + System.Environment.NewLine, TXTLoader.LoadTxtGame("Notes"));
        Assert.Equal(string.Empty, TXTLoader.LoadTxtGame("Missing"));
        Assert.True(TXTLoader.Exists("Notes"));
        Assert.False(TXTLoader.Exists("Missing"));
        Assert.StartsWith("1,2,3", TXTLoader.LoadRelativeTxt("Map1", "MapLevels"));
        // A missing file gives null here, but an empty string from LoadTxtGame and LoadTxtEditor.
        Assert.Null(TXTLoader.LoadRelativeTxt("Map2", "MapLevels"));
        Assert.True(TXTLoader.ExistsLevelMap("Map1"));
        // Only files under MapLevels count as level maps.
        Assert.False(TXTLoader.ExistsLevelMap("Notes"));
        Assert.Equal("first line" + System.Environment.NewLine, TXTLoader.LoadTxtEditor("Notes"));
        Assert.Equal(string.Empty, TXTLoader.LoadTxtEditor("Missing"));
    }
}

public class SoundTests : GameTest
{
    [Fact]
    public void SoundManagerPlaysStopsAndSavesItsVolumesOnQuit()
    {
        SoundManager sound = SoundManager.GetInstance();
        sound.Play("main-song", true);
        sound.Play("ball_kick");
        Assert.True(sound.IsSoundPlaying("main-song"));
        sound.Stop("main-song");
        Assert.False(sound.IsSoundPlaying("main-song"));
        sound.Pause("ball_kick");
        Assert.False(sound.IsSoundPlaying("ball_kick"));
        sound.UnPause("ball_kick");
        Assert.True(sound.IsSoundPlaying("ball_kick"));
        sound.StopAllSounds();
        Assert.False(sound.IsSoundPlaying("ball_kick"));

        sound.Play("no-such-sound");
        Assert.Contains("Error: Sound Manager: Sound Not Found", Logs);

        // Deactivating pauses the listener and keeps Play from starting sounds.
        sound.ActiveSounManager(false);
        Assert.True(AudioListener.pause);
        sound.Play("score_chimes");
        Assert.False(sound.IsSoundPlaying("score_chimes"));

        sound.MusicVolume = 0.25f;
        sound.SFXVolume = 0.5f;
        Engine.Quit();
        // DeleteAll clears only the prefs in memory and is never saved, so the volumes after Reset
        // can only come from what Quit wrote to disk.
        PlayerPrefs.DeleteAll();
        Engine.Reset();
        Assert.Equal(0.25f, SoundManager.GetInstance().MusicVolume);
        Assert.Equal(0.5f, SoundManager.GetInstance().SFXVolume);
    }
}

public class LanguageTests : GameTest
{
    [Fact]
    public void LanguageManagerPicksTheTableOfTheSystemLanguage()
    {
        Assert.Equal("Special characters", LanguageManager.GetInstance().GetText("SPECIAL_CHARACTERS"));
        Assert.Equal(string.Empty, LanguageManager.GetInstance().GetText("NO_SUCH_KEY"));
        // An unknown key gives an empty string and logs an error naming it.
        Assert.Contains(Logs, l => l.StartsWith("Error") && l.Contains("NO_SUCH_KEY"));

        // The reset comes first, so the manager chooses its language again from the new culture.
        Engine.Reset();
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("es-ES");
        Assert.Equal(SystemLanguage.Spanish, LanguageManager.GetInstance().CURRENT_LANGUAGE);
        Assert.Equal("Personajes especiales", LanguageManager.GetInstance().GetText("SPECIAL_CHARACTERS"));

        Engine.Reset();
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
        // fr-FR parses to SystemLanguage.French, yet the manager is expected to settle on English.
        Assert.Equal(SystemLanguage.English, LanguageManager.GetInstance().CURRENT_LANGUAGE);

        UnityEngine.UI.Text label = Make<UnityEngine.UI.Text>("Label");
        label.gameObject.AddComponent<TextLanguageSetter>().TextID = "TITLE_PLAY";
        Engine.Step();
        Assert.Equal("Play", label.text);
    }
}

public class InputTests : GameTest
{
    class Probe : MyObject
    {
        public string seen = string.Empty;
        public override void OnTouch(Vector2 pos) { seen += "touch "; }
        public override void OnDragg(Vector2 pos) { seen += "drag "; }
        public override void OnRelease(Vector2 pos) { seen += "release "; }
        public override void OnStationaryTouch(Vector2 pos) { seen += "still "; }
        // Hides MyObject's mouse messages (touch 0 also acts as the mouse): only InputManager's routing counts here.
        void OnMouseDrag() { }
        void OnMouseUp() { }
    }

    [Fact]
    public void InputManagerRoutesTouchZeroToTheObjectsUnderIt()
    {
        // Camera.main finds only an active object tagged MainCamera that has an enabled Camera.
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        Make<UnityEngine.EventSystems.EventSystem>("EventSystem");
        Probe back = Make<Probe>("Back"); back.gameObject.AddComponent<BoxCollider2D>();
        Probe front = Make<Probe>("Front"); front.gameObject.AddComponent<BoxCollider2D>();
        Probe away = Make<Probe>("Away"); away.gameObject.AddComponent<BoxCollider2D>(); away.transform.position = new Vector3(3, 0, 0);
        InputManager input = InputManager.GetInstance();
        input.RaycastSingleObject = true;
        Engine.Step();

        foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary, TouchPhase.Ended })
        {
            // The centre of the 1280 by 720 screen maps to the camera's position, where Back and
            // Front overlap; Away, at x 3, is outside.
            Input.touches = new[] { new Touch { phase = phase, position = new Vector2(640, 360) } };
            Engine.Step();
        }
        // With RaycastSingleObject, only one object under the touch gets the phases, and here it
        // is Back.
        Assert.Equal("touch drag still release ", back.seen);
        Assert.Equal(string.Empty, front.seen);

        input.RaycastSingleObject = false;
        front.isInteractuable = false;
        // With all hits routed, Front still gets nothing because it is not interactable.
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(640, 360) } };
        Engine.Step();
        Assert.Equal("touch drag still release touch ", back.seen);
        Assert.Equal(string.Empty, front.seen + away.seen);
    }
}
