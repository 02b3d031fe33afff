/*
 * Shows a friends panel that slides down from above and has two tabs, all friends and online
 * friends, with a controller driving most steps through registered updaters. Open slides the
 * content from one background height up down to zero and asks the controller to start loading
 * data. The controller answers through LoadFriends, the tab show/hide updaters, UpdateNoData or
 * GetFriendFail. Each of these wraps its work in a coroutine run by RunViewScript, which waits a
 * frame and then signals its end. LoadFriends builds a grid of avatar items five per row, and
 * Update fades out items scrolled outside the visible rows. Close slides the panel back up, then
 * destroys every item and clears the current tab.
 */
using UnityEngine;
using System.Collections;
using Model.Helper;
using DG.Tweening;
using System.Collections.Generic;
using Model.Object;

namespace View
{
    public class PanelFriendScript : ViewScript
    {
        /// <summary>
        /// Tween durations in seconds for the panel slide, the tab fades and scaling.
        /// </summary>
        const float MOVE_DURATION = 0.25f;
        const float ALPHA_DURATION = 0.25f;
        const float SCALE_DURATION = 0.25f;
        /// <summary>
        /// The grid has ITEM_PER_LINE columns, and ROW_PER_SCREEN rows fit between the TopLeft and
        /// BottomRight anchors.
        /// </summary>
        const int ITEM_PER_LINE = 5;
        const int ROW_PER_SCREEN = 2;


        [Header ("Buttons")]
        public GameObject BtnClose;
        public UISprite BtnAllTab;
        public UISprite BtnOnlineTab;
        [Header("Labels")]
        public UILabel LblAllTab;
        public UILabel LblOnlineTab;
        public UILabel LblNoFriend;
        [Header ("Other")]
        public GameObject MoveContent;
        public UITexture BackGround;
        public GameObject BlockInput;
        public GameObject Loading;
        public GameObject TopLeft;
        public GameObject BottomRight;
        public UIWidget ContainerFriend;
        public UIScrollView ScrollViewAll;
        public UIScrollView ScrollViewOnline;

        public UIViewport ViewPort;
        public GameObject AvatarItemPrf;

        /// <summary>
        /// Hold only the most recently started coroutine, so each updater overwrites them.
        /// </summary>
        private IEnumerator ienu;
        private IEnumeratorS ienus;

        /// <summary>
        /// Background height, used as the off-screen Y offset the content slides from and back to.
        /// </summary>
        private int bgH;
        private UIWidget thisWidget;

        /// <summary>
        /// -1 means no tab is shown, 0 the all tab and 1 the online tab. Update only culls items
        /// when this is 0 or 1.
        /// </summary>
        private int curTab = -1;

        private float ScrollAllStartX;
        /// <summary>
        /// Starting Y of each scroll view, captured in Start. Update measures the scroll distance
        /// against it.
        /// </summary>
        private float ScrollAllStartY;

        private float ScrollOnlineStartX;
        private float ScrollOnlineStartY;

        /// <summary>
        /// Size of one grid cell, derived from the anchor positions in Start.
        /// </summary>
        private float widthPerItem;
        private float heigthPerItem;

        private float deltaY;

        private List<AvatarItemScript> itemsAll;
        private List<AvatarItemScript> itemsOnline;
        void Awake()
        {
            // Widget of the sliding content, whose alpha hides or shows the whole panel.
            thisWidget = MoveContent.GetComponent<UIWidget>();

            RegisterUpdater(SetUserActionControlActive);
            RegisterUpdater(SetUserActionControlInactive);
            RegisterUpdater(GetFriendFail);
            RegisterUpdater(ShowUI);
            RegisterUpdater(ShowFirstTab);
            RegisterUpdater(ShowSecondTab);
            RegisterUpdater(HideFirstTab);
            RegisterUpdater(HideSecondTab);
            RegisterUpdater(LoadFriends);
            RegisterUpdater(UpdateNoData);

        }

        // Use this for initialization
        void Start()
        {
            // Open and Close send their events to this controller.
            Controller = new PanelFriendController();
            Controller.StartController(this);

            itemsAll = new List<AvatarItemScript>();
            itemsOnline = new List<AvatarItemScript>();

            bgH = BackGround.height;

            UIEventListener.Get(BtnClose).onClick += Close;
            // Example: TopLeft at (-400, 200) and BottomRight at (400, -200) give cells of 800/5 =
            // 160 wide and 400/2 = 200 high.
            widthPerItem = (BottomRight.transform.localPosition.x - TopLeft.transform.localPosition.x) / ITEM_PER_LINE;
            heigthPerItem = (TopLeft.transform.localPosition.y - BottomRight.transform.localPosition.y) / ROW_PER_SCREEN;
            ScrollAllStartY = ScrollViewAll.transform.localPosition.y;
            ScrollOnlineStartY = ScrollViewOnline.transform.localPosition.y;
            // Tab highlights and the panel start fully transparent. ShowFirstTab and ShowSecondTab
            // fade the highlights in.
            BtnAllTab.alpha = 0;
            BtnOnlineTab.alpha = 0;
            thisWidget.alpha = 0;

        }
        // Update is called once per frame
        void Update()
        {
            base.Update();

            // Culling applies only with more than 10 items (5 x ROW_PER_SCREEN). Example: 40 items
            // with a scroll of 450 and cells 200 high give y = 2 rows scrolled past. Items 0-9 are
            // hidden, 30 remain, which is more than 15, so items 10-24 are shown and 25-39 are
            // hidden.
            if (curTab == 0)
            {
                if (itemsAll.Count > 5 * ROW_PER_SCREEN)
                {
                    deltaY = ScrollViewAll.transform.localPosition.y - ScrollAllStartY;
                    // Overscrolling above the start position counts as no scroll.
                    if (deltaY < 0)
                    {
                        deltaY = 0;
                    }
                    int y = (int)(deltaY / heigthPerItem);
                    for (int i = 0; i < y * ITEM_PER_LINE; i++)
                    {
                        itemsAll[i].SetAlpha(0);
                    }
                    int c = itemsAll.Count - y * ITEM_PER_LINE;
                    if (c > (ROW_PER_SCREEN + 1) * ITEM_PER_LINE)
                    {
                        for (int i = y * ITEM_PER_LINE; i < (y + ROW_PER_SCREEN + 1) * ITEM_PER_LINE; i++)
                        {
                            // Offline friends (State 0) stay half transparent, matching how
                            // LoadFriends first drew them.
                            if (itemsAll[i].State == 0)
                            {
                                itemsAll[i].SetAlpha(0.5f);
                            }
                            else
                            {
                                itemsAll[i].SetAlpha(1);
                            }
                        }
                        int a = (y + ROW_PER_SCREEN + 1) * ITEM_PER_LINE;
                        for (int i = a; i < itemsAll.Count; i++)
                        {
                            itemsAll[i].SetAlpha(0);
                        }
                    }
                    else
                    {
                        for (int i = y * ITEM_PER_LINE; i < itemsAll.Count; i++)
                        {
                            if (itemsAll[i].State == 0)
                            {
                                itemsAll[i].SetAlpha(0.5f);
                            }
                            else
                            {
                                itemsAll[i].SetAlpha(1);
                            }
                        }
                    }
                }
            }
            else if (curTab == 1)
            {
                // Same culling for the online tab. It always uses full alpha because this list
                // only holds friends with State 1 or 2.
                if (itemsOnline.Count > 5 * ROW_PER_SCREEN)
                {
                    deltaY = ScrollViewOnline.transform.localPosition.y - ScrollOnlineStartY;
                    if (deltaY < 0)
                    {
                        deltaY = 0;
                    }
                    int y = (int)(deltaY / heigthPerItem);
                    for (int i = 0; i < y * ITEM_PER_LINE; i++)
                    {
                        itemsOnline[i].SetAlpha(0);
                    }
                    int c = itemsOnline.Count - y * ITEM_PER_LINE;
                    if (c > (ROW_PER_SCREEN + 1) * ITEM_PER_LINE)
                    {
                        for (int i = y * ITEM_PER_LINE; i < (y + ROW_PER_SCREEN + 1) * ITEM_PER_LINE; i++)
                        {
                            itemsOnline[i].SetAlpha(1);
                        }
                        int a = (y + ROW_PER_SCREEN + 1) * ITEM_PER_LINE;
                        for (int i = a; i < itemsOnline.Count; i++)
                        {
                            itemsOnline[i].SetAlpha(0);
                        }
                    }
                    else
                    {
                        for (int i = y * ITEM_PER_LINE; i < itemsOnline.Count; i++)
                        {
                            itemsOnline[i].SetAlpha(1);
                        }
                    }
                }
            }
        }

        public void Open()
        {
            // Places the content one background height up, then tweens it down to 0 over
            // MOVE_DURATION.
            MoveContent.transform.localPosition = new Vector3(0, bgH, 0);
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            BlockInput.SetActive(true);
            gameObject.SetActive(true);
            thisWidget.alpha = 1;
            // The spinner stays visible until LoadFriends or UpdateNoData hides it.
            Loading.SetActive(true);

            Controller.OnHandleEvent("Open", null);
            DOTween.To(() => { return MoveContent.transform.localPosition; }, x => { MoveContent.transform.localPosition = x; },
                new Vector3(0, 0, 0), MOVE_DURATION);
            // The viewport is bounded by the same anchors that set the grid cell size.
            ViewPort.topLeft = TopLeft.transform;
            ViewPort.bottomRight = BottomRight.transform;
            Controller.OnHandleEvent ("StartLoadingData", null);
        }

        public void Close(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            // Hides the friend grid immediately on a close click, before the slide-out begins.
            ContainerFriend.alpha = 0f;

            Close();
        }

        public void Close()
        {
            // The controller is told to close and reset before the slide-out starts.
            Controller.OnHandleEvent ("Close", null);
            Controller.OnHandleEvent ("ResetData", null);

            DOTween.To(() => { return MoveContent.transform.localPosition; }, x => { MoveContent.transform.localPosition = x; },
                new Vector3(0, bgH, 0), MOVE_DURATION).OnComplete(() =>
                    {
                        // Items are destroyed only after the slide finishes, so the grid moves out
                        // intact. Resetting curTab to -1 stops Update from touching the destroyed
                        // items.
                        BlockInput.SetActive(false);
                        thisWidget.alpha = 0;

                        for (int i = 0; i < itemsAll.Count; i++)
                        {
                            GameObject temp = itemsAll[i].gameObject;
                            itemsAll[i] = null;
                            Destroy(temp);
                        }
                        itemsAll.Clear();

                        for (int i = 0; i < itemsOnline.Count; i++)
                        {
                            GameObject temp = itemsOnline[i].gameObject;
                            itemsOnline[i] = null;
                            Destroy(temp);
                        }
                        itemsOnline.Clear();

                        curTab = -1;

                    });
        }

        void ChangeToAllTab(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            Dictionary<string, object> param = new Dictionary<string, object>();
            // The controller receives only the tab index (0 all, 1 online) and decides which show
            // and hide updaters to call back.
            param.Add("index", 0);
            Controller.OnHandleEvent("ChangeToTab", param);
        }

        void ChangeToOnlineTab(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("index", 1);
            Controller.OnHandleEvent("ChangeToTab", param);
        }

        void ShowLoadingProcessUpdater(Dictionary<string, object> param)
        {
            
        }

        IEnumerator ShowLoadingProcessIE(OnIEnumeratorEnd end)
        {
                    yield return null;

                    end.OnEnd(this);
            
        }

        void ShowLoadingProcess()
        {

        }


        #region SET_ACTIVE_INACTIVE

        /// <summary>
        /// Every updater that takes a dictionary follows this pattern. It pairs the coroutine with
        /// an OnIEnumeratorEnd and hands both to RunViewScript, and the coroutine does its work,
        /// yields one frame and calls end.OnEnd(this).
        /// </summary>
        void SetUserActionControlInactive(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = SetUserActionControlInactiveIE(end);
            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus);
        }

        IEnumerator SetUserActionControlInactiveIE(OnIEnumeratorEnd end)
        {
            SetUserActionControlInactive();

            yield return null;

            end.OnEnd(this);
        }

        /// <summary>
        /// Each -= removes one subscription of the tab handlers added by
        /// SetUserActionControlActive, so tab clicks stop reaching the controller.
        /// </summary>
        void SetUserActionControlInactive()
        {
            UIEventListener.Get(BtnAllTab.gameObject).onClick -= ChangeToAllTab;
            UIEventListener.Get(BtnOnlineTab.gameObject).onClick -= ChangeToOnlineTab;
        }

        void SetUserActionControlActive(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = SetUserActionControlActiveIE(end);
            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus);
        }

        IEnumerator SetUserActionControlActiveIE(OnIEnumeratorEnd end)
        {
            SetUserActionControlActive();

            yield return null;

            end.OnEnd(this);
        }

        void SetUserActionControlActive()
        {
            // Re-enables tab switching. ShowUI and UpdateNoData call this directly as well as
            // through the updater.
            UIEventListener.Get(BtnAllTab.gameObject).onClick += ChangeToAllTab;
            UIEventListener.Get(BtnOnlineTab.gameObject).onClick += ChangeToOnlineTab;
        }
        #endregion





        void GetFriendFail(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            // The failure payload must carry a "msg" string.
            ienu = GetFriendFailIE((string)param["msg"], end);
            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus);
        }

        IEnumerator GetFriendFailIE (string msg, OnIEnumeratorEnd end)
        {
            ContainerFriend.alpha = 0f;
            // The alert's button callback closes the whole panel.
            PopupViewScript.GetInstance().ShowAlertPopup(msg, GetTopCatesFailOnClick);

            yield return null;

            end.OnEnd(this);
        }

        /// <summary>
        /// Runs when the load-failure alert is dismissed.
        /// </summary>
        void GetTopCatesFailOnClick()
        {
            Close();
        }

        void ShowUI(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = ShowUIIE(end);
            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus);
        }

        IEnumerator ShowUIIE (OnIEnumeratorEnd end)
        {
            // Showing the UI means re-enabling the tab buttons.
            SetUserActionControlActive();

            yield return null;

            end.OnEnd(this);
        }

        void ShowFirstTab(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = ShowFirstTabIE(end);
            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus);
        }
        IEnumerator ShowFirstTabIE(OnIEnumeratorEnd end)
        {
            DOTween.To(() => { return BtnAllTab.alpha; },
                x => { BtnAllTab.alpha = x; },
                1, ALPHA_DURATION);

            ScrollViewAll.gameObject.SetActive(true);

            // Drags on the friend container now scroll this tab's scroll view.
            ContainerFriend.GetComponent<UIDragScrollView>().scrollView = ScrollViewAll;

            curTab = 0;

            yield return null;
            end.OnEnd(this);
        }

        void HideFirstTab(Dictionary <string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = HideFirstTabIE(end);
            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus);
        }
        IEnumerator HideFirstTabIE(OnIEnumeratorEnd end)
        {
            LblNoFriend.gameObject.SetActive(false);

            DOTween.To(() => { return BtnAllTab.alpha; },
                x => { BtnAllTab.alpha = x; },
                1f / 255, ALPHA_DURATION);
            // The position is reset before deactivating, so the tab starts scrolled to the top the
            // next time it is shown.
            ScrollViewAll.ResetPosition();


            ScrollViewAll.gameObject.SetActive(false);

            yield return null;

            end.OnEnd(this);
        }

        void ShowSecondTab (Dictionary <string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = ShowSecondTabIE(end);
            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus);
        }
        IEnumerator ShowSecondTabIE(OnIEnumeratorEnd end)
        {
            DOTween.To(() => { return BtnOnlineTab.alpha; },
                x => { BtnOnlineTab.alpha = x; },
                1, ALPHA_DURATION);

            ScrollViewOnline.gameObject.SetActive(true);

            ContainerFriend.GetComponent<UIDragScrollView>().scrollView = ScrollViewOnline;
            curTab = 1;

            yield return null;

            end.OnEnd(this);
        }

        void HideSecondTab (Dictionary <string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = HideSecondTabIE(end);
            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus);
        }
        IEnumerator HideSecondTabIE(OnIEnumeratorEnd end)
        {
            LblNoFriend.gameObject.SetActive(false);
            DOTween.To(() => { return BtnOnlineTab.alpha; },
                x => { BtnOnlineTab.alpha = x; },
                1f / 255, ALPHA_DURATION);
            ScrollViewOnline.ResetPosition();

            ScrollViewOnline.gameObject.SetActive(false);

            yield return null;

            end.OnEnd(this);
        }

        void LoadFriends(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            // The payload must carry a "friends" array and an "isAll" flag.
            GameProtocol.FRI.FRI0_Response.Friend[] friends = (GameProtocol.FRI.FRI0_Response.Friend[])param["friends"];
            bool isAll = (bool)param["isAll"];
            ienu = LoadFriendsIE(friends, isAll, end);
            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus);
        }

        IEnumerator LoadFriendsIE (GameProtocol.FRI.FRI0_Response.Friend[] friends, bool isAll, OnIEnumeratorEnd end)
        {
            // Items are built first, and the reset runs one frame later, once the new children are
            // in the scroll view.
            LoadFriends(friends, isAll);
            yield return null;
			if (isAll) {
				ScrollViewAll.ResetPosition();
			} else {
				ScrollViewOnline.ResetPosition();
			}
            end.OnEnd(this);
        }

        void LoadFriends(GameProtocol.FRI.FRI0_Response.Friend[] friends, bool isAll)
        {
            Loading.SetActive(false);
            ContainerFriend.alpha = 1;
            
            // A list is built only while it is empty. A second call for the same tab before Close
            // only hides the spinner.
            if (isAll)
            {
                if (itemsAll.Count == 0)
                {
                    for (int i = 0; i < friends.Length; i++)
                    {
                        AvatarItemScript at = NGUITools.AddChild(ScrollViewAll.gameObject, AvatarItemPrf).GetComponent<AvatarItemScript>();
                        // Example: with a container 800 wide and cells of 160 x 200, i = 7 lands
                        // in column 2, row 1. That gives x = -400 + 320 + 80 = 0 and y = -200 -
                        // 100 = -300.
                        at.transform.localPosition = new Vector3(-ContainerFriend.width / 2 + (i % 5) * widthPerItem + widthPerItem / 2, -((int)(i / 5)) * heigthPerItem - heigthPerItem / 2, 0);
                        at.SetItemBound((int)widthPerItem, (int)heigthPerItem);
                        at.UName = friends[i].Uname;
                        string dispName = friends[i].DisplayName;
                        // Names longer than 15 characters keep their first 14 plus "..". A
                        // 20-character name becomes 16 characters.
                        if (dispName.Length > 15)
                        {
                            dispName = dispName.Substring(0, 14) + "..";
                        }
                        at.DisplayName = dispName;
                        // The avatar image is requested by the friend's Uname appended to the
                        // shared link prefix.
                        ImageLoadHelperTLMN.Instance.LoadFromCacheOrDownload(UpdateAvatarHelper.linkPrefix + friends[i].Uname, at.Avatar);
                        at.State = friends[i].State;
                        // State 0 draws the item half transparent and State 2 lights the round
                        // circle. Other states use the defaults.
                        if (friends[i].State == 0)
                        {
                            at.SetAlpha(0.5f);
                        }
                        else if (friends[i].State == 2)
                        {
                            at.RoundCircle.alpha = 1;
                        }

                        // Clicking an avatar opens that friend's profile.
                        UIEventListener.Get(at.gameObject).onClick += AvatarItemClick;

                        itemsAll.Add(at);
                    }
                }
            }
            else
            {
                if (itemsOnline.Count == 0)
                {
                    // y counts only placed items, separately from i, so the online grid has no
                    // gaps where offline friends were skipped.
                    int y = 0;
                    for (int i = 0; i < friends.Length; i++)
                    {
                        if (friends[i].State == 1 || friends[i].State == 2)
                        {
                            AvatarItemScript at = NGUITools.AddChild(ScrollViewOnline.gameObject, AvatarItemPrf).GetComponent<AvatarItemScript>();
                            at.transform.localPosition = new Vector3(-ContainerFriend.width / 2 + (y % 5) * widthPerItem + widthPerItem / 2, -((int)(y / 5)) * heigthPerItem - heigthPerItem / 2, 0);
                            at.SetItemBound((int)widthPerItem, (int)heigthPerItem);
                            at.UName = friends[i].Uname;
                            string dispName = friends[i].DisplayName;
                            if (dispName.Length > 15)
                            {
                                dispName = dispName.Substring(0, 14) + "..";
                            }
                            at.DisplayName = dispName;
                            ImageLoadHelperTLMN.Instance.LoadFromCacheOrDownload(UpdateAvatarHelper.linkPrefix + friends[i].Uname, at.Avatar);
                            if (friends[i].State == 2)
                            {
                                at.RoundCircle.alpha = 1;
                            }
                            UIEventListener.Get(at.gameObject).onClick += AvatarItemClick;

                            itemsOnline.Add(at);
                            y++;
                        }

                    }
                }
            }

        }

        void AvatarItemClick(GameObject sender)
        {
            AvatarItemScript at = sender.GetComponent<AvatarItemScript>();

            // The profile opens first, then the panel closes.
            ProfileViewScript.Instance.OpenProfile(at.UName, at.DisplayName);

            Close();
            Debug.Log("Click: " + at.LblName.text);

        }
        void UpdateNoData (Dictionary <string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = UpdateNoDataIE(end);
            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus);
        }
        /// <summary>
        /// With no friends to show, the spinner is hidden, tab switching is enabled, and the
        /// localized "lobby_friend_nodata" text is shown.
        /// </summary>
        IEnumerator UpdateNoDataIE (OnIEnumeratorEnd end)
        {
            Loading.SetActive(false);
            SetUserActionControlActive();
            LblNoFriend.gameObject.SetActive(true);
            LblNoFriend.text = LangHelper.GetText("lobby_friend_nodata");

            yield return null;

            end.OnEnd(this);
        }
    }
}
