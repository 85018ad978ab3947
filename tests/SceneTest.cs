using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game through the host's scenes and commands, against the server stand-in started in this process
/// (one with the shipped event settings, one with none).
/// </summary>
public abstract class SceneTest : GameTest
{
    static GameServer withEvent, noEvent;
    static string withEventUrl, noEventUrl;
    protected static GameServer Server { get { Start(); return withEvent; } }

    static void Start()
    {
        if (withEvent != null) return;
        withEvent = new GameServer(Path.Combine(Root, "stubs", "Server", "event.json"));
        withEventUrl = withEvent.Start("http://127.0.0.1:0");
        noEvent = new GameServer(null);
        noEventUrl = noEvent.Start("http://127.0.0.1:0");
    }

    protected SceneTest(bool eventRunning = true)
    {
        Start();
        Environment.SetEnvironmentVariable("http_proxy", eventRunning ? withEventUrl : noEventUrl);
        LocationService.Setting = "19.43,-99.13";
        Content.Register();
    }

    /// <summary>Scene 0, then frames enough for the store's six packages to arrive.</summary>
    protected void Boot(int frames = 70)
    {
        Engine.LoadScene("TitleScreen");
        Engine.Frames(frames);
    }

    protected static void Cmd(string line) { Program.Command(Program.Split(line)); }

    protected static GameObject Find(string name) { return Engine.Find(name, true); }
    protected static string TextOf(string name) { return Find(name).GetComponent<Text>().text; }
    protected static bool Active(string name) { GameObject go = GameObject.Find(name); return go != null; }
    protected static LevelGameManager Level { get { return LevelGameManager.GetInstance(); } }

    /// <summary>Where a world point is on the screen of the main camera.</summary>
    protected static string Screen(Vector2 world)
    {
        Vector3 origin = Camera.main.ScreenToWorldPoint(Vector3.zero);
        float unit = 2f * Camera.main.orthographicSize / UnityEngine.Screen.height;
        return ((world.x - origin.x) / unit).ToString(System.Globalization.CultureInfo.InvariantCulture) + " "
            + ((world.y - origin.y) / unit).ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>Title -> character -> Mexico -> level, as a player's presses; the level is loaded when this returns.</summary>
    protected void PlayLevel(string character, string level)
    {
        Boot();
        Cmd("call CharacterList PopulateScrollableList");
        Cmd("active TitleScreen false");
        Cmd("active CharacterSelectionScreen true");
        Cmd("call Content/" + character + " OnClick");
        Cmd("active AboutCharacterScreen false");
        Cmd("active MapScreen true");
        Cmd("call Mexico OnClick");
        Cmd("call LevelContent/" + level + " OnClick");
        Cmd("wait 3");
    }

    /// <summary>Touch began, moved and ended on the player, dragged up and to the right.</summary>
    protected void Kick(GameObject player)
    {
        Vector2 p = player.transform.position;
        Cmd("touch began " + Screen(p));
        Cmd("touch moved " + Screen(p + new Vector2(1.5f, 1.2f)));
        Cmd("touch ended " + Screen(p + new Vector2(1.5f, 1.2f)));
        Cmd("frames 2");
    }

    protected int LogCount(string text) { return Logs.Count(l => l.Contains(text)); }
}
