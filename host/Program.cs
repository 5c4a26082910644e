// The host: does Unity's part for the game in src/. It builds the scenes in code, runs the frame loop and feeds
// typed commands to it. Commands: a key name (Escape, O, L, G, Space, ...) presses that key for one frame,
// `click NAME` clicks a button, `type NAME TEXT` types into an input field, `axis X Y` sets the movement axes and
// joysticks, `wait SECONDS` runs the game that long, `show` prints the visible texts and panels, `quit` ends. `--frames N` runs N frames and exits;
// `--prefs FILE` names the PlayerPrefs file (default prefs.txt in the current folder).
using System;
using System.Collections.Concurrent;
using System.Threading;
using CnControls;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = -1;
        string prefs = "prefs.txt";
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
            if (args[i] == "--prefs") prefs = args[i + 1];
        }
        Boot.Start();
        PlayerPrefs.FilePath = prefs;
        if (frames >= 0)
        {
            Engine.Step(frames);
            PlayerPrefs.Save();
            return 0;
        }
        Engine.Step();
        if (Console.IsInputRedirected)
        {
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Command(line.Trim());
        }
        else
        {
            var lines = new BlockingCollection<string>();
            new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); }) { IsBackground = true }.Start();
            while (!Engine.QuitRequested)
            {
                while (lines.TryTake(out var l)) Command(l.Trim());
                Engine.Step();
                Thread.Sleep(16);
            }
        }
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>Runs one typed command, then lets one frame pass so the game reacts.</summary>
    public static void Command(string line)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0].ToLowerInvariant())
        {
            case "quit": Application.Quit(); return;
            case "show":
                Console.WriteLine("--- scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                foreach (var l in Engine.Show()) Console.WriteLine(l);
                return;
            case "wait": Engine.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); return;
            case "click": Engine.Click(rest); break;
            case "type":
                string[] nameText = rest.Split(' ', 2);
                var field = GameObject.Find(nameText[0])?.GetComponent<UnityEngine.UI.InputField>();
                if (field == null) { Console.WriteLine("type: no input field " + nameText[0]); break; }
                field.text = nameText.Length > 1 ? nameText[1] : "";
                field.onEndEdit.Invoke(field.text);
                break;
            case "axis":
                var xy = rest.Split(' ');
                float x = float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture);
                float y = float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture);
                Engine.SetAxis("Horizontal", x);
                Engine.SetAxis("Vertical", y);
                foreach (var stick in UnityEngine.Object.FindObjectsOfType<SimpleJoystick>()) stick.delta = new Vector2(x, y);
                break;
            default:
                if (Enum.TryParse(words[0], true, out KeyCode key)) Engine.PressKey(key);
                else Console.WriteLine("unknown command: " + line);
                break;
        }
        Engine.Step();
    }
}
