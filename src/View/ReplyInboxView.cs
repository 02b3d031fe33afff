/*
 * Mail dialog with two modes, replying to one user or composing to friends picked from a list.
 * Awake creates a ReplyController, sends it events through Controller.OnHandleEvent, and registers
 * the methods through which results come back. Friend rows are instantiated into scrollView, and
 * the Select child of row i is kept at position i of lstObjFriend; that index is what is sent to
 * the controller. The flags isCreatItem, isSearch and isClose block a second load, row clicks and
 * closing while rows are still being built. Typing in the search box is debounced with a
 * stopwatch, so Update runs a search 400 ms after the last keystroke.
 */
using Controller;
using DG.Tweening;
using GameProtocol.FRI;
using Model.Helper;
using Model.Object;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

namespace View
{

    public class ReplyInboxView : ViewScript
    {

        public UIInput InputMessgae;
        public UIButton btn_SendMail;
        /// <summary>
        /// Shows the recipient names built by UpdateUserSendMail; in create mode sending needs this
        /// non-empty.
        /// </summary>
        public UIInput inputPlayers;
        public UIInput inputSearch;
        public GameObject obj_createMail;
        public GameObject bg_createMail;
        public GameObject bg_hide;
        public GameObject Loading;
        public UILabel lbl_nodata;
        public UIScrollView scrollView;
        public GameObject prf_Friend;
        public UIButton btn_selectall;

        private string UserName;
        private string Displayname;
        /// <summary>
        /// When true, a successful send also pushes the message into InboxViewScript.
        /// </summary>
        private bool isInbox;
        /// <summary>
        /// True only while DestroyFriend removes rows; both row builders wait while it is set.
        /// </summary>
        private bool resetting = false;
        /// <summary>
        /// Set once rows are built; row clicks, Select All and ClickSearchFiend do nothing until
        /// then.
        /// </summary>
        private bool isSearch = false;
        /// <summary>
        /// Mirrors whether the select-all label currently reads unselect all.
        /// </summary>
        private bool isSelectAll = false;
        /// <summary>
        /// CloseFindUser acts only when true; IECreateFriend clears it while rows are being built.
        /// </summary>
        private bool isClose = false;
        /// <summary>
        /// IECreateFriend builds rows only while the picker is open; an answer after closing just
        /// releases isCreatItem.
        /// </summary>
        private bool isOpen = false;
        /// <summary>
        /// Chooses reply or create behaviour in ClickSendMail and SetOnChange.
        /// </summary>
        private bool isReply = false;

        IEnumerator ienu;
        IEnumeratorS ienus1;

        /// <summary>
        /// False from SendFRI0 until the list is built; it stops a second FRI0 request and holds
        /// back debounced searches.
        /// </summary>
        private bool isCreatItem = true;

        /// <summary>
        /// In reply mode holds the single recipient passed to the controller.
        /// </summary>
        List<string> lstUname = new List<string>();
        List<string> lstDisPlayName = new List<string>();
        List<GameObject> lstObjFriend = new List<GameObject>();
        private readonly object ThreadLock = new object();
        /// <summary>
        /// y of the first row; each later row sits 60 lower, so i = 2 lands at 77 - 120 = -43.
        /// </summary>
        private int oldPos = 77;

        // ===== Search When OnChange ==========
        private Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Stopwatch time of the most recent keystroke in the search box.
        /// </summary>
        private long pressTime;
        private bool hasPressed = false;

        public ReplyInboxView()
        {
        }

        void Awake()
        {
            // The controller must exist before any open or send method calls OnHandleEvent.
            Controller = new ReplyController();
            Controller.StartController(this);

            RegisterUpdater(ShowNotify); //show notify when send mail done
            RegisterUpdater(ReceiveFRI0);
            RegisterUpdater(UpdateUserSendMail); //show DisplayName user sendMail
            RegisterUpdater(ShowFriendSearch); // Update Show friend show search
            RegisterUpdater(UpdateButtonSelectAll); // Update button select all
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Runs ViewScript's own per-frame work before the search debounce.
            base.Update();

            // ====== update search when onchange ==========
            long timeNow = stopwatch.ElapsedMilliseconds;
            // Example: keys at 1000 and 1300 ms fire one search on the first frame at or after
            // 1700 ms. While isCreatItem is false, hasPressed stays set and the search runs once
            // the build finishes.
            if (hasPressed && (timeNow - pressTime) >= 400 && isCreatItem)
            {
                SearchWhenOnchange();
                pressTime = timeNow;
                hasPressed = false;
            }
        }

        #region reply

        /// <summary>
        /// Enters reply mode with one recipient, hides the create-mail part and pops the dialog in.
        /// The send button starts at half alpha until SetOnChange sees text.
        /// </summary>
        public void OpenReply(string username, string displayname, bool setInbox)
        {
            transform.GetComponent<UIPanel>().alpha = 1;
            isReply = true;
            obj_createMail.SetActive(false);
            isInbox = setInbox;
            UserName = username;
            UnityEngine.Debug.LogError("UserName: " + username);
            // Cleared first so only this username is sent by ClickSendMail.
            lstUname.Clear();
            lstUname.Add(username);
            UnityEngine.Debug.LogError("lstUname: " + lstUname.Count);
            Displayname = displayname;
            transform.transform.FindChild("bg_hide").gameObject.SetActive(true);
            DialogHelper.PopupEffect(transform.FindChild("background").gameObject, Vector3.one, false, null);
            TweenAlpha.Begin(btn_SendMail.gameObject, 0, 0.5f);
        }

        /// <summary>
        /// The input fields are cleared and the panel hidden only when the shrink effect completes.
        /// </summary>
        public void CloseReply()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            (ReplyInitializer.Instance).CallShowBgHideSpam(0.35f);

            DialogHelper.PopupEffect(transform.FindChild("background").gameObject, Vector3.zero, true, () =>
            {
                InputMessgae.value = string.Empty;
                inputPlayers.value = string.Empty;
                transform.transform.FindChild("bg_hide").gameObject.SetActive(false);
                transform.GetComponent<UIPanel>().alpha = 0;
            });
        }

        #endregion

        #region send msg

        /// <summary>
        /// Enters create mode, shows the create-mail part and sends ClearData to the controller
        /// before recipients are picked.
        /// </summary>
        public void OpenCreateMail()
        {
            transform.GetComponent<UIPanel>().alpha = 1;
            (ReplyInitializer.Instance).CallShowBgHideSpam(0.35f);
            isReply = false;
            isInbox = false;
            obj_createMail.SetActive(true);
            transform.transform.FindChild("bg_hide").gameObject.SetActive(true);
            DialogHelper.PopupEffect(transform.FindChild("background").gameObject, Vector3.one, false, null);
            TweenAlpha.Begin(btn_SendMail.gameObject, 0, 0.5f);

            Controller.OnHandleEvent("ClearData", null);
        }

        /// <summary>
        /// Starts the stopwatch used by the debounce. The friend list is requested only after the
        /// pop-in effect completes, and isClose is set so the picker can still be closed before the
        /// list arrives.
        /// </summary>
        public void OpeFindUser()
        {
            stopwatch.Start();
            isOpen = true;
            isClose = true;

            (ReplyInitializer.Instance).CallShowBgHideSpam(0.35f);
            bg_hide.SetActive(true);
            Loading.SetActive(true);
            DialogHelper.PopupEffect(bg_createMail.gameObject, Vector3.one, false, () =>
            {
                SendFRI0();

            });
            btn_selectall.GetComponentInChildren<UILabel>().text = LangHelper.GetText("inbox_selectall");
        }

        /// <summary>
        /// Ignored while rows are being built. Rows are destroyed at once, but bg_hide is hidden
        /// only after the shrink effect. Stopwatch.Stop keeps the elapsed time, so the next open
        /// continues the same clock.
        /// </summary>
        public void CloseFindUser()
        {
            if (isClose)
            {
                isOpen = false;
                inputSearch.value = string.Empty;

                (ReplyInitializer.Instance).CallShowBgHideSpam(0.35f);
                DialogHelper.PopupEffect(bg_createMail.gameObject, Vector3.zero, true, () =>
                  {
                      bg_hide.SetActive(false);
                  });
                DestroyFriend();
                stopwatch.Stop();
            }
        }

        /// <summary>
        /// An empty message only shows a notification. In reply mode lstUname and Displayname go
        /// with SendPRX109 and lstUname is cleared afterwards. In create mode only the message goes
        /// with SendPRX109_much. Both modes then close the dialog.
        /// </summary>
        public void ClickSendMail()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            (ReplyInitializer.Instance).CallShowBgHideSpam(0.2f);

            if (InputMessgae.value != string.Empty)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                if (isReply)
                {
                    // ==== Reply PRX =======
                    param.Add("username", lstUname);
                    // The text is copied into param before the field is cleared on the next line.
                    param.Add("message", InputMessgae.value);
                    param.Add("Displayname", Displayname);
                    InputMessgae.value = string.Empty;
                    Controller.OnHandleEvent("SendPRX109", param);
                    lstUname.Clear();
                }
                else
                {
                    // ==== create Mail
                    param.Add("message", InputMessgae.value);
                    InputMessgae.value = string.Empty;
                    Controller.OnHandleEvent("SendPRX109_much", param);
                    inputPlayers.value = string.Empty;
                }

                CloseReply();
            }
            else
            {
                NotifyView.Instance.CallNotify(LangHelper.GetText("inbox_nocontent"));
            }
        }

        /// <summary>
        /// Enables or disables both alpha and collider together. Reply mode needs only a message,
        /// while create mode also needs recipients in inputPlayers.
        /// </summary>
        public void SetOnChange()
        {
            if (isReply)
            {
                if (InputMessgae.value != string.Empty)
                {
                    TweenAlpha.Begin(btn_SendMail.gameObject, 0, 1);
                    btn_SendMail.GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    TweenAlpha.Begin(btn_SendMail.gameObject, 0, 0.5f);
                    btn_SendMail.GetComponent<BoxCollider>().enabled = false;
                }
            }
            else
            {
                if (InputMessgae.value != string.Empty && inputPlayers.value != string.Empty)
                {
                    TweenAlpha.Begin(btn_SendMail.gameObject, 0, 1);
                    btn_SendMail.GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    TweenAlpha.Begin(btn_SendMail.gameObject, 0, 0.5f);
                    btn_SendMail.GetComponent<BoxCollider>().enabled = false;
                }
            }

        }
        #endregion



        #region UpdateView

        /// <summary>
        /// Wraps the coroutine in an IEnumeratorS paired with an OnIEnumeratorEnd and hands it to
        /// RunViewScript; ShowNotify_ calls OnEnd when it finishes.
        /// </summary>
        private void ShowNotify(Dictionary<string, object> param)
        {

            OnIEnumeratorEnd onieEnd = new OnIEnumeratorEnd();
            ienu = ShowNotify_(param, onieEnd);
            IEnumeratorS ieS = new IEnumeratorS(ienu, onieEnd);
            RunViewScript(ieS, false);
        }

        private IEnumerator ShowNotify_(Dictionary<string, object> param, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                // errorcode is stored as a boxed short, so this cast only succeeds if the
                // controller stores exactly that type.
                if ((short)param["errorcode"] == 0)
                {
                    NotifyView.Instance.CallNotify(LangHelper.GetText("inbox_sendmailsucsses"));

                    // Only the first username is used, and only when the dialog was opened from
                    // the inbox.
                    string[] uname = (string[])param["username"];
                    UnityEngine.Debug.LogError("UNAME " + uname.Length);
                    if (isInbox)
                    {
                        InboxViewScript.Instance.UpdateMsg((string)param["msg"], uname[0], (string)param["Displayname"]);
                    }
                    InboxViewScript.Instance.ClearCacheInbox();
                }
                else
                {
                    NotifyView.Instance.CallNotify(LangHelper.GetText("inbox_sendmailerror"));
                }
                // Runs after both success and error.
                Controller.OnHandleEvent("ClearData", null);
                yield return null;
                // Reached only when the view is not destroyed.
                end.OnEnd(this);
            }

        }

        //===========================Friend=========================== 
        /// Send FRI0 In View Send Mail
        private void SendFRI0()
        {
            // If a request is still outstanding, reopening the picker sends no duplicate FRI0.
            if (isCreatItem)
            {
                isCreatItem = false;
                Controller.OnHandleEvent("SendFRI0", null);
            }
        }

        //reveive FRI0
        private void ReceiveFRI0(Dictionary<string, object> param)
        {
            // Expects the keys "friend" and "index_Select" from the controller.
            FRI0_Response.Friend[] Friend = (FRI0_Response.Friend[])param["friend"];
            List<int> index_select = (List<int>)param["index_Select"];

            OnIEnumeratorEnd onieEnd = new OnIEnumeratorEnd();
            ienu = IECreateFriend(Friend, index_select, onieEnd);
            IEnumeratorS ieS = new IEnumeratorS(ienu, onieEnd);
            RunViewScript(ieS, false);
        }

        // Show Friend After Search 
        private void ShowFriendSearch(Dictionary<string, object> param)
        {
            FRI0_Response.Friend[] Friend = (FRI0_Response.Friend[])param["friend"];
            List<int> index_select = new List<int>();
            index_select = (List<int>)param["tempSelect"];
            // Started with StartCoroutine directly and no end callback, unlike ReceiveFRI0.
            StartCoroutine(IECreateFriendSearch(Friend, index_select, null));
        }

        private void UpdateButtonSelectAll(Dictionary<string, object> param)
        {
            // Keeps isSelectAll and the button label in step with the controller's selection
            // state.
            bool isSelect = (bool)param["isall"];
            if (isSelect)
            {
                isSelectAll = true;
                btn_selectall.GetComponentInChildren<UILabel>().text = LangHelper.GetText("inbox_unselectall");
            }
            else
            {
                btn_selectall.GetComponentInChildren<UILabel>().text = LangHelper.GetText("inbox_selectall");
                isSelectAll = false;
            }
        }
        #endregion

        #region Friend

        /// <summary>
        /// Builds the full friend list after an FRI0 answer: it waits for any DestroyFriend to
        /// finish, then creates rows one by one. If the picker is no longer open, it only releases
        /// isCreatItem.
        /// </summary>
        private IEnumerator IECreateFriend(FRI0_Response.Friend[] Friend, List<int> index_select, OnIEnumeratorEnd end = null)
        {
            if (!isdestroyed && isOpen)
            {
                isClose = false;
                isSearch = false;
                isCreatItem = false;
                Loading.SetActive(false);
                yield return new WaitForSeconds(0.1f);
                lock (ThreadLock)
                {
                    // If the scroll view has no children while waiting, the build is abandoned.
                    while (resetting)
                    {
                        yield return new WaitForSeconds(0.01f);
                        if (scrollView.transform.childCount < 1)
                        {
                            yield break;
                        }
                    }
                }


                int length = Friend.Length;
                if (length > 0)
                {
                    lbl_nodata.gameObject.SetActive(false);
                    scrollView.GetComponent<UIPanel>().alpha = 1;

                    // For example, 5 friends with 5 selected indices shows unselect all.
                    if (index_select.Count == Friend.Length)
                    {
                        btn_selectall.GetComponentInChildren<UILabel>().text = LangHelper.GetText("inbox_unselectall");
                        isSelectAll = true;
                    }
                    else
                    {
                        btn_selectall.GetComponentInChildren<UILabel>().text = LangHelper.GetText("inbox_selectall");
                        isSelectAll = false;
                    }

                    for (int i = 0; i < length; i++)
                    {
                        GameObject friend = (GameObject)Instantiate(prf_Friend, Vector3.zero, Quaternion.identity);
                        friend.transform.parent = scrollView.transform;
                        friend.transform.localPosition = new Vector3(0, oldPos - i * 60, 0);
                        friend.transform.localScale = Vector3.one;
                        string DisplayName = Friend[i].DisplayName;
                        // A 20-character name shows its first 16 characters followed by "...".
                        if (DisplayName.Length > 16)
                        {
                            DisplayName = DisplayName.Substring(0, 16) + "...";
                        }

                        friend.GetComponentInChildren<UILabel>().text = DisplayName;

                        // All rows share one handler; Click_SeclectUser finds the clicked row by
                        // comparing against lstObjFriend.
                        UIEventListener.Get(friend.transform.FindChild("Select").gameObject).onClick += Click_SeclectUser;
                        lstObjFriend.Add(friend.transform.FindChild("Select").gameObject);

                        // Each row starts at scale 0 and grows over 0.3 s with OutBack; the 0.02 s
                        // wait below staggers the rows.
                        friend.transform.localScale = Vector3.zero;
                        var tween = friend.transform.DOScale(Vector3.one, 0.3f);
                        tween.SetEase(Ease.OutBack);

                        int getselect = index_select.IndexOf(i);
                        // Indexing lstObjFriend by i relies on the list being empty when the build
                        // began, which DestroyFriend ensures.
                        if (lstObjFriend[i].transform.FindChild("Sprite") != null)
                        {
                            if (getselect >= 0)
                            {
                                lstObjFriend[i].transform.FindChild("Sprite").gameObject.SetActive(true);
                            }
                            else
                            {
                                lstObjFriend[i].transform.FindChild("Sprite").gameObject.SetActive(false);
                            }
                        }
                        // Only the last row's tween enables clicks, resets the scroll and allows
                        // closing, so selection waits until every row has finished animating.
                        if (i == length - 1)
                        {
                            tween.OnComplete(() =>
                            {
                                isSearch = true;
                                scrollView.ResetPosition();
                                isClose = true;
                            });
                        }

                        yield return new WaitForSeconds(0.02f);
                    }
                }
                else
                {
                    // Empty list: hide the scroll panel, show the no-data label and allow
                    // searching and closing at once.
                    scrollView.GetComponent<UIPanel>().alpha = 0;
                    isSearch = true;
                    isClose = true;
                    lbl_nodata.gameObject.SetActive(true);
                    lbl_nodata.text = LangHelper.GetText("friend_nodata");
                }

                yield return null;
                // Allows new FRI0 requests and debounced searches again.
                isCreatItem = true;
                isClose = true;
                if (end != null)
                {
                    end.OnEnd(this);
                }
            }
            else if (!isdestroyed)
            {
                isCreatItem = true;
            }

        }
        /// <summary>
        /// Rebuilds rows from search results like IECreateFriend, but rows appear at full size with
        /// no delay, and isClose, isCreatItem, isSelectAll and the no-data label are left as they
        /// are.
        /// </summary>
        private IEnumerator IECreateFriendSearch(FRI0_Response.Friend[] Friend, List<int> tempSelect, OnIEnumeratorEnd end = null)
        {
            if (!isdestroyed)
            {
                isSearch = false;

                Loading.SetActive(false);
                yield return new WaitForSeconds(0.1f);
                lock (ThreadLock)
                {
                    while (resetting)
                    {
                        yield return new WaitForSeconds(0.01f);
                        if (scrollView.transform.childCount < 1)
                        {
                            yield break;
                        }
                    }
                }

                int length = Friend.Length;
                if (length > 0)
                {
                    scrollView.GetComponent<UIPanel>().alpha = 1;
                    for (int i = 0; i < length; i++)
                    {
                        GameObject friend = (GameObject)Instantiate(prf_Friend, Vector3.zero, Quaternion.identity);
                        friend.transform.parent = scrollView.transform;
                        friend.transform.localPosition = new Vector3(0, oldPos - i * 60, 0);
                        friend.transform.localScale = Vector3.one;
                        string DisplayName = Friend[i].DisplayName;
                        if (DisplayName.Length > 16)
                        {
                            DisplayName = DisplayName.Substring(0, 16) + "...";
                        }

                        friend.GetComponentInChildren<UILabel>().text = DisplayName;

                        UIEventListener.Get(friend.transform.FindChild("Select").gameObject).onClick += Click_SeclectUser;
                        lstObjFriend.Add(friend.transform.FindChild("Select").gameObject);

                        // tempSelect holds positions within this filtered array, matching the new
                        // lstObjFriend indices.
                        int getindex = tempSelect.IndexOf(i);
                        if (getindex >= 0)
                        {
                            lstObjFriend[i].transform.FindChild("Sprite").gameObject.SetActive(true);
                        }
                        else
                        {
                            lstObjFriend[i].transform.FindChild("Sprite").gameObject.SetActive(false);
                        }

                        // Clicks are enabled as soon as the last row is created, since there is no
                        // animation to wait for.
                        if (i == length - 1)
                        {
                            isSearch = true;
                            scrollView.ResetPosition();
                        }

                    }
                    if (tempSelect.Count == Friend.Length)
                    {
                        btn_selectall.GetComponentInChildren<UILabel>().text = LangHelper.GetText("inbox_unselectall");
                    }
                    else
                    {
                        btn_selectall.GetComponentInChildren<UILabel>().text = LangHelper.GetText("inbox_selectall");
                    }

                }
                else
                {
                    scrollView.GetComponent<UIPanel>().alpha = 0;
                    isSearch = true;
                }
                yield return null;

                if (end != null)
                {
                    end.OnEnd(this);
                }
            }

        }

        /// <summary>
        /// Toggles the Sprite child of the clicked row and reports its index and new state with
        /// ClickSelectUser. Deselecting a row also resets the select-all label and flag.
        /// </summary>
        private void Click_SeclectUser(GameObject sender)
        {
            if (isSearch)
            {
                bool isSelect = false;
                Dictionary<string, object> param = new Dictionary<string, object>();
                for (int i = 0; i < lstObjFriend.Count; i++)
                {
                    if (sender == lstObjFriend[i].gameObject)
                    {
                        if(sender.transform.FindChild("Sprite").gameObject.activeInHierarchy) {
                            isSelect = false;isSelectAll = false;
                            sender.transform.FindChild("Sprite").gameObject.SetActive(false);btn_selectall.GetComponentInChildren<UILabel>().text = LangHelper.GetText("inbox_selectall");
                        }else {
                            sender.transform.FindChild("Sprite").gameObject.SetActive(true);isSelect = true;
                        }
                        param.Add("select", isSelect);
                        param.Add("index", i);
                    }
                }
                Controller.OnHandleEvent("ClickSelectUser", param);
            }
        }

        // destroy friend when search
        public void DestroyFriend()
        {
            // resetting is set for the whole removal so row builders wait. The list is cleared
            // first so new rows index from 0. Because Unity destroys objects at the end of the
            // frame, childCount stays fixed during the loop and every child is visited.
            lock (ThreadLock)
            {
                resetting = true;
            }
            lstObjFriend.Clear();
            scrollView.ResetPosition();
            for (int i = 0; i < scrollView.transform.childCount; i++)
            {
                DestroyObject(scrollView.transform.GetChild(i).gameObject);
            }
            lock (ThreadLock)
            {
                resetting = false;
            }
        }

        // Search start OnChange
        public void OnChangeSearchFiend()
        {
            // Only records keystrokes while the field has focus, so clearing it from code in
            // CloseFindUser does not start a search.
            if (inputSearch.isSelected)
            {
                long timeNow = stopwatch.ElapsedMilliseconds;
                if (!hasPressed)
                {
                    hasPressed = true;
                }
                pressTime = timeNow;
            }
        }

        // Search
        private void SearchWhenOnchange()
        {
            // An empty query sends Click_SearchAll to restore the full list. Rows are destroyed
            // right after the request, before results return through ShowFriendSearch.
            if (isCreatItem)
            {
                if (inputSearch.value != string.Empty)
                {
                    string str = inputSearch.value;
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("str", str);
                    Controller.OnHandleEvent("Click_SearchFriend", param);
                    DestroyFriend();
                }
                else
                {
                    Controller.OnHandleEvent("Click_SearchAll", null);
                    DestroyFriend();
                }
            }

        }
        // Search
        public void ClickSearchFiend()
        {
            // Gated by isSearch, so a search click during a row build is ignored.
            if (isSearch)
            {
                if (inputSearch.value != string.Empty)
                {
                    string str = inputSearch.value;
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("str", str);
                    Controller.OnHandleEvent("Click_SearchFriend", param);
                    DestroyFriend();
                }
                else
                {
                    Controller.OnHandleEvent("Click_SearchAll", null);
                    DestroyFriend();
                }
            }

        }

        // click Done
        public void Click_Done()
        {
            // The controller is told first, then the picker closes if isClose allows.
            Controller.OnHandleEvent("ClickDone", null);

            CloseFindUser();
        }

        // update  to user sendmail
        private void UpdateUserSendMail(Dictionary<string, object> param)
        {
            // Joins names with ", " and caps the text at 30 characters: three 12-character names
            // make 40 characters, shown as the first 30 plus "...".
            string[] username = (string[])param["DisplayUser"];
            string name_User = string.Empty;
            for (int i = 0; i < username.Length; i++)
            {
                name_User = name_User + username[i] + (i < username.Length - 1 ? ", " : string.Empty);
            }
            if (name_User.Length > 30)
            {
                name_User = name_User.Substring(0, 30) + "...";
            }
            inputPlayers.value = name_User;

            // Recipients changed, so the send button state is re-evaluated.
            SetOnChange();
        }

        /// <summary>
        /// Waits 0.3 s and then closes the picker.
        /// </summary>
        private IEnumerator CallClose()
        {
            yield return new WaitForSeconds(0.3f);
            CloseFindUser();
        }

        #endregion

        /// <summary>
        /// Toggles every row's Sprite and tells the controller with ClickSelectAll or
        /// Clicl_UnSelectAll. With no rows, nothing is sent but isSelectAll still flips.
        /// </summary>
        public void Click_SelectAll()
        {
            if (isSearch)
            {
                (ReplyInitializer.Instance).CallShowBgHideSpam(0.2f);
                if (isSelectAll == false)
                {
                    if (lstObjFriend.Count > 0)
                    {
                        btn_selectall.GetComponentInChildren<UILabel>().text = LangHelper.GetText("inbox_unselectall");
                        for (int i = 0; i < lstObjFriend.Count; i++)
                        {
                            lstObjFriend[i].transform.FindChild("Sprite").gameObject.SetActive(true);
                        }
                        Controller.OnHandleEvent("ClickSelectAll", null);
                    }
                }
                else
                {
                    if (lstObjFriend.Count > 0)
                    {
                        btn_selectall.GetComponentInChildren<UILabel>().text = LangHelper.GetText("inbox_selectall");
                        for (int i = 0; i < lstObjFriend.Count; i++)
                        {

                            lstObjFriend[i].transform.FindChild("Sprite").gameObject.SetActive(false);
                        }
                        Controller.OnHandleEvent("Clicl_UnSelectAll", null);
                    }
                }
                isSelectAll = !isSelectAll;
            }
        }

    }
}
