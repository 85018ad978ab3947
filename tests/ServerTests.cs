using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountTests : SceneTest
{
    /// <summary>
    /// Counts live on a server shared by all tests, so tests compare against a baseline instead of
    /// absolute values.
    /// </summary>
    int Count(string task) { return Server.Counts.TryGetValue(task, out int n) ? n : 0; }

    [Fact]
    public void ANewDeviceIsCreatedWithItsLocationAndGetsBackWhatItBought()
    {
        int creates = Count("CREATE_USER");
        Engine.Run(() => UserPlayerManager.GetInstance());
        Engine.Frames(3);
        // A first connection creates one user and sends the location from LocationService.Setting.
        Assert.Contains("Log: Robin: First Connection", Logs);
        Assert.Equal(creates + 1, Count("CREATE_USER"));
        Assert.Contains("Log: location 19.43,-99.13", Logs);
        Assert.Contains("Log: Location Sended", Logs);

        // Buys SNYDER on the server. After the reload, the player manager restores only what was
        // bought: SNYDER is unlocked and saved, and DANTE stays locked.
        Engine.Run(() => StoreManager.GetInstance().StablishConnetcionToServer("SNYDER", true));
        Engine.Frames(2);
        // Reset clears in-memory state, so Content.Register must run again before the catalogue is
        // used.
        Engine.Reset();
        Content.Register();
        Engine.Run(() => UserPlayerManager.GetInstance());
        Engine.Frames(3);
        Assert.Contains("Log: Robin: Success", Logs);
        Assert.False(Level.dicAllObjects["SNYDER"].unlockedObject.IS_LOCKED);
        Assert.True(System.IO.File.Exists(Bravotec.Constants.Game.PersistentBinaryFileCharacterPath + "SNYDER.bytes"));
        Assert.True(Level.dicAllObjects["DANTE"].unlockedObject.IS_LOCKED);
    }

    [Fact]
    public void OfflineTheAccountWaitsForAConnection()
    {
        // Offline, the manager never asks USER_EXISTS. It asks exactly once when the connection
        // returns.
        Engine.InternetReachable = false;
        int asks = Count("USER_EXISTS");
        Engine.Run(() => UserPlayerManager.GetInstance());
        Engine.Frames(5);
        Assert.Equal(asks, Count("USER_EXISTS"));
        Engine.InternetReachable = true;
        Engine.Frames(5);
        Assert.Equal(asks + 1, Count("USER_EXISTS"));
    }
}

public class EventTests : SceneTest
{
    [Fact]
    public void TheTitleMenuShowsTheServersEvent()
    {
        // Booted offline, the event buttons stay hidden until a connection lets the event be
        // fetched.
        Engine.InternetReachable = false;
        Boot(5);
        Assert.False(Active("EventButtons"));
        Engine.InternetReachable = true;
        Cmd("wait 1");
        Assert.True(Active("EventButtons"));
        MiniGameEvent ev = UserPlayerManager.GetInstance().Mini_Game_Event;
        // Title, duration and date come from the event file the server was started with.
        Assert.Equal("Street Cup", ev.Title);
        Assert.Equal(60, ev.MiniGameDuration);
        Assert.Equal(new DateTime(2027, 6, 30), ev.dateTime);
        Cmd("call MiniGameTitle OpenAboutEvent");
        Assert.Equal("Street Cup", TextOf("EventTitle"));
        // The about screen replaces the title screen, and GoToTitleScreen reverses that.
        Assert.False(Active("Canvas/TitleScreen"));
        Cmd("call MiniGameTitle GoToTitleScreen");
        Assert.False(Active("AboutEventScreen"));
        Assert.True(Active("Canvas/TitleScreen"));
    }

    static void Fill(string name, string email, string password, string confirmation)
    {
        Cmd("type RegisterUserName " + name);
        Cmd("type RegisterEmail " + email);
        Cmd("type RegisterPassword " + password);
        Cmd("type RegisterPasswordConfirmation " + confirmation);
        Cmd("call MiniGameTitle Register");
        Cmd("frames 2");
    }

    [Fact]
    public void RegistrationAndLogInCheckTheirFieldsAndTheServersAnswer()
    {
        // A unique name per run, because the shared server keeps registrations across tests.
        string name = "player" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Boot(5);
        Cmd("call MiniGameTitle OpenEventRegister");
        // Checks go in order: empty fields, password mismatch, email format, then the server's
        // answer.
        Cmd("call MiniGameTitle Register");
        Assert.Equal("Please fill in every field.", TextOf("GenericPopUpText"));
        Fill(name, name + "@mail.test", "secret", "secreto");
        Assert.Equal("The passwords do not match.", TextOf("GenericPopUpText"));
        Fill(name, "not-an-address", "secret", "secret");
        Assert.Equal("That email address is not valid.", TextOf("GenericPopUpText"));
        Fill(name, name + "@mail.test", "secret", "secret");
        Cmd("wait 1");
        // A successful registration loads scene 3 and stores the user name.
        Assert.Equal(3, Engine.LoadedSceneIndex);
        Assert.Equal(name, UserPlayerManager.GetInstance().USERNAME);

        Engine.Reset();
        Content.Register();
        Boot(5);
        // After the reload the server still holds the name and email. Each duplicate gets its own
        // message, and no name is stored.
        Fill(name, "other@mail.test", "x", "x");
        Assert.Equal("That user name is taken.", TextOf("GenericPopUpText"));
        Fill("new" + name, name + "@mail.test", "x", "x");
        Assert.Equal("That email address is already registered.", TextOf("GenericPopUpText"));
        Assert.Empty(UserPlayerManager.GetInstance().USERNAME);

        Cmd("call MiniGameTitle LogIn");
        Assert.Equal("Please fill in every field.", TextOf("GenericPopUpText"));
        Cmd("type LogInUserName " + name);
        Cmd("type LogInPassword wrong");
        Cmd("call MiniGameTitle LogIn");
        Cmd("frames 2");
        Assert.Equal("Wrong user name or password.", TextOf("GenericPopUpText"));
        Assert.Empty(UserPlayerManager.GetInstance().USERNAME);
        Cmd("type LogInPassword secret");
        // Offline, even the right password reports the server unreachable and stays on scene 0.
        // Retrying online logs in.
        Cmd("network off");
        Cmd("call MiniGameTitle LogIn");
        Cmd("frames 2");
        Assert.Equal("The server could not be reached. Please try again.", TextOf("GenericPopUpText"));
        Assert.Equal(0, Engine.LoadedSceneIndex);
        Cmd("network on");
        Cmd("call MiniGameTitle LogIn");
        Cmd("wait 1");
        Assert.Equal(3, Engine.LoadedSceneIndex);
        Assert.Equal(name, UserPlayerManager.GetInstance().USERNAME);
    }

    [Fact]
    public void TheLeaderboardListsTheBestEventScoresInOrder()
    {
        Boot(5);
        Engine.LoadScene("CoreMiniGame");
        Engine.Step();
        // Three scores for two names. Only each name's best is listed, so "first" shows 999999,
        // not 5. High scores keep these at the top of a shared board.
        Engine.Run(() => BaseManager<MiniGameLevel>.GetInstance().EventConnetcionToServer("second", 999998));
        Engine.Run(() => BaseManager<MiniGameLevel>.GetInstance().EventConnetcionToServer("first", 999999));
        Engine.Run(() => BaseManager<MiniGameLevel>.GetInstance().EventConnetcionToServer("first", 5));
        Engine.Frames(4);
        Assert.True(Active("LeaderboardScreen"));
        Assert.Equal("1", TextOf("Ranking1/Rank"));
        Assert.Equal("first", TextOf("Ranking1/UserName"));
        Assert.Equal("999999", TextOf("Ranking1/Score"));
        Assert.Equal("second", TextOf("Ranking2/UserName"));
        Assert.True(Active("Ranking2"));
    }
}

public class NoEventTests : SceneTest
{
    /// <summary>
    /// Uses the server started with no event settings.
    /// </summary>
    public NoEventTests() : base(false) { }

    [Fact]
    public void WithNoEventTheEventButtonsStayHidden()
    {
        Boot(5);
        Assert.False(Active("EventButtons"));
        // With no event the field stays null and nothing is logged as an error.
        Assert.Null(UserPlayerManager.GetInstance().Mini_Game_Event);
        Assert.Empty(Errors);
    }
}
