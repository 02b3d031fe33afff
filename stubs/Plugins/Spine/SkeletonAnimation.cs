// Stand-in for the Spine runtime's Unity components (SkeletonRenderer, SkeletonAnimation, SkeletonDataAsset,
// SkeletonUtilityBone): skeleton data is not loaded and nothing is animated or drawn; names and queued animations
// are kept as data.
using UnityEngine;

public class SkeletonDataAsset
{
    /// <summary>Mix settings: the animations mixed into (no mixes are set up here).</summary>
    public string[] toAnimation = new string[0];

    /// <summary>Drops loaded skeleton data: none is loaded.</summary>
    public void Reset()
    {
    }
}

public class SkeletonRenderer : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset = new SkeletonDataAsset();
}

public class SkeletonAnimation : SkeletonRenderer
{
    public Spine.AnimationState state = new Spine.AnimationState();

    private string mAnimationName;

    public bool loop;

    /// <summary>The animation on track 0 (empty or null clears the track).</summary>
    public string AnimationName
    {
        get { return mAnimationName; }
        set
        {
            mAnimationName = value;
            state.ClearTracks();
            if (!string.IsNullOrEmpty(value))
            {
                state.AddAnimation(0, value, loop, 0f);
            }
        }
    }
}

public class SkeletonUtilityBone : MonoBehaviour
{
    public string boneName = "";
}
