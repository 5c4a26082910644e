// The host: does Unity's part for the game in src/. It builds the scenes in code, runs the frame loop and feeds
// typed commands to it. Commands: a key name (Escape, O, L, G, Space, ...) presses that key for one frame,
// `click NAME` clicks a button, `type NAME TEXT` types into an input field, `axis X Y` sets the movement axes and
// joysticks, `touch A, B` makes two objects' colliders meet (as Unity's physics would), `wait SECONDS` runs the game
// that long, `show` prints the visible texts and panels and the texts over the fighters, `quit` ends. `--frames N` runs
// N frames and exits; `--prefs FILE` names the PlayerPrefs file (default prefs.txt in the current folder); `--scene NAME`
// opens that scene instead of the Preloader.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using CnControls;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = -1;
        string prefs = "prefs.txt", scene = "Preloader";
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
            if (args[i] == "--prefs") prefs = args[i + 1];
            if (args[i] == "--scene") scene = args[i + 1];
        }
        Boot.Start(scene, prefs);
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
                foreach (var mesh in UnityEngine.Object.FindObjectsOfType<TextMesh>())
                    if (mesh.text != "") Console.WriteLine("world " + mesh.transform.root.name + ": " + Plain(mesh.text).Replace('\n', ' '));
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
            case "touch":
                string[] pair = rest.Split(',');
                var a = Named(pair[0].Trim());
                var b = pair.Length == 2 ? Named(pair[1].Trim()) : null;
                if (a == null || b == null) { Console.WriteLine("touch: no object " + (a == null ? pair[0] : pair.Length == 2 ? pair[1] : "after a comma").Trim()); return; }
                // A loose body (a fired bullet or rocket) is where its flight would bring it: at B.
                if (a.transform.parent == null && a.GetComponent<Rigidbody2D>() != null) a.transform.position = b.transform.position;
                Vector2 pa = a.transform.position, pb = b.transform.position;
                Touch(a, b, (pa + pb) / 2, pa - pb);
                Touch(b, a, (pa + pb) / 2, pb - pa);
                break;
            default:
                if (Enum.TryParse(words[0], true, out KeyCode key)) Engine.PressKey(key);
                else Console.WriteLine("unknown command: " + line);
                break;
        }
        Engine.Step();
    }

    /// <summary>Rich-text tags dropped, as the text shows on screen.</summary>
    static string Plain(string text) => Regex.Replace(text, "<[^>]*>", "");

    /// <summary>The collider of NAME or NAME/PART: NAME is a fighter by the name shown over it, else any active object by
    /// its name; PART is an object under it by its name. The object's own collider, else the first one under it.</summary>
    static Collider2D Named(string path)
    {
        string[] parts = path.Split('/', 2);
        var mesh = UnityEngine.Object.FindObjectsOfType<TextMesh>().FirstOrDefault(m => Plain(m.text).Split('\n')[0].Trim() == parts[0]);
        var root = mesh != null ? mesh.transform.root.gameObject : GameObject.Find(parts[0]);
        var part = parts.Length == 1 ? root?.transform : root?.GetComponentsInChildren<Transform>().FirstOrDefault(t => t.name == parts[1]);
        return part == null ? null : part.GetComponent<Collider2D>() ?? part.GetComponentInChildren<Collider2D>();
    }

    /// <summary>What Unity sends one side of a contact: OnTriggerEnter2D when either collider is a trigger, else
    /// OnCollisionEnter2D with the other's collider and the contact point; disabled behaviours get it too.</summary>
    static void Touch(Collider2D self, Collider2D other, Vector2 point, Vector2 normal)
    {
        bool trigger = self.isTrigger || other.isTrigger;
        var contact = new ContactPoint2D(point, normal == Vector2.zero ? Vector2.up : normal.normalized);
        object message = trigger ? (object)other : new Collision2D(other, new[] { contact }, self);
        foreach (var mb in self.GetComponents<MonoBehaviour>()) Engine.Call(mb, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", message);
    }
}
