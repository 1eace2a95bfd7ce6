// Stand-in for the Unity engine (UnityEngine, its SceneManagement and UI): only the members that the game's
// scripts call, plus Engine, the frame loop that the host (example/, tests/) runs in the engine's place.
// No renderer and no physics solver: rigidbodies integrate their forces, physics queries test boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => default;
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 1e-5f ? new Vector2(x / magnitude, y / magnitude) : zero;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;
        public static Vector3 zero => default;
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(Dot(this, this));
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
        public static Vector3 ClampMagnitude(Vector3 v, float max) => v.magnitude > max ? v.normalized * max : v;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            float half = angle * MathF.PI / 360f, s = MathF.Sin(half);
            return new Quaternion(n.x * s, n.y * s, n.z * s, MathF.Cos(half));
        }
        static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        public static float Angle(Quaternion a, Quaternion b) => MathF.Acos(MathF.Min(MathF.Abs(Dot(a, b)), 1f)) * 360f / MathF.PI;

        // Turns from toward to by at most maxDegreesDelta, along the shorter arc.
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle <= maxDegreesDelta) return to;
            float d = Dot(from, to), sign = d < 0 ? -1f : 1f, theta = MathF.Acos(MathF.Abs(d)), t = maxDegreesDelta / angle;
            float wa = MathF.Sin((1 - t) * theta) / MathF.Sin(theta), wb = sign * MathF.Sin(t * theta) / MathF.Sin(theta);
            return new Quaternion(from.x * wa + to.x * wb, from.y * wa + to.y * wb, from.z * wa + to.z * wb, from.w * wa + to.w * wb);
        }

        // The rotation whose forward is forward and whose up is as close to up as it can be.
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            Vector3 f = forward.normalized, r = Vector3.Cross(up, f).normalized, u = Vector3.Cross(f, r);
            float trace = r.x + u.y + f.z, s;
            if (trace > 0) { s = MathF.Sqrt(trace + 1) * 2; return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4); }
            if (r.x > u.y && r.x > f.z) { s = MathF.Sqrt(1 + r.x - u.y - f.z) * 2; return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
            if (u.y > f.z) { s = MathF.Sqrt(1 + u.y - r.x - f.z) * 2; return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s); }
            s = MathF.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
        }
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public struct Rect { }

    public class Object
    {
        /// <summary>
        /// Unity makes a destroyed object compare equal to null; this class has no such operator,
        /// so a destroyed object stays non-null and only this flag tells.
        /// </summary>
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>
        /// Only a GameObject can be copied here; any other object fails the cast, while Unity also
        /// instantiates components and assets.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)GameObject.Clone((GameObject)(Object)original);
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        /// <summary>
        /// Any string is accepted as a tag, while Unity throws when the tag is not defined in its
        /// tag list.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && Matches(g.transform, path, path.Length - 1));
        }
        static bool Matches(Transform t, string[] path, int i) => t != null && t.name == path[i] && (i == 0 || Matches(t.parent, path, i - 1));

        // A copy with the original's transform values and copies of its components, not yet awoken.
        internal static GameObject Clone(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, activeSelf = false };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            // Components are copied member by member, so their references still point at the
            // original's objects, and no children are copied, while Unity copies the whole
            // hierarchy and redirects references within it.
            foreach (var c in original.components.Where(c => !(c is Transform))) copy.components.Add(c.CopyTo(copy));
            copy.SetActive(original.activeSelf);
            return copy;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Activate(value);
        }

        // Awake (the first time) and OnEnable, or OnDisable, through this object and its active children.
        void Activate(bool on)
        {
            foreach (var b in components.OfType<Behaviour>().ToArray()) b.Activate(on);
            foreach (var child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Activate(on);
        }

        public bool CompareTag(string tag) => this.tag == tag;
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && c is Behaviour b) b.Activate(true);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.GetComponent<T>() is T found) return found;
            return default;
        }
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();

        // The engine's messages (OnCollisionEnter, OnTriggerEnter, ...) to every script on this object.
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no script receives is dropped silently, while Unity's SendMessage by
            // default logs an error when there is no receiver.
            foreach (var b in components.OfType<Behaviour>().ToArray()) b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal virtual Component CopyTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy) Call(value ? "OnEnable" : "OnDisable");
            }
        }

        internal void Activate(bool on)
        {
            if (!on) { if (enabled && awoken) Call("OnDisable"); return; }
            if (!awoken) { awoken = true; Call("Awake"); }
            if (enabled) Call("OnEnable");
        }

        internal override Component CopyTo(GameObject owner)
        {
            var c = (Behaviour)base.CopyTo(owner);
            c.awoken = c.started = false;
            return c;
        }

        // Calls the script's own method of that name, if it has one, as Unity sends its messages.
        internal void Call(string methodName, object value = null)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null));

        // Runs the routine up to its first yield now, then on from frame to frame.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = this };
            if (c.Step()) Engine.coroutines.Add(c);
            return c;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float resumeAt;

        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            // Anything yielded other than WaitForSeconds waits one frame, a nested coroutine
            // included, while Unity waits for a yielded coroutine to finish.
            resumeAt = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime / 2);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;
        public Transform GetChild(int index) => children[index];

        // Keeps the local position, rotation and scale.
        public void SetParent(Transform newParent)
        {
            // Unity's one-argument SetParent keeps the world position instead, changing the local
            // values.
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 position
        {
            // Parents' scales are left out of positions here, while Unity scales a child's offset
            // by them.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
    }

    public class RectTransform : Transform { }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        Vector3 force;
        public Vector3 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) velocity += f / mass;
            else force += f;
        }

        // One physics step: no gravity and no contacts, only the forces added since the last step.
        internal void Integrate(float dt)
        {
            velocity += force / mass * dt;
            position += velocity * dt;
            force = Vector3.zero;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct ContactPoint
    {
        public Vector3 impulse;
    }

    public class Collision
    {
        readonly ContactPoint[] contacts;
        public Collider collider { get; }
        public Collision(Collider collider, params ContactPoint[] contacts) { this.collider = collider; this.contacts = contacts; }
        public int GetContacts(ContactPoint[] buffer)
        {
            int n = Math.Min(buffer.Length, contacts.Length);
            Array.Copy(contacts, buffer, n);
            return n;
        }
    }

    public struct JointDrive
    {
        public float positionSpring;
    }

    public class ConfigurableJoint : Component
    {
        public JointDrive slerpDrive;
        public Quaternion targetRotation = Quaternion.identity;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioClip : Object { }

    // No sound device: a clip is played into the void.
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Texture2D : Object { }
    public class Sprite : Object { }
    public class ScriptableObject : Object { }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) ignored.Add((a, b));
            else ignored.RemoveWhere(p => p == (a, b) || p == (b, a));
        }
        public static bool GetIgnoreCollision(Collider a, Collider b) => ignored.Contains((a, b)) || ignored.Contains((b, a));

        // The nearest box in front of the ray; a box that the ray starts in is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = Cast(origin, direction, 0f, maxDistance).Where(h => h.distance > 0f).OrderBy(h => h.distance).FirstOrDefault();
            return hit.collider != null;
        }

        // Every box that the sphere touches along the way, those it starts in included.
        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance)
        {
            int n = 0;
            // A box the sphere starts in comes back with distance 0 and the cast's origin as its
            // point, where Unity's SphereCastNonAlloc gives the zero vector as the point.
            foreach (var hit in Cast(origin, direction, radius, maxDistance).Take(results.Length)) results[n++] = hit;
            return n;
        }

        // A ray against each active box grown by radius (slab test).
        static IEnumerable<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance)
        {
            Vector3 d = direction.normalized;
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                // Growing the box by radius on every axis makes its corners reach farther than a
                // true sphere sweep, which is what Unity performs.
                Vector3 center = box.transform.position + box.center, extent = box.size / 2 + Vector3.one * radius;
                float near = 0f, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float lo = center[i] - extent[i] - origin[i], hi = center[i] + extent[i] - origin[i];
                    if (d[i] == 0f) { if (lo > 0 || hi < 0) far = -1f; continue; }
                    near = Math.Max(near, Math.Min(lo / d[i], hi / d[i]));
                    far = Math.Min(far, Math.Max(lo / d[i], hi / d[i]));
                }
                if (near <= far) yield return new RaycastHit { collider = box, distance = near, point = origin + d * near };
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// Every frame lasts exactly 0.02 s, while Unity's deltaTime varies from frame to frame
        /// outside FixedUpdate.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { } // nothing is drawn
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Application
    {
        public static bool quitRequested { get; private set; }
        /// <summary>
        /// Only the request is recorded; Unity's Quit closes the player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public abstract class PropertyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    // The engine's loop, run by the host: each frame is one fixed step of 0.02 s, so FixedUpdate runs once a frame.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static int frames;

        public static void Run(float seconds)
        {
            for (int n = (int)MathF.Round(seconds / Time.fixedDeltaTime); n > 0; n--) Frame();
        }

        static void Frame()
        {
            Time.time = ++frames * Time.fixedDeltaTime;
            Send("Start", b => !b.started && (b.started = true));
            Send("FixedUpdate");
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>()) rb.Integrate(Time.fixedDeltaTime);
            // No LateUpdate follows, while Unity calls it after every Update.
            Send("Update");
            foreach (var c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (Time.time + 1e-4f >= c.resumeAt && !c.Step()) coroutines.Remove(c);
            }
            foreach (var o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
        }

        static void Send(string message, Func<Behaviour, bool> only = null)
        {
            foreach (var b in Object.FindObjectsOfType<Behaviour>())
                if (b.enabled && b.awoken && !b.destroyed && b.gameObject.activeInHierarchy && (only == null || only(b))) b.Call(message);
        }

        // OnDisable and OnDestroy for the scripts that woke, then the object is gone.
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var b in g.components.OfType<Behaviour>().ToArray()) DestroyNow(b);
                g.transform.SetParent(null);
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled && c.gameObject.activeInHierarchy) b.Call("OnDisable");
                    b.Call("OnDestroy");
                }
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        internal static void Unload()
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(g);
            coroutines.Clear();
            destroyQueue.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Each scene's builder, registered by the host under the scene's name.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName)
        {
            // The old scene goes and the new one is built at once, while Unity's LoadScene
            // completes in the next frame; an unregistered name throws a KeyNotFoundException,
            // where Unity logs an error.
            Engine.Unload();
            scenes[sceneName]();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }
}

namespace UnityEngine.Rendering { }
