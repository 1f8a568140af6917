using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is one per process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the example's scene as its start command does, each run as a fresh process would.
static class Run {
    public static readonly string MissingFeed = new Uri(Path.Combine(Path.GetTempPath(), "no-such-feed.xml")).AbsoluteUri;

    // The scripts' statics start at their defaults, as in a new process.
    static void ResetStatics() {
        foreach (FieldInfo f in typeof(StartScript).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))) {
            if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }
    }

    public static void Start(params string[] args) {
        ResetStatics();
        Player.Start(args);
    }

    public static void Boot(Action<int> build) {
        ResetStatics();
        Engine.Boot(build);
    }

    public static void Do(params string[] lines) {
        foreach (string line in lines) Player.Do(line);
    }

    public static string Output(params string[] lines) {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { Do(lines); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static string At(string verb, Vector3 screen) => string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", verb, screen.x, screen.y);

    public static void Play() => Do("call Logo ShowPlayBtn", "call Canvas Playbtn_Clicked");

    public static GameObject Obj(string name) => Player.Find(name);
    public static T Get<T>(string name) => Player.Find(name).GetComponent<T>();
    public static bool Shown(string name) => Player.Find(name).activeInHierarchy;

    // The sum that a parental gate's question "a + b =" asks for, with a in [10, 20) and b in [0, 10).
    public static int GateAnswer(string question) {
        string[] words = Get<Text>(question).text.Split(' ');
        Assert.Equal(new[] { "+", "=" }, new[] { words[1], words[3] });
        Assert.InRange(int.Parse(words[0]), 10, 19);
        Assert.InRange(int.Parse(words[2]), 0, 9);
        return int.Parse(words[0]) + int.Parse(words[2]);
    }
}
