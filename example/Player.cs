// The host's part: starts the scene on the stand-in engine, runs it at 30 frames a second of game
// time and passes in what each line of standard input gives; each line runs one frame after it.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Player {
    /// <summary>
    /// Every frame is handed this length of game time, about 0.0333 s, so one second of waiting is
    /// 30 frames.
    /// </summary>
    const float FrameTime = 1f / 30;

    public static void Main(string[] args) {
        Start(args);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
            Do(line);
        }
    }

    // "flurry" builds the Flurry test scene instead of the main one. --platform, --language and
    // --device set what a device would; --feed points the downloader at another feed.
    public static void Start(params string[] args) {
        // An unknown name makes Enum.Parse throw; Start has no catch, so the run ends before the
        // scene is booted.
        Application.platform = Enum.Parse<RuntimePlatform>(Option(args, "--platform") ?? "LinuxPlayer");
        Application.systemLanguage = Enum.Parse<SystemLanguage>(Option(args, "--language") ?? "English");
        SystemInfo.deviceModel = Option(args, "--device") ?? "Desktop";
        Scenes.feedUrl = Option(args, "--feed") ?? Scenes.DefaultFeed;
        Engine.Boot(args.Contains("flurry") ? Scenes.BuildFlurry : Scenes.BuildMain);
        Engine.Frame(FrameTime);
    }

    static string Option(string[] args, string name) {
        int i = Array.IndexOf(args, name);
        // The word after the first occurrence of the name; null when the name is absent or is the
        // last argument, so the caller's default applies.
        return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
    }

    public static GameObject Find(string name) {
        // The first match in creation order wins, so a later object with the same name cannot be
        // reached; no match throws, which Do reports.
        return Engine.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object named " + name);
    }

    public static void Do(string line) {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        int frames = 1;
        try {
            switch (w[0]) {
                // Seconds become whole frames, rounded and at least one: "wait 2" gives 2 / (1/30)
                // = 60 frames, and "wait 0" gives 1.
                case "wait": frames = Math.Max(1, (int)Math.Round(F(w[1]) / FrameTime)); break;
                case "call": Call(Find(w[1]), w[2], w.Length > 3 ? w[3] : null); break;
                case "type": Find(w[1]).GetComponent<InputField>().text = string.Join(" ", w.Skip(2)); break;
                // GetKeyDown sees the key in the next frame only, since Input.EndFrame clears the
                // set.
                case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(w[1])); break;
                case "mouse":
                    Input.mouseHeld = true;
                    Input.mousePosition = new Vector3(F(w[1]), F(w[2]), 0);
                    Axes(w, 3);
                    break;
                case "release": Input.mouseHeld = false; break;
                case "touch":
                    // With two axis words after touch the phase is Moved, otherwise Stationary:
                    // "touch 3 -2" moves, "touch" alone holds still.
                    Input.touches.Add(new Touch { phase = w.Length > 2 ? TouchPhase.Moved : TouchPhase.Stationary });
                    Axes(w, 1);
                    break;
                case "gui": GUI.click = new Vector2(F(w[1]), F(w[2])); break;
                case "show":
                    // A name may hold spaces, as in "show Main Camera"; with no name every root
                    // object is printed. Like any line, show then advances one frame.
                    foreach (GameObject o in w.Length > 1 ? new[] { Find(string.Join(" ", w.Skip(1))) } : Engine.Objects.Where(o => o.transform.parent == null).ToArray()) {
                        Show(o, "");
                    }
                    break;
                default: throw new ArgumentException("unknown line: " + line);
            }
        }
        catch (Exception e) {
            // Methods run through reflection wrap their exception in TargetInvocationException, so
            // its inner exception holds the script's own message. Returning here advances no
            // frame.
            Console.WriteLine("Error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
            return;
        }
        for (int i = 0; i < frames; i++) {
            Engine.Frame(FrameTime);
        }
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Axes(string[] w, int at) {
        if (w.Length < at + 2) return;
        Input.axes["Mouse X"] = F(w[at]);
        Input.axes["Mouse Y"] = F(w[at + 1]);
    }

    // What a button's onClick or an animation event does: a method by name, private ones too.
    static void Call(GameObject target, string method, string arg) {
        // The first script in component order that has the method takes the call; a name with
        // several overloads makes GetMethod throw.
        foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>()) {
            MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) continue;
            ParameterInfo[] p = m.GetParameters();
            // Only a first parameter is filled: "call Train X 2" converts "2" to the type of X's
            // first parameter. Without that word, a value-type parameter makes Convert.ChangeType
            // throw.
            m.Invoke(script, p.Length == 0 ? null : new[] { Convert.ChangeType(arg, p[0].ParameterType, CultureInfo.InvariantCulture) });
            return;
        }
        throw new ArgumentException(target.name + " has no method " + method);
    }

    // What the screen would show: the active objects with their pose and what they display.
    static void Show(GameObject o, string indent) {
        if (!o.activeInHierarchy) {
            Console.WriteLine(indent + o.name + " (inactive)");
            return;
        }
        Transform t = o.transform;
        Console.WriteLine(indent + o.name + " pos " + t.position + " rot " + t.eulerAngles + " scale " + t.localScale);
        foreach (Component c in o.GetComponents<Component>()) {
            string d = Describe(c);
            if (d != null) Console.WriteLine(indent + "  " + d);
        }
        foreach (Transform child in t) {
            Show(child.gameObject, indent + "  ");
        }
    }

    /// <summary>
    /// Cases are tried in order, so a type with its own case is described by it even when disabled;
    /// other behaviours appear only when disabled, and everything else gives null.
    /// </summary>
    static string Describe(Component c) {
        switch (c) {
            case Text x: return "Text \"" + x.text + "\" " + x.color;
            case Image x: return "Image " + (x.sprite ? x.sprite.name : "none") + " " + x.color;
            case InputField x: return "InputField \"" + x.text + "\"";
            case Animator x: return "Animator" + (x.enabled ? "" : " (disabled)") + string.Concat(x.parameters.Select(p => " " + p.Key + "=" + p.Value));
            case Animation x: return "Animation " + (x.isPlaying ? "playing " : "stopped ") + string.Join(", ", x.Cast<AnimationState>().Select(s => s.name + " speed " + s.speed));
            case AudioSource x: return "AudioSource " + x.clip.name + (x.isPlaying ? " playing" : " stopped") + " pitch " + x.pitch + (x.mute ? " muted" : "");
            case Camera x: return "Camera far " + x.farClipPlane + (x == Camera.main ? " (main)" : "");
            case Behaviour x when !x.enabled: return x.GetType().Name + " (disabled)";
            default: return null;
        }
    }
}
