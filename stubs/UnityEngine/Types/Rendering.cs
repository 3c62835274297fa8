// Stand-in of the Unity engine: Camera, Renderer, TrailRenderer, ParticleSystem, Texture, Texture2D, Material,
// Shader, Font, Mesh, MeshFilter and their enums. Plain state, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

    /// <summary>A camera maps the screen (Screen.width x Screen.height) onto its view; all cameras are treated
    /// as orthographic with half-height orthographicSize, centred on the camera's transform.</summary>
    public class Camera : Behaviour
    {
        public static Camera[] allCameras =>
            Array.FindAll(FindObjectsOfType<Camera>(), c => c.enabled && c.gameObject.activeInHierarchy);
        public static Camera main
        {
            get { foreach (var c in allCameras) if (c.gameObject.tag == "MainCamera") return c; return null; }
        }

        /// <summary>
        /// New cameras start at half-height 1 and near plane -2 here, not at Unity's defaults of 5
        /// and 0.3.
        /// </summary>
        public float orthographicSize { get; set; } = 1f;
        public float nearClipPlane { get; set; } = -2f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect
        {
            get => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
            set => rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height);
        }
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect => pixelRect.height > 0 ? pixelRect.width / pixelRect.height : 1f;

        public Vector3 ScreenToViewportPoint(Vector3 p) { var r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
        public Vector3 ViewportToScreenPoint(Vector3 p) { var r = pixelRect; return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var local = new Vector3((v.x * 2f - 1f) * orthographicSize * aspect, (v.y * 2f - 1f) * orthographicSize, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            var l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float h = orthographicSize != 0 ? orthographicSize : 1f;
            return new Vector3((l.x / (h * aspect) + 1f) / 2f, (l.y / h + 1f) / 2f, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
        public Vector3 WorldToScreenPoint(Vector3 w) => ViewportToScreenPoint(WorldToViewportPoint(w));
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.rotation * Vector3.forward);
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        /// <summary>
        /// Reading gives the stored material itself, while Unity's getter first gives this renderer
        /// its own copy.
        /// </summary>
        public Material material { get; set; }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        /// <summary>
        /// Does nothing here, while Unity's Clear removes the trail's points.
        /// </summary>
        public void Clear() { }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        /// <summary>
        /// withChildren is ignored and only this flag changes, while Unity also plays the child
        /// systems when it is true.
        /// </summary>
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        /// <summary>
        /// Both Clear overloads do nothing here, while Unity's remove the live particles.
        /// </summary>
        public void Clear() { }
        public void Clear(bool withChildren) { }
    }

    /// <summary>
    /// Find never gives null here, while Unity's gives null for a shader name it does not know.
    /// </summary>
    public class Shader : Object
    {
        /// <summary>Every shader name is found (nothing is drawn).</summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material() { }
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            shader = source.shader; color = source.color; renderQueue = source.renderQueue; name = source.name;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
        }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public int renderQueue { get; set; } = -1;
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>Keeps its pixels (mip level 0 only). Encoding gives a binary PPM (P6), whose size tracks the pixel count.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;
        int w, h;
        public Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.format = format; Resize(width, height);
        }
        public TextureFormat format { get; private set; }
        public override int width { get => w; set { } }
        public override int height { get => h; set { } }
        public bool Resize(int width, int height)
        {
            w = Math.Max(width, 0); h = Math.Max(height, 0); pixels = new Color[w * h];
            return true;
        }
        public Color[] GetPixels() => (Color[])pixels.Clone();
        /// <summary>
        /// miplevel is ignored and level 0 comes back, while Unity returns that level's smaller
        /// array.
        /// </summary>
        public Color[] GetPixels(int miplevel) => GetPixels();
        public void SetPixels(Color[] colors) => SetPixels(colors, 0);
        public void SetPixels(Color[] colors, int miplevel)
        {
            if (colors == null || colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, pixels, pixels.Length);
        }
        public Color GetPixel(int x, int y)
        {
            if (w == 0 || h == 0) return Color.clear;
            x = wrapMode == TextureWrapMode.Repeat ? ((x % w) + w) % w : Mathf.Clamp(x, 0, w - 1);
            y = wrapMode == TextureWrapMode.Repeat ? ((y % h) + h) % h : Mathf.Clamp(y, 0, h - 1);
            return pixels[y * w + x];
        }
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * w - 0.5f, fy = v * h - 0.5f;
            int x0 = Mathf.FloorToInt(fx), y0 = Mathf.FloorToInt(fy);
            float tx = fx - x0, ty = fy - y0;
            Color a = Color.LerpUnclamped(GetPixel(x0, y0), GetPixel(x0 + 1, y0), tx);
            Color b = Color.LerpUnclamped(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), tx);
            return Color.LerpUnclamped(a, b, ty);
        }
        public void Apply() { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable = false) { }
        public byte[] EncodeToJPG() => EncodeToJPG(75);
        /// <summary>
        /// quality is ignored, unlike Unity's JPEG encoder.
        /// </summary>
        public byte[] EncodeToJPG(int quality)
        {
            byte[] head = Encoding.ASCII.GetBytes("P6\n" + w + " " + h + "\n255\n");
            var o = new byte[head.Length + w * h * 3];
            head.CopyTo(o, 0);
            int k = head.Length;
            for (int y = h - 1; y >= 0; y--)
                for (int x = 0; x < w; x++)
                {
                    Color32 c = pixels[y * w + x];
                    o[k++] = c.r; o[k++] = c.g; o[k++] = c.b;
                }
            return o;
        }
    }

    public class Font : Object
    {
        public Material material { get; set; }
        /// <summary>
        /// Does nothing here, while Unity adds the glyphs to the font's texture.
        /// </summary>
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Color[] colors { get; set; } = new Color[0];
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// Returns the shared mesh itself, while Unity's getter first gives this filter its own
        /// copy.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }
}
