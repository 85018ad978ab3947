// Stand-in for the Reporter log-viewer plug-in: counts what Debug logs and draws the counts when they changed.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    int logs, warnings, errors;
    string drawn = string.Empty;

    /// <summary>What the last draw showed.</summary>
    public string Drawn { get { return drawn; } }

    void Awake() { Application.logMessageReceived += Count; }

    void Count(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Log) logs++;
        else if (type == LogType.Warning) warnings++;
        else errors++;
    }

    public void OnGUIDraw()
    {
        string text = "Reporter: " + logs + " logs, " + warnings + " warnings, " + errors + " errors";
        if (text == drawn) return;
        drawn = text;
        System.Console.WriteLine(text);
    }
}
