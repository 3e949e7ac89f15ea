// Stand-in for the engine's (Unity's) built-in components and services the scripts use: camera,
// input, plain 2D physics, renderers, audio, particles, animator, materials, PlayerPrefs and the
// attributes. A renderer here draws nothing; it only gives the visibility messages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public const float ScreenWidth = 1080, ScreenHeight = 1920;
        public float orthographicSize = 5f;
        public float aspect => ScreenWidth / ScreenHeight;

        /// <summary>The enabled camera on the object tagged MainCamera.</summary>
        public static Camera main => Engine.objects.Where(o => !o.destroyed && o.activeInHierarchy && o.tag == "MainCamera")
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // This assumes an orthographic camera with no rotation on a fixed 1080 by 1920 screen,
            // whereas Unity uses the real screen size and the camera's projection and rotation.
            return new Vector3(c.x + (p.x / ScreenWidth - 0.5f) * 2 * orthographicSize * aspect, c.y + (p.y / ScreenHeight - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * ScreenWidth, ((p.y - c.y) / (2 * orthographicSize) + 0.5f) * ScreenHeight, p.z - c.z);
        }

        internal bool InView(Vector3 p)
        {
            Vector3 c = transform.position;
            // Only the object's position is tested, with half a unit of margin, whereas Unity
            // judges visibility from the renderer's bounds against every camera, the scene view
            // included.
            return Math.Abs(p.x - c.x) <= orthographicSize * aspect + 0.5f && Math.Abs(p.y - c.y) <= orthographicSize + 0.5f;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// Input as the host feeds it (screen pixels, origin bottom left). The first touch also
    /// drives mouse button 0, as the engine does on a touch screen.
    /// </summary>
    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static Vector3 mousePosition { get; set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && touches.Count > 0 && touches[0].phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && touches.Count > 0 && touches[0].phase == TouchPhase.Ended;

        /// <summary>
        /// All touches are replaced by this one, so touchCount is never above one here, while Unity
        /// tracks every finger.
        /// </summary>
        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            touches.Clear();
            touches.Add(new Touch { position = position, phase = phase });
            mousePosition = position;
        }
        public static void ClearTouches() => touches.Clear();
        internal static void Reset() { touches.Clear(); mousePosition = Vector3.zero; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        [NonSerialized] internal Vector2 force;
        public void AddForce(Vector2 f) => force += f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        internal Vector2 Center => (Vector2)transform.position + Vector2.Scale2(offset, transform.lossyScale);
        internal virtual Vector2 HalfSize => Vector2.zero;
        internal virtual bool Contains(Vector2 p) => false;
        internal virtual float Reach => 0;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius => radius * Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));
        internal override bool Contains(Vector2 p) => (p - Center).magnitude <= WorldRadius;
        internal override float Reach => WorldRadius;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 HalfSize => new Vector2(Math.Abs(size.x * transform.lossyScale.x) / 2, Math.Abs(size.y * transform.lossyScale.y) / 2);
        /// <summary>
        /// The box stays aligned to the axes because the transform's rotation is ignored, while
        /// Unity turns the box with it.
        /// </summary>
        internal override bool Contains(Vector2 p) => Math.Abs(p.x - Center.x) <= HalfSize.x && Math.Abs(p.y - Center.y) <= HalfSize.y;
        internal override float Reach => HalfSize.magnitude;
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider.transform;
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    /// <summary>Plain 2D physics: bodies moved each fixed step, enter messages on overlap, raycasts.</summary>
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset() => touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> LiveColliders() => Engine.objects.ToList()
            .Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled && !c.destroyed).ToList();

        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Rigidbody2D rb in go.components.OfType<Rigidbody2D>())
                {
                    // Velocity is only integrated, with no collision response, so solid colliders
                    // pass through each other after their enter message, unlike Unity, which
                    // pushes them apart.
                    if (!rb.isKinematic) rb.velocity += (gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                    rb.force = Vector2.zero;
                    if (rb.velocity != Vector2.zero) rb.transform.position += (Vector3)(rb.velocity * dt);
                }
            }
            List<Collider2D> live = LiveColliders();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> began = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    Rigidbody2D ra = a.attachedRigidbody, rbody = b.attachedRigidbody;
                    if ((ra == null && rbody == null) || ra == rbody || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) began.Add((a, b));
                }
            // Only enter messages are sent, with no Stay or Exit messages for triggers or
            // collisions as in Unity, and the layer collision matrix is not applied.
            touching = now;
            foreach ((Collider2D a, Collider2D b) in began)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, b, "OnTriggerEnter2D", b);
                    Send(b, a, "OnTriggerEnter2D", a);
                }
                else
                {
                    // The contact point is the midpoint of the two centres, not a point on the
                    // touching surfaces as in Unity.
                    ContactPoint2D[] contact = { new ContactPoint2D { point = (a.Center + b.Center) / 2 } };
                    Send(a, b, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = contact });
                    Send(b, a, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = contact });
                }
            }
        }

        static void Send<T>(Collider2D self, Collider2D other, string message, T arg)
        {
            if (!self.enabled || !self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) return;
            Rigidbody2D rb = self.attachedRigidbody;
            IEnumerable<GameObject> targets = rb != null && rb.gameObject != self.gameObject ? new[] { self.gameObject, rb.gameObject } : new[] { self.gameObject };
            foreach (GameObject go in targets)
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                    if (mb.isEnabledState && go.activeInHierarchy) Engine.Guard(() => mb.Call(message, arg));
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb) return (ca.Center - cb.Center).magnitude <= ca.WorldRadius + cb.WorldRadius;
            if (a is BoxCollider2D && b is BoxCollider2D)
                return Math.Abs(a.Center.x - b.Center.x) <= a.HalfSize.x + b.HalfSize.x && Math.Abs(a.Center.y - b.Center.y) <= a.HalfSize.y + b.HalfSize.y;
            CircleCollider2D circle = (a as CircleCollider2D) ?? (b as CircleCollider2D);
            Collider2D box = circle == a ? b : a;
            Vector2 c = circle.Center, h = box.HalfSize, bc = box.Center;
            Vector2 nearest = new Vector2(Mathf.Clamp(c.x, bc.x - h.x, bc.x + h.x), Mathf.Clamp(c.y, bc.y - h.y, bc.y + h.y));
            return (nearest - c).magnitude <= circle.WorldRadius;
        }

        /// <summary>
        /// A mask of -1 takes every layer, while Unity's default mask leaves out the Ignore Raycast
        /// layer.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            RaycastHit2D best = default;
            best.distance = float.PositiveInfinity;
            Vector2 dir = direction.normalized;
            foreach (Collider2D col in LiveColliders())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
                float t = col.Contains(origin) ? 0 : dir == Vector2.zero ? float.NaN : Enter(col, origin, dir);
                if (float.IsNaN(t) || t > distance || t >= best.distance) continue;
                best = new RaycastHit2D { collider = col, point = origin + dir * t, distance = t };
            }
            return best;
        }

        /// <summary>Distance along the ray to where it enters the collider, or NaN.</summary>
        static float Enter(Collider2D col, Vector2 o, Vector2 d)
        {
            if (col is CircleCollider2D circle)
            {
                Vector2 m = o - circle.Center;
                float b = m.x * d.x + m.y * d.y, c = m.x * m.x + m.y * m.y - circle.WorldRadius * circle.WorldRadius, disc = b * b - c;
                if (disc < 0) return float.NaN;
                float t = -b - (float)Math.Sqrt(disc);
                return t >= 0 ? t : float.NaN;
            }
            Vector2 h = col.HalfSize, ctr = col.Center;
            float tmin = 0, tmax = float.PositiveInfinity;
            float[] os = { o.x, o.y }, ds = { d.x, d.y }, lo = { ctr.x - h.x, ctr.y - h.y }, hi = { ctr.x + h.x, ctr.y + h.y };
            for (int i = 0; i < 2; i++)
            {
                if (Math.Abs(ds[i]) < 1e-6f) { if (os[i] < lo[i] || os[i] > hi[i]) return float.NaN; continue; }
                float t1 = (lo[i] - os[i]) / ds[i], t2 = (hi[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmin <= tmax ? tmin : float.NaN;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
        private Sprite() { }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Material : Object
    {
        [NonSerialized] public readonly Dictionary<string, object> Properties = new Dictionary<string, object>();
        public Vector2 mainTextureOffset;
        public void SetColor(string property, Color value) => Properties[property] = value;
        public void SetFloat(string property, float value) => Properties[property] = value;
    }

    public class MeshRenderer : Renderer
    {
        public Material sharedMaterial;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth = 1f, endWidth = 1f;
        public Material sharedMaterial;
        [NonSerialized] private bool ownMaterial;
        /// <summary>Reading it gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null) { sharedMaterial = Instantiate(sharedMaterial); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
        private AudioClip() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        [NonSerialized] public bool isPlaying;
        /// <summary>Every clip played once over the music, in order.</summary>
        [NonSerialized] public readonly List<AudioClip> OneShots = new List<AudioClip>();
        /// <summary>
        /// No clip ever plays out, so isPlaying stays true until Stop even for a clip that does not
        /// loop, unlike Unity, where it turns false when the clip ends.
        /// </summary>
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) => OneShots.Add(oneShot);
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] public int PlayCount;
        public void Play() => PlayCount++;
    }

    public class Animator : Behaviour
    {
        [NonSerialized] public string CurrentState;
        public void Play(string stateName) => CurrentState = stateName;
    }

    /// <summary>Kept in a JSON file named by the CLASH_PLAYERPREFS setting, so values survive a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
        static string FilePath => Environment.GetEnvironmentVariable("CLASH_PLAYERPREFS") ?? "playerprefs.json";

        internal static void Reload()
        {
            values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : new Dictionary<string, JsonElement>();
        }

        static void Set(string key, object value)
        {
            values[key] = JsonSerializer.SerializeToElement(value);
            // Each Set writes the whole file at once, while Unity keeps changes in memory until
            // PlayerPrefs.Save or until the application quits.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        public static void SetString(string key, string value) => Set(key, value);
    }

    /// <summary>Fills the public and [SerializeField] fields of an object from JSON, as the engine's does.</summary>
    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object target)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            foreach (System.Reflection.FieldInfo f in Serializer.SerializedFields(target.GetType()))
                if (doc.RootElement.TryGetProperty(f.Name, out JsonElement e)) f.SetValue(target, e.Deserialize(f.FieldType));
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }
}
