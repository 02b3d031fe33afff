/*
 * Runs a drop-down language picker with six language buttons. Awake creates the controller,
 * registers OnSuccessful and OnFail as updaters, and routes every button click to ChildClick.
 * ChildClick closes the list and, when the clicked name differs from LangHelper.LANG, sends
 * "RequestUDT2ChangeLanguage" and shows a loading overlay. The controller then calls back one of
 * the two updaters. Success saves the cached name as the current language and in PlayerPrefs,
 * while failure only hides the overlay. Both results collapse the list if it is still open.
 */
using UnityEngine;
using System.Collections;
using Controller;
using Model.Helper;
using DG.Tweening;
using System;
using System.Collections.Generic;
using Model.Object;

namespace View
{
    public class LanguageSelectorScript : ViewScript
    {
        public const string TAG = "LANGUAGE_SELECTOR";
        /// <summary>
        /// Duration in seconds of both the open and the close scale tween.
        /// </summary>
        private const float TRASITION_TIME = 0.15f;

        /// <summary>
        /// Logical open state, flipped when a tween starts rather than when it ends.
        /// </summary>
        private bool isShowingLists;
        /// <summary>
        /// Set while a scale tween runs and cleared in its OnComplete, so toggles arriving in that
        /// window are dropped.
        /// </summary>
        private bool isTweening;

        public GameObject ContainerTouch;
        public GameObject BgLoading;
        public GameObject Lists;

        /// <summary>
        /// The clicked object's name is what gets sent as the language code, so these object names
        /// must match the values LangHelper.LANG holds.
        /// </summary>
        public GameObject VN;
        public GameObject EN;
        public GameObject TH;
        public GameObject ID;
        public GameObject CN;
        public GameObject TW;

        /// <summary>
        /// Holds the last clicked language between sending the request and the success callback,
        /// which is the point where it is applied.
        /// </summary>
        private string cacheLang;

        void Awake()
        {
            Controller = new LangSelectorController();
            Controller.StartController(this);
            RegisterUpdater(OnSuccessful);
            RegisterUpdater(OnFail);

            // Initialised before any click can compare against LangHelper.LANG.
            LangHelper.InitHelper();

            UIEventListener.Get(VN).onClick = ChildClick;
            UIEventListener.Get(EN).onClick = ChildClick;
            UIEventListener.Get(TH).onClick = ChildClick;
            UIEventListener.Get(ID).onClick = ChildClick;
            UIEventListener.Get(CN).onClick = ChildClick;
            UIEventListener.Get(TW).onClick = ChildClick;
        }

        void Start()
        {
            Lists.SetActive(true);
            // The list starts collapsed at Y scale 0, so the first ToggleList grows it from 0 to
            // 1.
            Lists.transform.localScale = new Vector3(1, 0, 1);
            Lists.SetActive(false);
        }

        public void ToggleList()
        {
            // A second click within 0.15 s of the first is ignored, because the first tween has
            // not yet reset isTweening.
            if (isTweening == false)
            {
                isTweening = true;

                isShowingLists = !isShowingLists;
                if (isShowingLists)
                {
                    // Activated before scaling up so the list is visible while it grows.
                    Lists.SetActive(true);
                    if (ContainerTouch != null)
                    {
                        ContainerTouch.SetActive(true);
                    }
                    Lists.transform.DOScaleY(1, TRASITION_TIME).OnComplete(() => { isTweening = false; });
                }
                else
                {
                    if (ContainerTouch != null)
                    {
                        ContainerTouch.SetActive(false);
                    }
                    // Deactivated only once the scale reaches 0, so the collapse stays visible.
                    Lists.transform.DOScaleY(0, TRASITION_TIME).OnComplete(() => { Lists.SetActive(false); isTweening = false; });
                }
            }
        }

        /// <summary>
        /// Forces the closed state without checking isShowingLists, so callers guard it with
        /// isShowingLists themselves.
        /// </summary>
        public void ToggleListOff()
        {
            if (isTweening == false)
            {
                if (ContainerTouch != null)
                {
                    ContainerTouch.SetActive(false);

                }
                isTweening = true;
                Lists.transform.DOScaleY(0, TRASITION_TIME).OnComplete(() => { Lists.SetActive(false); isTweening = false; ; });
                isShowingLists = false;
            }
        }

        void ChildClick(GameObject sender)
        {
            // The list is open whenever a child is clicked, so this toggle closes it.
            ToggleList();

            cacheLang = sender.name;
            // Picking the language already in use sends no request and leaves the loading overlay
            // hidden.
            if (!cacheLang.Equals(LangHelper.LANG))
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("lang", cacheLang);
                Controller.OnHandleEvent("RequestUDT2ChangeLanguage", param);

                BgLoading.SetActive(true);
            }

        }

        IEnumerator OnSuccessfulIE(OnIEnumeratorEnd end)
        {
            if (isdestroyed == false)
            {
                // The choice is applied and persisted only on success; a failure leaves
                // LangHelper.LANG unchanged.
                LangHelper.LANG = cacheLang;
                PlayerPrefs.SetString("lang_device", cacheLang);

                BgLoading.SetActive(false);

                if (isShowingLists)
                {
                    ToggleListOff();
                }
            }

            // Waits one frame before telling the runner this script has ended.
            yield return null;

            end.OnEnd(this);
        }

        IEnumerator OnFailIE(string msg, OnIEnumeratorEnd end)
        {

            if (isdestroyed == false)
            {
                BgLoading.SetActive(false);
                if (isShowingLists)
                {
                    ToggleListOff();
                }
            }
            yield return null;

            end.OnEnd(this);
        }

        void OnSuccessful(Dictionary<string, object> param)
        {
            Debug.Log("OnSuccessful");
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            RunViewScript(new IEnumeratorS(OnSuccessfulIE(end), end));
        }

        void OnFail(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            // The failure payload must carry a "msg" string, or the dictionary lookup throws.
            RunViewScript(new IEnumeratorS(OnFailIE((string)param["msg"], end), end));
        }

        public void BlockInput()
        {
            if (isShowingLists)
            {
                ToggleListOff();
            }
        }

        public void HideLoading()
        {
            BgLoading.SetActive(false);
        }
    }
}
