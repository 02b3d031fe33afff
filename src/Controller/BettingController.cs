/*
 * Runs one client-side table of a dice-bowl betting game whose slots are settled by the parity of
 * the dice sum. BettingController first asks for the table config (SBI2) and then for a full table
 * snapshot (SBI5), and rebuilds its model from that snapshot: seated players keyed by user name,
 * per-slot pot totals, the user's own stakes and the table state. Server pushes, dispatched by
 * code in HandlePush, then walk each round through start, betting, slot selling, bowl opening and
 * payout, and each push updates the model and then the view through View.OnUpdateUI calls that
 * carry parameter dictionaries. View events call the Event* handlers, which check the table state
 * and send XOD requests whose replies update the same model. Many steps pause their own thread
 * with the millisecond WaitForSeconds helper to pace animations, so the order of calls inside a
 * handler is what keeps the animations in sequence.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utilities;
using Model.Listener;
using Model.Helper;
using GameProtocol.XOD;
using Model.Object;
using Model.Interface;
using View;
using Network;

namespace Controller
{
    /// <summary>
    /// Each PlayerBetting has two seat numbers: PosOnServer, as the server sends it, and
    /// PosOnTable, where the view draws it. Seat 0 is the banker's seat on both sides. When the
    /// local user is seated as a player, the user is drawn at DefaultUserPosOnTable, and other
    /// players are rotated around the user by PlayerClient.ToTablePosition into seats
    /// 1..DefaultNumOfSittingPlayer. A player who is not drawn is passed to animations at -1, or at
    /// a DEFAULT_STANDING_PLAYERS value when the name matches one of its members.
    /// </summary>
    public class BettingController : SceneController
    {
        /** Member */

        #region Member
        //---------------------------------------------------------
        //-------------BEGIN SBIx---------------------------------

        // sbi2
        public List<string> OrderBettingSlot = new List<string>();
        /// <summary>
        /// Set by SBI2HandleResponse and then read without null checks by pot, timing, bet-level
        /// and cash code, so everything after the SBI2 reply depends on it. ReconnectGetTableConfig
        /// is the one place that tests it for null, and it uses that test to decide whether SBI2
        /// must be asked for again.
        /// </summary>
        private SBI2_XOD_Response TableConfig;

        // sbi5
        public Dictionary<string, PlayerBetting> PlayerBettings = new Dictionary<string, PlayerBetting>();
        /// <summary>
        /// The local user's record, kept even while the user stands (PosOnTable -1). Cash handlers
        /// write Cash both here and on the user's PlayerBettings entry, so the footer and the
        /// avatar show the same figure.
        /// </summary>
        private PlayerBetting UserBetting;
        /// <summary>
        /// Rebuilt on every SBI5 reply as the server's own banker at DefaultMasterPosOnTable.
        /// Comparing a name with its UserName is how the pushes tell that no player holds the bank.
        /// </summary>
        private PlayerBetting DefaultServerMaster;
        /// <summary>
        /// User name of whoever holds the bank, taken from the SBI5 Master field and from XOD90
        /// pushes. XOD8 treats a name equal to it as a banker when it moves chips.
        /// </summary>
        public string CurrentMaster = string.Empty;
        /// <summary>
        /// Read once in StartController. Only GAME_PLAY registers the handlers and starts the
        /// SBI2/SBI5 load.
        /// </summary>
        private TableMode Table_Mode;
        /// <summary>
        /// Table seat the user last clicked to sit on. A value of 0 or more makes the next SBI5
        /// reply draw the user there first and rotate the table when that seat is not
        /// DefaultUserPosOnTable. RotatePlayerInTable sends this value to the view.
        /// </summary>
        private int lastest_seat_click = -1; // -1 whenever NOT click

        // sbi6, sbi7
        // just base on request, response, no property to manage

        // sbi30
        private TableState CurrentTableState;

        //-------------END SBIx ---------------------------------
        #endregion

        /** Constructor */
        public BettingController()
        {
        }


        /** Implement abstract */

        #region Impl abstract

        public override void StartController(IView view)
        {
            base.StartController(view);
            // In any mode other than GAME_PLAY nothing below runs, so the controller sends no
            // request and receives no push or view event.
            Table_Mode = (TableMode)DataDispatchHelper.GetData(DataDispatchHelper.TABLE_MODE);
            if (Table_Mode == TableMode.GAME_PLAY)
            {
                NetworkConnector.AddSequenceCode(GameConfig.RequestCode.XOD);
                // a player sits, stands up or leaves after the table's seat answers that came before, without waiting behind the round's animations
                NetworkConnector.AddSequenceCode(GameConfig.RequestCode.SBI + "_" + GameConfig.RequestCode.XOD, GameConfig.RequestCode.SBI);
                NetworkConnector.AddSequencePushCode(GameConfig.RequestCode.SBI, GameConfig.RequestCode.SBI);
                // the level-up bonus and the jackpot follow the round's result (XOD8), with the cash after it
                NetworkConnector.AddSequenceCode("GME21");
                NetworkConnector.AddSequenceCode("GME23");
                NetworkConnector.AddSequenceCode("GME24");
                // Starts empty, so the rebet test sums to zero and rebet stays disabled until
                // ClearRoundData stores the stakes of a finished round.
                LastGameUserMoneyOnPots = new Dictionary<string, long>();
                // Starts the load chain: the SBI2 reply stores TableConfig and asks for SBI5, and
                // the SBI5 reply draws the table. The handlers below are registered after this
                // send, while the reply is still on its way.
                RequestSBI2GetTableConfig();
                // register view event
                RegisterEventHandler(UpdateUserCashAfterBuyCash);
                RegisterEventHandler(UpdatePlayerCashAfterJackpot);
                RegisterEventHandler(EventInviteFBUserClicked);
                RegisterEventHandler(EventMenuClicked);
                RegisterEventHandler(EventBettingClicked);
                RegisterEventHandler(EventSelectBetLevelClicked);

                RegisterEventHandler(EventSitdownClicked);
                RegisterEventHandler(EventLeaveTableClicked);
                RegisterEventHandler(EventStandUpClicked);
                RegisterEventHandler(EventSendRequestLeaveTable);
                RegisterEventHandler(EventCancelBettingClicked);
                RegisterEventHandler(EventBettingSameLastGameClicked);
                RegisterEventHandler(EventBettingDoubleClicked);
                RegisterEventHandler(EventMasterKeepSlotClicked);
                RegisterEventHandler(EventShakeBowlManualy);
                RegisterEventHandler(EventButtonAutoShakeClicked);
                RegisterEventHandler(EventBuySlotClicked);
                RegisterEventHandler(EventRegisterMasterClicked);
                RegisterEventHandler(EventSellOddSlotClicked);
                RegisterEventHandler(EventSellEvenSlotClicked);
                RegisterEventHandler(SendRequestSellSlot);
                RegisterEventHandler(EventOpenBowlTouched);
                RegisterEventHandler(TimeCountdownOver);
                RegisterEventHandler(UpdateTimeCountdown);
                // register push handler
                RegisterPushController("SBI", this);
                RegisterPushController("LGI", this);
                RegisterPushController("XOD", this);
                RegisterPushController("GME", this);
                RegisterPushController("ACC", this);
            }
        }

        #endregion

        #region Network protocol

        //----------------------------------
        //-------BEGIN SBI_------------------


        //--------------Send Request------------

        private void RequestSBI2GetTableConfig()
        {
            // Any exception while reading the dispatch data or sending sends the app back to
            // SplashScene, and there is no retry.
            try
            {
                // Anti spam
                AntiSpam(true);

                // AntiSpam(true) is switched off only in SBI5HandleResponse, either at its end or
                // on its error path. A successful SBI2 reply therefore relies on the SBI5 request
                // that follows it to clear the state.
                DataListener listener = new DataListener(SBI2HandleResponse);
                SBI2_XOD_Request request = new SBI2_XOD_Request()
                {
                    GameId = GameConfig.GameId.GID_XOD,
                    TableId = (string)DataDispatchHelper.GetData("TableId"),
                    JoinType = (int)DataDispatchHelper.GetData("jtype"),
                    Password = (string)DataDispatchHelper.GetData("Password"),
                    SenderId = listener.GetHashCode()
                };
                // The reply is handled by SBI2HandleResponse through the listener created above,
                // and the request carries that listener's hash as SenderId.
                NetworkConnector.SendOperation(request, listener);
            }
            catch (System.Exception)
            {
                Application.LoadLevel("SplashScene");
            }
        }

        /// <summary>
        /// Asks for the full table snapshot. The callers pass pos -1 to only read the table and a
        /// server seat number to sit down; jtype is 1 on a reconnect and -1 otherwise.
        /// </summary>
        private void RequestSBI5GetTableData(int pos, int jtype)
        {
            try
            {
                // Anti spam
                AntiSpam(true);

                // Blocks the bet, cancel, rebet and double actions while the table is being
                // redrawn. SBI5HandleResponse clears it on success and on error.
                is_spinning_table = true;
                DataListener listener = new DataListener(SBI5HandleResponse);
                SBI5_XOD_Request request = new SBI5_XOD_Request()
                {
                    GameId = GameConfig.GameId.GID_XOD,
                    TableId = (string)DataDispatchHelper.GetData("TableId"),
                    Position = pos,
                    JType = jtype,
                    SenderId = listener.GetHashCode()
                };
                NetworkConnector.SendOperation(request, listener);
            }
            catch (System.Exception)
            {
                Application.LoadLevel("SplashScene");
            }
        }

        //--------------Handle Response--------

        private void SBI2HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            // Any error ends the visit: the view shows the message and quits the table, and no
            // SBI5 request is sent.
            SBI2_XOD_Response rp = new SBI2_XOD_Response(data);
            if (rp.ErrorCode != (int)GameProtocol.Type.ErrorCode.NO_ERROR)
            {
                ShowErrorDialogAndQuitTable(rp.ErrorMsg);
                return;
            }
            TableConfig = rp;
            // A reconnect asks for the snapshot with jtype 1 and a first load uses -1. Neither of
            // them asks for a seat.
            if (!CacheDataHelper.ISRECONNECT)
            {
                RequestSBI5GetTableData(-1, -1);
            }
            else
            {
                RequestSBI5GetTableData(-1, 1);
            }
            // The table info and ClientSlotId are filled after the SBI5 request has been sent, and
            // SBI5HandleResponse reads ClientSlotId when it draws the pots.
            UpdateTableInfo();
            // change place side
            ClientSlotId.Clear();
            // ClientSlotId is static, so every controller instance shares it, and each SBI2 reply
            // rebuilds it in the server's slot order. Every slot_index sent to the view is an
            // index into this list. Index 0 and index 1 are used as the even and odd slots in the
            // banker's totals and sell buttons.
            for (int i = 0; i < TableConfig.Slots.Length; i++)
            {
                ClientSlotId.Add(TableConfig.Slots[i]);
            }
        }

        /// <summary>
        /// Rebuilds the whole table from a snapshot: players and seats, pot totals and the user's
        /// stakes, history, countdown, banker controls, and the buttons allowed in the current
        /// phase. It runs on the first load, after a seat click and after a reconnect, and both
        /// ISRECONNECT and lastest_seat_click change how the user's seat is drawn. It ends by
        /// clearing is_spinning_table, the anti-spam state and ISRECONNECT.
        /// </summary>
        private void SBI5HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            SBI5_XOD_Response rp = new SBI5_XOD_Response(data);
            if (rp.ErrorCode != (int)GameProtocol.Type.ErrorCode.NO_ERROR)
            {
                // Error code 2 quits the table. Any other code only shows a dialog and leaves the
                // current table drawn.
                if (rp.ErrorCode == 2)
                {
                    ShowErrorDialogAndQuitTable(rp.ErrorMsg);
                }
                else
                {
                    ShowErrorDialog(rp.ErrorCode, rp.ErrorMsg);
                }
                // Both locks are released on the error path too; otherwise every bet action would
                // stay blocked by is_spinning_table.
                is_spinning_table = false;
                // anti spam false
                AntiSpam(false);
                return;
            }

            // xoa du lieu cu
            View.OnUpdateUI("ClearAllSlots", null);
            // view lst list BetValues
            Dictionary<string, object> view_list_money_level = new Dictionary<string, object>();
            // The bet levels come from the stored SBI2 config, not from this snapshot.
            view_list_money_level.Add("list_money_level", TableConfig.BetValues);
            View.OnUpdateUI("ViewGetListMoneyLevel", view_list_money_level);

            // add default server player
            PlayerBettings.Clear();
            // PlayerBettings is emptied and the server banker is rebuilt before any player is
            // added, so no player from the previous snapshot survives in the model.
            DefaultServerMaster = new PlayerBetting();
            DefaultServerMaster.SetPlayerObject(DefaultServerMasterName, DefaultServerMasterName, 9999, DefaultMasterPosOnTable, string.Empty, true, true);
            DefaultServerMaster.PosOnTable = DefaultMasterPosOnTable;
            // update current master
            CurrentMaster = rp.Master; // may contain DefaultServerMaster.UserName

            // add list player not master
            // update master, uname, seats
            if (CacheDataHelper.ISRECONNECT || lastest_seat_click < 0)
            {
                // A reconnect or a plain read (no seat clicked) wipes seat positions and avatars
                // first. After a seat click the old avatars stay in place for the rotation
                // animation further down.
                View.OnUpdateUI("ResetPositionAfterRotate", null);
                View.OnUpdateUI("ClearAllPlayer", null);
            }
            PlayerBetting User = null;
            // update user betting
            SBI5_XOD_Response.Player rpUser = rp.Users;
            // The user block runs only when the snapshot names a non-blank user. Otherwise
            // UserBetting and UserIsMaster keep the values they had before.
            bool checkUser = (rpUser != null && rpUser.Username != null && rpUser.Username.Trim().Length > 0);
            if (checkUser)
            {
                if (!PlayerBettings.ContainsKey(rpUser.Username))
                {
                    UserBetting = new PlayerBetting();
                }
                else
                {
                    UserBetting = PlayerBettings[rpUser.Username];
                }
                UserBetting = new PlayerBetting();
                // The avatar link is the shared prefix plus the user name. FillBasicPlayerInfo
                // clears it on the object after its first send.
                UserBetting.SetPlayerObject(rpUser.Username, rpUser.DispName, rpUser.Cash, rpUser.Position, UpdateAvatarHelper.linkPrefix + rpUser.Username, rpUser.PlayerState, rpUser.IsMaster);
                // xu ly thang nao duoc ngoi vi tri nao!!!
                if (rpUser.Position == DefaultServerMaster.PosOnTable)
                {
                    // A user on the banker's server seat is drawn on the banker's seat through
                    // FillMasterInfo.
                    UserBetting.PosOnTable = DefaultServerMaster.PosOnTable;
                    FillMasterInfo(UserBetting, true);
                    // An entry is stored only when its PosOnServer is 0 or more. Being absent from
                    // PlayerBettings is what the rest of the class reads as "not seated".
                    if (!PlayerBettings.ContainsKey(rpUser.Username) && UserBetting.PosOnServer >= 0)
                    {
                        PlayerBettings.Add(rpUser.Username, UserBetting);
                    }
                }
                else
                {
                    // A user seated as a player is always drawn at DefaultUserPosOnTable (6), and
                    // the other players are later placed relative to that seat. A negative
                    // position marks the user as standing, drawn at -1.
                    if (rpUser.Position > 0)
                    {
                        UserBetting.PosOnTable = DefaultUserPosOnTable;
                    }
                    else
                    { // rp.CurrentState=0 && rp.TimeRemain=0 
                        UserBetting.PosOnTable = -1;
                    }
                    if (!PlayerBettings.ContainsKey(rpUser.Username) && UserBetting.PosOnServer >= 0)
                    {
                        PlayerBettings.Add(rpUser.Username, UserBetting);
                    }
                    // Right after a seat click, and outside a reconnect, the user is first drawn
                    // as a clone at the clicked seat. If that seat is not 6, the view rotates the
                    // table and is_rotate_table blocks stand-up during the 2000 ms pause. For
                    // example, a click on seat 9 draws the clone at 9, rotates, and then the user
                    // is redrawn at 6 below.
                    if (lastest_seat_click >= 0 && !CacheDataHelper.ISRECONNECT)
                    {
                        FillMeUserInTable(false);
                        if (lastest_seat_click != DefaultUserPosOnTable)
                        {
                            is_rotate_table = true;
                            RotatePlayerInTable();
                            WaitForSeconds(2000);
                            is_rotate_table = false;
                        }
                    }
                    else
                    {
                        FillMeUserInTable(true);
                    }
                    // On any load that is not a reconnect, every avatar is cleared and
                    // PlayerBettings is rebuilt with only the user, who is redrawn at the real
                    // seat; the loop further down adds the other players again. The 100 ms pauses
                    // block this thread between the view calls.
                    if (!CacheDataHelper.ISRECONNECT)
                    {
                        View.OnUpdateUI("ClearAllPlayer", null);
                        PlayerBettings.Clear();
                        WaitForSeconds(100);
                        View.OnUpdateUI("ResetPositionAfterRotate", null);
                        WaitForSeconds(100);
                        if (!PlayerBettings.ContainsKey(rpUser.Username) && UserBetting.PosOnServer >= 0)
                        {
                            PlayerBettings.Add(rpUser.Username, UserBetting);
                        }
                        FillMeUserInTable(true);
                    }
                }
                UserIsMaster = rpUser.Username == rp.Master; // doi` la master hoac user chuyen tu master --> user
                // User is the reference seat for placing the other players. It stays null when the
                // snapshot has no user, and the loop below then picks one.
                User = UserBetting;
            }
            // Chat is enabled only while the user is in PlayerBettings.
            SetEnableChatIngameButton(PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME));

            // update list user
            SBI5_XOD_Response.Player[] list_users = rp.Players;
            // Each listed player gets a table seat: a player on the banker's server seat goes to
            // the master seat, and every other player is rotated relative to User.
            for (int i = 0; i < rp.Players.Length; i++)
            {
                SBI5_XOD_Response.Player player = rp.Players[i];
                PlayerBetting _player = new PlayerBetting();
                _player.SetPlayerObject(player.Username, player.DispName, player.Cash, player.Position, UpdateAvatarHelper.linkPrefix + player.Username, player.PlayerState, player.IsMaster);

                // xu ly thang nao duoc ngoi vi tri nao!!!
                if (player.Position == DefaultServerMaster.PosOnTable)
                {
                    _player.PosOnTable = DefaultServerMaster.PosOnTable;
                    FillMasterInfo(_player, true);
                }
                else
                {
                    // ToTablePosition turns a server seat into a seat counted from the reference
                    // player within DefaultNumOfSittingPlayer seats. A result of 0 would land on
                    // the banker's seat, so it wraps to 11.
                    int posOnTable = Model.Object.PlayerClient.ToTablePosition(User, _player.PosOnServer, DefaultNumOfSittingPlayer);
					if (posOnTable == 0)
					{
						posOnTable = DefaultNumOfSittingPlayer;	
					}
                    // While there is no reference player yet, the player is drawn at its server
                    // seat number.
                    _player.PosOnTable = User == null ? _player.PosOnServer : posOnTable;
                    FillBasicPlayerInfo(_player, true);
                }
                // A name that is already stored keeps its first entry; the player is still drawn
                // from the new object.
                if (!PlayerBettings.ContainsKey(_player.UserName))
                {
                    PlayerBettings.Add(_player.UserName, _player);
                }
                // The first seated player becomes the reference when there is no user, so later
                // players in the list are placed relative to it. That first player is itself drawn
                // at its server seat.
                if (User == null && _player.PosOnServer >= 0)
                { // set default User from other player if User not exist, use for disconnect case
                    User = _player;
                }
            } // end loop

            // add icon sitdown on empty player's position
            List<int> list_occupy_pos_on_table = new List<int>();
            // Collects every drawn seat, then offers an icon on each of the seats 1..11 that
            // nobody occupies: the sit-down icon when the user is standing, and the other action
            // icon when the user is seated (EventSitdownClicked then opens the friend invite).
            // Seat 0, the banker's seat, never gets an icon because the loop starts at 1.
            for (int i = 0; i < PlayerBettings.Count; i++)
            {
                list_occupy_pos_on_table.Add(PlayerBettings.ElementAt(i).Value.PosOnTable);
            }
            for (int i = 1; i <= DefaultNumOfSittingPlayer; i++)
            {
                if (!list_occupy_pos_on_table.Contains(i))
                {
                    if (PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME))
                    {
                        ShowIconActionOnPlayerSlot(i, false);
                    }
                    else
                    {
                        ShowIconActionOnPlayerSlot(i, true);
                    }
                }
            }
            // show money on pot

            MoneyOnPots = BettingSlot.ToMoneyDictionary(rp.CurrentBets);
            // Both dictionaries are replaced from the snapshot and keyed by slot id. Later code
            // indexes them with the ClientSlotId entries, so every slot id is expected to be
            // present as a key.
            UserMoneyOnPots = BettingSlot.ToMoneyDictionary(rp.Users.Bet);
            // total_money sums every pot for the banker's totals. cu_cai_money sums the user's own
            // stakes, and below it decides whether cancel and double start enabled. For example,
            // pots of 3000 and 1000 with a user stake of 500 on the first give 4000 and 500.
            long total_money = 0;
            long cu_cai_money = 0;
            for (int i = 0; i < MoneyOnPots.Count; i++)
            {
                total_money += MoneyOnPots.ToArray()[i].Value;
                // The banker is shown 0 as the own share on every pot, while a player sees the
                // stake from UserMoneyOnPots.
                FillInforOnPot(MoneyOnPots.ToArray()[i].Key, MoneyOnPots.ToArray()[i].Value, UserIsMaster ? 0 : UserMoneyOnPots[MoneyOnPots.ToArray()[i].Key]);
                // Chips are laid out for money that was already on the pot when the snapshot
                // arrived, and the view is told whether the user is seated.
                FillChipWhenReconnect(MoneyOnPots.ToArray()[i].Key, MoneyOnPots.ToArray()[i].Value, UserIsMaster ? 0 : UserMoneyOnPots[MoneyOnPots.ToArray()[i].Key], PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME));
                cu_cai_money += UserMoneyOnPots[MoneyOnPots.ToArray()[i].Key];
            }

            // update tien dat` theo player
            if (!UserIsMaster)
            {
                // A player sees the server's figure for their own total stake. The banker sees the
                // sum of all pots plus the even and odd slot totals.
                UpdateTotalUserBetMoney(rp.TotalUserBet);
            }
            else
            {
                UpdateTotalUserBetMoneyMasterView(total_money, MoneyOnPots[ClientSlotId[0]], MoneyOnPots[ClientSlotId[1]]);
            }

            // update so du user
            // directly modify
            UpdateUserCash(UserBetting.Cash);

            // show bet level first button
            Dictionary<string, object> eve_args = new Dictionary<string, object>();
            // Selecting level 0 through the view-event handler sets SelectedBetLevel and draws the
            // selection ring, so a redrawn table always starts on the first bet level.
            eve_args.Add("level_index", 0);
            EventSelectBetLevelClicked(eve_args);

            // show lst history -------------------------------------------------
            int even_num = (from i in rp.Histories
                            where i == 0
                            select i).Count();

            // History entries equal to 0 count as even and every other entry as odd. For histories
            // [0,1,1,0,1] the view gets even_num 2, odd_num 3 and the list in server order.
            Dictionary<string, object> update_history_result = new Dictionary<string, object>();
            update_history_result.Add("even_num", even_num);
            update_history_result.Add("odd_num", rp.Histories.Length - even_num);
            update_history_result.Add("histories_order", rp.Histories);
            View.OnUpdateUI("UpdateHistoryResult", update_history_result);

            // set time countdown -> juge info to enabe InGameEventScript, fly bet money to slot pot
            TimeCountdown = rp.TimeRemain;
            // TimeRemain is in seconds and the view countdown takes milliseconds, so 12 seconds
            // left becomes 12000.
            SetTimeCountdown(TimeCountdown * 1000);

            // check show register master
            ShowRegisterMasterButton(rp.Master == DefaultServerMaster.UserName ? true : false);

            // cap nhat lai table state. Receive sbix cap nhat lai table state
            CurrentTableState = (TableState)rp.TableState;
            // The register-banker button above shows only while the server's own banker holds the
            // bank. The buy-cash icon shows only for a non-banker, the footer switches between the
            // banker and player controls, and the open-bowl hints stay off until an XOD70 push
            // names the user as opener.
            ShowBuyCashIcon(!UserIsMaster);
            ShowPanelFooterView(UserIsMaster);
            ShakingAnimationOpenBowl(false);
            ShowGuidingHandAnimationOpenBowl(false);
            // The server's numeric state is cast straight to TableState, so the enum numbers must
            // match the server's. Creating, Waiting, Playing and ShowResult draw a neutral table
            // with every action button disabled; Betting opens the slots; Selling restores the
            // sale in progress.
            switch (CurrentTableState)
            {
                case TableState.Creating:
                case TableState.Waiting:
                case TableState.Playing:
                case TableState.ShowResult:
                    // With allow_fly_chip off, pushed bets update the numbers but throw no chips
                    // until betting opens.
                    allow_fly_chip = false;
                    SetVisibleTimeCountdown(false);
                    // Lighten table. Turn user button to disable
                    LightenTable();
                    UnHighlightAllSlot();
                    HideAllBetTotalUnderSlot();
                    HideAllBuySlotButton();
                    HideAllNameAndAvatarOnSlot();
                    HideAllTextOnSoldSlot();
                    // During ShowResult, the names of the accepted buyers are written back on the
                    // sold slots.
                    if (CurrentTableState == TableState.ShowResult)
                    {
                        for (int i = 0; i < rp.Slots.Length; i++)
                        {
                            ShowTextOnSoldSlot(rp.Slots[i].PlayerAccept, rp.Slots[i].SlotId);
                        }
                    }
                    if (UserIsMaster)
                    {
                        SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_CHAN, ButtonState.DISABLE);
                        SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_LE, ButtonState.DISABLE);
                        SetButtonGamePlay(ButtonGamePlay.NHACAI_CAN_HET, ButtonState.DISABLE);
                    }
                    else
                    {
                        SetButtonGamePlay(ButtonGamePlay.PLAYER_HUY_CUOC, ButtonState.DISABLE);
                        SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_LAI, ButtonState.DISABLE);
                        SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_GAP_DOI, ButtonState.DISABLE);
                    }
                    break;
                case TableState.Betting:
                    if (UserIsMaster)
                    {
                        ShowPhoneIcon(false);
                        ShowButtonAutoShake(false);
                    }

                    // During Betting, chip animations are allowed and the countdown resumes from
                    // TimeRemain.
                    allow_fly_chip = true;
                    StartTimeCountdown();
                    // open all bet slot
                    LightenTable();
                    UnHighlightAllSlot();
                    HideAllBetTotalUnderSlot();
                    HideAllBuySlotButton();
                    HideAllNameAndAvatarOnSlot();
                    if (UserIsMaster)
                    {
                        SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_CHAN, ButtonState.DISABLE);
                        SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_LE, ButtonState.DISABLE);
                        SetButtonGamePlay(ButtonGamePlay.NHACAI_CAN_HET, ButtonState.DISABLE);
                    }
                    else
                    {
                        // Cancel is offered only with at least 5 seconds left and a stake of the
                        // user's own on the table. For example, 8 seconds and 500 staked enables
                        // it, while 4 seconds disables it whatever is staked.
                        if (TimeCountdown >= 5)
                        {
                            SetButtonGamePlay(ButtonGamePlay.PLAYER_HUY_CUOC, (cu_cai_money > 0 ? ButtonState.ENABLE : ButtonState.DISABLE));
                        }
                        else
                        {
                            SetButtonGamePlay(ButtonGamePlay.PLAYER_HUY_CUOC, ButtonState.DISABLE);
                        }
                        // Rebet is offered when the stored previous round has any stake.
                        if (LastGameUserMoneyOnPots.Sum(x => x.Value) > 0)
                        {
                            SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_LAI, ButtonState.ENABLE);
                        }
                        else
                        {
                            SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_LAI, ButtonState.DISABLE);
                        }
                        // Double is offered only when there is an existing stake to double.
                        SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_GAP_DOI, (cu_cai_money > 0 ? ButtonState.ENABLE : ButtonState.DISABLE));
                    }
                    break;
                case TableState.Selling:
                    allow_fly_chip = false;
                    StartTimeCountdown();
                    // SellSlots lists the slots the banker has put up for sale; each one is
                    // highlighted with its buy button and its pot total.
                    if (rp.SellSlots.Length > 0)
                    {
                        for (int i = 0; i < rp.SellSlots.Length; i++)
                        {
                            // slot can ban
                            HighlightSlot(rp.SellSlots[i]);
                            ShowBuySlotButton(rp.SellSlots[i], true);
                            ShowTotalBetOnSlot(rp.SellSlots[i], MoneyOnPots[rp.SellSlots[i]]);
                        }
                    }
                    // Slots lists the slots already bought: the table is darkened, and each one
                    // shows its buyer's name and avatar with its buy button hidden.
                    if (rp.Slots.Length > 0)
                    {
                        DarkenTable();
                        // chon mua ty,tm,di`
                        for (int i = 0; i < rp.Slots.Length; i++)
                        {
                            ShowNameAndAvatarOnSlot(rp.Slots[i].PlayerAccept, rp.Slots[i].SlotId, rp.Slots[i].Total, rp.Slots[i].PlayerAccept);
                            ShowBuySlotButton(rp.Slots[i].SlotId, false);
                        }
                    }
                    // The banker may sell even or odd only when that slot holds money, and keep
                    // all when either slot does. With pots of even 2000 and odd 0, only sell-even
                    // and keep-all are enabled.
                    if (UserIsMaster)
                    {
                        if (UserIsMaster)
                        {
                            SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_CHAN, (MoneyOnPots[ClientSlotId[0]] > 0 ? ButtonState.ENABLE : ButtonState.DISABLE));
                            SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_LE, (MoneyOnPots[ClientSlotId[1]] > 0 ? ButtonState.ENABLE : ButtonState.DISABLE));
                            SetButtonGamePlay(ButtonGamePlay.NHACAI_CAN_HET,
                                ((MoneyOnPots[ClientSlotId[0]] > 0 || MoneyOnPots[ClientSlotId[1]] > 0) ? ButtonState.ENABLE : ButtonState.DISABLE)
                                );
                        }
                    }
                    else
                    {
                        SetButtonGamePlay(ButtonGamePlay.PLAYER_HUY_CUOC, ButtonState.DISABLE);
                        SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_LAI, ButtonState.DISABLE);
                        SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_GAP_DOI, ButtonState.DISABLE);
                    }

                    break;
                default:
                    break;
            }

            // push message log
            InGameEventScript.Instance.UpdateDataFromServer();

            // antispam is_spinning_table false // render completely
            is_spinning_table = false;

            // anti spam false
            AntiSpam(false);
            // Cleared last, after every reconnect-specific branch above has read it.
            CacheDataHelper.ISRECONNECT = false;
        }

        /// <summary>
        /// Sends the leave-table request. The reply only shows its message; the move to the lobby
        /// happens when the SBI6 push for this user arrives.
        /// </summary>
        private void RequestSBI6LeaveTable()
        {
            DataListener listener = new DataListener(SBI6HandleResponse);
            SBI6_XOD_Request request = new SBI6_XOD_Request()
            {
                TableId = (string)DataDispatchHelper.GetData("TableId"),
                SenderId = listener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, listener);
        }

        private void SBI6HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            SBI6_XOD_Response rp = new SBI6_XOD_Response(data);
            if (rp.ErrorCode != (int)GameProtocol.Type.ErrorCode.NO_ERROR)
            {
                // A failed leave shows nothing.
                return;
            }
            ShowCenterAnnoucement(rp.ErrorMsg, 2L * GameMessage.SECOND);
        }

        /// <summary>
        /// Sends the stand-up request. SBI7HandleResponse frees the seat locally as soon as the
        /// reply succeeds.
        /// </summary>
        private void RequestSBI7StandUp()
        {
            DataListener listener = new DataListener(SBI7HandleResponse);
            SBI7_XOD_Request request = new SBI7_XOD_Request()
            {
                TableId = (string)DataDispatchHelper.GetData("TableId"),
                SenderId = listener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, listener);
        }

        private void SBI7HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            SBI7_XOD_Response rp = new SBI7_XOD_Response(data);
            if (rp.ErrorCode != (int)GameProtocol.Type.ErrorCode.NO_ERROR)
            {
                return;
            }
            ShowCenterAnnoucement(rp.ErrorMsg, 2L * GameMessage.SECOND);
            // Only a seated non-banker user is removed here; the banker's entry is left in place.
            if (PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME) && !UserIsMaster)
            {
                PlayerStandUpOrGoOut(ClientHelper.UserInfo.UNAME);
                // The avatar is removed and the seat unhighlighted while the entry still exists,
                // because both read PosOnTable from PlayerBettings; the entry is removed only
                // after that.
                UnHighlightPlayerPosition(PlayerBettings[ClientHelper.UserInfo.UNAME].PosOnTable);
                PlayerBettings.Remove(ClientHelper.UserInfo.UNAME);
                // UserBetting stays as the user's record but is marked as standing.
                UserBetting.PosOnTable = -1;
                // add icon sitdown on empty position
                List<int> list_occupy_pos_on_table = new List<int>();
                // With the user now standing, every free seat 1..11 gets the sit-down icon.
                for (int i = 0; i < PlayerBettings.Count; i++)
                {
                    list_occupy_pos_on_table.Add(PlayerBettings.ElementAt(i).Value.PosOnTable);
                }
                for (int i = 1; i <= DefaultNumOfSittingPlayer; i++)
                {
                    if (!list_occupy_pos_on_table.Contains(i))
                    {
                        ShowIconActionOnPlayerSlot(i, true);
                    }
                }
                SetEnableChatIngameButton(false);
            }
        }

        /// <summary>
        /// Sends one stake and animates the user's chips at once, before the server answers;
        /// XOD2HandleResponse then sets the pot and cash from the reply. On a normal click the
        /// stake is cut down to the user's cash. During a double bet the caller has already sized
        /// the stake, so only a cash floor of BetValues[0] is checked.
        /// </summary>
        private void RequestXOD2Betting(string slot_id, long money)
        {
            // refund money after betting when double click
            if (!is_double_betting_click)
            {
                // For example, cash of 300 with a level of 500 bets 300, while cash of 0 shows the
                // not-enough-money notice and sends nothing.
                if (UserBetting.Cash < money)
                {
                    if (UserBetting.Cash <= 0)
                    {
                        ShowCenterAnnoucement(LangHelper.GetText("xod_not_enough_money"), GameMessage.SECOND);
                        return;
                    }
                    else
                    {
                        money = UserBetting.Cash;
                    }
                }
            }
            else
            {
                // UserBetting.Cash changes only when an XOD2 reply arrives, so during a run of
                // double-bet requests this test uses the cash from before the run.
                if (UserBetting.Cash < TableConfig.BetValues[0])
                {
                    is_double_betting_click = true;
                    ShowCenterAnnoucement(LangHelper.GetText("xod_not_enough_money"), GameMessage.SECOND);
                    return;
                }
            }

            // check max bet
            if (UserMoneyOnPots[slot_id] != TableConfig.MaxBetOnSlot)
            {
                // Only a stake that is already exactly at MaxBetOnSlot is refused here, with the
                // formatted limit shown for 3 seconds. Any other amount is sent and the server
                // decides.
                DataListener listener = new DataListener(XOD2HandleResponse);
                XOD2_Request request = new XOD2_Request()
                {
                    SlotId = slot_id,
                    Bet = money,
                    SenderId = listener.GetHashCode()
                };
                NetworkConnector.SendOperation(request, listener);
                // Chips fly from the user's drawn seat over 500 ms, and is_me marks them as the
                // user's own.
                ThrowChipsToPot(ClientHelper.UserInfo.UNAME, UserBetting.PosOnTable, slot_id, money, 500, true);
            }
            else
            {
                ShowCenterAnnoucement(LangHelper.GetText("xod_bet_max_reached") + ": " + MoneyHelper.FormatRelativelyWithoutUnitForCenter(TableConfig.MaxBetOnSlot), 3 * GameMessage.SECOND);
            }
        }

        /// <summary>
        /// Applies the server's view of one of the user's stakes: the pot total and the user's
        /// share, the stake order, the cash and the user's total. It then enables double and
        /// cancel, since a stake now exists.
        /// </summary>
        private void XOD2HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            XOD2_Response rp = new XOD2_Response(data);
            if (rp.ErrorCode != (int)GameProtocol.Type.ErrorCode.NO_ERROR)
            {
                ShowCenterAnnoucement(rp.ErrorMsg, 2L * GameMessage.SECOND);
                return;
            }

            FillInforOnPot(rp.SlotId, rp.Total, rp.UserBet);
            // The dictionaries are updated after the view call; FillInforOnPot takes its numbers
            // from the reply directly.
            MoneyOnPots[rp.SlotId] = rp.Total;
            UserMoneyOnPots[rp.SlotId] = rp.UserBet;

            // add to bet history table
            if (!is_double_betting_click)
            {
                // For example, with the order [A, B], a bet on A gives [B, A], a bet on B leaves
                // the list as it is, and a new slot is appended. Replies to double-bet requests
                // skip this step, so the order of the user's own clicks is kept.
                if (OrderBettingSlot.Contains(rp.SlotId))
                {
                    if (OrderBettingSlot.Last() != rp.SlotId)
                    {
                        OrderBettingSlot.Remove(rp.SlotId);
                        OrderBettingSlot.Add(rp.SlotId);
                    }
                }
                else
                {
                    OrderBettingSlot.Add(rp.SlotId);
                }
            }

            // update cash
            UserBetting.Cash = rp.Cash;
            // UpdateUserCash writes the figure for the table's currency to ClientHelper and
            // updates the footer; the avatar update covers the seated case.
            UpdateUserCash(UserBetting.Cash);
            if (PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME))
            {
                PlayerBettings[ClientHelper.UserInfo.UNAME].Cash = UserBetting.Cash;
                UpdatePlayerCashOnAvatar(ClientHelper.UserInfo.UNAME, UserIsMaster, PlayerBettings[ClientHelper.UserInfo.UNAME].PosOnTable, UserBetting.Cash);
            }
            // update total
            UpdateTotalUserBetMoney(rp.TotalUserBet);
            SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_GAP_DOI, ButtonState.ENABLE);
            SetButtonGamePlay(ButtonGamePlay.PLAYER_HUY_CUOC, ButtonState.ENABLE);
        }

        private void RequestXOD3CancelBetting()
        {
            DataListener listener = new DataListener(XOD3HandleResponse);
            XOD3_Request request = new XOD3_Request()
            {
                SenderId = listener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, listener);
        }

        /// <summary>
        /// Applies a cancel of all the user's stakes: it returns chips to the user, zeroes the
        /// user's share on every slot, takes the new totals and cash, and clears the stake order
        /// and the double state. When the cancel was sent by a rebet, the rebet runs only now, once
        /// the old stakes are gone.
        /// </summary>
        private void XOD3HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            XOD3_Response rp = new XOD3_Response(data);
            if (rp.ErrorCode != (int)GameProtocol.Type.ErrorCode.NO_ERROR)
            {
                ShowErrorDialog(rp.ErrorCode, rp.ErrorMsg);
                return;
            }

            // chuyen chip ve player
            if (allow_fly_chip)
            {
                // When animations are allowed, each slot on which the user had a stake sends chips
                // back to the user's seat. The amount is the old total minus the new one (3000
                // before and 2500 after returns 500), and a new total of 0 marks the slot's last
                // gather.
                bool flag_has_chips = false;
                for (int i = 0; i < rp.Slots.Length; i++)
                {
                    if (UserMoneyOnPots[ClientSlotId[i]] > 0)
                    {
                        GatherChipsFromSlotToPlayer(ClientHelper.UserInfo.UNAME, UserBetting.PosOnTable, ClientSlotId.IndexOf(rp.Slots[i].SlotId), 500, MoneyOnPots[rp.Slots[i].SlotId] - rp.Slots[i].Total, rp.Slots[i].Total == 0);
                        flag_has_chips = true;
                    }
                }
            }
            // update tien dat
            for (int i = 0; i < rp.Slots.Length; i++)
            {
                // fill result
                FillInforOnPot(rp.Slots[i].SlotId, rp.Slots[i].Total, 0);
                // The user's share is set to 0 by position in ClientSlotId, once for each entry in
                // rp.Slots.
                UserMoneyOnPots[ClientSlotId[i]] = 0;
            }

            // MoneyOnPots is replaced from the reply's slot totals rather than patched.
            MoneyOnPots = BettingSlot.ToMoneyDictionary(rp.Slots);

            // update Cash
            UserBetting.Cash = rp.Cash;
            UpdateUserCash(UserBetting.Cash);

            // update tien dat tong. !!!
            // ko the xoa. neu xoa di thi` khi cuoc ty ve thi` UI 0
            UpdateTotalUserBetMoney(0);
            if (PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME))
            {
                PlayerBettings[ClientHelper.UserInfo.UNAME].Cash = UserBetting.Cash;
                UpdatePlayerCashOnAvatar(ClientHelper.UserInfo.UNAME, UserIsMaster, PlayerBettings[ClientHelper.UserInfo.UNAME].PosOnTable, UserBetting.Cash);
            }
            // clear history table
            OrderBettingSlot = new List<string>();
            // Reset here so that after a cancel RequestXOD2Betting goes back to the normal cash
            // rule.
            is_double_betting_click = false;

            // check rebet last game. order important. make sure ClearAllSlot has been done -> re ReBetLastGame
            if (CancelByReBetLastGame)
            {
                ReBetLastGame();
            }
            // These are disabled after any rebet requests have been sent; the XOD2 replies enable
            // them again once a stake is accepted.
            SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_GAP_DOI, ButtonState.DISABLE);
            SetButtonGamePlay(ButtonGamePlay.PLAYER_HUY_CUOC, ButtonState.DISABLE);
        }

        /// <summary>
        /// The banker keeps every slot instead of selling. The reply restores a neutral table and
        /// hides the countdown.
        /// </summary>
        private void RequestXOD4KeepAllSlot()
        {
            DataListener listener = new DataListener(XOD4HandleResponse);
            XOD4_Request request = new XOD4_Request()
            {
                SenderId = listener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, listener);
        }

        private void XOD4HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            XOD4_Response rp = new XOD4_Response(data);
            if (rp.ErrorCode != (int)GameProtocol.Type.ErrorCode.NO_ERROR)
            {
                ShowCenterAnnoucement(rp.ErrorMsg, GameMessage.SECOND);
                return;
            }
            UnHighlightAllSlot();
            HideAllBetTotalUnderSlot();
            HideAllBuySlotButton();
            LightenTable();
            SetVisibleTimeCountdown(false);
        }

        /// <summary>
        /// The banker offers one slot for sale. On success the banker's table darkens, and the slot
        /// is highlighted and marked with the sold-slot text.
        /// </summary>
        private void RequestXOD5SellSlot(string slot_id)
        {
            DataListener listener = new DataListener(XOD5HandleResponse);
            XOD5_Request request = new XOD5_Request()
            {
                SenderId = listener.GetHashCode(),
                SlotId = slot_id
            };
            NetworkConnector.SendOperation(request, listener);
        }

        private void XOD5HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            XOD5_Response rp = new XOD5_Response(data);
            if (rp.ErrorCode != (int)GameProtocol.Type.ErrorCode.NO_ERROR)
            {
                ShowCenterAnnoucement(rp.ErrorMsg, GameMessage.SECOND);
                return;
            }
            DarkenTable();
            HighlightSlot(rp.SlotId);
            ShowTextOnSoldSlot(LangHelper.GetText("xod_sold_slot"), rp.SlotId);
        }

        /// <summary>
        /// Buys a slot that is up for sale; EventBuySlotClicked has already hidden its buy button.
        /// On success the user's name and avatar show on the slot together with its current pot
        /// total.
        /// </summary>
        private void RequestXOD6BuySlot(string slot_id)
        {
            DataListener listener = new DataListener(XOD6HandleResponse);
            XOD6_Request request = new XOD6_Request()
            {
                SenderId = listener.GetHashCode(),
                SlotId = slot_id
            };
            NetworkConnector.SendOperation(request, listener);
        }

        private void XOD6HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            XOD6_Response rp = new XOD6_Response(data);
            if (rp.ErrorCode != (int)GameProtocol.Type.ErrorCode.NO_ERROR)
            {
                ShowCenterAnnoucement(rp.ErrorMsg, 3L * GameMessage.SECOND);
                return;
            }
            // show name and avatar on slot
            ShowNameAndAvatarOnSlot(ClientHelper.UserInfo.UNAME, rp.SlotId, MoneyOnPots[rp.SlotId], rp.Message);
        }

        /// <summary>
        /// Sent when the user taps the bowl as the opener named by XOD70; the reply animates the
        /// dice.
        /// </summary>
        private void RequestXOD71OpenBowl()
        {
            DataListener listener = new DataListener(XOD71HandleResponse);
            XOD71_Request request = new XOD71_Request()
            {
                SenderId = listener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, listener);
        }

        private void XOD71HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            XOD71_Response rp = new XOD71_Response(data);
            if (rp.ErrorCode != (int)GameProtocol.Type.ErrorCode.NO_ERROR)
            {
                // An error with an empty message is dropped silently.
                if (!string.IsNullOrEmpty(rp.ErrorMsg))
                {
                    ShowErrorDialog(rp.ErrorCode, rp.ErrorMsg);
                }
                return;
            }

            // animation open bowl
            MasterOpenBowl(rp.Dices, 3000);
            WaitForSeconds(3000);
            ZoomOutBowl(1000);
            WaitForSeconds(1000);
            if (PlayerBettings.ContainsKey(rp.UserName))
            {
                UnHighlightPlayerPosition(PlayerBettings[rp.UserName].PosOnTable);
            }
        }

        /// <summary>
        /// Asks for the user to take the bank.
        /// </summary>
        private void RequestXOD9RegisterMaster()
        {
            DataListener listener = new DataListener(XOD9HandleResponse);
            XOD9_Request request = new XOD9_Request()
            {
                SenderId = listener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, listener);
        }

        private void XOD9HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            XOD9_Response rp = new XOD9_Response(data);
            if (rp.ErrorCode != (int)GameProtocol.Type.ErrorCode.NO_ERROR)
            {
                // Error code 1 is dropped without a dialog; any other error shows one.
                if (rp.ErrorCode != 1)
                {
                    ShowErrorDialog(rp.ErrorCode, rp.ErrorMsg);
                }
                return;
            }
            // On success the register button is hidden only when the reply carries a message to
            // show.
            if (!string.IsNullOrEmpty(rp.ErrorMsg))
            {
                ShowCenterAnnoucement(rp.ErrorMsg, 2L * GameMessage.SECOND);
                ShowRegisterMasterButton(false);
            }
        }

        //--------------Handle Push------------
        public override void HandlePush(string coderun, Dictionary<byte, object> data)
        {
            // The base handler sees every push first. Codes are matched whole: GME11, GME12 and
            // ACC1 are accepted and ignored here, and any other unknown code has no effect.
            base.HandlePush(coderun, data);
            switch (coderun)
            {
                case "SBI2":
                    SBI2_HandlePush(data);
                    break;
                case "SBI6":
                    SBI6_HandlePush(data);
                    break;
                case "SBI7":
                    SBI7_HandlePush(data);
                    break;
                case "SBI31_XOD":
                    SBI31_HandlePush(data);
                    break;
                case "SBI70_XOD":
                    SBI70_HandlePush(data);
                    break;
                case "XOD0":
                    XOD0_HandlePush(data);
                    break;
                case "XOD1":
                    XOD1_HandlePush(data);
                    break;
                case "XOD2":
                    XOD2_HandlePush(data);
                    break;
                case "XOD3":
                    XOD3_HandlePush(data);
                    break;
                case "XOD4":
                    XOD4_HandlePush(data);
                    break;
                case "XOD5":
                    XOD5_HandlePush(data);
                    break;
                case "XOD6":
                    XOD6_HandlePush(data);
                    break;
                case "XOD7":
                    XOD7_HandlePush(data);
                    break;
                case "XOD70":
                    XOD70_HandlePush(data);
                    break;
                case "XOD71":
                    XOD71_HandlePush(data);
                    break;
                case "XOD8":
                    XOD8_HandlePush(data);
                    break;
                case "XOD9":
                    XOD9_HandlePush(data);
                    break;
                case "XOD90":
                    XOD90_HandlePush(data);
                    break;
                case "XOD30":
                    XOD30_HandlePush(data);
                    break;
                case "LGI-1":
                    LGI_1_HandlePush(data);
                    break;
                case "GME11":
                    break;
                case "GME12":
                    break;
                case "ACC1":
                    break;
            }
        }

        /// <summary>
        /// Another player sat down. The seat is worked out relative to the first entry in
        /// PlayerBettings whose server seat is not the banker's, with 0 wrapping to 11 as in SBI5;
        /// on an empty table the server seat is used as it is. When every stored entry has server
        /// seat 0, PosOnTable is not set here.
        /// </summary>
        private void SBI2_HandlePush(Dictionary<byte, object> data)
        {
            GameProtocol.SBI.SBI2_Push rp = new GameProtocol.SBI.SBI2_Push(data);

            // to correct with ToTablePosition!!!
            PlayerBetting User = new PlayerBetting();
            // A PlayerState of 1 is passed as true and any other value as false.
            User.SetPlayerObject(rp.Username, rp.DisplayName, rp.Cash, rp.Position, UpdateAvatarHelper.linkPrefix + rp.Username, rp.PlayerState == 1, rp.IsMaster);
            if (PlayerBettings.Count > 0)
            {
                foreach (string userName in PlayerBettings.Keys)
                {
                    if (PlayerBettings[userName].PosOnServer != 0)
                    {
                        int posOnTable = Model.Object.PlayerClient.ToTablePosition(PlayerBettings[userName], User.PosOnServer, DefaultNumOfSittingPlayer);
						if (posOnTable == 0)
						{
							posOnTable = DefaultNumOfSittingPlayer;	
						}
                        User.PosOnTable = posOnTable;
                        break;
                    }
                }
            }
            else
            {
                User.PosOnTable = User.PosOnServer;
            }
            // show player
            FillBasicPlayerInfo(User, true);
            if (!PlayerBettings.ContainsKey(User.UserName))
            {
                PlayerBettings.Add(User.UserName, User);
            }
            // While the user is seated, the friend placeholder is moved when the new player took
            // its seat (see ControlFBUserFriend).
            if (PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME))
            {
                FBUserFriend(FBInviteIngame.FBAction.FBPlayerSitdown, User.UserName, User.PosOnTable);
            }
        }

        /// <summary>
        /// A player left the table. After an LGI-1 push this push is ignored. A seated leaver is
        /// removed from the view and the model, and the freed seat gets an icon unless the leaver
        /// is the user. When the user is the one leaving, the view returns to the lobby and the
        /// lobby cash is set from the push.
        /// </summary>
        private void SBI6_HandlePush(Dictionary<byte, object> data)
        {
            GameProtocol.SBI.SBI6_Push rp = new GameProtocol.SBI.SBI6_Push(data);

            if (is_handle_LGI_1)
            {
                return; // session da het han nen ko xu ly push nay nua
            }

            // update message
            if (PlayerBettings.ContainsKey(rp.Username))
            {
                // PlayerStandUpOrGoOut and the icon both read the entry's seat, so the entry is
                // removed last.
                PlayerStandUpOrGoOut(rp.Username);

                // show sit down on empty position if user in table
                if (rp.Username != ClientHelper.UserInfo.UNAME)
                {
                    if (PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME))
                    {
                        ShowIconActionOnPlayerSlot(PlayerBettings[rp.Username].PosOnTable, false);
                    }
                    else
                    {
                        ShowIconActionOnPlayerSlot(PlayerBettings[rp.Username].PosOnTable, true);
                    }
                }

                PlayerBettings.Remove(rp.Username);
            }
            if (rp.Username.Equals(ClientHelper.UserInfo.UNAME))
            {
                View.OnUpdateUI("BackToLobby", null);
                // UpdateUserCashToLobby is an iterator, and this single MoveNext runs both cash
                // assignments, which come before its only yield, without any coroutine runner.
                UpdateUserCashToLobby(rp.CashSilver, rp.CashGold, rp.Reason, rp.Msg).MoveNext();
                InGameEventScript.Instance.StopPlay();
            }

            // The friend-seat logic always gets the stand-up action with the user's default seat,
            // whoever left.
            FBUserFriend(FBInviteIngame.FBAction.FBPlayerStandup, rp.Username, DefaultUserPosOnTable);
        }

        /// <summary>
        /// A player stood up. For another player the avatar is removed and the freed seat gets an
        /// icon; for the user only the seat highlight and the entry are cleared here.
        /// </summary>
        private void SBI7_HandlePush(Dictionary<byte, object> data)
        {
            GameProtocol.SBI.SBI7_Push rp = new GameProtocol.SBI.SBI7_Push(data);
            if (PlayerBettings.ContainsKey(rp.Username))
            {
                if (ClientHelper.UserInfo.UNAME != rp.Username)
                {
                    PlayerStandUpOrGoOut(rp.Username);

                    // show sit down on empty position if user in table
                    if (PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME))
                    {
                        ShowIconActionOnPlayerSlot(PlayerBettings[rp.Username].PosOnTable, false);
                    }
                    else
                    {
                        ShowIconActionOnPlayerSlot(PlayerBettings[rp.Username].PosOnTable, true);
                    }
                }

                // clear highlight if stand up
                UnHighlightPlayerPosition(PlayerBettings[rp.Username].PosOnTable);
                PlayerBettings.Remove(rp.Username);
            }
            FBUserFriend(FBInviteIngame.FBAction.FBPlayerStandup, rp.Username, DefaultUserPosOnTable);
        }

        /// <summary>
        /// Passes the two values on to the view under the same names as the
        /// DEFAULT_STANDING_PLAYERS members.
        /// </summary>
        private void SBI31_HandlePush(Dictionary<byte, object> data)
        {
            GameProtocol.XOD.SBI31_XOD_Push rp = new GameProtocol.XOD.SBI31_XOD_Push(data);
            Dictionary<string, object> update_standing = new Dictionary<string, object>();
            update_standing.Add("view_slot_1", rp.view_slot_1);
            update_standing.Add("view_slot_2", rp.view_slot_2);
            View.OnUpdateUI("UpdateStandingNumber", update_standing);
        }

        /// <summary>
        /// Shows the out-of-money popup with the server's message.
        /// </summary>
        private void SBI70_HandlePush(Dictionary<byte, object> data)
        {
            GameProtocol.XOD.SBI70_XOD_Push rp = new GameProtocol.XOD.SBI70_XOD_Push(data);
            ShowPopupOutOfMoney(rp.Message, true);
        }

        /// <summary>
        /// Round start. The banker gets a darkened table, the bowl zoomed in and a 5-second
        /// countdown with the phone and auto-shake controls; when that countdown ends,
        /// TimeCountdownOver finishes the shake. Other users watch a fixed sequence paced by
        /// blocking pauses of 3000, 2000, 1000, 3000 and 1000 ms, 10 seconds in all, which ends
        /// with a light table.
        /// </summary>
        private void XOD0_HandlePush(Dictionary<byte, object> data)
        {
            XOD0_Push rp = new XOD0_Push(data);
            CurrentTableState = TableState.Playing;
            // Auto-shake starts out unchosen in every round.
            flagAutoShakeClicked = false;
            // start InGameEventScript
            InGameEventScript.Instance.StartPlay();
            if (UserIsMaster)
            {
                DarkenTable();
                ZoomInBowl(1000);
                WaitForSeconds(1000);
                SetTimeCountdown(5 * GameMessage.SECOND);
                StartTimeCountdown();
                ShowCenterAnnoucement(LangHelper.GetText("xod_pre_start_master"), 3 * GameMessage.SECOND);
                ShowPhoneIcon(true);
                ShowButtonAutoShake(true);
            }
            else
            {
                ShowCenterAnnoucement(rp.Message, 3 * GameMessage.SECOND);
                WaitForSeconds(3000);
                ShowCenterAnnoucement(LangHelper.GetText("xod_pre_start_player"), 2 * GameMessage.SECOND);
                WaitForSeconds(2000);
                DarkenTable();
                HighlightMasterPosition();
                ZoomInBowl(1000);
                WaitForSeconds(1000);
                DealerShakeBowl(3000);
                WaitForSeconds(3000);
                ZoomOutBowl(1000);
                WaitForSeconds(1000);
                UnHighlightMasterPosition();
                LightenTable();
            }
        }

        private void XOD1_HandlePush(Dictionary<byte, object> data)
        {
            // Betting opens: chip animations are turned on, the bowl snaps out with a zoom of 0
            // ms, the banker's shake controls are hidden, and a countdown of TurnBet starts.
            XOD1_Push rp = new XOD1_Push(data);
            CurrentTableState = TableState.Betting;
            allow_fly_chip = true;
            ZoomOutBowl(0);
            {
                ShowPhoneIcon(false);
                ShowButtonAutoShake(false);
            }
            // The top message and the countdown both last TurnBet in GameMessage.SECOND units.
            ShowTopAnnoucement(rp.Message, TableConfig.Times.TurnBet * GameMessage.SECOND);
            SetTimeCountdown(TableConfig.Times.TurnBet * GameMessage.SECOND);
            StartTimeCountdown();
            // Every action starts disabled except rebet, which needs a stored previous stake. A
            // stake sent now enables cancel and double through XOD2HandleResponse.
            if (UserIsMaster)
            {
                SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_CHAN, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_LE, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.NHACAI_CAN_HET, ButtonState.DISABLE);
            }
            else
            {
                SetButtonGamePlay(ButtonGamePlay.PLAYER_HUY_CUOC, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_LAI, (LastGameUserMoneyOnPots.Values.Sum() > 0 ? ButtonState.ENABLE : ButtonState.DISABLE));
                SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_GAP_DOI, ButtonState.DISABLE);
            }
        }

        /// <summary>
        /// Someone placed a stake. Chips fly from that player's drawn seat, or from -1 or a
        /// standing-group seat when the player is not drawn, but only during Betting with
        /// animations allowed. The pot total is taken from the push, the user's own share is kept
        /// from UserMoneyOnPots (0 for the banker), and the banker's totals are recomputed by
        /// summing all pots.
        /// </summary>
        private void XOD2_HandlePush(Dictionary<byte, object> data)
        {
            XOD2_Push rp = new XOD2_Push(data);
            int pos = -1;
            // neu la ng choi trong ban thi` thang player tu fly ra ngoai
            if (PlayerBettings.ContainsKey(rp.PlayerName))
            {
                pos = PlayerBettings[rp.PlayerName].PosOnTable;
            }
            else
            {
                // tung ng choi ao bien mat va` co`n tien la pos = -1, init bên DEFAULT_STANDING_PLAYERS = {-1 , -2}
                // pos == -1. cong hay ko cong vo` bank thi` kết quả giống nhau.
                // bien mat, con tien, con cuoc, pos=-1. dat gap doi tra ve pos = -1
                foreach (DEFAULT_STANDING_PLAYERS value in System.Enum.GetValues(typeof(DEFAULT_STANDING_PLAYERS)))
                {
                    if (rp.PlayerName == value.ToString())
                    {
                        pos = (int)value;
                        break;
                    }
                }
            }
            if (CurrentTableState == TableState.Betting && allow_fly_chip)
                ThrowChipsToPot(rp.PlayerName, pos, rp.SlotId, rp.Bet, 500);
            FillInforOnPot(rp.SlotId, rp.Total, (UserIsMaster ? 0 : UserMoneyOnPots[rp.SlotId]));
            MoneyOnPots[rp.SlotId] = rp.Total;
            // update tien nhan cai`
            long total_user_bet = 0;
            // For example, pots of 3000 and 1500 give the banker a total of 4500.
            foreach (string slot_id in MoneyOnPots.Keys)
            {
                total_user_bet += MoneyOnPots[slot_id];
            }
            if (UserIsMaster)
            {
                UpdateTotalUserBetMoneyMasterView(total_user_bet, MoneyOnPots[ClientSlotId[0]], MoneyOnPots[ClientSlotId[1]]);
            }
            // update cash
            if (PlayerBettings.ContainsKey(rp.PlayerName))
            {
                // Only drawn players get their avatar cash updated; the user's own footer cash
                // comes from XOD2HandleResponse.
                PlayerBettings[rp.PlayerName].Cash = rp.Cash;
                UpdatePlayerCashOnAvatar(rp.PlayerName, false, PlayerBettings[rp.PlayerName].PosOnTable, rp.Cash);
            }
        }

        /// <summary>
        /// Someone cancelled their stakes. For each slot whose total changed, chips fly from the
        /// slot back to that player, the amount being the old total minus the new one. The totals
        /// and the banker's sum are then refreshed, and MoneyOnPots is replaced from the push.
        /// </summary>
        private void XOD3_HandlePush(Dictionary<byte, object> data)
        {
            XOD3_Push rp = new XOD3_Push(data);
            // chuyen chip ve player
            bool create_coroutine = false;
            for (int i = 0; i < rp.Slots.Length; i++)
            {
                if (MoneyOnPots[rp.Slots[i].SlotId] != rp.Slots[i].Total)
                {
                    int pos = -1;
                    if (PlayerBettings.ContainsKey(rp.PlayerName))
                    {
                        pos = PlayerBettings[rp.PlayerName].PosOnTable;
                    }
                    else
                    {
                        // neu player ko ngoi' trong ban` thi pos = -1
                        // mat ban = -1.
                        // iTween look_at null will throw exception => break thread
                        foreach (DEFAULT_STANDING_PLAYERS value in System.Enum.GetValues(typeof(DEFAULT_STANDING_PLAYERS)))
                        {
                            if (rp.PlayerName == value.ToString())
                            {
                                pos = (int)value;
                                break;
                            }
                        }
                    }
                    // The last-gather flag is set when the slot is emptied completely.
                    GatherChipsFromSlotToPlayer(rp.PlayerName, pos, ClientSlotId.IndexOf(rp.Slots[i].SlotId), 500, MoneyOnPots[rp.Slots[i].SlotId] - rp.Slots[i].Total, rp.Slots[i].Total == 0);
                    create_coroutine = true;
                }
            }
            // update tien dat tong cua nha cai. chi~ co su dung cho nha cai
            long total_user_bet = 0;
            for (int i = 0; i < rp.Slots.Length; i++)
            {
                // The user's own share is redrawn unchanged from UserMoneyOnPots.
                FillInforOnPot(rp.Slots[i].SlotId, rp.Slots[i].Total, UserMoneyOnPots[rp.Slots[i].SlotId]);
                total_user_bet += rp.Slots[i].Total;
            }
            MoneyOnPots = BettingSlot.ToMoneyDictionary(rp.Slots);

            // update tien nhan cai tong
            if (UserIsMaster)
            {
                UpdateTotalUserBetMoneyMasterView(total_user_bet, MoneyOnPots[ClientSlotId[0]], MoneyOnPots[ClientSlotId[1]]);
            }
            // update cash
            if (PlayerBettings.ContainsKey(rp.PlayerName))
            {
                PlayerBettings[rp.PlayerName].Cash = rp.Cash;
                UpdatePlayerCashOnAvatar(rp.PlayerName, false, PlayerBettings[rp.PlayerName].PosOnTable, rp.Cash);
            }
        }

        /// <summary>
        /// Selling opens. Players get a darkened table and an announcement, while the banker keeps
        /// a light table and gets the sell and keep-all buttons enabled according to which slots
        /// hold money. The countdown runs for TurnDealer, multiplied by 1000 here into
        /// milliseconds.
        /// </summary>
        private void XOD30_HandlePush(Dictionary<byte, object> data)
        {
            CurrentTableState = TableState.Selling;
            if (!UserIsMaster)
            {
                DarkenTable();
                ShowCenterAnnoucement(LangHelper.GetText("xod_start_selling"), 2 * GameMessage.SECOND);
            }
            else
            {
                LightenTable();
            }
            if (UserIsMaster)
            {
                SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_CHAN, (MoneyOnPots[ClientSlotId[0]] > 0 ? ButtonState.ENABLE : ButtonState.DISABLE));
                SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_LE, (MoneyOnPots[ClientSlotId[1]] > 0 ? ButtonState.ENABLE : ButtonState.DISABLE));
                SetButtonGamePlay(ButtonGamePlay.NHACAI_CAN_HET,
                    ((MoneyOnPots[ClientSlotId[0]] > 0 || MoneyOnPots[ClientSlotId[1]] > 0) ? ButtonState.ENABLE : ButtonState.DISABLE)
                );
            }
            SetTimeCountdown(TableConfig.Times.TurnDealer * 1000);
            StartTimeCountdown();

        }
        
        /// <summary>
        /// The banker kept all slots: selling ends, chip animations stay off, and players lose
        /// their action buttons until the next betting phase.
        /// </summary>
        private void XOD4_HandlePush(Dictionary<byte, object> data)
        {
            XOD4_Push rp = new XOD4_Push(data);
            allow_fly_chip = false;
            UnHighlightAllSlot();
            HideAllBetTotalUnderSlot();
            HideAllBuySlotButton();
            LightenTable();
            SetVisibleTimeCountdown(false);
            ShowCenterAnnoucement(rp.Message, 2 * GameMessage.SECOND);
            if (!UserIsMaster)
            {
                SetButtonGamePlay(ButtonGamePlay.PLAYER_HUY_CUOC, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_LAI, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_GAP_DOI, ButtonState.DISABLE);
            }
        }

        /// <summary>
        /// A slot is up for sale: it is highlighted with its buy button and pot total for everyone.
        /// EventBuySlotClicked accepts a click only while the state is Selling.
        /// </summary>
        private void XOD5_HandlePush(Dictionary<byte, object> data)
        {
            XOD5_Push rp = new XOD5_Push(data);
            ShowCenterAnnoucement(rp.Message, 2 * GameMessage.SECOND);
            DarkenTable();
            HighlightSlot(rp.SlotId);
            ShowBuySlotButton(rp.SlotId, true);
            ShowTotalBetOnSlot(rp.SlotId, MoneyOnPots[rp.SlotId]);
        }

        /// <summary>
        /// A slot was bought: the banker's sold-slot text is cleared, and the buyer's name shows on
        /// the slot with the buy button hidden.
        /// </summary>
        private void XOD6_HandlePush(Dictionary<byte, object> data)
        {
            XOD6_Push rp = new XOD6_Push(data);
            if (UserIsMaster)
            {
                HideAllTextOnSoldSlot();
            }
            ShowNameAndAvatarOnSlot(rp.PlayerName, rp.SlotId, MoneyOnPots[rp.SlotId], rp.Message);
            ShowBuySlotButton(rp.SlotId, false);
        }

        /// <summary>
        /// Selling ends and the sold slots are settled. The visuals return to neutral, up to two
        /// accepted buyers other than the server banker are named on their slots, the chips of each
        /// sold slot go to its players, those slots are zeroed, and every receiver's cash is set
        /// from the push.
        /// </summary>
        private void XOD7_HandlePush(Dictionary<byte, object> data)
        {
            XOD7_Push rp = new XOD7_Push(data);

            UnHighlightAllSlot();
            HideAllBetTotalUnderSlot();
            HideAllBuySlotButton();
            LightenTable();
            SetVisibleTimeCountdown(false);
            HideAllNameAndAvatarOnSlot();
            HideAllTextOnSoldSlot();
            for (int i = 0; i < rp.Slots.Length; i++)
            {
                if (i <= 1) // 2 slot
                {
                    if (rp.Slots[i].PlayerAccept != DefaultServerMaster.UserName)
                    {
                        ShowTextOnSoldSlot(rp.Slots[i].PlayerAccept, rp.Slots[i].SlotId);
                    }
                }
                else
                    break;
            }
            if (UserIsMaster)
            {
                SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_CHAN, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_LE, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.NHACAI_CAN_HET, ButtonState.DISABLE);
            }
            // ------------
            // vat tien slot về player
            List<string> list_receive_player_uname = new List<string>();
            // Receivers are kept in two parallel lists, so a player listed in several sold slots
            // is updated once, with the cash from the last slot that lists them. For example, 5000
            // from the first slot and then 6200 from the second leaves 6200.
            List<long> list_player_cash_after_receive = new List<long>();
            for (int i = 0; i < rp.SellSlots.Length; i++)
            {
                // temp var for best performance
                GameProtocol.XOD.XOD7_Push.SellSlot sSlot = rp.SellSlots[i];
                for (int j = 0; j < sSlot.Players.Length; j++)
                {
                    int pos = -1;
                    if (PlayerBettings.ContainsKey(sSlot.Players[j].Playername))
                    {
                        pos = PlayerBettings[sSlot.Players[j].Playername].PosOnTable;
                    }
                    else
                    {
                        foreach (DEFAULT_STANDING_PLAYERS value in System.Enum.GetValues(typeof(DEFAULT_STANDING_PLAYERS)))
                        {
                            if (sSlot.Players[j].Playername == value.ToString())
                            {
                                pos = (int)value;
                                break;
                            }
                        }
                    }
                    // Each gather lasts PhaseEnd multiplied by 1000, and the slot's last listed
                    // player closes its gather turn.
                    GatherChipsFromSlotToPlayer(sSlot.Players[j].Playername, pos, ClientSlotId.IndexOf(sSlot.SlotId), TableConfig.Times.PhaseEnd * 1000, 0, j == sSlot.Players.Length - 1);

                    if (list_receive_player_uname.Contains(sSlot.Players[j].Playername))
                    {
                        int index_username = list_receive_player_uname.IndexOf(sSlot.Players[j].Playername);
                        // thì` lúc đầu nó nhận 1 khúc tiền = (*-+/) cash. sau đó nó non sell tiếp rồi 1 lần nữa, giá trị = (*-+/) cash + wlcash -> bị mất đi 1 phần wlcash
                        // nó sẽ dính dính vào nhau
                        list_player_cash_after_receive[index_username] = sSlot.Players[j].Cash;
                    }
                    else
                    {
                        list_receive_player_uname.Add(sSlot.Players[j].Playername);
                        list_player_cash_after_receive.Add(sSlot.Players[j].Cash);
                    }
                }
                // update tien dat = 0
                FillInforOnPot(sSlot.SlotId, 0, 0);
                // A sold slot's pot becomes 0, so the banker's total below counts only the unsold
                // slots. For example, pots of 3000 and 2000 with the first one sold leave a total
                // of 2000.
                MoneyOnPots[sSlot.SlotId] = 0;
            }
            // update cho user
            for (int i = 0; i < list_receive_player_uname.Count; i++)
            {
                string un = list_receive_player_uname[i];
                if (PlayerBettings.ContainsKey(un))
                {
                    PlayerBettings[un].Cash = list_player_cash_after_receive[i];
                    UpdatePlayerCashOnAvatar(un, PlayerBettings[un].IsMaster, PlayerBettings[un].PosOnTable, list_player_cash_after_receive[i]);
                }
            }
            // update user cash
            UserBetting.Cash = rp.Refund.Cash;
            UpdateUserCash(UserBetting.Cash);
            if (PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME))
            {
                UpdatePlayerCashOnAvatar(ClientHelper.UserInfo.UNAME, UserIsMaster
                                    , PlayerBettings[ClientHelper.UserInfo.UNAME].PosOnTable
                                    , UserBetting.Cash);
            }
            // ------------

            if (UserIsMaster)
            {
                // update tien nhan cai tong
                long total_player_bet = 0;
                foreach (string slot_id in MoneyOnPots.Keys)
                {
                    total_player_bet += MoneyOnPots[slot_id];
                }
                UpdateTotalUserBetMoneyMasterView(total_player_bet, MoneyOnPots[ClientSlotId[0]], MoneyOnPots[ClientSlotId[1]]);
            }
            else
            {
                UpdateTotalUserBetMoney(rp.TotalUserBet);
            }
        }

        /// <summary>
        /// Bowl-opening phase. Every action is disabled, and the opener named by the push is
        /// highlighted unless it is the server banker. If the user is the opener, the bowl zooms in
        /// and the shake and hand hints invite a tap, which EventOpenBowlTouched handles.
        /// </summary>
        private void XOD70_HandlePush(Dictionary<byte, object> data)
        {
            XOD70_Push rp = new XOD70_Push(data);
            CurrentTableState = TableState.ShowResult;
            UnHighlightAllSlot();
            HideAllBetTotalUnderSlot();
            HideAllBuySlotButton();
            if (UserIsMaster)
            {
                SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_CHAN, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_LE, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.NHACAI_CAN_HET, ButtonState.DISABLE);
            }
            else
            {
                SetButtonGamePlay(ButtonGamePlay.PLAYER_HUY_CUOC, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_LAI, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_GAP_DOI, ButtonState.DISABLE);
            }
            ShowCenterAnnoucement(rp.Message, rp.Duration * GameMessage.SECOND);

            // displays the pad showing who open the bowl
            DarkenTable();
            if (!string.IsNullOrEmpty(rp.PlayerName) && rp.PlayerName != DefaultServerMaster.UserName && PlayerBettings.ContainsKey(rp.PlayerName))
                HighlightPlayerPosition(PlayerBettings[rp.PlayerName].PosOnTable);
            // Only the opener's client zooms in and shows the tap hints.
            if (ClientHelper.UserInfo.UNAME == rp.PlayerName)
            {
                ZoomInBowl(500);
                WaitForSeconds(500);
                ShakingAnimationOpenBowl(true);
                ShowGuidingHandAnimationOpenBowl(true);
            }
        }

        /// <summary>
        /// The bowl is opened for everyone: the opener's hints stop, the dice show for 3000 ms
        /// after a 500 ms zoom, the bowl zooms out, and the opener's highlight is cleared. Each
        /// step waits on this thread before the next one.
        /// </summary>
        private void XOD71_HandlePush(Dictionary<byte, object> data)
        {
            XOD71_Push rp = new XOD71_Push(data);
            // open animation
            {
                if (ClientHelper.UserInfo.UNAME == rp.UserName)
                {
                    ShakingAnimationOpenBowl(false);
                    ShowGuidingHandAnimationOpenBowl(false);
                }
                ZoomInBowl(500);
                WaitForSeconds(500);
                MasterOpenBowl(rp.Dices, 3000);
                WaitForSeconds(3000);
                ZoomOutBowl(1000);
                WaitForSeconds(1000);
                if (PlayerBettings.ContainsKey(rp.UserName))
                {
                    UnHighlightPlayerPosition(PlayerBettings[rp.UserName].PosOnTable);
                }

            }
        }

        /// <summary>
        /// Settles the round in four timed stages: losing slots go to the banker, the banker pays
        /// out onto winning slots, winning slots go to the winners, and then win/lose amounts and
        /// cash show on avatars. wait_first is each animation's duration and wait_end the blocking
        /// pause after each stage, so the stages do not overlap. It ends by closing the bowl,
        /// sending the result parity and clearing the round.
        /// </summary>
        private void XOD8_HandlePush(Dictionary<byte, object> data)
        {
            XOD8_Push rp = new XOD8_Push(data);

            // stop play InGame event
            InGameEventScript.Instance.StopPlay();

            HideAllNameAndAvatarOnSlot();
            // case khong ai xai het' --> ko có object trả về
            if (rp.Dices.Length == 0)
            {
                // With no dice the round is only cleared, followed by the same 2-second pause as a
                // normal end.
                ClearRoundData();
                WaitForSeconds(2 * 1000);
                return;
            }

            LightenTable();
            // animation win slot
            HighlightWinSlots(rp.WinSlots, TableConfig.Times.ShowWinSlots * GameMessage.SECOND);
            WaitForSeconds(TableConfig.Times.ShowWinSlots * GameMessage.SECOND);
            ShowCenterAnnoucement(LangHelper.GetText("xod_charge_money"), 1 * GameMessage.SECOND);
            WaitForSeconds(1 * GameMessage.SECOND);

            // Both values are in GameMessage.SECOND units: wait_first is PhaseEnd times SECOND
            // divided by 2 as an integer, and wait_end is the full product.
            int wait_first = TableConfig.Times.PhaseEnd * GameMessage.SECOND / 2;
            int wait_end = TableConfig.Times.PhaseEnd * GameMessage.SECOND;


            // Nha cai 
            // Thu ve cac chip tu tung cai cuoc
            for (int i = 0; i < rp.MasterWinChips.Length; i++)
            {
                for (int j = 0; j < rp.MasterWinChips[i].Players.Length; j++)
                {
                    GameProtocol.XOD.XOD7_Push.Player player = rp.MasterWinChips[i].Players[j];
                    string uname = player.Playername;
                    // server master ngồi trên bàn, server master ngồi không trên bàn, server master vừa buy seat -> vẫn là server master và ở trên bàn
                    if (uname == DefaultServerMaster.UserName || (PlayerBettings.ContainsKey(uname) && PlayerBettings[uname].IsMaster)
                                      || uname == CurrentMaster)
                    {
                        // A name counts as a banker when it is the server banker, a drawn player
                        // flagged IsMaster, or CurrentMaster. A banker who is not in
                        // PlayerBettings is animated from the master seat.
                        GatherChipsFromLoseSlotToBankers(
                                    rp.MasterWinChips[i].SlotId,
                                    uname,
                                    true,
                                    (
                                        PlayerBettings.ContainsKey(uname) ? PlayerBettings[uname].PosOnTable
                                        : DefaultServerMaster.PosOnTable
                                    ),
                                    player.Wlcash,
                                    player.Cash,
                                    wait_first);
                    }
                    else if (!PlayerBettings.ContainsKey(uname))
                    {
                        // A name that is not drawn gets -1 or its standing-group seat. The user is
                        // the exception and is gathered to UserBetting's seat with the user's
                        // banker flag.
                        int pos = -1;
                        foreach (DEFAULT_STANDING_PLAYERS value in System.Enum.GetValues(typeof(DEFAULT_STANDING_PLAYERS)))
                        {
                            if (uname == value.ToString())
                            {
                                pos = (int)value;
                                break;
                            }
                        }

                        GatherChipsFromLoseSlotToBankers(
                                    rp.MasterWinChips[i].SlotId,
                                    uname,
                                    (uname == ClientHelper.UserInfo.UNAME ? UserIsMaster : false),
                                    (uname == ClientHelper.UserInfo.UNAME ? UserBetting.PosOnTable : pos),
                                    player.Wlcash,
                                    player.Cash,
                                    wait_first);
                    }
                    else
                    {
                        GatherChipsFromLoseSlotToBankers(
                                    rp.MasterWinChips[i].SlotId,
                                    uname,
                                    (uname == ClientHelper.UserInfo.UNAME ? UserIsMaster : PlayerBettings[uname].IsMaster),
                                    (uname == ClientHelper.UserInfo.UNAME ? UserBetting.PosOnTable : PlayerBettings[uname].PosOnTable),
                                    player.Wlcash,
                                    player.Cash,
                                    wait_first);
                    }
                }
            }

            // The next stage starts only after this blocking pause.
            WaitForSeconds(wait_end);

            // Nha cai tra tien
            for (int i = 0; i < rp.MasterPayChips.Length; i++)
            {
                for (int j = 0; j < rp.MasterPayChips[i].Players.Length; j++)
                {
                    GameProtocol.XOD.XOD7_Push.Player player = rp.MasterPayChips[i].Players[j];
                    string uname = player.Playername;
                    // tao temp Player de nem vao PlayerBanker
                    List<int> list_pos_movers = new List<int>();
                    // For the slot the banker pays into, the receivers' seats and win amounts are
                    // collected from PayChips into two parallel lists, so that the view can fly
                    // each share to its receiver.
                    List<long> list_res_move_money = new List<long>();
                    foreach (var item in rp.PayChips)
                    {
                        if (item.SlotId == rp.MasterPayChips[i].SlotId)
                        {
                            foreach (var p in item.Players)
                            {
                                int pos = -1;
                                if (PlayerBettings.ContainsKey(p.Playername))
                                {
                                    pos = PlayerBettings[p.Playername].PosOnTable;
                                }
                                else
                                {
                                    foreach (DEFAULT_STANDING_PLAYERS value in System.Enum.GetValues(typeof(DEFAULT_STANDING_PLAYERS)))
                                    {
                                        if (p.Playername == value.ToString())
                                        {
                                            pos = (int)value;
                                            break;
                                        }
                                    }
                                }
                                list_pos_movers.Add(pos);
                                list_res_move_money.Add(p.Wlcash);
                            }
                        }
                    }

                    if (uname == DefaultServerMaster.UserName || (PlayerBettings.ContainsKey(uname) && PlayerBettings[uname].IsMaster)
                                || uname == CurrentMaster)
                    {
                        BankersThrowChipToSlots(
                            rp.MasterPayChips[i].SlotId,
                            uname,
                            true,
                            (PlayerBettings.ContainsKey(uname) ? PlayerBettings[uname].PosOnTable : DefaultServerMaster.PosOnTable),
                            list_pos_movers.ToArray(),
                            list_res_move_money.ToArray(),
                            wait_first);
                    }
                    else if (!PlayerBettings.ContainsKey(uname))
                    {
                        int pos = -1;
                        foreach (DEFAULT_STANDING_PLAYERS value in System.Enum.GetValues(typeof(DEFAULT_STANDING_PLAYERS)))
                        {
                            if (uname == value.ToString())
                            {
                                pos = (int)value;
                                break;
                            }
                        }
                        BankersThrowChipToSlots(
                            rp.MasterPayChips[i].SlotId,
                            uname,
                            (uname == ClientHelper.UserInfo.UNAME ? UserIsMaster : false),
                            (uname == ClientHelper.UserInfo.UNAME ? UserBetting.PosOnTable : pos),
                            list_pos_movers.ToArray(),
                            list_res_move_money.ToArray(),
                            wait_first);
                    }
                    else
                    {
                        BankersThrowChipToSlots(
                            rp.MasterPayChips[i].SlotId,
                            uname,
                            (uname == ClientHelper.UserInfo.UNAME ? UserIsMaster : PlayerBettings[uname].IsMaster),
                            (uname == ClientHelper.UserInfo.UNAME ? UserBetting.PosOnTable : PlayerBettings[uname].PosOnTable),
                            list_pos_movers.ToArray(),
                            list_res_move_money.ToArray(),
                            wait_first);
                    }
                }
            }

            WaitForSeconds(wait_end);
            // Thu ve cac chip tu tung cai cuoc
            for (int i = 0; i < rp.PayChips.Length; i++)
            {
                for (int j = 0; j < rp.PayChips[i].Players.Length; j++)
                {
                    GameProtocol.XOD.XOD7_Push.Player player = rp.PayChips[i].Players[j];
                    int pos = -1;
                    if (PlayerBettings.ContainsKey(player.Playername))
                    {
                        pos = PlayerBettings[player.Playername].PosOnTable;
                    }
                    else
                    {
                        foreach (DEFAULT_STANDING_PLAYERS value in System.Enum.GetValues(typeof(DEFAULT_STANDING_PLAYERS)))
                        {
                            if (player.Playername == value.ToString())
                            {
                                pos = (int)value;
                                break;
                            }
                        }
                    }
                    // Chips from each winning slot fly to each winner over wait_first.
                    GatherChipsFromSlotToPlayer(player.Playername, pos, ClientSlotId.IndexOf(rp.PayChips[i].SlotId), wait_first, 0, i == rp.PayChips.Length - 1);
                }
            }

            // nếu player không ngồi trong bàn
            if (!PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME))
            {
                // A standing user still sees chips from every winning slot fly to seat -1.
                for (int i = 0; i < rp.WinSlots.Length; i++)
                {
                    GatherChipsFromSlotToPlayer(ClientHelper.UserInfo.UNAME, -1, ClientSlotId.IndexOf(rp.WinSlots[i]), wait_first, 0, true);
                }
            }
            WaitForSeconds(wait_end);

            // show animation money win -lose ở avatar
            for (int i = 0; i < rp.Summary.Length; i++)
            {
                // A drawn player shows the win/lose animation and the new cash, and the entry's
                // Cash is updated. A standing user gets the animation at -1. The user's own footer
                // cash is updated in either case.
                string uname = rp.Summary[i].Playername;
                if (PlayerBettings.ContainsKey(uname))
                {
                    ShowAnimWinMoneyOnAvatar(uname, PlayerBettings[uname].IsMaster, PlayerBettings[uname].PosOnTable, rp.Summary[i].Wlcash);
                    UpdatePlayerCashOnAvatar(rp.Summary[i].Playername, PlayerBettings[uname].IsMaster, PlayerBettings[rp.Summary[i].Playername].PosOnTable, rp.Summary[i].Cash);
                    // update new cash for bet
                    PlayerBettings[rp.Summary[i].Playername].Cash = rp.Summary[i].Cash;
                }
                else if (uname == ClientHelper.UserInfo.UNAME)
                {
                    ShowAnimWinMoneyOnAvatar(uname, UserIsMaster, -1, rp.Summary[i].Wlcash);
                }
                if (uname == ClientHelper.UserInfo.UNAME)
                {
                    UserBetting.Cash = rp.Summary[i].Cash;
                    UpdateUserCash(UserBetting.Cash);
                }
            }

            WaitForSeconds(1 * GameMessage.SECOND);
            View.OnUpdateUI("CloseBowl", null);
            Dictionary<string, object> update_result = new Dictionary<string, object>();
            // The result is the parity of the dice sum: dice 3, 5 and 2 sum to 10 and send 0,
            // while dice 1, 2 and 4 send 1.
            update_result.Add("result", rp.Dices.Sum() % 2);
            View.OnUpdateUI("UpdateMatchResult", update_result);

            // ClearRoundData stores this round's stakes for rebet before it zeroes them.
            ClearRoundData();
            WaitForSeconds(2 * 1000);
        }

        /// <summary>
        /// Banker-registration notice: the register button comes back only when the bank returns to
        /// the server banker.
        /// </summary>
        private void XOD9_HandlePush(Dictionary<byte, object> data)
        {
            XOD9_Push rp = new XOD9_Push(data);
            if (!string.IsNullOrEmpty(rp.Message))
            {
                ShowCenterAnnoucement(rp.Message, 2 * GameMessage.SECOND);
            }
            if (rp.PlayerName == DefaultServerMaster.UserName)
            {
                ShowRegisterMasterButton(true);
            }
            else
            { // == user
                ShowRegisterMasterButton(false);
            }
        }

        /// <summary>
        /// The bank changed hands. The new banker's old seat is vacated. If the new banker is the
        /// server banker, the master seat is cleared; otherwise the banker is redrawn at the master
        /// seat. Then the user's buttons switch role, CurrentMaster and the footer follow, and the
        /// free seats get their icons again.
        /// </summary>
        private void XOD90_HandlePush(Dictionary<byte, object> data)
        {
            XOD90_Push rp = new XOD90_Push(data);
            GameProtocol.XOD.SBI30_XOD_Response.Player Banker = rp.Banker;
            string uname = Banker.UserName;
            // A push without a banker name changes nothing.
            if (string.IsNullOrEmpty(uname))
            {
                return;
            }
            if (PlayerBettings.ContainsKey(uname))
            {
                // Runs before the entry is replaced, because it reads the old drawn seat.
                PlayerStandUpOrGoOut(uname);
            }
            // neu banker becomes default master
            if (uname == DefaultServerMaster.UserName)
            {
                ShowRegisterMasterButton(true);
                // clear all what just belongs to MASTER, keep player FbInGame still exist
                MasterStandUpOrGoOut();
            }
            else
            {
                ShowRegisterMasterButton(false);
                // neu banker la mot ng choi player
                if (PlayerBettings.ContainsKey(uname))
                {
                    // A fresh record at the master seat replaces the player's entry, with the
                    // master flag passed to SetPlayerObject.
                    PlayerBetting pb = new PlayerBetting();
                    // dua banker vao master position
                    // xu ly thang nao duoc ngoi vi tri nao!!!
                    pb.SetPlayerObject(PlayerBettings[uname].UserName, PlayerBettings[uname].DisplayName, PlayerBettings[uname].Cash, PlayerBettings[uname].PosOnServer, PlayerBettings[uname].AvatarUrl, true);
                    pb.PosOnTable = DefaultServerMaster.PosOnTable;
                    PlayerBettings.Remove(uname);
                    if (!PlayerBettings.ContainsKey(uname))
                    {
                        PlayerBettings.Add(uname, pb);
                    }
                    // show
                    FillMasterInfo(pb, true);
                }
                else
                {
                    PlayerBetting pb = new PlayerBetting();
                    pb.SetPlayerObject(Banker.UserName, Banker.DispName, Banker.Cash, Banker.Position, UpdateAvatarHelper.linkPrefix + Banker.UserName, true);
                    // update Pos manually
                    pb.PosOnTable = DefaultServerMaster.PosOnTable;
                    if (!PlayerBettings.ContainsKey(uname))
                    {
                        PlayerBettings.Add(uname, pb);
                    }
                    // show
                    FillMasterInfo(pb, true);
                }
            }
            // The user becomes banker: the player buttons are hidden, the banker buttons are shown
            // disabled, and the banker totals start at 0.
            if (uname == ClientHelper.UserInfo.UNAME)
            {
                // update cash
                UpdateUserCash(UserBetting.Cash);
                // update tien nhan cai tong
                UpdateTotalUserBetMoneyMasterView(0, 0, 0);
                SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_CHAN, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_LE, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.NHACAI_CAN_HET, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.PLAYER_HUY_CUOC, ButtonState.HIDDEN);
                SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_LAI, ButtonState.HIDDEN);
                SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_GAP_DOI, ButtonState.HIDDEN);
                UserIsMaster = true;
            }
            else
            { // new banker is another player
                // neu user la banker cu
                if (UserIsMaster)
                {
                    // A user losing the bank leaves PlayerBettings and is marked standing, and the
                    // player buttons come back disabled.
                    PlayerBettings.Remove(ClientHelper.UserInfo.UNAME);
                    UserBetting.PosOnTable = -1;
                    SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_CHAN, ButtonState.HIDDEN);
                    SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_LE, ButtonState.HIDDEN);
                    SetButtonGamePlay(ButtonGamePlay.NHACAI_CAN_HET, ButtonState.HIDDEN);
                    SetButtonGamePlay(ButtonGamePlay.PLAYER_HUY_CUOC, ButtonState.DISABLE);
                    SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_LAI, ButtonState.DISABLE);
                    SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_GAP_DOI, ButtonState.DISABLE);
                }
                UserIsMaster = false;
            }
            // update view
            ShowPanelFooterView(UserIsMaster);
            // The buy-cash icon shows only for a non-banker.
            ShowBuyCashIcon(!UserIsMaster); // default hide icon
            // update position of master
            CurrentMaster = uname;

            // Check activate chat button in ingame
            if (PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME))
                SetEnableChatIngameButton(true);
            else
                SetEnableChatIngameButton(false);

            // add icon sitdown on empty position
            List<int> list_occupy_pos_on_table = new List<int>();
            // The same free-seat icon rule as in SBI5HandleResponse, now based on the new seating.
            for (int i = 0; i < PlayerBettings.Count; i++)
            {
                list_occupy_pos_on_table.Add(PlayerBettings.ElementAt(i).Value.PosOnTable);
            }
            for (int i = 1; i <= DefaultNumOfSittingPlayer; i++)
            {
                if (!list_occupy_pos_on_table.Contains(i))
                {
                    if (PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME))
                    {
                        ShowIconActionOnPlayerSlot(i, false);
                    }
                    else
                    {
                        ShowIconActionOnPlayerSlot(i, true);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the per-round state after payout: the state becomes Waiting, the slots,
        /// highlights and countdown are cleared, and chip animations are enabled again. The user's
        /// stakes are copied to LastGameUserMoneyOnPots before both pot dictionaries are zeroed,
        /// and that copy is what rebet later replays.
        /// </summary>
        private void ClearRoundData()
        {
            CurrentTableState = TableState.Waiting;
            View.OnUpdateUI("ClearAllSlots", null);
            SetVisibleTimeCountdown(false);
            UnHighlightAllSlot();
            HideAllTextOnSoldSlot();
            // client clear here
            UnHighlightMasterPosition();
            foreach (string key in PlayerBettings.Keys)
            {
                UnHighlightPlayerPosition(PlayerBettings[key].PosOnTable);
            }

            // fix fly money assynchronous
            allow_fly_chip = true;
            is_double_betting_click = false;
            // clear data cua lan choi truoc
            // gan lan choi truoc luu lai khi reset vai lan choi truoc => xong game, danh lai, cuoc bang tien. xong rebetlastgame cuoc bang % 
            LastGameUserMoneyOnPots = UserMoneyOnPots.ToDictionary(x => x.Key, x => x.Value);
            // ToDictionary above built a separate dictionary, so zeroing the live stakes here
            // leaves the stored round intact. For example, stakes of even 1000 and odd 0 are
            // stored, and then both live entries become 0.
            for (int i = 0; i < ClientSlotId.Count; i++)
            {
                UserMoneyOnPots[ClientSlotId[i]] = 0;
                MoneyOnPots[ClientSlotId[i]] = 0;
            }
            // clear new data
            OrderBettingSlot = new List<string>();
            // clear total money 
            if (!UserIsMaster)
            {
                // The player's total and the banker's three totals are reset to 0.
                UpdateTotalUserBetMoney(0);
            }
            else
            {
                UpdateTotalUserBetMoneyMasterView(0, 0, 0);
            }
            // Rebet stays disabled until XOD1 reopens betting and checks the stored stakes.
            SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_LAI, ButtonState.DISABLE);
        }

        /// <summary>
        /// Another login took the session. If the push names this user, the user info is cleared
        /// and the view shows the dialog. The flag is set whatever name is pushed, and from then on
        /// SBI6 pushes are ignored.
        /// </summary>
        private void LGI_1_HandlePush(Dictionary<byte, object> data)
        {
            GameProtocol.LGI.LGI_1_Push rp = new GameProtocol.LGI.LGI_1_Push(data);
            if (ClientHelper.UserInfo.UNAME == rp.uname)
            {
                ClientHelper.UserInfo.ClearUserInfo();
                Dictionary<string, object> showPopup = new Dictionary<string, object>();
                showPopup.Add("message", rp.Message);
                View.OnUpdateUI("ShowLoginOnDiffrentDeviceDialog", showPopup);
            }
            is_handle_LGI_1 = true;
        }

        /// <summary>
        /// This helper and the ones that follow pack their arguments into a dictionary and pass it,
        /// with a command name, to View.OnUpdateUI; the view does the drawing.
        /// </summary>
        private void ShowErrorDialogAndQuitTable(string err_msg)
        {
            Dictionary<string, object> show_popup = new Dictionary<string, object>();
            show_popup.Add("err_msg", err_msg);
            View.OnUpdateUI("ShowErrorDialogAndQuitTable", show_popup);
        }

        private void ShowErrorDialog(int err_code, string err_msg)
        {
            Dictionary<string, object> show_popup = new Dictionary<string, object>();
            show_popup.Add("err_code", err_code);
            show_popup.Add("err_msg", err_msg);
            View.OnUpdateUI("ShowErrorDialog", show_popup);
        }

        private void ShowTopAnnoucement(string msg, long duration)
        {
            Dictionary<string, object> showAnnoucement = new Dictionary<string, object>();
            showAnnoucement.Add("msg", msg);
            showAnnoucement.Add("time", duration);
            View.OnUpdateUI("ShowTopAnnoucement", showAnnoucement);
        }

        private void ShowCenterAnnoucement(string msg, long duration)
        {
            Dictionary<string, object> show_anno = new Dictionary<string, object>();
            show_anno.Add("msg", msg);
            show_anno.Add("time", duration);
            View.OnUpdateUI("ShowCenterAnnoucement", show_anno);
        }

        private void ShakingAnimationOpenBowl(bool is_show)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("is_show", is_show);
            View.OnUpdateUI("ShakingAnimationOpenBowl", ctrlparam);
        }

        private void ShowGuidingHandAnimationOpenBowl(bool is_show)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("is_show", is_show);
            View.OnUpdateUI("ShowGuidingHandAnimationOpenBowl", ctrlparam);
        }

        /// <summary>
        /// is_from_main_thread is passed on to the view; the manual shake coroutine sets it to
        /// true.
        /// </summary>
        private void DealerShakeBowl(int miliseconds, bool is_from_main_thread = false)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("is_from_main_thread", is_from_main_thread);
            ctrlparam.Add("miliseconds", miliseconds);
            View.OnUpdateUI("DealerShakeBowl", ctrlparam);
        }

        private void MasterOpenBowl(int[] dices, int miliseconds)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("dices", dices);
            ctrlparam.Add("miliseconds", miliseconds);
            View.OnUpdateUI("MasterOpenBowl", ctrlparam);
        }

        private void ZoomInBowl(int miliseconds)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("miliseconds", miliseconds);
            View.OnUpdateUI("ZoomInBowl", ctrlparam);
        }

        private void ZoomOutBowl(int miliseconds)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("miliseconds", miliseconds);
            View.OnUpdateUI("ZoomOutBowl", ctrlparam);
        }

        /// <summary>
        /// Each winning slot is highlighted and animated for the same time. Slot ids are mapped to
        /// view indexes through ClientSlotId, and an id that is not in the list gives -1.
        /// </summary>
        private void HighlightWinSlots(string[] slots_id, int time)
        {
            for (int i = 0; i < slots_id.Length; i++)
            {
                Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
                ctrlparam.Add("slot_index", ClientSlotId.IndexOf(slots_id[i]));
                ctrlparam.Add("time", time);
                View.OnUpdateUI("HighlightSlot", ctrlparam);
                View.OnUpdateUI("ShowAnimWinSlot", ctrlparam);
            }
        }

        private void HighlightSlot(string slot_id)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("slot_index", ClientSlotId.IndexOf(slot_id));

            View.OnUpdateUI("HighlightSlot", ctrlparam);
        }

        private void UnHighlightAllSlot()
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();

            View.OnUpdateUI("UnHighlightAllSlot", ctrlparam);
        }

        private void HighlightMasterPosition()
        {
            View.OnUpdateUI("HighlightMasterPosition", null);
        }

        private void UnHighlightMasterPosition()
        {
            View.OnUpdateUI("UnHighlightMasterPosition", null);
        }

        private void HighlightPlayerPosition(int pos)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("pos", pos);
            View.OnUpdateUI("HighlightPlayerPosition", ctrlparam);
        }

        private void UnHighlightPlayerPosition(int pos)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("pos", pos);
            View.OnUpdateUI("UnHighlightPlayerPosition", ctrlparam);
        }

        /// <summary>
        /// money is the amount the view shows as returned, and is_last_gather_turn marks the final
        /// gather on a slot; is_me is worked out here from the name.
        /// </summary>
        private void GatherChipsFromSlotToPlayer(string username, int pos, int slot_index, int gather_time, long money = 0, bool is_last_gather_turn = false)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("username", username);
            ctrlparam.Add("position", pos);
            ctrlparam.Add("slot_index", slot_index);
            ctrlparam.Add("gather_time", gather_time);
            ctrlparam.Add("money", money);
            ctrlparam.Add("is_last_gather_turn", is_last_gather_turn);
            ctrlparam.Add("is_me", username == ClientHelper.UserInfo.UNAME);

            View.OnUpdateUI("GatherChipsFromSlotToPlayer", ctrlparam);
        }

        /// <summary>
        /// The two receiver arrays are parallel: receivers_pos[k] receives received_money[k].
        /// </summary>
        private void BankersThrowChipToSlots(string slot_id, string banker_uname, bool is_master, int banker_pos, int[] list_receivers_pos, long[] list_receivers_money, int fly_time)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("slot_index", ClientSlotId.IndexOf(slot_id));
            ctrlparam.Add("banker", banker_uname);
            ctrlparam.Add("is_master", is_master);
            ctrlparam.Add("banker_pos", banker_pos);
            ctrlparam.Add("receivers_pos", list_receivers_pos);
            ctrlparam.Add("received_money", list_receivers_money);
            ctrlparam.Add("throw_time", fly_time);

            View.OnUpdateUI("BankersThrowChipToSlots", ctrlparam);
        }

        /// <summary>
        /// XOD8 passes a player's Wlcash as received_money and the player's Cash as
        /// total_user_money.
        /// </summary>
        private void GatherChipsFromLoseSlotToBankers(string slot_id, string uname, bool is_master, int pos, long received_money, long total_user_money, int miliseconds)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("slot_index", ClientSlotId.IndexOf(slot_id));
            ctrlparam.Add("uname", uname);
            ctrlparam.Add("pos", pos);
            ctrlparam.Add("received_money", received_money);
            ctrlparam.Add("total_user_money", total_user_money);
            ctrlparam.Add("time", miliseconds);
            ctrlparam.Add("is_master", is_master);

            View.OnUpdateUI("GatherChipsFromLoseSlotToBankers", ctrlparam);
        }

        /// <summary>
        /// A zero total first clears the slot's chips, and then the numbers are drawn.
        /// </summary>
        private void FillInforOnPot(string slot_id, long total, long user_bet)
        {
            if (total == 0)
            {
                ClearChipOnSlot(slot_id);
            }

            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("slot_index", ClientSlotId.IndexOf(slot_id));
            ctrlparam.Add("user_bet", user_bet);
            ctrlparam.Add("total", total);

            View.OnUpdateUI("FillInforOnPot", ctrlparam);
        }

        /// <summary>
        /// Lays out chips for a pot that already held money when the snapshot arrived.
        /// </summary>
        private void FillChipWhenReconnect(string slot_id, long total, long user_bet, bool is_user_sitting)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("slot_index", ClientSlotId.IndexOf(slot_id));
            ctrlparam.Add("user_bet", user_bet);
            ctrlparam.Add("total", total);
            ctrlparam.Add("is_user_sitting", is_user_sitting);
            View.OnUpdateUI("FillChipWhenReconnect", ctrlparam);
        }

        private void ClearChipOnSlot(string slot_id)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("slot_index", ClientSlotId.IndexOf(slot_id));
            View.OnUpdateUI("ClearChipOnSlot", ctrlparam);
        }

        /// <summary>
        /// Chips start at pos; the negative positions are the off-table seat and the standing-group
        /// seats.
        /// </summary>
        private void ThrowChipsToPot(string username, int pos, string slot_id, long user_bet, int throw_time, bool is_me = false)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("username", username);
            ctrlparam.Add("position", pos);
            ctrlparam.Add("slot_index", ClientSlotId.IndexOf(slot_id));
            ctrlparam.Add("user_bet", user_bet);
            ctrlparam.Add("throw_time", throw_time);
            ctrlparam.Add("is_me", is_me);

            View.OnUpdateUI("ThrowChipsToPot", ctrlparam);
        }

        private void ShowAnimWinMoneyOnAvatar(string username, bool is_master, int pos, long money)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("username", username);
            ctrlparam.Add("is_master", is_master);
            ctrlparam.Add("is_me", ClientHelper.UserInfo.UNAME == username);
            ctrlparam.Add("pos", pos);
            ctrlparam.Add("money", money);

            View.OnUpdateUI("ShowAnimWinMoneyOnAvatar", ctrlparam);
        }

        private void DarkenTable()
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            View.OnUpdateUI("DarkenTable", ctrlparam);
        }

        private void LightenTable()
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            View.OnUpdateUI("LightenTable", ctrlparam);
        }

        /// <summary>
        /// The avatar link is built from the user name, so it does not depend on a PlayerBetting's
        /// stored URL.
        /// </summary>
        private void ShowNameAndAvatarOnSlot(string username, string slot_id, long total_slot_bet, string display_name)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam["name"] = display_name;
            ctrlparam["avatar"] = UpdateAvatarHelper.linkPrefix + username;
            ctrlparam["slot_index"] = ClientSlotId.IndexOf(slot_id);
            ctrlparam["total_slot_bet"] = total_slot_bet;
            View.OnUpdateUI("ShowNameAndAvatarOnSlot", ctrlparam);
        }

        private void ShowTextOnSoldSlot(string text, string slot_id)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam["text"] = text;
            ctrlparam["slot_index"] = ClientSlotId.IndexOf(slot_id);
            View.OnUpdateUI("ShowTextOnSoldSlot", ctrlparam);
        }

        private void HideAllNameAndAvatarOnSlot()
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            View.OnUpdateUI("HideAllNameAndAvatarOnSlot", ctrlparam);
        }

        private void HideAllTextOnSoldSlot()
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            View.OnUpdateUI("HideAllTextOnSoldSlot", ctrlparam);
        }

        private void ShowBuyCashIcon(bool is_show)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("is_show", is_show);
            View.OnUpdateUI("ShowBuyCashIcon", ctrlparam);
        }

        private void ShowPanelFooterView(bool user_is_master)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("is_master_footer_view", user_is_master);
            View.OnUpdateUI("ShowPanelFooterView", ctrlparam);
        }

        private void ShowRegisterMasterButton(bool is_show)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("is_show", is_show);
            View.OnUpdateUI("ShowRegisterMasterButton", ctrlparam);
        }

        private void ShowPhoneIcon(bool is_show, bool is_from_main_thread = false)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("is_show", is_show);
            ctrlparam.Add("is_from_main_thread", is_from_main_thread);
            View.OnUpdateUI("ShowPhoneIcon", ctrlparam);
        }

        private void ShowButtonAutoShake(bool is_show, bool is_from_main_thread = false)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("is_show", is_show);
            ctrlparam.Add("is_from_main_thread", is_from_main_thread);
            View.OnUpdateUI("ShowButtonAutoShake", ctrlparam);
        }

        /// <summary>
        /// true asks for the sit-down icon, and false for the other action that a seated user gets
        /// on a free seat.
        /// </summary>
        private void ShowIconActionOnPlayerSlot(int player_pos, bool is_show_sit_down_icon)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("player_pos", player_pos);
            ctrlparam.Add("is_show_sit_down_icon", is_show_sit_down_icon);
            View.OnUpdateUI("ShowIconActionOnPlayerSlot", ctrlparam);
        }

        private void SetEnableChatIngameButton(bool is_enable)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("is_enable", is_enable);
            View.OnUpdateUI("SetEnableChatIngameButton", ctrlparam);
        }

        /// <summary>
        /// Draws a player at PosOnTable. The avatar URL is sent once and then cleared on the
        /// object, so a second call for the same PlayerBetting sends an empty URL.
        /// </summary>
        private void FillBasicPlayerInfo(PlayerBetting player, bool active)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("uname", player.UserName);
            ctrlparam.Add("dspname", player.DisplayName);
            ctrlparam.Add("cash", player.Cash);
            ctrlparam.Add("pos", player.PosOnTable);
            ctrlparam.Add("avatar", player.AvatarUrl);
            ctrlparam.Add("active", active);
            ctrlparam.Add("is_user", ClientHelper.UserInfo.UNAME == player.UserName);

            player.AvatarUrl = string.Empty; // always, must clear avatar url after push to view for memory manage

            View.OnUpdateUI("FillBasicPlayerInfo", ctrlparam);
        }

        /// <summary>
        /// Draws the banker's seat. Unlike FillBasicPlayerInfo, it rebuilds the avatar link from
        /// the user name, so a URL that has already been cleared makes no difference here.
        /// </summary>
        private void FillMasterInfo(PlayerBetting player, bool active)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("uname", player.UserName);
            ctrlparam.Add("dspname", player.DisplayName);
            ctrlparam.Add("cash", player.Cash);
            ctrlparam.Add("avatar", UpdateAvatarHelper.linkPrefix + player.UserName);
            ctrlparam.Add("active", active);
            ctrlparam.Add("is_user", ClientHelper.UserInfo.UNAME == player.UserName);

            player.AvatarUrl = string.Empty; // always, must clear avatar url after push to view for memory manage

            View.OnUpdateUI("FillMasterInfo", ctrlparam);
        }

        /// <summary>
        /// Sends the table's blind and id, then one DisplayBetLevels call per bet value with its
        /// index; EventSelectBetLevelClicked maps the same index back into BetValues.
        /// </summary>
        private void UpdateTableInfo()
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("blind", TableConfig.Blind);
            ctrlparam.Add("table_id", (string)DataDispatchHelper.GetData("TableId"));
            View.OnUpdateUI("UpdateTableInfo", ctrlparam);

            for (int i = 0; i < TableConfig.BetValues.Length; i++)
            {
                Dictionary<string, object> _ctrlparam = new Dictionary<string, object>();
                _ctrlparam.Add("index", i);
                _ctrlparam.Add("value", TableConfig.BetValues[i]);
                View.OnUpdateUI("DisplayBetLevels", _ctrlparam);
            }
        }

        /// <summary>
        /// Button and state reach the view as the integers of their enum order.
        /// </summary>
        private void SetButtonGamePlay(ButtonGamePlay button, ButtonState state, bool is_from_main_thread = false)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("button", (int)button);
            ctrlparam.Add("state", (int)state);
            ctrlparam.Add("is_from_main_thread", is_from_main_thread);
            View.OnUpdateUI("SetButtonGamePlay", ctrlparam);
        }

        private void ShowBuySlotButton(string slot_id, bool is_show)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam["slot_index"] = ClientSlotId.IndexOf(slot_id);
            ctrlparam["is_show"] = is_show;
            View.OnUpdateUI("ShowBuySlotButton", ctrlparam);
        }

        private void ShowTotalBetOnSlot(string slot_id, long money)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam["slot_index"] = ClientSlotId.IndexOf(slot_id);
            ctrlparam["money"] = money;
            View.OnUpdateUI("ShowTotalBetOnSlot", ctrlparam);
        }

        private void HideAllBuySlotButton()
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            View.OnUpdateUI("HideAllBuySlotButton", ctrlparam);
        }

        private void HideAllBetTotalUnderSlot()
        {
            View.OnUpdateUI("HideAllBetTotalUnderSlot", null);
        }

        #endregion


        /** Event handlers **/

        #region Event handlers

        public void UpdateUserCashAfterBuyCash(Dictionary<string, object> ctrlparam)
        {
            // Waits 200 ms on this thread, then reads the bought cash from ClientHelper for the
            // table currency (gold when CashType is 1, silver otherwise) and pushes it to the
            // footer, to UserBetting and to the user's avatar.
            WaitForSeconds(200);
            long bought_cash = TableConfig.CashType == 1 ? ClientHelper.UserInfo.CASH_GOLD : ClientHelper.UserInfo.CASH_SILVER;
            UpdateUserCash(bought_cash);
            UserBetting.Cash = bought_cash;
            if (PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME))
            {
                PlayerBettings[ClientHelper.UserInfo.UNAME].Cash = bought_cash;
                UpdatePlayerCashOnAvatar(ClientHelper.UserInfo.UNAME, UserIsMaster
                                        , PlayerBettings[ClientHelper.UserInfo.UNAME].PosOnTable
                                        , bought_cash);
            }
        }

        /// <summary>
        /// Jackpot cash for the user is written to CASH_SILVER and then goes through the buy-cash
        /// path, which reads silver or gold according to the table currency. For any other drawn
        /// player only the entry and the avatar change.
        /// </summary>
        public void UpdatePlayerCashAfterJackpot(Dictionary<string, object> ctrlparam)
        {
            string username = (string)ctrlparam["username"];
            long money = (long)ctrlparam["money"];
            if (username == ClientHelper.UserInfo.UNAME)
            {
                ClientHelper.UserInfo.CASH_SILVER = money;
                UpdateUserCashAfterBuyCash(ctrlparam);
            }
            else if (PlayerBettings.ContainsKey(username))
            {
                PlayerBettings[username].Cash = money;
                UpdatePlayerCashOnAvatar(username, PlayerBettings[username].IsMaster, PlayerBettings[username].PosOnTable, money);
            }
        }

        private void EventInviteFBUserClicked(Dictionary<string, object> ctrlparam)
        {
            fbInviteIngame.EventInviteFBUserClicked(ctrlparam);
        }

        /// <summary>
        /// The menu enables its stand-up option only while the user is in PlayerBettings.
        /// </summary>
        private void EventMenuClicked(Dictionary<string, object> ctrparam)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            bool check = true;
            if (!PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME))
            {
                check = false;
            }
            param.Add("is_enable_standup_option", check);
            View.OnUpdateUI("EventMenuClicked", param);
        }

        /// <summary>
        /// Once a round is under way (any state except Waiting or Creating), leaving needs
        /// confirmation, and the popup's OK sends SBI6. Otherwise SBI6 is sent at once.
        /// </summary>
        private void EventLeaveTableClicked(Dictionary<string, object> ctrlparam)
        {
            if (CurrentTableState != TableState.Waiting && CurrentTableState != TableState.Creating)
            {
                OnIEnumeratorEnd intEndPopupLeavingTable = new OnIEnumeratorEnd();
                RunOnViewScriptThread(ShowConfirmPopup(LangHelper.GetText("ingame_quit_1"), intEndPopupLeavingTable), false, intEndPopupLeavingTable);
                return;
            }
            RequestSBI6LeaveTable();
        }

        /// <summary>
        /// Stand-up is ignored while an SBI5 seat rotation is pausing.
        /// </summary>
        private void EventStandUpClicked(Dictionary<string, object> ctrlparam)
        {
            if (is_rotate_table)
            {
                return;
            }
            RequestSBI7StandUp();
        }

        /// <summary>
        /// Sitting down. A click on a drawn seat is ignored. A seated user clicking a free seat
        /// gets the invite-friend view for that seat's server number. A standing user sends SBI5
        /// with the seat, converted relative to a non-banker player when one is drawn, and the
        /// clicked seat is recorded for the rotation.
        /// </summary>
        private void EventSitdownClicked(Dictionary<string, object> ctrlparam)
        {
            bool user_is_in_table = PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME);
            int clicked_position_on_table = (int)ctrlparam["table_pos"];
            foreach (string uname in PlayerBettings.Keys)
            {
                if (clicked_position_on_table == PlayerBettings[uname].PosOnTable)
                {
                    return;
                }
            }
            if (user_is_in_table)
            {
                bool is_occur_player_in_current_pos = false;
                foreach (var player in PlayerBettings.Values)
                {
                    if (player.PosOnTable == clicked_position_on_table)
                    {
                        is_occur_player_in_current_pos = true;
                        break;
                    }
                }
                if (!is_occur_player_in_current_pos)
                {
                    // chuyen client sang server
                    int server_pos = Model.Object.PlayerClient.ToServerPosition(PlayerBettings[ClientHelper.UserInfo.UNAME], clicked_position_on_table, DefaultNumOfSittingPlayer);
                    // The wrap maps a conversion result of 0 to 11 and a result of 11 to 1; for
                    // example, a result of 11 is sent as server seat 1.
                    if (server_pos == 0)
                    {
                        server_pos = DefaultNumOfSittingPlayer;
                    }
                    else if (server_pos == DefaultNumOfSittingPlayer)
                    {
                        server_pos = 1;
                    }
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("server_pos", server_pos);
                    View.OnUpdateUI("ShowInviteFriend", param);
                }
            }
            // nếu có user trên bàn, không phải user
            else if (PlayerBettings.Count > 0)
            {
                PlayerBetting User = null;
                foreach (var user in PlayerBettings.Values)
                {
                    if (user.PosOnServer != 0)
                    { // loai tru truong hop la master
                        User = user;
                        int server_pos = Model.Object.PlayerClient.ToServerPosition(User, clicked_position_on_table, DefaultNumOfSittingPlayer);
                        if (server_pos == 0)
                        {
                            server_pos = DefaultNumOfSittingPlayer;
                        }
                        else if (server_pos == DefaultNumOfSittingPlayer)
                        {
                            server_pos = 1;
                        }
                        // The recorded seat is read by the SBI5 reply to draw the user there
                        // before rotating.
                        RequestSBI5GetTableData(server_pos, -1);
                        lastest_seat_click = clicked_position_on_table;
                        break;
                    }
                    // When the only drawn entry is the banker, the clicked seat is sent without
                    // conversion.
                    if (PlayerBettings.Count == 1)
                    {
                        RequestSBI5GetTableData(clicked_position_on_table, -1);
                        lastest_seat_click = clicked_position_on_table;
                        break;
                    }
                }
            }
            else
            {
                // On an empty table the clicked seat is sent as it is.
                RequestSBI5GetTableData(clicked_position_on_table, -1);
                lastest_seat_click = clicked_position_on_table;
            }
        }

        private void EventSendRequestLeaveTable(Dictionary<string, object> ctrlparam)
        {
            RequestSBI6LeaveTable();
        }


        /// <summary>
        /// level_index indexes BetValues, so an index past its end throws.
        /// </summary>
        private void EventSelectBetLevelClicked(Dictionary<string, object> ctrlparam)
        {
            int level_index = (int)ctrlparam["level_index"];
            SelectedBetLevel = TableConfig.BetValues[level_index];
            // show selected bet level
            Dictionary<string, object> showBetlevel = new Dictionary<string, object>();
            showBetlevel.Add("level_index", level_index);
            View.OnUpdateUI("ShowCircleAroundBetLevel", showBetlevel);
        }

        /// <summary>
        /// A slot click stakes SelectedBetLevel only during Betting, while the table is not being
        /// redrawn, the user is not banker and chip animations are allowed.
        /// </summary>
        private void EventBettingClicked(Dictionary<string, object> ctrlparam)
        {
            if (CurrentTableState != TableState.Betting)
            {
                return;
            }
            if (is_spinning_table)
            {
                return;
            }
            if (UserIsMaster)
            {
                return;
            }
            if (!allow_fly_chip) return;
            int clicked_slot_index = (int)ctrlparam["slot_index"];
            RequestXOD2Betting(ClientSlotId[clicked_slot_index], SelectedBetLevel);
        }

        private void EventRegisterMasterClicked(Dictionary<string, object> ctrlparam)
        {
            RequestXOD9RegisterMaster();
        }

        /// <summary>
        /// Cancel needs Betting and a table that is not being redrawn. The view is asked for the
        /// countdown first, and TimeCountdown itself is written by UpdateTimeCountdown. With more
        /// than 5 seconds left and a stake above 0, XOD3 is sent; with 5 seconds or fewer the
        /// notice shows instead.
        /// </summary>
        private void EventCancelBettingClicked(Dictionary<string, object> ctrlparam)
        {
            if (CurrentTableState != TableState.Betting)
            {
                return;
            }

            if (is_spinning_table)
            {
                return;
            }
            // send control parameter event to view script
            View.OnUpdateUI("CtrlGetTimeCountdown", null);
            // refund logic and update view
            if (TimeCountdown > 5)
            {
                long cuoc = 0;
                for (var i = 0; i < UserMoneyOnPots.Count; i++) { cuoc += UserMoneyOnPots[ClientSlotId[i]]; }
                if (cuoc > 0)
                {
                    RequestXOD3CancelBetting();
                }
            }
            else
            {
                ShowCenterAnnoucement(LangHelper.GetText("xod_cancel_before_5seconds"), 1 * GameMessage.SECOND);
            }
        }

        private void EventBettingSameLastGameClicked(Dictionary<string, object> ctrlparam)
        {
            /* If Table Phase is Betting, allow rebet money same lastest game.
             * data to sever included 2 cases.
             * case 1: spam rebet many times when slot not empty, element in LastGameUserMoneyOnPots == 0. Cannot map slot_id to Server
             * case 2: work well && user cash >=
             */
            if (CurrentTableState != TableState.Betting)
            {
                return;
            }
            if (is_spinning_table)
            {
                return;
            }

            // Without a stored previous round there is nothing to replay.
            if (LastGameUserMoneyOnPots == null || LastGameUserMoneyOnPots.Count == 0)
            {
                return;
            }
            // Nothing is sent when the current stakes already equal last round's on every slot.
            // For example, last round even 1000 and odd 0 with the same stakes now returns here,
            // while even 500 now goes on.
            bool isAllEqual = true;
            long cuocChan = 0, cuocChanLanTruoc = 0;
            for (int i = 0; i < UserMoneyOnPots.Count; i++)
            {
                cuocChan += UserMoneyOnPots[ClientSlotId[i]];
                cuocChanLanTruoc += LastGameUserMoneyOnPots[ClientSlotId[i]];
                if (UserMoneyOnPots[ClientSlotId[i]] != LastGameUserMoneyOnPots[ClientSlotId[i]])
                {
                    isAllEqual = false;
                }
            }
            if (cuocChan == cuocChanLanTruoc && isAllEqual)
            {
                return;
            }


            // Rebet needs cash of at least last round's total. With a stake already on the table
            // it cancels first and flags the rebet, which XOD3HandleResponse runs once the stakes
            // have been returned; with no stake it bets at once. For example, last round 1000 on
            // even, now 500 on even with 12 seconds left: XOD3 is sent and 1000 is then staked on
            // even.
            if ((UserBetting.Cash >= cuocChanLanTruoc) && cuocChanLanTruoc > 0)
            {
                // check true rebet
                if (UserMoneyOnPots != null && UserMoneyOnPots.Count > 0)
                {
                    // send control parameter event to view script
                    View.OnUpdateUI("CtrlGetTimeCountdown", null);

                    if (cuocChan > 0)
                    {
                        if (TimeCountdown > 5)
                        {
                            RequestXOD3CancelBetting();
                            // The flag is set right after the cancel is sent, and
                            // XOD3HandleResponse reads it when the reply arrives.
                            CancelByReBetLastGame = true;
                        }
                        else
                        {
                            ShowCenterAnnoucement(LangHelper.GetText("xod_cancel_before_5seconds"), 1 * GameMessage.SECOND);
                        }
                    }
                    else
                    {
                        ReBetLastGame();
                    }
                }
            }
            else
            {
                ShowCenterAnnoucement(LangHelper.GetText("xod_not_enough_money"), 1 * GameMessage.SECOND);
            }
        }

        /// <summary>
        /// Stakes every slot that held money last round, at last round's amount, then clears the
        /// rebet flag and disables rebet with is_from_main_thread set to true.
        /// </summary>
        private void ReBetLastGame()
        {
            foreach (string key in LastGameUserMoneyOnPots.Keys)
            {
                if (LastGameUserMoneyOnPots[key] > 0)
                {
                    RequestXOD2Betting(key, LastGameUserMoneyOnPots[key]);
                }
            }
            CancelByReBetLastGame = false;
            SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_LAI, ButtonState.DISABLE, true);
        }

        /// <summary>
        /// Synchronized makes the runtime lock the instance for each call, so two double clicks
        /// arriving on different threads run one after the other.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        private void EventBettingDoubleClicked(Dictionary<string, object> ctrlparam)
        {
            /* If Table Phase is Betting, allow rebet money X 2.
             */
            if (CurrentTableState != TableState.Betting)
            {
                // No work even if click many times. Force stop many double click when NOT TableState.Betting
                return;
            }
            if (is_spinning_table)
            {
                return;
            }

            if (UserMoneyOnPots == null || UserMoneyOnPots.Count == 0)
            {
                return;
            }
            else
            {
                // send control parameter event to view script
                View.OnUpdateUI("CtrlGetTimeCountdown", null);
                // With no time left, nothing is doubled.
                if (TimeCountdown <= 0)
                {
                    return;
                }
            }

            // The button is disabled at once, and the XOD2 replies enable it again.
            SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_GAP_DOI, ButtonState.DISABLE);
            // Normal & easy way to deal with idea that is user cash grather than total their bet many times UserMoneyOnPots
            long cuocChan = 0;
            for (int i = 0; i < UserMoneyOnPots.Count; i++) { cuocChan += UserMoneyOnPots[ClientSlotId[i]]; }

            // With enough cash, every slot's current stake is sent again, which doubles it: even
            // 1000, odd 500 and cash 2000 sends 1000 and 500.
            if (UserBetting.Cash >= cuocChan)
            {
                foreach (string key in UserMoneyOnPots.Keys)
                {
                    // empty slot bet zero.
                    if (UserMoneyOnPots[key] > 0)
                    {
                        RequestXOD2Betting(key, UserMoneyOnPots[key]);
                    }
                }
            }
            else
            {
                // Without enough cash, the flag makes RequestXOD2Betting skip its clamp and
                // XOD2HandleResponse keep the order. Slots are walked from the most recently
                // staked backwards: a slot whose stake fits in the remaining cash is matched in
                // full, otherwise the largest multiple of BetValues[0] that fits is sent. For
                // example, stakes A 1000 then B 2000, cash 2500 and BetValues[0] 500: B gets 2000,
                // leaving 500, and A then gets 500.
                is_double_betting_click = true;
                // Implement logic double bet when user cash not afford
                long moneyCalculate = UserBetting.Cash;
                for (int i = OrderBettingSlot.Count - 1; i >= 0; i--)
                {
                    if (moneyCalculate <= UserMoneyOnPots[OrderBettingSlot.ElementAt(i)])
                    {
                        // A ratio of 0 means the remaining cash is below BetValues[0], so the
                        // notice shows and the walk stops.
                        long ratio = moneyCalculate / TableConfig.BetValues[0];
                        if (ratio != 0) //Min possible for ratio is 1. check number userCash then bet. form local because xod2 update distributedly by listener
                        {
                            moneyCalculate = moneyCalculate - (ratio * TableConfig.BetValues[0]);

                            if (UserMoneyOnPots[OrderBettingSlot.ElementAt(i)] > 0)
                            {
                                RequestXOD2Betting(OrderBettingSlot.ElementAt(i), ratio * TableConfig.BetValues[0]);
                            }
                        }
                        else
                        { // remain userCash < roundDownTo(UserMoneyOnPots, slot, numCharacterLowerestWant)
                            ShowCenterAnnoucement(LangHelper.GetText("xod_not_enough_money"), 1 * GameMessage.SECOND);
                            break;
                        }

                    }
                    else
                    {
                        moneyCalculate = moneyCalculate - UserMoneyOnPots[OrderBettingSlot.ElementAt(i)];
                        if (UserMoneyOnPots[OrderBettingSlot.ElementAt(i)] > 0)
                        {
                            RequestXOD2Betting(OrderBettingSlot.ElementAt(i), UserMoneyOnPots[OrderBettingSlot.ElementAt(i)]);
                        }
                    }
                }
            }
        }

        private void EventBuySlotClicked(Dictionary<string, object> ctrlparam)
        {
            if (CurrentTableState != TableState.Selling)
            {
                return;
            }

            // The buy button is hidden before the request goes out.
            int clicked_slot_index = (int)ctrlparam["slot_index"];
            ShowBuySlotButton(ClientSlotId[clicked_slot_index], false);
            RequestXOD6BuySlot(ClientSlotId[clicked_slot_index]);
        }

        /// <summary>
        /// The manual shake runs as a coroutine on MonoBehaviourHelper, so its waits use Unity's
        /// yield timing instead of blocking a thread.
        /// </summary>
        private void EventShakeBowlManualy(Dictionary<string, object> ctrlparam)
        {
            MonoBehaviourHelper.Instance.StartCoroutine(EventShakeBowManualyThread(ctrlparam));
        }

        private IEnumerator EventShakeBowManualyThread(Dictionary<string, object> ctrlparam)
        {
            SetVisibleTimeCountdown(false);
            ShowPhoneIcon(false);
            ShowButtonAutoShake(false);
            // time_left arrives in seconds: the shake lasts 3000 ms plus the rest of the
            // countdown, and the coroutine waits for the same span. For example, 4 seconds left
            // shakes for 7000 ms and waits 7 seconds.
            int time_left = (int)ctrlparam["time_left"] * 1000;
            int seconds_left = ((int)ctrlparam["time_left"]);
            DealerShakeBowl(3000 + time_left, true);
            // Here WaitForSeconds is Unity's yield instruction measured in seconds, not the
            // class's millisecond helper.
            yield return new WaitForSeconds(3 + seconds_left);
            ZoomOutBowl(1000);
            yield return new WaitForSeconds(1);
            LightenTable();
        }

        /// <summary>
        /// Only records the choice. The shake itself runs when the Playing countdown ends
        /// (TimeCountdownOverThread), and XOD0 clears the flag every round.
        /// </summary>
        private void EventButtonAutoShakeClicked(Dictionary<string, object> ctrlparam)
        {
            flagAutoShakeClicked = true;
            SetVisibleTimeCountdown(false);
            ShowPhoneIcon(false);
            ShowButtonAutoShake(false);
        }

        /// <summary>
        /// Keep-all needs Selling and money on at least one of the two slots, and the banker
        /// buttons are disabled as soon as it is sent.
        /// </summary>
        private void EventMasterKeepSlotClicked(Dictionary<string, object> ctrlparam)
        {
            if (CurrentTableState != TableState.Selling)
            {
                return;
            }
            if (MoneyOnPots[ClientSlotId[1]] <= 0
                && MoneyOnPots[ClientSlotId[0]] <= 0) return;
            RequestXOD4KeepAllSlot();
            if (UserIsMaster)
            {
                SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_CHAN, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_LE, ButtonState.DISABLE);
                SetButtonGamePlay(ButtonGamePlay.NHACAI_CAN_HET, ButtonState.DISABLE);
            }
        }

        /// <summary>
        /// Selling the odd slot (index 1) needs Selling and money on that slot; the confirm popup
        /// then carries the slot index.
        /// </summary>
        private void EventSellOddSlotClicked(Dictionary<string, object> ctrlparam)
        {
            if (CurrentTableState != TableState.Selling)
            {
                return;
            }
            if (MoneyOnPots[ClientSlotId[1]] <= 0) return;
            ShowConfirmSellSlotPopup(ClientSlotId[1]);
        }

        /// <summary>
        /// Selling the even slot (index 0) follows the same rule as the odd slot.
        /// </summary>
        private void EventSellEvenSlotClicked(Dictionary<string, object> ctrlparam)
        {
            if (CurrentTableState != TableState.Selling)
            {
                return;
            }
            if (MoneyOnPots[ClientSlotId[0]] <= 0) return;
            ShowConfirmSellSlotPopup(ClientSlotId[0]);
        }

        private void ShowConfirmSellSlotPopup(string slot_id)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("msg", LangHelper.GetText("xod_confirm_sell_slot_msg"));
            ctrlparam.Add("ok_key", "xod_confirm_sell_slot_button");
            ctrlparam.Add("slot_index", ClientSlotId.IndexOf(slot_id));

            View.OnUpdateUI("ShowConfirmSellSlotPopup", ctrlparam);
        }

        /// <summary>
        /// Called from the view with the slot_index that the confirm popup carried. All three
        /// banker buttons are disabled after the sale is sent.
        /// </summary>
        private void SendRequestSellSlot(Dictionary<string, object> ctrlparam)
        {
            RequestXOD5SellSlot(ClientSlotId[(int)ctrlparam["slot_index"]]);
            SetButtonGamePlay(ButtonGamePlay.NHACAI_CAN_HET, ButtonState.DISABLE);
            SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_CHAN, ButtonState.DISABLE);
            SetButtonGamePlay(ButtonGamePlay.NHACAI_BAN_CUA_LE, ButtonState.DISABLE);
        }

        /// <summary>
        /// The hints stop as soon as the tap is sent, before the reply arrives.
        /// </summary>
        private void EventOpenBowlTouched(Dictionary<string, object> ctrlparam)
        {
            RequestXOD71OpenBowl();
            ShakingAnimationOpenBowl(false);
            ShowGuidingHandAnimationOpenBowl(false);
        }

        private void UpdateTotalUserBetMoney(long money)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("money", money);
            View.OnUpdateUI("UpdateTotalUserBetMoney", ctrlparam);
        }

        private void UpdateTotalUserBetMoneyMasterView(long total_players_money, long even_money, long odd_money)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("total_players_money", total_players_money);
            ctrlparam.Add("even_money", even_money);
            ctrlparam.Add("odd_money", odd_money);
            View.OnUpdateUI("UpdateTotalUserBetMoneyMasterView", ctrlparam);
        }

        /// <summary>
        /// Only sets the lobby cash figures; it is driven by a single MoveNext in SBI6_HandlePush.
        /// </summary>
        private IEnumerator UpdateUserCashToLobby(long cash_silver, long cash_gold, int reason, string msg)
        {
            ClientHelper.UserInfo.CASH_GOLD = cash_gold;
            ClientHelper.UserInfo.CASH_SILVER = cash_silver;
            yield return null;
        }

        private void UpdatePlayerCashOnAvatar(string username, bool is_master, int position, long money)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("username", username);
            ctrlparam.Add("is_master", is_master);
            ctrlparam.Add("pos", position);
            ctrlparam.Add("money", money);
            View.OnUpdateUI("UpdatePlayerCashOnAvatar", ctrlparam);
        }

        /// <summary>
        /// The cash update runs on the view's thread through RunOnViewScriptThread.
        /// </summary>
        private void UpdateUserCash(long cash)
        {
            OnIEnumeratorEnd onEnd = new OnIEnumeratorEnd();
            RunOnViewScriptThread(UpdateUserCashThread(cash, onEnd), false, onEnd);
        }

        /// <summary>
        /// A CashType of 0 writes silver and 1 writes gold; any other value only updates the
        /// display.
        /// </summary>
        private IEnumerator UpdateUserCashThread(long cash, OnIEnumeratorEnd onend)
        {
            if (TableConfig.CashType == 0)
            {
                ClientHelper.UserInfo.CASH_SILVER = cash;
            }
            else if (TableConfig.CashType == 1)
            {
                ClientHelper.UserInfo.CASH_GOLD = cash;
            }
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("money", cash);
            View.OnUpdateUI("UpdateUserCashInGame", param);
            yield return null;
            onend.OnEnd((MonoBehaviour)View);
        }

        /// <summary>
        /// Shows the leave confirmation. Its OK action sends SBI6 and cancel does nothing.
        /// </summary>
        private IEnumerator ShowConfirmPopup(string mess, OnIEnumeratorEnd onEnd)
        {
            PopupViewScript.GetInstance().ShowFullPopup(
                mess
                , () => { RequestSBI6LeaveTable(); }
                , null
                , "ok_default"
                , "cancel_default"
            );
            yield return null;
            onEnd.OnEnd((MonoBehaviour)View);
        }

        private void ShowPopupOutOfMoney(string msg, bool is_out_of_money)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("msg", msg);
            ctrlparam.Add("is_out_of_money", is_out_of_money);
            View.OnUpdateUI("ShowPopupOutOfMoney", ctrlparam);
        }

        /// <summary>
        /// Reads the seat from PlayerBettings, so the entry must still exist when this is called.
        /// </summary>
        private void PlayerStandUpOrGoOut(string username)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("username", username);
            ctrlparam.Add("position", PlayerBettings[username].PosOnTable);
            View.OnUpdateUI("PlayerStandUpOrGoOut", ctrlparam);
        }

        private void MasterStandUpOrGoOut()
        {
            View.OnUpdateUI("MasterStandUpOrGoOut", null);
        }

        private void RotatePlayerInTable()
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("lastest_seat_click", lastest_seat_click);
            View.OnUpdateUI("RotatePlayerInTable", ctrlparam);
        }

        /// <summary>
        /// Draws the user's own entry. When is_real_user is false it draws a clone at the clicked
        /// seat, so the stored entry keeps its own seat. It then starts the in-game event script
        /// and places the friend placeholder. Nothing happens when the user is not in
        /// PlayerBettings.
        /// </summary>
        private void FillMeUserInTable(bool is_real_user)
        { // set fake user for more space `
            if (!PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME))
            {
                return;
            }

            PlayerBetting fake_user_betting = PlayerBettings[ClientHelper.UserInfo.UNAME];
            if (!is_real_user)
            {
                fake_user_betting = fake_user_betting.ClonePlayerClient();
                fake_user_betting.PosOnTable = lastest_seat_click;
            }

            FillBasicPlayerInfo(fake_user_betting, true);
            if (lastest_seat_click >= 0 && !CacheDataHelper.ISRECONNECT)
            {
                // A 200 ms pause follows only right after a seat click outside a reconnect.
                WaitForSeconds(200);
            }
            // raise event in game.
            InGameEventScript.Instance.StartPlay();

            FBUserFriend(FBInviteIngame.FBAction.FBFillUser, string.Empty, DefaultUserPosOnTable);
        }

        private void UpdateTimeCountdown(Dictionary<string, object> param)
        {
            // This value is what cancel, rebet and double compare against 5 and 0.
            TimeCountdown = (int)param["time"];
        }

        /// <summary>
        /// Takes milliseconds; callers convert from seconds before they call.
        /// </summary>
        private void SetTimeCountdown(int miliseconds)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("miliseconds", miliseconds);
            View.OnUpdateUI("SetTimeCountdown", ctrlparam);
        }

        private void StartTimeCountdown()
        {
            // Starting the countdown always makes it visible first.
            SetVisibleTimeCountdown(true);
            View.OnUpdateUI("StartTimeCountdown", null);
        }

        private void SetVisibleTimeCountdown(bool isVisible)
        {
            Dictionary<string, object> ctrlparam = new Dictionary<string, object>();
            ctrlparam.Add("visible", isVisible);
            View.OnUpdateUI("SetVisibleTimeCountdown", ctrlparam);
        }

        /// <summary>
        /// The view event for a finished countdown. Chip animations are allowed first, then each
        /// state is handled: Playing starts the banker's shake finish, Betting moves the local
        /// state to Selling and blocks chips and rebet, Selling relights a player's table, and
        /// ShowResult only hides the countdown.
        /// </summary>
        private void TimeCountdownOver(Dictionary<string, object> ctrlparam)
        {
            allow_fly_chip = true;
            if (CurrentTableState == TableState.Playing)
            {
                if (UserIsMaster)
                {
                    MonoBehaviourHelper.Instance.StartCoroutine(TimeCountdownOverThread(CurrentTableState));
                }
            }
            else if (CurrentTableState == TableState.Betting)
            {
                CurrentTableState = TableState.Selling;
                SetButtonGamePlay(ButtonGamePlay.PLAYER_DAT_LAI, ButtonState.DISABLE);
                SetVisibleTimeCountdown(false);
                ShowCenterAnnoucement(LangHelper.GetText("xod_over_betting_time"), 2 * GameMessage.SECOND);
                allow_fly_chip = false;
            }
            else if (CurrentTableState == TableState.Selling)
            {
                SetVisibleTimeCountdown(false);
                if (!UserIsMaster)
                {
                    LightenTable();
                }
                allow_fly_chip = false;
            }
            else if (CurrentTableState == TableState.ShowResult)
            {
                SetVisibleTimeCountdown(false);
            }
        }

        /// <summary>
        /// The banker's end of the pre-round countdown: it hides the controls, shakes for 3000 ms
        /// if auto-shake was chosen, then after 3 seconds zooms the bowl out for 1 second and
        /// relights the table. The waits here are in Unity seconds.
        /// </summary>
        private IEnumerator TimeCountdownOverThread(TableState state)
        {
            if (state == TableState.Playing)
            {
                SetVisibleTimeCountdown(false);
                ShowPhoneIcon(false);
                ShowButtonAutoShake(false);
                if (flagAutoShakeClicked)
                {
                    DealerShakeBowl(3000);
                    flagAutoShakeClicked = false;
                }
                yield return new WaitForSeconds(3);
                ZoomOutBowl(1000);
                yield return new WaitForSeconds(1);
                LightenTable();
            }

            yield return null;
        }

        /// <summary>
        /// Re-syncs after a reconnect. With a stored config only SBI5 is asked for (jtype 1);
        /// otherwise the full SBI2/SBI5 chain runs. ISRECONNECT is set after the request is sent,
        /// and SBI5HandleResponse reads it and clears it at its end.
        /// </summary>
        public void ReconnectGetTableConfig()
        {
            if (TableConfig == null)
            {
                Utilities.Logger.Log(TAG, "ReconnectGetTableConfig: TableConfig null");
            }
            if (TableConfig != null)
            {
                RequestSBI5GetTableData(-1, 1);
            }
            else
            {
                RequestSBI2GetTableConfig();
            }
            CacheDataHelper.ISRECONNECT = true;
        }

        protected override void HandleNetworkDisconnect(object Msg)
        {
            // A dropped connection shows the reconnecting view from the view thread.
            OnIEnumeratorEnd onend = new OnIEnumeratorEnd();
            RunOnViewScriptThread(OpenReconnecting(onend), false, onend);
        }

        protected override void HandleNetworkReconnected(object Msg)
        {
            // After reconnecting, both overlays are hidden, and then the table is re-synced unless
            // the controller has been destroyed.
            OnIEnumeratorEnd onend = new OnIEnumeratorEnd();

            RunOnViewScriptThread(HideReconnecting(onend), false, onend);

            OnIEnumeratorEnd onend1 = new OnIEnumeratorEnd();
            RunOnViewScriptThread(HideLoadingProgress(onend1), false, onend1);

            if (!isdestroyed)
                ReconnectGetTableConfig();
        }

        protected override void HandleNetworkDeath(object Msg)
        {
            // When the connection is given up, the view offers a retry popup.
            View.OnUpdateUI("OpenRetryPopup", null);
        }

        // login session het han
        protected override void HandleNetworkLostSession(object Msg)
        {
            // A lost login session sends the view to the login scene.
            View.OnUpdateUI("LoadSenceLogin", null);
        }

        /// <summary>
        /// These small iterators make one view call, yield once, and then tell their
        /// OnIEnumeratorEnd that they finished, passing the view as the MonoBehaviour.
        /// </summary>
        private IEnumerator OpenReconnecting(OnIEnumeratorEnd end)
        {
            View.OnUpdateUI("OpenReconnecting", null);
            yield return null;
            end.OnEnd((MonoBehaviour)View);
        }

        private IEnumerator HideReconnecting(OnIEnumeratorEnd end)
        {
            View.OnUpdateUI("HideReconnecting", null);
            yield return null;
            end.OnEnd((MonoBehaviour)View);
        }

        private IEnumerator HideLoadingProgress(OnIEnumeratorEnd end)
        {
            View.OnUpdateUI("HideLoadingProgress", null);
            yield return null;
            end.OnEnd((MonoBehaviour)View);
        }

        private void AntiSpam(bool is_show, bool is_from_main_thread = false)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("is_show", is_show);
            param.Add("is_from_main_thread", is_from_main_thread);
            View.OnUpdateUI("AntiSpam", param);
        }

        /// <summary>
        /// Sync the facebook friend seat with the players on the table
        /// </summary>
        /// <param name="action"></param>
        /// <param name="player_name"></param>
        /// <param name="player_position"></param>
        private void FBUserFriend(FBInviteIngame.FBAction action, string player_name, int player_position)
        {
            // Runs only for the FACEBOOK login type, and the work happens on the view thread.
            if (ClientHelper.UserInfo.LOGIN_TYPE != ClientHelper.UserInfo.LoginType.FACEBOOK)
            {
                return;
            }
            OnIEnumeratorEnd onend = new OnIEnumeratorEnd();
            RunOnViewScriptThread(ControlFBUserFriend(action, player_name, player_position, onend), false, onend);
        }

        /// <summary>
        /// FillUser drops any scheduled invite follow-up and places the placeholder on the first
        /// free seat. RemoveUser clears it. PlayerSitdown moves it when a player takes its seat.
        /// PlayerStandup removes it and stops the invite coroutine when the user stands up, or
        /// places it when the user is seated and the placeholder is not on the table.
        /// </summary>
        private IEnumerator ControlFBUserFriend(FBInviteIngame.FBAction action, string player_name, int player_position, OnIEnumeratorEnd onend)
        {
            switch (action)
            {
                case FBInviteIngame.FBAction.FBFillUser:
                    // reset after invite appear.
                    fbInviteIngame.ScheduleAfterInvite = null;
                    fbInviteIngame.FillUserFBOnView(FindAEmptySeat());
                    break;
                case FBInviteIngame.FBAction.FBRemoveUser:
                    fbInviteIngame.RemoveFBPlayerToSeat(true);
                    break;
                case FBInviteIngame.FBAction.FBPlayerSitdown:
                    if (player_position == fbInviteIngame.position_fbuser)
                        fbInviteIngame.ChangeSeatFBUser(FindAEmptySeat());
                    break;
                case FBInviteIngame.FBAction.FBPlayerStandup:
                    if (player_name.Equals(ClientHelper.UserInfo.UNAME) && fbInviteIngame.position_fbuser != -1) // check if surplus. not remove after invite appear
                    {
                        // remove self and fb avatar.
                        fbInviteIngame.RemoveFBPlayerToSeat(true);

                        // get result InviteFriend thread
                        if (fbInviteIngame.ScheduleAfterInvite != null)
                            MonoBehaviourHelper.Instance.KillCoroutine(fbInviteIngame.ScheduleAfterInvite);
                    }
                    else if (PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME) && fbInviteIngame.position_fbuser == -1) // check if surplus. not remove after invite appear
                    {
                        fbInviteIngame.FillUserFBOnView(FindAEmptySeat());
                    }
                    break;
            }
            yield return null;
            onend.OnEnd((MonoBehaviour)View);
        }

        /// <summary>
        /// Invite failures are shown as an error dialog with code 0.
        /// </summary>
        private void CallBackInviteFriend(string msg)
        {
            ShowErrorDialog(0, msg);
        }

        /// <summary>
        /// Places the placeholder on a free seat, but only while the user is seated.
        /// </summary>
        private void CallBackInviteGetSlot()
        {
            if (PlayerBettings.ContainsKey(ClientHelper.UserInfo.UNAME))
            {
                fbInviteIngame.FillUserFBOnView(FindAEmptySeat());
            }
        }

        /// <summary>
        /// Returns the lowest seat from 0 to SlotCount-1 that no drawn player occupies, or -1 when
        /// all of them are taken; with players at 0, 1 and 2 it returns 3.
        /// </summary>
        private int FindAEmptySeat()
        {
            for (int i = 0; i < TableConfig.SlotCount; i++)
            {
                bool checkExit = false;
                foreach (PlayerBetting playerBetting in PlayerBettings.Values)
                {
                    if (playerBetting.PosOnTable == i)
                    {
                        checkExit = true;
                        break;
                    }
                }

                if (!checkExit)
                {
                    return i;
                }

            }
            return -1;
        }

        /// <summary>
        /// Pauses the calling thread: Monitor.Wait on the private lock returns after the given
        /// milliseconds, because nothing in this class pulses that lock. Every step after a call
        /// waits for it, which is how the push handlers pace their animations.
        /// </summary>
        private void WaitForSeconds(int millisecondsTimeout)
        {
            lock (LockObject)
            {
                System.Threading.Monitor.Wait(LockObject, millisecondsTimeout);
            }
        }
     
        #endregion
        /** Override method */

        #region Override method

        public override void OnDestroy(Dictionary<string, object> param)
        {
            // The base teardown runs first, and then the push prefixes registered in
            // StartController are removed.
            base.OnDestroy(param);

            // remove push start
            RemovePushController("SBI", this);
            RemovePushController("LGI", this);
            RemovePushController("XOD", this);
            RemovePushController("GME", this);
            RemovePushController("ACC", this);
        }

        #endregion


        /** Member */

        #region Member
        //---------------------------------------------------------
        //-------------BEGIN SBIx---------------------------------

        // sbi2
        public static List<string> ClientSlotId = new List<string>();

        // sbi5
        private readonly string DefaultServerMasterName = "Master_Xocdia"; // user define
        /// <summary>
        /// Seat where the local user is drawn when seated as a player; the other seats are laid out
        /// relative to it.
        /// </summary>
        private readonly int DefaultUserPosOnTable = 6;
        /// <summary>
        /// The banker's seat, which has the same number on the server and on the table.
        /// </summary>
        private readonly int DefaultMasterPosOnTable = 0;
        /// <summary>
        /// Player seats run from 1 to this value on the table, and a ToTablePosition result of 0
        /// wraps to it.
        /// </summary>
        private readonly int DefaultNumOfSittingPlayer = 11;
        /// <summary>
        /// Names of the standing groups. A pushed player name equal to a member's name is animated
        /// at that member's negative value, for example view_slot_2 at -2.
        /// </summary>
        public enum DEFAULT_STANDING_PLAYERS
        {
            view_slot_1 = -1,
            view_slot_2 = -2
        }

        // sbi6, sbi7
        // no property to manage

        //-------------END SBIx ---------------------------------
        #endregion

        //shake_bowl_field
        private bool flagAutoShakeClicked;



        #region Member

        // Field defined
        private readonly object LockObject = new object();
        /// <summary>
        /// CancelByReBetLastGame links a rebet's cancel to its reply. is_spinning_table is true
        /// from an SBI5 request until its reply has been drawn or has failed.
        /// </summary>
        private bool CancelByReBetLastGame = false, is_spinning_table = false;

        private readonly string TAG = "BettingController";

        // sbi5
        private int TimeCountdown = 0;
        /// <summary>
        /// The stake amount of the selected bet level, sent on each slot click.
        /// </summary>
        private long SelectedBetLevel;
        /// <summary>
        /// Decides which button set and which totals the user sees; it is set from SBI5 and XOD90.
        /// </summary>
        private bool UserIsMaster;
        /// <summary>
        /// Once this is true, SBI6 pushes are ignored.
        /// </summary>
        private bool is_handle_LGI_1 = false;
        /// <summary>
        /// True during the SBI5 seat-rotation pause, and it blocks stand-up.
        /// </summary>
        private bool is_rotate_table = false;

        //Xod2
        bool is_double_betting_click = false;

        /// <summary>
        /// Friend-invite helper used by ControlFBUserFriend and by the invite view event.
        /// </summary>
        private FBInviteIngame fbInviteIngame;

        /* fly_animation */
        private bool allow_fly_chip = true;

        // List for Xod2 request for double Ingame event, use SBI5X.
        private Dictionary<string, long> MoneyOnPots = new Dictionary<string, long>();//tong so tien theo tung cua:  [x_slot_id, tien]
        /// <summary>
        /// The user's own stake per slot id, with the same keys as MoneyOnPots; the banker's view
        /// shows 0 in its place.
        /// </summary>
        private Dictionary<string, long> UserMoneyOnPots = new Dictionary<string, long>();

        // List for Xod rebet last game
        private Dictionary<string, long> LastGameUserMoneyOnPots = new Dictionary<string, long>(); // Store all bet slot lastgame

        /// <summary>
        /// Only GAME_PLAY sets up the controller.
        /// </summary>
        public enum TableMode
        {
            GAME_PLAY = 0,
            PLAY_VIDEO = 1
        };

        public enum TableState
        { // BE CAREFUL. Must be same server state protocol
            Creating = -1,      // No user join table.
            Waiting = 0,        // State when not enough user or dealer not registerd. But user already in table
            Playing = 1,        // Play mode
            Betting = 2,        // Betting mode
            Selling = 3,        // Selling mode
            ShowResult = 4      // Show result
        };

        /// <summary>
        /// The PLAYER_* buttons are only set for a non-banker, except when XOD90 hides or restores
        /// them, and the NHACAI_* buttons for the banker. NHACAI_BAN_CUA_CHAN follows the pot at
        /// slot index 0, NHACAI_BAN_CUA_LE the pot at index 1, and NHACAI_CAN_HET either of them.
        /// </summary>
        private enum ButtonGamePlay
        {
            PLAYER_HUY_CUOC,
            PLAYER_DAT_LAI,
            PLAYER_DAT_GAP_DOI,
            NHACAI_BAN_CUA_CHAN,
            NHACAI_BAN_CUA_LE,
            NHACAI_CAN_HET           
        };
        /// <summary>
        /// HIDDEN is used only when the user's role changes in XOD90; all other code moves buttons
        /// between ENABLE and DISABLE.
        /// </summary>
        private enum ButtonState
        {
            ENABLE,
            DISABLE,
            HIDDEN
        };

        private enum JoinType
        {
            JOIN_VIEW = -1,
            JOIN_NORMAL = 0,
            JOIN_INVITE = 1,
            JOIN_PLAYNOW = 2
        };
        #endregion


    }
}
