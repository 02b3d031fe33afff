// Stand-in for NGUI's helpers NGUITools (children and widgets), NGUIMath (pivots), NGUIText (alignment),
// NGUIDebug (to Debug.Log) and RealTime (the engine's time).
using UnityEngine;

public static class NGUITools
{
    /// <summary>A copy of the prefab placed under the parent at local position zero, no rotation, scale one.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Place(go, parent);
        }
        return go;
    }

    /// <summary>A new empty child of the parent.</summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        if (parent != null)
        {
            Place(go, parent);
        }
        return go;
    }

    private static void Place(GameObject go, GameObject parent)
    {
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    /// <summary>A new child carrying a widget of type T, drawn above the widgets already under the object.</summary>
    public static T AddWidget<T>(GameObject go) where T : UIWidget
    {
        int depth = -1;
        foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
        {
            depth = Mathf.Max(depth, w.depth);
        }
        GameObject child = AddChild(go);
        child.name = typeof(T).Name;
        T widget = child.AddComponent<T>();
        widget.depth = depth + 1;
        return widget;
    }

    /// <summary>Detaches every child at once and destroys it.</summary>
    public static void DestroyChildren(Transform t)
    {
        while (t.childCount != 0)
        {
            Transform child = t.GetChild(0);
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>Destroys the object (a GameObject leaves its parent at once).</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
        }
        Object.Destroy(obj);
    }
}

public static class NGUIMath
{
    /// <summary>The pivot as fractions of the size: x 0 left .. 1 right, y 0 bottom .. 1 top.</summary>
    public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
    {
        Vector2 v = new Vector2(0.5f, 0.5f);
        if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.BottomLeft)
        {
            v.x = 0f;
        }
        else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight)
        {
            v.x = 1f;
        }
        if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight)
        {
            v.y = 1f;
        }
        else if (pv == UIWidget.Pivot.BottomLeft || pv == UIWidget.Pivot.Bottom || pv == UIWidget.Pivot.BottomRight)
        {
            v.y = 0f;
        }
        return v;
    }

    /// <summary>The pivot nearest to the fractions (the inverse of GetPivotOffset).</summary>
    public static UIWidget.Pivot GetPivot(Vector2 offset)
    {
        int column = offset.x < 1f / 3f ? 0 : offset.x > 2f / 3f ? 2 : 1;
        int row = offset.y > 2f / 3f ? 0 : offset.y < 1f / 3f ? 2 : 1;
        return (UIWidget.Pivot)(row * 3 + column);
    }
}

public static class NGUIText
{
    public enum Alignment
    {
        Automatic,
        Left,
        Center,
        Right,
        Justified
    }
}

public static class NGUIDebug
{
    public static void Log(string text)
    {
        Debug.Log(text);
    }

    /// <summary>Clears NGUI's on-screen log: there is none.</summary>
    public static void Clear()
    {
    }
}

public static class RealTime
{
    public static float time
    {
        get { return Time.time; }
    }
}
