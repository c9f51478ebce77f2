// Stand-in for UnityEngine's objects (the Unity engine is not here): Object, GameObject,
// components, transforms, MonoBehaviour with its coroutines, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives the bare name in this stub, unlike Unity, which appends the type in parentheses.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, null, true, position, rotation);

        static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = GameObject.CloneTree(source, map);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    GameObject.CopyFields(from, (Component)pair.Value, map);
                }
            }
            copy.name = source.name + "(Clone)";
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            else
            {
                Host.roots.Add(copy);
            }
            if (placed)
            {
                copy.transform.position = position;
                copy.transform.localRotation = rotation;
            }
            copy.AwakeTree();
            return (T)map[original];
        }

        public static void Destroy(Object o) { if (o != null) Host.toDestroy.Add(o); }

        public static void DestroyImmediate(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                go.StopCoroutinesInTree();
                go.transform.SetParent(null, false);
                Host.roots.Remove(go);
                // Only marks the tree and its components destroyed, and sends no OnDisable or
                // OnDestroy message, unlike Unity, which sends them.
                foreach (var t in go.transform.Tree()) { t.gameObject.destroyed = true; foreach (var c in t.gameObject.components) c.destroyed = true; }
            }
            else if (o is Component c)
            {
                // A Transform is removed here like any other component, unlike Unity, which
                // refuses to destroy a Transform. No OnDestroy message is sent either.
                c.gameObject.components.Remove(c);
                Host.coroutines.RemoveAll(r => r.owner == c);
                c.destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] types) : this(name, types.Contains(typeof(RectTransform)))
        {
            foreach (Type t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        GameObject(string name, bool rect, bool inScene = true)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (inScene && !Host.buildingPrefab) Host.roots.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null ? Host.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            // No OnEnable or OnDisable message goes out when activation changes in this stub,
            // unlike Unity. Only Awake on activation and the coroutine stop on deactivation
            // happen.
            if (!was && activeInHierarchy) AwakeTree();
            if (was && !activeInHierarchy) StopCoroutinesInTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && !Host.loading) c.CallAwake();
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() where T : class => components.OfType<T>().ToArray();

        /// <summary>
        /// Includes components on inactive children, unlike Unity, whose parameterless
        /// GetComponentsInChildren skips inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : class => transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        /// <summary> On becoming active: Awake once, and particle systems that play on awake play. </summary>
        internal void AwakeTree()
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToList()) c.CallAwake();
            foreach (var p in components.OfType<ParticleSystem>().Where(p => p.playOnAwake && !Host.loading)) p.Play();
            foreach (Transform child in transform.children.ToList()) child.gameObject.AwakeTree();
        }

        internal void StopCoroutinesInTree()
        {
            var owners = transform.Tree().SelectMany(t => t.gameObject.components).ToHashSet();
            Host.coroutines.RemoveAll(r => owners.Contains(r.owner));
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform, false);
            copy.tag = source.tag;
            copy.active = source.active;
            source.transform.CopyTo(copy.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        /// <summary> Copies a component's fields as Unity's serialization does, pointing references inside the copied tree at their copies. </summary>
        internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Also copies private fields that lack SerializeField, unlike Unity, which copies only
            // public or SerializeField fields. Arrays and serializable class instances are shared
            // with the original, while Unity copies them.
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            if (value is IList list && value.GetType().IsGenericType)
            {
                var newList = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) newList.Add(Remap(item, map));
                return newList;
            }
            return value;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectField;
        [NonSerialized] internal bool awoken, started;

        public GameObject gameObject { get => gameObjectField; internal set => gameObjectField = value; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();

        internal void CallAwake()
        {
            if (awoken) return;
            awoken = true;
            Host.Call(this, "Awake");
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, unlike Unity's property, so setting it sends no OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Host.coroutines.Add(c);
            try { c.Step(); }
            catch (Exception e) { Host.coroutines.Remove(c); Host.Log(e); }
            return c;
        }

        public void StopCoroutine(Coroutine routine) { Host.coroutines.Remove(routine); }
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentField;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent => parentField;
        public Transform root => parentField == null ? this : parentField.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// With worldPositionStays only the world position is kept, and rotation and scale stay
        /// local, unlike Unity, which also keeps the world rotation and scale.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            if (parentField != null) parentField.children.Remove(this);
            else Host.roots.Remove(gameObject);
            parentField = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public Vector3 position
        {
            get => parentField == null ? localPosition : parentField.TransformPoint(localPosition);
            set => localPosition = parentField == null ? value : parentField.InverseTransformPoint(value);
        }

        public Vector3 lossyScale => parentField == null ? localScale : new Vector3(localScale.x * parentField.lossyScale.x, localScale.y * parentField.lossyScale.y, localScale.z * parentField.lossyScale.z);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = Rotate(new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z), localRotation.z) + localPosition;
            return parentField == null ? q : parentField.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 q = Rotate((parentField == null ? w : parentField.InverseTransformPoint(w)) - localPosition, -localRotation.z);
            return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            if (degrees == 0) return v;
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }

        internal IEnumerable<Transform> Tree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Tree()));

        internal virtual void CopyTo(Transform t)
        {
            t.localPosition = localPosition;
            t.localScale = localScale;
            t.localRotation = localRotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            ((RectTransform)t).sizeDelta = sizeDelta;
            ((RectTransform)t).pivot = pivot;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int frame;

        /// <summary> Runs the routine on until it yields something to wait for, or ends. </summary>
        internal void Step()
        {
            waitFor = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                if (y is CustomYieldInstruction custom && !custom.keepWaiting) continue;
                if (y is WaitForSeconds w) w.until = Time.time + w.seconds;
                waitFor = y;
                frame = Time.frameCount;
                return;
            }
            Host.coroutines.Remove(this);
        }

        internal bool Ready(string phase)
        {
            switch (waitFor)
            {
                case WaitForFixedUpdate _: return phase == "fixed";
                case WaitForEndOfFrame _: return phase == "end";
                case WaitForSeconds w: return phase == "update" && Time.frameCount > frame && Time.time >= w.until - 1e-4f;
                case CustomYieldInstruction c: return phase == "update" && !c.keepWaiting;
                case Coroutine other: return phase == "update" && !Host.coroutines.Contains(other);
                default: return phase == "update" && Time.frameCount > frame;
            }
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds, until;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate : YieldInstruction { }

    public class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }
}
