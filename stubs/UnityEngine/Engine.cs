// Stand-in for the engine's (Unity's) player loop, driven by the host and the tests: object
// activation and the messages in the engine's order, the frame loop, coroutines, deferred
// destruction, visibility messages and the world reset between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Renderer, bool> visible = new Dictionary<Renderer, bool>();
        static float fixedTimeLeft;

        /// <summary>Per-frame work of the packages (tweens, timers, streams), run after Update.</summary>
        internal static readonly List<Action> updaters = new List<Action>();
        /// <summary>Exceptions thrown by scripts; the engine logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static int frameCount { get; private set; }
        public static IEnumerable<GameObject> AllObjects => objects.Where(o => !o.destroyed).ToList();

        /// <summary>Destroys everything and starts a new world with the clock at zero.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear(); pendingDestroy.Clear(); pendingStart.Clear(); visible.Clear(); Exceptions.Clear();
            fixedTimeLeft = 0; frameCount = 0;
            Time.Reset();
            Input.Reset();
            Physics2D.Reset();
            PlayerPrefs.Reload();
            SceneManager.Reset();
            LeanTween.Reset();
            DG.Tweening.DOTween.Reset();
            UniRx.FrameClock.Reset();
            com.ootii.Messages.MessageDispatcher.Reset();
            PathologicalGames.PoolManager.Pools.Clear();
            EasyMobile.IAPManager.Reset();
            EasyMobile.AdManager.Reset();
            Firebase.Analytics.FirebaseAnalytics.Events.Clear();
            Debug.Lines.Clear();
        }

        /// <summary>Runs frames of dt (unscaled) seconds until the given unscaled time has passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Step(dt);
        }

        public static void Step(float dt)
        {
            frameCount++;
            Time.Advance(dt);
            RunStarts();
            fixedTimeLeft += Time.deltaTime;
            // At most eight fixed steps run in one frame and the rest carries over to later
            // frames, whereas Unity caps the frame's delta time with Time.maximumDeltaTime, a
            // third of a second by default.
            for (int n = 0; fixedTimeLeft >= Time.fixedDeltaTime && n < 8; n++)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            RunStarts();
            Broadcast("Update");
            foreach (Action updater in updaters.ToList()) Guard(updater);
            RunCoroutines();
            Broadcast("LateUpdate");
            UpdateVisibility();
            SceneManager.Tick();
            foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
                Exceptions.Add(e);
                Debug.LogError(e.ToString());
            }
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours() =>
            objects.ToList().Where(o => !o.destroyed).SelectMany(o => o.components.ToList()).OfType<MonoBehaviour>();

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.isEnabledState && mb.started && !mb.destroyed && mb.gameObject.activeInHierarchy && mb.Message(message) != null) Guard(() => mb.Call(message));
        }

        static void RunStarts()
        {
            while (true)
            {
                MonoBehaviour mb = pendingStart.FirstOrDefault(b => b.isEnabledState && !b.destroyed);
                if (mb == null) return;
                pendingStart.Remove(mb);
                mb.started = true;
                Guard(() => mb.Call("Start"));
            }
        }

        internal static void QueueStart(MonoBehaviour mb)
        {
            if (!mb.started && !pendingStart.Contains(mb)) pendingStart.Add(mb);
        }

        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (messageCache.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && m.ReturnType == typeof(void));
            return messageCache[(type, name)] = found;
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        /// <summary>Awake and OnEnable for each component of the tree that is now active.</summary>
        internal static void ActivateTree(GameObject root)
        {
            foreach (GameObject go in Tree(root).ToList())
                foreach (Component c in go.components.ToList())
                    if (go.activeInHierarchy) Activate(c);
        }

        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Guard(() => mb.Call("Awake"));
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) SetEnabledState(mb, true);
        }

        internal static void SetEnabledState(MonoBehaviour mb, bool on)
        {
            if (mb.isEnabledState == on) return;
            mb.isEnabledState = on;
            if (on)
            {
                Guard(() => mb.Call("OnEnable"));
                QueueStart(mb);
            }
            else
            {
                Guard(() => mb.Call("OnDisable"));
            }
        }

        /// <summary>OnDisable for each enabled component of the tree; its coroutines stop.</summary>
        internal static void DeactivateTree(GameObject root)
        {
            foreach (GameObject go in Tree(root).ToList())
                foreach (Component c in go.components.ToList())
                {
                    if (c is MonoBehaviour mb)
                    {
                        mb.StopAllCoroutines();
                        SetEnabledState(mb, false);
                    }
                    if (c is Renderer r) visible.Remove(r);
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) DeactivateTree(go);
                foreach (GameObject g in Tree(go).Reverse().ToList())
                {
                    foreach (Component c in g.components.ToList()) DestroyComponent(c);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.SetParentSilently(null);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) { mb.StopAllCoroutines(); SetEnabledState(mb, false); }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Guard(() => mb.Call("OnDestroy"));
            if (c is Renderer r) visible.Remove(r);
            c.destroyed = true;
        }

        internal static void Advance(Coroutine c)
        {
            while (!c.done && c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool moved = false;
                Guard(() => moved = top.MoveNext());
                if (c.done) return;
                if (!moved) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) w.wakeTime = Time.time + w.seconds;
                c.waitingFor = y;
                c.yieldFrame = frameCount;
                return;
            }
            c.done = true;
            c.owner.coroutines.Remove(c);
        }

        static void RunCoroutines()
        {
            foreach (MonoBehaviour mb in LiveBehaviours().Where(b => b.coroutines.Count > 0))
                foreach (Coroutine c in mb.coroutines.ToList())
                {
                    if (c.done || !mb.gameObject.activeInHierarchy) continue;
                    // Any yield other than WaitForSeconds or a Coroutine resumes at the next
                    // frame's coroutine pass, WaitForEndOfFrame and WaitForFixedUpdate included,
                    // whereas Unity resumes WaitForEndOfFrame at the end of the same frame and
                    // WaitForFixedUpdate after the next fixed step.
                    bool ready = c.waitingFor switch
                    {
                        WaitForSeconds w => Time.time >= w.wakeTime,
                        Coroutine other => other.done,
                        _ => frameCount > c.yieldFrame,
                    };
                    if (ready) Advance(c);
                }
        }

        static void UpdateVisibility()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Renderer r in go.components.OfType<Renderer>().ToList())
                {
                    if (!r.enabled) continue;
                    bool now = cam.InView(go.transform.position);
                    visible.TryGetValue(r, out bool before);
                    if (now == before) continue;
                    visible[r] = now;
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                        if (mb.isEnabledState) Guard(() => mb.Call(now ? "OnBecameVisible" : "OnBecameInvisible"));
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = 0;
            timeScale = 1f;
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class Debug
    {
        /// <summary>Every line logged, for the host and the tests to read.</summary>
        public static readonly List<string> Lines = new List<string>();
        static void Write(string line) { Lines.Add(line); if (Lines.Count > 2000) Lines.RemoveAt(0); Console.WriteLine(line); }
        public static void Log(object message) => Write("[log] " + message);
        public static void LogWarning(object message) => Write("[warning] " + message);
        public static void LogError(object message) => Write("[error] " + message);
    }
}
