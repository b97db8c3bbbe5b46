// Stand-in for the engine's host side: the scene, frames, timers and fed input, driven by the example and tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Holds the scene and runs its frames.</summary>
    public static class Engine
    {
        public const float Step = 1f / 60f;

        /// Every GameObject in the scene, inactive ones too; prefabs are left out.
        public static readonly List<GameObject> objects = new List<GameObject>();

        private static readonly List<(Object owner, float due, Action act)> _timers = new List<(Object, float, Action)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static bool loaded;

        /// Takes an object and its children out of the scene, to be used as a prefab.
        public static void Prefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform)
            {
                Prefab(child.gameObject);
            }
        }

        public static void Clear()
        {
            objects.ToList().ForEach(g => Object.Destroy(g));
            _timers.Clear();
            Time.time = 0f;
            loaded = false;
        }

        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds - Step / 2f; t += Step)
            {
                Frame(Step);
            }
        }

        public static void Mouse(string action, float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.down = action == "down";
            Input.up = action == "up";
            Frame(Step);
            Input.down = Input.up = false;
        }

        public static void Key(KeyCode key)
        {
            Input.key = key;
            Frame(Step);
            Input.key = KeyCode.None;
        }

        public static void Frame(float deltaTime)
        {
            loaded = true;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // Awake and OnEnable of components added with AddComponent run here, at the start of
            // the next frame, unlike Unity, which calls them inside AddComponent.
            Live().Where(b => !b.awoken).ToList().ForEach(Wake);
            foreach (MonoBehaviour b in Live())
            {
                if (!b.started && Running(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame, with the frame's own deltaTime, unlike
            // Unity, which runs it on a fixed timestep, zero or several times per frame.
            Live().ForEach(b => Message(b, "FixedUpdate"));
            Live().ForEach(b => Message(b, "Update"));
            foreach (var timer in _timers.Where(t => t.due <= Time.time + 0.001f).ToList())
            {
                if (timer.owner == null || Running((Behaviour)timer.owner))
                {
                    _timers.Remove(timer);
                    timer.act();
                }
                else if (!timer.owner)
                {
                    _timers.Remove(timer);
                }
            }
        }

        internal static void Schedule(Object owner, float delay, Action act) => _timers.Add((owner, Time.time + delay, act));

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && b)
            {
                Call(b, "OnEnable");
            }
        }

        internal static void Call(Behaviour b, string method)
        {
            for (Type t = b.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                if (!_methods.TryGetValue((t, method), out MethodInfo m))
                {
                    _methods[(t, method)] = m = t.GetMethod(method, Members, null, Type.EmptyTypes, null);
                }
                if (m != null)
                {
                    m.Invoke(b, null);
                    return;
                }
            }
        }

        /// The fields of a component type, up to Component, that the engine's serializer keeps: public or
        /// [SerializeField], and the stand-ins' own state.
        internal static IEnumerable<FieldInfo> Serialized(Type type, bool withStandInState)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members).Where(f => !f.IsDefined(typeof(NonSerializedAttribute))
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || withStandInState && t.Assembly == typeof(Engine).Assembly)))
                {
                    yield return f;
                }
            }
        }

        private static bool Running(Behaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;

        private static void Message(MonoBehaviour b, string method)
        {
            if (b.started && Running(b))
            {
                Call(b, method);
            }
        }

        private static List<MonoBehaviour> Live() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
    }
}
