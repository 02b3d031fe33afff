/*
 * Drives the footer bar that shows the user's name, avatar, gold and silver money, level progress
 * and the online-user count. Awake sets up a FooterController and registers two updater callbacks,
 * one for CCU results and one for server-pushed money changes. Start fills the labels from
 * ClientHelper.UserInfo and starts a loop that asks the controller for the CCU every minute. The
 * replies come back through ViewUserOnline, which queues a coroutine that writes the count into
 * three labels. SBI6Push stores pushed money into UserInfo before redrawing, so later reads see
 * the new values.
 */
using System.Collections;
using System.Collections.Generic;
using Controller;
using Model;
using Model.Helper;
using Model.Object;
using UnityEngine;

namespace View
{
    public class FooterViewScript : ViewScript
    {
        #region Varriables Declaration : data

        public static FooterViewScript Instance;		    // Instance ~ this. Use for static methods.
        IEnumerator ienu;                                   // IEnumerator. Use for Coroutine.
        IEnumeratorS ienus1;                                // Wrapper of IEnumerator.

        public UILabel lbl_CCU_main;                        // Main CCU UILabel.
        public UILabel lbl_CCU_Lobby_few;                   // Lobby CCU UILabel.
        public UILabel lbl_CCU_lobby_Much;                  // Much CCU UILabel.

        public UITexture Avatar;                            // Avatar UITexture.
        public GameObject Anchor_ava;                       // Anchor
        public UILabel lbl_UserName;                        // Indicate User Name.
        public UILabel lbl_Money_Gold;                      // Indicate amount gold user.
        public UILabel lbl_Money_Silver;                    // Indicate amount silver user.
        public UILabel lbl_level;                           // Indicate user level.
        public UISprite sprProcessbarLV;                    // ProcessBar level.

        #endregion endvar

        #region Initialization methods

        /// <summary>
        /// Awake this script instance.
        /// </summary>
        void Awake()
        {
            Instance = this;

            // The controller is started before the updaters are registered, with this view passed
            // in so it can route events back.
            Controller = new FooterController();        // Creates new controller.
            Controller.StartController(this);           // Starts controller.

            // Register update methods.
            RegisterUpdater(new UIUpdateEvent(ViewUserOnline));
            RegisterUpdater(new UIUpdateEvent(SBI6Push));
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        void Start()
        {
            UpdateUserInfo();
            StartCoroutine(RefreshCCU());
            UpdateAvatarFooter();

            #region [For IPAD-SketchBook(2048x1496) or ...]
            // Exact equality check against 4:3. For example, 2048x1536 gives 1.333… and matches,
            // while sizes that are only close to 4:3 do not. On a match the money labels are
            // shrunk to font size 17 and redrawn.
            if ((float)((decimal)Screen.width / ((decimal)Screen.height / 1)) == (float)4 / 3)	// IsPad - SketchBook(2048x1496) or ...
            {
                lbl_Money_Gold.fontSize = 17;
                lbl_Money_Silver.fontSize = 17;

                lbl_Money_Gold.text = MoneyHelper.FormatRelativelyWithoutUnit(ClientHelper.UserInfo.CASH_GOLD) + " VP";
                lbl_Money_Gold.color = Color.yellow;
                lbl_Money_Silver.text = MoneyHelper.FormatRelativelyWithoutUnit(ClientHelper.UserInfo.CASH_SILVER);
            }
            #endregion
        }

        /// <summary>
        /// Updates the user info.
        /// void param
        /// </summary>
        public void UpdateUserInfo()
        {
            // Names longer than 15 characters are cut to their first 15 and get two dots appended,
            // so a 20-character name shows as 15 characters plus "..".
            if (ClientHelper.UserInfo.DISPLAY_NAME.Length > 15)
                lbl_UserName.text = ClientHelper.UserInfo.DISPLAY_NAME.Substring(0, 15) + "..";
            else
                lbl_UserName.text = ClientHelper.UserInfo.DISPLAY_NAME;

            UpdateMoneyUser(ClientHelper.UserInfo.CASH_GOLD, ClientHelper.UserInfo.CASH_SILVER);
        }

        /// <summary>
        /// Updates the avatar footer.
        /// void param
        /// </summary>
        public void UpdateAvatarFooter()
        {
            if (Avatar != null)
            {
                // The avatar URL is the helper's prefix followed by the user's UNAME; the download
                // runs as a coroutine on this view.
                StartCoroutine(UpdateAvatarHelper.UpdateAvatar(Avatar, UpdateAvatarHelper.linkPrefix + ClientHelper.UserInfo.UNAME));
            }
        }

        /// <summary>
        /// Updates money user with 2 params.
        /// </summary>
        /// <param name="CashGold">Cash gold.</param>
        /// <param name="CashSilver">Cash silver.</param>
        public void UpdateMoneyUser(long CashGold, long CashSilver)
        {
            // Gold gets a " VP" suffix and yellow text; silver is formatted the same way with no
            // suffix.
            lbl_Money_Gold.text = MoneyHelper.FormatRelativelyWithoutUnit(CashGold) + " VP";
            lbl_Money_Gold.color = Color.yellow;
            lbl_Money_Silver.text = MoneyHelper.FormatRelativelyWithoutUnit(CashSilver);
        }

        /// <summary>
        /// Refreshs the CCU. Use for Navigation.
        /// </summary>
        /// <returns>IEnumerator</returns>
        IEnumerator RefreshCCU()
        {
            // The first request goes out one second after Start, then every 60 seconds until the
            // view is destroyed.
            yield return new WaitForSeconds(1f);
            while (!IsDestroyed)
            {
                SendCMN1();
                yield return new WaitForSeconds(60f);
            }
        }
        #endregion endinit

        #region Controller methods : Xử lí khi nhận sự kiện uSb'Ccu + Xử lý khi bắn sự kiện uSka"CMN1"

        /// <summary>
        /// Sends the client CMN1.
        /// void param
        /// </summary>
        public void SendCMN1()
        {
            if (!isdestroyed)
            {
                // Sends an empty parameter dictionary; the CCU reply reaches ViewUserOnline
                // through the updater registered in Awake.
                this.Controller.OnHandleEvent("SendClientCMN1", new Dictionary<string, object>());
            }
        }


        private void ViewUserOnline( Dictionary<string , object> param )
        {
            // The boxed value must be an int; any other numeric type makes this unboxing cast
            // throw.
            int _ccu = (int)param[ "CCU" ];
            OnIEnumeratorEnd end = new OnIEnumeratorEnd( );
            ienu = ShowResulftCCU( _ccu , end );
            IEnumeratorS _enu = new IEnumeratorS( ienu , end );
            // The update is wrapped with an end marker and handed to RunViewScript instead of
            // being started directly.
            this.RunViewScript( _enu , false );
        }

        private IEnumerator ShowResulftCCU( int CCU , OnIEnumeratorEnd end )
        {
            if ( !isdestroyed )
            {
                lbl_CCU_main.text = CCU.ToString( );
                lbl_CCU_Lobby_few.text = CCU.ToString( );

                // The lobby label combines a localized prefix with the count, for example "<text>:
                // 120".
                lbl_CCU_lobby_Much.text = LangHelper.GetText( "lobbymuch_ccuonline" ) + ": " + CCU;
            }

            yield return null;
        }

        /// <summary>
        /// Updates the level.
        /// </summary>
        /// <returns>The level.</returns>
        /// <param name="level">Level.</param>
        /// <param name="exp">Exp.</param>
        /// <param name="maxExp">Max exp.</param>
        public IEnumerator UpdateLevel(int level, int exp, int maxExp)
        {
            lbl_level.text = "Level: " + level;
            // Each step adds _exp / exp, so exp steps together add exp / maxExp to the bar.
            // Example: exp 50 and maxExp 200 give 0.25 in total, 0.005 per step, over about 0.5 s.
            float _exp = (float)exp / (float)maxExp;
            float _value = _exp / exp;

            // With exp of zero or less the loop is skipped and only the level label changes.
            if (exp > 0)
            {
                for (int i = 0; i < exp; i++)
                {
                    if (isdestroyed) break;
                    if (sprProcessbarLV != null)
                    {
                        // The value is added to the bar's current value rather than set, so the
                        // bar grows from whatever value it already holds.
                        sprProcessbarLV.GetComponent<UIProgressBar>().value += _value;
                    }
                    yield return new WaitForSeconds(0.01f);
                }
            }
        }
        #endregion controlMethod

        #region SBI6 : Server tự động update. Nhận sự kiện update SBI6.

        /// <summary>
        /// SBI6s the push.
        /// </summary>
        /// <param name="param">Parameter.</param>
        private void SBI6Push(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            // Both payload values must be boxed longs for these casts to succeed.
            ienu = ShowResulftSBI6((long)param["CashGold"], (long)param["CashSilver"], end);
            IEnumeratorS _enu = new IEnumeratorS(ienu, end);
            this.RunViewScript(_enu, false);
        }

        private IEnumerator ShowResulftSBI6(long CashGold, long CashSilver, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                // Writing back into UserInfo keeps later UpdateUserInfo calls consistent with the
                // pushed amounts.
                ClientHelper.UserInfo.CASH_GOLD = CashGold;
                ClientHelper.UserInfo.CASH_SILVER = CashSilver;

                UpdateMoneyUser(CashGold, CashSilver);
            }

            yield return null;
            // Signals the end marker once the labels are updated, after one frame.
            end.OnEnd(this);
        }
        #endregion
    }
}
