// Stand-in for NGUI's UITweener: each frame (Update, Time.deltaTime) moves a value from `from` to `to` over
// `duration` after `delay` (linear, or along animationCurve when set). Style Once: at the end it sets the end value,
// disables itself and runs onFinished once; Loop and PingPong keep running. PlayForward/PlayReverse set it running
// again in that direction from where it is, as NGUI does.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong
    }

    /// <summary>The tweener whose onFinished handlers are running.</summary>
    public static UITweener current;

    public AnimationCurve animationCurve;

    public Style style = Style.Once;

    public float delay;

    public float duration = 1f;

    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float mFactor;

    private float mDirection = 1f;

    private bool mStarted;

    private float mDelayLeft;

    /// <summary>Whether from / to were given (by Begin or by a script); one not given is the current value.</summary>
    private bool mFromSet;

    private bool mToSet;

    /// <summary>How far along the tween is, 0..1.</summary>
    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp(value, 0f, 1f); }
    }

    protected void FromSet()
    {
        mFromSet = true;
    }

    protected void ToSet()
    {
        mToSet = true;
    }

    /// <summary>Makes from and/or to the current value (a tween nobody configured stays where it is).</summary>
    protected abstract void HoldCurrent(bool holdFrom, bool holdTo);

    /// <summary>Applies the value at factor 0..1 of the way from `from` to `to`.</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Sample(float factor, bool isFinished)
    {
        if (!mFromSet || !mToSet)
        {
            HoldCurrent(!mFromSet, !mToSet);
            mFromSet = mToSet = true;
        }
        float f = Mathf.Clamp(factor, 0f, 1f);
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(f) : f, isFinished);
    }

    private void Update()
    {
        float dt = Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f)
            {
                return;
            }
            dt = -mDelayLeft;
        }
        mFactor += duration > 0f ? mDirection * dt / duration : mDirection * 1000f;
        if (style == Style.Loop)
        {
            if (mFactor > 1f)
            {
                mFactor -= Mathf.FloorToInt(mFactor);
            }
            else if (mFactor < 0f)
            {
                mFactor += 1f - Mathf.FloorToInt(mFactor + 1f);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.FloorToInt(mFactor));
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.FloorToInt(mFactor);
                mDirection = -mDirection;
            }
        }
        if (style == Style.Once && (mFactor >= 1f || mFactor <= 0f))
        {
            mFactor = Mathf.Clamp(mFactor, 0f, 1f);
            Sample(mFactor, true);
            enabled = false;
            if (current == null)
            {
                current = this;
                try
                {
                    EventDelegate.Execute(onFinished);
                }
                finally
                {
                    current = null;
                }
            }
            return;
        }
        Sample(mFactor, false);
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Runs again in that direction from where it is (a delay applies again once it had stopped).</summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        if (!enabled)
        {
            enabled = true;
            mStarted = false;
        }
    }

    /// <summary>Back to the start of the current direction, waiting its delay again.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Add(onFinished, del);
    }

    /// <summary>The tweener of type T on the object (added the first time), set to run Once forward over duration.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
        {
            comp = go.AddComponent<T>();
        }
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mDirection = 1f;
        comp.style = Style.Once;
        comp.animationCurve = null;
        comp.enabled = true;
        return comp;
    }

    /// <summary>Ends a Begin: zero duration sets the end value at once and stops (no onFinished, as in NGUI).</summary>
    protected static T Started<T>(T comp, float duration) where T : UITweener
    {
        comp.mFromSet = comp.mToSet = true;
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
        return comp;
    }
}
