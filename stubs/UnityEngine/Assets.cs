// Stand-in for UnityEngine's asset types: Texture, Texture2D (pixels kept in memory; EncodeToPNG writes a real
// PNG), TextureFormat, Material, AudioClip and AnimationCurve. Art and sounds are blank.
using System;
using System.IO;
using System.IO.Compression;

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

        // A PNG of the pixels (8-bit RGBA, rows top first; Unity's row 0 is the bottom).
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color c = pixels[y * width + x];
                        foreach (float v in new[] { c.r, c.g, c.b, c.a }) z.WriteByte((byte)Math.Round(Math.Clamp(v, 0, 1) * 255));
                    }
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;   // bit depth
            header[9] = 6;   // RGBA
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[12 + data.Length];
            BigEndian(buf, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
            data.CopyTo(buf, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= buf[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            BigEndian(buf, 8 + data.Length, ~crc);
            s.Write(buf);
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }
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
