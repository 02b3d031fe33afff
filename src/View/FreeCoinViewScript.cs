/*
 * Shows the free-coin panel: a vertical list of reward items built from controller data, each with
 * a claim button that sends its index back to the controller. OpenFreeCoin slides the background
 * in and asks for the list once the slide finishes, and ExitButtonClick slides it out and destroys
 * the items. Registered updaters let the controller create or reuse items, update money, show a
 * message, play a gold-rain animation and toggle a loading sprite. It subscribes to Chartboost
 * rewarded-video events in Awake and removes them in OnDestroy; a completed video asks the
 * controller for the reward.
 */
using UnityEngine;
using System.Collections;
using Controller;
using System.Collections.Generic;
using Model.Object;
using Model.Helper;
using ChartboostSDK;

namespace View
{
    public class FreeCoinViewScript : ViewScript
    {
        public static FreeCoinViewScript Instance;
        public GameObject LoadingSprite;
        public UIButton FreeCoinButton;
        public UIButton ExitButton;
        public GameObject Background;
        /// <summary>
        /// Set by FreeCoinInitializer after instantiation; its collider and widget alpha control
        /// input and visibility for the whole panel.
        /// </summary>
        public GameObject FreeCoinContainer;
        [Header("Prefab")]
        public Object ItemPrefab;
        public UIScrollView ScrollView;
        /// <summary>
        /// Holds each item's button object, not the item root; a button's position here is the
        /// index sent to the controller.
        /// </summary>
        private List<GameObject> ListItem = new List<GameObject>();
        private int count;
        public string reward;

        void Awake()
        {
            
            // Chartboost is configured before subscribing: no confirmation pause on click, and ads
            // are cached automatically.
            Chartboost.setShouldPauseClickForConfirmation(false);
            Chartboost.setAutoCacheAds(true);
            // These handlers are removed in OnDestroy so the static SDK events stop calling into
            // this view once it is destroyed.
            Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
            Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
            Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
            Chartboost.didClickRewardedVideo += didClickRewardedVideo;
            Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
            Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
            Instance = this;
            Controller = new FreeCoinController();
            Controller.StartController(this);
            EventDelegate.Add(ExitButton.onClick, ExitButtonClick);

            RegisterUpdater(ShowItem);
            RegisterUpdater(UpdateMoney);
            RegisterUpdater(ShowMessage);
            RegisterUpdater(ClearItem);
            RegisterUpdater(ShowAnimation);
            RegisterUpdater(ShowOrHideLoading);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
            Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
            Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
            Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
            Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
            Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        }

        void Start()
        {
            
        }

        void Update()
        {
            base.Update();
        }

        private void ExitButtonClick()
        {
            // The list is emptied at once, so clicks during the slide-out match no item; the
            // GameObjects are destroyed only after the effect completes.
            ListItem.Clear();
            // Slides the background to y = -660, the reverse of OpenFreeCoin's move to zero.
            DialogHelper.FeatureEffect(Background, new Vector3(0, -660, 0), () =>
            {
                FreeCoinContainer.GetComponent<BoxCollider>().enabled = false;
                ClearAllItem();
                FreeCoinContainer.GetComponent<UIWidget>().alpha = 0;
            });
        }

        private void ItemClick(GameObject sender)
        {
            // Sends the clicked button's position in ListItem as the index for TryGetFreeCoin; a
            // sender not in the list sends nothing.
            for (int i = 0; i < ListItem.Count; i++)
            {
                if (ListItem[i] == sender)
                {
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("index", i);
                    Controller.OnHandleEvent("TryGetFreeCoin", param);
                    return;
                }
            }
        }

        public void OpenFreeCoin()
        {
            // The list is requested only after the slide-in finishes, while the container becomes
            // visible and clickable right away.
            DialogHelper.FeatureEffect(Background, Vector3.zero, () =>
            {
                Controller.OnHandleEvent("EVN5GetFreeCoin", null);
            });
            FreeCoinContainer.GetComponent<BoxCollider>().enabled = true;
            FreeCoinContainer.GetComponent<UIWidget>().alpha = 1;
        }

        #region SHOW_ITEM

        private void ShowItem(Dictionary<string, object> param)
        {
           
            int index=(int)param["index"];
            string url, title, content, button_content;
            bool is_active_button = (bool)param["is_active"];
            // The coin value must be boxed as a long; a boxed int would fail this cast.
            long coin = (long)param["coin"];
            url=(string)param["url"];
            title=(string)param["tittle"];
            content=(string)param["content"];
            button_content=(string)param["button_content"];
            bool is_dragable = (bool)param["is_dragable"];
            OnIEnumeratorEnd onend = new OnIEnumeratorEnd();
            IEnumeratorS worker = new IEnumeratorS(ShowItems(index,url, title, content, button_content, coin, is_active_button, is_dragable, onend), onend);
            RunViewScript(worker, false);
        }

        private IEnumerator ShowItems(int index,string url, string title, string content, string button_content, long coin, bool is_active_button, bool is_dragable, OnIEnumeratorEnd onend)
        {
            // Negative indexes and a missing prefab are ignored.
            if (index < 0 || ItemPrefab == null)
            {
                yield break;
            }
         


            GameObject go = null;
            // An index already in ListItem reuses that item through the parent of its stored
            // button; any other index creates a new item.
            if (index < ListItem.Count)
            {
                go = ListItem[index].transform.parent.gameObject;
            }
            else
            {
                go = GameObject.Instantiate(ItemPrefab) as GameObject;
            }
         
            go.transform.parent = ScrollView.transform;
            go.transform.localScale = Vector3.one;
            // Anchors items in rows 134 units apart: the bottom offset is 402 - 134 * index and
            // the top offset is -134 * index, so index 2 gets 134 and -268.
            go.GetComponent<UIWidget>().SetAnchor(ScrollView.gameObject, 0, 402 - 134 * index, 0, 0 - 134 * index);
            go.GetComponent<UIWidget>().alpha = 0;
            go.GetComponent<UIDragScrollView>().enabled = is_dragable;
            // Fades each item in over 0.4 seconds, staggered by 0.05 seconds per index; index 4
            // starts after 0.2 seconds.
            TweenAlpha tween = TweenAlpha.Begin(go, 0.4f, 1);
            tween.delay = 0.05f * index;
            UIButton button = go.GetComponentInChildren<UIButton>();
            if (button != null)
            {
                UILabel label = button.transform.GetChild(0).GetComponent<UILabel>();
                if (label != null)
                {
                    label.text = button_content;
                }
                // An inactive button stays visible at half alpha but its UIButton is off.
                if (is_active_button)
                {
                    button.enabled = true;
                    button.GetComponent<UISprite>().alpha = 1;
                }
                else
                {
                    button.enabled = false;
                    button.GetComponent<UISprite>().alpha = 0.5f;
                }
                // Only new items are added and wired, so a reused item does not get a second click
                // handler.
                if (index >= ListItem.Count)
                {
                    ListItem.Add(button.gameObject);
                    UIEventListener.Get(button.gameObject).onClick += ItemClick;
                }
            }
            // Relies on the item's child order: texture at 0, title at 1, content at 2, and the
            // coin label under child 4.
            UILabel title_label = go.transform.GetChild(1).GetComponent<UILabel>();
            UITexture tex =go.transform.GetChild(0).GetComponent<UITexture>();
			UILabel content_label = go.transform.GetChild(2).GetComponent<UILabel>();
			UILabel coin_label = go.transform.GetChild(4).GetChild(0).GetComponent<UILabel>();
            if (title_label != null)
            {
                title_label.text = title;
            }
            if (tex != null)
            {
				StartCoroutine(UpdateAvatarHelper.UpdateAvatar(tex, url));
            }
			
            if (content_label != null)
            {
                content_label.text = content;
            }
            if (coin_label != null)
            {
                // Shows the formatted amount after a plus sign.
                coin_label.text = "+ " + MoneyHelper.FormatRelativelyWithoutUnit(coin);
            }

            yield return null;
        }

        private void ClearItem(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onend = new OnIEnumeratorEnd();
            IEnumeratorS worker = new IEnumeratorS(ClearItemThread(onend), onend);
            RunViewScript(worker, false);
        }

        private IEnumerator ClearItemThread(OnIEnumeratorEnd onend)
        {
            ClearAllItem();
            yield return null;
            onend.OnEnd(this);
        }

        private void ClearAllItem()
        {
            // Destroys every child of the scroll view, including any not tracked in ListItem, then
            // empties ListItem.
            List<GameObject> toDel = new List<GameObject>();
            for (int i = 0; i < ScrollView.transform.childCount; i++)
            {
                toDel.Add(ScrollView.transform.GetChild(i).gameObject);
            }

            for (int i = 0; i < toDel.Count; i++)
            {
                Object.Destroy(toDel[i]);
            }
            ListItem.Clear();
        }

        #endregion SHOW_ITEM

        #region UPDATE

        private void UpdateMoney(Dictionary<string, object> param)
        {
            long gold = (long)param["gold"];
            long silver = (long)param["silver"];
            OnIEnumeratorEnd onend = new OnIEnumeratorEnd();
            IEnumeratorS worker = new IEnumeratorS(UpdateMoneyThread(gold, silver, onend), onend);
            RunViewScript(worker, false);
        }

        private IEnumerator UpdateMoneyThread(long gold, long silver, OnIEnumeratorEnd onend)
        {
            // Updates the footer display and the cached user balances together.
            FooterViewScript.Instance.UpdateMoneyUser(gold, silver);
            ClientHelper.UserInfo.CASH_GOLD = gold;
            ClientHelper.UserInfo.CASH_SILVER = silver;
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowAnimation(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onend = new OnIEnumeratorEnd();
            IEnumeratorS worker = new IEnumeratorS(ShowAnimationThread(1, onend), onend);
            RunViewScript(worker, false);
        }

        private IEnumerator ShowAnimationThread(int type, OnIEnumeratorEnd onend)
        {
            // Plays the gold-rain animation at the world origin.
            AnimationViewScript.Instance.ShowAnimation(AnimationViewScript.AnimationType.GOLD_RAIN, Vector3.zero);
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowMessage(Dictionary<string, object> param)
        {
            string msg = (string)param["msg"];
            OnIEnumeratorEnd onend = new OnIEnumeratorEnd();
            IEnumeratorS worker = new IEnumeratorS(ShowMessage(msg, onend), onend);
            RunViewScript(worker, false);
        }

        private IEnumerator ShowMessage(string msg, OnIEnumeratorEnd onend)
        {
            Debug.LogError("IE SHOW");
            PopupViewScript.GetInstance().ShowAlertPopup(msg);
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowOrHideLoading(Dictionary<string, object> param)
        {
            bool is_show = (bool)param["is_show"];
            bool from_main = (bool)param["from_main"];
            OnIEnumeratorEnd onend = new OnIEnumeratorEnd();
            // Requests marked from_main set the sprite right away instead of queuing through
            // RunViewScript.
            if (from_main)
            {
                LoadingSprite.SetActive(is_show);
            }
            else
            {
                IEnumeratorS worker = new IEnumeratorS(ShowOrHideLoadingThread(is_show, onend), onend);
                RunViewScript(worker, false);
            }
        }

        private IEnumerator ShowOrHideLoadingThread(bool is_show, OnIEnumeratorEnd onend)
        {
            LoadingSprite.SetActive(is_show);
            yield return null;
            onend.OnEnd(this);
        }
        #endregion UPDATE

        private void didFailToLoadRewardedVideo(CBLocation arg1, CBImpressionError arg2)
        {
        }

        private void didDismissRewardedVideo(CBLocation obj)
        {
        }

        private void didCloseRewardedVideo(CBLocation obj)
        {
        }

        private void didClickRewardedVideo(CBLocation obj)
        {
        }

        private void didCacheRewardedVideo(CBLocation obj)
        {
        }
       
        /// <summary>
        /// Any completed rewarded video, whatever its location or reward amount, asks the
        /// controller to grant the reward.
        /// </summary>
        private void didCompleteRewardedVideo(CBLocation arg1, int arg2)
        {
            Controller.OnHandleEvent("GetRewardAfterVideo", new Dictionary<string, object>());
        }

        private void didDisplayRewardedVideo(CBLocation obj)
        {
          
        }

        void OnApplicationFocus(bool focusStatus)
        {
            if (focusStatus)
            {
                
            }
        }


    }
}
