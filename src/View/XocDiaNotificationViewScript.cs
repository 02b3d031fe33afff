/*
 * Shows short text notifications in two places, a top label and a centre label, each faded in and
 * out by its own TweenAlpha. ShowNotification keeps at most one running coroutine per place and
 * stops the old one before starting a new one. A static Instance lets other scripts reach this
 * object while it exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Model.Object;
using UnityEngine;

namespace View
{
    public class XocDiaNotificationViewScript : ViewScript
    {
        public enum NotificationType
        {
            Top, Center
        }

        public UILabel NotificationOnTopLabel;
        public UILabel NotificationCenterLabel;
        public UISprite BackgroundNotificationCenter;

        /// <summary>
        /// One handle per place so a new message can stop the previous timer; otherwise the old
        /// coroutine's PlayReverse could fade the new text out early.
        /// </summary>
        private Coroutine notifi_coroutine_top, notifi_coroutine_center;

        public static XocDiaNotificationViewScript Instance;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
        }

        void Update()
        {
        }

        /// <summary>
        /// show_time is how many seconds the text stays before fading out; a stopped coroutine
        /// never plays its reverse, and the new one fades in anyway.
        /// </summary>
        public void ShowNotification(string msg, NotificationType type, float show_time = 3f, float count_down_time = -1)
        {
            Coroutine loc_coroutine = null;
            if( type == NotificationType.Top ) {
                if( this.notifi_coroutine_top != null ) {
                    this.StopCoroutine( this.notifi_coroutine_top );
                    this.notifi_coroutine_top = null;
                }
                this.notifi_coroutine_top = this.StartCoroutine( this.ShowNotificationOnTopThread( msg, show_time, count_down_time ) );
            } else if( type == NotificationType.Center ) {
                if( this.notifi_coroutine_center != null ) {
                    this.StopCoroutine( this.notifi_coroutine_center );
                    this.notifi_coroutine_center = null;
                }
                this.notifi_coroutine_center = this.StartCoroutine( this.ShowNotificationCenterThread( msg, show_time, count_down_time ) );
            }
        }

        IEnumerator ShowNotificationOnTopThread(string msg, float show_time, float count_down_time)
        {
            var tween = this.NotificationOnTopLabel.GetComponent<TweenAlpha>();
            tween.PlayForward();

            this.NotificationOnTopLabel.text = msg;
            yield return new WaitForSeconds( show_time );

            tween.PlayReverse();
        }

        IEnumerator ShowNotificationCenterThread(string msg, float show_time, float count_down_time)
        {
            // A null message ends the coroutine without touching the label or the tween.
            if( msg == null ) {
                yield break;
            }
            // With two markers, "Hi [username]Bob[username]!" first becomes "Hi
            // [00ff00]Bob[00ff00]!". The last "00ff00" is then replaced by "-", giving the NGUI
            // colour block "Hi [00ff00]Bob[-]!". One marker makes both indexes equal, and none
            // makes both -1, so the text stays unchanged.
            int first_index = msg.IndexOf( "[username]" );
            int second_index = msg.LastIndexOf( "[username]" );
            if( first_index < second_index ) {
                msg = msg.Replace( "[username]", "[00ff00]" );
                second_index = msg.LastIndexOf( "00ff00" );
                if( second_index > 1 ) {
                    msg = msg.Remove( second_index, "00ff00".Length );
                    msg = msg.Insert( second_index, "-" );
                }
            }

            var tween = this.NotificationCenterLabel.GetComponent<TweenAlpha>();
            tween.PlayForward();

            this.NotificationCenterLabel.text = msg;
            yield return new WaitForSeconds( show_time );
            tween.PlayReverse();
        }

        void OnDestroy()
        {
            // Clears the static reference so it does not outlive this object.
            Instance = null;
        }
    }
}
