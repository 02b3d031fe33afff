// Stand-in for NGUI's UIPanel: alpha, depth and clipping kept as data; no drawing, no clipping.
using UnityEngine;

public class UIPanel : UIRect
{
    private float mAlpha = 1f;

    private Rect clipRegion = new Rect(0f, 0f, 100f, 100f);

    public int depth;

    public Vector2 clipOffset;

    public Texture2D clipTexture;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value < 0f ? 0f : value > 1f ? 1f : value; }
    }

    /// <summary>The clipping rectangle's width.</summary>
    public float width
    {
        get { return clipRegion.width; }
    }

    /// <summary>Sets the clipping rectangle (centre x, y and size).</summary>
    public void SetRect(float x, float y, float width, float height)
    {
        clipRegion = new Rect(x, y, width, height);
    }
}
