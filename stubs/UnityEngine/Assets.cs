// Stand-in for the Unity engine (UnityEngine.Texture/Texture2D/RenderTexture/Sprite/Material/Shader): only what the game calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextureWrapMode { Repeat }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
    public enum RenderTextureFormat { Default = 7 }
    public enum SpriteMeshType { FullRect, Tight }

    public class Texture : Object
    {
        protected int m_Width, m_Height;

        public int width => m_Width;
        public int height => m_Height;
        public TextureWrapMode wrapMode { get; set; }
    }

    // Keeps its pixels in memory; nothing is drawn on a device that has no screen, so pixels read
    // from the screen (ReadPixels) stay blank.
    public class Texture2D : Texture
    {
        Color[] m_Pixels;
        static Texture2D s_White;

        // A blank one, as Resources gives for missing art.
        Texture2D() : this(1, 1) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The format and mipChain arguments are ignored: every texture keeps one Color per pixel
        /// and has no mipmaps, where Unity sets up storage in the requested format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            m_Width = width; m_Height = height;
            m_Pixels = new Color[Math.Max(0, width * height)];
        }

        public static Texture2D whiteTexture
        {
            get
            {
                if (s_White == null)
                {
                    s_White = new Texture2D(4, 4) { name = "UnityWhite" };
                    for (int i = 0; i < s_White.m_Pixels.Length; i++) s_White.m_Pixels[i] = Color.white;
                }
                return s_White;
            }
        }

        int Index(int x, int y) => ((y % m_Height) + m_Height) % m_Height * m_Width + ((x % m_Width) + m_Width) % m_Width;

        public void SetPixel(int x, int y, Color color) { if (m_Pixels.Length > 0) m_Pixels[Index(x, y)] = color; }
        public Color GetPixel(int x, int y) => m_Pixels.Length > 0 ? m_Pixels[Index(x, y)] : Color.clear;

        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    if (destX + x < m_Width && destY + y < m_Height) m_Pixels[(destY + y) * m_Width + destX + x] = Color.clear;
        }

        /// <summary>
        /// Empty here, while Unity uploads the changed pixels to the GPU; these pixels are read
        /// straight from memory, so SetPixel shows in GetPixel without this call.
        /// </summary>
        public void Apply() { }

        // Reads the size from a PNG or JPEG header; the pixels themselves are not decoded.
        internal static Texture2D FromImageBytes(byte[] data)
        {
            if (data == null) return null;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
                return new Texture2D(BigEndian(data, 16, 4), BigEndian(data, 20, 4));
            if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length && data[i] == 0xFF)
                {
                    byte marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                        return new Texture2D(BigEndian(data, i + 7, 2), BigEndian(data, i + 5, 2));
                    i += 2 + BigEndian(data, i + 2, 2);
                }
            }
            return null;
        }

        static int BigEndian(byte[] d, int at, int count)
        {
            int v = 0;
            for (int i = 0; i < count; i++) v = (v << 8) | d[at + i];
            return v;
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_Width = width; m_Height = height;
        }

        public static RenderTexture active { get; set; }
    }

    public sealed class Sprite : Object
    {
        // A blank one, as Resources gives for missing art.
        Sprite() : this(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), 100f) { }

        Sprite(Texture2D texture, Rect rect, float pixelsPerUnit)
        {
            this.texture = texture; this.rect = rect; this.pixelsPerUnit = pixelsPerUnit;
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        public float pixelsPerUnit { get; private set; }

        /// <summary>
        /// The pivot, extrude and meshType arguments are ignored; only the texture, rect and
        /// pixelsPerUnit are kept.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            return new Sprite(texture, rect, pixelsPerUnit);
        }
    }

    public sealed class Shader : Object
    {
        Shader() { }

        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// Any name, known or not, gives a shader that is made once and then reused, whereas
        /// Unity's Find gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!s_Shaders.TryGetValue(name, out Shader s) || s == null) s_Shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    // Keeps the properties that are set; nothing is drawn.
    public class Material : Object
    {
        Dictionary<string, object> m_Props = new Dictionary<string, object>();

        // A blank one, as Resources gives for a missing material.
        Material() : this(Shader.Find("Sprites/Default")) { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader; name = source.name; m_Props = new Dictionary<string, object>(source.m_Props);
        }

        public Shader shader { get; set; }

        public Color color { get { return m_Props.TryGetValue("_Color", out object c) ? (Color)c : Color.white; } set { SetColor("_Color", value); } }

        public void SetColor(string name, Color value) => m_Props[name] = value;
        public void SetFloat(string name, float value) => m_Props[name] = value;
        public void SetInt(string name, int value) => m_Props[name] = (float)value;
        public void SetVector(string name, Vector4 value) => m_Props[name] = value;
        public void SetTexture(string name, Texture value) => m_Props[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => m_Props[name + "_ST.offset"] = value;
        public void SetTextureScale(string name, Vector2 value) => m_Props[name + "_ST.scale"] = value;
    }
}
