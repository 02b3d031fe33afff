/*
 * Shows a horizontally scrolling list of event cards with a row of page-indicator dots, driven by
 * an EVN1EventController through registered updaters. ShowItem relies on EventCount and
 * PageIndexCenter from SetEvenCount to place dots and to switch on wrapping at the last card, and
 * ClearEvent destroys cards and dots before a new batch. Cards whose type key is known call
 * another feature's button handler, and any other type opens a promotion web view. OpenPopup and
 * ExitButtonClick toggle visibility under the is_open guard, and OnCenterFinish slides the moving
 * dot to the centered card's dot.
 */
using UnityEngine;
using System.Collections;
using Controller;
using System.Collections.Generic;
using DG.Tweening;
using Model;
using Model.Helper;
using Model.Object;
using SimpleJSON;

namespace View
{
    public class EVN1EventViewScript : ViewScript
    {
        public GameObject BgHide;
        public GameObject Background;
        public GameObject ExitButton;
        public UICenterOnChild CenterOnChild;
        public UIWrapContent WrapContent;
        public GameObject PageIndex;
        public Object EVN1Prefab;
        public Object DotPrefab;
        [Header("Cham do di chuyen khi scroll")]
        public GameObject MovingDot;
        public Texture freecoin, iap, luckyday, mission, sevenday;

        private int EventCount;
        /// <summary>
        /// Offset that centers the dot row on x = 0; set by SetEvenCount.
        /// </summary>
        private float PageIndexCenter;
        private List<GameObject> ListDot = new List<GameObject>();
        private List<GameObject> ListEvent = new List<GameObject>();
        /// <summary>
        /// Maps event type keys to other features' click handlers; it is filled in Start so that
        /// initializer Instance fields, which FreeCoinInitializer sets in Awake, already exist.
        /// </summary>
        private Dictionary<string, TweenCallback> list_function = new Dictionary<string, TweenCallback>();
        /// <summary>
        /// Per-card action looked up on click; only cards whose type is in list_function get an
        /// entry.
        /// </summary>
        private Dictionary<GameObject, TweenCallback> list_event_function = new Dictionary<GameObject, TweenCallback>();
        private Dictionary<string, Texture> list_icon_sprite = new Dictionary<string, Texture>();
        private bool is_open;
        private UIPanel this_panel;

        void Awake()
        {
            // The controller is started before the updaters are registered, and it drives
            // ShowItem, SetEvenCount, ClearEvent and OpenPopup through them.
            Controller = new EVN1EventController();
            Controller.StartController(this);
            Debug.Log("START CONTROLLER EVN1");
            // The centering callback keeps the moving dot in step with swipes.
            CenterOnChild.onCenter = OnCenterFinish;
            RegisterUpdater(ShowItem);
            RegisterUpdater(SetEvenCount);
            RegisterUpdater(ClearEvent);
            RegisterUpdater(OpenPopup);

            UIEventListener.Get(ExitButton).onClick += ExitButtonClick;
        }

        void Start()
        {
            list_function.Add("e_lk", LuckyDayInitializer.Instance.LuckyDayButtonClick);
            list_function.Add("e_ms", MissionInitializer.Instance.MissionButtonClick);
            list_function.Add("e_7d", SevenDayInitializer.Instance.SevenDayButtonClick);
            list_function.Add("e_fc", FreeCoinInitializer.Instance.FreeCoinButtonClick);
            
            list_icon_sprite.Add("e_lk", luckyday);
            list_icon_sprite.Add("e_ms", mission);
            list_icon_sprite.Add("e_ev", iap);
            list_icon_sprite.Add("e_7d", sevenday);
            list_icon_sprite.Add("e_fc", freecoin);
            // Handling is enabled only after the handler map is filled, so incoming cards can be
            // wired to their actions.
            Controller.OnHandleEvent("EnableHandler", null);
            this_panel = GetComponent<UIPanel>();
            if (this_panel != null)
            {
                // The panel starts hidden; OpenPopupThread restores its alpha.
                this_panel.alpha = 0f;
            }
        }

        void Update()
        {
            base.Update();
        }

        #region OPEN_CLOSE

        private void OpenPopup(Dictionary<string, object> param)
        {
            // Repeated open requests are ignored until ExitButtonClick clears the flag.
            if (is_open)
            {
                return;
            }
            is_open = true;
            OnIEnumeratorEnd onend = new OnIEnumeratorEnd();
            IEnumeratorS worker = new IEnumeratorS(OpenPopupThread(onend), onend);
            RunViewScript(worker, false);
        }

        private IEnumerator OpenPopupThread(OnIEnumeratorEnd onend = null)
        {
            transform.GetComponent<UIPanel>().alpha = 1;
            BgHide.SetActive(true);
            if (this_panel != null)
            {
                this_panel.alpha = 1f;
            }
            // Scales the background up to full size; the close path scales it to zero with the
            // opposite flag.
            DialogHelper.PopupEffect(Background, Vector3.one, false);
            yield return null;
            if (onend != null)
            {
                onend.OnEnd(this);
            }
        }

        #endregion OPEN_CLOSE

        #region SHOW_HIDE

        private void ShowItem(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onend = new OnIEnumeratorEnd();
            IEnumeratorS worker = new IEnumeratorS(ShowItemThread(param, onend), onend);
            RunViewScript(worker, false);
        }

        private IEnumerator ShowItemThread(Dictionary<string, object> param, OnIEnumeratorEnd onend = null)
        {
            // Card fields are read by key, so a missing key or a value of another type throws
            // before any card is created.
            int index = (int)param["index"];
            string eventid = (string)param["type"];
            string title = (string)param["title"];
            string button_title = (string)param["button_label"];
            string link_webview = (string)param["link_webview"];
            string url_img = (string)param["url_img"];
            GameObject go = GameObject.Instantiate(EVN1Prefab) as GameObject;

            UIWidget go_widget = go.GetComponent<UIWidget>();
            // Relies on the prefab's child order: title label first, icon texture second, button
            // label third.
            UILabel title_label = go.transform.GetChild(0).GetComponent<UILabel>();
            UITexture icon_tex = go.transform.GetChild(1).GetComponent<UITexture>();
            UILabel button_label = go.transform.GetChild(2).GetComponent<UILabel>();
            if (icon_tex != null)
            {
				StartCoroutine(UpdateAvatarHelper.UpdateAvatar(icon_tex, url_img));
            }
	
            if (title_label != null)
            {
                if (!string.IsNullOrEmpty(title))
                {
                    title_label.text = title;
                }
                else
                {
                    // An empty title hides the label instead of leaving the prefab's text visible.
                    title_label.alpha = 0;
                }
            }
            if (button_label != null)
            {
                if (!string.IsNullOrEmpty(button_title))
                {
                    button_label.text = button_title;
                }
                else
                {
                    button_label.alpha = 0;
                }
            }
            go.transform.parent = CenterOnChild.transform;
            go.transform.localScale = Vector3.one;
            // Cards sit side by side by index; with a width of 600, card 2 sits at x = 1200.
            go.transform.localPosition = new Vector3(index * go_widget.width, 0, 0);
            // Wrapping is enabled only when the last card (index EventCount - 1) arrives, using
            // the card width as the item size, so it starts once every card exists.
            if (go_widget != null && !WrapContent.enabled && (index == EventCount - 1))
            {
                WrapContent.itemSize = go_widget.width;
                WrapContent.enabled = true;
            }
            ListEvent.Add(go);
            // Every card gets the shared click handler, which does nothing for cards with no
            // mapped action.
            UIEventListener.Get(go).onClick += EventButtonClick;
            if (list_function.ContainsKey(eventid))
            {
                list_event_function.Add(go, list_function[eventid]);
            }
            else
            {
                // Unknown types open the web view with this card's title and link, captured by the
                // closure.
                UIEventListener.Get(go).onClick += (GameObject sender) => {
                    PromotionWebViewScript.GetInstance().OpenPromotionWebView_Click(title, link_webview);
                };
            }

            go = GameObject.Instantiate(DotPrefab) as GameObject;
            go.transform.parent = PageIndex.transform;
            go.transform.localScale = Vector3.one;
            // Dots are spaced 40 units apart around the center; with 4 events PageIndexCenter is
            // 1.5, so the dots sit at -60, -20, 20 and 60.
            go.transform.localPosition = new Vector3((index - PageIndexCenter) * 40, 0, 0);
            ListDot.Add(go);

            // Snaps the view to the first card as soon as it exists.
            if (index == 0 && ListEvent[index] != null)
            {
                CenterOnChild.CenterOn(ListEvent[index].transform);
            }
            yield return null;
            if (onend != null)
            {
                onend.OnEnd(this);
            }
        }

        #endregion SHOW_HIDE

        #region RESET UI

        private void SetEvenCount(Dictionary<string, object> param)
        {
            EventCount = (int)param["count"];
            int half_count = EventCount / 2;
            // An odd count centers on the middle index and an even count between two: 5 events
            // give 2, so dot 2 is at x = 0, while 4 events give 1.5.
            PageIndexCenter = EventCount % 2 == 0 ? half_count - 0.5f : half_count;
        }

        private void ClearEvent(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onend = new OnIEnumeratorEnd();
            IEnumeratorS worker = new IEnumeratorS(ClearEventThread(onend), onend);
            RunViewScript(worker, false);
        }

        private IEnumerator ClearEventThread(OnIEnumeratorEnd onend = null)
        {
            // Destroys cards and dots, then clears both lists and the handler map so
            // EventButtonClick holds no keys for destroyed cards.
            for (int i = 0; i < ListEvent.Count; i++)
            {
                Object.Destroy(ListEvent[i]);
            }
            for (int i = 0; i < ListDot.Count; i++)
            {
                Object.Destroy(ListDot[i]);
            }
            ListEvent.Clear();
            ListDot.Clear();
            list_event_function.Clear();
            yield return null;
            if (onend != null)
            {
                onend.OnEnd(this);
            }
        }

        #endregion RESET UI

        #region BUTTON_CLICK

        private void OnCenterFinish(GameObject centeredObj)
        {
            // IndexOf returns -1 for an object not in the list, which the range check ignores;
            // card and dot indices match because ShowItem adds one of each.
            int index = ListEvent.IndexOf(centeredObj);
            if (index >= 0 && index < ListDot.Count)
            {
                // Moves the indicator over the matching dot in 0.1 seconds.
                TweenPosition.Begin(MovingDot, 0.1f, ListDot[index].transform.localPosition);
            }
        }

        private void EventButtonClick(GameObject sender)
        {
            if (list_event_function.ContainsKey(sender))
            {
                list_event_function[sender]();
            }
        }

        private void ExitButtonClick(GameObject sender)
        {
            
            // Closing is ignored when not open; the backdrop and panel alpha are reset only after
            // the shrink effect finishes.
            if (!is_open)
            {
                return;
            }
            is_open = false;
            DialogHelper.PopupEffect(Background, Vector3.zero, true, () =>
            {
                BgHide.SetActive(false);
                if (this_panel != null)
                {
                    this_panel.alpha = 0f;
                }
            });
        }
	
        #endregion
    }
}
