/*
 * Drives the lobby screen: it turns view events into server requests and turns the replies into
 * named view updates that carry string-keyed dictionaries. The flow runs from the game list
 * (CMN3), to a chosen game's blind levels (SBI0), to a chosen level's tables (SBI1, sent through a
 * host and port picked per level), and then to joining a table, creating one (GME6) or searching
 * for one by id (SBI2). Fields cache each step's array: lstGame, BlindLevel and Table. Each later
 * step indexes the earlier cache, so the steps must run in that order. PlayerPrefs keeps the
 * selected game id, level, level type and server address, and the SBI0, SBI1 and GME6 senders read
 * their values back from it. Push messages (LGI-1, GME7, ACC1) arrive through HandlePush, and
 * connection loss or recovery toggles the view's reconnecting overlays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Controller;
using UnityEngine;
using Model;
using GameProtocol;
using Model.Broadcast;
using Model.Helper;
using Model.Invoker;
using Model.Listener;
using GameProtocol.MSG;
using GameProtocol.FRI;
using GameProtocol.CMN;
using GameProtocol.ACC;
using GameProtocol.GME;
using GameProtocol.SBI;

namespace Controller
{
    public class LobbyController : SceneController
    {
        public static readonly string TAG = "LobbyController";

        /// <summary>
        /// Game list from the last CMN3 reply, after ForceXocDia has rewritten it. While non-null,
        /// SendCMN3 answers from this cache without a request, and ClickGetLobbyGame indexes it by
        /// the view's position.
        /// </summary>
        private CMN3_Response.Game[] lstGame;
        /// <summary>
        /// Blind levels from the last SBI0 reply. Click_ServerGame and GetBlindsCreateTable index
        /// into it, so an SBI0 reply must have arrived before they run.
        /// </summary>
        private SBI0_V2_Response.BlindLevel[] BlindLevel;
        /// <summary>
        /// Tables from the last SBI1 reply whose level matched _Level. Click_ServerGame sets it to
        /// null, and SetLangMoney then skips its update until new tables arrive.
        /// </summary>
        private Table[] Table;
        /// <summary>
        /// Set to 0 when FROMLOBBY_FEW is true and to 1 otherwise, just before each view update
        /// that reports it.
        /// </summary>
        private int lobbyType;
        /// <summary>
        /// Level and level type of the current selection, mirrored in PlayerPrefs under "level" and
        /// "levelType". SBI1HandelResponse compares the reply's level against _Level.
        /// </summary>
        private int _Level, _levelType;
        /// <summary>
        /// Position in lstGame of the last active game the user clicked, reused by the
        /// language-change handlers to look up that game's name.
        /// </summary>
        private int indexLstGame;
        /// <summary>
        /// Table position remembered by ClickJoinTable_Few, so JoinTable can check a password typed
        /// later against the same table.
        /// </summary>
        private int TableSelect;
        private string GameID;

        public LobbyController()
        {

        }

        /// <summary>
        /// Starts the controller: registers it with PushInvoker for LGI before base setup and for
        /// GME after it, and registers the view-event handlers. It then restores the saved level
        /// selection and re-raises a pending forced-logout notice.
        /// </summary>
        public override void StartController(Model.Interface.IView view)
        {
            PushInvoker.Instance.RegisterController(GameConfig.RequestCode.LGI, this);
            base.StartController(view);

            // Each handler is registered by its method, so the view raises these events by the
            // same method names.
            RegisterEventHandler(new EventHandler(SendCMN3));
            RegisterEventHandler(new EventHandler(SendCMN2));
            RegisterEventHandler(new EventHandler(SendCMN3WhenChangeLanguage));
            RegisterEventHandler(new EventHandler(ClickGetLobbyGame));
            RegisterEventHandler(new EventHandler(SendSBI0));
            RegisterEventHandler(new EventHandler(SendSBI0WhenChangeLanguage));
            RegisterEventHandler(new EventHandler(SendSBI1));
            RegisterEventHandler(new EventHandler(Click_ServerGame));
            RegisterEventHandler(new EventHandler(SendGME6));
            RegisterEventHandler(new EventHandler(SearchTableId));
            RegisterEventHandler(new EventHandler(ClickJoinTable_Few));
            RegisterEventHandler(new EventHandler(ClickJoinTable_Much));
            RegisterEventHandler(new EventHandler(SendSBI23));
            RegisterEventHandler(new EventHandler(JoinTable));
            RegisterEventHandler(new EventHandler(SendFRI2));
            RegisterEventHandler(new EventHandler(SendGME4));
            RegisterEventHandler(new EventHandler(JoinTableSearch));
            RegisterEventHandler(new EventHandler(GetBlindsCreateTable));

            // PlayerPrefs.GetInt returns 0 for a key that was never saved, so a first run starts
            // at level 0 and level type 0.
            _levelType = PlayerPrefs.GetInt("levelType");
            _Level = PlayerPrefs.GetInt("level");

            // SetLGIMinus1DataInfoIE stores this flag and its message when an LGI-1 push arrives.
            // Reading it here shows the notice again each time the lobby starts, for as long as
            // the flag stays true.
            object data = DataDispatchHelper.GetData(DataDispatchHelper.KEY_LGI_MINUS_1);
            if (data != null && (bool)data)
            {
                Dictionary<string, object> login = new Dictionary<string, object>();
                login.Add("msg", (string)DataDispatchHelper.GetData(DataDispatchHelper.KEY_LGI_MINUS_1_MSG));
                View.OnUpdateUI("LGIMinus1", login);
            }

            PushInvoker.Instance.RegisterController(GameConfig.RequestCode.GME, this);

            // These three names are removed again in OnDestroy through the GameConfig.RequestCode
            // constants.
            RegisterPushController("ACC", this);
            RegisterPushController("LGI", this);
            RegisterPushController("GME", this);
        }


        public override void HandleNetworkMessage(MessageType Type, object Msg)
        {
            base.HandleNetworkMessage(Type, Msg);
        }

       

        #region Push

        /// <summary>
        /// Turns a GME7 push into a "PushGME7" update that carries the sender, message, game id,
        /// table id and seat position. HandlePush calls it with the push's raw data.
        /// </summary>
        private void GME7_PushHandlePush(string coderun, Dictionary<byte, object> data)
        {
            GME7_Push respone = new GME7_Push(data);

            Dictionary<string, object> login = new Dictionary<string, object>();

            login.Add("username", respone.Username);
            login.Add("msg", respone.Message);
            login.Add("gameId", respone.GameId);
            login.Add("tableid", respone.TableId);
            login.Add("pos", respone.Position);

            View.OnUpdateUI("PushGME7", login);
        }

        /// <summary>
        /// Turns a GME21 push into a "ShowMoney" update with bonus, duration, cash and message.
        /// </summary>
        private void GME21_HandlePush(string coderun, Dictionary<byte, object> data)
        {

            GME21_Push respone = new GME21_Push(data);

            Dictionary<string, object> login = new Dictionary<string, object>();

            login.Add("money", respone.Bonus);
            login.Add("time", respone.Duration);
            login.Add("cash", respone.Cash);
            login.Add("msg", respone.Message);

            View.OnUpdateUI("ShowMoney", login);
        }

        /// <summary>
        /// Turns an ACC1 push into an "UpdateACC1_Push" update with the user's gold and silver
        /// cash.
        /// </summary>
        private void ACC1_HandlePush(Dictionary<byte, object> data)
        {
            ACC1_Push respone = new ACC1_Push(data);

            Dictionary<string, object> login = new Dictionary<string, object>();

            login.Add("username", respone.UserName);
            login.Add("gold_cash", respone.GoldCash);
            login.Add("silver_cash", respone.SilverCash);

            View.OnUpdateUI("UpdateACC1_Push", login);
        }
        #endregion


        #region GME4
        /// <summary>
        /// Answers an invitation for the given username and table id. The invite-play setting is
        /// sent as the Option value: 1 when INVITE_PLAY is on, 0 when it is off.
        /// </summary>
        private void SendGME4(Dictionary<string, object> param)
        {
            int accept = SettingHelper.Instance.INVITE_PLAY ? 1 : 0;
            Debug.LogError("USERNAME : " + (string)param["username"] + " ,TableID : " + (string)param["tableid"]);
            DataListener listener = new DataListener(GME4HandelResponse);
            GME4_Request message = new GME4_Request()
            {
                Username = (string)param["username"],
                TableId = (string)param["tableid"],
                Option = accept,
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(message, listener); ;
        }
        /// <summary>
        /// The GME4 reply is parsed here and leads to no view update.
        /// </summary>
        private void GME4HandelResponse(string coderun, Dictionary<byte, object> data)
        {


            GME4_Response response = new GME4_Response(data);

        }
        #endregion

        #region CMN3
        /// <summary>
        /// Sends the game list to the view. A cached lstGame is re-sent at once through
        /// CallReceiveCMN3; otherwise CMN3 is requested, and the reply fills the cache.
        /// </summary>
        private void SendCMN3(Dictionary<string, object> param)
        {
            if (lstGame != null)
            {
                CallReceiveCMN3();
            }
            else
            {
                DataListener listener = new DataListener(CMN3HandelResponse);
                CMN3_Request message = new CMN3_Request() { SenderId = listener.GetHashCode() };
                Network.NetworkConnector.SendOperation(message, listener);

            }
        }
        /// <summary>
        /// ForceXocDia changes the reply's own array in place and returns it, so lstGame and the
        /// "listGames" value sent to the view are the same rewritten array.
        /// </summary>
        private void CMN3HandelResponse(string coderun, Dictionary<byte, object> data)
        {

            CMN3_Response response = new CMN3_Response(data);

            lstGame = ForceXocDia(response.ListGames);

            Dictionary<string, object> login = new Dictionary<string, object>();

            login.Add("listGames", response.ListGames);

            View.OnUpdateUI("ReceiveCMN3", login);
        }
        #endregion

        #region CMN2
        /// <summary>
        /// Requests CMN2 (V2) on each call, with no cache.
        /// </summary>
        private void SendCMN2(Dictionary<string, object> param)
        {
            DataListener listener = new DataListener(CMN2HandleResponse);
            CMN2_V2_Request message = new CMN2_V2_Request() { SenderId = listener.GetHashCode() };
            Network.NetworkConnector.SendOperation(message, listener);

        }

        /// <summary>
        /// On a non-zero error code, only "OnFail" with the server message is sent and nothing is
        /// stored. On success, the hotline is stored in NotiContent and two view updates follow.
        /// </summary>
        private void CMN2HandleResponse(string code, Dictionary<byte, object> data)
        {
            CMN2_V2_Response response = new CMN2_V2_Response(data);

            if (response.ErrorCode != 0)
            {
                Dictionary<string, object> result1 = new Dictionary<string, object>();
                result1.Add("msg", response.ErrorMsg);
                View.OnUpdateUI("OnFail", result1);
                return;
            }

            NotiContent.Hotline = response.Hotline;

            Dictionary<string, object> result = new Dictionary<string, object>();
            result.Add("CashInviteFriend", response.CashInviteFriend);
            result.Add("Conversion", response.Conversion);
            result.Add("GoldInviteFriend", response.GoldInviteFriend);
            result.Add("CashInviteFriendInGame", response.CoinInviteFriendInGame);

            View.OnUpdateUI("UpdateCashInviteFriend", result);

            // The same dictionary is extended after the first update, so "LoadAtlasExChange"
            // receives the four invite values plus the three atlas URLs.
            result.Add("urlAtlasExChange", response.UrlAtlasExChange);
            result.Add("urlAtlasMission", response.UrlAtlasMission);
            result.Add("urlAtlasIAP", response.UrlAtlasIAP);


            View.OnUpdateUI("LoadAtlasExChange", result);
        }

        #endregion

        /// <summary>
        /// Re-sends the cached game list under the same "ReceiveCMN3" key that a fresh reply uses,
        /// so the view handles both paths the same way.
        /// </summary>
        private void CallReceiveCMN3()
        {

            Dictionary<string, object> login = new Dictionary<string, object>();

            login.Add("listGames", lstGame);

            View.OnUpdateUI("ReceiveCMN3", login);
        }

        /// <summary>
        /// Always requests CMN3, even with a cached list, and replaces lstGame with the reply. The
        /// view then gets "ReceiveCMN3ChangeLanguage" instead of "ReceiveCMN3".
        /// </summary>
        private void SendCMN3WhenChangeLanguage(Dictionary<string, object> param)
        {
            DataListener listener = new DataListener(CMN3ChangeLanguageHandelResponse);
            CMN3_Request message = new CMN3_Request() { SenderId = listener.GetHashCode() };
            Network.NetworkConnector.SendOperation(message, listener);
        }
        private void CMN3ChangeLanguageHandelResponse(string coderun, Dictionary<byte, object> data)
        {

            CMN3_Response response = new CMN3_Response(data);
            lstGame = ForceXocDia(response.ListGames);
            Dictionary<string, object> login = new Dictionary<string, object>();

            login.Add("listGames", response.ListGames);

            View.OnUpdateUI("ReceiveCMN3ChangeLanguage", login);
        }

        #region CMN3 ChangeLang Lobby
        /// <summary>
        /// Called from SendSBI0WhenChangeLanguage, so one language change inside a game's lobby
        /// also refreshes the game list.
        /// </summary>
        private void SendCMN3WhenChangeLanguageLobby(Dictionary<string, object> param)
        {
            DataListener listener = new DataListener(CMN3ChangeLanguageLobbyHandelResponse);
            CMN3_Request message = new CMN3_Request() { SenderId = listener.GetHashCode() };
            Network.NetworkConnector.SendOperation(message, listener);
        }
        private void CMN3ChangeLanguageLobbyHandelResponse(string coderun, Dictionary<byte, object> data)
        {

            CMN3_Response response = new CMN3_Response(data);
            lstGame = ForceXocDia(response.ListGames);
            Dictionary<string, object> login = new Dictionary<string, object>();
            // Reads the name at indexLstGame, the position saved by ClickGetLobbyGame. The name
            // comes from the array after ForceXocDia has overwritten every GameName.
            login.Add("GameName", response.ListGames[indexLstGame].GameName);
            View.OnUpdateUI("ReceiveCMN3ChangeLanguageLobby", login);
        }
        #endregion

        #region SBI23
        /// <summary>
        /// Sends SBI23 with an empty game id; the reply is parsed and nothing is forwarded to the
        /// view.
        /// </summary>
        private void SendSBI23(Dictionary<string, object> param)
        {
            DataListener listener = new DataListener(SBI23HandelResponse);
            SBI23_Request message = new SBI23_Request()
            {
                GameId = string.Empty,
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(message, listener);
        }
        private void SBI23HandelResponse(string coderun, Dictionary<byte, object> data)
        {

            SBI23_Response response = new SBI23_Response(data);
        }
        #endregion

        #region ClickGetLobyyGame
        /// <summary>
        /// Handles a tap on the game at param["index"] in lstGame, so CMN3 must have filled lstGame
        /// first. An inactive game only raises "ViewPopupGameIsDevelop" and changes no state.
        /// </summary>
        private void ClickGetLobbyGame(Dictionary<string, object> param)
        {
            int pos = (int)param["index"];

            if (lstGame[pos].IsActive)
            {
                View.OnUpdateUI("EffectWhenClickGame", null);
                indexLstGame = pos;
                Dictionary<string, object> login = new Dictionary<string, object>();
                login.Add("GameId", lstGame[pos].GameId);
                Model.Helper.DataDispatchHelper.SetData("GameId", lstGame[pos].GameId);
                lobbyType = lstGame[pos].LobbyType;
                // Example: a game with LobbyType 1 sets FROMLOBBY_FEW to false, and every later
                // lobbyType computation gives 1. Any other LobbyType, such as 2, sets it to true
                // and gives lobbyType 0.
                if (lobbyType == 1) { Model.Helper.ClientHelper.UserInfo.FROMLOBBY_FEW = false; }
                else { Model.Helper.ClientHelper.UserInfo.FROMLOBBY_FEW = true; }

                GameID = lstGame[pos].GameId;
                PlayerPrefs.SetString("GameId", GameID);
                PlayerPrefs.SetString("GameName", lstGame[pos].GameName);

                // Choosing a game resets the saved level to 0 and saves the game's LobbyType as
                // levelType, so SendSBI1 later reads these values from PlayerPrefs.
                _Level = 0;
                PlayerPrefs.SetInt("level", _Level);

                _levelType = lstGame[pos].LobbyType;
                PlayerPrefs.SetInt("levelType", _levelType);

                ViewLobbyWithType(lstGame[pos].GameId, lstGame[pos].GameName);
            }
            else
            {
                View.OnUpdateUI("ViewPopupGameIsDevelop", null);
            }
        }
        #endregion

        #region SBI0

        /// <summary>
        /// Requests the blind levels for the game id saved in PlayerPrefs by ClickGetLobbyGame.
        /// </summary>
        private void SendSBI0(Dictionary<string, object> param)
        {
            string GameId = PlayerPrefs.GetString("GameId");
            try
            {
                DataListener listener = new DataListener(SBI0HandelResponse);
                SBI0_V2_Request message = new SBI0_V2_Request()
                {
                    GameId = GameId,
                    SenderId = listener.GetHashCode()
                };
                Network.NetworkConnector.SendOperation(message, listener);
            }
            catch (Exception)
            {
                // If building or sending the request throws, the whole flow restarts from the
                // splash scene instead of leaving the lobby waiting for a reply.
                Application.LoadLevel("SplashScene");
            }
        }

        /// <summary>
        /// Caches the blind levels for Click_ServerGame and GetBlindsCreateTable. The view gets
        /// them with the lobbyType derived from FROMLOBBY_FEW and the current _Level.
        /// </summary>
        private void SBI0HandelResponse(string coderun, Dictionary<byte, object> data)
        {

            SBI0_V2_Response response = new SBI0_V2_Response(data);
            Dictionary<string, object> login = new Dictionary<string, object>();

            if (Model.Helper.ClientHelper.UserInfo.FROMLOBBY_FEW == true)
            {
                lobbyType = 0;
            }
            else
                lobbyType = 1;

            login.Add("BlindLevel", response.BindLevels);
            login.Add("lobbyType", lobbyType);
            login.Add("Level", _Level);

            BlindLevel = response.BindLevels;

            View.OnUpdateUI("ReceiveSBI0", login);
        }
        /// <summary>
        /// Returns the create-table blinds of the level at param["BlindLevel"]. An index outside
        /// BlindLevel, or a call made before any SBI0 reply, throws.
        /// </summary>
        private void GetBlindsCreateTable(Dictionary<string, object> param)
        {
            int index = (int)param["BlindLevel"];
            long[] BlindsCreateTable = BlindLevel[index].BlindsCreateTable;
            Dictionary<string, object> login = new Dictionary<string, object>();

            login.Add("BlindsCreateTable", BlindsCreateTable);
            View.OnUpdateUI("GetBlindsCreateTable", login);

        }
        /// <summary>
        /// Re-sends the cached blind levels with the recomputed lobbyType. Unlike
        /// SBI0HandelResponse, it adds no "Level" entry.
        /// </summary>
        private void CallReceiveSBI0()
        {
            Debug.LogError("CONTROLLER  : CallReceiveSBI0");
            Dictionary<string, object> login = new Dictionary<string, object>();

            login.Add("BlindLevel", BlindLevel);
            if (Model.Helper.ClientHelper.UserInfo.FROMLOBBY_FEW == true)
            {
                lobbyType = 0;
            }
            else
                lobbyType = 1;

            login.Add("lobbyType", lobbyType);
            View.OnUpdateUI("ReceiveSBI0", login);
        }

        /// <summary>
        /// Refreshes language-dependent data. The SBI0 and lobby CMN3 requests go out one after the
        /// other, and their replies arrive later. SetLangMoney runs at once on whatever Table is
        /// cached now.
        /// </summary>
        private void SendSBI0WhenChangeLanguage(Dictionary<string, object> param)
        {
            string GameId = PlayerPrefs.GetString("GameId");

            DataListener listener = new DataListener(SBI0CHangeLanguageHandelResponse);
            SBI0_V2_Request message = new SBI0_V2_Request() { GameId = GameId, SenderId = listener.GetHashCode() };
            Network.NetworkConnector.SendOperation(message, listener);
            // Passing null is allowed because SendCMN3WhenChangeLanguageLobby never reads its
            // parameter.
            SendCMN3WhenChangeLanguageLobby(null);
            SetLangMoney();
        }

        /// <summary>
        /// Sends "SetLanguageMoney" with the cached tables only when an SBI1 reply has filled
        /// Table; otherwise it does nothing.
        /// </summary>
        private void SetLangMoney()
        {
            if(Table != null)
            {
                Dictionary<string, object> login = new Dictionary<string, object>();
                login.Add("table", Table);

                View.OnUpdateUI("SetLanguageMoney", login);
            }
        }

        /// <summary>
        /// Replaces the cached blind levels and adds the current game's name from
        /// lstGame[indexLstGame], so lstGame must already be loaded.
        /// </summary>
        private void SBI0CHangeLanguageHandelResponse(string coderun, Dictionary<byte, object> data)
        {

            SBI0_V2_Response response = new SBI0_V2_Response(data);
            Dictionary<string, object> login = new Dictionary<string, object>();

            login.Add("BlindLevel", response.BindLevels);
            login.Add("GameName", lstGame[indexLstGame].GameName);
            BlindLevel = response.BindLevels;
            View.OnUpdateUI("ReceiveSBI0ChangeLanguage", login);
        }

        #endregion     

        #region ViewLobbyWithType

        /// <summary>
        /// Opens the lobby for the chosen game and sends the lobbyType derived from the
        /// FROMLOBBY_FEW value just set by ClickGetLobbyGame.
        /// </summary>
        private void ViewLobbyWithType(string gameId, string gameName)
        {
            Dictionary<string, object> login = new Dictionary<string, object>();

            login.Add("GameId", gameId);
            login.Add("GameName", gameName);

            if (Model.Helper.ClientHelper.UserInfo.FROMLOBBY_FEW == true)
            {
                lobbyType = 0;
            }
            else
                lobbyType = 1;

            login.Add("lobbyType", lobbyType);

            View.OnUpdateUI("ViewLobbyType", login);
        }
        #endregion

        #region Click ServerGame
        /// <summary>
        /// Handles a tap on a blind level. It saves that level and its server host, port and name
        /// to PlayerPrefs, and then asks that server for its tables through SendSBI1.
        /// </summary>
        private void Click_ServerGame(Dictionary<string, object> param)
        {
            int pos = (int)param["index"];

            _Level = BlindLevel[pos].Level;

            PlayerPrefs.SetInt("level", _Level);

            PlayerPrefs.SetInt("levelType", _levelType);

            PlayerPrefs.SetString("host", BlindLevel[pos].Host);
            PlayerPrefs.SetInt("port", BlindLevel[pos].Port);
            PlayerPrefs.SetString("servername", BlindLevel[pos].ServerName);

            // Clearing Table first means SetLangMoney skips its update until the new level's SBI1
            // reply arrives.
            Table = null;

            SendSBI1(null);
        }
        #endregion

        #region SBI1

        /// <summary>
        /// Builds SBI1 only from PlayerPrefs values, never from fields, and sends it through
        /// SwitchServerHelper to the host, port and server name saved by Click_ServerGame.
        /// </summary>
        private void SendSBI1(Dictionary<string, object> param)
        {
            string GameId = PlayerPrefs.GetString("GameId");
            int Level = PlayerPrefs.GetInt("level");
            int LobbyType = PlayerPrefs.GetInt("levelType");

            DataListener listener = new DataListener(SBI1HandelResponse);
            SBI1_Request message = new SBI1_Request()
            {
                GameId = GameId,
                Level = Level,
                LobbyType = LobbyType,
                SenderId = listener.GetHashCode()
            };
            string host = PlayerPrefs.GetString("host");
            int port = PlayerPrefs.GetInt("port");
            string serverName = PlayerPrefs.GetString("servername");
            SwitchServerHelper.Instance.SendGameReqest(View, message, listener, host, port, serverName);
        }

        /// <summary>
        /// A reply is used only when its Level equals _Level. Example: the user picks level 2 and
        /// then level 3 before level 2's reply arrives; the level 2 reply then leaves Table
        /// unchanged and makes no view update.
        /// </summary>
        private void SBI1HandelResponse(string coderun, Dictionary<byte, object> data)
        {
            Debug.LogError("SBI1 CODE RUN : " + coderun);
            SBI1_Response response = new SBI1_Response(data);

            Debug.LogError("LEVEL SBI1HandelResponse : " + _Level);
            if (response.Level == _Level)
            {
                Dictionary<string, object> login = new Dictionary<string, object>();
                Table = response.Tables;
                login.Add("Tables", response.Tables);
                if (Model.Helper.ClientHelper.UserInfo.FROMLOBBY_FEW == true)
                {
                    lobbyType = 0;
                }
                else
                    lobbyType = 1;

                login.Add("lobbyType", lobbyType);
                login.Add("levelType", response.LevelType);


                View.OnUpdateUI("ReceiveSBI1", login);
            }

        }
        #endregion

        #region GME6
        /// <summary>
        /// Requests GME6 for the saved game id, table type and level. Unlike SendGME6Much, it
        /// copies the saved level back into the _Level field and sends no Blind.
        /// </summary>
        private void SendGME6(Dictionary<string, object> param)
        {

            string GameId = PlayerPrefs.GetString("GameId");
            int TableType = PlayerPrefs.GetInt("TableType");
            _Level = PlayerPrefs.GetInt("level");

            DataListener listener = new DataListener(GME6HandelResponse);

            GME6_Request message = new GME6_Request()
            {
                GameId = GameId,
                TableType = TableType,
                Level = _Level,
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(message, listener);

        }

        /// <summary>
        /// Variant used by ClickJoinTable_Much that also sends the blind in param["Blind"], which
        /// must be boxed as a long for the cast to work.
        /// </summary>
        private void SendGME6Much(Dictionary<string, object> param)
        {

            string GameId = PlayerPrefs.GetString("GameId");
            int TableType = PlayerPrefs.GetInt("TableType");
            // This local hides the _Level field, so this path leaves the field unchanged.
            int _Level = PlayerPrefs.GetInt("level");

            DataListener listener = new DataListener(GME6HandelResponse);

            GME6_Request message = new GME6_Request()
            {
                GameId = GameId,
                TableType = TableType,
                Blind = (long)param["Blind"],
                Level = _Level,
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(message, listener);
        }
        /// <summary>
        /// Both GME6 senders share this handler. It forwards game id, table id, error code and
        /// error message in every case, so the view decides between success and failure.
        /// </summary>
        private void GME6HandelResponse(string coderun, Dictionary<byte, object> data)
        {
            GME6_Response response = new GME6_Response(data);
            Dictionary<string, object> login = new Dictionary<string, object>();


            login.Add("GameId", response.GameId);
            login.Add("tableid", response.TableId);
            login.Add("errorcode", response.ErrorCode);
            login.Add("errormsg", response.ErrorMsg);


            View.OnUpdateUI("ReceiveGME6", login);
        }
        #endregion



        #region TLN clone

        /// <summary>
        /// Renames a request's code prefix to match the selected clone game: the PKR code becomes
        /// BIG, MAU or TLN according to GameID. Any other game id leaves the request unchanged.
        /// GameID is set only in ClickGetLobbyGame, and a null GameID throws on Equals.
        /// </summary>
        private GameProtocol.Protocol.MessageBase ConvertTLNRequestToGameCloneRequest(GameProtocol.Protocol.MessageBase request)
        {
            Debug.LogError("ConvertTLNRequestToGameCloneRequest ----------- : " + GameID);

            if (GameID.Equals(GameConfig.GameId.GID_BIG2))
            {
                request.CodeRun = request.CodeRun.Replace(GameConfig.RequestCode.PKR, GameConfig.RequestCode.BIG);
            }
            else if (GameID.Equals(GameConfig.GameId.GID_MAU))
            {
                request.CodeRun = request.CodeRun.Replace(GameConfig.RequestCode.PKR, GameConfig.RequestCode.MAU);
            }
            else if (GameID.Equals(GameConfig.GameId.GID_TLN))
            {
                request.CodeRun = request.CodeRun.Replace(GameConfig.RequestCode.PKR, GameConfig.RequestCode.TLN);
            }
            Debug.LogError("request : " + request);
            return request;
        }

        /// <summary>
        /// Searches for a table by the id and password in param. First it stores the join details
        /// for later use: game id, table id, join type 0, password and position -1. Then it sends
        /// the SBI2 request that matches the saved game id.
        /// </summary>
        private void SearchTableId(Dictionary<string, object> param)
        {
            string gameId = PlayerPrefs.GetString("GameId");
            string password = (string)param["password"];

            Model.Helper.DataDispatchHelper.SetData("GameId", gameId);
            Model.Helper.DataDispatchHelper.SetData("TableId", (string)param["TableId"]);
            Model.Helper.DataDispatchHelper.SetData("jtype", 0);
            Model.Helper.DataDispatchHelper.SetData("Password", password);
            Model.Helper.DataDispatchHelper.SetData("position", -1);

            DataListener listener = new DataListener(SBI2HandleResponse);

            // POKER keeps the request's default CodeRun, the GAOGAE and LIENG families override
            // it, and XOCDIA uses its own request type. Any other game id sends nothing, but the
            // join details above are stored anyway.
            switch (gameId)
            {
                case "POKER":
                    GameProtocol.PKR.SBI2_PKR_Request request = new GameProtocol.PKR.SBI2_PKR_Request()
                    {
                        TableId = (string)param["TableId"],
                        Password = password,
                        JoinType = 0,
                        GameId = gameId,
                        SenderId = listener.GetHashCode(),
                    };

                    Network.NetworkConnector.SendOperation(request, listener);
                    break;

                case "GAOGAE":
                case "GAOGAE2":
                    GameProtocol.PKR.SBI2_PKR_Request requestGood = new GameProtocol.PKR.SBI2_PKR_Request()
                    {
                        TableId = (string)param["TableId"],
                        Password = password,
                        JoinType = 0,
                        GameId = gameId,
                        SenderId = listener.GetHashCode(),
                        CodeRun = "SBI_GGE2"
                    };

                    Network.NetworkConnector.SendOperation(requestGood, listener);
                    break;

                case "LIENGMAU":
                case "LIENG":
                    GameProtocol.PKR.SBI2_PKR_Request requestLieng = new GameProtocol.PKR.SBI2_PKR_Request()
                    {
                        TableId = (string)param["TableId"],
                        Password = password,
                        JoinType = 0,
                        GameId = gameId,
                        SenderId = listener.GetHashCode(),
                        CodeRun = "SBI_LIE2"
                    };

                    Network.NetworkConnector.SendOperation(requestLieng, listener);
                    break;

                case "XOCDIA":
                    GameProtocol.XOD.SBI2_XOD_Request requestXocDia = new GameProtocol.XOD.SBI2_XOD_Request()
                    {
                        TableId = (string)param["TableId"],
                        Password = password,
                        JoinType = 0,
                        GameId = gameId,
                        SenderId = listener.GetHashCode(),
                    };

                    Network.NetworkConnector.SendOperation(requestXocDia, listener);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Only the "SBI_XOD2" reply is handled. A non-zero error code asks the view for the search
        /// password popup with the error details, and zero sends "JoinGameSeachOK" with an empty
        /// dictionary. Replies under any other CodeRun are ignored.
        /// </summary>
        private  void SBI2HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Debug.LogError("CODE RUN IS: " + coderun);
            switch (coderun)
            {
                case "SBI_XOD2":
                    GameProtocol.XOD.SBI2_XOD_Response response = new GameProtocol.XOD.SBI2_XOD_Response(data);
                    Dictionary<string, object> login = new Dictionary<string, object>();
                    if (response.ErrorCode != 0)
                    {
                        login.Add("errorcode", response.ErrorCode);
                        login.Add("errormsg", response.ErrorMsg);
                        View.OnUpdateUI("ShowPopUpInputPasswordSearch", login);
                    }
                    else
                    {
                        View.OnUpdateUI("JoinGameSeachOK", login);
                    }
                    break;

                default:
                    break;
            }
        }


        /// <summary>
        /// Retries a search using the table id stored by the previous SearchTableId call.
        /// Dictionary.Add throws if param already holds a "TableId" key.
        /// </summary>
        private void JoinTableSearch(Dictionary<string, object> param)
        {
            param.Add("TableId", (string)Model.Helper.DataDispatchHelper.GetData("TableId"));
            SearchTableId(param);
        }

        /// <summary>
        /// Handles a tap on a table in the "few" lobby and records its position in TableSelect
        /// first, so the SBI1 table list must be loaded.
        /// </summary>
        private void ClickJoinTable_Few(Dictionary<string, object> param)
        {
            int pos = (int)param["index"];
            TableSelect = pos;
            Dictionary<string, object> login = new Dictionary<string, object>();

            // A locked table stops here. Otherwise only an exact empty-string password skips the
            // password popup, so a null TablePassword is also treated as a passworded table.
            if (Table[pos].IsLock == true)
            {
                View.OnUpdateUI("ShowPopupLockTable", null);
            }
            else if (Table[pos].TablePassword != string.Empty)
            {
                View.OnUpdateUI("ShowPopupInputPassword", null);
            }
            else
            {
                // Clears any password stored by an earlier join, so the open table is joined with
                // an empty password.
                DataDispatchHelper.SetData("Password", string.Empty);
                login.Add("TableId", Table[pos].TableId);
                login.Add("GameId", GameID);

                View.OnUpdateUI("JoinTableFew", login);
            }
        }
        /// <summary>
        /// Checks the typed password on the client against the password of the table recorded in
        /// TableSelect. The typed value is stored before the check, so a wrong attempt also
        /// replaces the stored password.
        /// </summary>
        private void JoinTable(Dictionary<string, object> param)
        {
            string pass = (string)param["password"];
            DataDispatchHelper.SetData("Password", pass);
            Dictionary<string, object> login = new Dictionary<string, object>();
            if (pass.Equals(Table[TableSelect].TablePassword))
            {
                
                login.Add("TableId", Table[TableSelect].TableId);
                login.Add("GameId", GameID);

                View.OnUpdateUI("JoinTableFew", login);
            }
            else
            {
                View.OnUpdateUI("ErrorPassword", null);
            }
        }    
        /// <summary>
        /// In the "much" lobby, a tap creates a game at the tapped table's blind through
        /// SendGME6Much instead of joining that table.
        /// </summary>
        private void ClickJoinTable_Much(Dictionary<string, object> param)
        {
            int pos = (int)param["index"];
            Dictionary<string, object> login = new Dictionary<string, object>();

            login.Add("Blind", Table[pos].Blind);

            SendGME6Much(login);
        }
        #endregion

        #region FRI2

        /// <summary>
        /// Sends the user's answer to a friend request; param must hold a string "username" and a
        /// bool "accept".
        /// </summary>
        private void SendFRI2(Dictionary<string, object> param)
        {
            DataListener listener = new DataListener(FRI2HandleResponse);
            FRI2_Request message = new FRI2_Request()
            {
                Uname = (string)param["username"],
                Accept = (bool)param["accept"],
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(message, listener);
        }

        /// <summary>
        /// On error code 0, the message goes into a local dictionary; the handler makes no view
        /// update.
        /// </summary>
        private void FRI2HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            FRI2_Response response = new FRI2_Response(data);
            Dictionary<string, object> login = new Dictionary<string, object>();
            if (response.ErrorCode == 0)
            {
                login.Add("errormsg", response.ErrorMsg);
            }

        }
        #endregion

        #region Push
        /// <summary>
        /// Runs the base push handling first, then checks the code run against each known push. The
        /// checks are separate ifs, not else-ifs, so each push is compared against all three.
        /// </summary>
        public override void HandlePush(string coderun, Dictionary<byte, object> Data)
        {
            base.HandlePush(coderun, Data);

            // A forced logout: user info is cleared and the flag is stored through a coroutine,
            // and the notice is shown at once. StartController shows it again if the lobby is
            // reopened.
            if (coderun == "LGI-1")
            {
                GameProtocol.LGI.LGI_1_Push msg = new GameProtocol.LGI.LGI_1_Push(Data);
                SetLGIMinus1DataInfo(msg.Message);
                Dictionary<string, object> login = new Dictionary<string, object>();
                login.Add("msg", msg.Message);
                View.OnUpdateUI("LGIMinus1", login);
            }

            if (coderun.Equals("GME7"))
            {
                GME7_PushHandlePush(coderun, Data);
            }

            if (coderun.Equals("ACC1"))
            {
                ACC1_HandlePush(Data);
            }
        }


        /// <summary>
        /// Runs SetLGIMinus1DataInfoIE through MonoBehaviourHelper.
        /// </summary>
        private void SetLGIMinus1DataInfo( string msg)
        {
            MonoBehaviourHelper.Instance.ExecuteIEnumerator(SetLGIMinus1DataInfoIE(msg));
        }



        /// <summary>
        /// Clears the user info and then stores the flag and message that StartController reads;
        /// the single yield ends the coroutine after one frame.
        /// </summary>
        private IEnumerator SetLGIMinus1DataInfoIE( string msg)
        {

            ClientHelper.UserInfo.ClearUserInfo();

            DataDispatchHelper.SetData(DataDispatchHelper.KEY_LGI_MINUS_1, true);
            DataDispatchHelper.SetData(DataDispatchHelper.KEY_LGI_MINUS_1_MSG, msg);

            yield return null;
        }

        #endregion

        /// <summary>
        /// After base teardown, removes this controller from the three push channels registered in
        /// StartController.
        /// </summary>
        public override void OnDestroy(Dictionary<string, object> param)
        {
            base.OnDestroy(param);
            RemovePushController(GameConfig.RequestCode.LGI, this);
            RemovePushController(GameConfig.RequestCode.GME, this);
            RemovePushController(GameConfig.RequestCode.ACC, this);
        }

        /// <summary>
        /// Overwrites every game's id and display name in place and returns the same array. For
        /// example, a three-game list comes back as three "XOCDIA" entries. A null array throws,
        /// and an empty array is returned unchanged.
        /// </summary>
        private CMN3_Response.Game[] ForceXocDia(CMN3_Response.Game[] listGame)
        {
            for(int i = 0; i < listGame.Length; i++)
            {
                listGame[i].GameId = "XOCDIA";
                listGame[i].GameName = "XÓC ĐĨA";
            }

            return listGame;
        }

        /// <summary>
        /// Shows the reconnecting overlay directly; the OnIEnumeratorEnd created here is not passed
        /// anywhere.
        /// </summary>
        protected override void HandleNetworkDisconnect(object Msg)
        {
            Debug.LogError("HandleNetworkDisconnect");

                Model.Object.OnIEnumeratorEnd end = new Model.Object.OnIEnumeratorEnd();
            this.View.OnUpdateUI("OpenReconnecting", null);
        }

        /// <summary>
        /// Coroutine version of the overlay update: it shows the overlay, waits one frame and then
        /// signals completion with the view cast to MonoBehaviour.
        /// </summary>
        private IEnumerator OpenReconnecting(Model.Object.OnIEnumeratorEnd end)
        {
            View.OnUpdateUI("OpenReconnecting", null);
            yield return null;
            end.OnEnd((MonoBehaviour)View);
        }

        /// <summary>
        /// Hides both the reconnecting overlay and the loading progress once the connection is
        /// back.
        /// </summary>
        protected override void HandleNetworkReconnected(object Msg)
        {
            Debug.LogError("HandleNetworkReconnected");

            this.View.OnUpdateUI("HideReconnecting", null);
            this.View.OnUpdateUI("HideLoadingProgress", null);
        }
        /// <summary>
        /// Like OpenReconnecting, it hides the overlay, waits one frame and then signals completion
        /// through end; HideLoadingProgress below does the same for the loading progress.
        /// </summary>
        private IEnumerator HideReconnecting(Model.Object.OnIEnumeratorEnd end)
        {
            View.OnUpdateUI("HideReconnecting", null);
            yield return null;
            end.OnEnd((MonoBehaviour)View);
        }
        private IEnumerator HideLoadingProgress(Model.Object.OnIEnumeratorEnd end)
        {
            View.OnUpdateUI("HideLoadingProgress", null);
            yield return null;
            end.OnEnd((MonoBehaviour)View);
        }

    }
}
