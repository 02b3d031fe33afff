/*
 * Runs the Facebook invite and share screens: the invite buttons record whether the invite pays
 * coins or spins, block input and pass an event to FBController, and the controller answers
 * through the handlers registered in Awake. Each handler reads its values from a dictionary and
 * runs its work as a one-frame coroutine via RunViewScript. Two dialogs are scaled in and out with
 * DOTween: a reward dialog filled from an FRI3_Response, and a friend-selection list that loads
 * pages as the slider reaches its end. The dialogs share currInviteType, the selection counters
 * and isSendingInvitation, which decides whether closing the list may clear BlockInput and the
 * loading panel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Controller;
using Model;
using Model.Helper;
using UnityEngine;
using View;
using GameProtocol;
using GameProtocol.FRI;
using Model.Object;
using DG.Tweening;


namespace View
{
    /// <summary>
    /// The static instance is assigned in Awake, so GetInstance returns null before that and
    /// returns the last awakened copy if there is more than one.
    /// </summary>
    public class FBViewScript : ViewScript
    {
        /// <summary>
        /// Length in seconds of every open and close scale tween on both dialogs.
        /// </summary>
        private const float SCALE_DURATION = 0.25f;

        public delegate void GetCoinSuccessEventHandler();
        public delegate void GetSpinSuccessEventHandler(int Spin);

        public event GetCoinSuccessEventHandler GetCoinSuccessListener;
        public event GetSpinSuccessEventHandler GetSpinSuccessListener;

        #region CONSTANTS


        /// <summary>
        /// Set by InviteFriendsCoin or InviteFriendsSpin, and again by OpenDialogIE from
        /// response.InviteType (0 gives COIN, anything else SPIN). It decides the reward animation,
        /// which invite buttons show, and whether friends can be toggled.
        /// </summary>
        public enum FBInviteType
        {
            COIN,
            SPIN
        }


        #endregion

        [Header("Others")]
        public UIButton BtnCloseSelector;
        /// <summary>
        /// Active while a request or dialog is open. The response handlers, the dialog close
        /// callbacks and OnApplicationFocus(true) deactivate it again.
        /// </summary>
        public GameObject BlockInput;
        /// <summary>
        /// Shown and hidden only through its alpha, never deactivated.
        /// </summary>
        public UIPanel Loading;

        [Header("Reward")]
        public UIWidget ScaleContent;
        public UIButton BtnCoin;
        public UILabel LblDesContentCoin;
        public UILabel LblCoinPlus;
        public UILabel LblCoinCount;

        public GameObject CoinContent;

        public UIButton BtnSpin;
        public UILabel LblDesContentSpin;
        public UILabel LblSpinCount;

        public GameObject SpinContent;

        private bool isClickGetReward;

        /// <summary>
        /// Defaults to COIN, the first enum value, until an invite or a response sets it.
        /// </summary>
        private FBInviteType currInviteType;

        [Header("Invite")]
        public UIWidget SelectScaleContent;

        public GameObject BtnsInviteCoin;
        public GameObject BtnsInviteSpin;

        //*********** INVITE COIN
        public UIButton BtnInviteCoin;
        public UILabel LblTotalBonus;
        public UIButton BtnSelectAll;
        public UILabel LblSelectAll;

        //*********** INVITE SPIN
        public UIButton BtnInviteSpin;

        /// <summary>
        /// Shows "selected/total" followed by the localized suffix, or "--/--" until the total
        /// arrives.
        /// </summary>
        public UILabel LblFriendInviteCount;
        public UIScrollView FriendScrollView;
        public UISlider FriendSlider;
        /// <summary>
        /// Items spawned from ObjectPool, in display order, across all pages loaded so far. The
        /// list is emptied and its items recycled when the selection dialog finishes closing.
        /// </summary>
        private List<FriendItemScript> friendList = new List<FriendItemScript>();
        public GameObject FriendItemPrf;

        /// <summary>
        /// Can go above friendList.Count, because select-all and spin mode set it to TotalFriends
        /// while later pages are still unloaded.
        /// </summary>
        private int SelectedFriends;
        /// <summary>
        /// Total supplied by the controller through UpdateTotalFriends, not the number of loaded
        /// items.
        /// </summary>
        private int TotalFriends;
        /// <summary>
        /// Bonus per invited friend and the cap on how many invites count toward the bonus. Both
        /// are set only by UpdateCashInviteFriend.
        /// </summary>
        private long CashInviteFriend;
        private int MaxInviteNumer;

        private bool isSelectingAll;
        private bool is_can_invite = true;
        /// <summary>
        /// While true, CloseSelectDialog leaves BlockInput and the loading panel on so the response
        /// handler can clear them.
        /// </summary>
        private bool isSendingInvitation;

        #region MAIN

        /// <summary>
        /// Hold only the most recent handler coroutine. Each handler call overwrites them.
        /// </summary>
        private IEnumerator ienu;
        private IEnumeratorS ienus;
        private static FBViewScript instance;

        /// <summary>
        /// The controller must exist and be started before any handler can be called. That is why
        /// it is created here, ahead of the registrations and before Start.
        /// </summary>
        void Awake()
        {
            instance = this;
            Controller = new FBController();
            Controller.StartController(this);

            // Each handler takes a Dictionary and reads its own keys. A missing key or a value of
            // the wrong type throws at the cast inside the handler.
            RegisterUpdater(new UIUpdateEvent(OpenDialog));
            RegisterUpdater(new UIUpdateEvent(OnCancel));
            RegisterUpdater(new UIUpdateEvent(OnFail));
            RegisterUpdater(new UIUpdateEvent(OnFailAndClose));
            RegisterUpdater(new UIUpdateEvent(OnSuccess));
            RegisterUpdater(new UIUpdateEvent(InvitedAllToday));
            RegisterUpdater(new UIUpdateEvent(LogToPhone));
            RegisterUpdater(new UIUpdateEvent(OpenSelectDialog));
            RegisterUpdater(new UIUpdateEvent(ShowLoading));
            RegisterUpdater(new UIUpdateEvent(UpdateCashInviteFriend));
            RegisterUpdater(new UIUpdateEvent(UpdateTotalFriends));
            RegisterUpdater(new UIUpdateEvent(ShowNextFriendPage));
            RegisterUpdater(new UIUpdateEvent(SetCanInvite));

            isClickGetReward = true;
        }

        /// <summary>
        /// EventDelegate.Set replaces any delegates already on each list. Both reward buttons share
        /// GetReward, and both invite buttons share SendInvitation, which rely on currInviteType to
        /// tell coin from spin.
        /// </summary>
        void Start()
        {
            EventDelegate.Set(BtnCloseSelector.onClick, new EventDelegate.Callback(CloseSelectDialog));

            EventDelegate.Set(BtnCoin.onClick, new EventDelegate.Callback(GetReward));
            EventDelegate.Set(BtnSpin.onClick, new EventDelegate.Callback(GetReward));

            EventDelegate.Set(FriendSlider.onChange, new EventDelegate.Callback(FriendSliderChange));
            EventDelegate.Set(BtnSelectAll.onClick, new EventDelegate.Callback(ToggleSelectAll));

            EventDelegate.Set(BtnInviteCoin.onClick, new EventDelegate.Callback(SendInvitation));
            EventDelegate.Set(BtnInviteSpin.onClick, new EventDelegate.Callback(SendInvitation));
        }

        #endregion

        #region GET/SET

        public static FBViewScript GetInstance()
        {
            return instance;
        }

        #endregion

        #region UNITY EVENTs

        /// <summary>
        /// Does nothing while the Facebook SDK is uninitialized. Otherwise input stays blocked
        /// until a controller response or a dialog close clears it.
        /// </summary>
        public void InviteFriendsCoin()
        {
            if (!FB.IsInitialized)
            {
                return;
            }

            BlockInput.SetActive(true);

            // Hides the spin invite buttons ahead of the selection dialog. OpenSelectDialog sets
            // both button groups again from currInviteType.
            BtnsInviteSpin.SetActive(false);

            currInviteType = FBInviteType.COIN;

            Dictionary<string, object> param = new Dictionary<string, object>();
            // The controller receives the enum value itself, not a string or int.
            param.Add("type", FBInviteType.COIN);

            Controller.OnHandleEvent("TryToInviteFBFriend", param);
        }

        /// <summary>
        /// Same guard and blocking as the invite methods, but the event carries no parameters.
        /// </summary>
        public void ShareFeed()
        {
            if (!FB.IsInitialized)
            {
                return;
            }

            BlockInput.SetActive(true);

            Controller.OnHandleEvent("ShareFeed", null);
        }

        /// <summary>
        /// Mirrors InviteFriendsCoin with SPIN, except that it shows the spin invite buttons.
        /// </summary>
        public void InviteFriendsSpin()
        {
            if (!FB.IsInitialized)
            {
                return;
            }

            BlockInput.SetActive(true);

            BtnsInviteSpin.SetActive(true);

            currInviteType = FBInviteType.SPIN;

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("type", FBInviteType.SPIN);

            Controller.OnHandleEvent("TryToInviteFBFriend", param);
        }

        //*********** GET REWARD

        void GetReward()
        {
            // Only the coin reward plays the gold-rain animation, at the origin. Both cases then
            // close the reward dialog.
            switch (currInviteType)
            {
                case FBInviteType.COIN:
                    AnimationViewScript.Instance.ShowAnimation(AnimationViewScript.AnimationType.GOLD_RAIN, Vector3.zero);
                    break;

                case FBInviteType.SPIN:
                    break;
            }

            CloseRewardDialog();
        }

        //*********** SELECT FRIENDS

        void FriendSliderChange()
        {
            // The exact comparison means only the slider's end value triggers a request, and each
            // return to the end asks for another page. Resetting the slider to 0 in
            // CloseSelectDialog does not trigger one.
            if (FriendSlider.value == 1f)
            {
                Controller.OnHandleEvent("RequestNextFriendPage", null);
            }
        }

        /// <summary>
        /// Flips between select-all and deselect-all. The flag flips even when no items are loaded,
        /// and the bonus label is then rewritten below.
        /// </summary>
        void ToggleSelectAll()
        {
            if (friendList.Count > 0)
            {
                if (isSelectingAll)
                {
                    for (int i = 0; i < friendList.Count; i++)
                    {
                        friendList[i].ToggleManual(false);
                    }

                    // After the loop the count is assigned directly, whatever the items' toggle
                    // callbacks did.
                    SelectedFriends = 0;
                    LblFriendInviteCount.text = SelectedFriends + "/" + TotalFriends + " " + LangHelper.GetText("lobby_invite_friend_number");
                    LblTotalBonus.text = "+0";
                    LblSelectAll.text = LangHelper.GetText("lobby_invite_friend_all");
                }
                else
                {
                    for (int i = 0; i < friendList.Count; i++)
                    {
                        friendList[i].ToggleManual(true);
                    }

                    // Counts all friends, including pages not yet loaded.
                    SelectedFriends = TotalFriends;
                    LblFriendInviteCount.text = SelectedFriends + "/" + TotalFriends + " " + LangHelper.GetText("lobby_invite_friend_number");
                    long totalCash = 0;
                    // Above 50 friends the bonus uses the cap. For example, 30 friends at 100 each
                    // gives 30 × 100 = +3000. MaxInviteNumer is int and CashInviteFriend is long,
                    // so the product is computed in long.
                    if (TotalFriends > 50)
                    {
                        totalCash = MaxInviteNumer * CashInviteFriend;
                    }
                    else
                    {
                        totalCash = TotalFriends * CashInviteFriend;
                    }

                    LblTotalBonus.text = "+" + MoneyHelper.FormatRelativelyWithoutUnit(totalCash);

                    LblSelectAll.text = LangHelper.GetText("lobby_invite_friend_deselect_all");
                }
            }
            // When this leaves isSelectingAll true, the label is set again from MaxInviteNumer ×
            // CashInviteFriend. For example, a cap of 50 at 100 each displays +5000 whatever
            // TotalFriends is.
            isSelectingAll = !isSelectingAll;

            long a = 0;
            if(isSelectingAll)
            {
                a = MaxInviteNumer * CashInviteFriend;
                Debug.LogError("SELECTED ALL : " + isSelectingAll.ToString() + " - " + CashInviteFriend);
                LblTotalBonus.text = "+" + MoneyHelper.FormatRelativelyWithoutUnit(a);
            }
        }

        /// <summary>
        /// Does nothing when no friend is selected, so the dialog stays open.
        /// </summary>
        void SendInvitation()
        {
            if (SelectedFriends <= 0)
            {
                return;
            }

            ShowLoading(true);

            BlockInput.SetActive(true);

            // Must be set before CloseSelectDialog, whose completion callback checks it to keep
            // BlockInput and the loading panel on.
            isSendingInvitation = true;

            // The close tween finishes SCALE_DURATION later, so friendList is still intact for the
            // loop below and is only recycled afterward.
            CloseSelectDialog();

            List<string> uids = new List<string>();
            List<string> names = new List<string>();

            // Only loaded, selected items are collected, and the two lists stay index-aligned (id
            // i matches name i). Unloaded friends reach the controller only through the
            // is_selected_all flag.
            for (int i = 0; i < friendList.Count; i++)
            {
                if (friendList[i].isSelected)
                {
                    uids.Add(friendList[i].userID);
                    names.Add(friendList[i].Name.text);

                    Debug.Log(friendList[i].userID);
                }
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("names", names.ToArray());
            param.Add("toID", uids.ToArray());
            param.Add("is_selected_all", isSelectingAll);

            Controller.OnHandleEvent("SendInvitation", param);
        }

        #endregion

        #region METHODs

        //*********** ON CANCEL

        void OnCancel(Dictionary<string, object> param)
        {
            // Handler pattern shared by every Dictionary handler below: build an OnIEnumeratorEnd,
            // wrap the coroutine with it in IEnumeratorS and run it. The coroutine does its work,
            // waits one frame, then calls end.OnEnd(this).
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();

            ienu = OnCancelIE(end);

            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus, false);
        }

        /// <summary>
        /// Ends a pending invite without a popup, undoing the loading panel and input block.
        /// </summary>
        IEnumerator OnCancelIE(OnIEnumeratorEnd end)
        {
            isSendingInvitation = false;
            ShowLoading(false);

            BlockInput.SetActive(false);

            yield return null;
            end.OnEnd(this);
        }

        //*********** ON FAIL


        void OnFail(Dictionary<string, object> param)
        {
            Debug.Log("f1");
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            Debug.Log("f2");
            // param must hold a string under "msg", otherwise the lookup or the cast throws before
            // any coroutine starts.
            string msg = (string)param["msg"];
            Debug.Log("f3");
            ienu = OnFailIE(msg, end);
            Debug.Log("f4");
            ienus = new IEnumeratorS(ienu, end);
            Debug.Log("f5");
            RunViewScript(ienus, false);
            Debug.Log("f6");
        }

        /// <summary>
        /// Clears the sending state, the loading panel and the input block, then shows msg in an
        /// alert with no close callback.
        /// </summary>
        IEnumerator OnFailIE(string msg, OnIEnumeratorEnd end)
        {
            Debug.Log("g1");
            isSendingInvitation = false;
            ShowLoading(false);

            BlockInput.SetActive(false);
            Debug.Log("g2");
            PopupViewScript.GetInstance().ShowAlertPopup(msg, null, "ok_default", -1);
            Debug.Log("g3");
            yield return null;
            Debug.Log("g4");
            end.OnEnd(this);
            Debug.Log("g5");
        }

        //*********** ON FAIL AND CLOSE

        void OnFailAndClose(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();

            // Same "msg" requirement as OnFail.
            string msg = (string)param["msg"];

            ienu = OnFailAndCloseIE(msg, end);

            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus, false);
        }

        IEnumerator OnFailAndCloseIE(string msg, OnIEnumeratorEnd end)
        {
            isSendingInvitation = false;
            ShowLoading(false);

            BlockInput.SetActive(false);

            // Unlike OnFail, the popup's OK button also closes the reward dialog.
            PopupViewScript.GetInstance().ShowAlertPopup(msg, new OnButtonClick(CloseRewardDialog), "ok_default", -1);

            yield return null;
            end.OnEnd(this);
        }

        //*********** ON SUCCESS

        void OnSuccess(Dictionary<string, object> param)
        {
            LogToPhone("c1");
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            LogToPhone("c2");
            // Same "msg" requirement as OnFail.
            string msg = (string)param["msg"];
            LogToPhone("c3");
            ienu = OnSuccessIE(msg, end);
            LogToPhone("c4");
            ienus = new IEnumeratorS(ienu, end);
            LogToPhone("c5");
            RunViewScript(ienus, false);
            LogToPhone("c6");
        }

        /// <summary>
        /// Same cleanup as OnFailIE, with msg shown in a plain alert.
        /// </summary>
        IEnumerator OnSuccessIE(string msg, OnIEnumeratorEnd end)
        {
            LogToPhone("d1");
            isSendingInvitation = false;
            ShowLoading(false);
            BlockInput.SetActive(false);
            LogToPhone("d2");
            PopupViewScript.GetInstance().ShowAlertPopup(msg, null, "ok_default", -1);
            LogToPhone("d3");
            yield return null;
            LogToPhone("d4");
            end.OnEnd(this);
            LogToPhone("d5");
        }

        //*********** INVITED ALL TODAY

        void InvitedAllToday(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();

            ienu = InvitedAllTodayIE(end);

            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus, false);
        }

        /// <summary>
        /// The popup text comes from localization, and its OK button closes the selection dialog
        /// through InvitedAllClose.
        /// </summary>
        IEnumerator InvitedAllTodayIE(OnIEnumeratorEnd end)
        {
            isSendingInvitation = false;
            ShowLoading(false);

            BlockInput.SetActive(false);

            PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("lobby_invite_done_today"), new OnButtonClick(InvitedAllClose), "ok_default", -1);

            yield return null;
            end.OnEnd(this);
        }

        void InvitedAllClose()
        {
            CloseSelectDialog();
        }

        //*********** OPEN DIALOG

        void OpenDialog(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();

            // param must hold an FRI3_Response under "response".
            FRI3_Response response = (FRI3_Response)param["response"];

            ienu = OpenDialogIE(response, end);

            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus, false);
        }

        IEnumerator OpenDialogIE(FRI3_Response response, OnIEnumeratorEnd end)
        {
            isSendingInvitation = false;
            ShowLoading(false);
            Debug.Log("OpenDialogIE: type " + response.InviteType);
            // The coin branch stores TotalAfterBonus as the silver balance and refreshes the
            // footer with gold and silver. The spin branch passes it, cast to int, as the new spin
            // total. currInviteType is set first so a later GetReward matches the dialog that is
            // shown.
            if (response.InviteType == 0)
            {
                currInviteType = FBInviteType.COIN;

                ClientHelper.UserInfo.CASH_SILVER = response.TotalAfterBonus;

                FooterViewScript.Instance.UpdateMoneyUser(ClientHelper.UserInfo.CASH_GOLD, ClientHelper.UserInfo.CASH_SILVER);

                OpenDialogCoin(response);
            }
            else
            {
                currInviteType = FBInviteType.SPIN;

                LuckyDayViewScript.Instance.UpdateTotalSpin((int)response.TotalAfterBonus);

                OpenDialogSpin(response);
            }

            yield return null;
            end.OnEnd(this);
        }

        void OpenDialogCoin(FRI3_Response response)
        {
            CoinContent.SetActive(true);
            SpinContent.SetActive(false);

            LblDesContentCoin.text = response.ErrorMsg;
            // -1 marks an unknown Facebook total. For example, 3 invited of 120 shows "3/120 "
            // plus the suffix, while -1 shows "3 " plus the suffix.
            if (response.TotalFriendsFacebook != -1)
            {
                LblCoinCount.text = response.NumInvitedFriends + "/" + response.TotalFriendsFacebook + " " + LangHelper.GetText("lobby_invite_friend_number");
            }
            else
            {
                LblCoinCount.text = response.NumInvitedFriends + " " + LangHelper.GetText("lobby_invite_friend_number");
            }
            // A zero bonus leaves the label empty instead of showing "+0".
            if (response.BonusInviteFriendFB != 0)
            {
                LblCoinPlus.text = "+" + MoneyHelper.FormatRelativelyWithoutUnit(response.BonusInviteFriendFB);
            }
            else
            {
                LblCoinPlus.text = string.Empty;
            }

            // When Update is false the button is dimmed to half alpha and its collider is
            // disabled, so it receives no clicks and the reward cannot be taken from this dialog.
            if (response.Update == false)
            {
                BtnCoin.GetComponent<UISprite>().alpha = 0.5f;
                BtnCoin.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                BtnCoin.GetComponent<UISprite>().alpha = 1f;
                BtnCoin.GetComponent<BoxCollider>().enabled = true;
            }

            OpenRewardDialog();
        }

        void OpenDialogSpin(FRI3_Response response)
        {
            SpinContent.SetActive(true);
            CoinContent.SetActive(false);

            LblDesContentSpin.text = response.ErrorMsg;

            // Same count formatting as OpenDialogCoin. The spin dialog has no bonus label.
            if (response.TotalFriendsFacebook != -1)
            {
                LblSpinCount.text = response.NumInvitedFriends + "/" + response.TotalFriendsFacebook + " " + LangHelper.GetText("lobby_invite_friend_number");
            }
            else
            {
                LblSpinCount.text = response.NumInvitedFriends + " " + LangHelper.GetText("lobby_invite_friend_number");
            }


            if (response.Update == false)
            {
                BtnSpin.GetComponent<UISprite>().alpha = 0.5f;
                BtnSpin.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                BtnSpin.GetComponent<UISprite>().alpha = 1f;
                BtnSpin.GetComponent<BoxCollider>().enabled = true;
            }

            OpenRewardDialog();
        }

        /// <summary>
        /// Starts at 0.1 scale and grows to full size with OutBack, which overshoots slightly
        /// before settling. Input stays blocked until CloseRewardDialog completes.
        /// </summary>
        void OpenRewardDialog()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            ScaleContent.alpha = 1f;
            ScaleContent.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

            BlockInput.SetActive(true);

            DOTween.To(() =>
            {
                return ScaleContent.transform.localScale;
            }, x =>
            {
                ScaleContent.transform.localScale = x;
            }, Vector3.one, SCALE_DURATION).SetEase(Ease.OutBack).OnComplete(() =>
            {

            });
        }

        /// <summary>
        /// Shrinks to zero with InBack. On completion it hides the dialog by alpha, restores scale
        /// one, and clears the input block and the loading panel.
        /// </summary>
        void CloseRewardDialog()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            DOTween.To(() =>
            {
                return ScaleContent.transform.localScale;
            }, x =>
            {
                ScaleContent.transform.localScale = x;
            }, Vector3.zero, SCALE_DURATION).SetEase(Ease.InBack).OnComplete(() =>
            {
                ScaleContent.alpha = 0f;
                ScaleContent.transform.localScale = Vector3.one;

                BlockInput.SetActive(false);

                ShowLoading(false);

                isClickGetReward = true;
            });
        }

        //*********** OPEN SELECT DIALOG 

        void OpenSelectDialog(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();

            ienu = OpenSelectDialogIE(end);

            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus, false);
        }

        /// <summary>
        /// Runs the dialog reset on the controller's request, then waits one frame before ending.
        /// </summary>
        IEnumerator OpenSelectDialogIE(OnIEnumeratorEnd end)
        {
            OpenSelectDialog();

            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Resets the counters and labels for a fresh list. The real total arrives later through
        /// UpdateTotalFriends. Items from the previous opening are expected to have been recycled
        /// by CloseSelectDialog.
        /// </summary>
        void OpenSelectDialog()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            SelectedFriends = 0;
            TotalFriends = 0;

            isSelectingAll = false;
            isSendingInvitation = false;

            LblFriendInviteCount.text = "--/--";
            LblTotalBonus.text = "+0";

            FriendScrollView.ResetPosition();

            SelectScaleContent.alpha = 1f;
            SelectScaleContent.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

            BlockInput.SetActive(true);

            Debug.Log("OpenSelectDialog: type " + currInviteType);

            switch (currInviteType)
            {
                case FBInviteType.COIN:
                    BtnsInviteCoin.SetActive(true);
                    BtnsInviteSpin.SetActive(false);

                    LblSelectAll.text = LangHelper.GetText("lobby_invite_friend_all");
                    break;

                case FBInviteType.SPIN:
                    BtnsInviteCoin.SetActive(false);
                    BtnsInviteSpin.SetActive(true);

                    // In spin mode every friend counts as selected, so items added by
                    // ShowNextFriendPage are forced on.
                    isSelectingAll = true;
                    break;
            }

            DOTween.To(() =>
            {
                return SelectScaleContent.transform.localScale;
            }, x =>
            {
                SelectScaleContent.transform.localScale = x;
            }, Vector3.one, SCALE_DURATION).SetEase(Ease.OutBack).OnComplete(() =>
            {

            });
        }

        /// <summary>
        /// Work in the completion callback waits until the dialog is fully shrunk. Items are
        /// removed from the end backward so RemoveAt never shifts an index still to be visited, and
        /// each item is returned to ObjectPool instead of destroyed.
        /// </summary>
        void CloseSelectDialog()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            DOTween.To(() =>
            {
                return SelectScaleContent.transform.localScale;
            }, x =>
            {
                SelectScaleContent.transform.localScale = x;
            }, Vector3.zero, SCALE_DURATION).SetEase(Ease.InBack).OnComplete(() =>
            {
                FriendSlider.value = 0f;
                SelectScaleContent.alpha = 0f;
                SelectScaleContent.transform.localScale = Vector3.one;

                // While an invitation is being sent, the block and loading panel stay up for the
                // response handler to clear.
                if (!isSendingInvitation)
                {
                    BlockInput.SetActive(false);

                    ShowLoading(false);
                }

                Debug.Log("friendList C: " + friendList.Count);

                for (int i = friendList.Count - 1; i >= 0; i--)
                {
                    GameObject go = friendList[i].gameObject;
                    friendList.RemoveAt(i);
                    ObjectPool.Recycle(go);
                }

                FriendScrollView.ResetPosition();
            });
        }

        //*********** SHOW/ HIDE LOADING

        void ShowLoading(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();

            // param must hold a bool under "show". A missing key or a non-bool value throws.
            bool isShow = (bool)param["show"];

            ienu = ShowLoadingIE(isShow, end);

            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus, false);
        }

        IEnumerator ShowLoadingIE(bool isShow, OnIEnumeratorEnd end)
        {
            ShowLoading(isShow);

            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Toggles the loading panel through alpha only. Called directly from many places as well
        /// as through the handler.
        /// </summary>
        void ShowLoading(bool isShow)
        {
            Debug.Log("ShowLoading: " + isShow);
            if (isShow)
            {
                this.Loading.alpha = 1f;
            }
            else
            {
                this.Loading.alpha = 0f;
            }
        }

        //*********** TEST Logging

        void LogToPhone(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();

            // param must hold a string under "msg".
            string msg = (string)param["msg"];

            ienu = LogToPhoneIE(msg, end);

            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus, false);
        }

        IEnumerator LogToPhoneIE(string msg, OnIEnumeratorEnd end)
        {
            LogToPhone(msg);

            yield return null;
            end.OnEnd(this);
        }

        void LogToPhone(string msg)
        {
        }

        //*********** UPDATE CASH INVITE FRIEND

        void UpdateCashInviteFriend(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();

            // Unboxing requires the exact types: "CashInviteFriend" must be a boxed long and
            // "MaxInviteFriend" a boxed int. A boxed int under the first key would throw
            // InvalidCastException.
            long cash = (long)param["CashInviteFriend"];
            int max_invite_number = (int)param["MaxInviteFriend"];

            ienu = UpdateCashInviteFriendIE(cash, max_invite_number, end);

            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus, false);
        }

        IEnumerator UpdateCashInviteFriendIE(long cash, int max_invite_number, OnIEnumeratorEnd end)
        {
            UpdateCashInviteFriend(cash, max_invite_number);

            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Stores the values only. Labels showing a bonus pick them up on their next update.
        /// </summary>
        void UpdateCashInviteFriend(long cash, int max_invite_number)
        {
            Debug.LogWarning("UPDATE CASH INVITE FRIEND --------------------------------");

            CashInviteFriend = cash;
            MaxInviteNumer = max_invite_number;
        }

        //*********** UPDATE TOTAL FRIENDS

        void UpdateTotalFriends(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();

            // "totalFriends" must be a boxed int.
            int total = (int)param["totalFriends"];

            ienu = UpdateTotalFriendsIE(total, end);

            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus, false);
        }

        IEnumerator UpdateTotalFriendsIE(int total, OnIEnumeratorEnd end)
        {
            UpdateTotalFriends(total);

            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Refreshes the counter with the current selection. For example, 0 selected of 75 shows
        /// "0/75 " plus the suffix.
        /// </summary>
        void UpdateTotalFriends(int total)
        {
            TotalFriends = total;

            LblFriendInviteCount.text = SelectedFriends + "/" + total + " " + LangHelper.GetText("lobby_invite_friend_number");
        }

        //*********** SHOW NEXT FRIEND PAGE

        void ShowNextFriendPage(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();

            // "friends" must be an array of FacebookHelper.FacebookInvitableFriend. An empty array
            // adds nothing but still refreshes the slider.
            FacebookHelper.FacebookInvitableFriend[] friends = (FacebookHelper.FacebookInvitableFriend[])param["friends"];

            ienu = ShowNextFriendPageIE(friends, end);

            ienus = new IEnumeratorS(ienu, end);
            RunViewScript(ienus, false);
        }

        IEnumerator ShowNextFriendPageIE(FacebookHelper.FacebookInvitableFriend[] friends, OnIEnumeratorEnd end)
        {
            ShowNextFriendPage(friends);

            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Appends one page below the items already loaded. Each item is placed at y = -(previous
        /// count + i) × height, so with 20 loaded items 80 high, the first new item goes to -1600.
        /// </summary>
        void ShowNextFriendPage(FacebookHelper.FacebookInvitableFriend[] friends)
        {
            int totalItemAdded = friendList.Count;

            // The per-item bonus text is the raw number with a plus sign, not formatted by
            // MoneyHelper.
            string cashBonus = "+" + CashInviteFriend;

            for (int i = 0; i < friends.Length; i++)
            {
                FriendItemScript item = ObjectPool.Spawn(FriendItemPrf, FriendScrollView.transform).GetComponent<FriendItemScript>();
                item.gameObject.layer = FriendScrollView.gameObject.layer;
                item.transform.localPosition = new Vector3(0, -(totalItemAdded + i) * item.GetHeight(), 0);
                item.Name.text = friends[i].FacebookName;
                item.userID = friends[i].Id;
                item.Bonus.alpha = 1f;
                item.SilverCoin.alpha = 1f;

                switch (currInviteType)
                {
                    case FBInviteType.COIN:
                        item.Bonus.text = cashBonus;
                        // Keeps SelectedFriends and the select-all state in step with each toggle.
                        // Reaching TotalFriends switches the button to deselect-all, and any
                        // deselection switches it back. The bonus uses the cap above 50 selections
                        // or under select-all. Otherwise it is selections × cash, so 3 at 500
                        // gives +1500.
                        item.OnToggle = new Action<bool>(obj =>
                        {
                            if (obj)
                            {
                                SelectedFriends++;
                                if (SelectedFriends == TotalFriends)
                                {
                                    isSelectingAll = true;
                                    LblSelectAll.text = LangHelper.GetText("lobby_invite_friend_deselect_all");
                                }
                            }
                            else
                            {
                                SelectedFriends--;
                                if (isSelectingAll)
                                {
                                    isSelectingAll = false;
                                    LblSelectAll.text = LangHelper.GetText("lobby_invite_friend_all");
                                }
                            }

                            LblFriendInviteCount.text = SelectedFriends + "/" + TotalFriends + " " + LangHelper.GetText("lobby_invite_friend_number");

                            {
                                long totalCash = 0;
                                if (SelectedFriends > 50 || isSelectingAll)
                                {
                                    totalCash = (MaxInviteNumer * CashInviteFriend);
                                }
                                else
                                {
                                    totalCash = (SelectedFriends * CashInviteFriend);
                                }
                                Debug.LogError("SELECTED ALL : " + isSelectingAll.ToString());
                                LblTotalBonus.text = "+" + MoneyHelper.FormatRelativelyWithoutUnit(totalCash);
                            }
                        });
                        item.EnableToggle();

                        // New items copy the current select-all state, so a page loaded after
                        // select-all arrives already selected.
                        if (isSelectingAll)
                        {
                            item.ToggleManual(true);
                        }
                        else
                        {
                            item.ToggleManual(false);
                        }
                        break;

                    // Spin invites cannot be changed one by one: each item is forced on, locked
                    // and shown without a bonus, and the count is pinned to TotalFriends.
                    case FBInviteType.SPIN:
                        item.ToggleManual(true);
                        item.DisableToggle();
                        item.Bonus.alpha = 0f;
                        item.SilverCoin.alpha = 0f;

                        SelectedFriends = TotalFriends;
                        LblFriendInviteCount.text = SelectedFriends + "/" + TotalFriends + " " + LangHelper.GetText("lobby_invite_friend_number");
                        break;
                }

                friendList.Add(item);
            }



            // Refreshes the slider after the list has grown.
            this.FriendSlider.ForceUpdate();
        }

        //*********** SET CAN INVITE
        void SetCanInvite(Dictionary<string, object> param)
        {
        }

        #endregion

        #region PAUSE/ QUIT

        /// <summary>
        /// Unity calls this with true when the application regains focus. Input is unblocked then
        /// even if a request or dialog is still pending.
        /// </summary>
        void OnApplicationFocus(bool focusStatus)
        {
            if (focusStatus)
            {
                BlockInput.SetActive(false);
            }
        }

        #endregion
    }
}
