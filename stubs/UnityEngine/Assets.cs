// Stand-in for UnityEngine's asset types: Texture, Texture2D (pixels kept in memory; a loaded image's pixels
// decoded and EncodeToPNG's PNG written with SkiaSharp), TextureFormat, Material, AudioClip and AnimationCurve.
// Art and sounds are blank.
using System;
using SkiaSharp;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] store;

        Color[] pixels => store ??= new Color[width * height];   // made at first use: a downloaded image may be big

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = Math.Max(width, 1);
            this.height = Math.Max(height, 1);
        }

        // The pixels of an image file (PNG, JPEG...) decoded with SkiaSharp; bytes that are no image give a blank 8x8.
        internal Texture2D(byte[] image) : this(8, 8)
        {
            using SKData data = SKData.CreateCopy(image);
            using SKCodec codec = SKCodec.Create(data);
            using SKBitmap bitmap = codec == null ? null : SKBitmap.Decode(codec);
            if (bitmap == null) return;
            width = bitmap.Width;
            height = bitmap.Height;
            SKColor[] colors = bitmap.Pixels;
            for (int i = 0; i < colors.Length; i++)
            {
                SKColor c = colors[i];
                pixels[Row(i)] = new Color(c.Red / 255f, c.Green / 255f, c.Blue / 255f, c.Alpha / 255f);
            }
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }

        public void Apply() { }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));

        public bool Resize(int width, int height)
        {
            this.width = Math.Max(width, 1);
            this.height = Math.Max(height, 1);
            store = null;
            return true;
        }

        // A PNG of the pixels, encoded with SkiaSharp (8-bit RGBA, rows top first; Unity's row 0 is the bottom).
        public byte[] EncodeToPNG()
        {
            using SKBitmap bitmap = new SKBitmap(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul);
            var colors = new SKColor[width * height];
            for (int i = 0; i < colors.Length; i++)
            {
                Color c = pixels[Row(i)];
                colors[i] = new SKColor(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a));
            }
            bitmap.Pixels = colors;
            using SKData png = bitmap.Encode(SKEncodedImageFormat.Png, 100);
            return png.ToArray();
        }

        // The index in Unity's rows (bottom first) of the i-th pixel of an image's rows (top first), and back.
        int Row(int i) => (height - 1 - i / width) * width + i % width;

        static byte Byte(float v) => (byte)Math.Round(Math.Clamp(v, 0, 1) * 255);
    }

    public class Material : Object
    {
        public int renderQueue { get; set; } = -1;
    }

    public sealed class AudioClip : Object { }

    public class AnimationCurve
    {
        readonly float t0, v0, t1, v1;

        AnimationCurve(float t0, float v0, float t1, float v1) { this.t0 = t0; this.v0 = v0; this.t1 = t1; this.v1 = v1; }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(timeStart, valueStart, timeEnd, valueEnd);

        // Smooth-step between the two keys.
        public float Evaluate(float time)
        {
            float u = t1 == t0 ? 1 : Math.Clamp((time - t0) / (t1 - t0), 0, 1);
            return v0 + (v1 - v0) * u * u * (3 - 2 * u);
        }
    }
}
