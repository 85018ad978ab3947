using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from an empty world: the shipped Resources, an empty persistent folder (one for the whole run,
/// since Bravotec.Constants.Game reads it once), English, online, a new device, no billing or Facebook state.
/// </summary>
public abstract class GameTest : IDisposable
{
    public static readonly string Root = FindRoot();
    public static readonly string Persistent = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
    public static readonly string ShippedResources = Path.Combine(Root, "Assets", "Resources");
    protected readonly List<string> Logs = new List<string>();
    readonly string startDir = Directory.GetCurrentDirectory();

    static GameTest() { Engine.PersistentDataPath = Persistent; }

    static string FindRoot()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Assembly-CSharp.csproj"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }

    protected GameTest()
    {
        Engine.Reset();
        if (Directory.Exists(Persistent)) Directory.Delete(Persistent, true);
        Directory.CreateDirectory(Persistent);
        Engine.ResourcesPath = ShippedResources;
        Engine.InternetReachable = true;
        Engine.DeviceId = Guid.NewGuid().ToString("N");
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        Unibiller.ResetForTest();
        FB.ResetForTest();
        ChartboostSDK.Chartboost.ResetForTest();
        Application.logMessageReceived += Capture;
    }

    void Capture(string message, string stack, LogType type) { Logs.Add(type + ": " + message); }

    protected IEnumerable<string> Errors { get { return Logs.Where(l => l.StartsWith("Error") || l.StartsWith("Exception")); } }

    public virtual void Dispose()
    {
        Application.logMessageReceived -= Capture;
        Directory.SetCurrentDirectory(startDir);
    }

    /// <summary>A live object with the component (as a scene would hold it).</summary>
    protected static T Make<T>(string name, GameObject parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }
}
