// Stand-in for the Unity 4 engine (UnityEngine): the player loop, and the controls the host program needs
// (load a layout, run a frame, act as the device and as the physics engine, quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal interface IYieldWait
    {
        bool IsDone { get; }
    }

    public static class EngineHost
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly HashSet<Object> s_Keep = new HashSet<Object>();
        static readonly Dictionary<(Type, string), (MethodInfo, bool)> s_Methods = new Dictionary<(Type, string), (MethodInfo, bool)>();
        internal static bool CreatingPrefab;
        /// <summary>Changes whenever an object's activity or place in the hierarchy may have changed.</summary>
        internal static int s_HierarchyVersion;

        /// <summary>Where Resources.Load and LoadScene read from.</summary>
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>Where Debug writes; the console by default.</summary>
        public static Action<string> LogWriter = Console.WriteLine;
        /// <summary>Set by Application.Quit: the host then ends the program (Quit).</summary>
        public static bool QuitRequested;
        /// <summary>Exceptions thrown by the scripts' messages; as in Unity, they are logged and the frame goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // ---- host controls ----

        /// <summary>Forgets every object, time, input, screen size and cached asset, as a new process would.</summary>
        public static void Reset()
        {
            s_Objects.Clear(); s_DestroyQueue.Clear(); s_Coroutines.Clear(); s_Keep.Clear();
            Exceptions.Clear();
            QuitRequested = false;
            Time.time = 0f; Time.deltaTime = 0f; Time.frameCount = 0;
            SetScreenSize(480, 800);
            Input.Reset();
            Resources.Reset();
            PlayerPrefs.Reload();
            AudioListener.pause = false;
            Native.Reset();
            FacebookAndroid.Requests.Clear();
        }

        public static void LoadScene(string name)
        {
            foreach (GameObject go in Roots())
                if (!s_Keep.Contains(go)) DestroyNow(go);
            Layout.LoadScene(Path.Combine(ResourcesPath, "Scenes", name + ".json"));
        }

        public static void SetScreenSize(int width, int height) { Screen.width = width; Screen.height = height; }

        /// <summary>Puts finger <paramref name="id"/> down at (or moves it to) a screen point, or lifts it (null), for the next frame.</summary>
        public static void SetFinger(int id, Vector2? position) { Input.s_Wanted[id] = position; }
        public static void PressKey(KeyCode key) { Input.s_PendingKeys.Add(key); }

        /// <summary>One frame: Start, Update, coroutines, LateUpdate, animation and audio, OnGUI, then the destroys due.</summary>
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            Input.BeginFrame();

            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour mb in live)
                if (Runs(mb) && !mb.m_Started) { mb.m_Started = true; Call(mb, "Start", null); }
            foreach (MonoBehaviour mb in live) if (Runs(mb) && mb.m_Started) Call(mb, "Update", null);
            StepCoroutines();
            foreach (MonoBehaviour mb in live) if (Runs(mb) && mb.m_Started) Call(mb, "LateUpdate", null);
            foreach (GameObject go in new List<GameObject>(s_Objects))
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    if (c is Animation anim) anim.Tick(deltaTime);
                    else if (c is AudioSource src) src.Tick(deltaTime);
                }
            }
            foreach (MonoBehaviour mb in live) if (Runs(mb) && mb.m_Started) Call(mb, "OnGUI", null);

            for (int i = 0; i < s_DestroyQueue.Count; i++)
            {
                if (s_DestroyQueue[i].Value > Time.time) continue;
                Object o = s_DestroyQueue[i].Key;
                s_DestroyQueue.RemoveAt(i--);
                DestroyNow(o);
            }
        }

        /// <summary>The application pauses or resumes (OnApplicationPause to every behaviour).</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnApplicationPause", paused);
        }

        /// <summary>The application quits: OnApplicationQuit to every behaviour, then PlayerPrefs are written.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// <summary>The physics engine's part: two objects touch. Triggers get OnTriggerEnter, others OnCollisionEnter, on both sides;
        /// nothing, unless both are active with an enabled collider.</summary>
        public static void Contact(GameObject a, GameObject b)
        {
            Collider ca = a.collider, cb = b.collider;
            if (!Touches(a) || !Touches(b)) return;
            if (ca.isTrigger || cb.isTrigger)
            {
                Send(a, "OnTriggerEnter", cb, true);
                Send(b, "OnTriggerEnter", ca, true);
            }
            else
            {
                Send(a, "OnCollisionEnter", new Collision(cb), true);
                Send(b, "OnCollisionEnter", new Collision(ca), true);
            }
        }

        /// <summary>The two objects part (OnCollisionExit on both sides).</summary>
        public static void ContactExit(GameObject a, GameObject b)
        {
            if (!Touches(a) || !Touches(b)) return;
            Send(a, "OnCollisionExit", new Collision(b.collider), true);
            Send(b, "OnCollisionExit", new Collision(a.collider), true);
        }

        static bool Touches(GameObject go) { return go.activeInHierarchy && go.collider != null && go.collider.enabled; }

        public static IEnumerable<GameObject> AllObjects() { return new List<GameObject>(s_Objects); }
        public static IEnumerable<GameObject> Roots()
        {
            foreach (GameObject go in AllObjects()) if (go.transform.parent == null) yield return go;
        }

        // ---- engine internals ----

        internal static void WriteLog(string message) { if (LogWriter != null) LogWriter(message); }

        internal static void Register(GameObject go) { s_HierarchyVersion++; if (!go.m_IsPrefab) s_Objects.Add(go); }
        internal static void KeepOnLoad(Object o) { s_Keep.Add(o is Component c ? c.gameObject : o); }

        internal static Component AddComponent(GameObject go, Type type, bool awake)
        {
            if (type == typeof(Transform)) return go.transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (awake && go.activeInHierarchy) AwakeComponent(c);
            return c;
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in new List<Component>(go.m_Components))
                if (!c.m_Awoken && !c.m_Destroyed) AwakeComponent(c);
            foreach (Transform child in new List<Transform>(go.transform.m_Children))
                if (child.gameObject.activeSelf) AwakeTree(child.gameObject);
        }

        static void AwakeComponent(Component c)
        {
            c.m_Awoken = true;
            if (c is MonoBehaviour mb) Call(mb, "Awake", null);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects)
                foreach (Component c in go.m_Components)
                    if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        static bool Runs(MonoBehaviour mb) { return !mb.m_Destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        /// <summary>The message's method on the type (or its nearest base), and whether it takes the argument.</summary>
        static (MethodInfo, bool) FindMethod(Type type, string name)
        {
            var key = (type, name);
            (MethodInfo, bool) found;
            if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found.Item1 == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = (m, m.GetParameters().Length == 1); break; }
            s_Methods[key] = found;
            return found;
        }

        /// <summary>Calls a message on one behaviour, if it has it; true when it had.</summary>
        static bool Call(MonoBehaviour mb, string name, object arg)
        {
            var (m, takesArg) = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, takesArg ? new[] { arg } : null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Exceptions.Add(e.InnerException);
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        /// <summary>Calls a message on every behaviour of the object (the enabled ones only, if asked); true when one had it.</summary>
        internal static bool Send(GameObject go, string name, object arg, bool enabledOnly)
        {
            bool any = false;
            foreach (Component c in new List<Component>(go.m_Components))
                if (c is MonoBehaviour mb && !mb.m_Destroyed && (mb.enabled || !enabledOnly)) any |= Call(mb, name, arg);
            return any;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            Advance(co);
            if (!co.m_Done) s_Coroutines.Add(co);
            return co;
        }

        /// <summary>Ends the coroutines of behaviours that are gone or no longer active.</summary>
        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine co in s_Coroutines)
                if (co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy) co.m_Done = true;
        }

        static void Advance(Coroutine co)
        {
            co.m_Waiting = null;
            co.m_Frame = Time.frameCount;
            while (co.m_Stack.Count > 0)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Exceptions.Add(e); Debug.LogError(e); co.m_Done = true; return; }
                if (!moved) { co.m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator inner) { co.m_Stack.Push(inner); continue; }
                if (y is WaitForSeconds w) co.m_Waiting = Time.time + w.m_Seconds;
                else if (y is Coroutine || y is IYieldWait) co.m_Waiting = y;
                return;
            }
            co.m_Done = true;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine co in new List<Coroutine>(s_Coroutines))
            {
                if (co.m_Done || co.m_Owner.m_Destroyed) { co.m_Done = true; continue; }
                if (co.m_Frame == Time.frameCount) continue;
                object w = co.m_Waiting;
                bool ready = w == null
                    || (w is float until && Time.time >= until)
                    || (w is Coroutine other && other.m_Done)
                    || (w is IYieldWait wait && wait.IsDone);
                if (ready) Advance(co);
            }
            s_Coroutines.RemoveAll(co => co.m_Done);
        }

        internal static void QueueDestroy(Object obj, float time) { s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, time)); }

        static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            s_HierarchyVersion++;
            if (o is GameObject go)
            {
                foreach (Transform child in new List<Transform>(go.transform.m_Children)) DestroyNow(child.gameObject);
                foreach (Component c in new List<Component>(go.m_Components))
                {
                    if (c is MonoBehaviour mb) Call(mb, "OnDestroy", null);
                    c.m_Destroyed = true;
                }
                Transform p = go.transform.m_Parent;
                if (p != null) p.m_Children.Remove(go.transform);
                s_Objects.Remove(go);
                go.m_Destroyed = true;
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb) Call(mb, "OnDestroy", null);
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else if (!(o is Component)) o.m_Destroyed = true;
        }
    }
}
