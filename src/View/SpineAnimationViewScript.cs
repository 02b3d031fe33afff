/*
 * Once Start finds a SkeletonAnimation on this object, it queues the Spine clip "animation" on
 * track 0 with a 2-second delay, looping according to isloop. DestroyAnimation starts a coroutine
 * that destroys this game object after the given number of seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace View
{
    public class SpineAnimationViewScript : ViewScript
    {
        private SkeletonAnimation animation;
        /// <summary>
        /// Read only in Start, so changes after Start have no effect on the queued clip.
        /// </summary>
        public bool isloop = true;

        private void Start()
        {
            animation = GetComponent<SkeletonAnimation>();
            if (animation != null)
            {
                animation.state.AddAnimation(0, "animation", isloop, 2f);
            }
        }

        public void DestroyAnimation(float time)
        {
            StartCoroutine(DestroyAnimationThread(time));
        }

        IEnumerator DestroyAnimationThread(float time)
        {
            yield return new WaitForSeconds(time);
            Destroy(gameObject);
        }
    }
}
