using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    [Fact]
    public void CharacterSelectionWithThePremiumListAndTheBuyPopup()
    {
        Boot();
        // The list is filled before its screen is shown, as the game does.
        Cmd("call CharacterList PopulateScrollableList");
        Cmd("active TitleScreen false");
        Cmd("active CharacterSelectionScreen true");
        // SNYDER is premium, so it sits hidden in the normal list among the three entries.
        Assert.Equal(3, Find("CharacterList/Content").transform.childCount);
        Assert.False(Active("Content/SNYDER"));
        Assert.True(Find("Content/DANTE").GetComponent<SelectableCharacter>().isLock);
        Assert.True(Find("Content/DANTE").GetComponent<SelectableCharacter>().Lock.enabled);
        Assert.False(Find("Content/GIO").GetComponent<SelectableCharacter>().Lock.enabled);

        Cmd("call Content/DANTE OnClick");
        // Clicking a locked character does not open its About screen.
        Assert.False(Active("AboutCharacterScreen"));

        Cmd("call CharacterList ShowPremiumCharacters");
        Assert.True(Active("Content/SNYDER"));
        Assert.False(Active("Content/GIO"));
        // The button's label names the list it switches to.
        Assert.Equal("Normal characters", TextOf("PremiumButton"));
        Cmd("call Content/SNYDER OnClick");
        // Clicking a premium character brings the buy popup on screen at y 0. MoveCharacterPopUp
        // puts it back at -2109.
        Assert.Equal(0f, Find("BuyCharacterPopUp").transform.localPosition.y);
        Assert.Equal("$0.99", TextOf("BuyCharacterPopUp/Price"));
        Assert.True(Active("BuyCharacterPopUp/SNYDERtxt"));
        Assert.False(Active("BuyCharacterPopUp/GIOtxt"));
        Cmd("call BuyCharacterPopUp MoveCharacterPopUp");
        Assert.Equal(-2109f, Find("BuyCharacterPopUp").transform.localPosition.y);
        Cmd("call CharacterList ShowPremiumCharacters");
        Assert.Equal("Special characters", TextOf("PremiumButton"));

        Cmd("call Content/GIO OnClick");
        Assert.Equal("GIO", Level.CharacterSelected);
        Assert.True(SoundManager.GetInstance().IsSoundPlaying("ScreamGIO"));
        Assert.Equal("Gio learned to kick on the streets of Mexico City.", TextOf("AboutBIO"));
        Assert.False(Active("CharacterSelectionScreen"));
        // Choosing GIO unlocks Mexico on the map.
        Assert.False(Find("Mexico").GetComponent<SelectableScene>().isLocked);
        Assert.False(Find("Mexico/PadLock").activeSelf);

        // Twelve steps are more than the scrollbar can move, so it stops at its end, 1.
        for (int i = 0; i < 12; i++) Cmd("call CharacterList MoveScrollRect true");
        Assert.Equal(1f, Find("CharacterScrollbar").GetComponent<Scrollbar>().value);

        // SNYDER unlocked elsewhere (the account's purchases), then the list is shown again.
        SelectableCharacter snyder = Find("Content/SNYDER").GetComponent<SelectableCharacter>();
        // Locked characters are drawn dimmed at 0.3 grey. Refilling the list redraws them after an
        // unlock.
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), snyder.Character.color);
        Level.dicAllObjects["SNYDER"].unlockedObject.IS_LOCKED = false;
        Cmd("call CharacterList PopulateScrollableList");
        Assert.Equal(Color.white, snyder.Character.color);
        Assert.False(snyder.Lock.enabled);
    }

    [Fact]
    public void MapAndLevelSelectionLeadIntoTheLevelThroughTheRestScene()
    {
        Boot();
        Cmd("call CharacterList PopulateScrollableList");
        Cmd("active MapScreen true");
        Cmd("call Mexico OnClick");
        // Before a character is chosen, the map does not open the level list.
        Assert.False(Active("LevelSelectionScreen"));

        Cmd("active TitleScreen false");
        Cmd("call Content/GIO OnClick");
        Cmd("call Mexico OnClick");
        Assert.Equal("MexicoGIO", Level.SceneSelected);
        Assert.True(Active("LevelSelectionScreen"));
        Assert.Equal(new[] { "MexicoGIO1", "MexicoGIO2" }, Enumerable.Range(0, 2).Select(i => Find("LevelContent").transform.GetChild(i).name).OrderBy(n => n));
        Assert.False(Find("LevelContent/MexicoGIO1/PadLock").activeSelf);
        Assert.True(Find("LevelContent/MexicoGIO2/PadLock").activeSelf);
        Cmd("call LevelList MoveScrollRect true");
        // A single scroll step moves the level scrollbar by 0.1.
        Assert.Equal(0.1f, Find("LevelScrollbar").GetComponent<Scrollbar>().value, 3);

        Cmd("call LevelContent/MexicoGIO2 OnClick");
        // A locked level does not start loading.
        Assert.Equal(0, Engine.LoadedSceneIndex);
        Cmd("call LevelContent/MexicoGIO1 OnClick");
        // Scene 2 is the rest scene, and after a second it hands over to scene 1.
        Assert.Equal(2, Engine.LoadedSceneIndex);
        Cmd("wait 1");
        Assert.Equal(1, Engine.LoadedSceneIndex);
        Assert.Equal("MexicoGIO1", Level.LevelSelected);
        Assert.NotNull(GameObject.Find("_Player/GIO"));
    }

    [Fact]
    public void TheMenuBarOpensAndCloses()
    {
        Boot(3);
        Assert.False(Active("CloseOverlay"));
        // CloseAnimation on a closed bar leaves the label as Menu. Each Animate call then toggles
        // it.
        Cmd("call Menubar CloseAnimation");
        Cmd("call Menubar Animate");
        Cmd("frames 1");
        Assert.Equal("X", TextOf("MenuText"));
        Assert.True(Active("CloseOverlay"));
        Cmd("call Menubar Animate");
        Cmd("frames 1");
        Assert.Equal("Menu", TextOf("MenuText"));
        Cmd("call Menubar Animate");
        Cmd("frames 1");
        Cmd("call Menubar CloseImmediately");
        Cmd("frames 1");
        Assert.True(Find("Menubar").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("NormalIDLE"));
        Assert.False(Active("CloseOverlay"));
        Cmd("call Menubar CloseAnimation");
        Assert.Equal("Menu", TextOf("MenuText"));
    }

    [Fact]
    public void SoundLevelsAndTheSoundButton()
    {
        Boot(3);
        SoundManager sound = SoundManager.GetInstance();
        Assert.Equal(1f, Find("MusicSlider").GetComponent<Slider>().value);
        Cmd("type MusicSlider 0.4");
        Assert.Equal(0.4f, sound.MusicVolume);
        Assert.True(sound.IsSoundPlaying("main-song"));
        // A full quit and a fresh boot show that the music volume was saved.
        Engine.Quit();
        Engine.Reset();
        Content.Register();
        Boot(3);
        sound = SoundManager.GetInstance();
        Assert.Equal(0.4f, Find("MusicSlider").GetComponent<Slider>().value);
        Assert.Equal(0.4f, sound.MusicVolume);
        Cmd("type SFXSlider 0");
        // Muting only the effects keeps sound enabled. Muting the music too turns it off.
        Assert.True(sound.isSoundEnable);
        Cmd("type MusicSlider 0");
        Assert.Equal(0f, sound.SFXVolume);
        Assert.False(sound.isSoundEnable);

        Engine.LoadScene("CoreGame");
        Cmd("call _UIManager EnableSound");
        Assert.True(sound.isSoundEnable);
        // EnableSound toggles sound, and AudioListener.pause follows it.
        Assert.False(AudioListener.pause);
        Assert.Equal("SoundOn", Find("SoundButton").GetComponent<Image>().sprite.name);
        Cmd("call _UIManager EnableSound");
        Assert.False(sound.isSoundEnable);
        Assert.True(AudioListener.pause);
        Assert.Equal("SoundOff", Find("SoundButton").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void ThePinchZoomsTheCameraWithinItsLimitsAndEasesBack()
    {
        Engine.LoadScene("CoreGame");
        Cmd("frames 90");
        Camera cam = Camera.main;
        Assert.Equal(5.4f, cam.orthographicSize, 2);
        Cmd("touch began 100 600 began 300 600");
        Cmd("touch moved 100 600 moved 500 600");
        // Doubling the finger distance from 200 to 400 zooms in to the lower limit of 5.
        Assert.Equal(5f, cam.orthographicSize);
        Cmd("touch began 100 600 began 500 600");
        Cmd("touch moved 100 600 moved 300 600");
        // Halving it zooms out to the upper limit of 8.
        Assert.Equal(8f, cam.orthographicSize);
        Cmd("frames 60");
        // Left at the limit, the camera eases back inside it, from 8 to about 7.2 in 60 frames.
        Assert.Equal(7.2f, cam.orthographicSize, 2);
        Cmd("touch began 100 600 began 500 600");
        Cmd("touch moved 100 600 moved 460 600");
        Assert.Equal(8f, cam.orthographicSize, 2);
        float held = cam.orthographicSize;
        Cmd("touch began 100 600 began 500 600");
        Cmd("touch moved 100 600 moved 550 600");
        held = cam.orthographicSize;
        Assert.True(held > 5f && held < 8f);
        Cmd("frames 30");
        // A size strictly inside the limits stays where it is.
        Assert.Equal(held, cam.orthographicSize);
    }
}
