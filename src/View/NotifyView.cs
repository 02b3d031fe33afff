/*
 * Shows a short toast that slides to a given height, stays for two seconds and slides back.
 * CallNotify restarts the ShowNotify coroutine, so a new message replaces the one on screen
 * instead of queueing. Awake publishes the component through the static Instance, which
 * ReplyInboxView calls.
 */
using UnityEngine;
using System.Collections;

namespace View
{
    public class NotifyView: ViewScript
    {
        public static NotifyView Instance;
        public UILabel lbl_Content;
        IEnumerator Thread;
       
        public NotifyView()
        {
        }

        void Awake()
        {
            Instance = this;
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
        }

       /// <summary>
       /// The first argument is used as the message text; pos is the y the TweenPosition moves to,
       /// 230 by default.
       /// </summary>
       public void CallNotify(string url, int pos = 230)
        {
            if (Thread != null)
            {
                StopCoroutine(Thread);
            }
            Thread = ShowNotify(url, pos);
            StartCoroutine(Thread);
        }

        IEnumerator ShowNotify(string msg, int pos)
        {

            #region Run tweens
            transform.GetComponent<TweenPosition>().to = new Vector3(0,pos, 0);
            lbl_Content.gameObject.SetActive(false);
            // Wraps the message in an NGUI color tag so it renders in that color.
            lbl_Content.text = "[e6cb7a]" + msg + "[-]";
            lbl_Content.gameObject.SetActive(true);
            // Re-evaluates the anchors of the label's parent sprite so its layout follows the new
            // text.
            lbl_Content.transform.parent.GetComponent<UISprite>().UpdateAnchors();
            transform.GetComponent<TweenPosition>().PlayForward();
            yield return new WaitForSeconds(2f);
            transform.GetComponent<TweenPosition>().PlayReverse();
            #endregion

            // Clearing Thread marks that no toast is waiting; the reverse tween may still be
            // playing.
            Thread = null;
        }
    }
}
