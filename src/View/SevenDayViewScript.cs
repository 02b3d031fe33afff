/*
 * View for the seven-day reward event, driven by a SevenDayController created in Awake. The
 * controller pushes updates through handlers registered with RegisterUpdater, and each handler
 * reads named keys from a parameter dictionary. Most handlers wrap their UI work in a one-frame
 * coroutine paired with an OnIEnumeratorEnd and run it through RunViewScript. Opening sends
 * "RequestEVN4SuKien7Ngay" and pops the background in, holding is_openning until that effect's
 * callback. Clicking a day item sends "GetReward" with its index. CloseFeature waits for
 * is_openning to clear before it plays the exit animation.
 */
using GameProtocol;
using Model.Object;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Model.Helper;

namespace View
{
    public class SevenDayViewScript : ViewScript
    {
        /// <summary>
        /// The controller sends this as an int under "state". Default numbering makes Received 0,
        /// Disable 1 and Avaiable 2.
        /// </summary>
        public enum DayState
        {
            Received,
            Disable,
            Avaiable
        }

        [Header("Popup thông báo nhận tiền 7 ngày thành công")]
        public SevenDayPopup PopupSevenDay;

        [Header("Background Su Kien 7 Ngay")]
        public UIWidget BackgroundSevenDay;

        public UISprite HideBackground;

        /// <summary>
        /// List order defines the day index, both for the "index" key in ShowItem and for the index
        /// sent with GetReward.
        /// </summary>
        public List<GameObject> ListItems = new List<GameObject>();

        public UIButton ExitButton;

        public UIButton ShareButton;

        public GameObject Loading;

        public UILabel ErrorMsgLabel;

        /// <summary>
        /// Set when OpenButtonClick starts the pop-in and cleared in that effect's callback.
        /// CloseFeatureThread polls it.
        /// </summary>
        private bool is_openning;

        /// <summary>
        /// All of this runs in Awake, which happens during Instantiate, so the controller and
        /// updaters exist before SevenDayInitializer calls OpenButtonClick.
        /// </summary>
        private void Awake()
        {
            Model.Helper.LangHelper.InitHelper();
            Controller = new Controller.SevenDayController();
            Controller.StartController(this);
            RegisterUpdater(HandleEventFromController);
            RegisterUpdater(ShowItem);
            RegisterUpdater(ShowPopup);
            RegisterUpdater(ShowMoneyRainAnimation);
            RegisterUpdater(ShowOrHideLoading);
            RegisterUpdater(UpdateMoneyToFooter);
            RegisterUpdater(ShowMessage);
            RegisterUpdater(CloseFeature);
            RegisterUpdater(ReceiveGift);
            RegisterUpdater(ShowShareButton);
            RegisterUpdater(ShowErrorMessage);

            // Every day object gets the same handler, and ItemClick finds the clicked index by
            // comparing references.
            for (int i = 0; i < ListItems.Count; i++)
            {
                UIEventListener.Get(ListItems[i]).onClick += ItemClick;
            }

            EventDelegate.Add(ExitButton.onClick, ExitButtonClick);
            EventDelegate.Add(ShareButton.onClick, ShareButtonClick);
        }

        private void Start()
        {
            // If Loading was not assigned, it falls back to the background's child at index 7.
            if (Loading == null)
            {
                Debug.LogError("LOADING NULL");
                Loading = BackgroundSevenDay.transform.GetChild(7).gameObject;
            }
        }

        /// <summary>
        /// Hides the base Update and calls it explicitly, so the base per-frame work still runs.
        /// </summary>
        private void Update()
        {
            base.Update();
        }

        #region Event Update From Controller

        /// <summary>
        /// Expects a string under "demo_data"; if the key is missing, the dictionary lookup throws.
        /// </summary>
        private void HandleEventFromController(Dictionary<string, object> param)
        {
            Debug.Log((string)param["demo_data"]);
        }

        /// <summary>
        /// index(int)
        /// day(string)
        /// money(long)
        /// statete(DayState(int))
        /// </summary>
        /// <param name="param"></param>
        private void ShowItem(Dictionary<string, object> param)
        {
            // Values are unboxed by exact type: "index" and "state" must be boxed ints and "money"
            // a boxed long, or the cast throws InvalidCastException.
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS root = new IEnumeratorS(SetDayStatus((int)param["index"], (string)param["day"], (long)param["money"], (DayState)(int)param["state"], end), end);

            RunViewScript(root);
        }

        private IEnumerator SetDayStatus(int index,string day_name, long money, DayState state, OnIEnumeratorEnd onend = null)
        {
            // An index past the end of ListItems does nothing.
            if (index >= ListItems.Count)
                yield break;

            GameObject item = ListItems[index];

            UISprite sprite = item.GetComponent<UISprite>();
            UILabel coin = item.transform.GetChild(0).GetComponent<UILabel>();
            UILabel day = item.transform.GetChild(1).GetComponent<UILabel>();
            TweenAlpha tween = item.transform.GetChild(2).GetComponent<TweenAlpha>();

            UISprite tick = null;

            if (day != null)
            {
                // The tick sprite is the first child of the day label.
                tick = day.transform.GetChild(0).GetComponent<UISprite>();
            }

            // If any expected part is missing, the method logs an error and leaves the item
            // unchanged.
            if (sprite == null || coin == null || day == null || tick == null)
            {
                Debug.LogError("SUM TING WONG SETDAYSTATUS");
                yield break;
            }

            coin.text = MoneyHelper.FormatRelativelyWithoutUnit(money);
            day.text = day_name;

            // Avaiable shows the item fully opaque with no tick and activates the tween child.
            // Received dims it to half opacity and shows the tick. Disable dims it with no tick.
            // Both of the dimmed states deactivate the tween child.
            switch (state)
            {
                case DayState.Avaiable:
                    sprite.alpha = 1;
                    tick.alpha = 0;
                    if (tween != null)
                    {
                        tween.gameObject.SetActive(true);
                    }
                    break;
                case DayState.Received:
                    sprite.alpha = 0.5f;
                    tick.alpha = 1;
                    if (tween != null)
                    {
                        tween.gameObject.SetActive(false);
                    }
                    break;
                case DayState.Disable:
                    sprite.alpha = 0.5f;
                    tick.alpha = 0;
                    if (tween != null)
                    {
                        tween.gameObject.SetActive(false);
                    }
                    break;
            }

            // The completion signal is optional because Reset starts this coroutine directly,
            // without an end object.
            yield return 0;

            if (onend != null)
                onend.OnEnd(this);
        }

        /// <summary>
        /// msg(string)
        /// </summary>
        /// <param name="param"></param>
        private void ShowPopup(Dictionary<string,object> param)
        {
            string msg = (string)param["msg"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS root = new IEnumeratorS(ShowPopup(msg, end), end);

            RunViewScript(root);
        }

        private IEnumerator ShowPopup(string msg, OnIEnumeratorEnd end)
        {
            PopupViewScript.GetInstance().ShowAlertPopup(msg);
            yield return 0;
            end.OnEnd(this);
        }

        /// <summary>
        /// no params
        /// </summary>
        /// <param name="param"></param>
        private void ShowMoneyRainAnimation(Dictionary<string,object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS root = new IEnumeratorS(ShowMoneyRainThread(end), end);

            RunViewScript(root);
        }

        private IEnumerator ShowMoneyRainThread(OnIEnumeratorEnd end)
        {
            // The gold rain plays at the animation view's own position.
            AnimationViewScript.Instance.ShowAnimation(AnimationViewScript.AnimationType.GOLD_RAIN, AnimationViewScript.Instance.transform.position);

            yield return 0;
            end.OnEnd(this);
        }

        /// <summary>
        /// msg(string)
        /// money(long)
        /// </summary>
        /// <param name="param"></param>
        private void ReceiveGift(Dictionary<string, object> param)
        {
            string msg = (string)param["msg"];
            long money = (long)param["money"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS root = new IEnumeratorS(ReceiveGiftThread(msg, money, end), end);

            RunViewScript(root);
        }

        private IEnumerator ReceiveGiftThread(string msg, long money, OnIEnumeratorEnd onend)
        {
            // The reward popup opens while the event background shrinks away at the same moment.
            // OpenSevenDay later closes this popup and reopens the panel.
            PopupSevenDay.OpenPopup(msg, MoneyHelper.FormatRelativelyWithoutUnit(money));
            Model.Helper.DialogHelper.PopupEffect(BackgroundSevenDay.gameObject, Vector3.zero, true, null, 0.3f);

            yield return 0;
            onend.OnEnd(this);
        }

        /// <summary>
        /// is_show(bool)
        /// from_main(bool)
        /// </summary>
        /// <param name="param"></param>
        private void ShowOrHideLoading(Dictionary<string,object> param)
        {
            bool is_show = (bool)param["is_show"];
            bool from_main = (bool)param["from_main"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();

            // From the main path, Loading is toggled immediately in this call. Otherwise the
            // toggle runs inside a coroutine queued through RunViewScript.
            if (from_main)
            {
                Loading.SetActive(is_show);
            }
            else
            {
                IEnumeratorS root = new IEnumeratorS(ShowOrHideLoadingThread(is_show, end), end);
                RunViewScript(root);
            }
        }

        private IEnumerator ShowOrHideLoadingThread(bool is_show, OnIEnumeratorEnd onend)
        {
            Loading.SetActive(is_show);
            yield return 0;
            onend.OnEnd(this);
        }

        /// <summary>
        /// silver(long)
        /// </summary>
        /// <param name="param"></param>
        private void UpdateMoneyToFooter(Dictionary<string,object> param)
        {
            long silver = (long)param["silver"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS root = new IEnumeratorS(UpdateMoney(silver, end), end);

            RunViewScript(root);
        }

        private IEnumerator UpdateMoney(long silver,OnIEnumeratorEnd onend)
        {
            // The new silver is stored in the shared user info first, so the footer shows the
            // stored gold next to the updated silver.
            Model.Helper.ClientHelper.UserInfo.CASH_SILVER = silver;
            FooterViewScript.Instance.UpdateMoneyUser(Model.Helper.ClientHelper.UserInfo.CASH_GOLD, Model.Helper.ClientHelper.UserInfo.CASH_SILVER);
            
            yield return 0;
            onend.OnEnd(this);
        }

        /// <summary>
        /// msg(string)
        /// </summary>
        /// <param name="param"></param>
        private void ShowMessage(Dictionary<string,object> param)
        {
            string msg = (string)param["msg"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS root = new IEnumeratorS(ShowMessage(msg, end), end);

            RunViewScript(root);
        }

        private IEnumerator ShowMessage(string msg,OnIEnumeratorEnd onend)
        {
            PopupViewScript.GetInstance().ShowAlertPopup(msg);

            yield return 0;
            onend.OnEnd(this);
        }

        /// <summary>
        /// msg(string)
        /// </summary>
        /// <param name="param"></param>
        private void ShowErrorMessage(Dictionary<string,object> param)
        {
            string msg = (string)param["msg"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS root = new IEnumeratorS(ShowErrorMEssageThread(msg, end), end);

            RunViewScript(root);
        }

        private IEnumerator ShowErrorMEssageThread(string msg,OnIEnumeratorEnd onend)
        {
            // The error state makes every day sprite invisible, hides loading and the share
            // button, and shows msg in the error label. OpenButtonClick hides the label again, and
            // ExitButtonClick's callback brings the share button back.
            for (int i = 0; i < ListItems.Count; i++)
            {
                GameObject item = ListItems[i];

                UISprite sprite = item.GetComponent<UISprite>();

                if (sprite != null)
                {
                    sprite.alpha = 0;
                }
            }

            Loading.SetActive(false);
            ShareButton.gameObject.SetActive(false);
            ErrorMsgLabel.gameObject.SetActive(true);

            ErrorMsgLabel.text = msg;

            yield return 0;
            onend.OnEnd(this);
        }

        /// <summary>
        /// no params
        /// </summary>
        /// <param name="param"></param>
        private void CloseFeature(Dictionary<string,object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS root = new IEnumeratorS(CloseFeatureThread(end), end);

            RunViewScript(root);
        }

        private IEnumerator CloseFeatureThread(OnIEnumeratorEnd onend)
        {
            // Waits one frame at a time until the pop-in callback clears is_openning.
            while (is_openning)
            {
                yield return 0;
                Debug.Log("OPENNIG");
            }

            // If the view was destroyed during the wait, the coroutine stops without closing and
            // without signalling completion.
            if (isdestroyed)
                yield break;

            ExitButtonClick();

            yield return 0;
            onend.OnEnd(this);
        }

        /// <summary>
        /// is_show(bool)
        /// </summary>
        /// <param name="param"></param>
        private void ShowShareButton(Dictionary<string,object> param)
        {
            bool is_show = (bool)param["is_show"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS root = new IEnumeratorS(ShowShareButtonThread(is_show, end), end);

            RunViewScript(root);
        }

        private IEnumerator ShowShareButtonThread(bool is_show, OnIEnumeratorEnd onend)
        {
            // Fades the share button's alpha to 1 or 0 over 0.3 seconds. The button component's
            // enabled flag follows is_show only once the fade finishes.
            TweenAlpha tween = TweenAlpha.Begin(ShareButton.gameObject, 0.3f, is_show ? 1 : 0);
            tween.AddOnFinished(() => { ShareButton.enabled = is_show; });

            yield return 0;
            onend.OnEnd(this);
        }

        #endregion

        #region Button Click

        public void ItemClick(GameObject sender)
        {
            // If the same object appears more than once in ListItems, one GetReward event is sent
            // for each occurrence.
            for (int i = 0; i < ListItems.Count; i++)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("index", i);
                if (sender == ListItems[i])
                {
                    Controller.OnHandleEvent("GetReward", param);
                }
            }
        }

        private void ShareButtonClick()
        {
            InviteFriendInitializer.Instance.ShareFeed();
        }

        #endregion

        #region Button Functions

        public void OpenSevenDay()
        {
            // The popup closes first, and OpenButtonClick is its callback, so the event panel is
            // reopened from the close effect.
            PopupSevenDay.ClosePopup(OpenButtonClick);
        }

        public void OpenButtonClick()
        {
            Controller.OnHandleEvent("RequestEVN4SuKien7Ngay", null);

            //set về trạng thái hide
            BackgroundSevenDay.transform.localScale = Vector3.zero;

            BackgroundSevenDay.alpha = 1;

            ErrorMsgLabel.gameObject.SetActive(false);

            // popup effect
            float scale = 0.9f;
            // Dividing by 1 leaves the height unchanged. The exact comparison with 4/3 picks 0.7
            // for screens such as 1024 by 768; every other ratio keeps 0.9.
            if ((float)Screen.width / ((float)Screen.height / 1) == 4f / 3f)
            {
                scale = 0.7f;
            }

            is_openning = true;

            Model.Helper.DialogHelper.PopupEffect(
                BackgroundSevenDay.gameObject, 
                Vector3.one * scale, 
                false, 
                () => 
                {
                    is_openning = false;
                },
                0.3f);

            // The dimming sprite appears at once, without waiting for the effect.
            HideBackground.alpha = 1;
        }

        public void ExitButtonClick()
        {
            Debug.Log("CLOSE");
            // The callback hides the dimming sprite and error label and re-activates the share
            // button, so the next open starts without the error state.
            Model.Helper.DialogHelper.PopupEffect(BackgroundSevenDay.gameObject, Vector3.zero, true, () => {
                HideBackground.alpha = 0;
                ErrorMsgLabel.gameObject.SetActive(false);
                ShareButton.gameObject.SetActive(true);
            }, 0.3f);
            
        }

        /// <summary>
        /// Marks every day as Disable with an empty day name and zero money, starting a separate
        /// SetDayStatus coroutine for each item with no completion object.
        /// </summary>
        private void Reset()
        {
            for (int i = 0; i < ListItems.Count; i++)
            {
                StartCoroutine(SetDayStatus(i, string.Empty,0, DayState.Disable));
            }
        }

        #endregion
    }
}
