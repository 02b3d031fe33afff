/*
 * Runs the lobby inbox panel. It slides the panel in and out, builds a row of category tabs and a
 * scrolling list of messages for the selected tab from server data, and shows a conversation popup
 * for a user message. Data arrives through the updater callbacks registered in Awake, each of
 * which gets a parameter dictionary; most of them start a coroutine through RunViewScript that
 * creates prefabs over several frames. Clicks go back out as named events to the controller
 * through OnHandleEvent, often carrying a row position. The flags resetting, resettingCate,
 * isCreateCate, clickCate and creatingItem are shared by the click handlers, the destroy helpers
 * and the build coroutines, and they keep a build from overlapping a teardown or another build.
 * The first tab is handled as the system category and the second as the user category.
 */
using Controller;
using DG.Tweening;
using GameProtocol;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Model.Helper;
using Model.Object;
using PRX = GameProtocol.PRX;

namespace View
{
    /// <summary>
    /// Awake stores the live instance in Instance, so other scripts reach the panel through that
    /// static field.
    /// </summary>
    public class InboxViewScript : ViewScript
    {
        public static InboxViewScript Instance;
        /// <summary>
        /// Holds the coroutine most recently started by a receiver; each receiver overwrites it.
        /// </summary>
        private IEnumerator ienu;
        private IEnumeratorS ienus1;
        public UILabel lbl_tittle;
        /// <summary>
        /// Unread-count badges. IEReceiveNumhot only shows each one while its parent object is
        /// active.
        /// </summary>
        public UISprite spr_inboxHot, spr_numhotLobby, spr_numhotFooter;
        public GameObject Background;
        public UILabel lbl_NoResulft;
        /// <summary>
        /// Click blocker that ShowBgHideSpam shows for half a second after a tab or row click.
        /// </summary>
        public GameObject Bg_HideSpam;
        [Header("Cate Inbox")]
        public GameObject prf_CateInbox, prf_CateInbox32;
        public UIScrollView ScrollCateInbox;

        [Header("Item in cate inbox")]
        public GameObject prf_msg_system, prf_msg_system32;
        public GameObject prf_msg_user, prf_msg_user32;
        
        public UIScrollView ScrollItemInCate;
        /// <summary>
        /// The "widget" child of each created tab, in creation order. Index 0 is read as the system
        /// tab and index 1 as the user tab, and ClickCate matches click senders against these
        /// objects.
        /// </summary>
        private List<GameObject> lstCate = new List<GameObject>();
        /// <summary>
        /// Created message rows in on-screen order. A row's index here is the posLst sent to the
        /// controller, so this list must stay in step with the rows shown.
        /// </summary>
        private List<GameObject> lstItemInCate = new List<GameObject>();

        [Header("InBox Detail")]
        public GameObject prf_inbox_Detail;
        public UIScrollView ScrollInboxDetail;
        
        /// <summary>
        /// Tab layout: tab i sits at x = oldPos + i * space. By default that gives -222 and 224 for
        /// two tabs; on a 4:3 screen Start changes these to -200 and 200.
        /// </summary>
        private int oldPos = -222;
        private int space = 446;
        /// <summary>
        /// Running y position for the next conversation line. IECreateInboxDetail resets it to 195
        /// for each conversation.
        /// </summary>
        private float yPos = 195f;
        private GameObject ObjPrf_item;
        /// <summary>
        /// index is the selected tab. indexitem is the last user row clicked, and UpdateMsg and
        /// ClickOkAddfriend read it.
        /// </summary>
        private int index, indexitem;
        /// <summary>
        /// Height of the previous conversation label, used to space the next line.
        /// </summary>
        private float _height;
        /// <summary>
        /// Sum of all conversation label heights. It picks the scroll pivot and is only reset to
        /// zero when the detail popup closes.
        /// </summary>
        private float widthItemChat;

        /// <summary>
        /// Teardown flags. resetting is set while tabs are destroyed; resettingCate is set while
        /// rows or conversation lines are destroyed. The build coroutines wait while these are
        /// true.
        /// </summary>
        private bool resetting, resettingCate;
        /// <summary>
        /// True when a new set of tabs may be built. IECreateCateInbox clears it and
        /// DestroyItemCate sets it again, so a second category reply does not stack duplicate tabs.
        /// </summary>
        private bool isCreateCate =true;
        /// <summary>
        /// Gates ClickCate. It is cleared while rows are being built and set again when the last
        /// row's tween ends or the list turns out empty.
        /// </summary>
        private bool clickCate;
        /// <summary>
        /// IECreateCateInbox builds tabs only while this is true, and ClearCacheInbox only forwards
        /// while it is false.
        /// </summary>
        private bool isOpenInbox;

        /// <summary>
        /// Tab names taken from the category reply. strTypeInbox is the name of the selected tab,
        /// and row replies are compared against it.
        /// </summary>
        private string strTypeInboxSystem;
        private string strTypeInboxUser;
        private string Uname_sendMail;
        private string DisplayName;
        private string strTypeInbox;

        public GameObject PopupMessage;
        public UILabel lbl_UserSendInbox;
        public UISprite loadingPopupMessage;

        [Header("Reply Message")]
        public GameObject PopupReplyMessage;

        [Header("Button deleta all ") ]
        public GameObject btnDeleteAllPersonalInbox;

        /// <summary>
        /// Running click-blocker coroutine, kept so that CallShowBgHideSpam can stop it before
        /// restarting.
        /// </summary>
        IEnumerator Thread;
        /// <summary>
        /// True while IECreateItemInCate runs; ReceivePRX106 checks it to avoid starting a second
        /// list build.
        /// </summary>
        bool creatingItem;

        /// <summary>
        /// Guards the teardown flags and list clears shared by the destroy helpers and the
        /// coroutines.
        /// </summary>
        private readonly object ThreadLock = new object();
        
        public InboxViewScript() { }

        void Awake()
        {
            // The controller is created and started before the updaters are registered, and it
            // gets this view so it can call them back.
            this.Controller = new InboxController();
            this.Controller.StartController(this);
            Instance = this;

            // Each handler registered here receives the controller's parameter dictionary for one
            // kind of reply or event.
            RegisterUpdater(ReceivePRX106);
            RegisterUpdater(ReceivePRX105);
            RegisterUpdater(ReceivePRX104);
            RegisterUpdater(ReceiveNumHotPRX104);
            RegisterUpdater(ReceivePRX105_User);
            RegisterUpdater(ReceivePRX105_System);
            RegisterUpdater(ViewMessagePRX109);
            RegisterUpdater(WrittingMessages);
            RegisterUpdater(ShowPopupAddFriend);
            RegisterUpdater(ViewWebViewInboxUser);
            RegisterUpdater(ShowPopUpContent);
            RegisterUpdater(UpdateTotalInCate);
            RegisterUpdater(DisableMessageNew);
            RegisterUpdater(FinishDeleteMsg);
            RegisterUpdater(DeleteAllPersonalInboxUpdater);
        }

        void Start()
        {
            // The delete-all button starts hidden; ClickCate shows it only when a non-system tab
            // is selected.
            EventDelegate.Add(btnDeleteAllPersonalInbox.GetComponent<UIButton>().onClick, OnDeleteAllPersonalInboxClick);
            SetActiceButtonDeleteAllPersonalInbox(false);

            // Requests categories at startup with isRequest true; OpenInbox requests again with
            // false.
            SendRequest104(true);

            // The width-to-height ratio is computed in decimal and cast to float, then compared
            // with 1.3333334f, the float nearest 4/3. For example, 1024x768 matches and 1920x1080
            // does not.
            var leng = ((decimal)Screen.width / ((decimal)Screen.height / 1));
            if ((float)leng == 1.3333334f)
            {
                // On 4:3 screens the tab and list frames are narrowed and their anchors refreshed
                // so child panels follow the new widths.
                ScrollCateInbox.transform.parent.GetComponent<UISprite>().width = 800;
                ScrollCateInbox.GetComponent<UIPanel>().UpdateAnchors();

                ScrollItemInCate.transform.parent.GetComponent<UISprite>().width = 790;
                ScrollItemInCate.GetComponent<UIPanel>().UpdateAnchors();
                ScrollItemInCate.transform.parent.transform.FindChild("background").GetComponent<UISprite>().UpdateAnchors();

                
                oldPos = -200;
                // These widths are set on the prefab objects themselves, so every tab and row
                // created later inherits the narrower 400 and 800 sizes.
                prf_CateInbox.transform.FindChild("widget").GetComponent<UIWidget>().width = 400;
                prf_CateInbox.transform.FindChild("widget").transform.FindChild("background").GetComponent<UISprite>().width = 400;
                space = 400;

                prf_msg_system.GetComponent<UIWidget>().width = 800;
                prf_msg_user.GetComponent<UIWidget>().width = 800;
            }
        }

        /// <summary>
        /// Asks for confirmation first. On OK, nothing is sent if the row list is empty; otherwise
        /// the controller is asked to delete all personal messages.
        /// </summary>
        void OnDeleteAllPersonalInboxClick()
        {
            PopupViewScript.GetInstance().ShowFullPopup(LangHelper.GetText("inbox_delete_all_msg"),
            delegate
            {
                if(ScrollItemInCate.transform.childCount == 0)
                {
                    return;
                }
                this.Controller.OnHandleEvent("DeleteAllPersonalInboxHandle", null);
            }, null, "ok_default", "cancel_default", -1);
        }

        /// <summary>
        /// Called back by the controller after a delete-all; it clears the rows through a
        /// coroutine.
        /// </summary>
        void DeleteAllPersonalInboxUpdater(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = DeleteAllPersonalInbox(end);
            var ienus1 = new IEnumeratorS(ienu, end);
            this.RunViewScript(ienus1, false);
        }

        /// <summary>
        /// Destroys every row under the list scroll view and waits for the end of the frame before
        /// signalling the end handle.
        /// </summary>
        IEnumerator DeleteAllPersonalInbox(OnIEnumeratorEnd end)
        {
            NGUITools.DestroyChildren(ScrollItemInCate.transform);
            yield return new WaitForEndOfFrame();

            end.OnEnd(this);
        }

        void SetActiceButtonDeleteAllPersonalInbox(bool isPersonalInbox)
        {
            btnDeleteAllPersonalInbox.SetActive(isPersonalInbox);
        }

        /// <summary>
        /// Wraps the flag in the dictionary key "isRequest" for the controller's "SendPRX104"
        /// event.
        /// </summary>
        public void SendRequest104(bool isrequest)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("isRequest", isrequest);
            this.Controller.OnHandleEvent("SendPRX104", param);
        }

        public void OpenInbox()
        {
            // isOpenInbox must be true before the category reply arrives, or IECreateCateInbox
            // builds no tabs.
            isOpenInbox = true;
            clickCate = true;
            EffectMain_LobbyViewScript.Instance.ShowBackgroundHide(0.5f);
            lbl_tittle.text = LangHelper.GetText("inbox_inboxmail").ToUpper();

            // The category request is sent only after the slide-in effect completes, so tabs are
            // built once the panel is in place.
            DialogHelper.FeatureEffect(Background.gameObject, new Vector3(0, -8, 0), delegate
            {
                SendRequest104(false);
            });

            // The system tab is selected first on open, so the delete-all button stays hidden.
            SetActiceButtonDeleteAllPersonalInbox(false);
        }

        public void CloseInbox()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            EffectMain_LobbyViewScript.Instance.ShowBackgroundHide(0.5f);
            // Cleared before ClearCacheInbox, which forwards to the controller only while the
            // inbox is closed.
            isOpenInbox = false;
            this.ClearCacheInbox();

            // After the slide-out finishes, the panel is hidden and all tabs and rows are
            // destroyed, which also lets tabs be built again on the next open.
            DialogHelper.FeatureEffect(Background.gameObject, new Vector3(0, 640, 0), delegate
            {
                this.transform.GetComponent<UIPanel>().alpha = 0;
                this.DestroyItemCate();
                this.DestroyItemInCate();
            });

            // Tab names are cleared so that row replies for the old session do not match a
            // selected tab.
            strTypeInboxSystem = String.Empty;
            strTypeInboxUser = String.Empty;
            strTypeInbox = String.Empty;

            lbl_NoResulft.gameObject.SetActive(false);

            // Lets the notification bar refresh its counts once the inbox closes.
            NotiContent.RefreshNotificationBar();
        }

        private void ReceiveNumHotPRX104(Dictionary<string, object> param)
        {
        }

        /// <summary>
        /// Public coroutine that sets the unread badges from num. A positive count shows each badge
        /// whose parent is active, writes the number into its label, and shakes each parent for two
        /// seconds before snapping its rotation back to zero. A count of zero or less hides the
        /// badges. If the view is already destroyed, nothing runs and end is not signalled.
        /// </summary>
        public IEnumerator IEReceiveNumhot(int num, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                if (num > 0)
                {
                    if (spr_inboxHot != null)
                    {
                        if (spr_inboxHot.transform.parent.gameObject.activeSelf)
                        {
                            spr_inboxHot.gameObject.SetActive(true);
                        }
                        if (spr_inboxHot.GetComponentInChildren<UILabel>() != null)
                        {
                            spr_inboxHot.GetComponentInChildren<UILabel>().text = num.ToString();
                        }
                    }

                    if (spr_numhotLobby != null)
                    {
                        if (spr_numhotLobby.transform.parent.gameObject.activeSelf)
                        {
                            spr_numhotLobby.gameObject.SetActive(true);
                        }
                    }

                    if (spr_numhotLobby != null)
                    {
                        if (spr_numhotLobby.transform.parent.gameObject.activeSelf)
                        {
                            if (spr_numhotLobby.GetComponentInChildren<UILabel>() != null)
                            { 
                                spr_numhotLobby.GetComponentInChildren<UILabel>().text = num.ToString();
                            }
                        }
                    }

                    if (spr_numhotFooter != null)
                    {
                        if (spr_numhotFooter.transform.parent.gameObject.activeSelf)
                        {
                            spr_numhotFooter.gameObject.SetActive(true);
                        }
                    }

                    UILabel lb = spr_numhotFooter.GetComponentInChildren<UILabel>();
                    if (lb != null)
                    {
                        lb.text = num.ToString();
                    }

                    if (!isdestroyed)
                    {
                        Tween tween = spr_inboxHot.transform.parent.transform.DOShakeRotation(2f, 20, 30, 90);
                        tween.OnComplete(delegate
                        {
                            spr_inboxHot.transform.parent.transform.DORotate(Vector3.zero, 0);
                        });

                        Tween tween1 = spr_numhotLobby.transform.parent.transform.DOShakeRotation(2f, 20, 30, 90);
                        tween1.OnComplete(delegate
                        {
                            spr_numhotLobby.transform.parent.transform.DORotate(Vector3.zero, 0);
                        });

                        Tween tween2 = spr_numhotFooter.transform.parent.transform.DOShakeRotation(2f, 20, 30, 90);
                        tween2.OnComplete(delegate
                        {
                            spr_numhotFooter.transform.parent.transform.DORotate(Vector3.zero, 0);
                        });
                    }
                }
                else
                {
                    if (spr_inboxHot.transform.parent.gameObject.activeSelf)
                    {
                        spr_inboxHot.gameObject.SetActive(false);
                    }
                    if (spr_numhotLobby.transform.parent.gameObject.activeSelf)
                    {
                        spr_numhotLobby.gameObject.SetActive(false);
                    }
                    if (spr_numhotFooter.transform.parent.gameObject.activeSelf)
                    {
                        spr_numhotFooter.gameObject.SetActive(false);
                    }
                }

                yield return null;
                if (end != null)
                {
                    end.OnEnd(this);
                }
            }
        }

        /// <summary>
        /// Expects "cate" to hold a PRX.Cate array, which the coroutine turns into tabs.
        /// </summary>
        private void ReceivePRX104(Dictionary<string, object> param)
        {
            PRX.Cate[] ListCates = (PRX.Cate[])param["cate"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = IECreateCateInbox(ListCates, end);
            var ienus1 = new IEnumeratorS(ienu, end);
            this.RunViewScript(ienus1, false);
        }

        /// <summary>
        /// Builds the tab row only while the inbox is open and no earlier build has claimed
        /// isCreateCate. Tabs pop in with a 0.3 second OutBack scale tween, 20 ms apart.
        /// </summary>
        IEnumerator IECreateCateInbox(PRX.Cate[] ListCates, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                if (isOpenInbox && isCreateCate)
                {
                    // Claimed before the first yield, so a reply arriving during this build skips
                    // the block.
                    isCreateCate = false;

                    yield return new WaitForSeconds(0.01f);

                    lock (ThreadLock)
                    {
                        // Waits while rows or conversation lines are being torn down, and gives up
                        // if the tab scroll view has no children at that point.
                        while (resettingCate)
                        {
                            yield return new WaitForSeconds(0.01f);
                            if (ScrollCateInbox.transform.childCount < 1)
                            {
                                yield break;
                            }
                        }
                    }

                    int l = ListCates.Length;
                    // With fewer than three tabs, all of them fit, so dragging the tab scroll view
                    // is turned off.
                    if (l < 3)
                    {
                        ScrollCateInbox.GetComponent<UIScrollView>().enabled = false;
                    }

                    for (int i = 0; i < l; ++i)
                    {
                        GameObject cate = Instantiate(prf_CateInbox, Vector3.zero, Quaternion.identity) as GameObject;
                        cate.transform.parent = ScrollCateInbox.transform;
                        cate.transform.localScale = Vector3.one;
                        cate.transform.localPosition = new Vector3(oldPos + (i * space), 0, 0);
                        // Scale is set to zero right after placement so the tween below can grow
                        // the tab from nothing to full size.
                        cate.transform.localScale = Vector3.zero;
                        lstCate.Add(cate.transform.FindChild("widget").gameObject);
                        cate.transform.FindChild("widget").transform.FindChild("Label").GetComponent<UILabel>().text = ListCates[i].CateName;
                        UIEventListener.Get(cate.transform.FindChild("widget").gameObject).onClick += ClickCate;
                        Tween tweenn = cate.transform.DOScale(Vector3.one, 0.3f);
                        tweenn.SetEase(Ease.OutBack);
                        // Tab 0 becomes the highlighted system tab and the selected type; every
                        // later tab is faded, and its name is written to strTypeInboxUser, so with
                        // more than two tabs the last name wins.
                        if (i != 0)
                        {
                            TweenAlpha.Begin(cate.transform.FindChild("widget").transform.FindChild("background").gameObject, 0f, 0.005f);
                            strTypeInboxUser = ListCates[i].CateName;
                        }
                        else
                        {
                            this.index = 0;
                            TweenAlpha.Begin(cate.transform.FindChild("widget").transform.FindChild("background").gameObject, 0f, 1f);
                            strTypeInboxSystem = ListCates[0].CateName;
                            strTypeInbox = strTypeInboxSystem;
                        }

                        // Tab clicks are allowed again only once the last tab has finished its
                        // tween.
                        if (i == l - 1)
                        {
                            tweenn.OnComplete(delegate
                            {
                                clickCate = true;
                            });
                        }

                        yield return new WaitForSeconds(0.020f);

                    }

                    // Requests the message lists for tab 0 and tab 1. ReceivePRX106 tells the two
                    // replies apart by their "typeCate".
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("index", 0);
                    param.Add("strTypeInbox", strTypeInboxSystem);
                    this.Controller.OnHandleEvent("SendPRX_106", param);

                    Dictionary<string, object> param1 = new Dictionary<string, object>();
                    param1.Add("index", 1);
                    param1.Add("strTypeInbox", strTypeInboxUser);
                    this.Controller.OnHandleEvent("SendPRX_106", param1);
                }
            }
        }

        /// <summary>
        /// Handles a tab click. It matches the sender against lstCate, highlights that tab, fades
        /// the others, clears the current rows and requests the list for the chosen tab.
        /// </summary>
        public void ClickCate(GameObject sender)
        {
            this.CallShowBgHideSpam();
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            if (clickCate)
            {
                DestroyItemInCate();
                clickCate = false;
                for (int i = 0; i < lstCate.Count; ++i)
                {
                    if (lstCate[i] == sender)
                    {
                        index = i;
                        TweenAlpha.Begin(lstCate[i].transform.FindChild("background").gameObject, 0f, 1f);
                    }
                    else
                    {
                        TweenAlpha.Begin(lstCate[i].transform.FindChild("background").gameObject, 0f, 0.005f);
                    }
                }

                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("index", index);
                // Index 0 selects the system type and hides delete-all; any other index selects
                // the user type and shows it.
                if (index == 0)
                {
                    param.Add("strTypeInbox", strTypeInboxSystem);
                    this.strTypeInbox = strTypeInboxSystem;
                    this.SetActiceButtonDeleteAllPersonalInbox(false);
                }
                else
                {
                    param.Add("strTypeInbox", strTypeInboxUser);
                    this.strTypeInbox = strTypeInboxUser;
                    this.SetActiceButtonDeleteAllPersonalInbox(true);
                }
                this.Controller.OnHandleEvent("SendPRX_106", param);

                // Re-enabled at once, but IECreateItemInCate clears it again while the new rows
                // are being built.
                clickCate = true;
            }
        }

        /// <summary>
        /// While a list build is running, a reply is not built. If it is for a non-system category
        /// and at least two tabs exist, only the user tab's count is refreshed from it. For
        /// example, if the system list is still building when the user reply arrives, only the user
        /// tab label changes.
        /// </summary>
        private void ReceivePRX106(Dictionary<string, object> param)
        {
            if (creatingItem)
            {
                if (this.lstCate.Count > 1 && !strTypeInboxSystem.Equals((string)param["typeCate"]))
                {
                    UpdateTotalInCate(param);
                }
                return;
            }

            creatingItem = true;
            int total = (int)param["total"];
            PRX.Annoucement[] anns = (PRX.Annoucement[])param["anns"];
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = IECreateItemInCate(anns, total, (string)param["typeCate"], end);
            var ienus1 = new IEnumeratorS(ienu, end);
            this.RunViewScript(ienus1, false);
        }

        /// <summary>
        /// Updates the count on the matching tab, then builds rows only when strCate is the
        /// selected tab. Rows are created 20 ms apart and fade in with a scale tween.
        /// </summary>
        IEnumerator IECreateItemInCate(PRX.Annoucement[] anns, int total, string strCate, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                if (this.lstCate.Count > 0)
                {
                    // The count is shown in brackets after the tab name; for example, a total of 3
                    // gives "Name (3)", and a total of 0 shows the bare name.
                    if (strCate.Equals(strTypeInboxSystem))
                    {
                        if (total > 0)
                        {
                            this.lstCate[0].transform.FindChild("Label").GetComponent<UILabel>().text = strTypeInboxSystem + " (" + total + ")";
                        }
                        else
                        {
                            this.lstCate[0].transform.FindChild("Label").GetComponent<UILabel>().text = strTypeInboxSystem;
                        }
                    }
                    else
                    {
                        if (total > 0)
                        {
                            this.lstCate[1].transform.FindChild("Label").GetComponent<UILabel>().text = strTypeInboxUser + " (" + total + ")";
                        }
                        else
                        {
                            this.lstCate[1].transform.FindChild("Label").GetComponent<UILabel>().text = strTypeInboxUser;
                        }
                    }
                }

                if (strTypeInbox.Equals(strCate))
                {
                    this.clickCate = false;

                    lock (ThreadLock)
                    {
                        // Waits while the tabs are being torn down, and stops if the list has no
                        // children at that point.
                        while (resetting)
                        {
                            yield return new WaitForSeconds(0.01f);
                            if (ScrollItemInCate.transform.childCount < 1)
                            {
                                yield break;
                            }
                        }
                    }

                    int l = anns.Length;
                    if (l > 0)
                    {
                        lbl_NoResulft.gameObject.SetActive(false);
                        for (int i = 0; i < l; ++i)
                        {
                            // Types 0 and 1 use the system row prefab; any other type uses the
                            // user row prefab with an avatar.
                            if (anns[i].Type == 0 || anns[i].Type == 1)
                            {
                                ObjPrf_item = prf_msg_system;
                            }
                            else
                            {
                                ObjPrf_item = prf_msg_user;
                            }

                            GameObject itemInCate = Instantiate(ObjPrf_item, Vector3.zero, Quaternion.identity) as GameObject;
                            itemInCate.transform.parent = ScrollItemInCate.transform;
                            itemInCate.transform.localScale = Vector3.one;
                            // Rows are 60 units apart starting at y 180, so row 0 sits at 180 and
                            // row 3 at 0. FinishDeleteMsg relies on this spacing.
                            itemInCate.transform.localPosition = new Vector3(0, 180 - (i * 60), 0);
                            itemInCate.transform.localScale = Vector3.zero;
                            lstItemInCate.Add(itemInCate);

                            // Type 1 rows show "new" when NotiContent reports the message unread
                            // and "hot" from IsHotMail, and they have no delete button. Titles are
                            // cut to 53 characters on 4:3 screens and 62 otherwise, plus "...".
                            if (anns[i].Type == 1)
                            {
                                itemInCate.transform.FindChild("new").gameObject.SetActive(!NotiContent.IsReadSystemMessage(anns[i]));
                                itemInCate.transform.FindChild("hot").gameObject.SetActive(anns[i].IsHotMail);

                                var deleteBtn = itemInCate.transform.FindChild("deleteBtn").gameObject;
                                deleteBtn.SetActive(false);

                                string str = anns[i].Title;
                                var leng = ((decimal)Screen.width / ((decimal)Screen.height / 1));
                                if ((float)leng == 1.3333334f)
                                {
                                    if (str.Length > 53)
                                    {
                                        str = str.Substring(0, 53) + "...";
                                    }
                                }
                                else
                                {
                                    if (str.Length > 62)
                                    {
                                        str = str.Substring(0, 62) + "...";
                                    }
                                }
                                itemInCate.transform.FindChild("Label").GetComponent<UILabel>().text = str;
                                UIEventListener.Get(itemInCate).onClick += ClickItem_inCate_System;
                            }
                            else if (anns[i].Type == 0)
                            {
                                itemInCate.transform.FindChild("new").gameObject.SetActive(anns[i].Status == 0);
                                itemInCate.transform.FindChild("hot").gameObject.SetActive(false);

                                var deleteBtn = itemInCate.transform.FindChild("deleteBtn").gameObject;
                                deleteBtn.SetActive(true);

                                string str = anns[i].Title;
                                var leng = ((decimal)Screen.width / ((decimal)Screen.height / 1));
                                if ((float)leng == 1.3333334f)
                                {
                                    if (str.Length > 53)
                                    {
                                        str = str.Substring(0, 53) + "...";
                                    }
                                }
                                else
                                {
                                    if (str.Length > 62)
                                    {
                                        str = str.Substring(0, 62) + "...";
                                    }
                                }
                                itemInCate.transform.FindChild("Label").GetComponent<UILabel>().text = str;
                                UIEventListener.Get(itemInCate).onClick += ClickItem_InCate_User;

                                UIEventListener.Get(deleteBtn).onClick += delegate (GameObject sender)
                                {
                                    ClickItem_InCate_DeleteMsg(sender.transform.parent.gameObject);
                                };
                            }
                            else
                            {
                                // User rows: line breaks in the title become spaces, and the
                                // character budget shrinks by the display name's length. For
                                // example, an 8-character name leaves 70 - 8 = 62 characters on a
                                // wide screen.
                                UIEventListener.Get(itemInCate).onClick += ClickItem_InCate_User;
                                if (anns[i].Status == 0)
                                {
                                    itemInCate.transform.FindChild("new").gameObject.SetActive(anns[i].Status == 0);
                                }

                                var deleteBtn = itemInCate.transform.FindChild("deleteBtn").gameObject;
                                deleteBtn.SetActive(true);

                                string str = anns[i].Title;
                                str = str.Replace("\n", " ");
                                int lengthName = anns[i].DisplayName.Length;
                                var leng = ((decimal)Screen.width / ((decimal)Screen.height / 1));
                                if ((float)leng == 1.3333334f)
                                {
                                    int count = 60 - lengthName;
                                    if (str.Length > count)
                                    {
                                        str = str.Substring(0, count) + "...";
                                    }
                                }
                                else
                                {
                                    int count = 70 - lengthName;
                                    if (str.Length > count)
                                    {
                                        str = str.Substring(0, count) + "...";
                                    }
                                }
                                // The sender name is wrapped in NGUI colour markup and placed
                                // ahead of the trimmed text.
                                itemInCate.transform.FindChild("Label").GetComponent<UILabel>().text = "[e6cb7a]" + anns[i].DisplayName + "[-]: " + str;
                                if (itemInCate.transform.FindChild("Avatar").GetComponent<UITexture>() != null)
                                {
                                    // The avatar is fetched from cache or downloaded from
                                    // linkPrefix plus the message's Player value.
                                    ImageLoadHelperTLMN.Instance.LoadFromCacheOrDownload(UpdateAvatarHelper.linkPrefix + anns[i].Player, itemInCate.transform.FindChild("Avatar").GetComponent<UITexture>());
                                }

                                // The delete button is a direct child of the row, so its parent is
                                // the row that ClickItem_InCate_DeleteMsg looks up.
                                UIEventListener.Get(deleteBtn).onClick += delegate (GameObject sender)
                                {
                                    ClickItem_InCate_DeleteMsg(sender.transform.parent.gameObject);
                                };
                            }

                            Tween tween = itemInCate.transform.DOScale(Vector3.one, 0.3f);
                            tween.SetEase(Ease.OutBack);

                            // Even rows get a transparent background and odd rows an opaque one,
                            // giving stripes; FinishDeleteMsg reapplies the same rule after a
                            // removal.
                            if (i % 2 == 0)
                            {
                                TweenAlpha.Begin(itemInCate.transform.FindChild("background").gameObject, 0f, 0f);
                            }
                            else
                            {
                                TweenAlpha.Begin(itemInCate.transform.FindChild("background").gameObject, 0f, 1f);
                            }

                            if (i == l - 1)
                            {
                                tween.OnComplete(delegate { clickCate = true; });
                            }

                            yield return new WaitForSeconds(0.020f);
                        }
                    }
                    else
                    {
                        // An empty list shows the no-result label followed by the tab name, and
                        // tab clicks are re-enabled right away.
                        lbl_NoResulft.gameObject.SetActive(true);
                        lbl_NoResulft.text = LangHelper.GetText("txt_resulf") + " " + strTypeInbox;
                        clickCate = true;
                    }

                    end.OnEnd(this);
                }
            }
            // Cleared when the build finishes, so the next row reply can start its own build.
            creatingItem = false;
        }

        /// <summary>
        /// Finds the clicked row's position in lstItemInCate and sends it as posLst; a row not in
        /// the list sends nothing.
        /// </summary>
        public void ClickItem_inCate_System(GameObject sender)
        {
            this.CallShowBgHideSpam();
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            int posLst = -1;
            for (int i = 0; i < lstItemInCate.Count; ++i)
            {
                if (lstItemInCate[i] == sender)
                {
                    posLst = i;
                }
            }

            if (posLst >= 0)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("posLst", posLst);
                this.Controller.OnHandleEvent("SendPRX105_System", param);
            }
        }

        /// <summary>
        /// Like the system handler, but it also stores the position in indexitem, and that
        /// assignment happens even when no row matched (posLst -1).
        /// </summary>
        public void ClickItem_InCate_User(GameObject sender)
        {
            this.CallShowBgHideSpam();
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            int posLst = -1;
            for (int i = 0; i < lstItemInCate.Count; ++i)
            {
                if (lstItemInCate[i] == sender)
                {
                    posLst = i;
                }
            }

            if (posLst >= 0)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("posLst", posLst);
                this.Controller.OnHandleEvent("SendPRX105_User", param);
            }
            indexitem = posLst;
        }
        /// <summary>
        /// Finds the row's position, then asks for confirmation. The position is captured by the OK
        /// callback, which sends it as "DeleteInboxMsg".
        /// </summary>
        public void ClickItem_InCate_DeleteMsg(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            int posLst = -1;
            for (int i = 0; i < lstItemInCate.Count; ++i)
            {
                if (lstItemInCate[i] == sender)
                {
                    posLst = i;
                    break;
                }
            }

            if (posLst >= 0)
            {
                PopupViewScript.GetInstance().ShowFullPopup(LangHelper.GetText("message_deletion_confirm"),
                    delegate
                    {
                        Dictionary<string, object> param = new Dictionary<string, object>();
                        param.Add("posLst", posLst);
                        this.Controller.OnHandleEvent("DeleteInboxMsg", param);
                    }, null, "message_deletion_ok", "message_deletion_cancel", 1);
            }
        }

        /// <summary>
        /// Removes the deleted row and moves every following row up 60 units to close the gap. For
        /// example, deleting row 1 of 4 moves the old rows 2 and 3 to indices 1 and 2 and from y 60
        /// and 0 to 120 and 60. Their stripes are recomputed from the new indices.
        /// </summary>
        private void FinishDeleteMsg(Dictionary<string, object> param)
        {
            int posLst = (int)param["posLst"];
            // A position at or beyond the row count is ignored, so a stale reply after the list
            // was cleared does nothing.
            if (posLst < lstItemInCate.Count)
            {
                GameObject.Destroy(lstItemInCate[posLst].gameObject);
                lstItemInCate.RemoveAt(posLst);
                int l = lstItemInCate.Count;
                for (int i = posLst; i < l; ++i)
                {
                    lstItemInCate[i].transform.localPosition += new Vector3(0, 60, 0);
                    if (i % 2 == 0)
                    {
                        TweenAlpha.Begin(lstItemInCate[i].transform.FindChild("background").gameObject, 0f, 0f);
                    }
                    else
                    {
                        TweenAlpha.Begin(lstItemInCate[i].transform.FindChild("background").gameObject, 0f, 1f);
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the "new" badge on the row at "posLst", using the bool "isactive".
        /// </summary>
        private void DisableMessageNew(Dictionary<string, object> param)
        {
            int posLst = (int)param["posLst"];
            bool isactive = (bool)param["isactive"];
            lstItemInCate[posLst].transform.FindChild("new").gameObject.SetActive(isactive);
        }

        /// <summary>
        /// Rewrites the label of the row at indexitem using the same name-dependent trimming and
        /// colour markup as user rows in IECreateItemInCate.
        /// </summary>
        public void UpdateMsg(string msg, string uname, string Displayname)
        {
            msg = msg.Replace("\n", " ");
            var leng = ((decimal)Screen.width / ((decimal)Screen.height / 1));
            if ((float)leng == 1.3333334f)
            {
                int count = 60 - Displayname.Length;
                if (msg.Length > count)
                {
                    msg = msg.Substring(0, count) + "...";
                }
            }
            else
            {
                int count = 70 - Displayname.Length;
                if (msg.Length > count)
                {
                    msg = msg.Substring(0, count) + "...";
                }
            }
            lstItemInCate[indexitem].transform.FindChild("Label").GetComponent<UILabel>().text = "[e6cb7a]" + Displayname + "[-]" + ": " + msg;
        }

        /// <summary>
        /// Hides the row's "new" badge, then opens the web view with "url" as content. A title
        /// longer than 22 characters keeps only the text after its first 22 characters; shorter
        /// titles pass through unchanged.
        /// </summary>
        private void ReceivePRX105_System(Dictionary<string, object> param)
        {
            int posLst = (int)param["posLst"];
            string tittle = (string)param["tittle"];
            string content = (string)param["url"];
            this.lstItemInCate[posLst].transform.FindChild("new").gameObject.SetActive(false);

            if (tittle.Length > 22)
            {
                tittle = tittle.Substring(22);
            }

            PromotionWebViewScript.GetInstance().OpenPromotionWebView_Click(tittle, content);
        }

        /// <summary>
        /// Opens the detail popup with its loading spinner; IECreateInboxDetail hides the spinner
        /// once the conversation arrives.
        /// </summary>
        private void ShowPopUpContent(Dictionary<string, object> param)
        {
            PopupMessage.transform.FindChild("bg_hide").gameObject.SetActive(true);
            DialogHelper.PopupEffect(PopupMessage.transform.FindChild("background").gameObject, Vector3.one);
            this.loadingPopupMessage.gameObject.SetActive(true);
        }

        /// <summary>
        /// Reads the conversation lines, sender and user-tab total, and builds the detail popup
        /// from them.
        /// </summary>
        private void ReceivePRX105_User(Dictionary<string, object> param)
        {
            PRX.PRX_ANNSDETAIL_Response.Talking[] Talkings = (PRX.PRX_ANNSDETAIL_Response.Talking[])param["Talkings"];

            int total = (int)param["total"];
            string username = (string)param["username"];
            string displayname = (string)param["DisplayName"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = IECreateInboxDetail(Talkings, username, displayname, total, end);
            IEnumeratorS ienus1 = new IEnumeratorS(ienu, end);
            this.RunViewScript(ienus1, false);
        }
        /// <summary>
        /// Passes each line's message text to the web view, in order, through a coroutine.
        /// </summary>
        private void ReceivePRX105(Dictionary<string, object> param)
        {
            PRX.PRX_ANNSDETAIL_Response.Talking[] Talkings = (PRX.PRX_ANNSDETAIL_Response.Talking[])param["Talkings"];
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = IEPRX105_Inbox_User(Talkings, end);
            IEnumeratorS ienus1 = new IEnumeratorS(ienu, end);
            this.RunViewScript(ienus1, false);
            
        }
        private void ViewWebViewInboxUser(Dictionary<string, object> param)
        {
            // Drops the first 22 characters unconditionally, so this title must have at least 22;
            // Substring throws ArgumentOutOfRangeException otherwise.
            string tittle = (string)param["Tittle"];
            tittle = tittle.Substring(22);
            PromotionWebViewScript.GetInstance().OpenContent(tittle);
            // Refreshes the user tab count the same way as UpdateTotalInCate.
            int total = (int)param["total"];
            if (total > 0)
            {
                this.lstCate[1].transform.FindChild("Label").GetComponent<UILabel>().text = strTypeInboxUser + " (" + total + ")";
            }
            else
            {
                this.lstCate[1].transform.FindChild("Label").GetComponent<UILabel>().text = strTypeInboxUser;
            }
        }

        IEnumerator IEPRX105_Inbox_User(PRX.PRX_ANNSDETAIL_Response.Talking[] Talkings, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                for(int i = 0; i< Talkings.Length;i++)
                {
                    PromotionWebViewScript.GetInstance().SetDataConten(Talkings[i].Message);
                }
                yield return null;
                end.OnEnd(this);
            }
        }

        /// <summary>
        /// Status 0 means a friend request can be answered. The sender is stored on
        /// ProfileViewScript and an OK/Cancel popup is shown; any other status only shows an alert
        /// with the title text.
        /// </summary>
        private void ShowPopupAddFriend(Dictionary<string, object> param)
        {
            int status = (int)param["status"];
            if (status == 0)
            {
                ProfileViewScript.Instance.UserAddFriend = (string)param["username"];
                PopupViewScript.GetInstance().ShowFullPopup((string)param["tittle"], ClickOkAddfriend, ClickCancelAddfriend, "ok_default", "cancel_default", 1);
            }
            else
            {
                PopupViewScript.GetInstance().ShowAlertPopup((string)param["tittle"]);
            }

            int total = (int)param["total"];
            if (total > 0)
            {
                this.lstCate[1].transform.FindChild("Label").GetComponent<UILabel>().text = strTypeInboxUser + " (" + total + ")";
            }
            else
            {
                this.lstCate[1].transform.FindChild("Label").GetComponent<UILabel>().text = strTypeInboxUser;
            }
        }

        /// <summary>
        /// Accepts the request through ProfileViewScript, asks the controller to update the user
        /// tab total for the row at indexitem, and hides that row's "new" badge.
        /// </summary>
        public void ClickOkAddfriend()
        {
            ProfileViewScript.Instance.Click_OkAddFriend();

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("posLst", indexitem);
            this.Controller.OnHandleEvent("UpdateTotalInCate", param);

            lstItemInCate[indexitem].transform.FindChild("new").gameObject.SetActive(false);
        }

        /// <summary>
        /// Writes the user tab label with the total in brackets, or the bare name when the total is
        /// zero or less; ReceivePRX106 also calls it during a running build.
        /// </summary>
        private void UpdateTotalInCate(Dictionary<string, object> param)
        {
            int total = (int)param["total"];
            if (total > 0)
            {
                this.lstCate[1].transform.FindChild("Label").GetComponent<UILabel>().text = strTypeInboxUser + " (" + total + ")";
            }
            else
            {
                this.lstCate[1].transform.FindChild("Label").GetComponent<UILabel>().text = strTypeInboxUser;
            }

        }

        public void ClickCancelAddfriend()
        {
            ProfileViewScript.Instance.Click_CancelAddFriend();
        }

        /// <summary>
        /// Builds the conversation popup. It stores the sender for replies, clears lines left from
        /// a previous conversation, updates the user tab count and avatar, then lays out one label
        /// per line from the top down.
        /// </summary>
        IEnumerator IECreateInboxDetail(PRX.PRX_ANNSDETAIL_Response.Talking[] Talkings, string uname, string displayname, int total, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                this.Uname_sendMail = uname;
                this.DisplayName = displayname;
                // Old lines are cleared only when more than one child is present; a single
                // leftover child is kept.
                if (ScrollInboxDetail.transform.childCount > 1)
                {
                    this.DestroyMessageDetail();
                }
                this.yPos = 195f;
                this._height = 0;

                lock (ThreadLock)
                {
                    while (resettingCate)
                    {
                        yield return new WaitForSeconds(0.01f);
                        if (ScrollInboxDetail.transform.childCount < 1)
                        {
                            yield break;
                        }
                    }
                }

                // The data has arrived, so the spinner from ShowPopUpContent is hidden.
                loadingPopupMessage.gameObject.SetActive(false);
                if (total > 0)
                {
                    this.lstCate[1].transform.FindChild("Label").GetComponent<UILabel>().text = strTypeInboxUser + " (" + total + ")";
                }
                else
                {
                    this.lstCate[1].transform.FindChild("Label").GetComponent<UILabel>().text = strTypeInboxUser;
                }

                ImageLoadHelperTLMN.Instance.LoadFromCacheOrDownload(UpdateAvatarHelper.linkPrefix + uname, PopupMessage.transform.FindChild("background").transform.FindChild("Avatar").GetComponent<UITexture>(), null, true);

                int l = Talkings.Length;
                if (lbl_UserSendInbox != null)
                {
                    lbl_UserSendInbox.text = displayname.ToUpper();
                }
                if (l > 0)
                {
                    for (int i = 0; i < l; ++i)
                    {
                        // The panel stays invisible while lines are positioned and is shown after
                        // the last one, so intermediate layouts are not seen.
                        ScrollInboxDetail.GetComponent<UIPanel>().alpha = 0;
                        GameObject inboxDetail = Instantiate(prf_inbox_Detail, Vector3.zero, Quaternion.identity) as GameObject;
                        inboxDetail.transform.parent = ScrollInboxDetail.transform;
                        inboxDetail.transform.localScale = Vector3.one;
                        inboxDetail.transform.localPosition = new Vector3(0, yPos, 0);
                        string msg = Talkings[i].Message;
                        // Lines from the current user and from the other party get different
                        // colour markup ahead of the name.
                        if(Talkings[i].Uname == ClientHelper.UserInfo.UNAME)
                        {
                            inboxDetail.GetComponentInChildren<UILabel>().text = "[d5c0f2]" + Talkings[i].DisplayName + ":[-] " + msg;
                        }
                        else
                        {
                            inboxDetail.GetComponentInChildren<UILabel>().text = "[e6cb7a]" + Talkings[i].DisplayName + ":[-] " + msg;
                        }
                        
                        
                        ScrollInboxDetail.ResetPosition();
                        // Waits briefly before reading the label's height and placing the line.
                        yield return new WaitForSeconds(0.01f);
                        int h = inboxDetail.GetComponentInChildren<UILabel>().height;
                        widthItemChat += h;
                        _height += h;
                        this.yPos = this.yPos - _height / 2 - 10;
                        inboxDetail.transform.localPosition = new Vector3(0, yPos, 0);
                        // Once the summed heights pass 350 the view pins to the bottom so the
                        // latest lines show; otherwise it pins to the top.
                        if (widthItemChat > 350)
                        {
                            ScrollInboxDetail.contentPivot = UIWidget.Pivot.BottomLeft;
                        }
                        else
                        {
                            ScrollInboxDetail.contentPivot = UIWidget.Pivot.TopLeft;
                        }
                        ScrollInboxDetail.ResetPosition();
                        // Only the current line's height is kept, so the next step uses this line
                        // and the next one.
                        _height = inboxDetail.GetComponentInChildren<UILabel>().height;

                        if (i == l - 1)
                        {
                            ScrollInboxDetail.GetComponent<UIPanel>().alpha = 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shrinks the popup and, after the 0.3 second effect, hides its backdrop and resets the
        /// summed heights; the lines themselves are destroyed at once.
        /// </summary>
        public void Click_CLosePopupInboxDetail()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            DialogHelper.PopupEffect(PopupMessage.transform.FindChild("background").gameObject, Vector3.zero, true,
                delegate
                {
                    PopupMessage.transform.FindChild("bg_hide").gameObject.SetActive(false);
                    widthItemChat = 0;
                }, 0.3f);
            this.DestroyMessageDetail();
            this.CallShowBgHideSpam();
        }

        /// <summary>
        /// Destroys every conversation line under the detail scroll view. resettingCate is raised
        /// around the loop so coroutines checking it wait.
        /// </summary>
        private void DestroyMessageDetail()
        {
            lock (ThreadLock)
            {
                this.resettingCate = true;
            }

            ScrollInboxDetail.ResetPosition();
            // Unity destroys objects at the end of the frame, so childCount stays the same during
            // this loop and every child is reached by index.
            for (int i = 0; i < ScrollInboxDetail.transform.childCount; ++i)
            {
                DestroyObject(ScrollInboxDetail.transform.GetChild(i).gameObject);
            }

            lock (ThreadLock)
            {
                this.resettingCate = false;
            }
        }

        /// <summary>
        /// Opens a reply to the sender stored by IECreateInboxDetail, then closes the detail popup.
        /// </summary>
        public void Click_ReplyMessage()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            //tinh nang gui tin nhan cho id
            ReplyInitializer.Instance.CallOpenReplyInbox(this.Uname_sendMail, this.DisplayName, true);
            Click_CLosePopupInboxDetail();
        }

        public void Click_ClosePopupReply()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            // Hides the reply popup's backdrop only after the shrink effect completes.
            DialogHelper.PopupEffect(PopupReplyMessage.transform.FindChild("background").gameObject, Vector3.zero, false,
                delegate
                {
                    PopupReplyMessage.transform.FindChild("bg_hide").gameObject.SetActive(false);
                });
        }

        /// <summary>
        /// Opens a blank new mail, then closes the detail popup.
        /// </summary>
        public void Click_OpenCreateMail()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            ReplyInitializer.Instance.CallOpenCreateInbox();
            Click_CLosePopupInboxDetail();
        }

        /// <summary>
        /// Destroys all message rows and empties lstItemInCate under the lock, so row positions
        /// sent later start again from zero.
        /// </summary>
        private void DestroyItemInCate()
        {
            lock (ThreadLock)
            {
                this.resettingCate = true;
            }

            ScrollItemInCate.ResetPosition();
            for (int i = 0; i < ScrollItemInCate.transform.childCount; ++i)
            {
                DestroyObject(ScrollItemInCate.transform.GetChild(i).gameObject);
            }

            lock (ThreadLock)
            {
                this.lstItemInCate.Clear();
                this.resettingCate = false;
            }
        }

        /// <summary>
        /// Destroys all tabs and empties lstCate. isCreateCate stays false and resetting true
        /// during teardown, then both flip back, so the next category reply can build tabs again.
        /// </summary>
        private void DestroyItemCate()
        {
            lock (ThreadLock)
            {
                this.isCreateCate = false;
                this.resetting = true;
            }

            ScrollCateInbox.ResetPosition();
            for (int i = 0; i < ScrollCateInbox.transform.childCount; ++i)
            {
                DestroyObject(ScrollCateInbox.transform.GetChild(i).gameObject);
            }

            lock (ThreadLock)
            {
                this.lstCate.Clear();
                this.resetting = false;
                this.isCreateCate = true;
            }
        }

        /// <summary>
        /// Shows a pushed chat message through a coroutine.
        /// </summary>
        private void ViewMessagePRX109(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = IEShowContentMailPush(param, end);
            var ienus1 = new IEnumeratorS(ienu, end);
            this.RunViewScript(ienus1, false);
        }

        IEnumerator IEShowContentMailPush(Dictionary<string, object> param, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                // The popup shows the sender in colour markup followed by the message, with reply
                // and ignore buttons; reply goes through Click_ReplyMessage1.
                PopupViewScript.GetInstance().ShowFullPopup("[e6cb7a]" + (string)param["displayname"] + "[-]: " + (string)param["message"], Click_ReplyMessage1, null, "inbox_reply", "lobby_boqua", 1, LangHelper.GetText("message_chat"));

                yield return null;
                end.OnEnd(this);
            }
        }

        /// <summary>
        /// Forwards the reply click to the controller with no parameters.
        /// </summary>
        public void Click_ReplyMessage1()
        {
            this.Controller.OnHandleEvent("Click_ReplyMessage", null);
        }

        private void WrittingMessages(Dictionary<string, object> param)
        {
            // Opens the reply window for the given user, passing false where Click_ReplyMessage
            // passes true.
            ReplyInitializer.Instance.CallOpenReplyInbox((string)param["username"], (string)param["DisplayName"], false);
        }

        /// <summary>
        /// Asks the controller to clear its inbox cache only while the inbox is closed.
        /// </summary>
        public void ClearCacheInbox()
        {
            if (!isOpenInbox)
            {
                this.Controller.OnHandleEvent("ClearCacheInbox", null);
            }
        }

        /// <summary>
        /// Stops any running blocker before starting a new one, so rapid clicks keep the blocker up
        /// until 0.5 seconds after the last click instead of letting an earlier timer hide it
        /// early.
        /// </summary>
        public void CallShowBgHideSpam()
        {
            if (Thread != null)
            {
                StopCoroutine(Thread);
            }
            Thread = ShowBgHideSpam();
            StartCoroutine(Thread);
        }

        public IEnumerator ShowBgHideSpam()
        {
            if (!isdestroyed)
            {
                Bg_HideSpam.SetActive(true);

                yield return new WaitForSeconds(0.5f);
                Bg_HideSpam.SetActive(false);
            }
        }

    }
}
