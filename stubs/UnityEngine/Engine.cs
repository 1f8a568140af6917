// Stand-in for Unity's engine (UnityEngine): the player loop, time, input, the application and
// downloads. Engine is the host's side: it starts a scene and runs its frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public static class Engine {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static int frameCount;
        static Action<int> buildScene;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal class Invocation {
            internal MonoBehaviour owner;
            internal string method;
            internal float next, rate;
        }

        // The live objects, in the order they were made.
        public static IReadOnlyList<GameObject> Objects => objects;

        // Starts a run afresh: the host's build makes each scene's objects, and scene 0 is loaded.
        public static void Boot(Action<int> build) {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null).ToArray()) Object.Destroy(o);
            coroutines.Clear();
            frameCount = 0;
            Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
            Time.timeScale = 1;
            Input.Reset();
            SceneManager.pending = null;
            Application.openedURL = null;
            Application.quitRequested = false;
            buildScene = build;
            Load(0);
        }

        static void Load(int index) {
            SceneManager.active = index;
            buildScene(index);
            // Every active component gets Awake and OnEnable before any gets Start.
            foreach (Behaviour b in Behaviours()) {
                if (!b.destroyed && b.gameObject.activeInHierarchy) b.Wake();
            }
        }

        static Behaviour[] Behaviours() => objects.SelectMany(o => o.components).OfType<Behaviour>().ToArray();

        // One frame of the given length: Start where due, Update, the due invokes and coroutine
        // steps, LateUpdate, then OnGUI; a scene load takes place at its end.
        public static void Frame(float seconds) {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += seconds;
            foreach (Behaviour b in Behaviours()) {
                if (b.Live && !b.started) {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            Each("Update");
            foreach (Invocation i in invokes.ToArray()) {
                if (invokes.Contains(i) && Time.time >= i.next) {
                    i.next += i.rate;
                    Send(i.owner, i.method);
                }
            }
            foreach (Coroutine c in coroutines.ToArray()) c.Step();
            Each("LateUpdate");
            Each("OnGUI");
            Input.EndFrame();
            if (SceneManager.pending is int next) {
                SceneManager.pending = null;
                foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.keep).ToArray()) Object.Destroy(o);
                Load(next);
            }
        }

        static void Each(string message) {
            foreach (Behaviour b in Behaviours()) {
                if (b.Live && b.started) Send(b, message);
            }
        }

        // Calls a message by name, private ones too. An exception is printed and the frame goes on.
        internal static void Send(Behaviour b, string message) {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo m)) {
                m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                messages[(b.GetType(), message)] = m;
            }
            try {
                m?.Invoke(b, null);
            }
            catch (TargetInvocationException e) {
                Report(e.InnerException, b, message);
            }
        }

        internal static void Report(Exception e, Behaviour b, string where) {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + b.GetType().Name + "." + where + " on " + b.name + ")");
        }
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public TouchPhase phase;
    }

    // The host sets what the coming frame's input is; keys, axes, touches and clicks last one frame.
    public static class Input {
        public static bool mouseHeld;
        public static Vector3 mousePosition;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly List<Touch> touches = new List<Touch>();
        static bool heldLastFrame;

        /// <summary>
        /// Only button 0 is ever reported here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && heldLastFrame && !mouseHeld;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// An axis with no value this frame gives 0 here, and so does an unknown name, which Unity
        /// rejects with an ArgumentException.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        internal static void EndFrame() {
            heldLastFrame = mouseHeld;
            keysDown.Clear();
            axes.Clear();
            touches.Clear();
            GUI.click = null;
        }

        internal static void Reset() {
            mouseHeld = false;
            EndFrame();
        }
    }

    public enum RuntimePlatform { LinuxPlayer, WindowsPlayer, OSXPlayer, IPhonePlayer, Android, WebGLPlayer }

    public enum SystemLanguage {
        English, French, Spanish, Chinese, Japanese, Korean, German, Italian, Portuguese, Danish, Greek,
        Indonesian, Norwegian, Russian, Swedish, Turkish, Vietnamese, Dutch, Polish, Arabic, Unknown
    }

    public static class Application {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string openedURL;
        public static bool quitRequested;

        public static int loadedLevel => SceneManager.GetActiveScene().buildIndex;
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);

        /// <summary>
        /// Only records and prints the URL; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) {
            openedURL = url;
            Debug.Log("OpenURL " + url);
        }

        /// <summary>
        /// Only sets a flag that ends Player.Main's loop; Unity closes the player.
        /// </summary>
        public static void Quit() {
            quitRequested = true;
            Debug.Log("Application.Quit");
        }
    }

    public static class Screen {
        /// <summary>
        /// Fixed at 1920 by 1080 and writable here; Unity's are read-only and give the real
        /// screen's size.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class SystemInfo {
        /// <summary>
        /// Writable here with a fixed default; Unity's is read-only and reports the device's model.
        /// </summary>
        public static string deviceModel = "Desktop";
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Random {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class GUI {
        // Where the host clicks this frame, in GUI space (origin at the top left).
        public static Vector2? click;
        public static bool Button(Rect position, string text) => click is Vector2 p && position.Contains(p);
    }

    // Downloads a file:// or http(s):// URL; a coroutine that yields it waits until it is done.
    public class WWW {
        static readonly HttpClient http = new HttpClient();
        readonly Task<byte[]> load;
        readonly string url;

        public WWW(string url) {
            this.url = url;
            Uri uri = new Uri(url);
            load = uri.IsFile ? Read(uri.LocalPath) : http.GetByteArrayAsync(uri);
        }

        static Task<byte[]> Read(string path) {
            try { return Task.FromResult(File.ReadAllBytes(path)); }
            catch (Exception e) { return Task.FromException<byte[]>(e); }
        }

        public bool isDone => load.IsCompleted;
        public string error => load.IsFaulted ? load.Exception.InnerException.Message : null;
        byte[] bytes => load.IsCompletedSuccessfully ? load.Result : null;
        public string text => bytes == null ? null : Encoding.UTF8.GetString(bytes);

        // A PNG's size comes from its header; other data gives Unity's 8 x 8 placeholder.
        public Texture2D texture {
            // Only the PNG header is read and no pixels are decoded; Unity also decodes JPEG data,
            // which gets the 8 x 8 placeholder here.
            get {
                byte[] b = bytes;
                bool png = b != null && b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
                return new Texture2D(png ? BigEndian(b, 16) : 8, png ? BigEndian(b, 20) : 8) {
                    name = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath)
                };
            }
        }

        static int BigEndian(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
    }
}

namespace UnityEngine.SceneManagement {
    public struct Scene {
        public int buildIndex { get; internal set; }
    }

    // A load is printed, and takes place at the end of the frame.
    public static class SceneManager {
        internal static int active;
        internal static int? pending;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex) {
            pending = sceneBuildIndex;
            Debug.Log("LoadScene " + sceneBuildIndex);
        }
    }
}
