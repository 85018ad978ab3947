using System.IO;
using System.Linq;
using Bravotec.Constants;
using Bravotec.Security;
using UnityEngine;
using Xunit;

public class ProgressionTests : SceneTest
{
    /// <summary>
    /// Gives the unlockable behind a name in the loaded catalogue. An unknown name throws from the
    /// dictionary lookup.
    /// </summary>
    static UnlockableObject U(string name) { return Level.dicAllObjects[name].unlockedObject; }

    [Fact]
    public void TheShippedDataLoadsInFullWithItsTypes()
    {
        LevelGameManager lgm = LevelGameManager.GetInstance();
        // Each shipped list is a comma-separated set of names, and every name must carry the type
        // of the list it came from.
        foreach (var (list, type) in new[] { ("Character_json", UnlockType.Character), ("Scene_json", UnlockType.Scene), ("Level_json", UnlockType.Level) })
            foreach (string name in TXTLoader.LoadTxtGame(list).Split(','))
                Assert.Equal(type, lgm.dicAllObjects[name].unlockedType);
        // Ten entries across the three lists, so adding a shipped entry changes this count.
        Assert.Equal(10, lgm.dicAllObjects.Count);
        Assert.True(((UCharacter)U("SNYDER")).isPremium);
        Assert.Equal("MexicoGIO2", ((UGameLevel)U("MexicoGIO1")).NextLevelToLoad);
        Assert.Empty(Errors);
    }

    [Fact]
    public void CompletingLevelsFollowsTheUnlockChainsAndSavesThem()
    {
        Program.StartLevel("MexicoGIO1");
        Engine.Frames(3);
        Assert.True(U("MexicoGIO2").IS_LOCKED);

        // Completing a level marks it Complete, then unlocks the next level in its chain and saves
        // that level as its own .bytes file.
        Level.UnlockOrCompleteUObject("MexicoGIO1");
        Assert.Equal(UnlockState.Complete, U("MexicoGIO1").enumObjectState);
        Assert.False(U("MexicoGIO2").IS_LOCKED);
        Assert.True(File.Exists(Game.PersistentBinaryFileLevelPath + "MexicoGIO2.bytes"));
        Assert.False(Active("_UIManager/PopUpNewCharacterUnlocked"));

        // This completion unlocks a character, its scene and that scene's first level in one step.
        // Only the character unlock shows the popup.
        Level.UnlockOrCompleteUObject("MexicoGIO2");
        Assert.False(U("DANTE").IS_LOCKED);
        Assert.False(U("MexicoDANTE").IS_LOCKED);
        Assert.False(U("MexicoDANTE1").IS_LOCKED);
        Assert.True(Active("_UIManager/PopUpNewCharacterUnlocked"));
        Assert.True(File.Exists(Game.PersistentBinaryFileCharacterPath + "DANTE.bytes"));
        Assert.True(File.Exists(Game.PersistentBinaryFileScenePath + "MexicoDANTE.bytes"));

        // An unknown name is logged as an error, not thrown.
        Level.UnlockOrCompleteUObject("NoSuchThing");
        Assert.Contains("Error: Object to find doesnt exist: Rowan", Logs);
    }

    [Fact]
    public void TheUpdatePassReplaysTheChainsOfCompletedLevelsOnce()
    {
        Level.UnlockOrCompleteUObject("MexicoGIO1");
        // Deleting the saved next level and reloading gives a state where the chain was never
        // applied.
        File.Delete(Game.PersistentBinaryFileLevelPath + "MexicoGIO2.bytes");
        Engine.Reset();
        Content.Register();
        Assert.True(U("MexicoGIO2").IS_LOCKED);

        // Creating the player manager runs the update pass. It replays the chains of completed
        // levels and stores the update version.
        Engine.Run(() => UserPlayerManager.GetInstance());
        Assert.False(U("MexicoGIO2").IS_LOCKED);
        Assert.Equal(Game.NEXT_UPDATE_VERSION, SecurePlayerPrefs.GetInt("UpdateVersion", Game.BravotecProjectSC));

        // A level that is not complete is only unlocked. A completed one replays its chain.
        U("MexicoGIO2").IS_LOCKED = true;
        Level.UnlockWhenNewUpdate("MexicoSNYDER1");
        Level.UnlockWhenNewUpdate("MexicoGIO1");
        Assert.False(U("MexicoGIO2").IS_LOCKED);
        Assert.Equal(UnlockState.Unlocked, U("MexicoSNYDER1").enumObjectState);
    }

    [Fact]
    public void ResettingTheProgressionFromTheSoundMenuBringsBackTheShippedState()
    {
        Boot(3);
        Level.UnlockOrCompleteUObject("MexicoGIO1");
        PlayerPrefs.SetInt("GameScore", 500);
        string editor = Path.Combine(Persistent, "editor");
        Directory.CreateDirectory(editor);
        // SaveAllUnlockableObjects writes under Assets/Resources relative to the current
        // directory, so that directory is pointed at a scratch folder.
        Directory.SetCurrentDirectory(editor);
        Level.SaveAllUnlockableObjects();
        Assert.Equal(10, Directory.GetFiles(Path.Combine(editor, "Assets", "Resources"), "*.bytes", SearchOption.AllDirectories).Length);
        // Reset deletes the saved level folder and PlayerPrefs and restores the shipped states.
        Cmd("call SoundLevels OnReset");
        Assert.False(Directory.Exists(Game.PersistentBinaryFileLevelPath));
        Assert.False(PlayerPrefs.HasKey("GameScore"));
        Assert.True(U("MexicoGIO2").IS_LOCKED);
        Assert.Equal(UnlockState.Unlocked, U("MexicoGIO1").enumObjectState);
    }
}
