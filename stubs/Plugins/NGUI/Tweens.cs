// Stand-in for NGUI's TweenAlpha, TweenPosition, TweenScale and TweenColor: what each tween moves (see UITweener):
// alpha onto the object's UIRect (widget or panel), position onto transform.localPosition (or position),
// scale onto transform.localScale, colour onto the object's widget.
using UnityEngine;

public class TweenAlpha : UITweener
{
    private float mFrom = 1f;
    private float mTo = 1f;
    private float mOwnAlpha = 1f;

    public float from
    {
        get { return mFrom; }
        set { mFrom = value; FromSet(); }
    }

    public float to
    {
        get { return mTo; }
        set { mTo = value; ToSet(); }
    }

    /// <summary>The alpha of the object's widget or panel (or of one below it); kept here when there is none.</summary>
    public float value
    {
        get
        {
            UIRect rect = Rect();
            return rect != null ? rect.alpha : mOwnAlpha;
        }
        set
        {
            UIRect rect = Rect();
            if (rect != null)
            {
                rect.alpha = value;
            }
            else
            {
                mOwnAlpha = value;
            }
        }
    }

    private UIRect Rect()
    {
        UIRect[] rects = GetComponentsInChildren<UIRect>(true);
        return rects.Length > 0 ? rects[0] : null;
    }

    protected override void HoldCurrent(bool holdFrom, bool holdTo)
    {
        if (holdFrom)
        {
            mFrom = value;
        }
        if (holdTo)
        {
            mTo = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = mFrom + (mTo - mFrom) * factor;
    }

    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.mFrom = comp.value;
        comp.mTo = alpha;
        return Started(comp, duration);
    }
}

public class TweenPosition : UITweener
{
    private Vector3 mFrom;
    private Vector3 mTo;

    /// <summary>Moves transform.position instead of localPosition.</summary>
    public bool worldSpace;

    public Vector3 from
    {
        get { return mFrom; }
        set { mFrom = value; FromSet(); }
    }

    public Vector3 to
    {
        get { return mTo; }
        set { mTo = value; ToSet(); }
    }

    public Vector3 value
    {
        get { return worldSpace ? transform.position : transform.localPosition; }
        set
        {
            if (worldSpace)
            {
                transform.position = value;
            }
            else
            {
                transform.localPosition = value;
            }
        }
    }

    protected override void HoldCurrent(bool holdFrom, bool holdTo)
    {
        if (holdFrom)
        {
            mFrom = value;
        }
        if (holdTo)
        {
            mTo = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = mFrom + (mTo - mFrom) * factor;
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        return Begin(go, duration, pos, false);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos, bool worldSpace)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.worldSpace = worldSpace;
        comp.mFrom = comp.value;
        comp.mTo = pos;
        return Started(comp, duration);
    }
}

public class TweenScale : UITweener
{
    private Vector3 mFrom = Vector3.one;
    private Vector3 mTo = Vector3.one;

    public Vector3 from
    {
        get { return mFrom; }
        set { mFrom = value; FromSet(); }
    }

    public Vector3 to
    {
        get { return mTo; }
        set { mTo = value; ToSet(); }
    }

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void HoldCurrent(bool holdFrom, bool holdTo)
    {
        if (holdFrom)
        {
            mFrom = value;
        }
        if (holdTo)
        {
            mTo = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = mFrom + (mTo - mFrom) * factor;
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.mFrom = comp.value;
        comp.mTo = scale;
        return Started(comp, duration);
    }
}

public class TweenColor : UITweener
{
    private Color mFrom = Color.white;
    private Color mTo = Color.white;
    private Color mOwnColor = Color.white;

    public Color from
    {
        get { return mFrom; }
        set { mFrom = value; FromSet(); }
    }

    public Color to
    {
        get { return mTo; }
        set { mTo = value; ToSet(); }
    }

    /// <summary>The colour of the object's widget (or of one below it); kept here when there is none.</summary>
    public Color value
    {
        get
        {
            UIWidget widget = Widget();
            return widget != null ? widget.color : mOwnColor;
        }
        set
        {
            UIWidget widget = Widget();
            if (widget != null)
            {
                widget.color = value;
            }
            else
            {
                mOwnColor = value;
            }
        }
    }

    private UIWidget Widget()
    {
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
        return widgets.Length > 0 ? widgets[0] : null;
    }

    protected override void HoldCurrent(bool holdFrom, bool holdTo)
    {
        if (holdFrom)
        {
            mFrom = value;
        }
        if (holdTo)
        {
            mTo = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = new Color(
            mFrom.r + (mTo.r - mFrom.r) * factor,
            mFrom.g + (mTo.g - mFrom.g) * factor,
            mFrom.b + (mTo.b - mFrom.b) * factor,
            mFrom.a + (mTo.a - mFrom.a) * factor);
    }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor comp = Begin<TweenColor>(go, duration);
        comp.mFrom = comp.value;
        comp.mTo = color;
        return Started(comp, duration);
    }
}
