// Stand-in for the Unity engine (UnityEngine), which is not on this machine and is not rebuilt.
// Only the members that the game's scripts and the example call, with Unity's names, and a small
// runtime (Engine) that plays the engine's part: Awake and Start, 50 fixed steps a second,
// a Rigidbody2D moved by its velocity, coroutines in game time, clicks and quitting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            // Takes a GameObject out of the scene immediately, whereas Unity waits until the end
            // of the frame; any other object passed here is left alone.
            if (obj is GameObject go) { go.destroyed = true; Engine.objects.Remove(go); }
        }

        public static Object Instantiate(Object original)
        {
            var source = (GameObject)original;
            var clone = new GameObject(source.name);
            clone.transform.position = source.transform.position;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                // This is a shallow copy, so arrays and other reference fields stay shared with
                // the original, whereas Unity copies serialized data.
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            foreach (var b in clone.components.OfType<MonoBehaviour>()) Engine.Awake(b);
            return clone;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.objects.SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            return own != null ? own : transform.children.Select(t => t.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;

        /// <summary>
        /// Only records the child, and the old parent keeps it too, unlike Unity, which moves it.
        /// </summary>
        public void SetParent(Transform parent) { parent.children.Add(this); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Texture : Object { }
    public class AudioClip : Object { }
    public class Canvas : Behaviour { }

    public class MaterialPropertyBlock
    {
        internal Texture texture;
        public void SetTexture(string name, Texture value) { texture = value; }
    }

    public class SpriteRenderer : Component
    {
        internal MaterialPropertyBlock properties;
        public void SetPropertyBlock(MaterialPropertyBlock properties) { this.properties = properties; }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class AudioSource : Behaviour
    {
        // There is no sound here: a clip is played to nobody.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();
        public static void InitState(int seed) { random = new System.Random(seed); }
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        // The example registers its prefabs here: a prefab is kept out of the scene and never stepped.
        public static void Register(string path, GameObject prefab)
        {
            Engine.objects.Remove(prefab);
            prefabs[path] = prefab;
        }

        public static Object Load(string path, Type type) { return prefabs[path]; }
    }

    // The engine's part: the scene's objects, the fixed step, clicks and quitting.
    public static class Engine
    {
        public const float fixedDeltaTime = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static float time { get; private set; }
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, float until)> coroutines = new();

        private static IEnumerable<MonoBehaviour> Behaviours(IEnumerable<GameObject> scene)
        {
            return scene.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void Send(MonoBehaviour b, string message)
        {
            // Messages reach disabled behaviours as well, unlike Unity, which skips Update and
            // FixedUpdate on them.
            if (b.gameObject.destroyed) return;
            var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { method?.Invoke(b, null); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
        }

        internal static void Awake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                var wait = routine.Current as WaitForSeconds;
                coroutines.Add((owner, routine, time + (wait != null ? wait.seconds : 0f)));
            }
        }

        public static void Step()
        {
            var behaviours = Behaviours(objects);
            foreach (var b in behaviours) Awake(b);
            foreach (var b in behaviours.Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            foreach (var b in behaviours) Send(b, "FixedUpdate");
            foreach (var body in objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null))
            {
                var p = body.transform.position;
                body.transform.position = new Vector3(p.x + body.velocity.x * fixedDeltaTime, p.y + body.velocity.y * fixedDeltaTime, p.z);
            }
            // Update runs once per fixed step here, whereas Unity calls it once per rendered
            // frame, apart from the fixed step.
            foreach (var b in behaviours) Send(b, "Update");
            time += fixedDeltaTime;
            foreach (var c in coroutines.Where(c => c.owner.gameObject.destroyed || c.until <= time).ToList())
            {
                coroutines.Remove(c);
                if (!c.owner.gameObject.destroyed) StartCoroutine(c.owner, c.routine);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / fixedDeltaTime); i++) Step();
        }

        public static void Click(GameObject clicked)
        {
            foreach (var b in Behaviours(new[] { clicked })) Send(b, "OnMouseDown");
        }

        public static void Quit()
        {
            foreach (var b in Behaviours(objects)) Send(b, "OnApplicationQuit");
            objects.Clear();
            coroutines.Clear();
        }
    }
}
