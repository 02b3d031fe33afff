/*
 * Runs a repeating treasure-chest countdown. Update counts the static time down while runningTimer
 * is set and shows it as minutes and seconds; at zero it stops the timer, marks the chest ready
 * and starts a shake that repeats for as long as it stays ready. Clicking a ready chest opens it
 * and plays a gold rain animation, then after one second closes it and restarts the 15 second
 * countdown; clicking earlier only shakes it once. Messages from the registered updater appear as
 * notification popups.
 */
using DG.Tweening;
using Model;
using Model.Object;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace View
{
    public class PokerTreasure : ViewScript
    {
        public static PokerTreasure Instance;

        public UISprite BtnTreasure;
        public UISprite ImgStar;
        public UILabel LblTime;

        int DEFAULT_TIME_COUNTDOWN = 15;

        /// <summary>
        /// Static, so the remaining time is shared by every instance of this class.
        /// </summary>
        static float time;
        bool  isCountdownDone;
        bool isOpen;
        bool runningTimer;

        IEnumerator ienu;

        void Awake()
        {
            Instance = this;
            RegisterUpdater(ShowNotify);
            UIEventListener.Get(BtnTreasure.gameObject).onClick += TreasurePressed;
        }

        void Start()
        {

        }

        void Update()
        {
            if (runningTimer)
            {
                time -= Time.deltaTime;
                if (time <= 0)
                {
                    time = 0;
                    // The timer stops at zero so DoneCountdown runs once per countdown; the label
                    // keeps the last value shown by the else branch.
                    ResumeCountdownTreasure(false);
                    DoneCountdown();
                }
                else
                {
                    LblTime.text = ConvertSecondsToTime(time);
                }
            }
        }

        string ConvertSecondsToTime(float time)
        {
            // Example: 75.4 s gives minute 1 and second 15, shown as 01 : 15; whole hours are
            // dropped from the minute part.
            int minute = (int)((time % (3600)) / 60);
            int second = (int)(time % 60);
            return minute.ToString("00") + " : " + second.ToString("00");
        }

        void TreasurePressed(GameObject sender)
        {
            if (isCountdownDone)
            {
                DoneCountdown_Click();
            }
            else
            {
                ShakeTreasure();
            }
        }

        void ShakeTreasure()
        {
            if (isCountdownDone)
            {
                BtnTreasure.transform.localRotation = Quaternion.Euler(0, 0, 0);

                // Each ready shake resets the rotation, waits 1 s, shakes about z for 2 s and then
                // reschedules itself while still ready; clicking clears the flag, so the loop ends
                // after the current shake.
                BtnTreasure.transform.DOShakeRotation(2, new Vector3(0, 0, 30), 30, 30).SetDelay(1)
                    .OnComplete(delegate ()
                    {
                        if (isCountdownDone)
                            ShakeTreasure();
                    });
            }
            else
            {
                BtnTreasure.transform.DOShakeRotation(2, new Vector3(0, 0, 30), 30, 30).SetDelay(1);
            }
        }
       
        void DoneCountdown()
        {
            isCountdownDone = true;
            ShakeTreasure();
        }

        void DoneCountdown_Click()
        {
            BtnTreasure.spriteName = "treasure";
            ImgStar.gameObject.SetActive(true);
            // The flag is cleared before the effect, so clicks during the one-second effect only
            // shake the chest.
            isCountdownDone = false;
            StartCoroutine(DoneCountdown_Effect());
        }

        IEnumerator DoneCountdown_Effect()
        {
            AnimationViewScript.Instance.ShowAnimation(AnimationViewScript.AnimationType.GOLD_RAIN, Vector3.zero);
            yield return new WaitForSeconds(1f);

            BtnTreasure.spriteName = "treasure_close";
            ImgStar.gameObject.SetActive(false);
            StartCountdownTreasure();
        }

        public void StartCountdownTreasure()
        {
            runningTimer = true;
            time = DEFAULT_TIME_COUNTDOWN;
        }

        /// <summary>
        /// Pauses or resumes without touching time, unlike StartCountdownTreasure, which resets it
        /// to 15.
        /// </summary>
        public void ResumeCountdownTreasure(bool option)
        {
            runningTimer = option;
        }

        private void ShowNotify(Dictionary<string, object> param)
        {
            string _mess = (string)param["msg"];
            OnIEnumeratorEnd onend = new OnIEnumeratorEnd();
            IEnumerator e = ShowNotifyIE(_mess, onend);
            IEnumeratorS es = new IEnumeratorS(e, onend);
            RunViewScript(es, false);
        }

        IEnumerator ShowNotifyIE(string msg, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                // Shown for 2 s unless the view was destroyed before the coroutine ran.
                View.PopupViewScript.GetInstance().ShowNotification(msg, 2f);
            }
            yield return null;
        }
    }
}
