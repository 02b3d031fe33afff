/*
 * Drives the lucky-wheel panel: it opens and closes the panel, passes button presses to a
 * LuckyDayController as named events, and applies the controller's replies through registered
 * updater methods that each take a parameter dictionary. Most updaters either start their
 * coroutine directly when "from_main" is true, or wrap it with an OnIEnumeratorEnd in an
 * IEnumeratorS handed to RunViewScript, and those wrapped routines call OnEnd when they finish.
 * Awake reads the wheel's label children once into ListPrize and list_centers, whose indices line
 * up, and both UpdatePrize and Spin index into them. The is_spinning flag is set when a spin
 * result arrives and cleared when the spin animation ends or the panel opens; while it is set, all
 * four click handlers do nothing. The is_open flag lets a spin that starts after the panel closed
 * finish without animating.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model.Object;
using Model.Helper;
using System;
using Controller;

namespace View
{
    public class LuckyDayViewScript : ViewScript
    {
        /// <summary>
        /// Static handle to the most recently awakened instance; it is assigned in Awake.
        /// </summary>
        public static LuckyDayViewScript Instance;

        public GameObject LuckyDayContainer;
        public GameObject Background;
        public UIPanel PanelLuckyDay;
        public GameObject LoadingSprite;
        public UITexture Avatar;
        [Header("Vong quay")]
        public UISprite SpinWheel;
        [Header("Vong quay co alpha")]
        public UISprite SpinWheelRunning;
        [Header("Button Spin, Invite Friend, BuySpin")]
        public UIButton SpinButton;
        [Header("Button Spin, Invite Friend, BuySpin")]
        public UIButton InviteButton;
        [Header("Button Spin, Invite Friend, BuySpin")]
        public UIButton BuySpinButton;
        [Header("Button Spin, Invite Friend, BuySpin")]
        public UIButton ExitButton;

        public GameObject ArrowPivot;

        public UILabel UserNameLabel;
        public UILabel NextFreeSpin;
        public UILabel GoldCoinLabel;
        public UILabel SilverCoinLabel;
        public UILabel SpinPriceLabel;
        public UILabel RemainSpinLabel;

        public UnityEngine.Object NumberLabelPrefab;
        public UnityEngine.Object PrefabGoldCoin;

        /// <summary>
        /// is_bgsound_before_open keeps the background sound setting captured when the panel
        /// opened, so ExitButtonClick can restore it.
        /// </summary>
        private bool is_spinning = false, is_open = false, is_bgsound_before_open = true;

        /// <summary>
        /// Public, but Spin overwrites it with 720 / 200 = 3.6 seconds on every spin, so a value
        /// set in the Inspector only lasts until the first spin.
        /// </summary>
        public float rotate_time = 4;

        /// <summary>
        /// The wheel's prize labels in child order; each has a child UILabel at index 0 that shows
        /// the amount.
        /// </summary>
        private List<UILabel> ListPrize = new List<UILabel>();
        private float center = 9;
        private int prize_index = -1;
        /// <summary>
        /// Spin sets this to 720 degrees per second, and it serves as the starting angular speed of
        /// the spin motion.
        /// </summary>
        private float speed = 360;

        /// <summary>
        /// Target rest angle in degrees for the ListPrize entry at the same index; Spin stops the
        /// wheel when its z rotation is within 3 degrees of this value.
        /// </summary>
        private List<float> list_centers = new List<float>();

        /// <summary>
        /// The server codes mapped in UpdatePrize and UserSpin don't match these numeric values
        /// (server code 2 means GOLD, while GOLD is 0 here), so convert through those mappings
        /// rather than casting.
        /// </summary>
        public enum PrizeType
        {
            GOLD = 0,
            SILVER = 1,
            SPIN = 2,
            LOST = 3,
            IDR = 4,
            GIFT = 5
        }

        /// <summary>
        /// Creates the controller, reads the wheel labels and registers the handlers. The wheel is
        /// read only when it has at least 12 children, and only children that carry a UILabel are
        /// added, so ListPrize can hold fewer than 12 entries.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            Controller = new LuckyDayController();
            Controller.StartController(this);

            if (SpinWheel.transform.childCount >= 12)
            {
                for (int i = 0; i < 12; i++)
                {
                    UILabel label = SpinWheel.transform.GetChild(i).GetComponent<UILabel>();
                    if (label != null)
                    {
                        ListPrize.Add(label);
                        // Placeholder text showing the slot index until UpdatePrize writes the
                        // real prize.
                        label.text = i.ToString();

                        // Turns the label's own rotation into the wheel angle that brings it to
                        // rest: a negative z is negated, otherwise the result is 360 - z. For
                        // example, a label at z = 30 gives 330 and one at z = 0 gives 360.
                        if (label.transform.localEulerAngles.z < 0)
                        {
                            list_centers.Add(label.transform.localEulerAngles.z * -1);
                        }
                        else
                        {
                            list_centers.Add(label.transform.localEulerAngles.z * -1 + 360);
                        }
                    }
                }
            }

            EventDelegate.Add(SpinButton.onClick, new EventDelegate.Callback(SpinButtonClick));
            EventDelegate.Add(InviteButton.onClick, new EventDelegate.Callback(InviteButtonClick));
            EventDelegate.Add(BuySpinButton.onClick, new EventDelegate.Callback(BuySpinButtonClick));
            EventDelegate.Add(ExitButton.onClick, new EventDelegate.Callback(ExitButtonClick));

            // Registered so each can be invoked with a parameter dictionary. Each reads its keys
            // with direct casts, so a missing key, or a value boxed as another type (an int where
            // a long is read), throws.
            RegisterUpdater(UpdateBuySpinButton);
            RegisterUpdater(UpdatePrize);
            RegisterUpdater(UserSpin);
            RegisterUpdater(UpdateSpinPrice);
            RegisterUpdater(UpdateCoin);
            RegisterUpdater(UpdateRemainSpin);
            RegisterUpdater(RemainSpinChange);
            RegisterUpdater(BuySpinEffect);
            RegisterUpdater(ShowMessage);
            RegisterUpdater(UpdateCoinToLobby);
            RegisterUpdater(ShowOrHideLoading);
        }

        // Use this for initialization
        private void Start()
        {

        }

        // Update is called once per frame
        private void Update()
        {
            base.Update();
            if (NextFreeSpin != null)
            {
                // Shows the time left until local midnight as unpadded hours, minutes and seconds,
                // recomputed every frame. At 18:30:15 the elapsed seconds are 66615, leaving 86400
                // - 66615 = 19785, shown as "5 : 29 : 45".
                DateTime now = DateTime.Now;
                TimeSpan t = new TimeSpan(now.Hour, now.Minute, now.Second);
                int sec_total_left = 24 * 60 * 60 - Convert.ToInt32(t.TotalSeconds);
                int hour_left = sec_total_left / 3600;
                int min_left = sec_total_left / 60 % 60;
                int sec_left = sec_total_left % 60;
                NextFreeSpin.text = hour_left + " : " + min_left + " : " + sec_left;
            }
        }

        /// <summary>
        /// The click sound plays even while a spin runs; only the "Spin" event is held back.
        /// </summary>
        public void SpinButtonClick()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            if (is_spinning)
            {
                return;
            }
            Controller.OnHandleEvent("Spin");
        }

        private void BuySpinButtonClick()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            if (is_spinning)
            {
                return;
            }
            Controller.OnHandleEvent("BuySpinEVN11");
        }

        private void InviteButtonClick()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            if (is_spinning)
            {
                return;
            }
            InviteFriendInitializer.Instance.OpenInviteSpin();
        }

        private void ExitButtonClick()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            if (is_spinning)
            {
                return;
            }
            // Slides Background down to y = -640. Only after that effect finishes is the panel
            // hidden and the container's BoxCollider disabled, so the collider stays enabled
            // during the slide.
            DialogHelper.FeatureEffect(Background, new Vector3(0, -640, 0), () =>
            {
                PanelLuckyDay.alpha = 0;
                if (LuckyDayContainer != null)
                {
                    LuckyDayContainer.GetComponent<BoxCollider>().enabled = false;
                }
            });
            // Background sound comes back only if sound is enabled overall and it was on when the
            // panel opened. Clearing is_open here makes a spin queued after this point skip its
            // animation.
            SettingHelper.Sound.ENABLE_BGSOUND = SettingHelper.Sound.ENABLE && is_bgsound_before_open;
            is_open = false;
        }

        /// <summary>
        /// Shows the panel and refreshes its contents. The background sound state is saved only
        /// while the panel is closed, so calling this again while open keeps the original state
        /// instead of capturing the false set just below. It also clears is_spinning.
        /// </summary>
        public void OpenLuckyDay()
        {
            if (!is_open)
            {
                is_bgsound_before_open = SettingHelper.Sound.ENABLE_BGSOUND;
            }
            SettingHelper.Sound.ENABLE_BGSOUND = false;
            // Reuses the footer's avatar texture when the footer exists; otherwise it downloads
            // the avatar using the user name appended to UpdateAvatarHelper.linkPrefix.
            if (FooterViewScript.Instance != null)
            {
                Avatar.mainTexture = FooterViewScript.Instance.Avatar.mainTexture;
            }
            else
            {
                StartCoroutine(UpdateAvatarHelper.UpdateAvatar(Avatar, UpdateAvatarHelper.linkPrefix + ClientHelper.UserInfo.UNAME));
            }
            Controller.OnHandleEvent("GetLuckDayEVN1");
            DialogHelper.FeatureEffect(Background, Vector3.zero);

            // Names longer than 10 characters are cut to their first 10 characters plus "...", so
            // a 14-character name shows as 13 characters.
            string UserName = ClientHelper.UserInfo.DISPLAY_NAME;
            if (UserName.Length > 10)
            {
                UserName = UserName.Substring(0, 10) + "...";
            }
            UserNameLabel.text = UserName;

            GoldCoinLabel.text = MoneyHelper.FormatRelativelyWithoutUnit(ClientHelper.UserInfo.CASH_GOLD);
            SilverCoinLabel.text = MoneyHelper.FormatRelativelyWithoutUnit(ClientHelper.UserInfo.CASH_SILVER);

            Controller.OnHandleEvent("CheckMoneyToShowBuySpin");
            PanelLuckyDay.alpha = 1;
            is_spinning = false;
            is_open = true;
            Controller.OnHandleEvent("ResetSent");

            if (LuckyDayContainer != null)
            {
                LuckyDayContainer.GetComponent<BoxCollider>().enabled = true;
            }
        }

        /// <summary>
        /// Applies one slot's prize: "index" selects the ListPrize entry, "name" becomes its text
        /// and "amount" goes to its amount label. Server codes map 0 to SPIN, 1 to SILVER, 2 to
        /// GOLD, 3 to LOST, 4 to IDR and 5 to GIFT; any other code keeps the SPIN default.
        /// </summary>
        private void UpdatePrize(Dictionary<string, object> param)
        {
            int index = (int)param["index"];
            PrizeType prize_type = PrizeType.SPIN;
            string value = (string)param["name"];
            int prize_type_value = (int)param["prize_type"];
            if (prize_type_value == 0)
            {
                prize_type = PrizeType.SPIN;
            }
            else if (prize_type_value == 1)
            {
                prize_type = PrizeType.SILVER;
            }
            else if (prize_type_value == 2)
            {
                prize_type = PrizeType.GOLD;
            }
            else if (prize_type_value == 3)
            {
                prize_type = PrizeType.LOST;
            }
            else if (prize_type_value == 4)
            {
                prize_type = PrizeType.IDR;
            }
            else if (prize_type_value == 5)
            {
                prize_type = PrizeType.GIFT;
            }
            string amount = "";
            // A spin count is shown as a plain number (5 stays "5"), while every other prize goes
            // through MoneyHelper.FormatRelativelyWithoutUnit. In both cases "amount" must be a
            // boxed long.
            if (prize_type != PrizeType.SPIN)
            {
                amount = MoneyHelper.FormatRelativelyWithoutUnit((long)param["amount"]);
            }
            else
            {
                amount = ((long)param["amount"]).ToString();
            }

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS enumerator = new IEnumeratorS(UpdatePrize(index, prize_type, value, amount, end), end);
            RunViewScript(enumerator, false);
        }

        /// <summary>
        /// An index beyond the loaded labels ends the routine at once. The amount label is the
        /// prize label's first child. LOST hides it and colours only the name red; GOLD is yellow,
        /// SPIN green and every other type white. OnEnd is signalled one frame after the labels
        /// change.
        /// </summary>
        private IEnumerator UpdatePrize(int index, PrizeType prizetype, string type, string amount, OnIEnumeratorEnd onend)
        {
            if (ListPrize.Count <= index)
            {
                yield break;
            }
            UILabel prize = ListPrize[index];
            UILabel prize_amount = prize.transform.GetChild(0).GetComponent<UILabel>();

            if (prize != null)
            {
                prize.text = type;
            }
            if (prize_amount != null)
            {
                if (prizetype != PrizeType.LOST)
                {
                    prize_amount.gameObject.SetActive(true);
                    prize_amount.text = amount;
                }
                else
                {
                    prize_amount.gameObject.SetActive(false);
                }
            }

            if (prizetype == PrizeType.GOLD)
            {
                prize.color = Color.yellow;
                prize_amount.color = Color.yellow;
            }
            else if (prizetype == PrizeType.SPIN)
            {
                prize.color = Color.green;
                prize_amount.color = Color.green;
            }
            else if (prizetype == PrizeType.LOST)
            {
                prize.color = Color.red;
            }
            else
            {
                prize.color = Color.white;
                prize_amount.color = Color.white;
            }
            yield return null;
            onend.OnEnd(this);
        }

        /// <summary>
        /// Writes new balances into ClientHelper.UserInfo and the footer. Unlike UpdateCoin,
        /// "from_main" is optional here and defaults to true, which starts the routine directly
        /// instead of queuing it.
        /// </summary>
        private void UpdateCoinToLobby(Dictionary<string, object> param)
        {
            long gold = (long)param["gold"];
            long silver = (long)param["silver"];
            bool from_main = true;

            if (param.ContainsKey("from_main"))
            {
                from_main = (bool)param["from_main"];
            }

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            if (from_main)
            {
                StartCoroutine(UpdateCoinToLobbyThread(gold, silver, from_main, end));
            }
            else
            {
                IEnumeratorS enumerator = new IEnumeratorS(UpdateCoinToLobbyThread(gold, silver, from_main, end), end);
                RunViewScript(enumerator, false);
            }
        }

        /// <summary>
        /// Stores the balances in ClientHelper.UserInfo before updating the footer; OnEnd is called
        /// only on the queued path.
        /// </summary>
        private IEnumerator UpdateCoinToLobbyThread(long gold, long silver, bool from_main, OnIEnumeratorEnd onend)
        {
            ClientHelper.UserInfo.CASH_GOLD = gold;
            ClientHelper.UserInfo.CASH_SILVER = silver;

            FooterViewScript.Instance.UpdateMoneyUser(gold, silver);
            yield return null;
            if (!from_main)
            {
                onend.OnEnd(this);
            }
        }

        /// <summary>
        /// Updates only this panel's gold and silver labels, and here "from_main" is required. When
        /// it is true the routine is started directly and never signals an end; otherwise it runs
        /// through RunViewScript and calls OnEnd after one frame. UpdateBuySpinButton and
        /// UpdateRemainSpin use the same split.
        /// </summary>
        private void UpdateCoin(Dictionary<string, object> param)
        {
            long gold = (long)param["gold"];
            long silver = (long)param["silver"];
            bool from_main = (bool)param["from_main"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            if (from_main)
            {
                StartCoroutine(UpdateCoinThread(gold, silver, from_main, end));
            }
            else
            {
                IEnumeratorS enumerator = new IEnumeratorS(UpdateCoinThread(gold, silver, from_main, end), end);
                RunViewScript(enumerator, false);
            }
        }

        private IEnumerator UpdateCoinThread(long gold, long silver, bool is_from_main, OnIEnumeratorEnd onend)
        {
            UpdateGoldCoin(gold);
            UpdateSilverCoin(silver);
            yield return null;
            if (!is_from_main)
            {
                onend.OnEnd(this);
            }
        }

        private void UpdateGoldCoin(long coin)
        {
            GoldCoinLabel.text = MoneyHelper.FormatRelativelyWithoutUnit(coin);
        }

        private void UpdateSilverCoin(long coin)
        {
            SilverCoinLabel.text = MoneyHelper.FormatRelativelyWithoutUnit(coin);
        }

        private void UpdateBuySpinButton(Dictionary<string, object> param)
        {
            bool is_active = (bool)param["is_active"];
            bool from_main = (bool)param["from_main"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            if (from_main)
            {
                StartCoroutine(UpdateBuySpinButtonThread(is_active, from_main, end));
            }
            else
            {
                IEnumeratorS enumerator = new IEnumeratorS(UpdateBuySpinButtonThread(is_active, from_main, end), end);
                RunViewScript(enumerator, false);
            }
        }

        /// <summary>
        /// Turns the UIButton component on or off and sets its sprite to full alpha when active or
        /// half alpha (0.5) when inactive.
        /// </summary>
        private IEnumerator UpdateBuySpinButtonThread(bool is_active, bool from_main, OnIEnumeratorEnd onend)
        {
            if (is_active)
            {
                BuySpinButton.enabled = true;
                BuySpinButton.GetComponent<UISprite>().alpha = 1f;
            }
            else
            {
                BuySpinButton.enabled = false;
                BuySpinButton.GetComponent<UISprite>().alpha = 0.5f;
            }
            yield return null;
            if (!from_main)
            {
                onend.OnEnd(this);
            }
        }

        private void UpdateRemainSpin(Dictionary<string, object> param)
        {
            int spin = (int)param["spin"];
            bool from_main = (bool)param["from_main"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            if (from_main)
            {
                StartCoroutine(UpateRemainSpinThread(spin, from_main, end));
            }
            else
            {
                IEnumeratorS enumerator = new IEnumeratorS(UpateRemainSpinThread(spin, from_main, end), end);
                RunViewScript(enumerator, false);
            }
        }

        /// <summary>
        /// A missing RemainSpinLabel is tolerated; the count is written as a plain integer.
        /// </summary>
        private IEnumerator UpateRemainSpinThread(int remain_spin, bool is_from_main, OnIEnumeratorEnd onend)
        {
            if (RemainSpinLabel != null)
            {
                RemainSpinLabel.text = remain_spin.ToString();
            }
            yield return null;
            if (!is_from_main)
            {
                onend.OnEnd(this);
            }
        }

        /// <summary>
        /// Queues a pulse of the spin button and the silver label through RunViewScript.
        /// </summary>
        private void BuySpinEffect(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS enumerator = new IEnumeratorS(BuySpinEffectThread(end), end);
            RunViewScript(enumerator, false);
        }

        /// <summary>
        /// Both objects grow to 1.6 times their size over 0.3 seconds. After a 0.3-second wait they
        /// shrink back to 1 over another 0.3 seconds. OnEnd is signalled as soon as the shrink
        /// starts, so the routine ends after about 0.3 seconds while the pulse lasts about 0.6.
        /// </summary>
        private IEnumerator BuySpinEffectThread(OnIEnumeratorEnd onend)
        {
            TweenScale.Begin(SpinButton.gameObject, 0.3f, Vector3.one * 1.6f);
            TweenScale.Begin(SilverCoinLabel.gameObject, 0.3f, Vector3.one * 1.6f);
            yield return new WaitForSeconds(0.3f);
            TweenScale.Begin(SpinButton.gameObject, 0.3f, Vector3.one);
            TweenScale.Begin(SilverCoinLabel.gameObject, 0.3f, Vector3.one);
            onend.OnEnd(this);
        }

        private void UpdateSpinPrice(Dictionary<string, object> param)
        {
            long coin = 0;
            coin = (long)param["price"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS enumerator = new IEnumeratorS(UpdateSpinPrice(coin, end), end);
            RunViewScript(enumerator, false);
        }

        /// <summary>
        /// Shows the price with absolute (not relative) money formatting, followed by "/" and the
        /// localized "spin" text.
        /// </summary>
        private IEnumerator UpdateSpinPrice(long coin, OnIEnumeratorEnd onend)
        {
            SpinPriceLabel.text = MoneyHelper.FormatAbsoluteWithoutUnit(coin) + "/" + LangHelper.GetText("spin");
            yield return null;
            onend.OnEnd(this);
        }

        /// <summary>
        /// Starts the wheel animation for a result. "result" is treated by Spin as 1-based, and
        /// "result_type" uses the same codes as UpdatePrize, except that unknown codes, including
        /// 2, fall back to GOLD. is_spinning is set right after the spin is queued.
        /// </summary>
        private void UserSpin(Dictionary<string, object> param)
        {
            int res = (int)param["result"];
            int res_type = (int)param["result_type"];
            PrizeType prize_type = PrizeType.GOLD;
            if (res_type == 1)
            {
                prize_type = PrizeType.SILVER;
            }
            else if (res_type == 0)
            {
                prize_type = PrizeType.SPIN;
            }
            else if (res_type == 3)
            {
                prize_type = PrizeType.LOST;
            }
            else if (res_type == 4)
            {
                prize_type = PrizeType.IDR;
            }
            else if (res_type == 5)
            {
                prize_type = PrizeType.GIFT;
            }

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS enumerator = new IEnumeratorS(Spin(res, prize_type, end), end);
            RunViewScript(enumerator, false);
            is_spinning = true;
        }

        private void RemainSpinChange(Dictionary<string, object> param)
        {
            int delta = (int)param["delta"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS enumerator = new IEnumeratorS(RemainSpinChangeThread(delta, end), end);
            RunViewScript(enumerator, false);
        }

        /// <summary>
        /// Floats the delta above the spin button. It starts at y = 15 and moves to 25 over 0.5
        /// seconds, while fading to zero over 0.3 seconds after a 0.2-second delay, so it is
        /// invisible at 0.5 seconds and destroyed at 0.7. ToString gives a negative change its
        /// minus sign but gives a positive one no plus. OnEnd comes after one frame, without
        /// waiting for the destroy.
        /// </summary>
        private IEnumerator RemainSpinChangeThread(int delta, OnIEnumeratorEnd onend)
        {
            GameObject go = Instantiate(NumberLabelPrefab) as GameObject;
            go.transform.parent = SpinButton.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0, 15, 0);
            go.GetComponent<UILabel>().text = delta.ToString();
            TweenPosition tween_pos = TweenPosition.Begin(go, 0.5f, new Vector3(0, 25, 0));
            TweenAlpha tween_al = TweenAlpha.Begin(go, 0.3f, 0);
            tween_al.delay = 0.2f;
            StartCoroutine(ScheduleToDestroy(go, 0.7f));
            yield return null;
            onend.OnEnd(this);
        }

        /// <summary>
        /// Destroys the object after the given delay; it runs as its own coroutine so the caller
        /// doesn't wait.
        /// </summary>
        private IEnumerator ScheduleToDestroy(GameObject go, float time)
        {
            yield return new WaitForSeconds(time);
            Destroy(go);
        }

        /// <summary>
        /// Routes a "user_name" value through the view queue into UserNameLabel, without the
        /// 10-character cut applied in OpenLuckyDay.
        /// </summary>
        private void UpdateUserName(Dictionary<string, object> param)
        {
            string user_name = (string)param["user_name"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS enumerator = new IEnumeratorS(UpdateUserNameThread(user_name, end), end);
            RunViewScript(enumerator, false);
        }

        private IEnumerator UpdateUserNameThread(string username, OnIEnumeratorEnd onend)
        {
            if (UserNameLabel != null)
            {
                UserNameLabel.text = username;
            }
            yield return null;
            onend.OnEnd(this);
        }

        /// <summary>
        /// Shows "msg" in the shared alert popup, queued like the other updaters.
        /// </summary>
        private void ShowMessage(Dictionary<string, object> param)
        {
            string msg = (string)param["msg"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS enumerator = new IEnumeratorS(ShowMessage(msg, end), end);
            RunViewScript(enumerator, false);
        }

        private IEnumerator ShowMessage(string msg, OnIEnumeratorEnd onend)
        {
            PopupViewScript.GetInstance().ShowAlertPopup(msg);
            yield return null;
            onend.OnEnd(this);
        }

        /// <summary>
        /// On the main path the loading sprite is toggled at once, without a coroutine; otherwise
        /// the toggle is queued and OnEnd is signalled one frame later.
        /// </summary>
        private void ShowOrHideLoading(Dictionary<string, object> param)
        {
            bool is_show = (bool)param["is_show"];
            bool from_main = (bool)param["from_main"];

            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            if (from_main)
            {
                LoadingSprite.SetActive(is_show);
            }
            else
            {
                IEnumeratorS enumerator = new IEnumeratorS(ShowOrHideLoadingThread(is_show, end), end);
                RunViewScript(enumerator, false);
            }
        }

        private IEnumerator ShowOrHideLoadingThread(bool is_show, OnIEnumeratorEnd onend)
        {
            LoadingSprite.SetActive(is_show);
            yield return null;
            onend.OnEnd(this);
        }

        /// <summary>
        /// Animates the wheel to the result, shows the reward and then sends "SpinComplete". The
        /// motion is uniform deceleration from 720 degrees per second at -200 per second squared.
        /// It stops after 720 / 200 = 3.6 seconds, having covered 720 * 3.6 - 100 * 3.6 * 3.6 =
        /// 2592 - 1296 = 1296 degrees.
        /// </summary>
        private IEnumerator Spin(int index, PrizeType prize_type, OnIEnumeratorEnd onend)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.KG_SpinnerMove);

            float temp_speed = 720;
            float temp_acc = -200;
            rotate_time = temp_speed / (-1 * temp_acc);
            float total_d = temp_speed * rotate_time + 0.5f * temp_acc * rotate_time * rotate_time;
            // Reduces the travel to its part past whole turns: 1296 - 360 = 936, then 576, then
            // 216. Starting the wheel 216 degrees short of the target means the 1296 degrees of
            // travel (three turns plus 216) end on the target angle.
            float offset = total_d - 360;
            while (offset >= 360)
            {
                offset -= 360;
            }

            // neu nhu thoat ra ngoai thi xoa
            if (!is_open)
            {
                // The panel was closed before this queued spin began, so the spin completes at
                // once without animating.
                Controller.OnHandleEvent("SpinComplete");
                onend.OnEnd(this);
                yield break;
            }
            // The result is 1-based: a result of 1 selects ListPrize[0] and list_centers[0].
            index--;

            Transform trans = SpinWheel.transform;
            int round_count = 0;
            float last_z = 0;
            float max = list_centers[0] + 5;
            float min = list_centers[0] - 5;
            trans.localEulerAngles = Vector3.zero;
            yield return null;
            // Stop window: the wheel may stop once its z rotation is within 3 degrees of the
            // target, for example 327 to 333 for a target of 330.
            max = list_centers[index] + 3;
            min = list_centers[index] - 3;
            int total_round = 2;
            float target_angle = total_round * 360 + list_centers[index];
            speed = (target_angle) / 5 + 10;
            // Chay luc dau nhanh, sau do cham dan.
            float time = 0;
            bool last_round = false;
            bool last_push = false;

            float last_angle = 0;

            // Tam chon toc do la 720
            float accelation = target_angle / (-1 * (rotate_time * rotate_time / 2));
            // The computed acceleration and speed are replaced by the fixed values, so the motion
            // always uses 720 and -200 whatever the target.
            accelation = temp_acc;
            speed = -rotate_time * accelation;
            speed = temp_speed;

            // The start angle is the target minus the 216-degree remainder, so the planned travel
            // ends on the target.
            trans.localEulerAngles = new Vector3(0, 0, list_centers[index] - offset);
            // The running overlay fades in here and starts fading out once two seconds have
            // passed.
            TweenAlpha.Begin(SpinWheelRunning.gameObject, 0.1f, 1);
            while (true)
            {
                Vector3 local_euler = trans.localEulerAngles;

                // Position under constant deceleration at the elapsed time. Each frame the wheel
                // turns by the difference from the previous frame's position, added to its current
                // z rather than set absolutely.
                float current_angle = speed * time + accelation * time * time / 2;
                float angle_offset = current_angle - last_angle;

                last_angle = current_angle;
                float current_value = speed * time + accelation * time * time / 2;

                if (time >= 2)
                {
                    TweenAlpha.Begin(SpinWheelRunning.gameObject, 0.3f, 0);
                }

                float current_z = trans.localEulerAngles.z;
                // The wheel stops only after the planned 3.6 seconds and only with z inside the
                // window, so earlier passes over the target are ignored. Past 3.6 seconds the
                // formula's velocity is negative, so later steps turn the wheel backwards until z
                // enters the window.
                if (time >= rotate_time && current_z >= min && current_z <= max)
                {
                    last_push = true;
                    yield return new WaitForSeconds(0.1f);
                    break;
                }

                // When isdestroyed becomes set mid-spin, the routine still sends "SpinComplete"
                // and signals OnEnd before it stops.
                if (isdestroyed)
                {
                    Controller.OnHandleEvent("SpinComplete");
                    onend.OnEnd(this);
                    yield break;
                }

                trans.localEulerAngles = new Vector3(0, 0, local_euler.z + angle_offset);
                yield return null;
                // Time advances by the frame's delta after the yield, so the first frame uses time
                // 0 and turns the wheel by nothing.
                time += Time.deltaTime;
            }

            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.KG_SpinBonus);
            // The amount is read back from the slot's amount label, i.e. the text UpdatePrize
            // wrote, not from the result parameters.
            string amount = ListPrize[index].transform.GetChild(0).GetComponent<UILabel>().text;
            if (prize_type == PrizeType.GOLD)
            {
                AnimationViewScript.Instance.ShowAnimation(AnimationViewScript.AnimationType.LUCKY_GOLD_RAIN, SpinButton.transform.position, -1);
            }
            if (prize_type == PrizeType.SILVER)
            {
                AnimationViewScript.Instance.ShowAnimation(AnimationViewScript.AnimationType.LUCKY_SILVER_RAIN, SpinButton.transform.position, -1);
            }

            // Hien thi animation de lay thuong.
            GameObject go = SpinButton.transform.GetChild(2).gameObject;
            // The spin button's third child is scaled up for the reward display and scaled back to
            // zero after two seconds.
            if (go != null)
            {
                // Hien thi text.
                TweenScale.Begin(go, 0.3f, Vector3.one);
                // The reward label starts at zero scale and grows to 3 times its size, or 2 for
                // LOST. LOST shows the slot's name in red; other prizes show "+" and the amount,
                // with " SPIN" appended for spin prizes, as in "+5 SPIN".
                GameObject text = Instantiate(NumberLabelPrefab) as GameObject;
                text.transform.parent = SpinButton.transform;
                text.transform.localScale = Vector3.zero;
                text.transform.localPosition = Vector3.zero;
                UILabel label_text = text.GetComponent<UILabel>();
                if (prize_type == PrizeType.LOST)
                {
                    label_text.text = ListPrize[index].text;
                    label_text.color = Color.red;
                }
                else
                {
                    if (prize_type != PrizeType.LOST)
                    {
                        amount = "+" + amount;
                    }
                    if (prize_type == PrizeType.SPIN)
                    {
                        amount += " SPIN";
                    }
                    label_text.text = amount;
                    // Gold is yellow and silver white; all others, including IDR and GIFT, are
                    // green, each outlined in black.
                    label_text.color = prize_type == PrizeType.GOLD ? Color.yellow : prize_type == PrizeType.SILVER ? Color.white : Color.green;
                    label_text.effectColor = Color.black;
                }
                TweenScale.Begin(text, 0.3f, Vector3.one * (prize_type == PrizeType.LOST ? 2 : 3));
                // Hien thi muong vang.                
                yield return new WaitForSeconds(2f);
                // Checked again after the two-second wait; leaving here skips the coin effect.
                if (isdestroyed)
                {
                    Controller.OnHandleEvent("SpinComplete");
                    onend.OnEnd(this);
                    yield break;
                }
                TweenScale.Begin(go, 0.3f, Vector3.zero);
                Destroy(text);
                if (prize_type == PrizeType.GOLD || prize_type == PrizeType.SILVER)
                {
                    // Coin effect, for gold and silver only: 30 coins spawn under this object at a
                    // random integer x from -150 to 149 and at y = -400.
                    List<GameObject> ListGoldCoin = new List<GameObject>();
                    for (int i = 0; i < 30; i++)
                    {
                        GameObject gold_coin = Instantiate(PrefabGoldCoin) as GameObject;
                        gold_coin.transform.parent = gameObject.transform;
                        gold_coin.transform.localScale = Vector3.one * 0.7f;
                        gold_coin.transform.localPosition = new Vector3(UnityEngine.Random.Range(-150, 150), -400, 0);
                        ListGoldCoin.Add(gold_coin);
                    }
                    for (int i = 0; i < ListGoldCoin.Count; i++)
                    {
                        GameObject gold_coin = ListGoldCoin[i];
                        if (prize_type == PrizeType.SILVER)
                        {
                            // Setting the parent keeps each coin's world position, so tweening its
                            // local position to zero flies it onto the matching label's first
                            // child. One coin leaves every 0.05 seconds, about 1.5 seconds for all
                            // 30.
                            gold_coin.transform.parent = SilverCoinLabel.transform.GetChild(0);
                            gold_coin.GetComponent<UISprite>().spriteName = "icon_tienbac64";
                        }
                        else
                        {
                            gold_coin.transform.parent = GoldCoinLabel.transform.GetChild(0);
                            gold_coin.GetComponent<UISprite>().spriteName = "icon_tienvang64";
                        }
                        TweenPosition.Begin(gold_coin, 0.5f, Vector3.zero);
                        TweenAlpha tween = TweenAlpha.Begin(gold_coin, 0.8f, 0);
                        TweenScale.Begin(gold_coin, 0.5f, Vector3.one * 0.5f);
                        yield return new WaitForSeconds(0.05f);
                    }
                    // After the last coin leaves, a 0.5-second wait lets its move finish before
                    // every coin is destroyed; its 0.8-second fade is cut short.
                    yield return new WaitForSeconds(0.5f);
                    for (int i = 0; i < ListGoldCoin.Count; i++)
                    {
                        Destroy(ListGoldCoin[i]);
                    }
                }
            }
            yield return null;

            // Normal completion: "SpinComplete" is sent, is_spinning is cleared and OnEnd is
            // signalled.
            Controller.OnHandleEvent("SpinComplete");
            is_spinning = false;
            onend.OnEnd(this);

        }

        // Dung de test spin
        public void UpdateTotalSpin(int total)
        {
            // Sends the given total to the controller as "total_spin" in an "UpdateSpinNumber"
            // event.
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("total_spin", total);
            Controller.OnHandleEvent("UpdateSpinNumber", param);
        }
    }
}
