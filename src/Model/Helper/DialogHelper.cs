/*
 * The tweens that open and close the game's panels and popups. FeatureEffect slides a panel to a
 * local position (a feature panel comes in from below to (0, 0) and leaves to (0, -640)),
 * PopupEffect scales a popup (to one to open it, to zero to close it) and TableEffect scales the
 * small items of the table scene (emoticons, the own player's frame). The flag of PopupEffect and
 * TableEffect says whether the target is going away: it then speeds up as it shrinks (InBack)
 * instead of overshooting its end a little (OutBack). The callback runs when the tween ends. No
 * effect changes whether the target is active: the callers hide and show the backgrounds and
 * containers themselves, in their callbacks.
 */
using DG.Tweening;
using UnityEngine;

namespace Model.Helper
{
    public static class DialogHelper
    {
        /// <summary>
        /// Seconds a tween lasts when the caller gives none.
        /// </summary>
        public const float DEFAULT_DURATION = 0.3f;

        #region Panels

        /// <summary>
        /// Moves target to the local position to; onComplete (may be null) runs at the end.
        /// </summary>
        public static void FeatureEffect(GameObject target, Vector3 to, TweenCallback onComplete = null, float duration = DEFAULT_DURATION)
        {
            target.transform.DOLocalMove(to, duration, false).OnComplete(onComplete);
        }

        #endregion

        #region Popups

        /// <summary>
        /// Scales target to the local scale to; isHiding picks the easing of a target going away.
        /// onComplete (may be null) runs at the end.
        /// </summary>
        public static void PopupEffect(GameObject target, Vector3 to, bool isHiding = false, TweenCallback onComplete = null, float duration = DEFAULT_DURATION)
        {
            Scale(target, to, isHiding, duration, onComplete);
        }

        /// <summary>
        /// Scales an item of the table to the local scale to, as PopupEffect with the duration
        /// before the callback.
        /// </summary>
        public static void TableEffect(GameObject target, Vector3 to, bool isHiding, float duration, TweenCallback onComplete = null)
        {
            Scale(target, to, isHiding, duration, onComplete);
        }

        private static void Scale(GameObject target, Vector3 to, bool isHiding, float duration, TweenCallback onComplete)
        {
            target.transform.DOScale(to, duration).SetEase(isHiding ? Ease.InBack : Ease.OutBack).OnComplete(onComplete);
        }

        #endregion
    }
}
