// Stand-in for Unity's built-in components and assets: Camera as a plain orthographic mapping between
// world, viewport and screen; renderers, materials and art only hold their values; AudioSource holds
// its clip and play state; colliders hold their bounds.
namespace UnityEngine
{
    public class Sprite : Object { }
    public class Texture : Object { public int width = 1, height = 1; }
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class AudioClip : Object { public float length = 1; }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        public Texture mainTexture;
        readonly System.Collections.Generic.Dictionary<string, object> values = new System.Collections.Generic.Dictionary<string, object>();
        public Material(Material source) { color = source.color; shader = source.shader; mainTexture = source.mainTexture; }
        public Material(Shader shader) { this.shader = shader; }
        public Material() { }
        public void SetColor(string key, Color c) { values[key] = c; if (key == "_Color") color = c; }
        public Color GetColor(string key) { return values.TryGetValue(key, out var v) ? (Color)v : color; }
        public void SetFloat(string key, float f) { values[key] = f; }
        public float GetFloat(string key) { return values.TryGetValue(key, out var v) ? (float)v : 0; }
        public void SetTextureOffset(string key, Vector2 offset) { values[key] = offset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
        public int sortingOrder;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true) { isPlaying = true; }
        public void Stop(bool withChildren = true) { isPlaying = false; }
        public void Clear() { }
    }


    /// <summary>An orthographic camera: orthographicSize world units from the centre to the top of the screen.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 1;
        public bool orthographic = true;
        public float depth;
        public float nearClipPlane = 0.3f, farClipPlane = 1000;
        public int cullingMask = -1;
        public Rect rect = new Rect(0, 0, 1, 1);
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>()) if (c.tag == "MainCamera") return c;
                return null;
            }
        }
        public static Camera[] allCameras { get { return FindObjectsOfType<Camera>(); } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            var local = transform.InverseTransformPoint(world);
            return new Vector3(0.5f + local.x / (2 * orthographicSize * aspect), 0.5f + local.y / (2 * orthographicSize), local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, v.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 world) { return ViewportToScreenPoint(WorldToViewportPoint(world)); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward); }
    }

    /// <summary>The scene's fog, as the lighting window sets it.</summary>
    public static class RenderSettings
    {
        public static bool fog;
        public static Color fogColor = Color.grey;
        public static float fogDensity = 0.01f;
    }

    /// <summary>IMGUI's skin: its styles, each with a font size.</summary>
    public class GUISkin : ScriptableObject
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle[] customStyles = new GUIStyle[0];
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
    }

    /// <summary>The editor's scene-view drawing: nothing is drawn here.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }


    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute;
        public float time;
        public bool isPlaying { get; private set; }
        bool paused;
        public void Play() { isPlaying = clip != null; paused = false; }
        public void Stop() { isPlaying = paused = false; }
        public void Pause() { paused = isPlaying; isPlaying = false; }
        public void UnPause() { isPlaying = isPlaying || paused; paused = false; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) { return origin + direction * d; }
    }
    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        /// <summary>Where the ray enters this collider's world bounds, within maxDistance.</summary>
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = new RaycastHit();
            var b = bounds;
            float tmin = 0, tmax = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
                if (Mathf.Abs(d) < 1e-6f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (t1 > t2) { var t = t1; t1 = t2; t2 = t; }
                tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            hit = new RaycastHit { collider = this, distance = tmin, point = ray.GetPoint(tmin) };
            return true;
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>uGUI's Image: a placeholder that only has its place.</summary>
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Transform rectTransform { get { return transform; } }
    }
}
