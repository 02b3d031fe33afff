/*
 * Runs one modal popup and an in-game toast. ShowAlertPopup (OK only), ShowFullPopup (OK and
 * Cancel) and ShowReplyPopup (sender avatar and name instead of a title) set labels and callbacks,
 * then call ShowMessage or ShowFullMessage. Those pop the background in, and their completion
 * callbacks reveal and place the buttons. An OK or Cancel click runs ClosePopup and then the
 * stored callback, which is cleared as it fires. An importance level keeps lower-priority popups
 * out while one is open, and an optional countdown closes the popup at zero. ShowNotification runs
 * a separate slide-in toast.
 */
using Model.Helper;
using UnityEngine;
using DG.Tweening;


namespace View
{
    public class PopupViewScript : ViewScript
    {
        readonly string[] ok_label = { "Đồng ý", "Xác nhận" };
        readonly string[] cancel_label = { "Hủy", "Để sau" };

        /// <summary>
        /// Each callback is cleared just before it runs, so it fires at most once per popup.
        /// </summary>
        private OnButtonClick onokclick;
        private OnButtonClick oncancelclick;

        public UIPanel PopupPanel;
        public UIWidget PopupWidget;
        public UIWidget PopupBackground;
        public GameObject BgHide;
        public UILabel Tittle;
        public UILabel Content;
        public UIScrollView ContentScrollView;
        public UILabel OKLabel;
        public UILabel CancelLabel;

        public GameObject OKButton;
        public GameObject CancelButton;
        public UITexture SenderAvatar;
        public UILabel SenderName;

        /// <summary>
        /// Captured in Start. OnCompleteShowPopup centres OK at x = 0, and OnCompleteShowFullPopup
        /// restores both captured positions.
        /// </summary>
        private Vector3 OkOriginPos;
        private Vector3 CancelOriginPos;

        [Header("Popup for game play")]
        public UISprite IngamePopupBg;
        public UILabel IngamePopupLabel;

        /// <summary>
        /// Lets OnCompleteClose skip hiding when a new popup was opened during the closing tween.
        /// </summary>
        private bool is_show = false;
        /// <summary>
        /// The priority of the open popup. ClosePopup resets it to -1, the default of every Show
        /// method.
        /// </summary>
        private int is_important = -1;

        //INGAME
        private Coroutine thread_coroutine = null;
        /// <summary>
        /// The running countdown, kept so that a new countdown or a close can stop it.
        /// </summary>
        private Coroutine count_down = null;

        private void Awake()
        {
            is_show = false;

            // ClosePopup is added before the callbacks and runs first. A callback that opens
            // another popup therefore sets is_show back to true, and OnCompleteClose leaves the
            // new popup visible.
            UIEventListener.Get(OKButton).onClick += ClosePopup;
            UIEventListener.Get(CancelButton).onClick += ClosePopup;

            UIEventListener.Get(OKButton).onClick += OnOkClick;
            UIEventListener.Get(CancelButton).onClick += OnCancelClick;

            // Other code can also open the popup through the updater names "ShowMessage" and
            // "ShowFullMessage" with a "message" entry.
            RegisterUpdater(ShowMessage);
            RegisterUpdater(ShowFullMessage);
        }

        void Start()
        {
            OkOriginPos = OKButton.transform.localPosition;
            CancelOriginPos = CancelButton.transform.localPosition;
        }

        void Update()
        {

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        private void SetLanguage()
        {
            OKLabel.text = "Đồng ý";
            CancelLabel.text = "Để sau";
        }

        private void ShowMessage(System.Collections.Generic.Dictionary
            <string, object> param)
        {
            // Ignored once the view is destroyed, so late calls do not touch destroyed widgets.
            if (isdestroyed == false)
            {
                Content.text = (string)param["message"];
                Model.Helper.DialogHelper.PopupEffect(PopupBackground.gameObject,
                    Vector3.one
                    , false, OnCompleteShowPopup);
                BgHide.SetActive(true);
                // The backdrop is activated and fades in over 0.1 s behind the popup.
                TweenAlpha.Begin(BgHide, 0.1f, 1);
                PopupWidget.alpha = 1;
                PopupPanel.alpha = 1;
                is_show = true;
            }
        }

        private void ShowFullMessage(System.Collections.Generic.Dictionary
           <string, object> param)
        {
            if (isdestroyed == false)
            {
                Content.text = (string)param["message"];
                Model.Helper.DialogHelper.PopupEffect(PopupBackground.gameObject,
                    Vector3.one
                    , false, OnCompleteShowFullPopup);
                BgHide.SetActive(true);
                TweenAlpha.Begin(BgHide, 0.1f, 1);
                PopupWidget.alpha = 1;
                PopupPanel.alpha = 1;
                is_show = true;
            }
        }

        /// <summary>
        /// Alert popup
        /// </summary>
        public void ShowAlertPopup(string msg, OnButtonClick yourfunction = null, string ok_text = "ok_default", int important = -1, string title = "", int count_down_time = -1)
        {
            // Lower priorities are dropped while a popup is open. For example, with priority 2
            // showing, a call with 1 returns (2 > 1), while a call with 2 or 3 replaces the
            // content.
            if (is_important > important)
            {
                return;
            }
            //reset sender name and avatar
            OKButton.GetComponent<UISprite>().alpha = 0;
            CancelButton.GetComponent<UISprite>().alpha = 0;
            is_important = important;
            SenderAvatar.alpha = 0;
            SenderName.alpha = 0;
            Tittle.alpha = 1;
            System.Collections.Generic.Dictionary<string, object> data = 
                new System.Collections.Generic.Dictionary<string, object>();
            data.Add("message", msg);
            ShowMessage(data);
            
            this.onokclick = yourfunction;
            PopupWidget.alpha = 1;
            PopupPanel.alpha = 1;
            // ok_text is a LangHelper key, not display text.
            OKButton.transform.GetChild(0).GetComponent<UILabel>().text = LangHelper.GetText(ok_text);
            if (Tittle != null)
            {
                // An empty title falls back to the "annoucement_title" text.
                if (title != string.Empty)
                {
                    Tittle.text = title;
                }
                else
                {
                    Tittle.text = LangHelper.GetText("annoucement_title");
                }
            }
            if (count_down_time > 0)
            {
                // A previous countdown is stopped so that only one counts down and closes the
                // popup.
                if (count_down != null)
                {
                    StopCoroutine(count_down);
                    count_down = null;
                }
                count_down = StartCoroutine(CountDownToClosePopup(count_down_time));
            }
        }

        /// <summary>
        /// Alert popup Full
        /// </summary>
        public void ShowFullPopup(string msg, OnButtonClick okbuttonclick = null, OnButtonClick cancelbuttonclick = null, string ok_key = "ok_default", string cancel_key = "cancel_default", int important = -1, string title = "", int count_down_time = -1)
        {
            if (is_important > important)
            {
                return;
            }
            //reset sender name and avatar
            OKButton.GetComponent<UISprite>().alpha = 0;
            CancelButton.GetComponent<UISprite>().alpha = 0;
            is_important = important;
            SenderAvatar.alpha = 0;
            SenderName.alpha = 0;
            Tittle.alpha = 1;
            System.Collections.Generic.Dictionary<string, object> data = 
                new System.Collections.Generic.Dictionary<string, object>();
            data.Add("message", msg);
            ShowFullMessage(data);
            onokclick = okbuttonclick;
            oncancelclick = cancelbuttonclick;
            OKButton.transform.GetChild(0).GetComponent<UILabel>().text = LangHelper.GetText(ok_key);
            CancelButton.transform.GetChild(0).GetComponent<UILabel>().text = LangHelper.GetText(cancel_key);
            if (Tittle != null)
            {
                if (title != string.Empty)
                {
                    Tittle.text = title;
                }
                else
                {
                    Tittle.text = LangHelper.GetText("annoucement_title");
                }
            }
            if (count_down_time > 0)
            {
                if (count_down != null)
                {
                    StopCoroutine(count_down);
                    count_down = null;
                }
                count_down = StartCoroutine(CountDownToClosePopup(count_down_time));
            }
        }

        /// <summary>
        /// Reply popup Full
        /// </summary>
        public void ShowReplyPopup(string url, string sender_name, OnButtonClick okbuttonclick = null, OnButtonClick cancelbuttonclick = null, string ok_key = "ok_default", string cancel_key = "cancel_default", int important = -1)
        {
            if (is_important > important)
            {
                return;
            }
            //check image and name
            is_important = important;
            // Shows the sender's avatar and name and hides the title. This method resets neither
            // the button alphas nor the countdown.
            SenderAvatar.alpha = 1;
            SenderName.alpha = 1;
            Tittle.alpha = 0;
            StartCoroutine(UpdateAvatarHelper.UpdateAvatar(SenderAvatar, url));
            SenderName.text = sender_name;
            onokclick = okbuttonclick;
            oncancelclick = cancelbuttonclick;
            //START DATA
            OKButton.transform.GetChild(0).GetComponent<UILabel>().text = LangHelper.GetText(ok_key);
            CancelButton.transform.GetChild(0).GetComponent<UILabel>().text = LangHelper.GetText(cancel_key);
            //END DATA
            System.Collections.Generic.Dictionary<string, object> data = 
                new System.Collections.Generic.Dictionary<string, object>();
            // The content is emptied, so only the avatar, name and buttons carry the message.
            data.Add("message", string.Empty);
            ShowFullMessage(data);
        }

        /// <summary>
        /// Show notification in play game
        /// </summary>
        public void ShowNotification(string msg = "", float time = 2.0f)
        {
            // A new notification replaces the one in progress instead of queueing after it.
            if (thread_coroutine != null)
            {
                StopCoroutine(thread_coroutine);
            }
            System.Collections.IEnumerator ienu = ShowNotificationThread(msg, time);
            thread_coroutine = StartCoroutine(ienu);
        }

        /// <summary>
        /// Show ingame popup by coroutine
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private System.Collections.IEnumerator ShowNotificationThread(string msg, float time)
        {
            // Without both toast widgets nothing is shown.
            if (IngamePopupBg == null || IngamePopupLabel == null)
            {
                yield break;
            }

            IngamePopupLabel.text = msg;

            // The toast starts transparent, 100 units below, and rises as it fades in over 0.3 s.
            // With the default 2 s it starts leaving at 2 s and is gone by 2.3 s.
            IngamePopupBg.alpha = 0;
            IngamePopupBg.transform.localPosition = new Vector3(0, -100, 0);

            TweenAlpha.Begin(IngamePopupBg.gameObject, 0.3f, 1);
            TweenPosition.Begin(IngamePopupBg.gameObject, 0.3f, new Vector3(0, 0, 0));

            yield return new WaitForSeconds(time);
            TweenAlpha.Begin(IngamePopupBg.gameObject, 0.3f, 0);
            TweenPosition.Begin(IngamePopupBg.gameObject, 0.3f, new Vector3(0, -100, 0));
        }

        public void ClosePopup(GameObject sender)
        {
            // Stops the countdown so that it cannot call ClosePopup a second time.
            if(count_down != null)
            {
                StopCoroutine(count_down);
                count_down = null;
            }
            is_show = false;
            // Resets priority so that any popup can open next.
            is_important = -1;
            Model.Helper.DialogHelper.PopupEffect(PopupBackground.gameObject,
                    Vector3.zero, true
                    , this.OnCompleteClose);
            TweenAlpha.Begin(BgHide, 0.3f, 0);
        }

        public void OnCompleteClose()
        {
            // Hides the widgets only if no popup reopened while the close tween ran.
            if (is_show == false)
            {
                PopupWidget.alpha = 0;
                PopupPanel.alpha = 0;
                BgHide.SetActive(false);
                OKButton.GetComponent<UISprite>().alpha = 0;
                CancelButton.GetComponent<UISprite>().alpha = 0;
            }
        }

        public void OnOkClick(GameObject sender)
        {
            if (onokclick != null)
            {
                // Clearing before the call lets the callback store a new callback for a popup it
                // opens.
                OnButtonClick callback = onokclick;
                onokclick = null;
                callback();
            }
        }

        public void OnCancelClick(GameObject sender)
        {
            if (oncancelclick != null)
            {
                OnButtonClick callback = oncancelclick;
                oncancelclick = null;
                callback();
            }
        }

        private System.Collections.IEnumerator CountDownToClosePopup(float time)
        {
            // Counts down by frame time. Each frame strips an earlier "(n)" suffix and appends the
            // remaining time, which Convert.ToInt32 rounds to the nearest integer, ties to even.
            // For example, with label "OK": at 4.98 it shows "OK(5)", and at 2.5 it shows "OK(2)".
            while (time > 0)
            {
                yield return null;
                time -= Time.deltaTime;
                //refactor time
                int index_1 = OKLabel.text.IndexOf("(");
                int index_2 = OKLabel.text.IndexOf(")");
                string temp = string.Empty;
                // A "(" at index 0 is not treated as a suffix, and the whole text is kept.
                if (index_1 > 0 && index_2 > 0)
                {
                    temp = OKLabel.text.Substring(0, index_1);
                }
                else
                {
                    temp = OKLabel.text;
                }
                OKLabel.text = temp + "(" + System.Convert.ToInt32(time) + ")";
            }
            // Passes null because ClosePopup does not use its sender.
            ClosePopup(null);
        }

        public void OnCompleteShowPopup()
        {
            OKButton.GetComponent<UISprite>().alpha = 1;
            // An alert centres OK horizontally at its original height and keeps Cancel invisible.
            OKButton.transform.localPosition = new Vector3(0,
                OkOriginPos.y,
                0);
            CancelButton.GetComponent<UISprite>().alpha = 0;
            // Scrolls the content back to its start for the new message.
            ContentScrollView.ResetPosition();
        }

        public void OnCompleteShowFullPopup()
        {
            OKButton.GetComponent<UISprite>().alpha = 1;
            OKButton.transform.localPosition = OkOriginPos;
            CancelButton.GetComponent<UISprite>().alpha = 1;
            ContentScrollView.ResetPosition();
        }

        public static PopupViewScript GetInstance()
        {
            // Returns the instance held by PopupInitializer.
            return PopupInitializer.Instance.GetInstance();
        }
    }
}
