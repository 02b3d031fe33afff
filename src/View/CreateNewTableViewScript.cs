/*
 * Runs the create-table dialog: Open resets the controls, parks them off-screen and lays out
 * bet-level and player-count buttons for the current GameId, then the background slides in and the
 * buttons animate to their places. The player picks a blind, a player count, a currency and an
 * optional password; SendGME5 checks the password and GME5 hands a packet to the
 * CreateTableController made in Awake. ShowCreateTable, registered in Awake as the updater, either
 * shows an error or stores the new table's ids and loads that game's scene. The coroutines stop
 * touching objects once isdestroyed is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model.Helper;
using Controller;
using DG.Tweening;
using System.Text.RegularExpressions;
using Model.Object;

namespace View
{
    public class CreateNewTableViewScript : ViewScript
    {
        public static View.CreateNewTableViewScript Instance;
        #region DECLARE
        IEnumerator ienu;
        Model.Object.IEnumeratorS ienus1;
        public GameObject btnHuy;
        public GameObject btnCreate;
        public GameObject objNumberPlayer;
        public UIInput inputPassword;
        /// <summary>
        /// Bet levels for the blind buttons; index i here is the value of lstSpr[i], so the two
        /// lists must stay aligned.
        /// </summary>
        public long[] arrBlind = new long[] {
        500,
        1000,
        2000,
        5000,
        10000,
        20000,
        50000,
        100000
    };
        long[] HuyenMy = new long[]
    {
        5,
        10,
        50
    };
        long[] NgocTrinh = new long[]
    {
        100,
        200,
        500
    };
        long[] PhuongTrinh = new long[]
    {
        1000,
        2000,
        5000
    };

        long[] KyDuyen = new long[]
    {
        1,
        2,
        5,
        10,
        20
    };

        /// <summary>
        /// Home X positions of the blind buttons, read from their layout in Open; the slide-in
        /// coroutines move buttons back to these values.
        /// </summary>
        List<float> PosX = new List<float>();
        /// <summary>
        /// Chosen blind and player count, sent by GME5; ShowButton and ShowBtnNumbertUser give them
        /// defaults on every open.
        /// </summary>
        long Blind;
        int numberPlayer;

        public UISprite cashGold;
        public UISprite cashSilver;
        public UISprite loading;
        public UISprite BackGround;
        /// <summary>
        /// Width of BackGround, used as the off-screen X where buttons are parked.
        /// </summary>
        float oldPos;
        /// <summary>
        /// True for gold, false for silver; UpdateBlind resets it to silver on each Open, and GME5
        /// sends it as table_type 1 or 0.
        /// </summary>
        bool isChooseCashGold;
        public List<UISprite> lstSpr = new List<UISprite>();
        public List<UISprite> lstSprCountUser = new List<UISprite>();

        #endregion

        #region INIT

        /// <summary>
        /// The controller is started with this view, and ShowCreateTable is registered with the
        /// base view's updater.
        /// </summary>
        void Awake()
        {

            Instance = this;

            this.Controller = new CreateTableController();
            this.Controller.StartController(this);

            RegisterUpdater(new UIUpdateEvent(ShowCreateTable));

        }

        // Use this for initialization
        void Start()
        {
            base.Start();

            // add event delegate
            UIEventListener.Get(btnCreate.gameObject).onClick += this.SendGME5;
            // btnCreate goes through SendGME5 for the password check; btnHuy starts the slide-out.
            UIEventListener.Get(btnHuy.gameObject).onClick += this.CloseCreateTable;
        }

        // Update is called once per frame
        void Update()
        {
            base.Update();
        }

        public void Open()
        {
            // The background snaps to local Y 640 with a zero-length tween, and CreateTable runs
            // on its completion, so the dialog always animates in from there.
            LobbyViewScript.Instance.Get_BlindsCreateTable(PlayerPrefs.GetInt("level"));
            BackGround.transform.DOLocalMoveY(640f, 0, false).OnComplete(() =>
            {
                CreateTable();
            });

            // Starts at PosX.Count, so positions are read only on the first Open while the buttons
            // are still at their layout positions; later opens, made after the buttons were moved
            // off-screen, keep the first values.
            for (int i = PosX.Count; i < lstSpr.Count; i++)
            {
                PosX.Add(lstSpr[i].transform.localPosition.x);
            }
            UpdateBlind(PlayerPrefs.GetInt("level"));

            oldPos = BackGround.GetComponent<UISprite>().width;
            // Player-count layouts: the poker-style ids keep only the 5 and 9 buttons, XOCDIA
            // shows those two dimmed with colliders off so they can't be clicked, and every other
            // game offers 2, 3 and 4. Index 2 is the default in ShowBtnNumbertUser, so this gives
            // 9 for POKER and 4 for TLMN.
            if ((string)DataDispatchHelper.GetData("GameId") == "POKER" ||
                (string)DataDispatchHelper.GetData("GameId") == GameConfig.GameId.GID_GGE ||
                (string)DataDispatchHelper.GetData("GameId") == GameConfig.GameId.GID_GGE2 ||
                (string)DataDispatchHelper.GetData("GameId") == "LIENG")
            {
                lstSprCountUser[0].gameObject.SetActive(false);

                lstSprCountUser[1].gameObject.GetComponent<BoxCollider>().enabled = true;
                lstSprCountUser[2].gameObject.GetComponent<BoxCollider>().enabled = true;

                lstSprCountUser[1].GetComponent<UISprite>().alpha = 1f;
                lstSprCountUser[2].GetComponent<UISprite>().alpha = 1f;

                lstSprCountUser[1].GetComponentInChildren<UILabel>().text = 5.ToString();
                lstSprCountUser[2].GetComponentInChildren<UILabel>().text =  9.ToString();
            }

            else if ((string)DataDispatchHelper.GetData("GameId") == "XOCDIA")
            {
                lstSprCountUser[0].gameObject.SetActive(false);

                lstSprCountUser[1].gameObject.GetComponent<BoxCollider>().enabled = false;
                lstSprCountUser[2].gameObject.GetComponent<BoxCollider>().enabled = false;

                lstSprCountUser[1].GetComponent<UISprite>().alpha = 0.3f;
                lstSprCountUser[2].GetComponent<UISprite>().alpha = 0.3f;

                lstSprCountUser[1].GetComponentInChildren<UILabel>().text = 5.ToString();
                lstSprCountUser[2].GetComponentInChildren<UILabel>().text = 9.ToString();
            }
            else
            {
                lstSprCountUser[0].gameObject.SetActive(true);

                lstSprCountUser[0].gameObject.GetComponent<BoxCollider>().enabled = true;
                lstSprCountUser[1].gameObject.GetComponent<BoxCollider>().enabled = true;
                lstSprCountUser[2].gameObject.GetComponent<BoxCollider>().enabled = true;

                lstSprCountUser[0].GetComponent<UISprite>().alpha = 1f;
                lstSprCountUser[1].GetComponent<UISprite>().alpha = 1f;
                lstSprCountUser[2].GetComponent<UISprite>().alpha = 1f;

                lstSprCountUser[0].GetComponentInChildren<UILabel>().text = 2.ToString();
                lstSprCountUser[1].GetComponentInChildren<UILabel>().text = 3.ToString();
                lstSprCountUser[2].GetComponentInChildren<UILabel>().text = 4.ToString();
            }
            // Parks all controls at oldPos and rewires clicks; the slide-in comes later, from
            // ShowButton after CreateTable.
            StartCoroutine(DisableButton());
        }

        /// <summary>
        /// Requires lstSpr to have at least arrBlind.Length entries; with eight levels and ten
        /// buttons, buttons 0 to 7 show the formatted amounts and buttons 8 and 9 are hidden. The
        /// currency is reset to silver each time.
        /// </summary>
        void UpdateBlind(int level)
        {
            for (int i = 0; i < arrBlind.Length; i++)
            {
                lstSpr[i].gameObject.SetActive(true);
                lstSpr[i].GetComponentInChildren<UILabel>().text = MoneyHelper.FormatRelativelyWithoutUnit(arrBlind[i]);
            }

            for (int i = arrBlind.Length; i < lstSpr.Count; i++)
            {
                lstSpr[i].gameObject.SetActive(false);
            }

            cashGold.spriteName = "icon_tienbac64";
            isChooseCashGold = false;


        }


        /// <summary>
        /// Makes the panel visible again, since DisBtnNumbertUser sets its alpha to 0 on close,
        /// then runs the background effect and starts the staggered button entry.
        /// </summary>
        public void CreateTable()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
           EffectMain_LobbyViewScript.Instance.ShowBackgroundHide(0.5f);
           this.transform.GetComponent<UIPanel>().alpha = 1f;
           DialogHelper.FeatureEffect(this.BackGround.gameObject, Vector3.zero);
            StartCoroutine(ShowButton());
        }
        /// <summary>
        /// Passes true so the background slides away and the panel turns invisible; the loading
        /// spinner is hidden in case a request was pending.
        /// </summary>
        public void CloseCreateTable(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            StartCoroutine(DisBtnNumbertUser(true));
            loading.gameObject.SetActive(false);
        }
        #endregion

        #region EFFE
        /// <summary>
        /// Each handler is removed before it is added, so repeated Open calls leave one ChoseBline
        /// or ChoseNumberPlayer subscription per button. The moves have zero length, so the
        /// controls jump straight to oldPos.
        /// </summary>
        IEnumerator DisableButton()
        {
            if (!isdestroyed)
            {
                for (int i = 0; i < lstSpr.Count; i++)
                {
                    if (isdestroyed)
                        break;
                    UIEventListener.Get(lstSpr[i].gameObject).onClick -= this.ChoseBline;
                    UIEventListener.Get(lstSpr[i].gameObject).onClick += this.ChoseBline;
                    lstSpr[i].transform.DOLocalMoveX(oldPos, 0, false);
                }

                for (int i = 0; i < lstSprCountUser.Count; i++)
                {
                    if (isdestroyed)
                        break;
                    UIEventListener.Get(lstSprCountUser[i].gameObject).onClick -= this.ChoseNumberPlayer;
                    UIEventListener.Get(lstSprCountUser[i].gameObject).onClick += this.ChoseNumberPlayer;
                    lstSprCountUser[i].transform.DOLocalMoveX(oldPos, 0, false);
                }

                btnHuy.transform.DOLocalMoveX(oldPos, 0, false);
                btnCreate.transform.DOLocalMoveX(oldPos, 0, false);
                inputPassword.transform.DOLocalMoveX(oldPos, 0, false);
            }

            yield return null;
        }

        /// <summary>
        /// After 0.1 s the blind buttons slide to their PosX homes 0.005 s apart; the first one is
        /// drawn pressed and Blind defaults to arrBlind[0], which is 500. The player-count entry
        /// starts after every blind button has started moving.
        /// </summary>
        IEnumerator ShowButton()
        {
            if (!isdestroyed)
            {
                yield return new WaitForSeconds(0.1f);
                for (int i = 0; i < lstSpr.Count; i++)
                {
                    if (isdestroyed)
                        break;
                    if (i == 0)
                    {
                        lstSpr[i].GetComponent<UISprite>().spriteName = "btnMucCuocPress";
                        string money = lstSpr[i].GetComponentInChildren<UILabel>().text;
                        Blind = arrBlind[i];
                    }
                    else
                    {
                        lstSpr[i].GetComponent<UISprite>().spriteName = "btnMucCuoc";
                    }
                    lstSpr[i].transform.DOLocalMoveX(PosX[i], 0.3f);
                    yield return new WaitForSeconds(0.005f);

                }
                StartCoroutine(ShowBtnNumbertUser());
            }
        }

        /// <summary>
        /// Player-count buttons reuse PosX, so count button i lands at the X of blind button i, and
        /// PosX needs at least lstSprCountUser.Count entries.
        /// </summary>
        IEnumerator ShowBtnNumbertUser()
        {
            if (!isdestroyed)
            {
                for (int i = 0; i < lstSprCountUser.Count; i++)
                {
                    if (isdestroyed)
                        break;
                    // GetComponentInChildren skips inactive objects by default, so for the
                    // poker-style and XOCDIA layouts the first button hidden in Open returns null
                    // here and is not moved.
                    if (lstSprCountUser[i].GetComponentInChildren<UILabel>() != null)
                    {
                        if (i == 2)
                        {
                            // The default count is parsed from the label of index 2.
                            numberPlayer = int.Parse(lstSprCountUser[i].GetComponentInChildren<UILabel>().text);
                            lstSprCountUser[i].GetComponent<UISprite>().spriteName = "btnMucCuocPress";
                        }
                        else
                        {
                            lstSprCountUser[i].GetComponent<UISprite>().spriteName = "btnMucCuoc";
                        }
                        lstSprCountUser[i].transform.DOLocalMoveX(PosX[i], 0.3f);
                    }

                    yield return new WaitForSeconds(0.005f);
                }
                // Cancel and create settle at -140 and 140, on either side of the password field
                // at 0.
                btnHuy.transform.DOLocalMoveX(-140, 0.3f);

                yield return new WaitForSeconds(0.005f);
                btnCreate.transform.DOLocalMoveX(140, 0.3f);

                yield return new WaitForSeconds(0.005f);
                inputPassword.transform.DOLocalMoveX(0, 0.3f);
            }
        }

        /// <summary>
        /// All blind-button slides start in the same frame, because the loop does not yield.
        /// </summary>
        IEnumerator DisButton()
        {
            if (!isdestroyed)
            {
                for (int i = lstSpr.Count - 1; i >= 0; i--)
                {
                    if (isdestroyed)
                        break;
                    lstSpr[i].transform.DOLocalMoveX(oldPos, 0.1f, false);

                }
                yield return null;
            }
        }

        /// <summary>
        /// Count buttons leave to X 1000 rather than to oldPos; DisableButton returns them to
        /// oldPos on the next Open. The password is cleared after 0.05 s, and only when isShow is
        /// true does the background move to Y 640, with the panel's alpha dropping to 0 on
        /// completion.
        /// </summary>
        IEnumerator DisBtnNumbertUser(bool isShow)
        {
            if (!isdestroyed)
            {
                btnHuy.transform.DOLocalMoveX(oldPos, 0.1f, false);
                btnCreate.transform.DOLocalMoveX(oldPos, 0.1f, false);
                inputPassword.transform.DOLocalMoveX(oldPos, 0.1f, false);
                for (int i = lstSprCountUser.Count - 1; i >= 0; i--)
                {
                    if (isdestroyed)
                        break;
                    lstSprCountUser[i].transform.DOLocalMoveX(1000, 0.1f, false);
                }

                StartCoroutine(DisButton());

                yield return new WaitForSeconds(0.05f);
                inputPassword.value = string.Empty;
                if (isShow)
                {
                    Tween tmp = BackGround.transform.DOLocalMoveY(640f, 0.3f, false).OnComplete(() =>
                    {
                        transform.GetComponent<UIPanel>().alpha = 0f;
                    });
                }
            }
        }

        /// <summary>
        /// The sender is matched by GameObject name, so blind buttons need distinct names. The
        /// match's index picks the value from arrBlind, so the fourth button gives 5000, and every
        /// other button is drawn unpressed.
        /// </summary>
        public void ChoseBline(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            for (int i = 0; i < lstSpr.Count; i++)
            {
                if (lstSpr[i].gameObject.name == sender.name)
                {
                    string money = lstSpr[i].GetComponentInChildren<UILabel>().text;
                    Blind = arrBlind[i];
                    lstSpr[i].GetComponent<UISprite>().spriteName = "btnMucCuocPress";
                }
                else
                {
                    lstSpr[i].GetComponent<UISprite>().spriteName = "btnMucCuoc";
                }
            }
        }

        /// <summary>
        /// The count comes from the label text, so the labels set in Open must stay plain integers
        /// for int.Parse.
        /// </summary>
        public void ChoseNumberPlayer(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            for (int i = 0; i < lstSprCountUser.Count; i++)
            {
                if (lstSprCountUser[i].gameObject.name == sender.name)
                {
                    numberPlayer = int.Parse(lstSprCountUser[i].GetComponentInChildren<UILabel>().text);
                    lstSprCountUser[i].GetComponent<UISprite>().spriteName = "btnMucCuocPress";
                }
                else
                {
                    lstSprCountUser[i].GetComponent<UISprite>().spriteName = "btnMucCuoc";
                }
            }
        }
        #endregion

        #region ...

        /// <summary>
        /// An empty password is allowed and sent as is; a non-empty one may hold only ASCII
        /// letters, digits and underscores, so 'table_1' is sent while 'my pass' shows the
        /// localized alert and sends nothing.
        /// </summary>
        public void SendGME5(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            if (inputPassword.value != string.Empty)
            {
                if (Regex.IsMatch(inputPassword.value, @"^([a-zA-Z0-9_]+)$"))
                {
                    GME5();
                }
                else
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("setting_passfail"), null, "ok_default", 1, string.Empty, -1);
                }
            }
            else
            {
                GME5();
            }

        }
        void GME5()
        {

            loading.gameObject.SetActive(true);
            int type = 0;
            if (isChooseCashGold)
            {
                type = 1;
            }
            else
            {
                type = 0;
            }

            // Packet keys for the controller's SendCMG5 event; password is the raw input value,
            // empty when none was typed.
            Dictionary<string, object> packet = new Dictionary<string, object>();
            packet.Add("GameId", DataDispatchHelper.GetData("GameId"));
            packet.Add("Blind", Blind);
            packet.Add("number", numberPlayer);
            packet.Add("table_type", type);
            packet.Add("password", inputPassword.value);

            this.Controller.OnHandleEvent("SendCMG5", packet);
        }



        /// <summary>
        /// param must hold ErrorCode as a boxed short, because the unboxing cast fails for any
        /// other type. A non-zero code shows ErrorMsg; zero stores the new TableId and GameId and
        /// starts the scene change. Both paths run as an IEnumeratorS through RunViewScript, and
        /// the coroutine calls end.OnEnd when it finishes.
        /// </summary>
        private void ShowCreateTable(Dictionary<string, object> param)
        {
            short ErrorCode = (short)param["ErrorCode"];

            if (ErrorCode != 0)
            {
                string ErrorMsg = (string)param["ErrorMsg"];
                Model.Object.OnIEnumeratorEnd endNhuombrow = new Model.Object.OnIEnumeratorEnd();
                this.ienu = ShowErrorCreateTable(ErrorMsg, endNhuombrow);
                Model.Object.IEnumeratorS ienumerS = new Model.Object.IEnumeratorS(ienu, endNhuombrow);

                RunViewScript(ienumerS, false);
            }
            else
            {
                DataDispatchHelper.SetData("TableId", (string)param["TableId"]);
                DataDispatchHelper.SetData("GameId", (string)param["GameId"]);
                DataDispatchHelper.SetData("jtype", 0);
                DataDispatchHelper.SetData("position", -1);
                Model.Object.OnIEnumeratorEnd endNhuombrow = new Model.Object.OnIEnumeratorEnd();
                this.ienu = ViewTablePlayNow(endNhuombrow);
                Model.Object.IEnumeratorS ienumerS = new Model.Object.IEnumeratorS(ienu, endNhuombrow);

                RunViewScript(ienumerS, false);

            }
        }

        IEnumerator ShowErrorCreateTable(string ErrorMsg, Model.Object.OnIEnumeratorEnd end)
        {
            // OnEnd is reached only when the view has not been destroyed.
            if (!isdestroyed)
            {
                loading.gameObject.SetActive(false);
                PopupViewScript.GetInstance().ShowAlertPopup(ErrorMsg, null, "pupup_close", 1, string.Empty, -1);
                yield return null;
                end.OnEnd(this);
            }
        }

        /// <summary>
        /// Hides the dialog and the main lobby game, waits 0.5 s for those animations, then loads
        /// the scene mapped from GameId; an id not listed loads no scene but still signals the end.
        /// </summary>
        IEnumerator ViewTablePlayNow(Model.Object.OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                loading.gameObject.SetActive(false);
                EffectInitialize.Instance.bgHideSpam.SetActive(true);
                StartCoroutine(DisBtnNumbertUser(true));
                EffectMain_LobbyViewScript.Instance.CloseMainGame();
                yield return new WaitForSeconds(0.5f);
                Debug.LogError("GAMEID : " + DataDispatchHelper.GetData("GameId"));
                string GID = (string)DataDispatchHelper.GetData("GameId");
                switch (GID)
                {
                    case "TLMN":
                    case "BIG2":
                        LobbyViewScript.Instance.LoadScene("InGameTLMN");
                        break;
                    case "POKER":
                    case "LIENG":
                    case "GAOGAE":
                    case "GAOGAE2":
                        LobbyViewScript.Instance.LoadScene("Poker");
                        break;
                    case "XOCDIA":
                        LobbyViewScript.Instance.LoadScene("XocDia");
                        break;

                    case "MAUBINH":
                        LobbyViewScript.Instance.LoadScene("MauBinh");

                        break;
                }
                end.OnEnd(this);
            }
        }

        #endregion
        #region MONEY
        /// <summary>
        /// Gold and silver exclude each other: the chosen button's child fades to full alpha and
        /// the other to 0.25 over 0.05 s, and the flag decides table_type in GME5.
        /// </summary>
        public void ClickChooseCashGold(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            isChooseCashGold = true;
            TweenAlpha.Begin(cashGold.transform.FindChild("btn_cashGold").gameObject, 0.05f, 1f);
            TweenAlpha.Begin(cashSilver.transform.FindChild("btn_cashSilver").gameObject, 0.05f, 0.25f);
        }

        /// <summary>
        /// Mirror of ClickChooseCashGold for silver, the state that UpdateBlind also restores on
        /// each Open.
        /// </summary>
        public void ClickChooseCashSilver(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            isChooseCashGold = false;
            TweenAlpha.Begin(cashGold.transform.FindChild("btn_cashGold").gameObject, 0.05f, 0.25f);
            TweenAlpha.Begin(cashSilver.transform.FindChild("btn_cashSilver").gameObject, 0.05f, 1f);
        }
        #endregion
    }
}
