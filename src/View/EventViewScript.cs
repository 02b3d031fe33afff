/*
 * Plays the reward presentation for a bonus. A message fades in, the gold rain animation starts
 * and the ThanTai texture's alpha tween plays forward while the treasure button is hidden. After
 * 2.5 seconds a "+amount" label appears and pulses; after the given duration all of it is reversed
 * and the treasure is shown again. Shows run one at a time: a later one waits on the isshow flag,
 * checking every 0.01 seconds until the current one clears it. The public ShowMoney packs its
 * arguments and hands them to the private overload, which wraps the coroutine for RunViewScript.
 */
using Model.Helper;
using Model.Listener;
using Model.Object;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace View
{
    public class EventViewScript : ViewScript
    {
        /// <summary>
        /// Set in Awake to the most recently awakened instance. InGameEventScript calls ShowMoney
        /// through it.
        /// </summary>
        public static EventViewScript Instance;

        public delegate void CallbackEvent(long money);

        /// <summary>
        /// Called with the "cash" total only when that total is positive. The public ShowMoney
        /// always passes -1, so that path never calls it.
        /// </summary>
        private CallbackEvent callback;

        /// <summary>
        /// Holds the latest show coroutine. Each call to ShowMoney overwrites it.
        /// </summary>
        IEnumerator ienu;
        Model.Object.IEnumeratorS ienus1;

        [Header("Prefab Money Rain")]
        public UnityEngine.Object MoneyRainPref;

        [Header("Prefab Tien Hien Len Cho Nguoi Choi WinLose Cash Label")]
        public UnityEngine.Object MoneyPref;

        [Header("Than Tai")]
        public UITexture ThanTai;

        [Header("Money's Position")]
        public Transform MoneyShowPositon;

        [Header("Money Rain's Position")]
        public Transform MoneyRainPosition;

        [Header("Animation Camera")]
        public GameObject AnimationCamera;

        [Header("Tittle Message")]
        public UILabel MessageLabel;

        /// <summary>
        /// True while a show is playing. Queued shows wait until it is cleared at the end of
        /// ShowMoneyThread.
        /// </summary>
        private bool isshow = false;

        #region HANDLE EVENT
        /// <summary>
        /// Registers the dictionary overload of ShowMoney as an updater, then creates and starts
        /// the EventController at once.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            RegisterUpdater(new UIUpdateEvent(ShowMoney));

            Controller = new Controller.EventController();
            Controller.StartController(this);
        }

        #endregion
        private void Start()
        {

        }

        /// <summary>
        /// Waits two seconds of scaled game time, then creates and starts a new EventController.
        /// </summary>
        IEnumerator WaitToCreateController()
        {
            yield return new WaitForSeconds(2f);
            Controller = new Controller.EventController();
            Controller.StartController(this);
        }

        /// <summary>
        /// Duration is in seconds. Passing a cash value of -1 skips the callback, and a null or
        /// empty msg skips the whole presentation.
        /// </summary>
        public void ShowMoney(long bonus, int duration, string msg)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("time", duration);
            param.Add("money", bonus);
            param.Add("cash", (long)-1);
            param.Add("msg", msg);
            ShowMoney(param);

        }

        /// <summary>
        /// Builds the coroutine and its OnIEnumeratorEnd. It hands them to RunViewScript from a
        /// newly started System.Threading thread rather than directly.
        /// </summary>
        private void ShowMoney(System.Collections.Generic.Dictionary<string, object> param)
        {
            new System.Threading.Thread(new System.Threading.ThreadStart(delegate 
            {
                OnIEnumeratorEnd end = new OnIEnumeratorEnd();
                IEnumerator localIenu = ShowMoneyThread(param, end);
                ienu = localIenu;

                IEnumeratorS sruniene = new IEnumeratorS(localIenu, end);

                RunViewScript(sruniene, false);
            })).Start();
        }

        IEnumerator ShowMoneyThread(Dictionary<string, object> param, OnIEnumeratorEnd end)
        {
            // Waits, checking every 0.01 seconds, until any earlier show has cleared the flag,
            // then claims the flag for this one.
            while (isshow)
            {
                yield return new WaitForSeconds(0.01f);
            }

            isshow = true;

            // Expects a boxed long under "money" and under "cash", an int under "time" and a
            // string under "msg". Any other type throws InvalidCastException.
            long money = (long)param["money"];
            int time = (int)param["time"];
            long total = (long)param["cash"];
            string msg = (string)param["msg"];
            if (callback != null && total > 0)
            {
                callback(total);
            }
            // Only a non-empty message plays the show. For example, msg "" with money 500 skips
            // every visual step and just releases the flag.
            if (msg != null && msg != string.Empty)
            {
#region Message Event
                TweenAlpha.Begin(MessageLabel.gameObject, 0.3f, 1);
                MessageLabel.text = msg;
#endregion
                // Show GOLD RAIN Animation
                if (AnimationViewScript.Instance != null)
                {
                    AnimationViewScript.Instance.ShowAnimation(AnimationViewScript.AnimationType.GOLD_RAIN, Vector3.zero, -1f);
                }

                // When ThanTai has a TweenAlpha, its forward play reveals the texture and the
                // treasure button is hidden. Without that component the treasure is only made
                // visible again at the end.
                TweenAlpha tween = ThanTai.GetComponent<TweenAlpha>();
                if (tween != null)
                {
                    tween.PlayForward();

                    if (InGameEventScript.Instance != null)
                    {
                        InGameEventScript.Instance.TreasureVisible(false);
                    }
                }

                // Waits 2.5 seconds before the money label appears, and stops the coroutine if the
                // view was destroyed during the wait.
                yield return new WaitForSeconds(2.5f);

                if (this.isdestroyed)
                {
                    yield break;
                }

                GameObject money_go = null;
                if (MoneyPref != null && MoneyShowPositon != null)
                {
                    // The label is parented under MoneyShowPositon and starts at ThanTai's world
                    // position. It moves to local (10, 80, 0) over 0.5 seconds, then grows to 1.5
                    // times its size and back in a ping-pong loop, starting after 0.5 seconds.
                    money_go = Instantiate(MoneyPref) as GameObject;
                    money_go.transform.SetParent(MoneyShowPositon);
                    money_go.transform.localScale = Vector3.one;
                    money_go.transform.position = ThanTai.transform.position;
                    TweenPosition.Begin(money_go, 0.5f, new Vector3(10, 80, 0));
                    money_go.GetComponent<UILabel>().text = "+" + MoneyHelper.FormatRelativelySilver(money);
                    money_go.GetComponent<UILabel>().effectColor = Color.yellow;

                    TweenScale tween_scale = TweenScale.Begin(money_go, 0.5f, Vector3.one * 1.5f);
                    tween_scale.style = UITweener.Style.PingPong;
                    tween_scale.delay = 0.5f;
                }

                // Keeps everything on screen for "time" seconds, which comes from the GME21
                // response's duration.
                yield return new WaitForSeconds(time);

                if (tween != null)
                {
                    tween.PlayReverse();
                }

                if (money_go != null)
                {
                    Destroy(money_go);
                }

                // Fades the message out over 0.3 seconds and overwrites its text with spaces.
                TweenAlpha.Begin(MessageLabel.gameObject, 0.3f, 0);
                MessageLabel.text = "                       ";

                if (InGameEventScript.Instance != null)
                {
                    InGameEventScript.Instance.TreasureVisible(true);
                }
            }

            // Clearing the flag lets the next waiting show begin.
            isshow = false;

            yield return null;
            end.OnEnd(this);
        }

        public void SetCallback(CallbackEvent callback)
        {
            this.callback = callback;
        }

    }
}
