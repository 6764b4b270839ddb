// Stand-in for Unity's Texture, Texture2D, Sprite, Material, Shader, Font, TextAsset, AudioClip and Renderer family (UnityEngine), written for this project; not Unity's code.
using System;
using System.Text;

namespace UnityEngine
{
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        internal int mWidth, mHeight;
        public virtual int width { get { return mWidth; } set { mWidth = value; } }
        public virtual int height { get { return mHeight; } set { mHeight = value; } }
        public TextureWrapMode wrapMode { get; set; }
    }

    // real pixel array, row 0 at the bottom like Unity
    public class Texture2D : Texture
    {
        Color[] mPixels;
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
        /// <summary>
        /// The mipmap flag is ignored and only one level of pixels is kept, while Unity allocates a
        /// chain of mip levels when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            mWidth = width; mHeight = height; this.format = format;
            mPixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y)
        {
            if (mWidth == 0 || mHeight == 0) return Color.clear;
            if (wrapMode == TextureWrapMode.Clamp) { x = Mathf.Clamp(x, 0, mWidth - 1); y = Mathf.Clamp(y, 0, mHeight - 1); }
            else { x = ((x % mWidth) + mWidth) % mWidth; y = ((y % mHeight) + mHeight) % mHeight; }
            return mPixels[y * mWidth + x];
        }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
            return r;
        }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < mWidth && y < mHeight) mPixels[y * mWidth + x] = c; }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight) throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        /// <summary>
        /// Does nothing, because the stub's pixel array is read and written directly; Unity's Apply
        /// uploads the pixels set since the last call to the GPU.
        /// </summary>
        public void Apply() { }

        internal static Texture2D Blank(string name, int width, int height)
        {
            var t = new Texture2D(width, height) { name = name };
            for (int i = 0; i < t.mPixels.Length; i++) t.mPixels[i] = Color.white;
            return t;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        /// <summary>
        /// The pixelsPerUnit argument is ignored and not stored, unlike Unity, where it sets how
        /// many texture pixels fill one world unit of the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
        }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
    }

    public class Font : Object { }

    public class TextAsset : Object
    {
        internal byte[] mBytes = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(mBytes); } }
        public override string ToString() { return text; }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Every clip reports 1 second unless the stub sets the length internally, whereas Unity
        /// gives the real duration of the loaded audio.
        /// </summary>
        public float length { get; internal set; } = 1f;
    }

    public class Renderer : Component
    {
        Material[] mMaterials = { new Material((Shader)null) };
        bool mOwnMaterials;
        // like Unity, material(s) gives this renderer its own copies on first use
        Material[] Own()
        {
            if (!mOwnMaterials)
            {
                mMaterials = Array.ConvertAll(mMaterials, m => m == null ? null : new Material(m));
                mOwnMaterials = true;
            }
            return mMaterials;
        }
        internal override void Cloned() { mOwnMaterials = false; }
        public bool enabled { get; set; } = true;
        public Material material { get { return Own().Length > 0 ? mMaterials[0] : null; } set { mMaterials = new[] { value }; mOwnMaterials = true; } }
    }

    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    // legacy particle system: emits nothing visible
    public class ParticleEmitter : Component
    {
        public bool enabled { get; set; } = true;
    }
}
