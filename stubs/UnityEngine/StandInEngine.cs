// Stand-in for the game engine: the world (objects in creation order), life-cycle messages, frame loop, coroutines, scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class StandInEngine
    {
        private sealed class PendingInvoke
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
        }

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Component> s_Components = new List<Component>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        private static readonly List<Object> s_PendingDestroys = new List<Object>();
        private static readonly List<KeyValuePair<int, AsyncOperation>> s_PendingLoads = new List<KeyValuePair<int, AsyncOperation>>();
        private static readonly List<KeyValuePair<string, Action>> s_Scenes = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<(System.Type, string), MethodInfo> s_Methods = new Dictionary<(System.Type, string), MethodInfo>();
        private static List<Component> s_Deferred = new List<Component>();
        private static int s_Suspend;
        private static int s_ActiveScene = -1;

        public static float FrameDuration { get; set; } = 1f / 30f;

        public static bool QuitRequested { get; set; }

        internal static List<GameObject> GetRootObjects()
        {
            return s_Objects.FindAll(o => !o.m_Destroyed && o.transform.m_Parent == null);
        }

        // ---- Scenes ----

        public static void RegisterScene(string name, Action build)
        {
            int index = s_Scenes.FindIndex(s => s.Key == name);
            KeyValuePair<string, Action> scene = new KeyValuePair<string, Action>(name, build);
            if (index >= 0)
            {
                s_Scenes[index] = scene;
            }
            else
            {
                s_Scenes.Add(scene);
            }
        }

        internal static SceneManagement.Scene ActiveScene
        {
            // With no scene loaded yet, or after Reset, this gives an empty name and index -1; in
            // a Unity player a scene is always active.
            get { return s_ActiveScene < 0 ? new SceneManagement.Scene("", -1) : new SceneManagement.Scene(s_Scenes[s_ActiveScene].Key, s_ActiveScene); }
        }

        internal static int SceneIndex(string name)
        {
            int index = s_Scenes.FindIndex(s => s.Key == name);
            if (index < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
            }
            return index;
        }

        internal static void LoadScene(int index)
        {
            if (index < 0 || index >= s_Scenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded");
                return;
            }
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_Kept)
                {
                    DestroyNow(go);
                }
            }
            s_ActiveScene = index;
            Build(s_Scenes[index].Value);
        }

        internal static AsyncOperation LoadSceneAtEndOfFrame(int index)
        {
            if (index < 0)
            {
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            s_PendingLoads.Add(new KeyValuePair<int, AsyncOperation>(index, op));
            return op;
        }

        // Runs `build` with Awake/OnEnable deferred, then calls them on what it made (as a scene load does).
        public static void Build(Action build)
        {
            s_Suspend++;
            try
            {
                build();
            }
            finally
            {
                s_Suspend--;
            }
            Flush();
        }

        private static void Flush()
        {
            while (s_Suspend == 0 && s_Deferred.Count > 0)
            {
                List<Component> list = s_Deferred;
                s_Deferred = new List<Component>();
                foreach (Component c in list)
                {
                    c.m_Deferred = false;
                    Refresh(c);
                }
            }
        }

        // ---- Frames ----

        public static void RunFrame()
        {
            Input.BeginFrame();
            Time.Advance(FrameDuration);
            foreach (Component c in s_Components.ToArray())
            {
                if (!c.m_Destroyed && c.m_OnEnabled && !c.m_Started)
                {
                    c.m_Started = true;
                    IEnumerator routine = SendMessage(c, "Start") as IEnumerator;
                    if (routine != null && c is MonoBehaviour)
                    {
                        StartCoroutine((MonoBehaviour)c, routine);
                    }
                }
            }
            // Update and LateUpdate go to components in registration order, and no FixedUpdate is
            // sent; in Unity the order between scripts follows Script Execution Order, and
            // FixedUpdate runs on its own fixed timestep.
            CallEnabled("Update");
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (!co.m_Done && co.m_SteppedFrame != Time.frameCount)
                {
                    Step(co);
                }
            }
            CallEnabled("LateUpdate");
            foreach (PendingInvoke invoke in s_Invokes.ToArray())
            {
                if (invoke.Due <= Time.time)
                {
                    s_Invokes.Remove(invoke);
                    CallByName(invoke.Owner, invoke.Method);
                }
            }
            Object[] destroys = s_PendingDestroys.ToArray();
            s_PendingDestroys.Clear();
            foreach (Object o in destroys)
            {
                DestroyNow(o);
            }
            KeyValuePair<int, AsyncOperation>[] loads = s_PendingLoads.ToArray();
            s_PendingLoads.Clear();
            foreach (KeyValuePair<int, AsyncOperation> load in loads)
            {
                LoadScene(load.Key);
                load.Value.isDone = true;
            }
            s_Objects.RemoveAll(o => o.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_Coroutines.RemoveAll(co => co.m_Done);
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !QuitRequested; i++)
            {
                RunFrame();
            }
        }

        public static void RunSeconds(float s)
        {
            RunFrames((int)Math.Ceiling(s / FrameDuration - 1E-4));
        }

        private static void CallEnabled(string message)
        {
            foreach (Component c in s_Components.ToArray())
            {
                if (!c.m_Destroyed && c.m_OnEnabled && c.m_Started)
                {
                    SendMessage(c, message);
                }
            }
        }

        // Destroys every object (kept ones too) and clears scenes, time, quit flag and input; reseeds Random; PlayerPrefs reload from the file.
        public static void Reset()
        {
            s_PendingLoads.Clear();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
            s_Objects.Clear();
            s_Components.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroys.Clear();
            s_Deferred.Clear();
            s_Scenes.Clear();
            s_Suspend = 0;
            s_ActiveScene = -1;
            FrameDuration = 1f / 30f;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Random.Reset();
            Application.Reset();
            QualitySettings.Reset();
            PlayerPrefs.Reload();
        }

        // ---- Paths ----

        // The active object at a scene path "Root/Child/Leaf", or null.
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject go in s_Objects)
            {
                // A path's first name must be a root object's; Unity's GameObject.Find also
                // matches a plain name at any depth.
                if (!go.m_Destroyed && go.transform.m_Parent == null && go.name == parts[0] && go.activeSelf)
                {
                    GameObject found = FindIn(go, parts, 1);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        private static GameObject FindIn(GameObject go, string[] parts, int index)
        {
            if (index == parts.Length)
            {
                return go;
            }
            foreach (Transform child in go.transform.m_Children)
            {
                if (child.name == parts[index] && child.gameObject.activeSelf)
                {
                    GameObject found = FindIn(child.gameObject, parts, index + 1);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public static string GetPath(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.m_Parent; t != null; t = t.m_Parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }

        // ---- Life cycle ----

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void Register(Component c)
        {
            s_Components.Add(c);
            Refresh(c);
        }

        // Brings a component's messages in line with its state: Awake on first activation, then OnEnable / OnDisable.
        internal static void Refresh(Component c)
        {
            if (c.m_Destroyed)
            {
                return;
            }
            bool active = c.m_GameObject.activeInHierarchy;
            if (active && !c.m_Awoken)
            {
                if (s_Suspend > 0)
                {
                    if (!c.m_Deferred)
                    {
                        c.m_Deferred = true;
                        s_Deferred.Add(c);
                    }
                    return;
                }
                c.m_Awoken = true;
                SendMessage(c, "Awake");
                if (c.m_Destroyed)
                {
                    return;
                }
                active = c.m_GameObject.activeInHierarchy;
            }
            Behaviour b = c as Behaviour;
            bool on = active && c.m_Awoken && (b == null || b.enabled);
            if (on && !c.m_OnEnabled)
            {
                c.m_OnEnabled = true;
                SendMessage(c, "OnEnable");
            }
            else if (!on && c.m_OnEnabled)
            {
                c.m_OnEnabled = false;
                SendMessage(c, "OnDisable");
            }
            if (!active && c is MonoBehaviour)
            {
                StopCoroutines((MonoBehaviour)c);
            }
        }

        internal static void RefreshHierarchy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                Refresh(c);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                RefreshHierarchy(child.gameObject);
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (!s_PendingDestroys.Contains(obj))
            {
                s_PendingDestroys.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_Children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    DestroyComponent(c);
                }
                if (go.transform.m_Parent != null)
                {
                    go.transform.m_Parent.m_Children.Remove(go.transform);
                }
                go.m_Destroyed = true;
            }
            else if (component is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted: destroy the GameObject instead");
            }
            else if (component != null)
            {
                DestroyComponent(component);
                component.m_GameObject.m_Components.Remove(component);
            }
            else
            {
                SendMessage(obj, "OnDisable");
                SendMessage(obj, "OnDestroy");
                obj.m_Destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_OnEnabled)
            {
                c.m_OnEnabled = false;
                SendMessage(c, "OnDisable");
            }
            if (c is MonoBehaviour)
            {
                StopCoroutines((MonoBehaviour)c);
            }
            if (c.m_Awoken)
            {
                SendMessage(c, "OnDestroy");
            }
            c.m_Destroyed = true;
        }

        // Calls a parameterless message method (any visibility, through base classes); exceptions are logged.
        internal static object SendMessage(object target, string message)
        {
            MethodInfo method = FindMethod(target.GetType(), message);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        private static MethodInfo FindMethod(System.Type type, string name)
        {
            MethodInfo method;
            if (!s_Methods.TryGetValue((type, name), out method))
            {
                for (System.Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
                }
                s_Methods[(type, name)] = method;
            }
            return method;
        }

        // ---- Invoke and coroutines ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            s_Invokes.Add(new PendingInvoke { Owner = owner, Method = method, Due = Time.time + delay });
        }

        private static void CallByName(MonoBehaviour owner, string method)
        {
            if (owner.m_Destroyed)
            {
                return;
            }
            if (FindMethod(owner.GetType(), method) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                return;
            }
            SendMessage(owner, method);
        }

        // Runs the routine at once up to its first yield, like the engine.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (ReferenceEquals(co.m_Owner, owner))
                {
                    co.m_Done = true;
                }
            }
        }

        private static void Step(Coroutine co)
        {
            co.m_SteppedFrame = Time.frameCount;
            while (!co.m_Done)
            {
                object wait = co.m_Wait;
                Coroutine other = wait as Coroutine;
                CustomYieldInstruction custom = wait as CustomYieldInstruction;
                AsyncOperation op = wait as AsyncOperation;
                if ((other != null && !other.m_Done) || (custom != null && custom.keepWaiting) || (op != null && !op.isDone))
                {
                    return;
                }
                co.m_Wait = null;
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    co.m_Done = co.m_Stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                if (current is Coroutine || current is CustomYieldInstruction || current is AsyncOperation)
                {
                    co.m_Wait = current;
                    return;
                }
                if (current is IEnumerator)
                {
                    co.m_Stack.Push((IEnumerator)current);
                    continue;
                }
                return;
            }
        }
    }
}
