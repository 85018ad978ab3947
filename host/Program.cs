// The short example that plays Unity's part: it registers the scenes and prefabs, starts scene 0 (or a level
// straight away with --test-level NAME, as in the editor), runs frames and reads a player's commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        string dir = AppContext.BaseDirectory;
        while (dir != null && !File.Exists(Path.Combine(dir, "Assembly-CSharp.csproj"))) dir = Path.GetDirectoryName(dir);
        if (dir != null) Engine.ResourcesPath = Path.Combine(dir, "Assets", "Resources");
        Content.Register();

        int test = Array.IndexOf(args, "--test-level");
        // --test-level with no name after it falls back to the title screen.
        if (test >= 0 && test + 1 < args.Length) StartLevel(args[test + 1]);
        else Engine.LoadScene("TitleScreen");
        // One frame runs before the first command is read.
        Engine.Step();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines and lines starting with # are skipped and not echoed.
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            if (!Command(Split(line))) break;
        }
        Engine.Quit();
        return 0;
    }

    /// <summary>Starts CoreGame with StartObject.TestLevel set, as a developer does in the editor.</summary>
    public static void StartLevel(string level)
    {
        Engine.LoadScene("CoreGame");
        StartObject start = GameObject.Find("StartObject").GetComponent<StartObject>();
        // Set after loading but before Main's first Step, so the first frame already sees the test
        // level.
        start.TestLevel = true;
        start.levelName = level;
    }

    public static List<string> Split(string line)
    {
        List<string> parts = new List<string>();
        bool quoted = false;
        string current = string.Empty;
        // Quotes toggle and are dropped, keeping spaces inside them: type Name "a b" gives type,
        // Name, a b. Runs of spaces make no empty parts.
        foreach (char c in line.Trim())
        {
            if (c == '"') { quoted = !quoted; continue; }
            if (c == ' ' && !quoted) { if (current.Length > 0) parts.Add(current); current = string.Empty; continue; }
            current += c;
        }
        if (current.Length > 0) parts.Add(current);
        return parts;
    }

    static GameObject Target(string name)
    {
        GameObject go = Engine.Find(name, true);
        if (go == null) Console.WriteLine("no object " + name);
        return go;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Runs one command; false ends the session.</summary>
    public static bool Command(IList<string> c)
    {
        GameObject go;
        switch (c[0])
        {
            case "frames": Engine.Frames(int.Parse(c[1])); break;
            case "wait": Engine.Wait(F(c[1])); break;
            case "call":
                // Words after the method name are rejoined with single spaces; with none, null is
                // passed.
                if ((go = Target(c[1])) != null) Engine.Run(() => go.SendMessage(c[2], c.Count > 3 ? string.Join(" ", c.Skip(3)) : null));
                Engine.Step();
                break;
            case "active":
                if ((go = Target(c[1])) != null) Engine.Run(() => go.SetActive(c[2] == "true"));
                break;
            case "type":
                if ((go = Target(c[1])) == null) break;
                if (go.GetComponent<Slider>() != null) Engine.Run(() => go.GetComponent<Slider>().value = F(c[2]));
                else go.GetComponent<InputField>().text = c.Count > 2 ? string.Join(" ", c.Skip(2)) : string.Empty;
                break;
            case "touch":
                List<Touch> touches = new List<Touch>();
                // Touches come in threes: phase (any case), x, y; a trailing incomplete group is
                // ignored.
                for (int i = 1; i + 2 < c.Count; i += 3)
                    touches.Add(new Touch { phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), c[i], true), position = new Vector2(F(c[i + 1]), F(c[i + 2])) });
                Input.touches = touches.ToArray();
                Engine.Step();
                break;
            case "collide":
            case "trigger":
                GameObject a = Target(c[1]), b = Target(c[2]);
                if (a != null && b != null) { if (c[0] == "collide") Engine.Collide(a, b); else Engine.Trigger(a, b); }
                Engine.Step();
                break;
            // Anything other than on turns the network off.
            case "network": Engine.InternetReachable = c[1] == "on"; break;
            case "screen": Screen(); break;
            case "quit": return false;
            default: Console.WriteLine("unknown command " + c[0]); break;
        }
        return true;
    }

    /// <summary>Prints what a player would see: every active Text, InputField, UI image, world text and popup, the sprites
    /// shown in the world (which ball is ready) and the camera's zoom.</summary>
    static void Screen()
    {
        foreach (GameObject go in AllActive())
        {
            Text t = go.GetComponent<Text>();
            InputField f = go.GetComponent<InputField>();
            SpriteRenderer s = go.GetComponent<SpriteRenderer>();
            Image i = go.GetComponent<Image>();
            TextMesh m = go.GetComponent<TextMesh>();
            if (t != null && t.enabled && t.text.Length > 0) Console.WriteLine("  [text] " + PathOf(go) + ": " + t.text);
            if (f != null) Console.WriteLine("  [input] " + PathOf(go) + ": " + f.text);
            if (i != null && i.enabled && i.sprite != null) Console.WriteLine("  [image] " + PathOf(go) + ": " + (i.sprite.texture == null ? i.sprite.name : "texture " + i.sprite.texture.width + "x" + i.sprite.texture.height));
            if (m != null && !string.IsNullOrEmpty(m.text)) Console.WriteLine("  [text] " + PathOf(go) + ": " + m.text);
            // Popups are found by name, case-insensitively, whether or not they hold text.
            if (go.name.IndexOf("popup", StringComparison.OrdinalIgnoreCase) >= 0) Console.WriteLine("  [popup] " + PathOf(go));
            if (s != null && s.enabled && go.GetComponent<MyObject>() != null) Console.WriteLine("  [sprite] " + PathOf(go));
        }
        if (Camera.main != null) Console.WriteLine("  [camera] orthographicSize " + Camera.main.orthographicSize.ToString("0.00", CultureInfo.InvariantCulture));
    }

    static IEnumerable<GameObject> AllActive()
    {
        // Only objects under these roots are ever listed.
        foreach (string root in new[] { "Canvas", "_UIManager", "_LevelOverlay", "_Player", "MiniGamePlayer", "Empty" })
        {
            GameObject r = Engine.Find(root, false);
            if (r != null) foreach (GameObject g in Tree(r)) yield return g;
        }
    }

    static IEnumerable<GameObject> Tree(GameObject go)
    {
        // An inactive object or one at a local y of 2000 or more either way hides its whole
        // subtree, such as BuyCharacterPopUp at -2109.
        if (!go.activeInHierarchy || Mathf.Abs(go.transform.localPosition.y) >= 2000) yield break;
        yield return go;
        foreach (Transform child in go.transform) foreach (GameObject g in Tree(child.gameObject)) yield return g;
    }

    /// <summary>
    /// Gives paths such as Canvas/TitleScreen/PlayButton.
    /// </summary>
    static string PathOf(GameObject go) { return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name; }
}
