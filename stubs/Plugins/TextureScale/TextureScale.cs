// Stand-in for the TextureScale script: resizes a texture's pixels in place by bilinear sampling.
using UnityEngine;

public static class TextureScale
{
    /// <summary>Resizes the texture to newWidth x newHeight, each new pixel blended from the four nearest old ones.</summary>
    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        Color[] source = tex.GetPixels();
        int width = tex.width;
        int height = tex.height;
        Color[] result = new Color[newWidth * newHeight];
        float ratioX = newWidth > 1 ? (width - 1f) / (newWidth - 1f) : 0f;
        float ratioY = newHeight > 1 ? (height - 1f) / (newHeight - 1f) : 0f;
        for (int y = 0; y < newHeight; y++)
        {
            float fy = y * ratioY;
            int y0 = (int)fy;
            int y1 = Mathf.Min(y0 + 1, height - 1);
            float ty = fy - y0;
            for (int x = 0; x < newWidth; x++)
            {
                float fx = x * ratioX;
                int x0 = (int)fx;
                int x1 = Mathf.Min(x0 + 1, width - 1);
                float tx = fx - x0;
                Color bottom = Lerp(source[y0 * width + x0], source[y0 * width + x1], tx);
                Color top = Lerp(source[y1 * width + x0], source[y1 * width + x1], tx);
                result[y * newWidth + x] = Lerp(bottom, top, ty);
            }
        }
        tex.Resize(newWidth, newHeight);
        tex.SetPixels(result);
        tex.Apply();
    }

    private static Color Lerp(Color a, Color b, float t)
    {
        return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
}
