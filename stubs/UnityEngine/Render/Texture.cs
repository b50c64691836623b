// Stand-in for Unity's textures and sprites (engine, not rebuilt): real RGBA pixels, JPG/PNG via Stb; render targets hold no picture.
using System.IO;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, BGRA32 = 14, RGBAHalf = 17, RGBAFloat = 20, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        protected int w, h;
        public virtual int width { get { return w; } set { w = value; } }
        public virtual int height { get { return h; } set { h = value; } }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        byte[] px; // RGBA rows, row 0 at the bottom as in Unity
        public TextureFormat format { get; private set; }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear = false) { Init(width, height, textureFormat); }

        void Init(int width, int height, TextureFormat f) { w = width; h = height; format = f; px = new byte[w * h * 4]; if (!HasAlpha) Fill(255); }
        void Fill(byte a) { for (int i = 3; i < px.Length; i += 4) px[i] = a; }
        /// <summary>
        /// Every format is held as 8-bit RGBA. Only the loss of alpha is imitated, with alpha
        /// forced to 255, and not the lower precision Unity keeps for formats such as RGB565 or
        /// ARGB4444.
        /// </summary>
        bool HasAlpha => !(format == TextureFormat.RGB24 || format == TextureFormat.RGB565 || format == TextureFormat.DXT1 || format == TextureFormat.ETC_RGB4);

        int Wrap(int c, int n)
        {
            switch (wrapMode)
            {
                case TextureWrapMode.Clamp: return c < 0 ? 0 : c >= n ? n - 1 : c;
                case TextureWrapMode.Mirror: { int m = ((c % (2 * n)) + 2 * n) % (2 * n); return m < n ? m : 2 * n - 1 - m; }
                case TextureWrapMode.MirrorOnce: { int m = c < 0 ? -c - 1 : c; return m >= n ? n - 1 : m; }
                default: return ((c % n) + n) % n;
            }
        }
        int Index(int x, int y) { return (Wrap(y, h) * w + Wrap(x, w)) * 4; }
        static byte B(float f) { return (byte)System.Math.Round(System.Math.Clamp(f, 0f, 1f) * 255f); }
        Color At(int i) { return new Color(px[i] / 255f, px[i + 1] / 255f, px[i + 2] / 255f, px[i + 3] / 255f); }
        void Put(int i, Color c) { px[i] = B(c.r); px[i + 1] = B(c.g); px[i + 2] = B(c.b); px[i + 3] = HasAlpha ? B(c.a) : (byte)255; }
        void Put(int i, Color32 c) { px[i] = c.r; px[i + 1] = c.g; px[i + 2] = c.b; px[i + 3] = HasAlpha ? c.a : (byte)255; }

        public Color GetPixel(int x, int y) { return At(Index(x, y)); }
        public void SetPixel(int x, int y, Color color) { Put(Index(x, y), color); }
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * w - 0.5f, fy = v * h - 0.5f;
            int x = (int)System.Math.Floor(fx), y = (int)System.Math.Floor(fy);
            float tx = fx - x, ty = fy - y;
            Color b = Color.Lerp(GetPixel(x, y), GetPixel(x + 1, y), tx), t = Color.Lerp(GetPixel(x, y + 1), GetPixel(x + 1, y + 1), tx);
            return Color.Lerp(b, t, ty);
        }

        public Color[] GetPixels(int miplevel = 0) { return GetPixels(0, 0, w, h, miplevel); }
        /// <summary>
        /// miplevel is ignored because only one level is stored, whereas Unity reads the requested
        /// mip level.
        /// </summary>
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel = 0)
        {
            var r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = At(((y + j) * w + x + i) * 4);
            return r;
        }
        public void SetPixels(Color[] colors, int miplevel = 0) { SetPixels(0, 0, w, h, colors, miplevel); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel = 0)
        {
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) Put(((y + j) * w + x + i) * 4, colors[j * blockWidth + i]);
        }
        public Color32[] GetPixels32(int miplevel = 0)
        {
            var r = new Color32[w * h];
            for (int i = 0; i < r.Length; i++) r[i] = new Color32(px[i * 4], px[i * 4 + 1], px[i * 4 + 2], px[i * 4 + 3]);
            return r;
        }
        public void SetPixels32(Color32[] colors, int miplevel = 0) { SetPixels32(0, 0, w, h, colors, miplevel); }
        public void SetPixels32(int x, int y, int blockWidth, int blockHeight, Color32[] colors, int miplevel = 0)
        {
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) Put(((y + j) * w + x + i) * 4, colors[j * blockWidth + i]);
        }

        /// <summary>
        /// Empty, since pixels written by SetPixel(s) are at once what GetPixel and the encoders
        /// read, whereas Unity needs Apply to upload them to the GPU. makeNoLongerReadable is
        /// ignored too.
        /// </summary>
        public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
        public bool Resize(int width, int height) { Init(width, height, format); return true; }
        public bool Resize(int width, int height, TextureFormat format, bool hasMipMap) { Init(width, height, format); return true; }

        // Nothing is drawn: a render texture reads as transparent black, the screen as opaque black.
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true)
        {
            RenderTexture rt = RenderTexture.active;
            int sw = rt != null ? rt.width : Screen.width, sh = rt != null ? rt.height : Screen.height;
            var fill = rt != null ? new Color32(0, 0, 0, 0) : new Color32(0, 0, 0, 255);
            int sx = (int)source.x, sy = (int)source.y;
            for (int j = 0; j < (int)source.height; j++)
                for (int i = 0; i < (int)source.width; i++)
                {
                    int x = destX + i, y = destY + j;
                    if (sx + i >= 0 && sx + i < sw && sy + j >= 0 && sy + j < sh && x >= 0 && x < w && y >= 0 && y < h) Put((y * w + x) * 4, fill);
                }
        }

        byte[] Flipped(byte[] src, int comps)
        {
            var r = new byte[w * h * comps];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                    for (int c = 0; c < comps; c++) r[((h - 1 - y) * w + x) * comps + c] = src[(y * w + x) * 4 + c];
            return r;
        }
        public byte[] EncodeToJPG(int quality = 75)
        {
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WriteJpg(Flipped(px, 3), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlue, ms, quality);
            return ms.ToArray();
        }
        public byte[] EncodeToPNG()
        {
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(Flipped(px, 4), w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }
        public bool LoadImage(byte[] data, bool markNonReadable = false)
        {
            StbImageSharp.ImageResult img;
            try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch { return false; }
            Init(img.Width, img.Height, img.SourceComp == StbImageSharp.ColorComponents.RedGreenBlue ? TextureFormat.RGB24 : TextureFormat.RGBA32);
            px = Flipped(img.Data, 4);
            return true;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTexture(int width, int height, int depth) { w = width; h = height; this.depth = depth; }
    }

    public class Sprite : Object
    {
        Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Vector4 border { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
        }
    }
}
