// Stand-in for NGUI's UIRect and UIWidget: anchors, size, depth, colour, alpha and pivot kept as data; no layout
// (anchors are never applied), no drawing.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>One side's anchor: a target and offsets, kept as data.</summary>
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;
    }

    public AnchorPoint leftAnchor = new AnchorPoint();
    public AnchorPoint rightAnchor = new AnchorPoint();
    public AnchorPoint bottomAnchor = new AnchorPoint();
    public AnchorPoint topAnchor = new AnchorPoint();

    public abstract float alpha { get; set; }

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    public Transform cachedTransform
    {
        get { return transform; }
    }

    /// <summary>The nearest UIRect above this one.</summary>
    public UIRect parent
    {
        get
        {
            Transform up = transform.parent;
            return up == null ? null : up.gameObject.GetComponentInParent<UIRect>();
        }
    }

    /// <summary>Anchors every side to the target with the given offsets (left, bottom, right, top).</summary>
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform t = go != null ? go.transform : null;
        Set(leftAnchor, t, 0f, left);
        Set(bottomAnchor, t, 0f, bottom);
        Set(rightAnchor, t, 1f, right);
        Set(topAnchor, t, 1f, top);
    }

    /// <summary>Anchors every side to the target, no offsets.</summary>
    public void SetAnchor(Transform t)
    {
        SetAnchor(t != null ? t.gameObject : null, 0, 0, 0, 0);
    }

    private static void Set(AnchorPoint point, Transform target, float relative, int absolute)
    {
        point.target = target;
        point.relative = relative;
        point.absolute = absolute;
    }

    public void ResetAnchors()
    {
    }

    public void UpdateAnchors()
    {
    }

    public void ResetAndUpdateAnchors()
    {
    }
}

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    private Color widgetColor = Color.white;
    private int widgetWidth = 100;
    private int widgetHeight = 100;

    public int depth;

    public Pivot pivot = Pivot.Center;

    public Color color
    {
        get { return widgetColor; }
        set { widgetColor = value; }
    }

    /// <summary>The colour's alpha.</summary>
    public override float alpha
    {
        get { return widgetColor.a; }
        set { widgetColor.a = value; }
    }

    public int width
    {
        get { return widgetWidth; }
        set { widgetWidth = value < 2 ? 2 : value; }
    }

    public int height
    {
        get { return widgetHeight; }
        set { widgetHeight = value < 2 ? 2 : value; }
    }

    /// <summary>Bottom-left, top-left, top-right, bottom-right corners of the widget's rectangle in world space.</summary>
    public Vector3[] worldCorners
    {
        get
        {
            Vector2 offset = NGUIMath.GetPivotOffset(pivot);
            float x0 = -offset.x * widgetWidth;
            float y0 = -offset.y * widgetHeight;
            float x1 = x0 + widgetWidth;
            float y1 = y0 + widgetHeight;
            Transform t = transform;
            return new[]
            {
                t.TransformPoint(new Vector3(x0, y0, 0f)),
                t.TransformPoint(new Vector3(x0, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y1, 0f)),
                t.TransformPoint(new Vector3(x1, y0, 0f))
            };
        }
    }

    public void MarkAsChanged()
    {
    }
}
