// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform). No rendering; life-cycle calls go through Player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_Name;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static GameObject Instantiate(GameObject original)
        {
            return Player.Clone(original, null);
        }

        /// <summary>
        /// The rotation argument is ignored here, unlike Unity, which gives the clone the passed
        /// rotation.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Player.Clone(original, position);
        }

        public static void Destroy(Object obj) { Player.QueueDestroy(obj); }
        public static void DestroyObject(Object obj) { Player.QueueDestroy(obj); }

        /// <summary>
        /// Marks the root of the given object's hierarchy even when a child is passed, while Unity
        /// accepts only a root GameObject or a component on one and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        /// <summary>The first component of type T on an active scene object.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Player.Live())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                    if (c is T t) return t;
            }
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, dontDestroyOnLoad;
        bool m_Active = true;
        readonly RectTransform m_Transform;

        public GameObject(string name) : this(name, Player.InAssetScope)
        {
            if (!isAsset) Player.objects.Add(this);
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            // Every GameObject gets a RectTransform here, unlike Unity, where a GameObject made in
            // code gets a plain Transform and only UI objects carry a RectTransform.
            m_Transform = new RectTransform { gameObject = this };
            components.Add(m_Transform);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get { return m_Active && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
        }

        internal void SetActiveRaw(bool value) { m_Active = value; }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            Player.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (!isAsset && !destroyed && activeInHierarchy) Player.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                T c = GetComponent<T>();
                if (c != null) return c;
            }
            foreach (Transform child in m_Transform.children)
            {
                T c = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (c != null) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy) list.AddRange(components.OfType<T>());
            foreach (Transform child in m_Transform.children) child.gameObject.Collect(list, includeInactive);
        }

        public void SendMessage(string methodName, object value) { Player.SendMessage(this, methodName, value); }

        /// <summary>Active scene object by name.</summary>
        public static GameObject Find(string name)
        {
            // Only an exact name matches here, while Unity treats a name containing '/' as a path
            // through the hierarchy.
            foreach (GameObject go in Player.Live())
                if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(false); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool enableCalled;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (awoken && !destroyed && gameObject.activeInHierarchy) Player.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine, null); }

        /// <summary>Starts the named method (private too) as a coroutine, so StopCoroutine(name) can stop it.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = Player.FindMethod(GetType(), methodName, 1);
            var routine = (IEnumerator)method.Invoke(this, new[] { value });
            return Player.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { Player.StopCoroutines(this, c => c.methodName == methodName); }
        public void StopCoroutine(Coroutine routine) { Player.StopCoroutines(this, c => c == routine); }
        public void StopAllCoroutines() { Player.StopCoroutines(this, c => true); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Vector3 m_LocalEulerAngles;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return m_Parent; } }
        public Transform root { get { return m_Parent == null ? this : m_Parent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return Normalize(m_LocalEulerAngles); } set { m_LocalEulerAngles = value; } }

        // World values ignore parent rotation: position = parent position + parent scale * local.
        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : Divide(value - m_Parent.position, m_Parent.lossyScale, m_LocalPosition); }
        }

        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

        public Vector3 eulerAngles
        {
            // The parent's and the local Euler angles are added per axis here, while Unity
            // composes the two rotations, so results can differ once rotations about different
            // axes are combined.
            get { return Normalize(m_Parent == null ? m_LocalEulerAngles : m_Parent.eulerAngles + m_LocalEulerAngles); }
            set { m_LocalEulerAngles = m_Parent == null ? value : value - m_Parent.eulerAngles; }
        }

        static Vector3 Normalize(Vector3 v)
        {
            return new Vector3(((v.x % 360) + 360) % 360, ((v.y % 360) + 360) % 360, ((v.z % 360) + 360) % 360);
        }

        // Component-wise a / b; where b is 0 the old value is kept.
        static Vector3 Divide(Vector3 a, Vector3 b, Vector3 old)
        {
            return new Vector3(b.x == 0 ? old.x : a.x / b.x, b.y == 0 ? old.y : a.y / b.y, b.z == 0 ? old.z : a.z / b.z);
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            Vector3 pos = position, scale = lossyScale, euler = eulerAngles;
            bool was = gameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = euler;
                m_LocalScale = p == null ? scale : Divide(scale, p.lossyScale, m_LocalScale);
            }
            Player.ActiveChanged(gameObject, was);
        }

        /// <summary>
        /// On a root object this does nothing, unlike Unity, which moves the object to the end of
        /// its scene's root objects.
        /// </summary>
        public void SetAsLastSibling()
        {
            if (m_Parent == null) return;
            m_Parent.children.Remove(this);
            m_Parent.children.Add(this);
        }

        /// <summary>Direct child by name; inactive ones too.</summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }

        /// <summary>
        /// Like Find, this matches only a direct child's exact name, while Unity's Find follows a
        /// name containing '/' as a path to deeper children.
        /// </summary>
        public Transform FindChild(string name) { return Find(name); }

        internal void CopyFrom(Transform src)
        {
            m_LocalPosition = src.m_LocalPosition;
            m_LocalEulerAngles = src.m_LocalEulerAngles;
            m_LocalScale = src.m_LocalScale;
        }
    }

    /// <summary>Every GameObject's transform. The rect is centred on the pivot and sized by sizeDelta.</summary>
    public sealed class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);

        /// <summary>
        /// The value is used as the whole size of rect, while in Unity it is added to the distance
        /// between the anchors, so the two agree only when the anchors coincide.
        /// </summary>
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Rect rect { get { return new Rect(-m_SizeDelta.x / 2, -m_SizeDelta.y / 2, m_SizeDelta.x, m_SizeDelta.y); } }

        internal void CopyFrom(RectTransform src)
        {
            base.CopyFrom(src);
            m_SizeDelta = src.m_SizeDelta;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
}
