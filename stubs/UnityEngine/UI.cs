// Stand-in for the engine's (Unity's) UnityEvent, UI (Image, Button), TextMeshPro text and scene
// loading. Nothing is drawn: the host reads the values these hold.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CopyFor(Dictionary<Object, Object> map);
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => (listeners ??= new List<UnityAction>()).Add(call);
        public void RemoveListener(UnityAction call) => listeners?.Remove(call);
        public void RemoveAllListeners() => listeners?.Clear();
        public void Invoke()
        {
            foreach (UnityAction a in (listeners ?? new List<UnityAction>()).ToList()) a();
        }

        /// <summary>
        /// Listeners on an object of the copied hierarchy point at its copy; other runtime
        /// listeners are dropped.
        /// </summary>
        internal override UnityEventBase CopyFor(Dictionary<Object, Object> map)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction a in listeners ?? new List<UnityAction>())
                if (a.Target is Object target && map.TryGetValue(target, out Object mapped))
                    copy.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), mapped, a.Method));
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image => GetComponent<Image>();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public float alpha { get => color.a; set => color = new UnityEngine.Color(color.r, color.g, color.b, value); }
    }
}

namespace UnityEngine.SceneManagement
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
        internal string sceneName;
    }

    /// <summary>Scenes are built by code the host registers under each name.</summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        public static string ActiveScene { get; private set; }

        public static void Register(string name, Action build) => builders[name] = build;

        /// <summary>Destroys the objects not kept with DontDestroyOnLoad and builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            // An unregistered name throws here; Unity instead logs an error and loads nothing.
            if (!builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered.");
            // Unity completes LoadScene in the next frame, but here the old root objects are
            // destroyed and the new scene is built within this call.
            foreach (GameObject go in Engine.objects.ToList())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) Engine.DestroyNow(go);
            ActiveScene = name;
            builders[name]();
        }

        /// <summary>Progress rises to 0.9 over frames; the scene switches once activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { sceneName = name };
            loading.Add(op);
            return op;
        }

        internal static void Tick()
        {
            foreach (AsyncOperation op in loading.ToList())
            {
                if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.1f); continue; }
                if (!op.allowSceneActivation) continue;
                loading.Remove(op);
                op.progress = 1f;
                op.isDone = true;
                LoadScene(op.sceneName);
            }
        }

        internal static void Reset() { loading.Clear(); ActiveScene = null; }
    }
}
