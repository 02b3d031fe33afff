using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using GameProtocol.LGI;
using GameProtocol.Protocol;
using GameProtocol.XOD;
using Model.Helper;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs C1-C18: the Xoc Dia table, from the lobby as a user goes there, through the player and the
    /// server stand-in; other players are bare clients of the same server.
    /// </summary>
    public class TableJobsTests
    {
        /// <summary>Another player: a bare connection logged in as an account of its own, which keeps the pushes it gets.</summary>
        private sealed class Rival : IPhotonPeerListener, IDisposable
        {
            private readonly PhotonPeer peer;
            private readonly List<Dictionary<byte, object>> responses = new List<Dictionary<byte, object>>();
            private readonly List<Dictionary<byte, object>> pushes = new List<Dictionary<byte, object>>();
            private bool connected;

            public readonly string Name;

            public Rival(string username)
            {
                Name = username;
                World.Server.CreateAccount(username, "secret01");
                peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
                peer.Connect("127.0.0.1:" + World.Server.Port, "Game");
                Assert.True(World.RunUntil(() => { peer.Service(); return connected; }));
                Assert.Equal(0, Send<LGI0_Response>(new LGI0_Request { Username = username, Password = "secret01" }).ErrorCode);
            }

            /// <summary>Sends the request and waits for its response.</summary>
            public T Send<T>(MessageBase request) where T : ResponseBase
            {
                request.SenderId = responses.Count + 1;
                int before = responses.Count;
                peer.OpCustom(0, request.ToDictionary(), true);
                Assert.True(World.RunUntil(() => { peer.Service(); return responses.Count > before; }));
                return (T)Activator.CreateInstance(typeof(T), responses[before]);
            }

            /// <summary>Joins the table (as the lobby's client does: config, then the table) and sits at the seat (-1: stands by it).</summary>
            public SBI5_XOD_Response Join(string tableId, int seat)
            {
                Assert.Equal(0, Send<SBI2_XOD_Response>(new SBI2_XOD_Request { GameId = "XOCDIA", TableId = tableId, JoinType = 0, Password = "" }).ErrorCode);
                SBI5_XOD_Response state = Send<SBI5_XOD_Response>(new SBI5_XOD_Request { GameId = "XOCDIA", TableId = tableId, Position = -1, JType = -1 });
                if (seat > 0)
                {
                    state = Send<SBI5_XOD_Response>(new SBI5_XOD_Request { GameId = "XOCDIA", TableId = tableId, Position = seat, JType = -1 });
                }
                Assert.Equal(0, state.ErrorCode);
                return state;
            }

            /// <summary>The pushes of that CodeRun received so far.</summary>
            public List<Dictionary<byte, object>> Pushes(string code)
            {
                peer.Service();
                return pushes.Where(p => (string)p[(byte)GameProtocol.Protocol.ParameterCode.CodeRun] == code).ToList();
            }

            /// <summary>Runs frames until a push of that CodeRun (beyond the ones counted before) arrives; returns it.</summary>
            public Dictionary<byte, object> Await(string code, int seen = 0, double seconds = 60)
            {
                Assert.True(World.RunUntil(() => Pushes(code).Count > seen, seconds), Name + " got no " + code);
                return Pushes(code)[seen];
            }

            public void Dispose()
            {
                peer.Disconnect();
            }

            public void DebugReturn(DebugLevel level, string message)
            {
            }

            public void OnOperationResponse(OperationResponse operationResponse)
            {
                responses.Add(operationResponse.Parameters);
            }

            public void OnStatusChanged(StatusCode statusCode)
            {
                connected = statusCode == StatusCode.Connect;
            }

            public void OnEvent(EventData eventData)
            {
                pushes.Add(eventData.Parameters);
            }
        }

        /// <summary>
        /// Short phases. A seated player's client takes 10 s over XOD0 (the shake it shows), so the deal lasts 11 s
        /// unless the user banks; the clients' pay-out steps are instant.
        /// </summary>
        private static void Phases(bool userBanks = false, int turnBet = 6, int free = 1)
        {
            TableTimes times = World.Server.TableTimes;
            lock (World.Server.Lock)
            {
                times.Deal = userBanks ? 3 : 11;
                times.TurnBet = turnBet;
                times.TurnDealer = 4;
                times.Open = 3;
                times.ShowDice = 5;
                times.ShowWinSlots = 0;
                times.PhaseEnd = 0;
                times.Summary = 5;
                times.Free = free;
            }
        }

        private static string Show(string name)
        {
            return World.Run("show " + name);
        }

        private static bool Shows(string name, string text, double seconds = 30)
        {
            return World.RunUntil(() => Show(name).Contains(text), seconds);
        }

        private static int Count(string code)
        {
            lock (World.Server.Lock)
            {
                return World.Server.Received.Count(c => c == code);
            }
        }

        private static XodTable Table(string tableId)
        {
            lock (World.Server.Lock)
            {
                return World.Server.XodTables[tableId];
            }
        }

        private static int StateOf(string tableId)
        {
            lock (World.Server.Lock)
            {
                XodTable table;
                return World.Server.XodTables.TryGetValue(tableId, out table) ? table.State : -1;
            }
        }

        private static Account AccountOf(string username)
        {
            lock (World.Server.Lock)
            {
                return World.Server.Accounts[username];
            }
        }

        /// <summary>Logs in to the lobby, opens the table's stake level and clicks the table in the list: the table's scene, settled.</summary>
        private static void EnterTable(string username, string tableId, long silver = 500000)
        {
            World.Server.CreateAccount(username, "secret01");
            lock (World.Server.Lock)
            {
                World.Server.Accounts[username].Silver = silver;
            }
            World.LoginToLobby(username);
            LobbyTable table;
            lock (World.Server.Lock)
            {
                table = World.Server.Tables.First(t => t.Id == tableId);
            }
            Assert.True(Shows("ScrollServer_few", "VIP"));
            Assert.True(Shows("ScrollTable_few", "ID \""));
            World.Player.RunFor(1.5);
            if (table.Level > 0)
            {
                World.Run("click ScrollServer_few/prf_server_few(Clone)#" + (table.Level + 1));
            }
            Assert.True(Shows("ScrollTable_few", "ID \"" + tableId + "\""));
            World.Player.RunFor(1.5);
            string[] rows = Show("ScrollTable_few").Split("prf_table_few(Clone)").Skip(1).ToArray();
            int row = Array.FindIndex(rows, r => r.Contains("ID \"" + tableId + "\"")) + 1;
            World.Run("click ScrollTable_few/prf_table_few(Clone)#" + row + "/widget/background");
            Assert.True(World.InScene("XocDia"));
            Assert.True(Shows("TableInfoLabel", "ID: " + tableId));
            Assert.True(World.RunUntil(() => Table(tableId).Members.Any(m => m.Username == username)));
        }

        /// <summary>Clicks a seat of the table as drawn (1-11) and waits until the server has the user there.</summary>
        private static void SitAt(string username, string tableId, int seat)
        {
            World.Run("click ListPlayer_" + seat);
            Assert.True(World.RunUntil(() => { lock (World.Server.Lock) return Table(tableId).SeatOf(AccountOf(username)) > 0; }));
            Assert.True(Shows("ListPlayer_6/DisplayNameLabel", username));
        }

        /// <summary>Leaves by the menu (confirming when a round is on): back in MainGame.</summary>
        private static void LeaveTable()
        {
            World.Run("click MenuButton");
            World.Run("click LeaveTableButton");
            World.Player.RunFor(0.5);
            if (Show("PopupPrefab(Clone)").Contains("OKButton"))
            {
                World.Run("click PopupPrefab(Clone)/OKButton");
            }
            Assert.True(World.InScene("MainGame"));
        }

        [Fact]
        public void C1_EnteringATableShowsItsConfigAndState()
        {
            Phases();
            int config = Count("SBI_XOD2"), state = Count("SBI_XOD5");
            EnterTable("tablec1", "1001");
            Assert.Equal(config + 1, Count("SBI_XOD2"));
            Assert.Equal(state + 1, Count("SBI_XOD5"));
            Assert.Contains("\"ID: 1001 - Blind: 100\"", Show("TableInfoLabel"));
            Assert.Contains("\"500K\"", Show("UserCashLabel"));
            Assert.Contains("\"1K\"", Show("XocDiaButtonViewScript/BettingLevel_2"));
            Assert.Contains("\"5K\"", Show("XocDiaButtonViewScript/BettingLevel_3"));
            Assert.True(Shows("LeftStandingPlayer", "\"1\""));
            LeaveTable();
        }

        [Fact]
        public void C2_SittingDownTurnsTheTableAroundTheUserAndTellsTheOthers()
        {
            Phases(free: 60);
            using (Rival rival = new Rival("tablec2r"))
            {
                rival.Join("1002", 5);
                EnterTable("tablec2", "1002");
                Assert.True(Shows("ListPlayer_5/DisplayNameLabel", "tablec2r"));
                int sat = rival.Pushes("SBI2").Count;
                SitAt("tablec2", "1002", 3);
                Dictionary<byte, object> push = rival.Await("SBI2", sat);
                GameProtocol.SBI.SBI2_Push sbi2 = new GameProtocol.SBI.SBI2_Push(push);
                Assert.Equal("tablec2", sbi2.Username);
                Assert.Equal(3, sbi2.Position);
                Assert.Equal(500000, sbi2.Cash);
                Assert.Contains("\"500K\"", Show("ListPlayer_6/MoneyLabel"));
                Assert.True(Shows("ListPlayer_8/DisplayNameLabel", "tablec2r"));
                LeaveTable();
            }
        }

        [Fact]
        public void C3_StandingUpFreesTheSeatAndTellsTheOthers()
        {
            Phases(free: 60);
            using (Rival rival = new Rival("tablec3r"))
            {
                rival.Join("1001", 1);
                EnterTable("tablec3", "1001");
                SitAt("tablec3", "1001", 4);
                int stood = rival.Pushes("SBI7").Count;
                World.Run("click MenuButton");
                World.Run("click StandupButton");
                Assert.Equal("tablec3", new GameProtocol.SBI.SBI7_Push(rival.Await("SBI7", stood)).Username);
                Assert.True(Shows("NotificationCenterLabel", "You stood up"));
                Assert.True(Shows("ListPlayer_6/DisplayNameLabel", "DisplayNameLabel \"\""));
                Assert.True(Shows("LeftStandingPlayer", "\"1\""));
                lock (World.Server.Lock)
                {
                    Assert.Equal(-1, Table("1001").SeatOf(AccountOf("tablec3")));
                }
                LeaveTable();
            }
        }

        [Fact]
        public void C4_LeavingDuringARoundAsksFirstThenGoesBackToTheLobby()
        {
            Phases();
            using (Rival rival = new Rival("tablec4r"))
            {
                rival.Join("1002", 2);
                EnterTable("tablec4", "1002");
                SitAt("tablec4", "1002", 7);
                Assert.True(Shows("NotificationOnTopLabel", "Place your bets", 40));
                int left = rival.Pushes("SBI6").Count;
                World.Run("click MenuButton");
                World.Run("click LeaveTableButton");
                Assert.True(Shows("PopupPrefab(Clone)/Content", "Ván chơi đang diễn ra, bạn có chắc muốn rời bàn?"));
                World.Run("click PopupPrefab(Clone)/OKButton");
                Assert.True(World.InScene("MainGame"));
                Assert.Equal("tablec4", new GameProtocol.SBI.SBI6_Push(rival.Await("SBI6", left)).Username);
                Assert.Null(AccountOf("tablec4").TableId);
            }
        }

        [Fact]
        public void C5_ChoosingAChipMarksIt()
        {
            Phases(free: 60);
            EnterTable("tablec5", "1001");
            World.Run("click XocDiaButtonViewScript/BettingLevel_3");
            Assert.True(World.RunUntil(() => GameObject.Find("XocDia/XocDiaButtonViewScript/BettingLevel_3/Child0").GetComponent<UISprite>().spriteName == "chip_button_selected"));
            Assert.Equal("chip_button_bg", GameObject.Find("XocDia/XocDiaButtonViewScript/BettingLevel_0/Child0").GetComponent<UISprite>().spriteName);
            Assert.Contains("\"5K\"", Show("XocDiaButtonViewScript/BettingLevel_3"));
            LeaveTable();
        }

        [Fact]
        public void C6_BetsGoOnADoorOnlyWhileBettingAndOnlyWithTheCashThereIs()
        {
            Phases();
            using (Rival rival = new Rival("tablec6r"))
            {
                rival.Join("1006", 9);
                EnterTable("tablec6", "1006", 21000);
                SitAt("tablec6", "1006", 2);
                Assert.True(Shows("NotificationOnTopLabel", "Place your bets", 40));
                Assert.Equal(XodTable.Betting, StateOf("1006"));
                int bets = Count("XOD2");
                World.Run("click XocDiaButtonViewScript/BettingLevel_3");
                World.Run("click Slots_0");
                Assert.True(Shows("UserTotalBettingCashLabel", "\"21K\""));
                Assert.Contains("\"0\"", Show("UserCashLabel"));
                Assert.Equal(21000, Table("1006").BetsOf(AccountOf("tablec6"))[0]);
                World.Run("click Slots_1");
                Assert.True(Shows("NotificationCenterLabel", "Bạn không đủ tiền để đặt cược"));
                Assert.Equal(bets + 1, Count("XOD2"));

                XOD2_Response tooMuch = rival.Send<XOD2_Response>(new XOD2_Request { SlotId = "S_ODD", Bet = 600000 });
                Assert.Equal("You do not have enough money for this bet", tooMuch.ErrorMsg);
                XOD2_Response bet = rival.Send<XOD2_Response>(new XOD2_Request { SlotId = "S_40", Bet = 5000 });
                Assert.Equal(495000, bet.Cash);
                Assert.Equal(5000, bet.Total);
                Assert.True(Shows("ListPlayer_2/MoneyLabel", "\"495K\""));

                Assert.True(Shows("NotificationCenterLabel", "Nhà cái đang bán cửa", 40));
                bets = Count("XOD2");
                World.Run("click Slots_2");
                World.Player.RunFor(0.5);
                Assert.Equal(bets, Count("XOD2"));
                Assert.Equal("Betting is closed", rival.Send<XOD2_Response>(new XOD2_Request { SlotId = "S_ODD", Bet = 1000 }).ErrorMsg);
                LeaveTable();
            }
        }
    }
}
