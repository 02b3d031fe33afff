/*
 * Drives the jackpot widget: an odometer-style digit counter, a help panel and a coin-shower
 * effect. Outside the "InGameTLMN" scene, the view starts its own JackpotController and registers
 * three updaters. Each updater wraps a coroutine in IEnumeratorS and queues it with RunViewScript.
 * SetMoney places one digit sprite per decimal digit, and can start SetMoneyThread, which advances
 * the stored count by one on each pass of a spinning sub-digit. A static Instance exposes the live
 * widget, and OnDestroy clears it.
 */
using UnityEngine;
using System.Collections;
using Controller;
using System;
using System.Collections.Generic;
using Model.Object;
using Model.Helper;
using DG.Tweening;
using static Model.Helper.SettingHelper;

namespace View
{

    public class JackpotViewScript : ViewScript
    {
        #region VARIABLE

        /// <summary>
        /// Set in Awake and reset to null in OnDestroy, so it is null whenever no widget is alive.
        /// </summary>
        public static JackpotViewScript Instance;

        public delegate void UpdateMoney(string user_name, long money);
        /// <summary>
        /// Invoked by UpdateMoneyAfterJackpotThread only when something has subscribed.
        /// </summary>
        public UpdateMoney UpdateMoneyForUserOrPlayer;

        [HeaderAttribute("Prefab Jackpot Coin")]
        public UnityEngine.Object JackpotCoin;
        [HeaderAttribute("Label Money")]
        public UILabel MoneyLabel;
        public UISprite ButtonCheck;
        private readonly string button_check = "jackpot_check";
        private readonly string button_checked = "jackpot_checked";
        public GameObject ButtonHelp;
        public UISprite[] sub_number;
        public UISprite[] numbers;
        public UILabel HelpLabel;
        public UISprite HelpBG;
        public float speed = 2f;

        /// <summary>
        /// Local y offset of the digit strip for each digit 0 to 9, indexed by the digit itself.
        /// pos_y[9] = 252 is the lower bound of the band that SetMoneyThread watches.
        /// </summary>
        private readonly int[] pos_y = { -259, -203, -146, -89, -32, 24, 81, 138, 195, 252 };

        public UIScrollBar ScrollBar;

        private Coroutine CloseIE;
        private readonly float TIME_CLOSE_HELP = 20f;
        /// <summary>
        /// The running SetMoneyThread. SetMoney stops it before starting another, so at most one
        /// counter loop is active.
        /// </summary>
        private Coroutine coroutine;

        /// <summary>
        /// The last value drawn by the static branch of SetMoney; SetMoneyThread increments it.
        /// </summary>
        private long start;
        private int stop;

        private bool is_open_help;

        #endregion

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            UIEventListener.Get(ButtonHelp.gameObject).onClick += HelpButtonClick;
            StartCoroutine(SetText());
            // Only outside this scene does the widget create its own controller and listen for
            // jackpot updates.
            if (Application.loadedLevelName != "InGameTLMN")
            {
                Controller = new JackpotController();
                Controller.StartController(this);
                RegisterUpdater(UpdateJackPot);
                RegisterUpdater(UpdateMoneyAfterJackpot);
                RegisterUpdater(JackpotMoneyAnimation);
            }
            // One tick of the base updater loop is run here before the first frame's Update.
            Update();
            StartCoroutine(watting());
        }

        IEnumerator watting()
        {
            yield return new WaitForSeconds(0.2f);
            // Only for "POKER": on a 4:3 screen the widget is shrunk to 0.65 and moved. The ratio
            // is divided as a decimal, then cast to float, and compared with 1.3333334f.
            if (((string)DataDispatchHelper.GetData("GameId")).Equals("POKER"))
            {
                if ((float)(Screen.width / (Screen.height / new decimal(1))) == 1.3333334f)
                {

                    transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
                    transform.localPosition = new Vector3(255, 293, 0);

                }
            }
        }

        IEnumerator SetText()
        {
            // Waits one frame before filling the help text list.
            yield return null;
            HelpBG.GetComponent<UITextList>().Clear();
            HelpBG.GetComponent<UITextList>().Add(LangHelper.GetText("jackpot_help"));

        }

        private void Update()
        {
            base.Update();
        }

        void UpdateJackPot(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd on_thread = new OnIEnumeratorEnd();
            IEnumeratorS thread = new IEnumeratorS(UpdateJackPotThread(param, on_thread), on_thread);
            RunViewScript(thread);
        }

        IEnumerator UpdateJackPotThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            // The casts require the controller to put a long "jackpot" and a float "rotate" in the
            // parameters.
            long jackpot = (long)param["jackpot"];
            float rotate = (float)param["rotate"];
            SetMoney(jackpot, rotate);
            yield return null;
            // OnEnd tells the runner that this queued coroutine has finished.
            onend.OnEnd(this);
        }

        void UpdateMoneyAfterJackpot(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd on_thread = new OnIEnumeratorEnd();
            IEnumeratorS thread = new IEnumeratorS(UpdateMoneyAfterJackpotThread(param, on_thread), on_thread);
            RunViewScript(thread);
        }

        IEnumerator UpdateMoneyAfterJackpotThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            string username = (string)param["username"];
            long money = (long)param["money"];
            if (UpdateMoneyForUserOrPlayer != null)
            {
                UpdateMoneyForUserOrPlayer(username, money);
            }
            yield return null;
            onend.OnEnd(this);
        }

        void JackpotMoneyAnimation(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd on_thread = new OnIEnumeratorEnd();
            IEnumeratorS thread = new IEnumeratorS(JackpotMoneyAnimationThread(param, on_thread), on_thread);
            RunViewScript(thread);
        }

        IEnumerator JackpotMoneyAnimationThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            long money = (long)param["jackpot_money"];
            string name = (string)param["username"];
            string msg = (string)param["msg"];
            EventViewScript instance = EventViewScript.Instance;
            // The coroutine returns at once when no EventViewScript instance exists. The amount is
            // shown with a second argument of 3 and the message.
            if (instance == null) yield break;

            instance.ShowMoney(money, 3, msg);
            yield return null;
            onend.OnEnd(this);
        }

        public void SetCheckButton(bool ischeck)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            ButtonCheck.spriteName = ischeck ? button_checked : button_check;
        }

        public void SetMoney(long money, float rotate = 0, bool is_sbi5 = true)
        {
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null)
            {
                sprite.alpha = 1.0f;
            }
            // Zero and negative amounts are both drawn as "0".
            string str_money = money > 0 ? money.ToString() : "0";
            if (rotate <= 0)
            {
                // The digits fill numbers from the right. For 305, numbers[0] gets 5 (y 24),
                // numbers[1] gets 0 (y -259) and numbers[2] gets 3 (y -89). numbers must hold at
                // least as many sprites as the amount has digits.
                for (int i = 0; i < str_money.Length; i++)
                {
                    Vector3 vtemp = numbers[i].transform.localPosition;
                    numbers[i].transform.localPosition = new Vector3(vtemp.x, pos_y[int.Parse(str_money[(str_money.Length - i - 1)].ToString())], vtemp.z);
                }

                // Unused higher positions show 0.
                for (int i = str_money.Length; i < numbers.Length; i++)
                {
                    Vector3 vtemp = numbers[i].transform.localPosition;
                    numbers[i].transform.localPosition = new Vector3(vtemp.x, pos_y[0], vtemp.z);
                }

                if (is_sbi5)
                {
                    Vector3 vtemp = sub_number[0].transform.localPosition;
                    Vector3 vtemp1 = sub_number[1].transform.localPosition;

                    sub_number[0].transform.localPosition = new Vector3(vtemp.x, pos_y[0], vtemp.z);
                    sub_number[1].transform.localPosition = new Vector3(vtemp1.x, pos_y[0], vtemp1.z);
                }
                // Records the drawn value as the base for the one-step increments in
                // SetMoneyThread.
                start = long.Parse(str_money);
            }
            else
            {
                // With rotate > 0, the two sub-digit tweens spin. For rotate = 0.5, sub_number[0]
                // takes 0.2 s per cycle and sub_number[1] takes 2 s, so the first is ten times
                // faster.
                TweenPosition tp0 = sub_number[0].GetComponent<TweenPosition>();
                TweenPosition tp1 = sub_number[1].GetComponent<TweenPosition>();
                if (tp0 != null)
                {
                    tp0.duration = 1f / (rotate * 10);
                    tp0.enabled = true;
                }
                if (tp1 != null)
                {
                    tp1.duration = 1f / rotate;
                    tp1.enabled = true;
                }
                if (coroutine != null) StopCoroutine(coroutine);
                coroutine = StartCoroutine(SetMoneyThread(money, rotate));
            }
        }

        IEnumerator SetMoneyThread(long money_start, float rotate)
        {
            // Draws the start value statically first, which also resets start.
            SetMoney(money_start);

            bool is_trigger = false;
            while (true)
            {
                yield return null;
                float local_y = sub_number[1].transform.localPosition.y;
                // Each time sub_number[1] enters the y band 252 to 290, start goes up by one and
                // is redrawn. is_trigger allows only one increment per visit and is cleared once
                // the sprite leaves the band. The loop runs until it is stopped.
                if ((local_y >= 252 && local_y <= 290) && is_trigger == false)
                {
                    is_trigger = true;
                    long money = ++start;
                    SetMoney(money);
                }
                if (local_y >= 252 && local_y <= 290) continue;
                else is_trigger = false;
            }
        }

        public void AddMoney()
        {
            Debug.LogError("FUCKING BABY");
        }

        public void GiveMoneyToPlayer(long money, Vector3 destination, GameObject money_go)
        {
            StartCoroutine(GiveMoneyToPlayerThread(money, destination, money_go));
        }

        IEnumerator GiveMoneyToPlayerThread(long money, Vector3 destination, GameObject money_go)
        {
            Debug.LogError("CALL JACKPOT MONEY");
            if (money_go != null)
            {
                UILabel label = money_go.GetComponent<UILabel>();
                if (label != null)
                {
                    label.text = "+" + MoneyHelper.FormatRelativelyWithoutUnit(money);
                    label.effectColor = Color.yellow;
                }
            }
            List<GameObject> coins = new List<GameObject>();
            // Spawns 20 coins 0.05 s apart. Each flies to the destination over 0.5 s with a random
            // vertical offset of -0.2 to 0.3, while shrinking from scale 2 to 0.5 and fading out.
            for (int i = 0; i < 20; i++)
            {
                /* add the coin object */
                GameObject go = Instantiate(JackpotCoin) as GameObject;
                coins.Add(go);
                /* set parent */
                go.transform.parent = transform;
                /* effect coin animation */
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one * 2f;
                /* move */
                go.transform.DOMove(new Vector3(destination.x, destination.y + UnityEngine.Random.Range(-0.2f, 0.3f), destination.z), 0.5f, false);
                /* transform */
                TweenScale.Begin(go, 0.5f, Vector3.one / 2f);
                /* alpha */
                TweenAlpha.Begin(go, 0.5f, 0f);
                yield return new WaitForSeconds(0.05f);
                // After every wait, the coroutine stops if the view has been destroyed, so it does
                // not touch objects that are gone.
                if (isdestroyed) yield break;
            }
            /* money animation */
            if (money_go != null)
            {
                money_go.transform.parent = transform;
                money_go.transform.localPosition = Vector3.zero;
                money_go.transform.localScale = Vector3.one / 2f;
                // The amount label then flies to the same destination, pulsing in scale between
                // 0.5 and 1.
                money_go.transform.DOMove(destination, 0.5f, false);
                TweenScale tween_scale = TweenScale.Begin(money_go, 0.5f, Vector3.one);
                tween_scale.style = UITweener.Style.PingPong;
            }
            yield return new WaitForSeconds(2f);
            if (isdestroyed) yield break;
            // The coins are removed two seconds after the last one is spawned.
            for (int i = 0; i < coins.Count; i++)
            {
                Destroy(coins[i]);
            }
        }

        public void HelpButtonClick(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            is_open_help = !is_open_help;
            // Opening the help scrolls it to the start and restarts the 20 s auto-close timer.
            // Closing only fades the panel out.
            if (is_open_help)
            {
                ScrollBar.value = 0;
                if (CloseIE != null) StopCoroutine(CloseIE);
                CloseIE = StartCoroutine(CloseHelp());
            }
            TweenAlpha.Begin(HelpBG.gameObject, 0.5f, is_open_help ? 1 : 0);
        }
        IEnumerator CloseHelp()
        {
            yield return new WaitForSeconds(TIME_CLOSE_HELP);
            if (!isdestroyed)
            {
                Debug.Log("JackpotViewScript: CloseHelp");
                TweenAlpha.Begin(HelpBG.gameObject, 0.5f, 0);
                // Clearing the flag lets the next click reopen the panel instead of closing it.
                is_open_help = false;
            }
        }

        private void OnDestroy()
        {
            Instance = null;
        }
    }
}
