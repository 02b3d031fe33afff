/*
 * Drives the lobby scene's show and hide animations with NGUI tweens, switching between the main
 * game-list view and the two lobby layouts, few and much. Start launches DisableMain, which snaps
 * the panels to their tweened-out positions and then slides the main view in or opens the lobby
 * layout recorded in ClientHelper.UserInfo. The close methods chain tweens through onFinished
 * callbacks so a panel moves only after the previous one ends, and they call LobbyView to tear
 * down rows or request list data. Every transition reuses the same TweenPosition components, so
 * each method clears onFinished before attaching its own callback.
 */
using UnityEngine;
using System.Collections;
using Model.Helper;
using View;
using System;
using Controller;
using Model.Object;

namespace View
{
    public class EffectMain_LobbyViewScript : ViewScript
    {
        /// <summary>
        /// Static handle set in Awake; the news view reaches ShowBackgroundHide through it.
        /// </summary>
        public static EffectMain_LobbyViewScript Instance;
        #region -----Public-----
        public GameObject obj_Footer;
        public GameObject obj_Header;
        public GameObject obj_talbe;
        public GameObject obj_hotgirl;
        public GameObject MAIN;

        //Lobby few
        public GameObject Lobby_Few;
        public GameObject Lobby_Much;
        public GameObject HeaderLobby_much;
        public GameObject Obj_Server;
        public UIButton buttonPlayNow_Much;
        public GameObject prf_tableinfo;
        public UIScrollView ScrollListTable1;
        public UIScrollView ScrollListServer1;

        public UISprite spr_Eye;
        public LobbyViewScript LobbyView;
        public GameObject BackgroundHide;
        public UILabel lbl_tableId;
        public UILabel lbl_blind;
        public UILabel lbl_player;
        public UILabel lbl_cashin;
        #endregion
        #region -----Private-----

        /// <summary>
        /// Default tween duration in seconds, shared by most slide and fade transitions below.
        /// </summary>
        private float dur = 0.3f;
        #endregion
        void Awake()
        {
            Instance = this;
            // Turns off multi-touch for the whole app, not just this view, because Input is
            // global.
            Input.multiTouchEnabled = false;
        }
        // Use this for initialization
        void Start()
        {
            StartCoroutine(DisableMain());

            // Width/height is computed in decimal and then cast to float; 1024x768 gives 1.3333...
            // and matches 4/3, so the smaller 4:3 sizes below apply, and any other ratio keeps the
            // defaults.
            if ((float)((decimal)Screen.width / ((decimal)Screen.height / 1)) == (float)4 / 3)
            {
                // A missing component or unassigned reference here is only logged, so the rest of
                // Start still runs.
                try
                {
                    obj_hotgirl.GetComponent<UIWidget>().width = 350;
                    obj_hotgirl.transform.localPosition = new Vector3(0, 90, 0);
                    spr_Eye.width = 28;
                    spr_Eye.transform.localPosition = new Vector3(-22, 88, 0);
                    lbl_blind.fontSize = 23;
                    lbl_cashin.fontSize = 23;
                    lbl_player.fontSize = 23;
                    lbl_tableId.fontSize = 23;
                }
                catch (Exception err)
                {
                    Debug.Log(err.Message);
                    Debug.Log(err.StackTrace);
                }
            }
            // A leave-table code of 5 opens the purchase screen one second later; CallIAP then
            // resets the code to -1.
            if ((int)DataDispatchHelper.GetData(DataDispatchHelper.LEAVE_TABLE_CODE) == 5)
            {
                StartCoroutine(CallIAP());
            }
        }
        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Blink loop for spr_Eye: after 1 s it shows the sprite for 0.5 s, hides it for 5 s, and
        /// repeats until the view is destroyed; the null checks cover the sprite being destroyed
        /// during a wait.
        /// </summary>
        IEnumerator Effect_Eye()
        {
            yield return new WaitForSeconds(1);
            while (!this.IsDestroyed)
            {
                if (spr_Eye != null)
                {
                    spr_Eye.gameObject.SetActive(true);
                }
                yield return new WaitForSeconds(0.5f);
                if (spr_Eye != null)
                {
                    spr_Eye.gameObject.SetActive(false);
                }
                yield return new WaitForSeconds(5f);
            }
        }
        #region-----Effect Main Game-----
        /// <summary>
        /// PlayForward moves every panel to the forward end of its tween, the same end the close
        /// methods use to hide panels, so the view starts from a hidden layout before anything
        /// slides back in.
        /// </summary>
        IEnumerator DisableMain()
        {
            yield return new WaitForSeconds(0.05f);
            obj_talbe.GetComponent<TweenPosition>().PlayForward();
            obj_Footer.GetComponent<TweenPosition>().PlayForward();
            obj_Header.GetComponent<TweenPosition>().PlayForward();
            HeaderLobby_much.GetComponent<TweenPosition>().PlayForward();
            Obj_Server.GetComponent<TweenPosition>().PlayForward();
            buttonPlayNow_Much.GetComponent<TweenPosition>().PlayForward();
            yield return new WaitForSeconds(0.01f);
            TweenAlpha.Begin(obj_Footer, 0, 1);
            TweenAlpha.Begin(MAIN, 0, 1);
            yield return new WaitForSeconds(0.01f);
            // FROMLOGIN selects the main game list; otherwise FROMLOBBY_FEW chooses between the
            // two lobby layouts.
            if (ClientHelper.UserInfo.FROMLOGIN)
            {
                StartCoroutine(EffectViewMain());
            }
            else
            {
                if (ClientHelper.UserInfo.FROMLOBBY_FEW)
                {
                    EffectShowLobby_Few();
                    // For "vn" the localized room text comes before the game name stored in
                    // PlayerPrefs; for other languages it follows it, e.g. a stored name "abc"
                    // gives "ABC " plus the room text.
                    if (LangHelper.LANG.Equals("vn"))
                    {
                        LobbyViewScript.Instance.lbl_TitleGame_few.text = LangHelper.GetText("lobby_room") + " " + PlayerPrefs.GetString("GameName").ToString().ToUpper();
                    }
                    else
                    {
                        LobbyViewScript.Instance.lbl_TitleGame_few.text = PlayerPrefs.GetString("GameName").ToString().ToUpper() + " " + LangHelper.GetText("lobby_room");
                    }
                }
                else
                {
                    EffectShowLobby_Much();
                    if (LangHelper.LANG.Equals("vn"))
                    {
                        LobbyViewScript.Instance.lbl_TitelGame_much.text = LangHelper.GetText("lobby_room") + " " + PlayerPrefs.GetString("GameName").ToString().ToUpper();
                    }
                    else
                    {
                        LobbyViewScript.Instance.lbl_TitelGame_much.text = PlayerPrefs.GetString("GameName").ToString().ToUpper() + " " + LangHelper.GetText("lobby_room");
                    }
                }
                // The lobby branch requests data and slides the footer back in here; the main-view
                // branch does both inside EffectViewMain.
                LobbyView.SendCMN3();
                LobbyView.SendSBI23();
                obj_Footer.GetComponent<TweenPosition>().PlayReverse();
            }
        }

        /// <summary>
        /// Slides the main view in: after dur seconds MAIN and the header's first child appear at
        /// once and the header slides back; the footer's finish callback then slides the table in,
        /// and the table's callback fades obj_hotgirl in over 0.15 s. Each callback clears its own
        /// onFinished so the chain runs once.
        /// </summary>
        IEnumerator EffectViewMain()
        {
            yield return new WaitForSeconds(dur);
            TweenAlpha.Begin(MAIN, 0, 1);
            TweenAlpha.Begin(obj_Header.transform.GetChild(0).gameObject, 0, 1);
            obj_Header.GetComponent<TweenPosition>().duration = 0.3f;
            obj_Header.GetComponent<TweenPosition>().PlayReverse();

            obj_Footer.GetComponent<TweenPosition>().duration = dur;
            obj_Footer.GetComponent<TweenPosition>().onFinished.Clear();
            obj_Footer.GetComponent<TweenPosition>().SetOnFinished(delegate ()
            {
                obj_Footer.GetComponent<TweenPosition>().onFinished.Clear();
                obj_talbe.GetComponent<TweenPosition>().duration = 0.3f;
                obj_talbe.GetComponent<TweenPosition>().onFinished.Clear();
                obj_talbe.GetComponent<TweenPosition>().SetOnFinished(delegate ()
                {
                    TweenAlpha.Begin(obj_hotgirl, 0.15f, 1).onFinished.Clear();
                });
                obj_talbe.GetComponent<TweenPosition>().PlayReverse();
            });
            obj_Footer.GetComponent<TweenPosition>().PlayReverse();
            LobbyView.SendCMN3();
            LobbyView.SendSBI23();
        }

        /// <summary>
        /// Delays a notification by one second before handing the text to LobbyView; callers must
        /// start it with StartCoroutine.
        /// </summary>
        public IEnumerator CallNotifi(string str)
        {
            yield return new WaitForSeconds(1f);
            LobbyView.ViewActionNotification(str);
        }

        IEnumerator CallIAP()
        {
            yield return new WaitForSeconds(1f);
            IAPInitializer.Instance.OpenIAP(null);
            // Cleared after opening so a later Start with the same stored code does not open the
            // purchase screen again.
            DataDispatchHelper.SetData(DataDispatchHelper.LEAVE_TABLE_CODE, -1);
        }

        #endregion

        #region -----Close Main Game-----

        /// <summary>
        /// Leaves the main view for a lobby: hides obj_hotgirl almost at once and slides header and
        /// table out. Only when the table tween finishes does it hide MAIN, clear the game list and
        /// show the layout chosen by LobbyView.LobbyType (0 means few, any other value much), then
        /// request data with SendSBI0 and SendSBI1.
        /// </summary>
        public void CloseMain()
        {
            //OUT GAME
            TweenAlpha.Begin(obj_hotgirl, 0.01f, 0);
            obj_Header.GetComponent<TweenPosition>().duration = 0.3f;
            obj_Header.GetComponent<TweenPosition>().PlayForward();

            TweenPosition _tween1 = obj_talbe.GetComponent<TweenPosition>();
            _tween1.duration = 0.3f;
            // The table tween is shared with EffectViewMain, whose callback would otherwise still
            // be attached.
            _tween1.onFinished.Clear();
            _tween1.SetOnFinished(delegate ()
            {
                TweenAlpha.Begin(MAIN, 0, 0);
                TweenAlpha.Begin(obj_Header.transform.GetChild(0).gameObject, 0, 0);
                LobbyView.DestroyListGame();
                if (LobbyView.LobbyType == 0)
                {
                    LobbyView.LoaddingLobby_few.gameObject.SetActive(true);
                    EffectShowLobby_Few();
                }
                else
                {
                    LobbyView.LoaddingLobby_much.gameObject.SetActive(true);
                    // Only the much layout raises BackgroundHide, for 0.7 s, about the length of
                    // its fade plus the slides chained after it.
                    Instance.ShowBackgroundHide(0.7f);
                    EffectShowLobby_Much();
                }
                LobbyView.SendSBI0();
                LobbyView.SendSBI1();
                _tween1.onFinished.Clear();
            });
            _tween1.PlayForward();
        }

        #region -----Lobby few-----
        /// <summary>
        /// The header's second child appears at once, Lobby_Few fades in over 0.3 s, and the header
        /// slides back in.
        /// </summary>
        public void EffectShowLobby_Few()
        {
            TweenAlpha.Begin(obj_Header.transform.GetChild(1).gameObject, 0, 1);
            TweenAlpha _tween2 = TweenAlpha.Begin(Lobby_Few, 0.3f, 1);
            _tween2.onFinished.Clear();

            obj_Header.GetComponent<TweenPosition>().duration = dur;
            obj_Header.GetComponent<TweenPosition>().PlayReverse();
            obj_Header.GetComponent<TweenPosition>().onFinished.Clear();
        }

        /// <summary>
        /// Fades Lobby_Few out; once the fade ends it hides the header's second child and runs
        /// EffectViewMain. Server and table rows are destroyed right away, not after the fade.
        /// </summary>
        public void CloseLobby_Few()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            TweenAlpha _tween4 = TweenAlpha.Begin(Lobby_Few, dur, 0f);
            _tween4.onFinished.Clear();
            _tween4.SetOnFinished(delegate ()
            {
                TweenAlpha.Begin(obj_Header.transform.GetChild(1).gameObject, 0, 0);
                StartCoroutine(EffectViewMain());
                _tween4.onFinished.Clear();
            });
            LobbyView.DestroyServer_few();
            LobbyView.DestroyTable_few();
            obj_Header.GetComponent<TweenPosition>().duration = dur;
            obj_Header.GetComponent<TweenPosition>().PlayForward();
            obj_Header.GetComponent<TweenPosition>().onFinished.Clear();
            // Makes a later DisableMain take the main-view branch.
            ClientHelper.UserInfo.FROMLOGIN = true;
        }
        #endregion
        #region -----Lobby Much-----
        /// <summary>
        /// Fades Lobby_Much in over dur, then slides its header, server list and play-now button in
        /// together from the fade's finish callback.
        /// </summary>
        public void EffectShowLobby_Much()
        {
            TweenAlpha _tween3 = TweenAlpha.Begin(Lobby_Much, dur, 1f);
            _tween3.onFinished.Clear();
            _tween3.SetOnFinished(delegate ()
            {
                _tween3.onFinished.Clear();
                HeaderLobby_much.GetComponent<TweenPosition>().duration = dur;
                HeaderLobby_much.GetComponent<TweenPosition>().PlayReverse();
                HeaderLobby_much.GetComponent<TweenPosition>().onFinished.Clear();
                Obj_Server.GetComponent<TweenPosition>().duration = dur;
                Obj_Server.GetComponent<TweenPosition>().PlayReverse();
                Obj_Server.GetComponent<TweenPosition>().onFinished.Clear();
                buttonPlayNow_Much.GetComponent<TweenPosition>().duration = dur;
                buttonPlayNow_Much.GetComponent<TweenPosition>().PlayReverse();
                buttonPlayNow_Much.GetComponent<TweenPosition>().onFinished.Clear();
            });
        }

        /// <summary>
        /// Server list and button slide out at once; the header's finish callback fades Lobby_Much
        /// out, starts EffectViewMain and destroys the much layout's table and server rows.
        /// </summary>
        public void CloseLobby_Much()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            HeaderLobby_much.GetComponent<TweenPosition>().duration = dur;
            TweenPosition _tween_postion = HeaderLobby_much.GetComponent<TweenPosition>();
            Obj_Server.GetComponent<TweenPosition>().duration = dur;
            Obj_Server.GetComponent<TweenPosition>().PlayForward();
            buttonPlayNow_Much.GetComponent<TweenPosition>().duration = dur;
            buttonPlayNow_Much.GetComponent<TweenPosition>().PlayForward();
            _tween_postion.onFinished.Clear();
            // Attached before PlayForward so the callback is in place when the header tween
            // finishes.
            _tween_postion.SetOnFinished(delegate ()
            {
                TweenAlpha.Begin(Lobby_Much, dur, 0f).onFinished.Clear();
                StartCoroutine(EffectViewMain());
                _tween_postion.onFinished.Clear();
                LobbyView.DestroyTable_much();
                LobbyView.DestroyServer_much();
            });
            _tween_postion.PlayForward();
            ClientHelper.UserInfo.FROMLOGIN = true;
        }
        #endregion

        /// <summary>
        /// Fades footer, both header children, MAIN and both lobby layouts to transparent over 0.3
        /// s while BackgroundHide stays up for 0.4 s; objects stay active and only alpha changes.
        /// </summary>
        public void CloseMainGame()
        {
            ShowBackgroundHide(0.4f);
            TweenAlpha.Begin(obj_Footer, 0.3f, 0f);
            TweenAlpha.Begin(obj_Header.transform.GetChild(0).gameObject, 0.3f, 0);
            TweenAlpha.Begin(obj_Header.transform.GetChild(1).gameObject, 0.3f, 0);
            TweenAlpha.Begin(MAIN, 0.3f, 0);
            TweenAlpha.Begin(Lobby_Much, 0.3f, 0);
            TweenAlpha.Begin(Lobby_Few, 0.3f, 0);
        }

        /// <summary>
        /// Each call starts its own timer, so with overlapping calls the first timer to expire
        /// hides BackgroundHide.
        /// </summary>
        public void ShowBackgroundHide(float time = 0.5f)
        {
            BackgroundHide.SetActive(true);
            StartCoroutine(DisableBackgroundHide(time));
        }
        IEnumerator DisableBackgroundHide(float time)
        {
            yield return new WaitForSeconds(time);
            // Skips the deactivation if the view or the object was destroyed during the wait.
            if (!isdestroyed && BackgroundHide != null)
            {
                BackgroundHide.SetActive(false);
            }
        }
        #endregion
    }
}
