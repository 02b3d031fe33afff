// Stand-in for NGUI's UIProgressBar, UISlider, UIScrollBar and UIToggle: a value (0..1, or on/off) whose change runs
// onChange; a toggle flips on the OnClick message. No thumbs, no drawing.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    /// <summary>The bar whose handlers are running.</summary>
    public static UIProgressBar current;

    private float mValue = 1f;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>Clamped to 0..1; a change runs onChange.</summary>
    public float value
    {
        get { return mValue; }
        set
        {
            float clamped = value < 0f ? 0f : value > 1f ? 1f : value;
            if (clamped == mValue)
            {
                return;
            }
            mValue = clamped;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = null;
            }
        }
    }

    /// <summary>Redraws the bar: nothing to draw.</summary>
    public void ForceUpdate()
    {
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}

public class UIToggle : MonoBehaviour
{
    /// <summary>The toggle whose handlers are running.</summary>
    public static UIToggle current;

    private bool mValue;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>A change runs onChange.</summary>
    public bool value
    {
        get { return mValue; }
        set
        {
            if (value == mValue)
            {
                return;
            }
            mValue = value;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = null;
            }
        }
    }

    private void OnClick()
    {
        if (enabled)
        {
            value = !value;
        }
    }
}
