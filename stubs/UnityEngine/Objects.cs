// Stand-in for the Unity engine API (UnityEngine.Object, GameObject, Component, Transform, MonoBehaviour, Canvas, Camera, Collider, Material): a scene graph with blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

    public class Object
    {
        static int lastId;
        readonly int id = System.Threading.Interlocked.Increment(ref lastId);
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }
        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object x, Object y) => x is null || y is null ? !Alive(x ?? y) : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object o) => (o == null || o is Object) && this == (Object)o;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public static void Destroy(Object obj) => Engine.DestroyLater(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            if (g != null) g.transform.root.gameObject.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool keep, self = true;
        public Transform transform { get; }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform here, so GetComponent<RectTransform>() finds one
            // on any object; Unity gives a new GameObject a plain Transform.
            transform = new RectTransform { gameObject = this };
            comps.Add(transform);
            Engine.objects.Add(this);
            foreach (var t in components) AddComponent(t);
        }
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) { if (self == value) return; self = value; Engine.Refresh(this); }
        public Component AddComponent(Type componentType) => Engine.Add(this, componentType);
        public T AddComponent<T>() where T : Component => (T)Engine.Add(this, typeof(T));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        /// <summary>
        /// When no live component of the type is present, an addable type is added and returned,
        /// where Unity returns null; only abstract or base types such as Component or Collider
        /// still give null.
        /// </summary>
        public Component GetComponent(Type type) =>
            comps.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c))
            ?? (Engine.CanAdd(type) ? Engine.Add(this, type) : null);
        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();

        // Finds an object whose path ends with `name` (active ones first, as the engine only finds active ones);
        // a missing one is made from the scene roots: the first part names a root, the rest are children.
        public static GameObject Find(string name)
        {
            var parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            bool Match(Transform t)
            {
                for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                    if (t is null || t.name != parts[i]) return false;
                return !name.StartsWith("/") || t is null;
            }
            var found = Engine.objects.Where(g => !g.destroyed && Match(g.transform)).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
            if (found != null) return found;
            var root = Engine.Roots().FirstOrDefault(g => g.name == parts[0]) ?? new GameObject(parts[0]);
            return parts.Length == 1 ? root : root.transform.Find(string.Join("/", parts.Skip(1))).gameObject;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public override string name { get => gameObject?.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        /// <summary>
        /// Unity's GetComponentInChildren&lt;T&gt;() skips inactive objects, but here the argument
        /// is ignored and inactive descendants are always searched.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(true);
        // Searches self and all descendants (inactive ones too, so a placeholder is not duplicated); adds one to self when none.
        public T GetComponentInChildren<T>(bool includeInactive) =>
            (T)(object)(Tree(transform).SelectMany(t => t.gameObject.GetComponents<T>()).Cast<object>().FirstOrDefault()
                        ?? gameObject.GetComponent(typeof(T)));
        static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.children.ToArray().SelectMany(Tree));
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root => parentT is null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            Vector3 wp = position; Quaternion wr = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = wp; rotation = wr; }
            Engine.Refresh(gameObject);
        }
        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + parentT.rotation * localPosition;
            set => localPosition = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
        }
        public Quaternion rotation
        {
            get => parentT is null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        // Returns the descendant at `path`, creating blank children for missing parts (the scene stands in as placeholders).
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                var c = t.children.FirstOrDefault(x => x.name == part);
                // Unity's Transform.Find returns null for a missing child; here the child is
                // created and parented without moving it, so the result is never null.
                if (c is null) { c = new GameObject(part).transform; c.SetParent(t, false); }
                t = c;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled { get => on; set { if (on == value) return; on = value; if (this is MonoBehaviour m) Engine.Refresh(m); } }
        public bool isActiveAndEnabled => on && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledState;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var mi = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                ?? throw new MissingMethodException(GetType().Name, methodName);
            return Engine.StartRoutine(this, (IEnumerator)mi.Invoke(this, null), methodName);
        }
        public void StopCoroutine(string methodName) => Engine.StopRoutines(this, methodName);
        public void Invoke(string methodName, float time)
        {
            var mi = Engine.Method(GetType(), methodName);
            if (mi == null) { Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); return; }
            Engine.Later(this, methodName, time, () => { if (this != null) mi.Invoke(this, null); });
        }
        public void CancelInvoke() => Engine.CancelLater(this, null);
        public static void print(object message) => Debug.Log(message);
    }

    public class Canvas : Behaviour { public Camera worldCamera { get; set; } }
    public class Camera : Behaviour { }
    public class Collider : Component { public bool enabled { get; set; } = true; }
    public class BoxCollider : Collider { }
    public class Material : Object { }
}
