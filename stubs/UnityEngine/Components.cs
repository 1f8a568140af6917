// Stand-in for Unity's engine (UnityEngine): cameras, animation, sound, the 2D point test and
// assets. There is no renderer and no sound output; each part keeps its state for the host to read.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    // An orthographic projection, the screen's origin at the bottom left. The host marks the main
    // camera.
    public class Camera : Behaviour {
        public static Camera main;
        public float farClipPlane = 1000;
        public float orthographicSize = 5;

        float WorldPerPixel => orthographicSize / (Screen.height / 2f);

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            return transform.position + transform.right * ((position.x - Screen.width / 2f) * WorldPerPixel)
                + transform.up * ((position.y - Screen.height / 2f) * WorldPerPixel) + transform.forward * position.z;
        }

        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 d = position - transform.position;
            return new Vector3(Vector3.Dot(d, transform.right) / WorldPerPixel + Screen.width / 2f,
                Vector3.Dot(d, transform.up) / WorldPerPixel + Screen.height / 2f, Vector3.Dot(d, transform.forward));
        }

        public Ray ScreenPointToRay(Vector3 position) {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), transform.forward);
        }
    }

    public class Animator : Behaviour {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public IReadOnlyDictionary<string, bool> parameters => bools;
    }

    public class AnimationClip : Object { }

    public class AnimationState {
        public string name;
        public float speed = 1;
    }

    // Keeps a speed for each clip name, and whether it is playing.
    public class Animation : Behaviour, IEnumerable {
        readonly List<AnimationState> states = new List<AnimationState>();
        AnimationClip _clip;

        public AnimationClip clip {
            get => _clip;
            set {
                _clip = value;
                if (this[value.name] == null) states.Add(new AnimationState { name = value.name });
            }
        }

        public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public IEnumerator GetEnumerator() => states.GetEnumerator();
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float pitch = 1;
        public bool mute;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public class Rigidbody : Component {
        public bool freezeRotation;
    }

    public class Collider2D : Behaviour { }

    // A box of the given size about the object's position.
    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D {
        public Collider2D collider;
    }

    public static class Physics2D {
        // With a zero direction: the active collider whose box holds the point.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
            BoxCollider2D hit = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<BoxCollider2D>()
                .FirstOrDefault(c => c.enabled && System.Math.Abs(origin.x - c.transform.position.x) <= c.size.x / 2
                    && System.Math.Abs(origin.y - c.transform.position.y) <= c.size.y / 2);
            return new RaycastHit2D { collider = hit };
        }
    }

    // Assets are blank placeholders with a name.
    public class Texture2D : Object {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object {
        /// <summary>
        /// This stub ignores the rect and pivot, and the sprite only takes the texture's name.
        /// Unity instead builds the sprite from that region of the texture around the pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
    }
}

namespace UnityEngine.UI {
    public class Image : Behaviour {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Behaviour {
        public string text = "";
        public Color color = new Color(0.196f, 0.196f, 0.196f);
    }

    public class InputField : Behaviour {
        public string text = "";
    }

    public class Button : Behaviour { }
}
