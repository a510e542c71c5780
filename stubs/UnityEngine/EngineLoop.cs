// Stand-in for the Unity engine (UnityEngine): the player loop, which Unity runs by itself and
// which here the example program and the tests drive, plus Time, Input and KeyCode.
//
// Hook API (not Unity's; for the example and the tests):
//   EngineLoop.Frame(float dt)          runs one frame of dt seconds (Time.deltaTime = dt).
//   EngineLoop.RunFor(float seconds, float frameTime = 1/30)   runs frames until that much time passed.
//   EngineLoop.RunUntil(Func<bool> done, float maxSeconds, float frameTime = 1/30)
//   EngineLoop.Reset()                  forgets every object and all engine state (time, input,
//                                       registered scenes and resources, exceptions, quit flag).
//   EngineLoop.Exceptions               exceptions thrown by scripts (logged and swallowed, as Unity).
//   GameObject.AllObjects()             the live scene objects, active or not (no prefab assets).
//   Input.PressKey(KeyCode)             Input.GetKeyDown(key) is true during the next frame only.
// Each frame: Start (once, before the first Update) for every enabled behaviour on an active
// object, then Update, then LateUpdate, then due Invokes, then coroutines, then a scene load
// asked for during the frame. Behaviours added during a frame join at the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float DefaultFrameTime = 1f / 30f;

        private const double Epsilon = 1e-6;

        private static readonly List<Exception> s_Exceptions = new List<Exception>();
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Component> s_PendingAwake = new List<Component>();
        private static long s_InvokeSeq;
        private static int s_Building;

        internal static double s_Time;
        internal static float s_DeltaTime;
        internal static int s_FrameCount;

        private sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public MethodInfo method;
            public double due;
            public long seq;
        }

        /// <summary>True while a frame runs.</summary>
        public static bool InFrame { get; private set; }

        /// <summary>Exceptions thrown by scripts during engine calls; each was also logged.</summary>
        public static IList<Exception> Exceptions
        {
            get
            {
                lock (s_Exceptions)
                {
                    return s_Exceptions.ToArray();
                }
            }
        }

        public static void ClearExceptions()
        {
            lock (s_Exceptions)
            {
                s_Exceptions.Clear();
            }
        }

        public static void Frame(float dt)
        {
            if (InFrame)
            {
                throw new InvalidOperationException("EngineLoop.Frame called from inside a frame.");
            }
            s_FrameCount++;
            s_DeltaTime = dt;
            s_Time += dt;
            Input.BeginFrame();
            InFrame = true;
            try
            {
                List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
                foreach (GameObject go in SceneObjects())
                {
                    foreach (Component c in go.m_Components)
                    {
                        if (c is MonoBehaviour)
                        {
                            behaviours.Add((MonoBehaviour)c);
                        }
                    }
                }
                foreach (MonoBehaviour b in behaviours)
                {
                    if (b.m_Awoken && !b.m_Started && b.IsActiveAndEnabled)
                    {
                        b.m_Started = true;
                        SafeRun(b.EngineStart);
                    }
                }
                foreach (MonoBehaviour b in behaviours)
                {
                    if (b.m_Started && b.IsActiveAndEnabled)
                    {
                        b.CallMessage("Update");
                    }
                }
                foreach (MonoBehaviour b in behaviours)
                {
                    if (b.m_Started && b.IsActiveAndEnabled)
                    {
                        b.CallMessage("LateUpdate");
                    }
                }
                // Unity resumes coroutines that wait on yield null or WaitForSeconds after Update
                // and before LateUpdate. This stub resumes them only after LateUpdate and after
                // the due Invokes, so a LateUpdate that reads state set by such a coroutine sees
                // it one frame later here than in Unity.
                RunInvokes();
                RunCoroutines();
            }
            finally
            {
                InFrame = false;
                Input.EndFrame();
            }
            SceneManagement.SceneManager.EndOfFrame();
        }

        /// <summary>Runs frames of frameTime until seconds have passed; returns the number of frames.</summary>
        public static int RunFor(float seconds, float frameTime = DefaultFrameTime)
        {
            int frames = (int)Math.Ceiling(seconds / frameTime - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                Frame(frameTime);
            }
            return Math.Max(frames, 0);
        }

        /// <summary>Runs frames until done() is true (checked before each frame) or maxSeconds passed.</summary>
        public static bool RunUntil(Func<bool> done, float maxSeconds, float frameTime = DefaultFrameTime)
        {
            double end = s_Time + maxSeconds - Epsilon;
            while (!done())
            {
                if (s_Time >= end)
                {
                    return false;
                }
                Frame(frameTime);
            }
            return true;
        }

        /// <summary>Forgets every object and all engine state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
                go.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Invokes.Clear();
            s_Coroutines.Clear();
            s_PendingAwake.Clear();
            s_Building = 0;
            s_Time = 0;
            s_DeltaTime = 0;
            s_FrameCount = 0;
            InFrame = false;
            ClearExceptions();
            Input.ResetState();
            SceneManagement.SceneManager.ResetState();
            Resources.ResetState();
            AssetBundle.ResetState();
            PlayerPrefs.ResetCache();
            Application.ResetState();
            Screen.ResetState();
        }

        // ---- objects ----

        internal static void RegisterObject(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void UnregisterObject(GameObject go)
        {
            s_Objects.Remove(go);
        }

        internal static List<GameObject> SceneObjects()
        {
            List<GameObject> list = new List<GameObject>(s_Objects.Count);
            foreach (GameObject go in s_Objects)
            {
                if (!go.m_Destroyed && !go.m_IsAsset)
                {
                    list.Add(go);
                }
            }
            return list;
        }

        internal static List<KeyValuePair<GameObject, bool>> ActiveSnapshot(GameObject root)
        {
            List<GameObject> all = new List<GameObject>();
            GameObject.Subtree(root, all);
            List<KeyValuePair<GameObject, bool>> snapshot = new List<KeyValuePair<GameObject, bool>>();
            foreach (GameObject go in all)
            {
                snapshot.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
            }
            return snapshot;
        }

        internal static void ApplyActiveChange(List<KeyValuePair<GameObject, bool>> before)
        {
            foreach (KeyValuePair<GameObject, bool> entry in before)
            {
                GameObject go = entry.Key;
                if (go.m_Destroyed)
                {
                    continue;
                }
                bool now = go.activeInHierarchy;
                if (now && !entry.Value)
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        Activate(c);
                    }
                }
                else if (!now && entry.Value)
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        Deactivate(c);
                    }
                }
            }
        }

        /// <summary>Awake (once; deferred while a scene is being built), then OnEnable if enabled.</summary>
        internal static void Activate(Component c)
        {
            if (c.m_Destroyed || c.m_GameObject is null || !c.m_GameObject.activeInHierarchy)
            {
                return;
            }
            if (!c.m_Awoken)
            {
                if (s_Building > 0)
                {
                    if (!s_PendingAwake.Contains(c))
                    {
                        s_PendingAwake.Add(c);
                    }
                    return;
                }
                c.m_Awoken = true;
                SafeRun(c.EngineAwake);
            }
            SyncEnabled(c);
        }

        /// <summary>The object went inactive: OnDisable, and its coroutines stop.</summary>
        internal static void Deactivate(Component c)
        {
            SyncEnabled(c);
            if (c is MonoBehaviour && !c.m_GameObject.activeInHierarchy)
            {
                StopCoroutines((MonoBehaviour)c);
            }
        }

        /// <summary>The component goes away: OnDisable if it was enabled, coroutines stop.</summary>
        internal static void ForceDisable(Component c)
        {
            if (c.m_EnableSent)
            {
                c.m_EnableSent = false;
                SafeRun(((Behaviour)c).EngineOnDisable);
            }
            if (c is MonoBehaviour)
            {
                StopCoroutines((MonoBehaviour)c);
            }
        }

        /// <summary>Sends OnEnable / OnDisable so that they match enabled and active.</summary>
        internal static void SyncEnabled(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b is null)
            {
                return;
            }
            bool want = b.m_Enabled && b.m_Awoken && !b.m_Destroyed && !(b.m_GameObject is null)
                && b.m_GameObject.activeInHierarchy;
            if (want && !b.m_EnableSent)
            {
                b.m_EnableSent = true;
                SafeRun(b.EngineOnEnable);
            }
            else if (!want && b.m_EnableSent)
            {
                b.m_EnableSent = false;
                SafeRun(b.EngineOnDisable);
            }
        }

        /// <summary>Runs build with Awake deferred until all of it is built (as a scene load does).</summary>
        internal static void Build(Action build)
        {
            s_Building++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Report(e);
            }
            finally
            {
                s_Building--;
            }
            if (s_Building == 0)
            {
                while (s_PendingAwake.Count > 0)
                {
                    Component[] pending = s_PendingAwake.ToArray();
                    s_PendingAwake.Clear();
                    foreach (Component c in pending)
                    {
                        Activate(c);
                    }
                }
            }
        }

        // ---- calls into scripts ----

        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Report(e);
            }
            return null;
        }

        internal static void SafeRun(Action action)
        {
            try
            {
                action();
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void Report(Exception e)
        {
            lock (s_Exceptions)
            {
                s_Exceptions.Add(e);
            }
            Debug.LogException(e);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string name, MethodInfo method, float delay)
        {
            s_Invokes.Add(new InvokeEntry
            {
                owner = owner,
                name = name,
                method = method,
                due = s_Time + Math.Max(0f, delay),
                seq = s_InvokeSeq++
            });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            s_Invokes.RemoveAll(e => ReferenceEquals(e.owner, owner) && (name == null || e.name == name));
        }

        private static void RunInvokes()
        {
            List<InvokeEntry> due = new List<InvokeEntry>();
            foreach (InvokeEntry e in s_Invokes)
            {
                if (e.due <= s_Time + Epsilon)
                {
                    due.Add(e);
                }
            }
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.seq.CompareTo(b.seq));
            foreach (InvokeEntry e in due)
            {
                if (!s_Invokes.Contains(e))
                {
                    continue;
                }
                if (e.owner.m_Destroyed)
                {
                    s_Invokes.Remove(e);
                    continue;
                }
                if (!e.owner.m_GameObject.activeInHierarchy)
                {
                    continue;
                }
                s_Invokes.Remove(e);
                Call(e.owner, e.method, null);
            }
            s_Invokes.RemoveAll(e => e.owner.m_Destroyed);
        }

        // ---- coroutines ----

        internal static void StartCoroutine(Coroutine c)
        {
            Step(c);
            if (!c.m_Done)
            {
                s_Coroutines.Add(c);
            }
        }

        private static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines)
            {
                if (ReferenceEquals(c.m_Owner, owner))
                {
                    c.m_Done = true;
                }
            }
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done)
                {
                    continue;
                }
                if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy)
                {
                    c.m_Done = true;
                    continue;
                }
                if (c.m_WaitFor != null && !c.m_WaitFor.m_Done)
                {
                    continue;
                }
                if (s_FrameCount < c.m_ResumeFrame || s_Time + Epsilon < c.m_ResumeTime)
                {
                    continue;
                }
                c.m_WaitFor = null;
                Step(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        /// <summary>Runs the coroutine to its next wait.</summary>
        private static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    c.m_Done = true;
                    Report(e);
                    return;
                }
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        c.m_Done = true;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    c.m_Stack.Push((IEnumerator)y);
                    continue;
                }
                if (y is Coroutine)
                {
                    if (((Coroutine)y).m_Done)
                    {
                        continue;
                    }
                    c.m_WaitFor = (Coroutine)y;
                    c.m_ResumeFrame = s_FrameCount + 1;
                    c.m_ResumeTime = 0;
                    return;
                }
                // Anything yielded that is not an IEnumerator, a Coroutine or a WaitForSeconds,
                // null included, waits exactly one frame. In Unity, yield instructions such as
                // WaitForEndOfFrame resume later in the same frame.
                c.m_ResumeFrame = s_FrameCount + 1;
                c.m_ResumeTime = y is WaitForSeconds ? s_Time + ((WaitForSeconds)y).m_Seconds : 0;
                return;
            }
        }
    }

    /// <summary>
    /// Only deltaTime and time exist, both counted in plain frame time with no time scale. Unity's
    /// Time also has members such as timeScale, unscaledDeltaTime and frameCount.
    /// </summary>
    public static class Time
    {
        /// <summary>Seconds the current frame covers.</summary>
        public static float deltaTime
        {
            get { return EngineLoop.s_DeltaTime; }
        }

        /// <summary>Seconds of frame time since the start (or since EngineLoop.Reset).</summary>
        public static float time
        {
            get { return (float)EngineLoop.s_Time; }
        }
    }

    /// <summary>
    /// Only GetKeyDown exists, and it reports only keys given to PressKey, never a real keyboard.
    /// Unity's Input also has GetKey, GetKeyUp, axes and mouse input.
    /// </summary>
    public static class Input
    {
        private static HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly object s_Lock = new object();

        /// <summary>True during the frame after Input.PressKey(key).</summary>
        public static bool GetKeyDown(KeyCode key)
        {
            lock (s_Lock)
            {
                return s_Down.Contains(key);
            }
        }

        /// <summary>Hook: the key goes down in the next frame (GetKeyDown is true for that frame only).</summary>
        public static void PressKey(KeyCode key)
        {
            lock (s_Lock)
            {
                s_Pending.Add(key);
            }
        }

        internal static void BeginFrame()
        {
            lock (s_Lock)
            {
                s_Down = s_Pending;
                s_Pending = new HashSet<KeyCode>();
            }
        }

        internal static void EndFrame()
        {
            lock (s_Lock)
            {
                s_Down.Clear();
            }
        }

        internal static void ResetState()
        {
            lock (s_Lock)
            {
                s_Down.Clear();
                s_Pending.Clear();
            }
        }
    }

    /// <summary>
    /// Holds only a few of Unity's key codes, so code that names any other key does not compile
    /// against this stub.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Home = 278,
        Menu = 319,
        Mouse0 = 323
    }
}
