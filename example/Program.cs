/*
 * Runs the game's scripts without a window. Main installs a scene loader that builds scenes in
 * code, picks the starting level from the arguments, and passes each standard-input line to Run
 * until input ends or a script calls quit. Commands write the shared Input and Screen state
 * directly. Only tap, click and wait advance frames, so a held key or finger stays in force
 * through the frames of later waits. Find, Show and ShowScripts print active objects and script
 * fields.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: loads a scene and runs the commands read from standard input, one a line, in frames of
/// 1/60 s through Engine.Frame.
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 60;

    public static void Main(string[] args)
    {
        // The invariant culture makes float.Parse in wait and screen read a dot as the decimal
        // point, and printed numbers use it too, whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.SceneLoader = n =>
        {
            Scenes.Build(n);
            Console.WriteLine("level " + n + " loaded");
        };
        // No argument gives level 0, and a number is used as given. For drive
        // PhCarControllerArcade, IndexOf finds index 2 and the level is 5. A drive with a missing
        // or unknown name gives -1, which the check below rejects.
        var drive = args.Length > 1 ? Array.IndexOf(Scenes.Controllers, args[1]) : -1;
        var level = args.Length == 0 ? 0 : args[0] != "drive" ? int.Parse(args[0]) : drive < 0 ? -1 : 3 + drive;
        if (level < 0 || level > 2 + Scenes.Controllers.Length)
        {
            Console.WriteLine("unknown scene; drive takes one of: " + string.Join(" ", Scenes.Controllers));
            return;
        }
        Engine.LoadLevel(level);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Run(line);
    }

    static void Frame()
    {
        Engine.Frame(FrameTime);
        if (Engine.quit)
            Console.WriteLine("quit");
    }

    /// <summary>Runs one command line.</summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        var arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "key":
                // key replaces the held key: key left or key right holds one arrow, and any other
                // word or none releases both until the next key command.
                Input.keys.Clear();
                if (arg == "left" || arg == "right")
                    Input.keys.Add(arg == "left" ? KeyCode.LeftArrow : KeyCode.RightArrow);
                return;
            case "hold":
                // hold puts one stationary finger at a quarter or three quarters of the width,
                // half height. Stationary touches survive Input.EndFrame, so the finger stays down
                // until another hold, and any other word lifts it.
                Input.touches = arg == "left" || arg == "right" ? new[] { new Touch { phase = TouchPhase.Stationary, position = new Vector2(Screen.width * (arg == "left" ? 0.25f : 0.75f), Screen.height / 2) } } : new Touch[0];
                return;
            case "click":
            case "tap":
                var target = Find(arg);
                if (target == null)
                    return;
                var box = target.GetComponent<Collider>();
                Vector2 point = Camera.main.WorldToScreenPoint(box == null ? target.transform.position : box.transform.TransformPoint(box.center));
                if (words[0] == "click")
                {
                    Input.mousePosition = point;
                    Input.mouseReleased = true;
                }
                else
                    Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = point } };
                // One frame lets the scripts see the release or ended touch once, since Engine
                // clears both at the end of that frame.
                Frame();
                return;
            case "wait":
                // wait rounds to whole frames. For wait 1, frames run while t < 1 - 1/120, so t
                // runs from 0 to 59/60: 60 frames. The half-frame margin keeps float error from
                // adding or losing a frame.
                for (var t = 0f; t < float.Parse(arg) - FrameTime / 2 && !Engine.quit; t += FrameTime)
                    Frame();
                return;
            case "screen":
                Screen.width = int.Parse(arg);
                Screen.height = int.Parse(words[2]);
                Screen.dpi = float.Parse(words[3]);
                return;
            case "show":
                if (words.Length > 1)
                    ShowScripts(arg);
                else
                    Show();
                return;
        }
        Console.WriteLine("unknown command: " + string.Join(" ", words));
    }

    public static GameObject Find(string name)
    {
        var found = Engine.gameObjects.FirstOrDefault(go => go.name == name && go.active);
        if (found == null)
            Console.WriteLine("no active object named " + name);
        return found;
    }

    static void Show()
    {
        Console.WriteLine("level " + Application.loadedLevel + ", time scale " + Time.timeScale);
        Console.WriteLine(string.Format("currentCar {0}, currentTrack {1}, finishOrder [{2}], carTypes [{3}], showFlag {4}, restartMode {5}, timeScale {6}",
            GlobalProperties.currentCar, GlobalProperties.currentTrack, string.Join(", ", GlobalProperties.finishOrder),
            string.Join(", ", GlobalProperties.carTypes), GlobalProperties.showFlag, GlobalProperties.restartMode, GlobalProperties.timeScale));
        foreach (var go in Engine.gameObjects.Where(go => go.active))
        {
            var text = go.GetComponent<TextMesh>();
            var look = go.renderer != null && go.renderer.material.mainTexture != null ? " " + go.renderer.material.mainTexture.name : text != null ? " " + text.color : "";
            Console.WriteLine("  " + go.name + " " + go.transform.position + look);
        }
    }

    static void ShowScripts(string name)
    {
        var go = Find(name);
        if (go == null)
            return;
        foreach (var script in go.components.OfType<MonoBehaviour>())
        {
            Console.WriteLine(script.GetType().Name + ":");
            foreach (var field in script.GetType().GetFields())
            {
                var value = field.GetValue(script);
                // Arrays print their items in brackets, and engine objects print by name.
                var shown = value is Array ? "[" + string.Join(", ", ((Array)value).Cast<object>()) + "]" : value is UnityEngine.Object ? ((UnityEngine.Object)value).name : value;
                Console.WriteLine("  " + field.Name + " = " + shown);
            }
        }
    }
}
