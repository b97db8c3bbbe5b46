// Stand-in for the engine's objects, components and scripts (UnityEngine): no engine can be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Base of everything in a scene; true only while it exists and is not destroyed.</summary>
    public class Object
    {
        [NonSerialized]
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// Destroyed objects test false as bools, but == null still gives false for them, unlike
        /// Unity, whose == treats a destroyed object as null.
        /// </summary>
        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static void Destroy(Object obj, float t = 0f)
        {
            if (t > 0f)
            {
                Engine.Schedule(null, t, () => Destroy(obj));
                return;
            }
            // Destruction takes effect at once, unlike Unity, which delays it until the end of the
            // current frame's update.
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                foreach (Transform child in g.transform)
                {
                    Destroy(child.gameObject);
                }
                g.components.ForEach(c => c.destroyed = true);
                g.transform.SetParent(null);
                Engine.objects.Remove(g);
            }
        }

        /// Clones the whole object with its children and components; references inside the clone point at
        /// the clone's own parts.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = Clone(source, null, map, position - source.transform.position);
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                foreach (FieldInfo f in Engine.Serialized(pair.Key.GetType(), true))
                {
                    f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                }
            }
            clone.name = source.name + "(Clone)";
            clone.transform.rotation = rotation;
            foreach (Behaviour b in clone.transform.GetComponentsInChildren<Behaviour>())
            {
                Engine.Wake(b);
            }
            return (T)map[original];
        }

        private static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map, Vector3 offset)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, _active = source.activeSelf };
            go.transform.SetParent(parent);
            go.transform.position = source.transform.position + offset;
            go.transform.rotation = source.transform.rotation;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                map[c] = go.Add((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (Transform child in source.transform)
            {
                Clone(child.gameObject, go.transform, map, offset);
            }
            return go;
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Array a)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            return value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value;
        }

        public static T FindObjectOfType<T>() => Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    /// <summary>An object in the scene: a transform, a tag and components.</summary>
    public class GameObject : Object
    {
        public readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        internal bool _active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => _active;

        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            _active = value;
            if (!was && activeInHierarchy && Engine.loaded)
            {
                foreach (Behaviour b in transform.GetComponentsInChildren<Behaviour>())
                {
                    Engine.Wake(b);
                }
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// Serialized fields of a [Serializable] class type are filled, as the engine's serializer does.
        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake or OnEnable runs here, unlike Unity, where AddComponent calls them
            // immediately.
            T c = Add(new T());
            foreach (FieldInfo f in Engine.Serialized(typeof(T), false).Where(f => f.GetValue(c) == null && Attribute.IsDefined(f.FieldType, typeof(SerializableAttribute))))
            {
                f.SetValue(c, f.FieldType.GetConstructor(Type.EmptyTypes)?.Invoke(null));
            }
            return c;
        }

        internal T Add<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// A tag that was never used gives an empty array in this stub, unlike Unity, which throws
        /// for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    /// <summary>A part of a GameObject.</summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => Tree<T>(transform).ToArray();

        private static IEnumerable<T> Tree<T>(Transform t) => t.gameObject.activeInHierarchy ? t.gameObject.components.OfType<T>().Concat(t._children.SelectMany(Tree<T>)) : Enumerable.Empty<T>();
    }

    /// <summary>A component that can be switched off.</summary>
    public class Behaviour : Component
    {
        public bool enabled = true;

        [NonSerialized]
        internal bool awoken, started;
    }

    /// <summary>A script: the engine calls its messages, timers and coroutines.</summary>
    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.Schedule(this, time, () => Engine.Call(this, methodName));

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.Schedule(this, (routine.Current as WaitForSeconds)?.seconds ?? 0f, () => StartCoroutine(routine));
            }
        }
    }

    /// <summary>Makes a private field serialized, so the scene sets it.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>What a coroutine yields to wait.</summary>
    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Position, rotation and place in the hierarchy; positions are plain world positions.</summary>
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get; private set; }

        public Vector3 localEulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value.x, value.y, value.z); }

        public Vector3 forward { get => rotation.forward; set => rotation = Quaternion.LookRotation(value); }

        public void SetParent(Transform p)
        {
            parent?._children.Remove(this);
            // Only the hierarchy changes. Moving or rotating a parent later leaves its children's
            // positions alone, unlike Unity, where children follow their parent.
            parent = p;
            p?._children.Add(this);
        }

        public Transform GetChild(int index) => _children[index];

        public IEnumerator GetEnumerator() => _children.ToList().GetEnumerator();
    }
}
