using System;
using System.Collections.Generic;
using System.Linq;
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
        /// <summary>Another player: a second device logged in as an account of its own, which keeps the pushes it gets.</summary>
        private sealed class Rival : IDisposable
        {
            private readonly Device device;

            public readonly string Name;

            public Rival(string username)
            {
                Name = username;
                World.Server.CreateAccount(username, "secret01");
                device = new Device(username);
            }

            /// <summary>Sends the request and waits for its response.</summary>
            public T Send<T>(MessageBase request) where T : ResponseBase
            {
                return device.Send(request, d => (T)Activator.CreateInstance(typeof(T), d));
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
                device.Pushes(code);
                return device.Events.Where(p => (string)p[(byte)GameProtocol.Protocol.ParameterCode.CodeRun] == code).ToList();
            }

            /// <summary>Runs frames until a push of that CodeRun (beyond the ones counted before) arrives; returns it.</summary>
            public Dictionary<byte, object> Await(string code, int seen = 0, double seconds = 60)
            {
                Assert.True(World.RunUntil(() => Pushes(code).Count > seen, seconds), Name + " got no " + code);
                return Pushes(code)[seen];
            }

            public void Dispose()
            {
                device.Dispose();
            }
        }

        /// <summary>
        /// Short phases. A seated player's client takes 10 s over XOD0 (the shake it shows) and 4.5 s over XOD71 (the
        /// dice), so the deal lasts 11 s unless the user banks and the dice show 5 s; the clients' pay-out steps are instant.
        /// </summary>
        private static void Phases(bool userBanks = false, int turnBet = 6, int free = 1)
        {
            TableTimes times = World.Server.TableTimes;
            lock (World.Server.Lock)
            {
                times.Deal = userBanks ? 3 : 11;
                times.TurnBet = turnBet;
                times.TurnDealer = 4;
                times.Open = 2;
                times.ShowDice = 5;
                times.ShowWinSlots = 0;
                times.PhaseEnd = 0;
                times.Summary = 3;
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

        /// <summary>
        /// As Shows, and no frame meanwhile takes 2 s: the frame loop (the shake, the countdown, a typed command) goes on
        /// while the table's pushes and responses are handled.
        /// </summary>
        private static void ShowsWithoutStopping(string name, string text, double seconds = 30)
        {
            System.Diagnostics.Stopwatch frame = System.Diagnostics.Stopwatch.StartNew();
            double longest = 0;
            Assert.True(World.RunUntil(() =>
            {
                longest = Math.Max(longest, frame.Elapsed.TotalSeconds);
                bool shown = Show(name).Contains(text);
                frame.Restart();
                return shown;
            }, seconds), name + " does not show " + text);
            Assert.True(longest < 2, "a frame took " + longest + " s");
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

        /// <summary>
        /// Runs frames until the table's round (that round or a later one) is in the state with 3 s of it left at least,
        /// and a second more for the clients.
        /// </summary>
        private static void AwaitState(string tableId, int state, int round = 0, double seconds = 90)
        {
            Assert.True(World.RunUntil(() =>
            {
                lock (World.Server.Lock)
                {
                    XodTable table;
                    return World.Server.XodTables.TryGetValue(tableId, out table) && table.State == state && table.Round >= round
                        && (table.PhaseEnds - DateTime.UtcNow).TotalSeconds > 3;
                }
            }, seconds), "table " + tableId + " did not reach state " + state);
            World.Player.RunFor(1);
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
            World.Run("click ScrollServer_few/prf_server_few(Clone)#" + (table.Level + 1));
            Assert.True(Shows("ScrollTable_few", "ID \"" + tableId + "\""));
            World.Player.RunFor(1.5);
            string[] rows = Show("ScrollTable_few").Split("prf_table_few(Clone)").Skip(1).ToArray();
            int row = Array.FindIndex(rows, r => r.Contains("ID \"" + tableId + "\"")) + 1;
            World.Run("click ScrollTable_few/prf_table_few(Clone)#" + row + "/widget/background");
            Assert.True(World.InScene("XocDia"));
            Assert.True(Shows("TableInfoLabel", "ID: " + tableId));
            Assert.True(World.RunUntil(() => Table(tableId).Members.Any(m => m.Username == username)));
        }

        /// <summary>Clicks a seat of the table as drawn (1-11) and waits until the server has the user there and the table has settled.</summary>
        private static void SitAt(string username, string tableId, int seat)
        {
            int settled = Count("GME20");
            World.Run("click ListPlayer_" + seat);
            Assert.True(World.RunUntil(() => { lock (World.Server.Lock) return Table(tableId).SeatOf(AccountOf(username)) > 0; }));
            Assert.True(Shows("ListPlayer_6/DisplayNameLabel", username));
            // The table turns around the user first; the sit-down's last step asks for the treasure (GME20), then the table takes clicks.
            Assert.True(World.RunUntil(() => Count("GME20") > settled));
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
            using (Rival second = new Rival("tablec2s"))
            {
                rival.Join("1002", 5);
                second.Join("1002", -1);
                EnterTable("tablec2", "1002");
                Assert.True(Shows("ListPlayer_5/DisplayNameLabel", "tablec2r"));
                int sat = rival.Pushes("SBI2").Count;
                World.Run("click ListPlayer_3");
                // a second player sits while the user's client still turns the table around
                World.Player.RunFor(0.4);
                Assert.Equal(0, second.Send<SBI5_XOD_Response>(new SBI5_XOD_Request { GameId = "XOCDIA", TableId = "1002", Position = 4, JType = -1 }).ErrorCode);
                ShowsWithoutStopping("ListPlayer_6/DisplayNameLabel", "tablec2\"");
                Assert.True(Shows("ListPlayer_7/DisplayNameLabel", "tablec2s"));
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
        public void ASeatTheServerRefusesLeavesTheUserBettingAsAViewer()
        {
            Phases();
            using (Rival rival = new Rival("tablesrr"))
            {
                rival.Join("1001", 1);
                EnterTable("tablesr", "1001");
                lock (World.Server.Lock)
                {
                    AccountOf("tablesr").Silver = 1500;
                }
                World.Run("click ListPlayer_4");
                Assert.True(Shows("PopupPrefab(Clone)/Content", "You need 2000 to sit at this table"));
                World.Run("click PopupPrefab(Clone)/OKButton");
                AwaitState("1001", XodTable.Betting);
                int bets = Count("XOD2");
                World.Run("click XocDiaButtonViewScript/BettingLevel_0");
                World.Run("click Slots_0");
                Assert.True(World.RunUntil(() => Count("XOD2") > bets));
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
                // leaving while the table pays a round out does not wait for the pay-out's animations
                EnterTable("tablec4p", "1002");
                rival.Await("XOD8", rival.Pushes("XOD8").Count);
                World.Run("click MenuButton");
                World.Run("click LeaveTableButton");
                Assert.True(Shows("PopupPrefab(Clone)", "OKButton", 1));
                System.Diagnostics.Stopwatch leaving = System.Diagnostics.Stopwatch.StartNew();
                World.Run("click PopupPrefab(Clone)/OKButton");
                Assert.True(World.RunUntil(() => Application.loadedLevelName == "MainGame"));
                Assert.True(leaving.Elapsed.TotalSeconds < 2, "back in MainGame after " + leaving.Elapsed.TotalSeconds + " s");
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
            World.Server.NextDice = new[] { 0, 0, 0, 1 };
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
                Assert.True(Shows("UserCashLabel", "\"0\""));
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

                // Betting ends on the client (its countdown), then on the server (the banker sells).
                Assert.True(Shows("NotificationCenterLabel", "Hết thời gian đặt cược", 40));
                Assert.True(World.RunUntil(() => StateOf("1006") != XodTable.Betting));
                bets = Count("XOD2");
                World.Run("click Slots_2");
                World.Player.RunFor(0.5);
                Assert.Equal(bets, Count("XOD2"));
                Assert.Equal("Betting is closed", rival.Send<XOD2_Response>(new XOD2_Request { SlotId = "S_ODD", Bet = 1000 }).ErrorMsg);

                // The even door loses: out of money, the user is offered to buy cash or to leave, and leaves.
                Assert.True(Shows("PopupPrefab(Clone)/Content", "You are out of money", 40));
                int leaves = Count("SBI_XOD6");
                World.Run("click PopupPrefab(Clone)/CancelButton");
                Assert.True(World.InScene("MainGame"));
                Assert.Equal(leaves + 1, Count("SBI_XOD6"));
                Assert.Equal(0, AccountOf("tablec6").Silver);
            }
        }

        [Fact]
        public void C7_BetsAreCancelledDoubledAndRepeatedFromTheLastRound()
        {
            Phases(turnBet: 12);
            World.Server.NextDice = new[] { 0, 0, 0, 1 };
            EnterTable("tablec7", "1007");
            SitAt("tablec7", "1007", 5);
            AwaitState("1007", XodTable.Betting, 1);
            World.Run("click XocDiaButtonViewScript/BettingLevel_1");
            World.Run("click Slots_0");
            Assert.True(Shows("UserTotalBettingCashLabel", "\"10K\""));
            World.Run("click ActionButton_2");
            Assert.True(Shows("UserTotalBettingCashLabel", "\"20K\""));
            Assert.True(Shows("UserCashLabel", "\"480K\""));
            Assert.Equal(20000, Table("1007").BetsOf(AccountOf("tablec7"))[0]);
            int cancels = Count("XOD3");
            World.Run("click ActionButton_0");
            Assert.True(Shows("UserCashLabel", "\"500K\""));
            Assert.Contains("\"0\"", Show("UserTotalBettingCashLabel"));
            Assert.Equal(cancels + 1, Count("XOD3"));
            Assert.Equal(0, Table("1007").BetsOf(AccountOf("tablec7")).Sum());
            World.Run("click Slots_1");
            Assert.True(Shows("UserCashLabel", "\"490K\""));

            Assert.True(Shows("UserCashLabel", "\"510K\"", 60));
            AwaitState("1007", XodTable.Betting, 2);
            World.Run("click ActionButton_1");
            Assert.True(Shows("UserTotalBettingCashLabel", "\"10K\""));
            Assert.True(Shows("UserCashLabel", "\"500K\""));
            Assert.Equal(new long[] { 0, 10000, 0, 0, 0, 0 }, Table("1007").BetsOf(AccountOf("tablec7")));
            LeaveTable();
        }

        [Fact]
        public void C8_APlayerAsksToBankAndTakesTheBankersSeatAfterTheRound()
        {
            Phases();
            using (Rival rival = new Rival("tablec8r"))
            {
                rival.Join("1016", 4);
                EnterTable("tablec8", "1016");
                AwaitState("1016", XodTable.Betting);
                World.Run("click BtnRegisterMaster");
                Assert.True(Shows("NotificationCenterLabel", "You will be the banker from the next round"));
                XOD9_Push asked = new XOD9_Push(rival.Await("XOD9"));
                Assert.Equal("tablec8", asked.PlayerName);
                XOD90_Push banker = new XOD90_Push(rival.Await("XOD90"));
                Assert.Equal("tablec8", banker.Banker.UserName);
                Assert.True(Shows("Master/DisplayNameLabel", "tablec8"));
                Assert.Contains("\"50K\"", Show("UserCashLabelMasterView"));
                Assert.Equal("tablec8", Table("1016").Banker.Username);
                LeaveTable();
                XOD90_Push server = new XOD90_Push(rival.Await("XOD90", 1));
                Assert.Equal(XodTable.ServerBanker, server.Banker.UserName);
                Assert.Null(Table("1016").Banker);
            }
        }

        [Fact]
        public void C9_TheBankerSellsADoorNobodyBuysThenKeepsAllDoors()
        {
            Phases(userBanks: true, turnBet: 4);
            World.Server.TableTimes.TurnDealer = 8;
            EnterTable("tablec9", "1017");
            World.Run("click BtnRegisterMaster");
            Assert.True(Shows("Master/DisplayNameLabel", "tablec9"));
            using (Rival rival = new Rival("tablec9r"))
            {
                rival.Join("1017", 2);
                AwaitState("1017", XodTable.Betting, 1);
                Assert.Equal(0, rival.Send<XOD2_Response>(new XOD2_Request { SlotId = "S_EVEN", Bet = 1000 }).ErrorCode);
                Assert.Equal(0, rival.Send<XOD2_Response>(new XOD2_Request { SlotId = "S_ODD", Bet = 2000 }).ErrorCode);
                AwaitState("1017", XodTable.Selling, 1);
                World.Run("click ActionButton_3");
                Assert.True(Shows("PopupPrefab(Clone)/Content", "Bạn có chắc muốn bán cửa này?"));
                World.Run("click PopupPrefab(Clone)/OKButton");
                Assert.True(Shows("TextOnSoldSlotLabels_0/TextOnSlot", "Đã bán"));
                Assert.Equal("S_EVEN", new XOD5_Push(rival.Await("XOD5")).SlotId);
                XOD7_Push over = new XOD7_Push(rival.Await("XOD7"));
                Assert.Equal(1000, over.Refund.Wlcash);
                Assert.Equal("S_EVEN", over.SellSlots.Single().SlotId);
                Assert.Equal(48000, over.Refund.Cash);

                AwaitState("1017", XodTable.Betting, 2);
                Assert.Equal(0, rival.Send<XOD2_Response>(new XOD2_Request { SlotId = "S_EVEN", Bet = 1000 }).ErrorCode);
                AwaitState("1017", XodTable.Selling, 2);
                int kept = Count("XOD4");
                World.Run("click ActionButton_5");
                Assert.Equal("tablec9", new XOD4_Push(rival.Await("XOD4")).PlayerName);
                Assert.Equal(kept + 1, Count("XOD4"));
                Assert.Empty(new XOD7_Push(rival.Await("XOD7", 1)).SellSlots);
                LeaveTable();
            }
        }

        [Fact]
        public void C10_APlayerBuysTheDoorTheBankerSellsAndBanksIt()
        {
            Phases(turnBet: 4);
            World.Server.TableTimes.TurnDealer = 8;
            World.Server.NextDice = new[] { 0, 1, 1, 1 };
            using (Rival banker = new Rival("tablec10b"))
            using (Rival bettor = new Rival("tablec10p"))
            {
                lock (World.Server.Lock)
                {
                    AccountOf("tablec10b").Silver = 5000000;
                }
                banker.Join("1011", -1);
                Assert.Equal("You are the banker", banker.Send<XOD9_Response>(new XOD9_Request()).ErrorMsg);
                bettor.Join("1011", 3);
                EnterTable("tablec10", "1011");
                Assert.True(Shows("Master/DisplayNameLabel", "tablec10b"));
                SitAt("tablec10", "1011", 5);
                AwaitState("1011", XodTable.Betting, 1);
                Assert.Equal(0, bettor.Send<XOD2_Response>(new XOD2_Request { SlotId = "S_EVEN", Bet = 10000 }).ErrorCode);
                AwaitState("1011", XodTable.Selling, 1);
                Assert.Equal("S_EVEN", banker.Send<XOD5_Response>(new XOD5_Request { SlotId = "S_EVEN" }).SlotId);
                Assert.True(World.RunUntil(() => Show("XocDiaButtonViewScript").Contains("BuySlotButtons_0")));
                World.Run("click BuySlotButtons_0");
                Assert.True(Shows("EvenSlotBuyer/DisplayNameLabel", "tablec10"));
                Assert.Equal("tablec10", new XOD6_Push(banker.Await("XOD6")).PlayerName);
                Assert.Equal("S_EVEN", new XOD6_Push(bettor.Await("XOD6")).SlotId);
                Assert.True(Shows("TextOnSoldSlotLabels_0/TextOnSlot", "tablec10", 30));
                Assert.True(Shows("UserCashLabel", "\"510K\"", 60));
                Assert.Equal(510000, AccountOf("tablec10").Silver);
                Assert.Equal(490000, AccountOf("tablec10p").Silver);
                LeaveTable();
            }
        }

        [Fact]
        public void C11_TheBankerShakesTheBowlAndOpensIt()
        {
            Phases(userBanks: true, turnBet: 2);
            World.Server.TableTimes.Deal = 7;
            World.Server.TableTimes.TurnDealer = 1;
            World.Server.TableTimes.Open = 8;
            World.Server.NextDice = new[] { 0, 1, 0, 1 };
            using (Rival viewer = new Rival("tablec11v"))
            {
                viewer.Join("1012", -1);
                EnterTable("tablec11", "1012", 5000000);
                World.Run("click BtnRegisterMaster");
                Assert.True(Shows("Master/DisplayNameLabel", "tablec11"));
                Assert.True(Shows("NotificationCenterLabel", "Lắc điện thoại hoặc bấm Tự xóc để xóc đĩa"));
                int sent = World.Server.Received.Count;
                World.Run("click BtnAutoShake");
                Assert.True(World.RunUntil(() => GameObject.Find("XocDia/BowlToShake") != null && GameObject.Find("XocDia/BowlToShake").GetComponent<SkeletonAnimation>().AnimationName == "Lac"));
                Assert.Equal(sent, World.Server.Received.Count);
                // The betting countdown ends, then the banker's selling countdown shows.
                Assert.True(Shows("NotificationCenterLabel", "Hết thời gian đặt cược", 40));
                Assert.True(Shows("CountDown", "CountDown \"", 3));

                Assert.True(World.RunUntil(() => Show("XocDia").Contains("OpenBowlGuide"), 40));
                Assert.Contains("tablec11 opens the bowl", Show("NotificationCenterLabel"));
                int even = int.Parse(Show("FooterHistoryEvenNumberLabel").Split('"')[1]);
                World.Run("click PlateFake");
                ShowsWithoutStopping("FooterHistoryEvenNumberLabel", "\"" + (even + 1) + "\"");
                XOD71_Push open = new XOD71_Push(viewer.Await("XOD71"));
                Assert.Equal("tablec11", open.UserName);
                Assert.Equal(new[] { 0, 1, 0, 1 }, open.Dices);
                Assert.Equal("white_node", GameObject.Find("XocDia/nodes_1").GetComponent<UISprite>().spriteName);
                Assert.Equal("red_node", GameObject.Find("XocDia/nodes_0").GetComponent<UISprite>().spriteName);
                LeaveTable();
            }
        }

        [Fact]
        public void C12_ARoundPaysTheWinnersAndTheCashLabelsFollow()
        {
            Phases();
            World.Server.NextDice = new[] { 0, 0, 1, 1 };
            using (Rival rival = new Rival("tablec12r"))
            {
                rival.Join("1002", 9);
                EnterTable("tablec12", "1002");
                SitAt("tablec12", "1002", 4);
                int even = int.Parse(Show("FooterHistoryEvenNumberLabel").Split('"')[1]);
                AwaitState("1002", XodTable.Betting, 1);
                World.Run("click XocDiaButtonViewScript/BettingLevel_3");
                World.Run("click Slots_0");
                Assert.True(Shows("UserCashLabel", "\"490K\""));
                Assert.Equal(0, rival.Send<XOD2_Response>(new XOD2_Request { SlotId = "S_ODD", Bet = 1000 }).ErrorCode);
                Assert.True(Shows("ListPlayer_11/MoneyLabel", "\"499K\""));
                ShowsWithoutStopping("UserCashLabel", "\"510K\"");
                XOD8_Push result = new XOD8_Push(rival.Await("XOD8"));
                Assert.Equal(new[] { "S_EVEN" }, result.WinSlots);
                Assert.Contains("\"499K\"", Show("ListPlayer_11/MoneyLabel"));
                Assert.True(Shows("FooterHistoryEvenNumberLabel", "\"" + (even + 1) + "\""));
                Assert.Equal(510000, AccountOf("tablec12").Silver);
                Assert.Equal(499000, AccountOf("tablec12r").Silver);
                ShowsWithoutStopping("NotificationCenterLabel", "Nhà cái đang xóc đĩa");
                LeaveTable();
            }
        }

        [Fact]
        public void C13_ViewersAreCountedByTheirSideAndTheHistoryListsTheUsersRounds()
        {
            Phases();
            World.Server.NextDice = new[] { 1, 1, 0, 0 };
            using (Rival seated = new Rival("tablec13s"))
            using (Rival watcher = new Rival("tablec13w"))
            {
                seated.Join("1001", 1);
                EnterTable("tablec13", "1001");
                watcher.Join("1001", -1);
                Assert.True(Shows("LeftStandingPlayer", "\"1\""));
                Assert.True(Shows("RightStandingPlayer", "\"1\""));
                int lists = Count("SBI30_XOD");
                World.Run("click XocDiaListStandingPlayerViewScript/OpenViewerButton");
                Assert.True(World.RunUntil(() => Count("SBI30_XOD") == lists + 1));
                Assert.True(Shows("PlayerObjectPool_0", "\"tablec13\""));
                Assert.Contains("\"500K\"", Show("PlayerObjectPool_0"));
                SBI30_XOD_Response left = watcher.Send<SBI30_XOD_Response>(new SBI30_XOD_Request { ViewSlotId = "view_slot_1" });
                Assert.Equal("tablec13", left.Players.Single().UserName);

                AwaitState("1001", XodTable.Betting, 1);
                World.Run("click XocDiaButtonViewScript/BettingLevel_2");
                World.Run("click Slots_0");
                Assert.Equal("view_slot_1", new XOD2_Push(seated.Await("XOD2")).PlayerName);
                Assert.True(Shows("UserCashLabel", "\"501K\"", 60));
                World.Run("click XocDiaHistoryViewScript/HistoryButton");
                Assert.True(Shows("HistoryItemPreafb(Clone)/id", "\"1001\""));
                Assert.Contains("\"+1K\"", Show("HistoryItemPreafb(Clone)/total"));
                Assert.Contains("\"1K\"", Show("HistoryItemPreafb(Clone)/BetList_0"));
                LeaveTable();
            }
        }

        [Fact]
        public void C14_AnEmptySeatInvitesAnOnlinePlayer()
        {
            Phases(free: 60);
            using (Rival friend = new Rival("tablec14f"))
            {
                World.Server.CreateAccount("tablec14", "secret01");
                World.Server.CreateAccount("tablec14o", "secret01");
                World.Server.MakeFriends("tablec14", "tablec14f");
                World.Server.MakeFriends("tablec14", "tablec14o");
                EnterTable("tablec14", "1002");
                SitAt("tablec14", "1002", 3);
                int lists = Count("GME3");
                World.Run("click ListPlayer_2");
                Assert.True(World.RunUntil(() => Count("GME3") == lists + 1));
                Assert.True(Shows("panelInvite(Clone)/ScrollViewCommunication", "\"tablec14f\""));

                // The open panel's tabs: every friend (the one offline so marked), the others, the friends online.
                World.Run("click panelInvite(Clone)/obj_ChooseType/AllFriend");
                Assert.True(Shows("panelInvite(Clone)/ScrollViewAllFriend", "\"tablec14o\""));
                Assert.Contains("\"tablec14f\"", Show("panelInvite(Clone)/ScrollViewAllFriend"));
                Assert.Contains("\"" + LangHelper.GetText("poker_invite_offline") + "\"", Show("panelInvite(Clone)/ScrollViewAllFriend"));
                World.Run("click panelInvite(Clone)/obj_ChooseType/Communication");
                Assert.True(Shows("panelInvite(Clone)/ScrollViewCommunication", "\"tablec14f\""));
                World.Run("click panelInvite(Clone)/obj_ChooseType/Online");
                Assert.True(Shows("panelInvite(Clone)/ScrollViewOnline", "\"tablec14f\""));
                Assert.DoesNotContain("tablec14o", Show("panelInvite(Clone)/ScrollViewOnline"));

                // Nobody ticked: the greyed invite button takes no touch, and the panel stays open.
                int sent = Count("GME7");
                World.Run("click panelInvite(Clone)/button_invite");
                World.Player.RunFor(0.5);
                Assert.Equal(sent, Count("GME7"));
                Assert.Contains("\"tablec14f\"", Show("panelInvite(Clone)/ScrollViewOnline"));

                string[] rows = Show("panelInvite(Clone)/ScrollViewOnline").Split("prf_Friend(Clone)").Skip(1).ToArray();
                int row = Array.FindIndex(rows, r => r.Contains("\"tablec14f\"")) + 1;
                World.Run("click panelInvite(Clone)/ScrollViewOnline/prf_Friend(Clone)#" + row + "/Select");
                Assert.Contains("Sprite", Show("panelInvite(Clone)/ScrollViewOnline/prf_Friend(Clone)#" + row + "/Select"));
                World.Run("click panelInvite(Clone)/button_invite");
                GameProtocol.MSG.GME7_Push invite = new GameProtocol.MSG.GME7_Push(friend.Await("GME7"));
                Assert.Equal("tablec14", invite.Username);
                Assert.Equal("1002", invite.TableId);
                Assert.Equal(10, invite.Position);
                LeaveTable();
            }
        }

        [Fact]
        public void C15_ChatAndEmoticonsReachTheOthersAndShowAtTheirSeat()
        {
            Phases(free: 60);
            using (Rival rival = new Rival("tablec15r"))
            {
                rival.Join("1001", 9);
                EnterTable("tablec15", "1001");
                // a viewer's click opens no chat
                Transform chat = View.ChatIntialize.Instance.ChatInGame.BackGround.transform;
                float hidden = chat.localPosition.x;
                World.Run("click ChatButton");
                World.Player.RunFor(0.5);
                Assert.Equal(hidden, chat.localPosition.x);
                SitAt("tablec15", "1001", 3);
                World.Run("click ChatButton");
                Assert.True(World.RunUntil(() => chat.localPosition.x != hidden));
                World.Run("type inputChat Hello table");
                World.Run("call ChatInGameViewScript.SendChat_Click");
                GameProtocol.GME.GME0_Push said = new GameProtocol.GME.GME0_Push(rival.Await("GME0"));
                Assert.Equal("tablec15", said.Username);
                Assert.Equal("Hello table", said.ChatMsg);

                Assert.Equal(0, rival.Send<GameProtocol.GME.GME0_Response>(new GameProtocol.GME.GME0_Request { ChatMsg = "Hi there" }).ErrorCode);
                Assert.True(Shows("ScrollChat", "tablec15r:[-] Hi there"));
                Assert.True(Shows("ListItemChat_1", "\"Hi there\""));
                Assert.Equal(0, rival.Send<GameProtocol.GME.GME0_Response>(new GameProtocol.GME.GME0_Request { ChatMsg = ":)" }).ErrorCode);
                Assert.True(Shows("ListItemEmotion_1", "ListEmotion_0(Clone)"));

                World.Run("click ChatButton");
                World.Run("call ChatInGameViewScript.callEmotionClick");
                World.Run("click wgEmotion/frame22");
                Assert.Equal(":D", new GameProtocol.GME.GME0_Push(rival.Await("GME0", 1)).ChatMsg);
                LeaveTable();
            }
        }

        [Fact]
        public void C16_AProfileAtTheTableGivesAFriendRequestAGiftAndPowerUps()
        {
            Phases(free: 60);
            using (Rival rival = new Rival("tablec16r"))
            {
                rival.Join("1002", 3);
                EnterTable("tablec16", "1002");
                SitAt("tablec16", "1002", 6);
                World.Player.RunFor(1.5);
                World.Run("click ListPlayer_3/Avatar");
                Assert.True(Shows("lbl_Silver", "\"500.000\""));
                Assert.True(Shows("lbl_UserName", "\"tablec16r\""));
                Assert.True(Shows("lbl_TLwin", "\"0 (0%)\""));

                World.Run("click button_AddFriend");
                Assert.True(Shows("PopupPrefab(Clone)/Content", "Friend request sent to tablec16r"));
                World.Run("click PopupPrefab(Clone)/OKButton");
                Assert.Equal("tablec16", new GameProtocol.FRI.FRI1_Push(rival.Await("FRI1")).Uname);

                World.Run("click btnICon_2");
                GameProtocol.GME.GME10_Push gift = new GameProtocol.GME.GME10_Push(rival.Await("GME10"));
                Assert.Equal("btnICon_2", gift.ItemUrl);
                Assert.Equal("tablec16r", gift.PlayerTo);
                Assert.Equal("tablec16", gift.PlayerFrom.Username);

                World.Player.RunFor(1);
                World.Run("click ListPlayer_6/Avatar");
                Assert.True(Shows("tableMagic", "lblMoney \"20K\""));
                World.Run("call MagicGiftView.OnClickItem prf_magicItem(Clone)");
                Assert.True(Shows("PopupPrefab(Clone)/Content", "Double experience for a day"));
                World.Run("click PopupPrefab(Clone)/OKButton");
                Assert.True(Shows("PopupPrefab(Clone)/Content", "You bought: Double experience for a day"));
                Assert.Contains("x2exp", AccountOf("tablec16").PowerUps);
                Assert.Equal(495000, AccountOf("tablec16").Silver);
                World.Run("click PopupPrefab(Clone)/OKButton");
                LeaveTable();
            }
        }

        [Fact]
        public void C17_TheTreasureOpensAfterPlayingAndPaysItsBonus()
        {
            Phases(free: 60);
            World.Server.TreasureSeconds = 2;
            try
            {
                EnterTable("tablec17", "1001");
                SitAt("tablec17", "1001", 5);
                World.Player.RunFor(2.5);
                World.Run("click BtnTreasure");
                Assert.True(Shows("ECountDown/LblTime", "Nhận ngay"));
                World.Run("click ECountDown/Button");
                Assert.True(Shows("MessageLabel", "The treasure gives you 2000"));
                Assert.True(Shows("UserCashLabel", "\"502K\""));
                Assert.Equal(502000, AccountOf("tablec17").Silver);
                LeaveTable();
            }
            finally
            {
                World.Server.TreasureSeconds = 300;
            }
        }

        [Fact]
        public void C18_FourRedsWinTheJackpotAndTheRoundsExperienceALevel()
        {
            Phases();
            World.Server.NextDice = new[] { 0, 0, 0, 0 };
            long jackpot;
            lock (World.Server.Lock)
            {
                jackpot = World.Server.Jackpot;
            }
            using (Rival rival = new Rival("tablec18r"))
            {
                rival.Join("1006", 1);
                EnterTable("tablec18", "1006");
                lock (World.Server.Lock)
                {
                    AccountOf("tablec18").Exp = 90;
                }
                SitAt("tablec18", "1006", 4);
                AwaitState("1006", XodTable.Betting, 0);
                World.Run("click XocDiaButtonViewScript/BettingLevel_0");
                World.Run("click Slots_2");
                Assert.True(Shows("UserCashLabel", "\"499K\""));
                Assert.Equal(0, rival.Send<XOD2_Response>(new XOD2_Request { SlotId = "S_40", Bet = 1000 }).ErrorCode);
                Assert.True(Shows("lbl_levelUp", "\"2\"", 60));
                Assert.True(Shows("MessageLabel", "Level 2! A bonus of 2000", 30));
                Assert.True(Shows("MessageLabel", "tablec18 wins the jackpot: ", 30));
                long win = long.Parse(Show("MessageLabel").Split("jackpot: ")[1].Split('"')[0]);
                Assert.True(win >= jackpot / 20);
                Assert.Equal(512000 + 2000 + win, AccountOf("tablec18").Silver);
                // The cash shown at once, the user's own and the other winner's seat (seat 1, turned to 3).
                Assert.True(Shows("UserCashLabel", "\"" + MoneyHelper.FormatRelativelyWithoutUnitForCenter(AccountOf("tablec18").Silver) + "\"", 3));
                Assert.True(Shows("ListPlayer_3/MoneyLabel", "\"" + MoneyHelper.FormatRelativelyWithoutUnitForCenter(AccountOf("tablec18r").Silver) + "\"", 3));
                LeaveTable();
            }
        }
    }
}
