// Stand-in for Unity's engine (UnityEngine): objects, components and behaviours with Unity's
// lifecycle. It holds only what the game's scripts call, plus the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool Alive(Object o) => o is not null && !o.destroyed;
        // As in Unity, a destroyed object counts as null.
        public static implicit operator bool(Object o) => Alive(o);
        /// <summary>
        /// Two distinct destroyed objects compare equal in this stub, while Unity still tells them
        /// apart by instance and finds them unequal.
        /// </summary>
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static void DontDestroyOnLoad(Object target) {
            (target as GameObject ?? ((Component)target).gameObject).keep = true;
        }

        /// <summary>
        /// In this stub destruction is immediate, takes the whole game object even when given a
        /// component, and sends no OnDestroy. Unity delays it to the end of the frame, destroys
        /// only the component it is given and calls OnDestroy.
        /// </summary>
        public static void Destroy(Object obj) {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            foreach (GameObject part in go.Subtree().ToArray()) {
                foreach (Component c in part.components) {
                    (c as Behaviour)?.Disable();
                    c.destroyed = true;
                }
                part.destroyed = true;
                Engine.objects.Remove(part);
            }
            // As in Unity, a destroyed object's invokes stop.
            Engine.invokes.RemoveAll(i => i.owner.destroyed);
            go.transform.parent = null;
        }
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// The second parameter sets a parent in this stub, while Unity's constructor takes
        /// component types to add.
        /// </summary>
        public GameObject(string name, Transform parent = null) {
            this.name = name;
            transform = AddComponent<Transform>();
            transform.parent = parent;
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal IEnumerable<GameObject> Subtree() {
            return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Subtree()));
        }

        /// <summary>
        /// Only attaches the component in this stub, while Unity sends Awake at once, and OnEnable
        /// if enabled, when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SetActive(bool value) {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was == activeInHierarchy) return;
            foreach (Behaviour b in Subtree().SelectMany(o => o.components).OfType<Behaviour>().ToArray()) {
                if (value) {
                    if (b.gameObject.activeInHierarchy) b.Wake();
                }
                else {
                    b.Disable();
                }
            }
        }

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component, IEnumerable {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // The host sets it while building; the local values stay as they are.
        public Transform parent {
            get => _parent;
            // Unity's parent setter instead keeps the world position, rotation and scale by
            // changing the local ones.
            set {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

        public Vector3 position {
            get => parent == null ? localPosition : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPosition);
            set {
                if (parent == null) { localPosition = value; return; }
                Vector3 p = Quaternion.Inverse(parent.rotation) * (value - parent.position), s = parent.lossyScale;
                localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
            }
        }

        public Quaternion rotation {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles => localRotation.eulerAngles;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        // Turns in local space, by Euler angles in degrees.
        public void Rotate(Vector3 eulers) {
            localRotation = (localRotation * Quaternion.Euler(eulers)).Normalized();
        }

        // Turns about a world point and axis, moving and turning the object.
        public void RotateAround(Vector3 point, Vector3 axis, float angle) {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = (q * rotation).Normalized();
        }

        // Turns forward to the target, keeping world up.
        public void LookAt(Transform target) {
            rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
        }
    }

    public class Behaviour : Component {
        bool _enabled = true;
        internal bool awoken, started, onEnabled;

        public bool enabled {
            get => _enabled;
            set {
                if (_enabled == value) return;
                _enabled = value;
                if (!awoken || !gameObject.activeInHierarchy) return;
                if (value) Wake();
                else Disable();
            }
        }

        internal bool Live => !destroyed && _enabled && awoken && gameObject.activeInHierarchy;

        // Awake once, when the object is first active; then OnEnable while it is enabled.
        internal void Wake() {
            if (!awoken) {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            if (_enabled && !onEnabled && !destroyed && gameObject.activeInHierarchy) {
                onEnabled = true;
                Engine.Send(this, "OnEnable");
            }
        }

        internal void Disable() {
            if (!onEnabled) return;
            onEnabled = false;
            Engine.Send(this, "OnDisable");
        }
    }

    public class MonoBehaviour : Behaviour {
        public Coroutine StartCoroutine(IEnumerator routine) {
            if (!gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine) {
            foreach (Coroutine c in Engine.coroutines.Where(c => c.routine == routine).ToArray()) c.Finish();
        }

        // Goes on while the object is inactive, until CancelInvoke or Destroy, as in Unity.
        public void InvokeRepeating(string methodName, float time, float repeatRate) {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke(string methodName) {
            Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        }
    }

    public sealed class Coroutine {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        int yieldedIn = -1;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        // Runs the routine up to its next yield, once what it waits for is over; a yield always
        // waits at least until the next frame.
        internal void Step() {
            if (done) return;
            if (owner.destroyed || !owner.gameObject.activeInHierarchy) { Finish(); return; }
            if (yieldedIn == Engine.frameCount) return;
            if (waitFor is WWW www && !www.isDone || waitFor is Coroutine c && !c.done || waitFor is float until && Time.time < until) return;
            while (stack.Count > 0) {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.Report(e, owner, "coroutine"); Finish(); return; }
                if (!more) { stack.Pop(); continue; }
                if (top.Current is IEnumerator inner) { stack.Push(inner); continue; }
                waitFor = top.Current is WaitForSeconds w ? Time.time + w.seconds : top.Current;
                yieldedIn = Engine.frameCount;
                return;
            }
            Finish();
        }

        internal void Finish() {
            done = true;
            Engine.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        /// <summary>
        /// The argument is ignored in this stub, while Unity adds the required component when this
        /// one is added.
        /// </summary>
        public RequireComponent(Type requiredComponent) { }
    }
}
