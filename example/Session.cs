using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's side of the level: runs one input line (at least one frame) and tells what a player
/// would see change.
/// </summary>
public class Session
{
    /// <summary>
    /// The constructor runs this many frames after loading, before the first line.
    /// </summary>
    public const int START_FRAMES = 2;

    public readonly Level Level;
    private readonly Dictionary<string, string> shown = new Dictionary<string, string>();

    public Session(bool withSteamManager = true, string controller = null)
    {
        Level = Level.Load(withSteamManager, controller);
        Frames(START_FRAMES);
    }

    public void Frames(int count)
    {
        // Stops early once the game asks to quit, so later lines run no frames.
        for (int i = 0; i < count && !EngineHost.QuitRequested; i++) EngineHost.Frame();
    }

    /// <summary>
    /// Column maps to z and row to y, both scaled by GRID_INTERVAL. Column 3, row 2 gives
    /// GridOrigin + (0, 1, 1.5).
    /// </summary>
    public Vector3 GridPoint(float column, float row) => Level.GridOrigin + new Vector3(0, row, column) * Level.GRID_INTERVAL;

    public void Point(float column, float row) =>
        Input.mousePosition = Camera.main.WorldToScreenPoint(GridPoint(column, row));

    /// <summary>Runs one input line and returns what changed on screen.</summary>
    public string Run(string line)
    {
        // A quoted run keeps its spaces and loses its quotes, so button "Play Again" gives two
        // words.
        var words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
        // Blank lines and lines starting with # run no frame and report nothing.
        if (words.Length == 0 || words[0].StartsWith("#")) return "";
        // Invariant culture, so 0.5 parses with a dot on any machine. A missing word throws.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // Key names ignore case.
        KeyCode Key(string word) => Enum.Parse<KeyCode>(word, true);
        var refused = "";
        switch (words[0])
        {
            case "point":
                Point(Number(1), Number(2));
                Frames(1);
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(1), Number(2));
                Frames(1);
                break;
            case "down":
            case "up":
                Input.SetMouseButton((int)Number(1), words[0] == "down");
                Frames(1);
                break;
            // Move, press and release each get their own frame, three frames in all.
            case "click":
                Point(Number(1), Number(2));
                Frames(1);
                Input.SetMouseButton(0, true);
                Frames(1);
                Input.SetMouseButton(0, false);
                Frames(1);
                break;
            case "key":
            case "hold":
                // key presses every named key for one frame. hold takes its last word as a frame
                // count, so hold W A 30 holds W and A for 30 frames.
                var keys = words.Skip(1).Take(words.Length - (words[0] == "key" ? 1 : 2)).Select(Key).ToList();
                keys.ForEach(k => Input.SetKey(k, true));
                Frames(words[0] == "key" ? 1 : (int)Number(words.Length - 1));
                keys.ForEach(k => Input.SetKey(k, false));
                break;
            case "axis":
                Input.SetAxis(words[1], Number(2));
                Frames((int)Number(3));
                Input.SetAxis(words[1], 0);
                break;
            case "button":
                var button = Find<Button>(words[1]);
                // A missing or disabled button is reported, and the frame still runs.
                if (button == null || !button.interactable) refused = "the button " + words[1] + " can't be pressed\n";
                else button.onClick.Invoke();
                Frames(1);
                break;
            case "slider":
                // An unknown name throws for sliders and toggles.
                Find<Slider>(words[1]).value = Number(2);
                Frames(1);
                break;
            case "toggle":
                Find<Toggle>(words[1]).isOn = words[2] == "on";
                Frames(1);
                break;
            case "wait":
                Frames((int)Number(1));
                break;
            default:
                // Runs no frame and leaves the sound log and the screen record untouched.
                return "unknown line: " + line + "\n";
        }
        // Scenery is reported only after wait.
        return refused + Report(words[0] == "wait");
    }

    /// <summary>An active control on the object of that name, spaces and case aside.</summary>
    private static T Find<T>(string name) =>
        UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => Plain(((Component)(object)c).name) == Plain(name));

    private static string Plain(string name) => name.Replace(" ", "").ToLowerInvariant();

    /// <summary>
    /// Reverses GridPoint: z 1.5 and y 1 from the origin give "(3,2)", with at most two decimals.
    /// </summary>
    private string Grid(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.##},{1:0.##})",
        (p.z - Level.GridOrigin.z) / Level.GRID_INTERVAL, (p.y - Level.GridOrigin.y) / Level.GRID_INTERVAL);

    /// <summary>
    /// The ends lie half the z scale along forward each way. A road of z scale 1 centred at (3,2)
    /// facing +z spans (2,2)-(4,2).
    /// </summary>
    private string Span(Transform t) => Grid(t.position - t.forward * t.localScale.z / 2) + "-" + Grid(t.position + t.forward * t.localScale.z / 2);

    /// <summary>What a player sees now, line by line.</summary>
    public Dictionary<string, string> Screen(bool scenery)
    {
        var s = new Dictionary<string, string>();
        var inv = CultureInfo.InvariantCulture;
        var names = new Dictionary<string, int>();
        // Score bar texts are left out here and reported under the leaderboard rows line.
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.transform.parent?.name != "Score Bar(Clone)"))
        {
            // Repeated names are numbered, so a second Score text shows as "text Score #2".
            int n = names[text.name] = names.TryGetValue(text.name, out var k) ? k + 1 : 1;
            s["text " + text.name + (n > 1 ? " #" + n : "")] = text.text + (text.color == Color.white ? "" : " (" + text.color + ")");
        }
        var roads = UnityEngine.Object.FindObjectsOfType<RoadCostContainer>().Select(r => Span(r.transform) + " $" + r.GetRoadCost()).ToList();
        s["roads"] = roads.Count == 0 ? "none" : string.Join(", ", roads);
        var preview = GameObject.Find("Road Preview(Clone)");
        s["preview road"] = preview == null ? "none" : Span(preview.transform);
        var points = Level.GridPoints.GetComponentsInChildren<GridItem>(true);
        s["grid"] = points.Count(p => p.gameObject.activeSelf) + " of " + points.Length + " points shown";
        // Child 1 is the selector.
        var selected = points.Where(p => p.transform.GetChild(1).gameObject.activeSelf).Select(p => Grid(p.transform.position));
        s["selector"] = string.Join(", ", selected.DefaultIfEmpty("none"));
        // A point counts as hovered while its material is named Grid Selected.
        var hovered = points.Where(p => p.GetComponent<MeshRenderer>().material.name == "Grid Selected").Select(p => Grid(p.transform.position));
        s["hover"] = string.Join(", ", hovered.DefaultIfEmpty("none"));
        var body = Level.Car.GetComponent<Rigidbody>();
        // The format {5:0;-0;0} prints an angle that rounds to zero as 0, never -0. A nose
        // pointing down gives a positive tilt.
        s["car"] = string.Format(inv, "z {0:0.0} y {1:0.0} speed {2:0.0} along z tilt {5:0;-0;0} degrees, {3}, {4}", body.transform.position.z,
            body.transform.position.y, body.velocity.z, body.isKinematic ? "frozen" : "driving",
            Level.Car.GetComponent<MeshRenderer>().material.color.a < 1 ? "see-through" : "opaque",
            Math.Atan2(-body.transform.forward.y, body.transform.forward.z) * Mathf.Rad2Deg);
        s["wheels"] = string.Format(inv, "{0:0} rpm", Level.Wheels[0].GetComponent<WheelCollider>().rpm);
        s["engine sound"] = Level.Engine.isPlaying ? "on" : "off";
        var panels = new[] { Level.EscMenu, Level.EndScreen, Level.Leaderboard }.Where(p => p.activeInHierarchy).Select(p => p.name);
        s["open panels"] = string.Join(", ", panels.DefaultIfEmpty("none"));
        s["buttons"] = string.Join(", ", UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.name + (b.interactable ? "" : " (off)")));
        var cam = Level.Camera.transform.position;
        s["camera"] = string.Format(inv, "({0:0.0}, {1:0.0}, {2:0.0}){3}", cam.x, cam.y, cam.z,
            Level.Camera.GetComponent<CameraFollowSmooth>().enabled ? " following the car" : "");
        s["hud stars"] = string.Join(", ", Level.HudStars.Where(h => h.activeInHierarchy)
            .Select(h => h.name + " " + (h.GetComponent<Animator>().state ?? "shown")).DefaultIfEmpty("none"));
        s["end stars"] = string.Join(", ", Level.EndStars.Where(h => h.activeInHierarchy).Select(h => h.name).DefaultIfEmpty("none"));
        s["menu animation"] = Level.EscMenu.GetComponent<Animator>().GetBool("IsOpen") ? "open" : "closed";
        string Mixer(UnityEngine.Audio.AudioMixer m) => m.GetFloat("main", out var v) ? v.ToString(inv) : "not set";
        s["mixers"] = "music " + Mixer(Level.MusicMixer) + ", effects " + Mixer(Level.EffectsMixer);
        var rows = Level.Rows.GetComponentsInChildren<SetScoreBarUI>().Select(r => string.Join(" ", r.GetComponentsInChildren<Text>().Select(t => t.text)));
        s["leaderboard rows"] = string.Join("; ", rows.DefaultIfEmpty("none"));
        if (scenery)
        {
            // For a rotation about z alone, 2·atan2(z, w) is its angle: (0, 0, 0.707, 0.707) gives
            // 90.
            var turned = points.Select(p => p.transform.GetChild(1)).Where(t => t.gameObject.activeSelf)
                .Select(t => string.Format(inv, ", selector turned {0:0} degrees", 2 * Math.Atan2(t.rotation.z, t.rotation.w) * Mathf.Rad2Deg));
            s["scenery"] = string.Format(inv, "boat z {0:0.0}, water offset {1:0.00}", Level.Boat.transform.position.z,
                Level.Water.GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex").x) + turned.FirstOrDefault();
        }
        return s;
    }

    /// <summary>The log of sounds played and every line of the screen that changed since the last report.</summary>
    public string Report(bool scenery = false)
    {
        // Each sound is reported once, then the log is cleared.
        var lines = EngineHost.SoundsPlayed.Select(p => "sound: " + p).ToList();
        EngineHost.SoundsPlayed.Clear();
        var now = Screen(scenery);
        // Only text lines can vanish. A gone text is dropped from the record, so its return is
        // reported again.
        foreach (var gone in shown.Keys.Where(k => k.StartsWith("text ") && !now.ContainsKey(k)).ToList())
        {
            lines.Add(gone + ": (gone)");
            shown.Remove(gone);
        }
        foreach (var (key, value) in now)
        {
            // Unchanged lines are skipped, so the first report lists everything.
            if (shown.TryGetValue(key, out var old) && old == value) continue;
            shown[key] = value;
            lines.Add(key + ": " + value);
        }
        if (EngineHost.QuitRequested) lines.Add("the game has quit");
        return string.Join("", lines.Select(l => l + "\n"));
    }
}
