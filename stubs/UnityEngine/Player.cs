// Stand-in for the Unity engine: the player loop. Player.Tick runs one frame (Start, Update,
// coroutines, OnGUI, deferred destroys, scene load, time); life-cycle methods are found by
// reflection as Unity does. Instantiate's deep copy and coroutines live here too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> eventFields = new Dictionary<Type, FieldInfo[]>();
        static int frameCount;
        internal static int assetDepth;

        internal static bool InAssetScope { get { return assetDepth > 0; } }

        /// <summary>The scene's root objects, active or not (DontDestroyOnLoad ones too; no prefab assets).</summary>
        public static IEnumerable<GameObject> Roots { get { return objects.Where(o => o.transform.parent == null).ToList(); } }

        internal static GameObject[] Live() { return objects.ToArray(); }

        /// <summary>Runs one frame, then advances Time by dt (scaled by Time.timeScale).</summary>
        public static void Tick(float dt)
        {
            frameCount++;
            Input.BeginFrame();
            foreach (MonoBehaviour b in Behaviours())
                if (!b.started && Running(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Running(b)) Call(b, "Update");
            RunCoroutines();
            GUILayout.Begin();
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Running(b)) Call(b, "OnGUI");
            GUILayout.End();
            ProcessDestroys();
            SceneManager.LoadPending();
            Time.Advance(dt);
            Input.EndFrame();
        }

        /// <summary>Destroys every object (OnDestroy runs) and clears caches, time, input and GUI records.</summary>
        public static void Reset()
        {
            SceneManager.ClearPending();
            destroyQueue.Clear();
            for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
            {
                foreach (GameObject root in Roots) DestroyNow(root);
                ProcessDestroys();
            }
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            frameCount = 0;
            assetDepth = 0;
            Time.Reset();
            Input.Reset();
            GUILayout.Reset();
            Resources.ClearCache();
            PlayerPrefs.Unload();
            Application.QuitRequested = false;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy) list.AddRange(go.components.OfType<MonoBehaviour>());
            return list;
        }

        static bool Running(MonoBehaviour b)
        {
            return b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        // ---- life cycle ----

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
            return methods[key] = found;
        }

        static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static void Call(Component c, string name)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo m = FindMethod(c.GetType(), name, 0);
            if (m != null) Invoke(c, m, null);
        }

        /// <summary>Awake (once) and OnEnable for a component on an object that is active in hierarchy.</summary>
        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                SealEvents(c);
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !b.enableCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                Call(c, "OnEnable");
            }
        }

        // Seals the subtree's events first, so a listener added by one Awake to another object's event is a runtime one.
        static void Activate(GameObject go)
        {
            SealTree(go);
            Awaken(go);
        }

        static void SealTree(GameObject go)
        {
            foreach (Component c in go.components)
                if (!c.awoken) SealEvents(c);
            foreach (Transform child in go.transform.children)
                if (child.gameObject.activeSelf) SealTree(child.gameObject);
        }

        static void Awaken(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Awaken(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is Behaviour b && b.enableCalled)
                {
                    b.enableCalled = false;
                    Call(c, "OnDisable");
                }
            foreach (Coroutine co in coroutines)
                if (co.owner.gameObject == go) co.done = true;
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        /// <summary>After SetActive or SetParent: wake or disable the subtree if its state in hierarchy changed.</summary>
        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.isAsset || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now && !was) Activate(go);
            else if (was && !now) Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.enabled && !b.enableCalled)
            {
                b.enableCalled = true;
                Call(b, "OnEnable");
            }
            else if (!b.enabled && b.enableCalled)
            {
                b.enableCalled = false;
                Call(b, "OnDisable");
            }
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                Type t = c.GetType();
                MethodInfo m = value != null
                    ? FindMethod(t, name, 1) ?? FindMethod(t, name, 0)
                    : FindMethod(t, name, 0) ?? FindMethod(t, name, 1);
                if (m == null) continue;
                received = true;
                Invoke(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- destroy ----

        internal static void QueueDestroy(Object obj)
        {
            if (obj != null) destroyQueue.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o.destroyed) continue;
                if (o is GameObject go) DestroyNow(go);
                else if (o is Component c)
                {
                    Finish(c);
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                    foreach (Coroutine co in coroutines)
                        if (co.owner == c) co.done = true;
                }
            }
        }

        static void Finish(Component c)
        {
            if (c is Behaviour b && b.enableCalled)
            {
                b.enableCalled = false;
                Call(c, "OnDisable");
            }
            if (c.awoken) Call(c, "OnDestroy");
        }

        static void Gather(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform.children) Gather(child.gameObject, all);
        }

        static void DestroyNow(GameObject go)
        {
            var all = new List<GameObject>();
            Gather(go, all);
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray()) Finish(c);
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                objects.Remove(g);
            }
            foreach (Coroutine co in coroutines)
                if (co.owner.destroyed) co.done = true;
            Transform t = go.transform;
            if (t.m_Parent != null) t.m_Parent.children.Remove(t);
            t.m_Parent = null;
        }

        internal static void DestroyRoots()
        {
            foreach (GameObject root in Roots)
                if (!root.dontDestroyOnLoad) QueueDestroy(root);
            ProcessDestroys();
        }

        // ---- Instantiate ----

        internal static GameObject Clone(GameObject src, Vector3? position)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject copy = CloneTree(src, map, pairs, InAssetScope);
            copy.name = src.name + "(Clone)";
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, from.GetType(), map, 0);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.eulerAngles = Vector3.zero;
            }
            if (!copy.isAsset)
            {
                Register(copy);
                if (copy.activeSelf) Activate(copy);
            }
            return copy;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs, bool asset)
        {
            var go = new GameObject(src.name, asset);
            go.SetActiveRaw(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            ((RectTransform)go.transform).CopyFrom((RectTransform)src.transform);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in src.transform.children)
            {
                Transform t = CloneTree(child.gameObject, map, pairs, asset).transform;
                t.m_Parent = go.transform;
                go.transform.children.Add(t);
            }
            return go;
        }

        static void Register(GameObject go)
        {
            objects.Add(go);
            foreach (Transform child in go.transform.children) Register(child.gameObject);
        }

        // Copies what Unity serializes: public or [SerializeField] instance fields of serializable types.
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t))
                return true;
            // Arrays or lists whose elements are themselves arrays or lists pass this check and
            // get copied. Unity doesn't serialize such nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !t.IsGenericType && !(t.Namespace ?? "").StartsWith("System");
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null field of a plain serializable class stays null in the copy. Unity's
            // serializer gives such a field a new default instance instead.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is UnityEventBase e) return e.Clone(x => map.TryGetValue(x, out Object y) ? y : x);
            Type vt = v.GetType();
            if (vt.IsValueType || v is string) return v;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return r;
            }
            if (v is IList list)
            {
                var r = (IList)Activator.CreateInstance(vt);
                foreach (object x in list) r.Add(CopyValue(x, map, depth));
                return r;
            }
            // Plain serializable objects nested this deep come back as null. Unity's serializer
            // stops at a depth of ten instead.
            if (depth >= 7) return null;
            object n = Activator.CreateInstance(vt, true);
            CopyFields(v, n, vt, map, depth + 1);
            return n;
        }

        // Listeners added before the component's Awake count as the inspector's (persistent) ones.
        static void SealEvents(Component c)
        {
            Type type = c.GetType();
            if (!eventFields.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => typeof(UnityEventBase).IsAssignableFrom(f.FieldType)));
                eventFields[type] = fields = list.ToArray();
            }
            foreach (FieldInfo f in fields) (f.GetValue(c) as UnityEventBase)?.Seal();
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.destroyed || owner.gameObject.isAsset || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = methodName, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner && which(co)) co.done = true;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                co.done = true;
                return;
            }
            if (co.done) return;
            if (!more)
            {
                co.done = true;
                return;
            }
            co.wait = co.routine.Current;
            co.frame = frameCount;
            if (co.wait is WaitForSeconds w) co.resumeAt = Time.now + w.seconds;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.now >= co.resumeAt;
                case WWW www: return www.isDone;
                // Any other yielded value resumes on the next frame. For a yielded Coroutine this
                // differs from Unity, which waits until that coroutine has finished.
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
                else if (co.frame < frameCount && Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal double resumeAt;
        internal bool done;
    }
}
