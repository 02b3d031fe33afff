/*
 * Runs a friends popup that lists the player's friends in a scrolling grid with two tabs, All and
 * Online. Awake creates a FriendController and registers four callbacks, through which the view
 * receives friend arrays, profile data and list counts as string-keyed dictionaries. OpenFiend
 * asks for the list, and ReceiveFRI0 runs IEShowFriend, which builds grid items one at a time and
 * then hands the same array to StartLoadingImage, which loads avatars one after another. Both tabs
 * share ScrollView, the grid cursor fields and the isCreateItem busy flag, so ResetVariable and
 * DestroyItemFriend must run before each rebuild. Typing in the search box is debounced in Update
 * using the stopwatch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model.Helper;
using Model.Object;
using GameProtocol.FRI;
using static Model.Helper.SettingHelper;
using DG.Tweening;
using System.Threading;
using System;

namespace View
{
    public class FriendViewScript : ViewScript
    {
        #region"Class property"
        public GameObject Background;
        public GameObject bg_hide;
        public GameObject bgHide_Choice1;
        public UIInput InputFriend;
        public UIViewport ViewPort;
        public UIScrollView ScrollFriendAll;
        public UIScrollView ScrollFriendOnline;
        public UIScrollView ScrollView;
        public GameObject prf_ItemUserFriend;
        public GameObject obj_ChoiceOn_Of;
        public UISprite bgHide_Choice;
        public GameObject TopLeft;
        public GameObject BottomRight;
        public UILabel lbl_friend;
        public UILabel lbl_Nodata;
        public UISprite Loading;
        public UISprite bg_Spam;
        public UIDragScrollView DragScroll;

        /// <summary>
        /// Item objects in creation order, one list per tab, so an index here matches the index in
        /// the friend array last shown; Click_UserViewProfile and StartLoadingImage rely on that
        /// match.
        /// </summary>
        private List<GameObject> lstObjFriendAll = new List<GameObject>();
        private List<GameObject> lstObjFriendOnline = new List<GameObject>();

        /// <summary>
        /// Grid size used by DisableTexture: with 5 per line and 2 rows per screen, the visible
        /// window is (2 + 1) * 5 = 15 items.
        /// </summary>
        private const int ITEM_PER_LINE = 5;
        private const int ROW_PER_SCREEN = 2;
        /// <summary>
        /// Grid cursor for the next item: x = oldPosx + colum * space gives -300, -150, 0, 150,
        /// 300, and y starts at 295 and drops 195 for each new row.
        /// </summary>
        private int colum;
        /// <summary>
        /// True while DestroyItemFriend is clearing a scroll view; IEShowFriend waits until it is
        /// false before adding items.
        /// </summary>
        private bool resetting;

        private int oldPosx = -300;
        private int olposy = 295;
        private int space = 150;

        /// <summary>
        /// Lets the tab chooser open only when no friend request is pending; cleared when a request
        /// is sent and set again when a build ends.
        /// </summary>
        private bool isClickChose;
        /// <summary>
        /// Friend count for the All tab, set by UpdateLengthAll; Click_ViewAllFiend refetches when
        /// the scroll holds fewer children than this.
        /// </summary>
        private int lengthAll; //Length of friend list (response)
        private int bgH; //size of bg
        private UIWidget thisWidget;

        /// <summary>
        /// Only the Y starts are set, in Start; DisableTexture measures scroll distance from them.
        /// </summary>
        float ScrollAllStartX, ScrollAllStartY, ScrollOnlineStartX, ScrollOnlineStartY;
        float widthPerItem, heigthPerItem, deltaY;

        IEnumerator ienu;
        /// <summary>
        /// Holds the last show coroutine built by ReceiveFRI0, which wraps it so its end callback
        /// runs when it finishes.
        /// </summary>
        Model.Object.IEnumeratorS ienus1;

        /// <summary>
        /// Avatar texture of the last clicked item, passed on to the profile view so it can show
        /// the same image.
        /// </summary>
        UITexture avatarProfile;

        #endregion

        #region"Class private"
        /// <summary>
        /// Selects the active tab: it decides which scroll, which item list and which message are
        /// used during builds, searches and clicks.
        /// </summary>
        private bool isAllFriend = true;
        /// <summary>
        /// The array whose avatars are being loaded; a chain started by StartLoadingImage stops as
        /// soon as a newer array replaces it here.
        /// </summary>
        private FRI0_Response.Friend[] loadingFriends;
        /// <summary>
        /// True while the tab chooser is closed; it keeps the chooser from being opened or closed
        /// twice.
        /// </summary>
        private bool isSpam = true;
        /// <summary>
        /// Cleared by CloseFriend, so a build that is still running stops creating items.
        /// </summary>
        private bool isOpenFriend = true;
        /// <summary>
        /// True from OpenFiend until Close; avatar loading runs only while it is set.
        /// </summary>
        bool show = false;
        /// <summary>
        /// Set by CloseFriend; it ends the waittingAndClose loop.
        /// </summary>
        bool isClose = false;
        /// <summary>
        /// Busy flag: false from a request until IEShowFriend finishes, so new requests and
        /// searches wait until it is true again.
        /// </summary>
        private bool isCreateItem = true;
        private readonly object ThreadLock = new object();
        /// <summary>
        /// -1 while closed, 0 for the All tab, 1 for the Online tab.
        /// </summary>
        private int curTab = -1;
        /// <summary>
        /// -1 means no online count has been received since the last close, so Click_FiendOnline
        /// always requests the list.
        /// </summary>
        private int lengthOnline = -1;
        /// <summary>
        /// Time base for search debouncing; it runs only between OpenFiend and CloseFriend.
        /// </summary>
        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        #endregion

        #region "Class private method"

        // Use this for initialization

        private void Awake()
        {
            // The controller is started with this view before the updaters are registered; the
            // registered methods then receive its results as dictionaries.
            this.Controller = new Controller.FriendController();
            this.Controller.StartController(this);

            RegisterUpdater(ReceiveFRI0);
            RegisterUpdater(ViewProfileUser);
            RegisterUpdater(UpdateLengthAll);
            RegisterUpdater(UpdateLengthOnline);
        }

        private void Start()
        {

            InputFriend.defaultText = LangHelper.GetText("inbox_searchfriend");

            // Cell size is the viewport span between the two corner markers divided by 5 columns
            // and 2 rows; DisableTexture uses heigthPerItem to turn scroll distance into rows.
            widthPerItem = (BottomRight.transform.localPosition.x - TopLeft.transform.localPosition.x) / ITEM_PER_LINE;
            heigthPerItem = (TopLeft.transform.localPosition.y - BottomRight.transform.localPosition.y) / ROW_PER_SCREEN;

            // Baseline for scroll distance, set 100 units below the starting position, so small
            // movements do not count as a scrolled row.
            ScrollAllStartY = ScrollFriendAll.transform.localPosition.y - 100;
            ScrollOnlineStartY = ScrollFriendOnline.transform.localPosition.y - 100;

            UIEventListener.Get(bgHide_Choice.gameObject).onClick += Close_ChooseOnOf;

            // The chooser buttons are found by the child names "All" and "Online" and wired to the
            // two tab handlers.
            UIEventListener.Get(obj_ChoiceOn_Of.transform.FindChild("All").gameObject).onClick += Click_ViewAllFiend;
            UIEventListener.Get(obj_ChoiceOn_Of.transform.FindChild("Online").gameObject).onClick += Click_FiendOnline;
        }
        /// <summary>
        /// Debounce state: SearchFrienOnChangeInput sets hasPressed and stamps pressTime at each
        /// change.
        /// </summary>
        Boolean hasPressed = false;
        long pressTime;
        // Update is called once per frame
        new void Update()
        {
            // Update hides the base method with new, so the base per-frame work runs only through
            // this call.
            base.Update();

            long currentTime = stopwatch.ElapsedMilliseconds;
            // Search fires once, 400 ms after the last change, and only when no build is running;
            // if busy, hasPressed stays set and the check repeats on the next frame. Example:
            // changes at 1000 and 1250 ms give pressTime 1250, so the search runs on the first
            // frame at or after 1650 ms.
            if(hasPressed && currentTime - pressTime >= 400 && isCreateItem){
                SearchWhenOnchange();
                pressTime = currentTime;
                hasPressed = false;
            }

            // While the user drags, item visibility is recomputed from the new scroll position.
            if (ScrollView.isPress)
            {
                DisableTexture();
            }
        }

        private void FixedUpdate()
        {
        }

        /// <summary>
        /// Culls items by alpha: items above the scrolled rows and items below a 15-item window are
        /// hidden, and items inside it are shown. Nothing is culled when the tab has 10 items or
        /// fewer.
        /// </summary>
        private void DisableTexture()
        {
            if (curTab == 0)
            {
                if (lstObjFriendAll.Count > 10)
                {
                    // Distance the content has moved up past its baseline; negative values (pulled
                    // down) count as zero.
                    deltaY = ScrollFriendAll.transform.localPosition.y - ScrollAllStartY;

                    if (deltaY < 0)
                    {
                        deltaY = 0;
                    }

                    // Example: deltaY 400 and heigthPerItem 180 give countRow 2, so items 0 to 9
                    // are hidden.
                    int countRow = (int)((deltaY) / heigthPerItem);

                    for (int i = 0; i < countRow * ITEM_PER_LINE && i < lstObjFriendAll.Count; i++)
                    {
                        lstObjFriendAll[i].GetComponent<UIWidget>().alpha = 0;
                    }

                    int countItem = lstObjFriendAll.Count - (countRow * ITEM_PER_LINE);

                    // More than 15 items remain below the scrolled rows, so the window from
                    // countRow * 5 to (countRow + 3) * 5 is shown and the rest are hidden; with
                    // countRow 2 that is items 10 to 24 shown and 25 onward hidden.
                    if (countItem > 15)
                    {
                        for (int i = countRow * ITEM_PER_LINE; i < (countRow + ROW_PER_SCREEN + 1) * ITEM_PER_LINE; i++)
                        {
                            lstObjFriendAll[i].GetComponent<UIWidget>().alpha = 1;
                        }

                        for (int i = (countRow + ROW_PER_SCREEN + 1) * ITEM_PER_LINE; i < lstObjFriendAll.Count; i++)
                        {
                            lstObjFriendAll[i].GetComponent<UIWidget>().alpha = 0;
                        }
                    }
                    else
                    {
                        // 15 or fewer remain, so every item from the first visible row to the end
                        // is shown.
                        for (int i = countRow * ITEM_PER_LINE; i < lstObjFriendAll.Count; i++)
                        {
                            lstObjFriendAll[i].GetComponent<UIWidget>().alpha = 1;
                        }
                    }
                }
            }
            else if (curTab == 1)
            {
                // Same culling for the Online tab, using its own list and baseline.
                if (lstObjFriendOnline.Count > 10)
                {
                    deltaY = ScrollFriendOnline.transform.localPosition.y - ScrollOnlineStartY;

                    if (deltaY < 0)
                    {
                        deltaY = 0;
                    }

                    int countRow = (int)((deltaY) / heigthPerItem);
                    for (int i = 0; i < countRow * ITEM_PER_LINE && i < lstObjFriendOnline.Count; i++)
                    {
                        lstObjFriendOnline[i].GetComponent<UIWidget>().alpha = 0;
                    }

                    int countItem = lstObjFriendOnline.Count - (countRow * ITEM_PER_LINE);

                    if (countItem > 15)
                    {
                        for (int i = countRow * ITEM_PER_LINE; i < (countRow + ROW_PER_SCREEN + 1) * ITEM_PER_LINE; i++)
                        {
                            lstObjFriendOnline[i].GetComponent<UIWidget>().alpha = 1;
                        }

                        for (int i = (countRow + ROW_PER_SCREEN + 1) * ITEM_PER_LINE; i < lstObjFriendOnline.Count; i++)
                        {
                            lstObjFriendOnline[i].GetComponent<UIWidget>().alpha = 0;
                        }
                    }
                    else
                    {
                        for (int i = countRow * ITEM_PER_LINE; i < lstObjFriendOnline.Count; i++)
                        {
                            lstObjFriendOnline[i].GetComponent<UIWidget>().alpha = 1;
                        }
                    }
                }
            }
        }
        #endregion

        #region "Class public method"

        /// <summary>
        /// Opens on the All tab: it resets the flags, resumes the stopwatch, shows the panel, binds
        /// the viewport corners, then requests the list. The loading spinner stays on until
        /// IEShowFriend hides it. SendFRI0 is skipped if a build is still running.
        /// </summary>
        public void OpenFiend()
        {
            show = true;
            isClose = false;
            // Start resumes rather than resets, so elapsed time carries across openings; the
            // debounce only compares two readings of the same stopwatch.
            stopwatch.Start();
            this.transform.GetComponent<UIPanel>().alpha = 1;
            isOpenFriend = true;
            InputFriend.value = string.Empty;
            bg_hide.SetActive(true);
            DialogHelper.PopupEffect(Background, Vector3.one);
            ViewPort.topLeft = TopLeft.transform;
            ViewPort.bottomRight = BottomRight.transform;
            lbl_friend.text = LangHelper.GetText("lobby_allFriend");
            ScrollFriendAll.gameObject.SetActive(true);
            isAllFriend = true;
            ScrollView = ScrollFriendAll;
            DragScroll.scrollView = ScrollFriendAll;
            DragScroll.gameObject.SetActive(true);
            SendFRI0();
            Loading.gameObject.SetActive(true);
            curTab = 0;
        }

        /// <summary>
        /// When the image loader is busy, closing happens once after 0.2 s; otherwise
        /// waittingAndClose repeats the close until CloseFriend has run.
        /// </summary>
        public void Close()
        {
            this.show = false;
            if (ImageLoadHelperTLMN.Instance.isLoadImg)
            {
                Sound.PlaySound(Sound.SoundId.ButtonClick);
                StartCoroutine(waittingClose());
            }
            else
            {
                StartCoroutine(waittingAndClose());
            }
        }

        /// <summary>
        /// Waits 0.2 s, then closes unless the view was destroyed in the meantime.
        /// </summary>
        private IEnumerator waittingClose()
        {
            yield return new WaitForSeconds(0.2f);
            if (!isdestroyed)
            {
                CloseFriend();
            }
        }

        /// <summary>
        /// Each pass calls CloseFriend, which sets isClose, so the next pass ends the coroutine; if
        /// the loader is busy it first waits 0.2 s.
        /// </summary>
        private IEnumerator waittingAndClose()
        {
            while (!IsDestroyed)
            {
                if (!isClose)
                {
                    if (ImageLoadHelperTLMN.Instance.isLoadImg)
                    {
                        yield return new WaitForSeconds(0.2f);
                    }
                    CloseFriend();
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    yield break;
                }
            }
        }

        /// <summary>
        /// Tears the popup down: flags and lists are cleared and the scrolls hidden at once, while
        /// items are destroyed and the panel faded only in the callback after the background shrink
        /// animation ends. curTab and lengthOnline go back to -1, so the next opening starts fresh.
        /// </summary>
        public void CloseFriend()
        {
            isClose = true;
            isOpenFriend = false;
            DragScroll.gameObject.SetActive(false);
            // Resets the grid cursor so the next build starts at the first cell.
            ResetVariable();
            lstObjFriendAll.Clear();
            lstObjFriendOnline.Clear();

            EffectInitialize.Instance.CallShowBgHideSpam();
            ScrollFriendAll.gameObject.SetActive(false);
            ScrollFriendOnline.gameObject.SetActive(false);


            DialogHelper.PopupEffect(Background, Vector3.zero, true, () =>
            {
                bg_hide.SetActive(false);
                DestroyItemFriend(ScrollFriendAll);
                DestroyItemFriend(ScrollFriendOnline);
                this.transform.GetComponent<UIPanel>().alpha = 0;
            });

            // Tells the controller to drop its cached data, matching the cleared item lists.
            Controller.OnHandleEvent("ClearCache", null);

            curTab = -1;
            lengthOnline = -1;

            lbl_Nodata.gameObject.SetActive(false);
            stopwatch.Stop();
        }

        /// <summary>
        /// Sends the list request only when idle, and marks the view busy and the chooser blocked
        /// until IEShowFriend finishes.
        /// </summary>
        private void SendFRI0()
        {
            if (isCreateItem)
            {
                isCreateItem = false;
                isClickChose = false;
                Controller.OnHandleEvent("SendFRI0", null);
            }
        }

        /// <summary>
        /// Opens the tab chooser only if it is closed and no request is pending; bg_Spam is shown
        /// for 0.35 s by both this view and EffectInitialize.
        /// </summary>
        public void Click_ChooseOnOF()
        {
            Sound.PlaySound(Sound.SoundId.ButtonClick);
            if (isSpam && isClickChose)
            {
                obj_ChoiceOn_Of.transform.parent.GetComponent<UIPanel>().alpha = 1;
                CallShowBgHideSpam();
                EffectInitialize.Instance.CallShowBgHideSpam();
                isSpam = false;
                bgHide_Choice.gameObject.SetActive(true);
                bgHide_Choice1.gameObject.SetActive(true);
                DialogHelper.PopupEffect(obj_ChoiceOn_Of, Vector3.one);
            }
        }

        /// <summary>
        /// Click handler for the background behind the chooser; it closes the chooser, and its
        /// backgrounds and panel are hidden only after the shrink animation.
        /// </summary>
        public void Close_ChooseOnOf(GameObject sender)
        {
            if (!isSpam)
            {
                CallShowBgHideSpam();
                EffectInitialize.Instance.CallShowBgHideSpam();
                isSpam = true;
                DialogHelper.PopupEffect(obj_ChoiceOn_Of, Vector3.zero, true, () =>
                {
                    bgHide_Choice.gameObject.SetActive(false);
                    bgHide_Choice1.gameObject.SetActive(false);
                    obj_ChoiceOn_Of.transform.parent.GetComponent<UIPanel>().alpha = 0;
                });
            }
        }

        /// <summary>
        /// Expects the keys "friend" (the friend array) and "All"; the coroutine is wrapped with an
        /// end callback and run through RunViewScript.
        /// </summary>
        private void ReceiveFRI0(Dictionary<string, object> param)
        {
            FRI0_Response.Friend[] lstFriend = (FRI0_Response.Friend[])param["friend"];
            bool isAll = (bool)param["All"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = IEShowFriend(lstFriend, isAll, end);
            IEnumeratorS ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus);
        }

        /// <summary>
        /// Builds one tab's grid: it clears old items, waits for any reset, then creates one item
        /// every 0.02 s and starts avatar loading after the last one. Every path that runs sets
        /// isCreateItem back to true and ends by calling end.OnEnd.
        /// </summary>
        private IEnumerator IEShowFriend(FRI0_Response.Friend[] Friend, bool all, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                if (isOpenFriend)
                {
                    isCreateItem = false;
                    // Old items of the active tab are removed before new ones are placed.
                    if (ScrollView.transform.childCount > 0)
                    {
                        if (isAllFriend)
                        {
                            DestroyItemFriend(ScrollFriendAll);
                        }
                        else
                        {
                            DestroyItemFriend(ScrollFriendOnline);
                        }
                    }
                    // Waits while a reset is in progress; if the scroll is empty after a wait, the
                    // build stops.
                    lock (ThreadLock)
                    {
                        while (resetting)
                        {
                            yield return new WaitForSeconds(0.1f);
                            if (ScrollView.transform.childCount < 1)
                            {
                                yield break;
                            }
                        }
                    }
                    Loading.gameObject.SetActive(false);
                    // Pivot and position are reset so new items are laid out from the top-left.
                    ScrollView.contentPivot = UIWidget.Pivot.TopLeft;
                    ScrollView.ResetPosition();

                    int length = Friend.Length;

                    if (length > 0)
                    {
                        lbl_Nodata.gameObject.SetActive(false);
                        for (int i = 0; i < length; ++i)
                        {
                            if (isOpenFriend)
                            {
                                if (isdestroyed)
                                {
                                    break;
                                }

                                // Placement example: i = 0 goes to (-300, 295) and i = 4 to (300,
                                // 295); then colum wraps to 0 and y drops to 100, so i = 5 goes to
                                // (-300, 100).
                                GameObject friend = (GameObject)Instantiate(prf_ItemUserFriend, Vector3.zero, Quaternion.identity);

                                friend.transform.parent = ScrollView.transform;
                                friend.transform.localScale = Vector3.one;
                                friend.transform.localPosition = new Vector3(oldPosx + (colum * space), olposy, 0);
                                colum++;
                                if (colum == 5)
                                {
                                    colum = 0;
                                    oldPosx = -300;
                                    olposy = olposy - 195;
                                }

                                string tmp_name = Friend[i].DisplayName;

                                // Names longer than 14 characters are cut to 14 plus "...", so 20
                                // characters become 17.
                                if (tmp_name.Length > 14)
                                {
                                    tmp_name = tmp_name.Substring(0, 14) + "...";
                                }

                                friend.transform.FindChild("Lbl Name").GetComponent<UILabel>().text = tmp_name;

                                if (friend.transform.FindChild("Avatar") != null)
                                {
                                    // State 0 dims the avatar to half alpha, and state 2 shows the
                                    // "Img Circle" sprite; any other state leaves the prefab as it
                                    // is.
                                    if (Friend[i].State == 0)
                                    {
                                        friend.transform.FindChild("Avatar").GetComponent<UITexture>().alpha = 0.5f;
                                    }
                                    else if (Friend[i].State == 2)
                                    {
                                        friend.transform.FindChild("Img Circle").GetComponent<UISprite>().alpha = 1f;
                                    }
                                }

                                UIEventListener.Get(friend).onClick += Click_UserViewProfile;

                                if (isAllFriend)
                                {
                                    lstObjFriendAll.Add(friend);
                                }
                                else
                                {
                                    lstObjFriendOnline.Add(friend);
                                }

                                // Each item grows from zero to full scale over 0.3 s with an
                                // OutBack ease.
                                friend.transform.localScale = Vector3.zero;
                                Tween eff = friend.transform.DOScale(Vector3.one, 0.3f);
                                eff.SetEase(Ease.OutBack);

                                // The first and last items reset the scroll position when their
                                // tweens end, so the view settles after items are added.
                                if (i == 0 || i == length - 1)
                                {
                                    eff.OnComplete(() =>
                                    {
                                        ScrollView.contentPivot = UIWidget.Pivot.TopLeft;
                                        ScrollView.ResetPosition();
                                    });
                                }

                                // From the 17th item on, culling runs as items are added so long
                                // lists stay trimmed.
                                if (i > 15)
                                {
                                    DisableTexture();
                                }

                                // One item per 0.02 s, so 100 friends take about 2 seconds to
                                // appear.
                                yield return new WaitForSeconds(0.02f);

                                // After the last item, the view is no longer busy and avatars load
                                // from index 0; the array is stored in loadingFriends so a newer
                                // list stops this chain.
                                if (i == length - 1)
                                {
                                    isCreateItem = true;
                                    isClickChose = true;
                                    StartLoadingImage(length, loadingFriends = Friend, 0);
                                }
                            }
                            else
                            {
                                // The popup closed during the build, so no item is created, but
                                // the busy flag is released.
                                isCreateItem = true;
                            }
                        }
                    }
                    else
                    {
                        // Empty result: a no-data message is shown, with the online label added
                        // when not on the All tab.
                        lbl_Nodata.gameObject.SetActive(true);
                        if (curTab == 0)
                        {
                            lbl_Nodata.text = LangHelper.GetText("friend_nodata");
                        }
                        else
                        {
                            lbl_Nodata.text = LangHelper.GetText("friend_nodata") + " " + LangHelper.GetText("lobby_onlineFriend");
                        }
                        isCreateItem = true;
                        isClickChose = true;
                    }
                }
                else
                {
                    isCreateItem = true;
                    isClickChose = true;
                }
                // Waits one frame before signalling the end to the wrapper.
                yield return null;
                end.OnEnd(this);
            }
        }

        /// <summary>
        /// Loads avatars one at a time: each download's callback starts the next index. The chain
        /// stops when the popup is hidden, the view is destroyed, the array was replaced, or the
        /// index passes the array or the item list.
        /// </summary>
        private void StartLoadingImage(int maxLength, FRI0_Response.Friend[] Friend, int index)
        {
            if (!isdestroyed && show)
            {
                if (Friend != loadingFriends || index >= Friend.Length || index >= (isAllFriend ? lstObjFriendAll.Count : lstObjFriendOnline.Count))
                {
                    return;
                }

                ImageLoadHelperTLMN.Instance.LoadFromCacheOrDownload(UpdateAvatarHelper.linkPrefix + Friend[index].Uname,
                    isAllFriend ? lstObjFriendAll[index].transform.FindChild("Avatar").GetComponent<UITexture>() : lstObjFriendOnline[index].transform.FindChild("Avatar").GetComponent<UITexture>(),
                    null, false,
                    (WWW) =>
                    {
                        // maxLength is the array length, so the chain stops after its last item.
                        if (index < maxLength - 1)
                        {
                            StartLoadingImage(maxLength, Friend, index + 1);
                        }
                    });
            }
        }

        /// <summary>
        /// Waits one second, then loads url into tex if the texture still exists.
        /// </summary>
        private IEnumerator LoadImage(UITexture tex, string url)
        {
            if (!isdestroyed)
            {
                yield return new WaitForSeconds(1);
                if (tex != null)
                {
                    ImageLoadHelperTLMN.Instance.LoadFromCacheOrDownload(url, tex);
                }
            }
        }

        /// <summary>
        /// Finds the clicked item in the active tab's list; indexFriend stays -1 if it is absent.
        /// It keeps its avatar texture and sends the index and tab to the controller.
        /// </summary>
        public void Click_UserViewProfile(GameObject sender)
        {
            int indexFriend = -1;
            Dictionary<string, object> param = new Dictionary<string, object>();

            if (isAllFriend)
            {
                for (int i = 0; i < lstObjFriendAll.Count; i++)
                {
                    if (sender == lstObjFriendAll[i])
                    {
                        indexFriend = i;
                        avatarProfile = lstObjFriendAll[i].transform.FindChild("Avatar").GetComponent<UITexture>();
                    }
                }
            }
            else
            {
                for (int i = 0; i < lstObjFriendOnline.Count; i++)
                {
                    if (sender == lstObjFriendOnline[i])
                    {
                        indexFriend = i;
                        avatarProfile = lstObjFriendOnline[i].transform.FindChild("Avatar").GetComponent<UITexture>();
                    }
                }
            }

            param.Add("indexFriend", indexFriend);
            param.Add("isAllFriend", isAllFriend);
            Controller.OnHandleEvent("Click_ViewProfile", param);
        }

        /// <summary>
        /// Closes the popup first, then opens the profile after a short delay.
        /// </summary>
        private void ViewProfileUser(Dictionary<string, object> param)
        {
            CloseFriend();
            lstObjFriendAll.Clear();
            lstObjFriendOnline.Clear();

            StartCoroutine(ShowProfile(param));
        }

        /// <summary>
        /// The 0.3 s wait lets the close animation start; userName and displayName come from the
        /// controller's dictionary, and the avatar from the last clicked item.
        /// </summary>
        private IEnumerator ShowProfile(Dictionary<string, object> param)
        {
            yield return new WaitForSeconds(0.3f);
            ProfileViewScript.Instance.OpenProfile((string)param["userName"], (string)param["displayName"], avatarProfile, true);
        }

        /// <summary>
        /// Clears a scroll view while resetting is set, which makes IEShowFriend wait. The list
        /// cleared is chosen by isAllFriend, not by the scroll passed in.
        /// </summary>
        private void DestroyItemFriend(UIScrollView scroll)
        {
            lock (ThreadLock)
            {
                resetting = true;
            }
            scroll.ResetPosition();
            // Unity destroys objects at the end of the frame, so childCount stays the same during
            // this loop and every child is visited.
            for (int i = 0; i < scroll.transform.childCount; i++)
            {
                DestroyObject(scroll.transform.GetChild(i).gameObject);
            }
            lock (ThreadLock)
            {
                if (isAllFriend)
                {
                    lstObjFriendAll.Clear();
                }
                else
                {
                    lstObjFriendOnline.Clear();
                }

                scroll.contentPivot = UIWidget.Pivot.TopLeft;
                scroll.ResetPosition();

                resetting = false;
            }
        }
        /// <summary>
        /// Moves the grid cursor back to the first cell, (-300, 295).
        /// </summary>
        private void ResetVariable()
        {
            colum = 0;
            oldPosx = -300;
            olposy = 295;
        }
        /// <summary>
        /// Switches to the All tab. If it holds fewer items than lengthAll, it clears them and asks
        /// the controller for the list. An empty scroll with nothing to fetch shows the no-data
        /// text, and otherwise the built items are kept. The chooser then closes, and isSpam is
        /// reset only after the animation.
        /// </summary>
        public void Click_ViewAllFiend(GameObject sender)
        {
            Sound.PlaySound(Sound.SoundId.ButtonClick);
            lbl_Nodata.gameObject.SetActive(false);
            curTab = 0;
            InputFriend.value = string.Empty;
            isAllFriend = true;
            ResetVariable();
            lbl_friend.text = LangHelper.GetText("lobby_allFriend");
            ScrollFriendAll.gameObject.SetActive(true);
            ScrollFriendAll.ResetPosition();
            ScrollFriendOnline.gameObject.SetActive(false);
            ScrollView = ScrollFriendAll;
            DragScroll.scrollView = ScrollFriendAll;
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("isAllFriend", isAllFriend);
            if (ScrollFriendAll.transform.childCount < lengthAll)
            {
                Loading.gameObject.SetActive(true);
                DestroyItemFriend(ScrollFriendAll);
                Controller.OnHandleEvent("Click_ChoiceFriend", param);
                if (isClickChose)
                {
                    isClickChose = false;
                }
            }
            else if (ScrollFriendAll.transform.childCount == 0)
            {
                lbl_Nodata.gameObject.SetActive(true);
                lbl_Nodata.text = LangHelper.GetText("friend_nodata");
            }
            // Tells the controller which tab is now current.
            Controller.OnHandleEvent("AddCurFriend", param);

            DisableTexture();
            CallShowBgHideSpam();
            EffectInitialize.Instance.CallShowBgHideSpam();
            DialogHelper.PopupEffect(obj_ChoiceOn_Of, Vector3.zero, true, () =>
            {
                bgHide_Choice.gameObject.SetActive(false);
                bgHide_Choice1.gameObject.SetActive(false);
                isSpam = true;
            });
        }

        /// <summary>
        /// Switches to the Online tab. While lengthOnline is -1 it always requests the list; once a
        /// count is known it refetches only when the scroll holds fewer items than that count.
        /// </summary>
        public void Click_FiendOnline(GameObject sender)
        {
            Sound.PlaySound(Sound.SoundId.ButtonClick);
            lbl_Nodata.gameObject.SetActive(false);
            curTab = 1;
            InputFriend.value = string.Empty;
            isAllFriend = false;
            ResetVariable();
            lbl_friend.text = LangHelper.GetText("lobby_onlineFriend");
            ScrollFriendOnline.gameObject.SetActive(true);
            ScrollFriendOnline.ResetPosition();
            ScrollFriendAll.gameObject.SetActive(false);
            ScrollView = ScrollFriendOnline;
            DragScroll.scrollView = ScrollFriendOnline;
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("isAllFriend", isAllFriend);
            if (lengthOnline != -1)
            {
                if (ScrollFriendOnline.transform.childCount < lengthOnline)
                {
                    Loading.gameObject.SetActive(true);
                    DestroyItemFriend(ScrollFriendOnline);
                    Controller.OnHandleEvent("Click_ChoiceFriend", param);
                    if (isClickChose)
                    {
                        isClickChose = false;
                    }
                }
                else if (ScrollFriendOnline.transform.childCount == 0)
                {
                    lbl_Nodata.gameObject.SetActive(true);
                    lbl_Nodata.text = LangHelper.GetText("friend_nodata") + " " + LangHelper.GetText("lobby_onlineFriend");
                }
            }
            else
            {
                Loading.gameObject.SetActive(true);
                if (ScrollFriendOnline.transform.childCount > 0)
                {
                    DestroyItemFriend(ScrollFriendOnline);
                }
                Controller.OnHandleEvent("Click_ChoiceFriend", param);
                if (isClickChose)
                {
                    isClickChose = false;
                }
            }
            Controller.OnHandleEvent("AddCurFriend", param);

            DisableTexture();
            CallShowBgHideSpam();
            EffectInitialize.Instance.CallShowBgHideSpam();
            DialogHelper.PopupEffect(obj_ChoiceOn_Of, Vector3.zero, true, () =>
            {
                bgHide_Choice.gameObject.SetActive(false);
                bgHide_Choice1.gameObject.SetActive(false);
                isSpam = true;
            });
        }

        /// <summary>
        /// Called on input change; only changes made while the field has focus start or extend the
        /// debounce.
        /// </summary>
        public void SearchFrienOnChangeInput()
        {
            if(InputFriend.isSelected){
                long currentTime = stopwatch.ElapsedMilliseconds;
                if(!hasPressed){
                    hasPressed = true;
                }
                pressTime = currentTime;
            }
        }

        public void Click_SearchFriend()
        {
            
        }
        
        /// <summary>
        /// Runs the debounced search when idle: non-empty text is sent as "str" with
        /// Click_SearchFriend, and empty text sends Click_SearchAll to restore the list. In both
        /// cases the active tab is cleared after sending, and isCreateItem stays false until a
        /// later IEShowFriend run sets it back.
        /// </summary>
        private void SearchWhenOnchange()
        {
            if (isCreateItem)
            {
                ResetVariable();

                isCreateItem = false;

                if (InputFriend.value != string.Empty)
                {
                    string str = InputFriend.value;
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("str", str);
                    param.Add("isAllFriend", isAllFriend);
                    Controller.OnHandleEvent("Click_SearchFriend", param);

                    if (isAllFriend)
                    {
                        DestroyItemFriend(ScrollFriendAll);
                    }
                    else
                    {
                        DestroyItemFriend(ScrollFriendOnline);
                    }
                }
                else
                {
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("isAllFriend", isAllFriend);
                    Controller.OnHandleEvent("Click_SearchAll", param);
                    if (isAllFriend)
                    {
                        DestroyItemFriend(ScrollFriendAll);
                    }
                    else
                    {
                        DestroyItemFriend(ScrollFriendOnline);
                    }
                }
            }
        }

        /// <summary>
        /// Handle to the running bg_Spam coroutine, so a new call stops the old one and restarts
        /// the full 0.35 s window instead of overlapping.
        /// </summary>
        private IEnumerator Thread;
        private void CallShowBgHideSpam()
        {
            if (Thread != null)
            {
                StopCoroutine(Thread);
            }
            Thread = ShowBgHideSpam();
            StartCoroutine(Thread);
        }

        /// <summary>
        /// Shows bg_Spam for 0.35 s, then hides it.
        /// </summary>
        IEnumerator ShowBgHideSpam()
        {
            bg_Spam.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.35f);
            bg_Spam.gameObject.SetActive(false);
        }

        /// <summary>
        /// Stores the All count sent by the controller under "lengthAll".
        /// </summary>
        private void UpdateLengthAll(Dictionary<string, object> param)
        {
            lengthAll = (int)param["lengthAll"];
        }

        /// <summary>
        /// Stores the Online count, replacing the -1 marker so later tab switches compare against
        /// it.
        /// </summary>
        private void UpdateLengthOnline(Dictionary<string, object> param)
        {
            lengthOnline = (int)param["lengthOnline"];
        }

        #endregion
    }
}
