/*
 * Renders a betting-table scene and passes player input on to a BettingController. Awake registers
 * a long list of handler methods with RegisterUpdater, then creates and starts the controller.
 * Each handler receives a string-keyed parameter dictionary. Most handlers wrap a coroutine in an
 * IEnumeratorS, paired with an OnIEnumeratorEnd the coroutine signals when it finishes, and pass
 * it to RunViewScript. Button callbacks work the other way, calling Controller.OnHandleEvent with
 * an event name and, where needed, a parameter dictionary. Start caches the sibling view
 * singletons, hooks purchase and jackpot callbacks, and sizes the result-history footer to the
 * screen width, which fixes how many history nodes the history handlers may fill; Update polls the
 * accelerometer while a shake is armed and starts queued avatar downloads one at a time.
 */
using DG.Tweening;
using Model.Helper;
using Model.Object;
using Network;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace View
{
    public class BettingViewScript : SceneScript
    {
        /// <summary>
        /// Assigned in Awake, so it refers to the most recently awakened instance of this view.
        /// </summary>
        public static BettingViewScript Instance;
        public UILabel TableInfoLabel;
        public UILabel UserCashLabel;
        public UILabel UserCashLabelMasterView;
        public UILabel UserTotalBettingCashLabel;
        public UILabel TotalPlayerBetLabel;
        public UILabel EvenMoneyLabel;
        public UILabel OddMoneyLabel;
        public UILabel LeftStandingPlayer;
        public UILabel RightStandingPlayer;

        /// <summary>
        /// Root of the countdown display: StartTimeCountdown takes the first UILabel found in its
        /// children for the seconds text, and SetVisibleTimeCountdownThread switches the whole
        /// object on or off.
        /// </summary>
        public GameObject CountDown;
        /// <summary>
        /// CountDownTime sets its fill to remaining time divided by total time, so it starts full
        /// at 1 and drains toward 0 as the countdown runs.
        /// </summary>
        [Header("Vòng sáng đếm lùi")]
        public UISprite CountDownCircle;


        public UISprite FooterBackground;
        public UISprite FooterHistoryBackground;

        public GameObject DarkenBackground;

        /// <summary>
        /// Shown and hidden by ShowPhoneIconThread together with is_can_handle_shake, so the icon
        /// is visible exactly while Update is listening for a shake.
        /// </summary>
        public GameObject ShakePhoneIcon;
        /// <summary>
        /// BowlClick checks whether this guide is active, so taps on PlateFake reach the controller
        /// only while the guide is showing.
        /// </summary>
        [Header("Gợi ý mở bát")]
        public GameObject OpenBowlGuide;

        /// <summary>
        /// Indexed by slot index in ShowTotalBetOnSlotThread; each entry must have a child named
        /// "Money" that carries a UILabel, or the lookup there fails.
        /// </summary>
        public GameObject[] TotalBetOnSoldSlotLabels;
        /// <summary>
        /// Indexed by slot index in ShowTextOnSoldSlotThread; each entry must have a child named
        /// "TextOnSlot" that carries a UILabel.
        /// </summary>
        public GameObject[] TextOnSoldSlotLabels;
        /// <summary>
        /// Shows the count of results equal to 0 among the history nodes currently displayed;
        /// UpdateMatchResultThread parses this text back to an int, so it must always hold plain
        /// digits.
        /// </summary>
        public UILabel FooterHistoryEvenNumberLabel;
        public UILabel FooterHistoryOddNumberLabel;

        /// <summary>
        /// Start deactivates the last two or three entries depending on screen width and indexes
        /// from the end, so the list needs at least three items when the footer width falls between
        /// 900 and 1010.
        /// </summary>
        [Header("Các đường kẻ dọc trong history ( > 2 )")]
        public List<GameObject> ListHorizontalLineInFooterHistory = new List<GameObject>();

        /// <summary>
        /// Results fill these from index 0 upward; alpha 0 marks an empty node, and nodes
        /// deactivated in Start are skipped by both history handlers.
        /// </summary>
        [Header("Các node của history footer")]
        public UISprite[] HistoryNode;

        /// <summary>
        /// Visible only while DealerShakeBowlThread runs; it swaps in for PlateFake and plays the
        /// animation named in shake_bowl_animation_name.
        /// </summary>
        public SkeletonAnimation BowlToShake;

        /// <summary>
        /// Receives BowlClick taps (hooked in Start) and is the object moved and scaled by the zoom
        /// handlers; it is hidden while the shake animation plays.
        /// </summary>
        public GameObject PlateFake;
        /// <summary>
        /// Tweened to a random offset and faded out when the bowl opens, and tweened back to (-1.2,
        /// 8.6) with full alpha when it closes or zooms in.
        /// </summary>
        public GameObject BowlFake;

        /// <summary>
        /// One sprite per dice value, coloured in MasterOpenBowlThread and raised or lowered in
        /// depth with the plate during zoom.
        /// </summary>
        [Header("Các node nằm trong bát giữa bàn")]
        public UISprite[] nodes;

        [Header("Prefab tiền làm hiệu ứng thắng thua")]
        public Object WinCashPrefab;

        [Header("Prefab tiền làm hiệu ứng thắng thua")]
        public Object LoseCashPrefab;

        public UITexture[] ListHelpImage;
        public UIScrollView HelpScrollView;

        /// <summary>
        /// Holds the most recent IEnumeratorS built by handlers that store it here instead of in a
        /// local variable; each such call overwrites the previous one.
        /// </summary>
        private IEnumeratorS ies;

        /// <summary>
        /// Kept so StartTimeCountdown can stop the running countdown before starting a new one;
        /// without that, two CountDownTime loops would fight over remain_time and the label.
        /// </summary>
        private Coroutine count_down_ie;
        private Coroutine handle_shake_bow_ie;

        /// <summary>
        /// Tracks money labels that are still animating; each one is removed from this list right
        /// before it is destroyed.
        /// </summary>
        private List<GameObject> ListMoneyAniamtion = new List<GameObject>();
        /// <summary>
        /// Whole seconds left in the current countdown, rounded each frame by CountDownTime, reset
        /// to 0 on each start, and sent with shake events and UpdateTimeCountdown.
        /// </summary>
        private int remain_time;
        /// <summary>
        /// Sprite used for a result or dice value of 0; any other value gets
        /// white_node_sprite_name.
        /// </summary>
        private string red_node_sprite_name = "red_node";
        private string white_node_sprite_name = "white_node";
        /// <summary>
        /// Duration in seconds for the next countdown, written by SetTimeCountdown and read only
        /// when StartTimeCountdown launches CountDownTime.
        /// </summary>
        private float total_time_count_down;
        /// <summary>
        /// Assigned to BowlToShake.AnimationName while shaking and replaced with an empty string
        /// afterwards.
        /// </summary>
        private string shake_bowl_animation_name = "Lac";

        private BettingSlotViewScript betting_slot_ins;
        private XocDiaNotificationViewScript notification_ingame_ins;
        private XocDiaPlayerManagerViewScript player_manager_ins;
        private XocDiaButtonViewScript button_ins;
        private AnimationViewScript animation_ins;

        /// <summary>
        /// Number of history nodes that may be filled, chosen in Start from the footer width; it is
        /// 0 on the narrowest layout, so UpdateHistoryResultThread then fills nothing.
        /// </summary>
        private int total_history_node;
        /// <summary>
        /// Set by ShowPhoneIconThread and cleared by Update after the first strong shake, so one
        /// shake sends only one EventShakeBowlManualy event.
        /// </summary>
        private bool is_can_handle_shake;
        private bool is_out_of_money;

        /// <summary>
        /// False while AntiSpam was last told is_show = true; EventSitdownClicked ignores taps
        /// during that time.
        /// </summary>
        private bool actionable = true;
        /// <summary>
        /// Registers every handler first and only then creates and starts the controller, so any
        /// update the controller raises while starting already has a registered method. Multi-touch
        /// is turned off and the screen is kept awake for the whole scene.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            Input.multiTouchEnabled = false;
            Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
            RegisterUpdater(new UIUpdateEvent(AntiSpam));
            RegisterUpdater(new UIUpdateEvent(SetEnableChatIngameButton));
            RegisterUpdater(new UIUpdateEvent(RotatePlayerInTable));
            RegisterUpdater(new UIUpdateEvent(ResetPositionAfterRotate));
            RegisterUpdater(new UIUpdateEvent(EventMenuClicked));
            RegisterUpdater(new UIUpdateEvent(ClearAllSlots));
            RegisterUpdater(new UIUpdateEvent(ClearAllPlayer));
            RegisterUpdater(new UIUpdateEvent(ViewGetListMoneyLevel));
            RegisterUpdater(new UIUpdateEvent(FillChipWhenReconnect));
            RegisterUpdater(new UIUpdateEvent(FillInforOnPot));
            RegisterUpdater(new UIUpdateEvent(ClearChipOnSlot));
            RegisterUpdater(new UIUpdateEvent(UpdateHistoryResult));
            RegisterUpdater(new UIUpdateEvent(UpdateMatchResult));
            RegisterUpdater(new UIUpdateEvent(ThrowChipsToPot));
            RegisterUpdater(new UIUpdateEvent(BankersThrowChipToSlots));
            RegisterUpdater(new UIUpdateEvent(GatherChipsFromSlotToPlayer));
            RegisterUpdater(new UIUpdateEvent(ShowLoginOnDiffrentDeviceDialog));
            RegisterUpdater(new UIUpdateEvent(ShowErrorDialog));
            RegisterUpdater(new UIUpdateEvent(ShowErrorDialogAndQuitTable));
            RegisterUpdater(new UIUpdateEvent(ShowConfirmSellSlotPopup));
            RegisterUpdater(new UIUpdateEvent(ShowTopAnnoucement));
            RegisterUpdater(new UIUpdateEvent(ShowCenterAnnoucement));
            RegisterUpdater(new UIUpdateEvent(ShowAnimWinMoneyOnAvatar));
            RegisterUpdater(new UIUpdateEvent(DealerShakeBowl));
            RegisterUpdater(new UIUpdateEvent(ShowGuidingHandAnimationOpenBowl));
            RegisterUpdater(new UIUpdateEvent(UpdatePlayerCashOnAvatar));
            RegisterUpdater(new UIUpdateEvent(UpdateUserCashInGame));
            RegisterUpdater(new UIUpdateEvent(FillMasterInfo));
            RegisterUpdater(new UIUpdateEvent(FillBasicPlayerInfo));
            RegisterUpdater(new UIUpdateEvent(ShowBuyCashIcon));
            RegisterUpdater(new UIUpdateEvent(ShowPanelFooterView));
            RegisterUpdater(new UIUpdateEvent(ShowCircleAroundBetLevel));
            RegisterUpdater(new UIUpdateEvent(UpdateStandingNumber));
            RegisterUpdater(new UIUpdateEvent(ShowPopupOutOfMoney));
            RegisterUpdater(new UIUpdateEvent(UpdateTableInfo));
            RegisterUpdater(new UIUpdateEvent(DisplayBetLevels));
            RegisterUpdater(new UIUpdateEvent(SetButtonGamePlay));
            RegisterUpdater(new UIUpdateEvent(PlayerStandUpOrGoOut));
            RegisterUpdater(new UIUpdateEvent(MasterStandUpOrGoOut));
            RegisterUpdater(new UIUpdateEvent(UpdateTotalUserBetMoney));
            RegisterUpdater(new UIUpdateEvent(UpdateTotalUserBetMoneyMasterView));
            RegisterUpdater(new UIUpdateEvent(BackToLobby));
            RegisterUpdater(new UIUpdateEvent(HighlightMasterPosition));
            RegisterUpdater(new UIUpdateEvent(UnHighlightMasterPosition));
            RegisterUpdater(new UIUpdateEvent(HighlightPlayerPosition));
            RegisterUpdater(new UIUpdateEvent(UnHighlightPlayerPosition));
            RegisterUpdater(new UIUpdateEvent(DarkenTable));
            RegisterUpdater(new UIUpdateEvent(LightenTable));
            RegisterUpdater(new UIUpdateEvent(ShowNameAndAvatarOnSlot));
            RegisterUpdater(new UIUpdateEvent(HideAllNameAndAvatarOnSlot));
            RegisterUpdater(new UIUpdateEvent(ShowTextOnSoldSlot));
            RegisterUpdater(new UIUpdateEvent(ShowBuySlotButton));
            RegisterUpdater(new UIUpdateEvent(ShowTotalBetOnSlot));
            RegisterUpdater(new UIUpdateEvent(HideAllBuySlotButton));
            RegisterUpdater(new UIUpdateEvent(HideAllBetTotalUnderSlot));
            RegisterUpdater(new UIUpdateEvent(HideAllTextOnSoldSlot));
            RegisterUpdater(new UIUpdateEvent(ShowRegisterMasterButton));
            RegisterUpdater(new UIUpdateEvent(ShowPhoneIcon));
            RegisterUpdater(new UIUpdateEvent(ShowButtonAutoShake));
            RegisterUpdater(new UIUpdateEvent(ShowIconActionOnPlayerSlot));
            RegisterUpdater(new UIUpdateEvent(ShakingAnimationOpenBowl));
            RegisterUpdater(new UIUpdateEvent(ShowAnimWinSlot));
            RegisterUpdater(new UIUpdateEvent(HighlightSlot));
            RegisterUpdater(new UIUpdateEvent(UnHighlightAllSlot));
            RegisterUpdater(new UIUpdateEvent(MasterOpenBowl));
            RegisterUpdater(new UIUpdateEvent(CloseBowl));
            RegisterUpdater(new UIUpdateEvent(ZoomInBowl));
            RegisterUpdater(new UIUpdateEvent(ZoomOutBowl));
            RegisterUpdater(new UIUpdateEvent(GatherChipsFromLoseSlotToBankers));
            RegisterUpdater(new UIUpdateEvent(StartTimeCountdown));
            RegisterUpdater(new UIUpdateEvent(SetTimeCountdown));
            RegisterUpdater(new UIUpdateEvent(SetVisibleTimeCountdown));
            RegisterUpdater(new UIUpdateEvent(CtrlGetTimeCountdown));
            RegisterUpdater(new UIUpdateEvent(ShowInviteFriend));
            RegisterUpdater(new UIUpdateEvent(LoadSenceLogin));

            // Reconnect handlers and the base class handlers are added after this view's own
            // handlers and before the controller exists.
            RegisterReconnectUpdater();
            base.RegisterUpdaters();
            Controller = new Controller.BettingController();
            Controller.StartController(this);
        }

		private bool FlagCountdown = false;

        /// <summary>
        /// True while no avatar download is in flight; Update clears it when it starts UpdateAvatar
        /// and the coroutine sets it again when done.
        /// </summary>
        private bool is_ready_to_load = true;
        /// <summary>
        /// Both dictionaries are keyed by username and always changed together, so a key present in
        /// one is present in the other.
        /// </summary>
        Dictionary<string, string> AvatarURLQueue = new Dictionary<string, string>();
        Dictionary<string, UITexture> AvatarQueue = new Dictionary<string, UITexture>();

        /// <summary>
        /// Runs after every Awake, so the sibling view singletons are assumed to exist by now. On
        /// the narrowest layout, if the slot or player manager singleton is missing, Start returns
        /// early and skips the help-image sizing and the background sound.
        /// </summary>
        private void Start()
        {
            base.Start();
            betting_slot_ins = BettingSlotViewScript.Instance;
            notification_ingame_ins = XocDiaNotificationViewScript.Instance;
            player_manager_ins = XocDiaPlayerManagerViewScript.Instance;
            button_ins = XocDiaButtonViewScript.Instance;
            animation_ins = AnimationViewScript.Instance;
            // Taps on the plate go through BowlClick, which forwards them only while the open-bowl
            // guide is showing.
            UIEventListener.Get(PlateFake).onClick += BowlClick;
            // Purchase, in-game event and event-screen callbacks all raise
            // UpdateUserCashAfterBuyCash and ignore the cash value passed in, leaving the
            // controller to fetch the new balance.
            IAPInitializer.Instance.SetBuyCashCallBack(() =>
            {
                Controller.OnHandleEvent("UpdateUserCashAfterBuyCash");
            });

            InGameEventScript.Instance.SetCallback((long cash) =>
            {
                this.Controller.OnHandleEvent("UpdateUserCashAfterBuyCash");
            });

            EventViewScript.Instance.SetCallback((long cash) =>
            {
                this.Controller.OnHandleEvent("UpdateUserCashAfterBuyCash");
            });

            // Jackpot payouts are forwarded to the controller with the winner's username and
            // amount, so the controller can update the matching avatar or the user's cash.
            JackpotViewScript.Instance.UpdateMoneyForUserOrPlayer = (string user_name, long money) =>
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("username", user_name);
                param.Add("money", money);
                this.Controller.OnHandleEvent("UpdatePlayerCashAfterJackpot", param);
            };

            // Layout bands by footer width: below 900 the history is hidden, 900 to 1010 uses a
            // 160-wide history, 1010 to 1120 a 220-wide one, and 1120 or more the full 280-wide
            // one. For example, a width of 1050 falls in the third band.
            int width_history_background = FooterBackground.width;
            int total_history_line = ListHorizontalLineInFooterHistory.Count;
            if (width_history_background < 900)
            {
                // With the history hidden, slots and players switch to the 4:3 layout and
                // total_history_node becomes 0, so history updates fill no nodes.
                FooterHistoryBackground.alpha = 0;
                if (betting_slot_ins == null || player_manager_ins == null)
                    return;
                betting_slot_ins.SetSlotForScreenSolution(BettingSlotViewScript.ScreenType.FourThird);
                player_manager_ins.SetPlayerObjectPosition(BettingSlotViewScript.ScreenType.FourThird);
                this.total_history_node = 0;
            }
            else if (width_history_background <= 1010)
            {
                // Hides the last three divider lines and the last thirteen history nodes. With 30
                // nodes the loop runs i = 29 down to 17, leaving 17 usable nodes.
                FooterHistoryBackground.alpha = 1;
                FooterHistoryBackground.width = 160;
                this.ListHorizontalLineInFooterHistory[total_history_line - 1].SetActive(false);
                this.ListHorizontalLineInFooterHistory[total_history_line - 2].SetActive(false);
                this.ListHorizontalLineInFooterHistory[total_history_line - 3].SetActive(false);
                // The bound HistoryNode.Length - 12 - 1 is inclusive, so this loop deactivates
                // thirteen nodes, not twelve.
                for (int i = HistoryNode.Length - 1; i >= HistoryNode.Length - 12 - 1; i--)
                {
                    HistoryNode[i].gameObject.SetActive(false);
                }

                this.total_history_node = HistoryNode.Length - 12 - 1;
            }
            else if (width_history_background < 1120)
            {
                // Hides the last two divider lines and the last nine nodes. With 30 nodes the loop
                // runs i = 29 down to 21, leaving 21 usable nodes.
                FooterHistoryBackground.alpha = 1;
                FooterHistoryBackground.width = 220;
                this.ListHorizontalLineInFooterHistory[total_history_line - 1].SetActive(false);
                this.ListHorizontalLineInFooterHistory[total_history_line - 2].SetActive(false);
                for (int i = HistoryNode.Length - 1; i >= HistoryNode.Length - 8 - 1; i--)
                {
                    HistoryNode[i].gameObject.SetActive(false);
                }

                this.total_history_node = HistoryNode.Length - 8 - 1;
            }
            else
            {
                // The widest layout re-enables the last two divider lines and makes every history
                // node usable.
                this.ListHorizontalLineInFooterHistory[total_history_line - 1].SetActive(true);
                this.ListHorizontalLineInFooterHistory[total_history_line - 2].SetActive(true);
                FooterHistoryBackground.alpha = 1;
                FooterHistoryBackground.width = 280;
                this.total_history_node = HistoryNode.Length;
            }
            // Every help image takes the width of the first one, then the scroll view is reset so
            // its bounds match the new sizes.
            int w_help_image = ListHelpImage[0].width;
            for (int i = 1; i < ListHelpImage.Length; i++)
            {
                ListHelpImage[i].width = w_help_image;
            }
            HelpScrollView.ResetPosition();
            
            Model.Helper.SettingHelper.Sound.ChangeBackgroundSound(Model.Helper.SettingHelper.Sound.SoundId.KG_Noise);
        }
        void SetHistoryWide()
        {
            
        }
        /// <summary>
        /// Checks for a shake each frame while armed, then starts at most one queued avatar
        /// download before running the base update.
        /// </summary>
        private void Update()
        {
            if (is_can_handle_shake)
            {
                // The acceleration magnitude is in g, so a reading of 4 means a strong shake. The
                // remaining countdown seconds go with the event, and the flag is cleared so later
                // frames do not send it again.
                if (Input.acceleration.magnitude >= 4)
                {
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("time_left", remain_time);
                    Controller.OnHandleEvent("EventShakeBowlManualy", param);
                    SettingHelper.Vibration.Vibrate(1);
                    is_can_handle_shake = false;
                }
            }
            // Takes only the first key. The break must follow StartCoroutine directly: the
            // coroutine runs up to its first yield at once and removes that key, so enumerating
            // further would throw for a modified dictionary.
            if (is_ready_to_load)
            {
                foreach (string key in AvatarQueue.Keys)
                {
                    is_ready_to_load = false;
                    StartCoroutine(UpdateAvatar(key));
                    break;
                }
            }
            base.Update();
        }
        /// <summary>
        /// A later call for the same username replaces the queued URL and texture, so only the
        /// newest request for that user is downloaded.
        /// </summary>
        public void AddTextureToList(string username, string url, UITexture texture)
        {
            if (!AvatarURLQueue.ContainsKey(username))
            {
                AvatarURLQueue.Add(username, url);
                AvatarQueue.Add(username, texture);
            }
            else
            {
                AvatarURLQueue[username] = url;
                AvatarQueue[username] = texture;
            }
            
        }
        /// <summary>
        /// Drops a queued request, for example when the avatar's owner leaves before the download
        /// starts; a download already started is not affected.
        /// </summary>
        public void RemoteTextureFromList(string username)
        {
            if (AvatarURLQueue.ContainsKey(username))
            {
                AvatarURLQueue.Remove(username);
                AvatarQueue.Remove(username);
            }
        }

        /// <summary>
        /// Starts the download for one user, removes the user from both queues, and waits one
        /// second before marking the loader ready. This caps new downloads at about one per second.
        /// If the user was removed in the meantime it only waits one frame.
        /// </summary>
        IEnumerator UpdateAvatar(string username)
        {
            if (AvatarURLQueue.ContainsKey(username))
            {
                Debug.LogError("Update AVTAR : " + username);
                StartCoroutine(UpdateAvatarHelper.UpdateAvatar(AvatarQueue[username], AvatarURLQueue[username]));
                AvatarURLQueue.Remove(username);
                AvatarQueue.Remove(username);
                yield return new WaitForSeconds(1f);
            }
            yield return null;
            is_ready_to_load = true;
        }

        /// <summary>
        /// Each button handler turns a tap into a named controller event and plays the click sound;
        /// the controller decides whether the action is allowed.
        /// </summary>
        public void BtnStandUpClicked()
        {
            Controller.OnHandleEvent("EventStandUpClicked");
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }

        public void BtnLeaveTableClicked()
        {
            Controller.OnHandleEvent("EventLeaveTableClicked");
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }

        /// <summary>
        /// level_index is the index of the tapped bet-level button; the controller answers through
        /// ShowCircleAroundBetLevel to show the selection.
        /// </summary>
        public void BetLevelClicked(int index)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("level_index", index);
            Controller.OnHandleEvent("EventSelectBetLevelClicked", param);
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }

        /// <summary>
        /// Unlike the other buttons this plays no click sound, so repeated bet taps stay silent
        /// here.
        /// </summary>
        public void BetOnSlot(int index)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("slot_index", index);
            Controller.OnHandleEvent("EventBettingClicked", param);
        }

        public void RegisterMasterClicked()
        {
            Controller.OnHandleEvent("EventRegisterMasterClicked");
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }

        public void BtnCancelBettingClicked()
        {
            Controller.OnHandleEvent("EventCancelBettingClicked");
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }

        public void BtnBettingSameLastGameClicked()
        {
            Controller.OnHandleEvent("EventBettingSameLastGameClicked");
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }

        public void BtnBettingDoubleClicked()
        {
            Controller.OnHandleEvent("EventBettingDoubleClicked");
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }

        public void BtnSellingEvenSlotClicked()
        {
            Controller.OnHandleEvent("EventSellEvenSlotClicked");
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }

        public void BtnSellingOddSlotClicked()
        {
            Controller.OnHandleEvent("EventSellOddSlotClicked");
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }

        public void BtnKeepAllSlotClicked()
        {
            Controller.OnHandleEvent("EventMasterKeepSlotClicked");
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }

        /// <summary>
        /// Sends the same EventRegisterMasterClicked as RegisterMasterClicked, so both buttons
        /// trigger the same request.
        /// </summary>
        public void BtnRegisterMasterClicked()
        {
            Controller.OnHandleEvent("EventRegisterMasterClicked");
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }

        public void BtnBuySlotClicked(int slot_index)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("slot_index", slot_index);
            Controller.OnHandleEvent("EventBuySlotClicked", param);
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }

        public void BtnButtonAutoShakeClicked()
        {
            Controller.OnHandleEvent("EventButtonAutoShakeClicked");
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }
        /// <summary>
        /// Ignored while actionable is false, which blocks sit-down taps between the AntiSpam calls
        /// with is_show true and false.
        /// </summary>
        public void EventSitdownClicked(int table_pos)
        {
            if (!actionable)
                return;

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("table_pos", table_pos);
            Controller.OnHandleEvent("EventSitdownClicked", param);
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }
        public void MenuButtonClick()
        {
            Controller.OnHandleEvent("EventMenuClicked");
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }
		/// <summary>
		/// is_show true disables sit-down taps and false enables them again; only
		/// EventSitdownClicked reads the resulting flag.
		/// </summary>
		private void AntiSpam(Dictionary<string, object> param)
		{
            bool is_show = (bool)param["is_show"];
            actionable = !is_show;
            Debug.Log("ACTION : " + actionable);
		}
		private void EventMenuClicked(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(EventMenuClickedThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Opens the menu with the stand-up option enabled or disabled as the controller decides;
        /// when the button view is missing it ends at once.
        /// </summary>
        private IEnumerator EventMenuClickedThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (button_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            bool is_enable_standup_option = (bool)param["is_enable_standup_option"];
            button_ins.OpenMenu(is_enable_standup_option);
        }

        private void RotatePlayerInTable(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(RotatePlayerInTableThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// lastest_seat_click is the seat position the user tapped; the player manager rotates the
        /// seated avatars around it.
        /// </summary>
        private IEnumerator RotatePlayerInTableThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            int lastest_seat_click = (int)param["lastest_seat_click"];
            if (player_manager_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            player_manager_ins.RotatePlayer(lastest_seat_click);
            yield return null;
            onend.OnEnd(this);
        }

        private void ResetPositionAfterRotate(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ResetPositionAfterRotateThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }
        private IEnumerator ResetPositionAfterRotateThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (player_manager_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            player_manager_ins.ResetPosition();
            yield return null;
            onend.OnEnd(this);
        }

        private void ClearAllSlots(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ClearAllSlotsThead(param, onEnd), onEnd);
            RunViewScript(ies);
        }
        private IEnumerator ClearAllSlotsThead(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (betting_slot_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            betting_slot_ins.ClearAllSlots();
            yield break;
        }

        private void ClearAllPlayer(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ClearAllPlayerThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Calls RemovePlayer on every player view the manager returns; a null array leaves the
        /// table unchanged.
        /// </summary>
        private IEnumerator ClearAllPlayerThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (player_manager_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            XocDiaPlayerViewScript[] player_array = player_manager_ins.GetPlayerArray();
            if (player_array != null)
            {
                for ( int i = 0; i < player_array.Length; i ++ )
                {
                    player_array[i].RemovePlayer();
                }
            }
            yield return null;
            onend.OnEnd(this);
        }

        private void ViewGetListMoneyLevel(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ViewGetListMoneyLevelThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// list_money_level must be a long array; the slot view keeps it as the money values for
        /// the bet levels.
        /// </summary>
        private IEnumerator ViewGetListMoneyLevelThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (betting_slot_ins == null)
                yield break;
            long[] money_level = (long[])param["list_money_level"];
            betting_slot_ins.SetMoneyLevel(money_level);
            yield return null;
            onend.OnEnd(this);
        }

        private void FillInforOnPot(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(FillInforOnPotThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// total is the sum bet on the slot by everyone and user_bet is this user's own share, both
        /// passed straight to the slot view.
        /// </summary>
        private IEnumerator FillInforOnPotThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            int slot_index = (int)param["slot_index"];
            long user_bet = (long)param["user_bet"];
            long total = (long)param["total"];
            if (betting_slot_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            betting_slot_ins.SetSlotInfo(slot_index, total, user_bet);
        }

        private void FillChipWhenReconnect(Dictionary<string, object> param)
		{
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(FillChipWhenReconnectThread(param, onEnd), onEnd);
            RunViewScript(ies);
		}

        /// <summary>
        /// Used after a reconnect to rebuild chips on a slot from totals instead of throwing them
        /// one by one; is_user_sitting tells the slot view where the user's chips belong.
        /// </summary>
        private IEnumerator FillChipWhenReconnectThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (betting_slot_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }

            int slot_index = (int)param["slot_index"];
            long user_bet = (long)param["user_bet"];
            long total = (long)param["total"];
            bool is_user_sitting = (bool)param["is_user_sitting"];
            betting_slot_ins.CreateChipOnSlot(slot_index, user_bet, total, is_user_sitting);
            yield return null;
            onend.OnEnd(this);
        }

        private void ClearChipOnSlot(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ClearChipOnSlotThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        private IEnumerator ClearChipOnSlotThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (betting_slot_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }

            int slot_index = (int)param["slot_index"];
            betting_slot_ins.ClearChipOnSlot(slot_index);
            yield return null;
            onend.OnEnd(this);
        }

        private void UpdateHistoryResult(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(UpdateHistoryResultThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Fills the footer from a full history. When the history is longer than the usable nodes,
        /// only the newest entries are shown. Example: 25 entries with 17 usable nodes starts at
        /// entry 8, so entries 8 to 24 fill nodes 0 to 16.
        /// </summary>
        private IEnumerator UpdateHistoryResultThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            int even_num = (int)param["even_num"];
            int odd_num = (int)param["odd_num"];
            int[] histories_order = (int[])param["histories_order"];
            int even_number = 0;
            int odd_number = 0;
            int index = 0;
            if (histories_order.Length > this.total_history_node)
            {
                index = histories_order.Length - this.total_history_node;
            }
            int node_index = 0;
            for (; (index < histories_order.Length) && (node_index < total_history_node); index++)
            {
                // An inactive node skips the current history entry without advancing node_index;
                // within the usable count set in Start, all nodes are active.
                if (!HistoryNode[node_index].gameObject.activeSelf)
                    continue;

                HistoryNode[node_index].alpha = 1;
                // A value of 0 shows red and is counted in the even total; any other value shows
                // white and counts as odd.
                HistoryNode[node_index].spriteName = histories_order[index] == 0 ? red_node_sprite_name : white_node_sprite_name;
                if (histories_order[index] == 0)
                    even_number++;
                else
                    odd_number++;
                node_index++;
            }

            // Every node after the last filled one is cleared to alpha 0, which
            // UpdateMatchResultThread reads as an empty node.
            for (int i = node_index; i < HistoryNode.Length; i++)
            {
                HistoryNode[i].alpha = 0;
            }
            // The counters reflect only the entries shown, not the whole history; for 17 shown
            // entries with 10 zeros the labels read 10 and 7.
            FooterHistoryEvenNumberLabel.text = even_number.ToString();
            FooterHistoryOddNumberLabel.text = odd_number.ToString();
            
            yield return null;
            onend.OnEnd(this);
        }

        private void UpdateMatchResult(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(UpdateMatchResultThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Adds one result to the footer: it fills the first active node with alpha 0 and
        /// increments the matching counter by parsing its label. Inactive trailing nodes fail the
        /// activeSelf check, so when the usable nodes are full the loop reaches HistoryNode.Length.
        /// </summary>
        private IEnumerator UpdateMatchResultThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            int result = (int)param["result"];
            int index;
            for (index = 0; index < HistoryNode.Length; index++)
            {
                UISprite node = HistoryNode[index];
                if ((node.alpha == 0) && node.gameObject.activeSelf)
                {
                    node.alpha = 1;
                    if (result == 0)
                    {
                        node.spriteName = red_node_sprite_name;
                        int even = int.Parse(FooterHistoryEvenNumberLabel.text);
                        FooterHistoryEvenNumberLabel.text = (even + 1).ToString();
                    }
                    else
                    {
                        node.spriteName = white_node_sprite_name;
                        int odd = int.Parse(FooterHistoryOddNumberLabel.text);
                        FooterHistoryOddNumberLabel.text = (odd + 1).ToString();

                    }

                    break;
                }
            }

            // With no empty node left, the history restarts: node 0 shows the new result, all
            // others are cleared, and the counters become 1 and 0 for a 0 result or 0 and 1
            // otherwise.
            if (index == HistoryNode.Length)
            {
                HistoryNode[0].spriteName = (result == 0) ? red_node_sprite_name : white_node_sprite_name;
                for (int i = 1; i < HistoryNode.Length; i ++)
				{
                    HistoryNode[i].alpha = 0;
				}
                UISprite node = HistoryNode[0];
                if (result == 0)
                {
                    node.spriteName = red_node_sprite_name;
                    FooterHistoryEvenNumberLabel.text = "1";
                    FooterHistoryOddNumberLabel.text = "0";
                }
                else
                {
                    node.spriteName = white_node_sprite_name;
                    FooterHistoryEvenNumberLabel.text = "0";
                    FooterHistoryOddNumberLabel.text = "1";
                }
            }

            yield return null;
            onend.OnEnd(this);
        }

        private void ThrowChipsToPot(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            ies = new IEnumeratorS(ThrowChipsToPotIE(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// throw_time is in milliseconds and is converted to seconds for the slot view, so 500
        /// becomes 0.5; is_me lets the slot view treat the user's own chips differently.
        /// </summary>
        private IEnumerator ThrowChipsToPotIE(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (betting_slot_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }

            string uname = (string)param["username"];
            int position = (int)param["position"];
            int slot_index = (int)param["slot_index"];
            long user_bet = (long)param["user_bet"];
            bool is_me = (bool)param["is_me"];
            int throw_time = (int)param["throw_time"];
            betting_slot_ins.ThrowChipToSlot(slot_index, position, user_bet, is_me, throw_time / 1000f);
            yield return null;
            onend.OnEnd(this);
        }

        private void BankersThrowChipToSlots(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(BankersThrowChipsToSlotsThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// The banker at banker_pos pays each receiver the matching amount in received_money; the
        /// two arrays are read pairwise by index in the slot view, so they are expected to be the
        /// same length.
        /// </summary>
        private IEnumerator BankersThrowChipsToSlotsThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (betting_slot_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            bool is_master = (bool)param["is_master"];
            string banker = (string)param["banker"];
            int banker_pos = (int)param["banker_pos"];
            int[] receiver_pos = (int[])param["receivers_pos"];
            long[] received_money = (long[])param["received_money"];
            int throw_time = (int)param["throw_time"];
            int slot_index = (int)param["slot_index"];
            betting_slot_ins.BankerThrowChipsToWinSlots(slot_index, is_master, banker_pos, receiver_pos, received_money, throw_time / 1000f);
            yield return null;
            onend.OnEnd(this);
        }

        private void GatherChipsFromSlotToPlayer(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(GatherChipsFromSlotToPlayerThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Moves chips back from a slot to the player when a bet is cancelled; is_last_gather_turn
        /// marks the final call of a series. gather_time is converted from milliseconds to seconds.
        /// </summary>
        private IEnumerator GatherChipsFromSlotToPlayerThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (betting_slot_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            string uname = (string)param["username"];
            int position = (int)param["position"];
            int slot_index = (int)param["slot_index"];
            long money = (long)param["money"];
            bool is_me = (bool)param["is_me"];
            int gather_time = (int)param["gather_time"];
            bool is_last_gather_turn = (bool)param["is_last_gather_turn"];
            betting_slot_ins.GatherChipFromSlotToPlayerWhenCancelBet(slot_index, position, money, is_me, is_last_gather_turn, gather_time / 1000f);
        }

        private void ShowLoginOnDiffrentDeviceDialog(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowLoginOnDiffrentDeviceDialogThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Without a popup instance the scene goes to HomeScene at once; otherwise it waits for the
        /// user to close the alert.
        /// </summary>
        private IEnumerator ShowLoginOnDiffrentDeviceDialogThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            string msg = (string)param["message"];
            PopupViewScript popup = PopupViewScript.GetInstance();
            if (popup != null)
            {
                popup.ShowAlertPopup(msg, () =>
                {
                    LoadLevel("HomeScene");
                }, "ok_default");
            }
            else
            {
                LoadLevel("HomeScene");
            }
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowErrorDialog(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowErrorDialogThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        private IEnumerator ShowErrorDialogThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            string msg = (string)param["err_msg"];
            PopupViewScript popup = PopupViewScript.GetInstance();
            popup.ShowAlertPopup(msg, null, "ok_default");
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowErrorDialogAndQuitTable(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowErrorDialogAndQuitTableThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Confirming the alert starts BackToLobbyIE directly with a null end object, which is why
        /// BackToLobbyIE checks onend for null.
        /// </summary>
        private IEnumerator ShowErrorDialogAndQuitTableThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            string msg = (string)param["err_msg"];
            PopupViewScript popup = PopupViewScript.GetInstance();
            popup.ShowAlertPopup(msg, () =>
            {
                StartCoroutine(BackToLobbyIE(null));
            }, "ok_default");

            yield return null;
            onend.OnEnd(this);
        }

        private void ShowConfirmSellSlotPopup(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            ies = new IEnumeratorS(ShowConfirmSellSlotPopupIE(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Only the confirm button sends SendRequestSellSlot with the slot index; cancel passes
        /// null, so nothing is sent.
        /// </summary>
        private IEnumerator ShowConfirmSellSlotPopupIE(Dictionary<string, object> param, OnIEnumeratorEnd onEnd)
        {
            PopupViewScript popup = PopupViewScript.GetInstance();
            popup.ShowFullPopup((string)param["msg"], () =>
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("slot_index", (int)param["slot_index"]);
                Controller.OnHandleEvent("SendRequestSellSlot", dic);
            }, null, (string)param["ok_key"], "cancel_default");
            yield return null;
            onEnd.OnEnd(this);
        }

        private void ShowTopAnnoucement(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowTopAnnoucementThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// time arrives in milliseconds and is shown for time / 1000 seconds, so 3000 displays the
        /// message for 3 seconds.
        /// </summary>
        private IEnumerator ShowTopAnnoucementThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
			if (notification_ingame_ins == null)
			{
                onend.OnEnd(this);
                yield break;
			}
            
            string msg = (string)param["msg"];
            long time = (long)param["time"];
            notification_ingame_ins.ShowNotification(msg, XocDiaNotificationViewScript.NotificationType.Top, time / 1000f);
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowCenterAnnoucement(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowCenterAnnoucementThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        private IEnumerator ShowCenterAnnoucementThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (notification_ingame_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            string msg = (string)param["msg"];
            long time = (long)param["time"];
            notification_ingame_ins.ShowNotification(msg, XocDiaNotificationViewScript.NotificationType.Center, time / 1000f);
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowAnimWinMoneyOnAvatar(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowAnimWinMoneyOnAvatarThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Shows a floating +amount or -amount label for a win or loss. When is_me is true and pos
        /// is negative the user has no seat, so the label is attached to both of the user's cash
        /// labels; otherwise it goes on the master's or seated player's view. The label floats up
        /// 35 units, then is destroyed after two seconds.
        /// </summary>
        private IEnumerator ShowAnimWinMoneyOnAvatarThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (player_manager_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            string username = (string)param["username"];
            bool is_master = (bool)param["is_master"];
            int pos = (int)param["pos"];
            long money = (long)param["money"];
            bool is_me = (bool)param["is_me"];
            if (is_me)
            {
                // The win or lose sound plays only for the user's own result; a zero amount counts
                // as a win.
                SettingHelper.Sound.PlaySound(money >= 0 ? SettingHelper.Sound.SoundId.Win : SettingHelper.Sound.SoundId.Lose);
            }
            XocDiaPlayerViewScript player = null;
            if (is_me && pos < 0)
            {
            }
            else
            {
                player = is_master ? player_manager_ins.GetMasterUser() : player_manager_ins.GetPlayerByClientPosition(pos);
                // A seat with no player view ends the animation before anything is instantiated.
                if (player == null)
                {
                    onend.OnEnd(this);
                    yield break;
                }
            }
            UnityEngine.GameObject money_obj = null;
            UnityEngine.GameObject money_obj_2 = null;
            UILabel label_2 = null;
            UILabel label = null;
            if (money >= 0)
            {
                money_obj = Instantiate(WinCashPrefab) as GameObject;
            }
            else
            {
                money_obj = Instantiate(LoseCashPrefab) as GameObject;
            }
            ListMoneyAniamtion.Add(money_obj);
            if (is_me && pos < 0)
            {
                // Copies the already instantiated label so both the player-view and master-view
                // cash labels show the same animation, each one layer above its own label.
                money_obj_2 = Instantiate(money_obj) as GameObject;
                ListMoneyAniamtion.Add(money_obj_2);
                money_obj_2.GetComponent<UILabel>().depth = this.UserCashLabelMasterView.depth + 1;
                money_obj.GetComponent<UILabel>().depth = this.UserCashLabel.depth + 1;
                money_obj_2.transform.parent = UserCashLabelMasterView.transform;
                money_obj_2.transform.localPosition = Vector3.zero;
                money_obj_2.transform.localScale = Vector3.one;
                money_obj.transform.parent = UserCashLabel.transform;
                money_obj.transform.localPosition = Vector3.zero;
                money_obj.transform.localScale = Vector3.one;
                label_2 = money_obj_2.GetComponent<UILabel>();
            }
            else
            {
                money_obj.transform.parent = player.transform;
                money_obj.transform.localPosition = Vector3.zero;
                money_obj.transform.localScale = Vector3.one;
            }

            label = money_obj.GetComponent<UILabel>();
            if (label == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            if (player != null)
            {
                // Places the money text one layer above the player's avatar so it is not hidden
                // behind it.
                label.depth = player.Avatar.depth + 1;
            }
            // The sign is taken first, then money is made positive for formatting. Example: -25000
            // gives "-" followed by the formatted 25000.
            string money_text = money >= 0 ? "+" : "-";
            money *= (money < 0) ? -1 : 1;
            money_text += MoneyHelper.FormatRelativelyWithoutUnitForCenter(money);
            label.text = money_text;
            if (label_2 != null)
            {
                label_2.text = money_text;
                TweenPosition.Begin(label_2.gameObject, 0.3f, new Vector3(0, 35, 0));
            }
            TweenPosition.Begin(label.gameObject, 0.3f, new Vector3(0, 35, 0));
            yield return new WaitForSeconds(2);

            // The scene may be torn down during the two-second wait; in that case the coroutine
            // stops before touching the destroyed labels.
            if (this.isdestroyed)
                yield break;
            ListMoneyAniamtion.Remove(money_obj);
            Destroy(money_obj);

            if (money_obj_2 != null)
            {
                ListMoneyAniamtion.Remove(money_obj_2);
                Destroy(money_obj_2);
            }
            yield return null;
            onend.OnEnd(this);
        }

        private void DealerShakeBowl(Dictionary<string, object> param)
        {
            // is_from_main_thread chooses between starting the coroutine here right away and
            // handing it to RunViewScript like the other handlers.
            bool is_from_main_thread = (bool)param["is_from_main_thread"];
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            if (is_from_main_thread)
            {
                StartCoroutine(DealerShakeBowlThread(param, onEnd));
            }
            else
            {
                IEnumeratorS ies = new IEnumeratorS(DealerShakeBowlThread(param, onEnd), onEnd);
                RunViewScript(ies);
            }
        }

        /// <summary>
        /// Swaps the static plate for the animated bowl for the given time, then restores it.
        /// Vibration takes whole seconds by integer division, so 2500 ms vibrates for 2 and
        /// anything under 1000 ms passes 0, while the wait itself uses the exact 2.5 seconds.
        /// </summary>
        private IEnumerator DealerShakeBowlThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            int miliseconds = (int)param["miliseconds"];
            BowlToShake.gameObject.SetActive(true);
            PlateFake.SetActive(false);
            BowlToShake.AnimationName = shake_bowl_animation_name;
            SettingHelper.Vibration.Vibrate(miliseconds / 1000);
            yield return new WaitForSeconds(miliseconds / 1000f);
            BowlToShake.AnimationName = string.Empty;
            BowlToShake.gameObject.SetActive(false);
            PlateFake.SetActive(true);
            onend.OnEnd(this);
            yield break;
        }
        
        private void ShowGuidingHandAnimationOpenBowl(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowGuidingHandAnimationOpenBowlThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        private IEnumerator ShowGuidingHandAnimationOpenBowlThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            bool is_show = (bool)param["is_show"];
            OpenBowlGuide.SetActive(is_show);
            yield return null;
            onend.OnEnd(this);
        }

        private void FillBasicPlayerInfo(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(FillBasicPlayerInfoThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Fills name, avatar and formatted cash on the player view at the given client position; a
        /// missing manager or an empty position ends without signalling completion.
        /// </summary>
        private IEnumerator FillBasicPlayerInfoThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (player_manager_ins == null)
                yield break;
            string uname = (string)param["uname"];
            string dspname = (string)param["dspname"];
            long cash = (long)param["cash"];
            int pos = (int)param["pos"];
            string avatar = (string)param["avatar"];
            bool active = (bool)param["active"];
            bool is_user = (bool)param["is_user"];
            XocDiaPlayerViewScript player = player_manager_ins.GetPlayerByClientPosition(pos);
            if (player == null)
                yield break;
            player.UpdateUserName(uname);
            player.UpdateAvatar(avatar);
            player.UpdateName(dspname);
            player.UpdateMoney(MoneyHelper.FormatRelativelyWithoutUnitForCenter(cash));
            yield return null;
            onend.OnEnd(this);
        }

        private void FillMasterInfo(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(FillMasterInfoThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Showing a real master hides the MasterHotgirl placeholder; MastherStandUpOrGoOutThread
        /// turns it back on when the master leaves.
        /// </summary>
        private IEnumerator FillMasterInfoThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (player_manager_ins == null)
                yield break;
            string uname = (string)param["uname"];
            string dspname = (string)param["dspname"];
            long cash = (long)param["cash"];
            string avatar = (string)param["avatar"];
            bool active = (bool)param["active"];
            bool is_user = (bool)param["is_user"];
            XocDiaPlayerViewScript player = player_manager_ins.GetMasterUser();
            if (player == null)
                yield break;
            player_manager_ins.MasterHotgirl.SetActive(false);
            player.UpdateUserName(uname);
            player.UpdateAvatar(avatar);
            player.UpdateName(dspname);
            player.UpdateMoney(MoneyHelper.FormatRelativelyWithoutUnitForCenter(cash));
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowPanelFooterView(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowPanelFooterViewThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Switches the footer between the master layout and the player layout; a missing button
        /// view skips the switch but still completes.
        /// </summary>
        private IEnumerator ShowPanelFooterViewThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            bool is_master_view = (bool)param["is_master_footer_view"];
            if (button_ins != null)
            {
                button_ins.ShowMasterOrPlayerView(is_master_view);
            }
            yield return null;
            onend.OnEnd(this);
        }

        private void UpdatePlayerCashOnAvatar(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(UpdatePlayerCashOnAvatarThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// is_master selects the master's view; otherwise pos picks the seated player, and an empty
        /// seat leaves all labels as they are.
        /// </summary>
        private IEnumerator UpdatePlayerCashOnAvatarThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (player_manager_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            string username = (string)param["username"];
            bool is_master = (bool)param["is_master"];
            int pos = (int)param["pos"];
            long money = (long)param["money"];
            XocDiaPlayerViewScript player = null;
            if (is_master)
            {
                player = player_manager_ins.GetMasterUser();
            }
            else
            {
                player = player_manager_ins.GetPlayerByClientPosition(pos);
            }

            if (player != null)
            {
                player.UpdateMoney(MoneyHelper.FormatRelativelyWithoutUnitForCenter(money));
            }
        }

        private void UpdateUserCashInGame(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            ies = new IEnumeratorS(UpdateUserCashInGameThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }
        /// <summary>
        /// The player-view and master-view footers each have their own cash label, and both get the
        /// same formatted amount so whichever footer is showing is current.
        /// </summary>
        private IEnumerator UpdateUserCashInGameThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            long money = (long)param["money"];
            UserCashLabel.text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(money);
            UserCashLabelMasterView.text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(money);
            yield return null;
            onend.OnEnd(this);
        }

        public void ShowCircleAroundBetLevel(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowCircleAroundBetLevelThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Updates both the highlighted bet button and the slot view's current_betting_level, so
        /// later bets on slots use the chosen level.
        /// </summary>
        private IEnumerator ShowCircleAroundBetLevelThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            XocDiaButtonViewScript instance = XocDiaButtonViewScript.Instance;
            if (instance == null)
                yield break;
            int level_index = (int)param["level_index"];
            instance.SetCurrentBettingLevel(level_index);
            BettingSlotViewScript ins = BettingSlotViewScript.Instance;
            if (ins == null)
                yield break;
            ins.current_betting_level = level_index;
            yield return null;
            onend.OnEnd(this);
        }

        private void UpdateStandingNumber(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(UpdateStandingNumberThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// view_slot_1 and view_slot_2 are the counts of standing spectators shown on the left and
        /// right sides of the table.
        /// </summary>
        private IEnumerator UpdateStandingNumberThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            int view_slot_1 = (int)param["view_slot_1"];
            int view_slot_2 = (int)param["view_slot_2"];
            LeftStandingPlayer.text = view_slot_1.ToString();
            RightStandingPlayer.text = view_slot_2.ToString();
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowPopupOutOfMoney(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowPopupOutOfMoneyThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Confirming opens the purchase screen; the callback given to it leaves the table through
        /// BtnLeaveTableClicked. Cancelling sends EventSendRequestLeaveTable straight away.
        /// </summary>
        private IEnumerator ShowPopupOutOfMoneyThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            string msg = (string)param["msg"];
            PopupViewScript popup = PopupViewScript.GetInstance();
            popup.ShowFullPopup(msg, () =>
            {
                IAPInitializer.Instance.OpenIAPFromPopup(true, () =>
                {
                    BtnLeaveTableClicked();
                });
            }, () =>
            {
                Controller.OnHandleEvent("EventSendRequestLeaveTable");
            }, "xocdia_iap", "cancel");

            yield return null;
            onend.OnEnd(this);
        }

        private void UpdateTableInfo(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(UpdateTableInfoThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Renders e.g. table "123" with a blind of 1000 as "ID: 123 - Blind: " followed by the
        /// formatted 1000.
        /// </summary>
        private IEnumerator UpdateTableInfoThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            long blind = (long)param["blind"];
            string table_id = (string)param["table_id"];
            TableInfoLabel.text = "ID: " + table_id + " - Blind: " + MoneyHelper.FormatRelativelyWithoutUnitForCenter(blind);
            yield return null;
            onend.OnEnd(this);
        }

        private void DisplayBetLevels(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            ies = new IEnumeratorS(DisplayBetLevelsIE(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Bet-level values can arrive before the button view has finished starting, so this polls
        /// every 0.1 seconds until is_started is true before setting the value at index.
        /// </summary>
        private IEnumerator DisplayBetLevelsIE(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            int index = (int)param["index"];
            long value = (long)param["value"];
            XocDiaButtonViewScript ins = XocDiaButtonViewScript.Instance;
            if (ins == null)
                yield break;
            while (ins.is_started == false)
            {
                yield return new WaitForSeconds(0.1f);
            }
            ins.SetBettingLevelInfo(index, value);
            yield return null;
            onend.OnEnd(this);
        }

        /// <summary>
        /// From the main thread the coroutine starts directly with a null end object; the thread
        /// method checks is_from_main_thread again and signals completion only on the queued path.
        /// </summary>
        private void SetButtonGamePlay(Dictionary<string, object> param)
        {
            bool is_from_main_thread = (bool)param["is_from_main_thread"];
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            if (!is_from_main_thread)
            {
                IEnumeratorS ies = new IEnumeratorS(SetButtonGamePlayThread(param, onEnd), onEnd);
                RunViewScript(ies);
            }
            else
            {
                StartCoroutine(SetButtonGamePlayThread(param, null));
                Debug.LogError("FROM MAIN THREAD");
            }
            
        }

        private IEnumerator SetButtonGamePlayThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            int button = (int)param["button"];
            int state = (int)param["state"];
            button_ins.SetActionButtonState(button, state);
            yield return null;
            bool is_from_main_thread = (bool)param["is_from_main_thread"];
            if (!is_from_main_thread && onend != null)
                onend.OnEnd(this);
        }

        private void SetEnableChatIngameButton(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(SetEnableChatIngameButtonThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// is_enable turns the in-game chat button on or off; a missing button view skips the
        /// change.
        /// </summary>
        private IEnumerator SetEnableChatIngameButtonThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (button_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            bool is_enable = (bool)param["is_enable"];
            button_ins.SetEnableChatIngameButton(is_enable);
            yield return null;
            onend.OnEnd(this);
        }

        private void PlayerStandUpOrGoOut(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(PlayerStandUpOrGoOutThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// position is the client seat position; an empty seat is ignored.
        /// </summary>
        private IEnumerator PlayerStandUpOrGoOutThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (player_manager_ins == null)
                yield break;
            string username = (string)param["username"];
            int position = (int)param["position"];
            XocDiaPlayerViewScript player = player_manager_ins.GetPlayerByClientPosition(position);
            if (player != null)
                player.RemovePlayer();
            yield return null;
            onend.OnEnd(this);
        }

        private void MasterStandUpOrGoOut(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(MastherStandUpOrGoOutThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Removing the master brings back the MasterHotgirl placeholder, the reverse of
        /// FillMasterInfoThread.
        /// </summary>
        private IEnumerator MastherStandUpOrGoOutThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (player_manager_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            XocDiaPlayerViewScript master = player_manager_ins.GetMasterUser();
            if (master != null)
            {
                master.RemovePlayer();
                player_manager_ins.MasterHotgirl.SetActive(true);
            }
            yield return null;
            onend.OnEnd(this);
        }

        private void UpdateTotalUserBetMoney(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            ies = new IEnumeratorS(UpdateTotalUserBetMoneyThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        private IEnumerator UpdateTotalUserBetMoneyThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            long money = (long)param["money"];
            UserTotalBettingCashLabel.text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(money);
            yield return null;
            onend.OnEnd(this);
        }

        private void UpdateTotalUserBetMoneyMasterView(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(UpdateTotalUserBetMoneyMasterViewThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Master-view totals: the sum of all player bets and the amounts on the two sides, each
        /// formatted separately.
        /// </summary>
        private IEnumerator UpdateTotalUserBetMoneyMasterViewThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            long total_player_money = (long)param["total_players_money"];
            long even_money = (long)param["even_money"];
            long odd_money = (long)param["odd_money"];
            TotalPlayerBetLabel.text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(total_player_money);
            EvenMoneyLabel.text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(even_money);
            OddMoneyLabel.text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(odd_money);
            yield return null;
            onend.OnEnd(this);
        }

        private void BackToLobby(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(BackToLobbyIE(onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Loads the MainGame scene and plays the scene-change effect. onend may be null when
        /// called from the error-popup callback, so completion is signalled only when one was
        /// given.
        /// </summary>
        IEnumerator BackToLobbyIE(OnIEnumeratorEnd onend)
        {
            Debug.LogWarning("BackToLobby");
            
            LoadLevelUnActivation("MainGame");
            StartCoroutine(EffectLoadSceneViewScript.Instance.OpenEffect());
            yield return null;

            if (onend != null)
                onend.OnEnd(this);
        }

        private void HighlightMasterPosition(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(HighlightMasterPositionThread(param, onEnd, true), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Raises the master's view by 1500 to highlight it or lowers it by 1500 to unhighlight;
        /// the shift is relative, so each highlight needs exactly one matching unhighlight to
        /// restore the original depth.
        /// </summary>
        private IEnumerator HighlightMasterPositionThread(Dictionary<string, object> param, OnIEnumeratorEnd onend, bool is_highlight)
        {
            if (player_manager_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            XocDiaPlayerViewScript player = player_manager_ins.GetMasterGameObject().GetComponent<XocDiaPlayerViewScript>();
            if (player == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            player.ChangeDepth(is_highlight ? 1500 : -1500);
            yield return null;
            onend.OnEnd(this);
        }

        private void UnHighlightMasterPosition(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(HighlightMasterPositionThread(param, onEnd, false), onEnd);
            RunViewScript(ies);
        }

        private void HighlightPlayerPosition(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(HighlightPlayerPositionThread(param, onEnd, true), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Same relative ±1500 depth shift as the master version, applied to the seated player at
        /// pos.
        /// </summary>
        private IEnumerator HighlightPlayerPositionThread(Dictionary<string, object> param, OnIEnumeratorEnd onend, bool is_highlight)
        {
            int pos = (int)param["pos"];
            if (player_manager_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            XocDiaPlayerViewScript player = player_manager_ins.GetPlayerByClientPosition(pos);
            if (player == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            player.ChangeDepth(is_highlight ? 1500 : -1500);
            yield return null;
            onend.OnEnd(this);
        }

        private void UnHighlightPlayerPosition(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(HighlightPlayerPositionThread(param, onEnd, false), onEnd);
            RunViewScript(ies, true);
        }

        private void DarkenTable(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(SetActiveHideTable(true, onEnd), onEnd);
            RunViewScript(ies);
        }

        private void LightenTable(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(SetActiveHideTable(false, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Toggles the darkening overlay; DarkenTable passes true and LightenTable false.
        /// </summary>
        private IEnumerator SetActiveHideTable(bool isActive, OnIEnumeratorEnd onend)
        {
            DarkenBackground.SetActive(isActive);
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowNameAndAvatarOnSlot(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowNameAndAvatarOnSlotThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// slot_index 0 picks the even-slot buyer view and any other index the odd-slot buyer; the
        /// view is activated and filled with the buyer's name and avatar.
        /// </summary>
        private IEnumerator ShowNameAndAvatarOnSlotThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (player_manager_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            string name = (string)param["name"];
            string avatar_url = (string)param["avatar"];
            int slot_index = (int)param["slot_index"];
            XocDiaPlayerViewScript player = slot_index == 0 ? player_manager_ins.GetEvenSlotBuyer() : player_manager_ins.GetOddSlotBuyer();
            if (player != null)
            {
                player.gameObject.SetActive(true);
                // The stored username is the display name joined with the view object's hash code,
                // while the visible name remains the plain name.
                player.UpdateUserName(name + player.GetHashCode());
                player.UpdateAvatar(avatar_url);
                player.UpdateName(name);
            }
            yield return null;
            onend.OnEnd(this);
        }

        private void HideAllNameAndAvatarOnSlot(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(HideAllNameAndAvatarOnSlotThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Deactivates both slot-buyer views; ShowNameAndAvatarOnSlotThread reactivates one when a
        /// slot is sold again.
        /// </summary>
        private IEnumerator HideAllNameAndAvatarOnSlotThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (player_manager_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            XocDiaPlayerViewScript player = player_manager_ins.GetEvenSlotBuyer();
            if (player != null)
            {
                player.gameObject.SetActive(false);
            }
            player = player_manager_ins.GetOddSlotBuyer();
            if (player != null)
            {
                player.gameObject.SetActive(false);
            }
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowTextOnSoldSlot(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowTextOnSoldSlotThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// slot_index must be a valid index into TextOnSoldSlotLabels; the label is activated
        /// before its text is set.
        /// </summary>
        private IEnumerator ShowTextOnSoldSlotThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            int slot_index = (int)param["slot_index"];
            string text = (string)param["text"];
            TextOnSoldSlotLabels[slot_index].SetActive(true);
            TextOnSoldSlotLabels[slot_index].transform.FindChild("TextOnSlot").GetComponent<UILabel>().text = text;
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowBuySlotButton(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowBuySlotButtonThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        private IEnumerator ShowBuySlotButtonThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            bool is_show = (bool)param["is_show"];
            int slot_index = (int)param["slot_index"];
            XocDiaButtonViewScript.Instance.ShowBuySlotButtons(slot_index, is_show);
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowTotalBetOnSlot(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowTotalBetOnSlotThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Shows the formatted total bet under the given slot; HideAllBetTotalUnderSlotThread hides
        /// every entry again.
        /// </summary>
        private IEnumerator ShowTotalBetOnSlotThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            int slot_index = (int)param["slot_index"];
            long money = (long)param["money"];
            TotalBetOnSoldSlotLabels[slot_index].SetActive(true);
            TotalBetOnSoldSlotLabels[slot_index].transform.FindChild("Money").GetComponent<UILabel>().text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(money);
            yield return null;
            onend.OnEnd(this);
        }

        private void HideAllBuySlotButton(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(HideAllBuySlotButtonThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        private IEnumerator HideAllBuySlotButtonThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            XocDiaButtonViewScript.Instance.HideAllBuySlotButtons();
            yield return null;
            onend.OnEnd(this);
        }

        private void HideAllBetTotalUnderSlot(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(HideAllBetTotalUnderSlotThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        private IEnumerator HideAllBetTotalUnderSlotThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            for (int i = 0; i < TotalBetOnSoldSlotLabels.Length; i ++)
            {
                TotalBetOnSoldSlotLabels[i].SetActive(false);
            }
            yield return null;
            onend.OnEnd(this);
        }

        private void HideAllTextOnSoldSlot(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(HideAllTextOnSoldSlotThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        private IEnumerator HideAllTextOnSoldSlotThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            for (int i = 0; i < TextOnSoldSlotLabels.Length; i++)
            {
                TextOnSoldSlotLabels[i].SetActive(false);
            }
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowRegisterMasterButton(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowRegisterMasterButtonThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        private IEnumerator ShowRegisterMasterButtonThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            XocDiaButtonViewScript.Instance.ShowRegisterMasterButton((bool)param["is_show"]);
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowPhoneIcon(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            bool is_from_main_thread = (bool)param["is_from_main_thread"];
            if (is_from_main_thread)
            {
                StartCoroutine(ShowPhoneIconThread(param, onEnd));
            }
            else
            {
                IEnumeratorS ies = new IEnumeratorS(ShowPhoneIconThread(param, onEnd), onEnd);
                RunViewScript(ies);
            }
        }

        /// <summary>
        /// Showing the icon also arms shake detection in Update, and hiding it disarms it, keeping
        /// the icon and the listener in step.
        /// </summary>
        private IEnumerator ShowPhoneIconThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            bool is_show = (bool)param["is_show"];
            ShakePhoneIcon.SetActive(is_show);
            is_can_handle_shake = is_show;
            yield return null;
            onend.OnEnd(this);
        }

        /// <summary>
        /// Polls the accelerometer every 0.1 seconds and, on the first reading above 1.5 g, sends
        /// EventShakeBowlManualy with the remaining seconds and stops.
        /// </summary>
        private IEnumerator HandleShakePhoneEvent()
        {
            while (true)
            {
                if (Input.acceleration.magnitude > 1.5f)
                {
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("time_left", remain_time);
                    Controller.OnHandleEvent("EventShakeBowlManualy", param);
                    NGUIDebug.Log("BAT SU KIEN LAC BAT OK");
                    yield break;
                }
                yield return new WaitForSeconds(0.1f);
            }
        }

        private void ShowButtonAutoShake(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            bool is_from_main_thread = (bool)param["is_from_main_thread"];
            if (is_from_main_thread)
            {
                StartCoroutine(ShowButtonAutoShakeThread(param, onEnd));
            }
            else
            {
                IEnumeratorS ies = new IEnumeratorS(ShowButtonAutoShakeThread(param, onEnd), onEnd);
                RunViewScript(ies);
            }
        }

        private IEnumerator ShowButtonAutoShakeThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            XocDiaButtonViewScript.Instance.ShowButtonAutoShake((bool)param["is_show"]);
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowIconActionOnPlayerSlot(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowIconActionOnPlayerSlotThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Toggles the invite or sit-down icon on the player view at player_pos; a missing manager
        /// ends without signalling completion.
        /// </summary>
        private IEnumerator ShowIconActionOnPlayerSlotThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            int player_pos = (int)param["player_pos"];
            bool is_show_sit_down_icon = (bool)param["is_show_sit_down_icon"];
            if (player_manager_ins == null)
                yield break;
            XocDiaPlayerViewScript player = player_manager_ins.GetPlayerByClientPosition(player_pos);
            if (player != null)
            {
                player.ShowInviteIcon(is_show_sit_down_icon);
            }
            yield return null;
            onend.OnEnd(this);
        }

        private void MasterOpenBowl(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(MasterOpenBowlThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Colours each dice node for its value (0 red, others white), stopping at the shorter of
        /// the two arrays, then slides the bowl to a random offset and fades it out over the given
        /// time. The integer Random.Range excludes its upper bound, so each offset lies in -130 to
        /// 129.
        /// </summary>
        private IEnumerator MasterOpenBowlThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            int[] dices = (int[])param["dices"];
            int miliseconds = (int)param["miliseconds"];
            int temp_x = Random.Range(-130, 130);
            int temp_y = Random.Range(-130, 130);
            for (int i = 0; i < dices.Length && i < nodes.Length; i ++)
			{
                nodes[i].spriteName = dices[i] == 0 ? red_node_sprite_name : white_node_sprite_name;
            }
            TweenPosition.Begin(BowlFake.gameObject, miliseconds / 1000f, new Vector3(temp_x, temp_y, 0));
			TweenAlpha.Begin(BowlFake.gameObject, miliseconds / 1000f, 0);
            yield return null;
            onend.OnEnd(this);
        }

        private void CloseBowl(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(CloseBowlThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Returns the bowl over 0.3 seconds to the closed position (-1.2, 8.6) with full alpha,
        /// the same spot ZoomInZoomOutBowlThread snaps it to.
        /// </summary>
        private IEnumerator CloseBowlThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
			TweenAlpha.Begin(BowlFake, 0.3f, 1);
			TweenPosition.Begin(BowlFake, 0.3f, new Vector3(-1.2f, 8.6f, 0));
            yield return null;
            onend.OnEnd(this);
        }

        private void ZoomInBowl(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ZoomInZoomOutBowlThread(param, false, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Zooming in lifts the plate, bowl and dice nodes by 3000 depth so they draw above the
        /// table, closes the bowl instantly, and scales the plate to 1.65 while moving it to y -41.
        /// Zooming out waits for the tween to finish before lowering depth, so the plate stays on
        /// top while it shrinks.
        /// </summary>
        private IEnumerator ZoomInZoomOutBowlThread(Dictionary<string, object> param, bool is_zoom_out, OnIEnumeratorEnd onend)
        {
            int miliseconds = (int)param["miliseconds"];
            int depth_offset = 3000;
            if (!is_zoom_out)
            {
                // The depth check keeps repeated zoom-ins from adding 3000 twice; a plate depth of
                // 10 becomes 3010, and a second zoom-in sees 3010 and leaves it.
                if ((this.PlateFake.GetComponent<UISprite>().depth) < depth_offset)
                {
                    this.PlateFake.GetComponent<UISprite>().depth += depth_offset;
                    this.BowlFake.GetComponent<UISprite>().depth += depth_offset;
                    for (int i = 0; i < nodes.Length; i++)
                    {
                        nodes[i].depth += depth_offset;
                    }
                }
                BowlFake.gameObject.GetComponent<UISprite>().alpha = 1;
                BowlFake.transform.localPosition = new Vector3(-1.2f, 8.6f, 0);
            }
            TweenPosition.Begin(PlateFake.gameObject, miliseconds / 1000f, new Vector3(0, is_zoom_out ? 0 : -41, 0));
            TweenScale.Begin(PlateFake.gameObject, miliseconds / 1000f, Vector3.one * (is_zoom_out ? 1 : 1.65f));

            if (is_zoom_out)
            {
                yield return new WaitForSeconds(miliseconds / 1000f);
                // Only lowers depth when it was raised, so a zoom-out without a prior zoom-in does
                // not push the widgets to negative depth.
                if ((this.PlateFake.GetComponent<UISprite>().depth) > depth_offset)
                {
                    this.PlateFake.GetComponent<UISprite>().depth -= depth_offset;
                    this.BowlFake.GetComponent<UISprite>().depth -= depth_offset;
                    for (int i = 0; i < nodes.Length; i++)
                    {
                        nodes[i].depth -= depth_offset;
                    }
                }
            }
            yield return null;
            onend.OnEnd(this);
        }

        private void ZoomOutBowl(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ZoomInZoomOutBowlThread(param, true, onEnd), onEnd);
            RunViewScript(ies);
        }

        private void ShakingAnimationOpenBowl(Dictionary<string, object> param)
        {
            
        }

        private void ShowAnimWinSlot(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowAnimWinSlotThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// time arrives in milliseconds and is passed to the slot view in seconds, so 1500 plays
        /// the win-slot animation for 1.5 seconds.
        /// </summary>
        private IEnumerator ShowAnimWinSlotThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (betting_slot_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            int slot_index = (int)param["slot_index"];
            int miliseconds = (int)param["time"];
            betting_slot_ins.ShowAnimationWinSlot(slot_index, miliseconds / 1000f);
        }

        private void HighlightSlot(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(HighlightSlotThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// The time key is optional; without it the slot is highlighted with a time of 0, and the
        /// value is passed on unconverted, unlike the other millisecond fields.
        /// </summary>
        private IEnumerator HighlightSlotThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            int slot_index = (int)param["slot_index"];
            if (param.ContainsKey("time")) {
                int time = (int)param["time"];
                BettingSlotViewScript.Instance.HighlightSlotInTime(slot_index, time);
            }
            else
                BettingSlotViewScript.Instance.HighlightSlotInTime(slot_index, 0);
            yield return null;
            onend.OnEnd(this);
        }

        private void UnHighlightAllSlot(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(UnHighlightAllSlotThread(onEnd), onEnd);
            RunViewScript(ies);
        }

        private IEnumerator UnHighlightAllSlotThread(OnIEnumeratorEnd onend)
        {
            BettingSlotViewScript.Instance.UnHighlightAllSlot();
            yield return null;
            onend.OnEnd(this);
        }

        private void GatherChipsFromLoseSlotToBankers(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(GatherChipsFromLoseSlotToBankersThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// The banker at pos collects received_money from a losing slot while total_user_money
        /// carries the banker's running total; time is converted from milliseconds to seconds.
        /// </summary>
        private IEnumerator GatherChipsFromLoseSlotToBankersThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (betting_slot_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            int slot_index = (int)param["slot_index"];
            string uname = (string)param["uname"];
            int pos = (int)param["pos"];
            long received_money = (long)param["received_money"];
            long total_user_money = (long)param["total_user_money"];
            int time = (int)param["time"];
            bool is_master = (bool)param["is_master"];
            betting_slot_ins.GatherChipFromSlotToBanker(slot_index, is_master, pos, received_money, total_user_money, time / 1000f);
            onend.OnEnd(this);
        }

        private void ShowInviteFriend(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowInviteFriendThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// server_pos is passed unchanged to the invite-friend screen, with no mapping to a client
        /// seat.
        /// </summary>
        private IEnumerator ShowInviteFriendThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            int server_pos = (int)param["server_pos"];

            InviteFriendIntiliaze.Instance.OpenInviteFriend(server_pos);

            yield return null;
            onend.OnEnd(this);
        }

        protected override void OpenRetryPopup(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(OpenRetryPopupThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Shown when the connection drops: OK restarts the network connector and cancel quits the
        /// application.
        /// </summary>
        private IEnumerator OpenRetryPopupThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            PopupViewScript.GetInstance().ShowFullPopup(LangHelper.GetText("xocdia_disconnect"), () =>
            {
                NetworkConnector.StartNetwork();
            }, () =>
            {
                Application.Quit();
            }, "ok_default", "cancel_default", -1, "Disconnect");

            yield return null;
            onend.OnEnd(this);
        }

        private void LoadSenceLogin(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(LoadSceneLoginThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Loads HomeScene and plays the scene-change effect, like BackToLobbyIE does for MainGame.
        /// </summary>
        private IEnumerator LoadSceneLoginThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            LoadLevelUnActivation("HomeScene");
            StartCoroutine(EffectLoadSceneViewScript.Instance.OpenEffect());
            yield return null;
            onend.OnEnd(this);
        }

        private void ShowBuyCashIcon(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(ShowBuyCashIconThread(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        private IEnumerator ShowBuyCashIconThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            if (button_ins == null)
            {
                onend.OnEnd(this);
                yield break;
            }
            bool is_show = (bool)param["is_show"];
            button_ins.ShowBuyCashIcon(is_show);
            yield return null;
            onend.OnEnd(this);
        }
        private void StartTimeCountdown(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(StartTimeCountdown(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        /// <summary>
        /// Stops any running countdown, zeroes remain_time, and starts a new one from
        /// total_time_count_down. SetTimeCountdown has to run first; with a total of 0 the loop is
        /// skipped and TimeCountdownOver fires on the first frame.
        /// </summary>
        private IEnumerator StartTimeCountdown(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            FlagCountdown = true;
            if (count_down_ie != null)
            {
                StopCoroutine(count_down_ie);
            }
            remain_time = 0;
            count_down_ie = StartCoroutine(this.CountDownTime(this.CountDown.GetComponentInChildren<UILabel>(), this.total_time_count_down));
            yield return null;
            onend.OnEnd(this);
        }

        /// <summary>
        /// Counts down by frame time, rounding the remainder for the label and filling the circle
        /// with the exact ratio. Example: a 10-second countdown after 3.4 seconds has 6.6 left, so
        /// the label shows 7 and the circle is 0.66 full. When time runs out the controller gets
        /// TimeCountdownOver.
        /// </summary>
        private IEnumerator CountDownTime(UILabel label, float total_time)
        {
			float total_time_temp = total_time;
            
			this.CountDownCircle.fillAmount = 1;
            while (total_time_temp > 0)
			{

				yield return null;

				total_time_temp -= Time.deltaTime;
                // The last frame can overshoot below zero; rounding then still gives 0 for small
                // overshoots, though the fill can dip slightly below 0.
                remain_time = Mathf.RoundToInt(total_time_temp);
				if (label != null)
				{
					label.text = "" + remain_time;
				}
				this.CountDownCircle.fillAmount = (total_time_temp) / total_time;

			}
            Controller.OnHandleEvent("TimeCountdownOver");
            yield return null;
        }

        /// <summary>
        /// Runs synchronously instead of being queued, so the duration is stored before a
        /// StartTimeCountdown queued after it; 15000 ms becomes 15 seconds.
        /// </summary>
        private void SetTimeCountdown(Dictionary<string, object> param)
        {
            int miliseconds = (int)param["miliseconds"];
            this.total_time_count_down = miliseconds / 1000f;
        }

        private void SetVisibleTimeCountdown(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            IEnumeratorS ies = new IEnumeratorS(SetVisibleTimeCountdown(param, onEnd), onEnd);
            RunViewScript(ies);
        }

        private IEnumerator SetVisibleTimeCountdown(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            bool visible = (bool)param["visible"];
            this.CountDown.SetActive(visible);
            yield return null;
            onend.OnEnd(this);
        }

        /// <summary>
        /// Answers the controller synchronously with the current whole seconds left, 0 if no
        /// countdown has run since the last start.
        /// </summary>
        private void CtrlGetTimeCountdown(Dictionary<string, object> param)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("time", remain_time);
            Controller.OnHandleEvent("UpdateTimeCountdown", dic);
        }
		/// <summary>
		/// Forwards plate taps as EventOpenBowlTouched only while the open-bowl guide is active;
		/// any other tap does nothing.
		/// </summary>
		void BowlClick(GameObject sender)
		{
			if (OpenBowlGuide.activeSelf)
			{
                Controller.OnHandleEvent("EventOpenBowlTouched");
			}
		}
        /// <summary>
        /// Stops the network connector when the app goes to the background and starts it again when
        /// it returns.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus)
            {
                NetworkConnector.StartNetwork();
            }
            else
            {
                NetworkConnector.StopNetwork();
            }
        }
		protected override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
