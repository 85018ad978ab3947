using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    GameObject Player { get { return GameObject.Find("_Player/GIO"); } }
    GameObject CurrentBall { get { return Player.GetComponent<GamePlayer>().objBall.First(b => b.activeSelf); } }
    /// <summary>
    /// A task the server never saw counts as 0, so tests can compare before and after values even
    /// on the first call.
    /// </summary>
    int Count(string task) { return Server.Counts.TryGetValue(task, out int n) ? n : 0; }

    [Fact]
    public void LoadLevelPlacesTheLevelTheCharacterAndTheBasket()
    {
        PlayLevel("GIO", "MexicoGIO1");
        Assert.Equal(new Vector3(2f, -2.5f, 0), GameObject.Find("_Objects/WoodBlock").transform.position);
        Assert.Equal(new Vector3(6f, -2f, 0), GameObject.Find("_Scene/Tire").transform.position);
        Assert.Equal(new Vector3(-7f, -2.62f, 0), Player.transform.position);
        Assert.True(SoundManager.GetInstance().IsSoundPlaying("MexicoAmbience"));
        Assert.False(Active("_LevelOverlay"));
        // The six baskets add up to 3 + 2 + 1 = 6 balls, which is how many the failing test kicks.
        Assert.Equal(new[] { "3", "2", "0", "0", "1", "0" }, new[] { "Normal", "Soccer", "Beach", "Rugby", "Bowling", "Bomb" }.Select(b => TextOf(b + "BallText")));
        Assert.False(Active("LockNormalBall"));
        Assert.True(Active("LockBeachBall"));
        Assert.IsType<CoreGame>(GeneralGameManager.GetInstance().GetGeneralManagerState());
        Assert.Equal("Normal Ball", CurrentBall.name);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheTestLevelStartsStraightFromCoreGame()
    {
        Program.StartLevel("MexicoSNYDER1");
        Cmd("frames 3");
        Assert.Equal("MexicoSNYDER1", Level.LevelSelected);
        Assert.NotNull(GameObject.Find("_Player/SNYDER"));
        // Starting straight in CoreGame leaves the StartObject without its component.
        Assert.Null(GameObject.Find("StartObject").GetComponent<StartObject>());
        Kick(GameObject.Find("_Player/SNYDER"));
        Assert.Empty(Errors);
    }

    [Fact]
    public void AimingAndKickingLaunchTheBallOnItsFirstContact()
    {
        PlayLevel("GIO", "MexicoGIO1");
        Cmd("call _UIManager SelectBall \"Soccer Ball\"");
        Assert.Equal("Soccer Ball", CurrentBall.name);
        Cmd("call _UIManager SelectBall \"Beach Ball\"");
        Assert.True(Active("StoreWindow"));
        Cmd("active StoreWindow false");

        Vector2 p = Player.transform.position;
        Material fill = Find("_Helper/Kick_Arrow(Clone)/Fill").GetComponent<SpriteRenderer>().material;
        Cmd("touch began " + Screen(p));
        Assert.True(Active("Kick_Arrow(Clone)"));
        // Touch 0 also acts as the mouse: the player gets OnMouseDrag and OnMouseUp through MyObject.
        InputManager.GetInstance().enabled = false;
        Cmd("touch moved " + Screen(p + new Vector2(1.5f, 1.2f)));
        // The arrow's fill offset grows with the drag and drops back to 0 on release.
        Assert.True(fill.GetFloat("_Offset") > 0f);
        Cmd("touch ended " + Screen(p + new Vector2(1.5f, 1.2f)));
        // Input is re-enabled before the frames run, so later touches go through InputManager
        // again.
        InputManager.GetInstance().enabled = true;
        Assert.Equal(0f, fill.GetFloat("_Offset"));
        Assert.False(Active("Kick_Arrow(Clone)"));
        Cmd("frames 2");

        GameObject ball = Find("_Player/GIO/Soccer Ball");
        Assert.False(ball.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Equal("1", TextOf("SoccerBallText"));
        Assert.True(Level.LOCK_BALLS_GUI);
        // Kicking only stores the launch. The force is added on the first contact.
        Assert.Empty(ball.GetComponent<Rigidbody2D>().forcesAdded);
        Cmd("collide \"Soccer Ball\" WoodBlock");
        Vector2 force = ball.GetComponent<Rigidbody2D>().forcesAdded.Single();
        // The drag of (1.5, 1.2) times 300 gives a force of (450, 360).
        Assert.Equal(1.5f * 300f, force.x, 2);
        Assert.Equal(1.2f * 300f, force.y, 2);
        Cmd("frames 4");
        Assert.True(Find("WoodBlock").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Damaged"));
        // The block must reach its Damaged state before its -10 shows up in the damage score.
        Assert.Equal(-10, Level.LEVEL_SCORE_DAMAGE);
    }

    [Fact]
    public void HittingTheTireWinsScoresSavesAndUnlocksTheNextLevel()
    {
        PlayLevel("GIO", "MexicoGIO1");
        // The count is taken first because the server's counts carry over from earlier tests.
        int saves = Count("SAVE_SCORE");
        Kick(Player);
        Cmd("collide \"Normal Ball\" WoodBlock");
        Cmd("trigger \"Normal Ball\" Goal");
        Cmd("frames 3");
        Assert.True(Active("PopUpComplete"));
        // One ball of six used: three stars on (100 hit points - (-10) damage).
        Assert.Equal("330", TextOf("ScoreLabel"));
        Assert.Equal(330, PlayerPrefs.GetInt("GameScore"));
        Assert.Equal(saves + 1, Count("SAVE_SCORE"));
        Assert.False(Level.dicAllObjects["MexicoGIO2"].unlockedObject.IS_LOCKED);
        Assert.Equal(UnlockState.Complete, Level.dicAllObjects["MexicoGIO1"].unlockedObject.enumObjectState);
        Assert.Contains(Logs, l => l.Contains("SHOW AD win"));

        // With false, the used ball stays spent: 3 - 1 = 2 normal balls.
        Cmd("call _UIManager RestartGame false");
        Assert.Equal("2", TextOf("NormalBallText"));

        Cmd("call _UIManager FacebookBrag");
        // The brag message reuses the saved score of 330.
        Assert.Contains("Log: Facebook stand-in: feed post 'I scored 330 points!' - MexicoGIO1 - ", Logs);
    }

    [Fact]
    public void UsingEveryBallFailsAndRestartingBringsTheLevelBack()
    {
        PlayLevel("GIO", "MexicoGIO1");
        for (int i = 0; i < 6; i++)
        {
            Assert.False(Active("PopUpFailed"));
            string ball = CurrentBall.name;
            Kick(Player);
            Cmd("collide \"" + ball + "\" WoodBlock");
            // Each ball is given time to settle before the next kick. After the sixth, the failed
            // popup shows.
            Cmd("wait 3.2");
        }
        Assert.True(Active("PopUpFailed"));
        Assert.Contains(Logs, l => l.Contains("SHOW AD loose"));
        Assert.True(Find("WoodBlock").GetComponent<MaterialObject>().IS_DESTROYED);

        // With true, the basket is refilled to the level's own 3 normal balls.
        Cmd("call _UIManager RestartGame true");
        Cmd("frames 10");
        Assert.False(Active("PopUpFailed"));
        Assert.Equal("3", TextOf("NormalBallText"));
        Assert.False(Find("WoodBlock").GetComponent<MaterialObject>().IS_DESTROYED);
        Assert.Equal(new Vector3(2f, -2.5f, 0), Find("WoodBlock").transform.position);
        Assert.Equal("Normal Ball", CurrentBall.name);
        // Restart ads show only on every third restart, so the first two restarts show none.
        Assert.Equal(0, LogCount("SHOW AD restart"));
        Cmd("call _UIManager RestartGame true");
        Cmd("call _UIManager RestartGame true");
        Assert.Equal(1, LogCount("SHOW AD restart"));
    }

    [Fact]
    public void TheNextLevelAndTheWayBackToTheLevelSelection()
    {
        PlayLevel("GIO", "MexicoGIO1");
        // KillLevel completes the level without any kick.
        Cmd("call KillTheLevel KillLevel");
        Assert.True(Active("PopUpComplete"));
        Cmd("call _UIManager NextLevel");
        Cmd("frames 3");
        Assert.Equal("MexicoGIO2", Level.LevelSelected);
        Assert.False(Active("PopUpComplete"));
        // Loading the next level replaces the objects of the previous level instead of adding to
        // them.
        Assert.Single(Level.LevelObjects, o => o.name == "WoodBlock");
        Assert.NotNull(Player);

        Cmd("call _UIManager ExitGame");
        Cmd("wait 1");
        // Scene index 0 is the menu, which opens on the level selection.
        Assert.Equal(0, Engine.LoadedSceneIndex);
        Assert.True(Active("LevelSelectionScreen"));
        Assert.False(Active("Canvas/TitleScreen"));
        Assert.True(Active("LevelContent/MexicoGIO1/CheckMark"));
        Assert.False(Active("LevelContent/MexicoGIO2/PadLock"));
        Assert.Equal("GIO", TextOf("AboutName"));
    }

    [Fact]
    public void TheStoragePopupMovesStoredBallsIntoTheBasket()
    {
        PlayLevel("GIO", "MexicoGIO1");
        StoreManager.GetInstance().AddOrRemoveBallsTo(BallType.Normal, 3);
        StoreManager.GetInstance().AddOrRemoveBallsTo(BallType.Beach, 1);
        Cmd("call StorageConsumablePopUp OpenPopUp");
        Assert.Equal("X3", TextOf("NormalBallRow/Storage"));
        // Only the 3 stored balls can move, so five gives leave the basket at 3 + 3 = 6.
        for (int i = 0; i < 5; i++) Cmd("call StorageConsumablePopUp GiveBalls 0");
        Assert.Equal("X0", TextOf("NormalBallRow/Storage"));
        Assert.Equal("6", TextOf("NormalBallRow/InGame"));
        Cmd("call StorageConsumablePopUp TakeBalls 0");
        Cmd("call StorageConsumablePopUp TakeBalls 1");
        // Only the take on row 0 moves a normal ball back, giving storage X1 and a basket of 6 - 1
        // = 5.
        Assert.Equal("X1", TextOf("NormalBallRow/Storage"));
        Cmd("call StorageConsumablePopUp GiveBalls 2");
        Cmd("call StorageConsumablePopUp Accept");
        Assert.False(Active("StorageConsumablePopUp"));
        Assert.Equal("5", TextOf("NormalBallText"));
        Assert.Equal("1", TextOf("BeachBallText"));
        Assert.Equal(1, StoreManager.GetInstance().GetStorageBallQuantity(BallType.Normal));
        // Accept saves the storage count under the ball's name.
        Assert.Equal(1, PlayerPrefs.GetInt("Normal Ball"));

        Cmd("call StorageConsumablePopUp OpenPopUp");
        Cmd("call StorageConsumablePopUp GiveBalls 0");
        // Cancel drops the pending moves, so both the storage and the basket keep their accepted
        // counts.
        Cmd("call StorageConsumablePopUp Cancel");
        Assert.Equal(1, StoreManager.GetInstance().GetStorageBallQuantity(BallType.Normal));
        Assert.Equal("5", TextOf("NormalBallText"));
    }

    [Fact]
    public void TheStoreWindowNeedsTheNetworkAndShowsThePackages()
    {
        PlayLevel("GIO", "MexicoGIO1");
        Cmd("network off");
        Cmd("call _UIManager OpenStore");
        // With no network, the store window stays closed and the no-internet popup shows in its
        // place.
        Assert.True(Active("NoInternetPopUp"));
        Assert.False(Active("StoreWindow"));
        Cmd("network on");
        int opens = Count("STORE_OPEN"), clicks = Count("PACK_CLICKED");
        Cmd("call _UIManager OpenStore");
        Cmd("frames 1");
        Assert.True(Active("StoreWindow"));
        Assert.Equal(opens + 1, Count("STORE_OPEN"));
        SelectableStorePackage first = Find("Package1").GetComponent<SelectableStorePackage>();
        Assert.Equal("Normal Pack", first.PackageName);
        // A width of 128 shows that the downloaded image was assigned, not a placeholder.
        Assert.Equal(128, first.PackageImageRef.sprite.texture.width);

        Cmd("call Package1 OnClicked");
        Cmd("frames 1");
        Assert.True(Active("PopUpBallInfo"));
        Assert.Equal("$0.99", TextOf("PopUpBallInfo/Price"));
        Assert.Equal("X 10", TextOf("PackageInfoContent/Normal Ball/BallText"));
        Assert.Equal("Soccer Ball", Find("PackageInfoContent/Soccer Ball/BallImage").GetComponent<Image>().sprite.name);
        Assert.Equal(clicks + 1, Count("PACK_CLICKED"));

        // A button hands ClearChildrens its object; the next package then lists only its own rows.
        Cmd("call StoreWindow ClearChildrens PackageInfoContent");
        Cmd("active PopUpBallInfo false");
        Cmd("call Package6 OnClicked");
        Assert.Equal(new[] { "Bomb Ball", "Normal Ball" }, Find("PackageInfoContent").transform.Cast<Transform>().Select(t => t.name).OrderBy(n => n));
        Assert.Equal("X 5", TextOf("PackageInfoContent/Bomb Ball/BallText"));
        Assert.DoesNotContain(Errors, l => true);
        // A package name that is not known only logs a message. It does not add an error.
        Engine.Run(() => Find("StoreWindow").GetComponent<StoreWindow>().DisplayPackageInfo("No Pack"));
        Assert.Contains("Log: Dev: StoreWindow, no se encontro el paquete a comprar", Logs);
    }
}
