// Part of the game server stand-in: the Xoc Dia tables. A table of the lobby is opened at the first
// SBI_XOD2 that names it and keeps its players (seats 1-11), its viewers (standing around it, on
// the left or right side: view_slot_1, view_slot_2), its banker (the server's own, or a player who
// asked with XOD9; seat 0) and the round that is played. This file answers the table config
// (SBI_XOD2), joining, sitting and reconnecting (SBI_XOD5), leaving (SBI_XOD6), standing up
// (SBI_XOD7), the viewer lists (SBI30_XOD, with the SBI31_XOD counts pushed), and the player's
// acts in a round: bet (XOD2), cancel (XOD3), keep all doors (XOD4), sell a door (XOD5), buy a
// door (XOD6), become the banker (XOD9), open the bowl (XOD71) and the table's history (XOD10).
// The rounds themselves run in TableRound.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GameProtocol.Protocol;
using GameProtocol.SBI;
using GameProtocol.XOD;

namespace Server
{
    public partial class GameServer
    {
        /// <summary>How long the phases of a round last; a test may shorten them.</summary>
        public readonly TableTimes TableTimes = new TableTimes();

        /// <summary>The dice of the next round's shake (0 red, 1 white), as a dealer would set them; random when null.</summary>
        public int[] NextDice;

        /// <summary>The open Xoc Dia tables by id.</summary>
        public readonly Dictionary<string, XodTable> XodTables = new Dictionary<string, XodTable>();

        [Code("SBI_XOD2")]
        private MessageBase SbiXod2(Session session, Dictionary<byte, object> data)
        {
            SBI2_XOD_Request request = Read<SBI2_XOD_Request>(data);
            LobbyTable lobby = Tables.FirstOrDefault(t => t.Id == request.TableId);
            if (session.Account == null || request.GameId != XocDia || lobby == null)
            {
                return Fail(new SBI2_XOD_Response(), "No such table");
            }
            XodTable table = TableOf(lobby);
            bool invited = request.JoinType == 1 || request.JoinType == 2;
            if (lobby.Password.Length > 0 && !invited && request.Password != lobby.Password && !table.Members.Contains(session.Account))
            {
                // 6: the password is missing or wrong, which the lobby's search answers with its password popup
                return new SBI2_XOD_Response { ErrorCode = 6, ErrorMsg = "Wrong password" };
            }
            long blind = lobby.Blind;
            return new SBI2_XOD_Response
            {
                CashType = lobby.Type,
                Blind = blind,
                BetValues = table.BetValues,
                MinCashin = lobby.Cashin,
                MaxCashin = blind * 1000,
                Tip = blind,
                Times = new SBI2_XOD_Response.Time
                {
                    Deal = TableTimes.Deal,
                    TurnBet = TableTimes.TurnBet,
                    TurnDealer = TableTimes.TurnDealer,
                    ShowDice = TableTimes.ShowDice,
                    ShowWinSlots = TableTimes.ShowWinSlots,
                    PhaseSummary = TableTimes.Summary,
                    PhaseEnd = TableTimes.PhaseEnd,
                    Free = TableTimes.Free
                },
                SlotsRates = new SBI2_XOD_Response.SlotsRate
                {
                    S_EVEN = XodTable.Rates[0],
                    S_ODD = XodTable.Rates[1],
                    S_40 = XodTable.Rates[2],
                    S_04 = XodTable.Rates[3],
                    S_31 = XodTable.Rates[4],
                    S_13 = XodTable.Rates[5]
                },
                SlotCount = XodTable.Doors.Length,
                Slots = XodTable.Doors,
                MaxBetOnSlot = table.MaxBetOnSlot
            };
        }

        [Code("SBI_XOD5")]
        private MessageBase SbiXod5(Session session, Dictionary<byte, object> data)
        {
            SBI5_XOD_Request request = Read<SBI5_XOD_Request>(data);
            Account account = session.Account;
            LobbyTable lobby = Tables.FirstOrDefault(t => t.Id == request.TableId);
            if (account == null || lobby == null || request.GameId != XocDia)
            {
                return new SBI5_XOD_Response { ErrorCode = 2, ErrorMsg = "No such table" };
            }
            XodTable table = TableOf(lobby);
            LeaveAbsent(table);
            if (account.TableId != null && account.TableId != table.Id && XodTables.ContainsKey(account.TableId))
            {
                Leave(XodTables[account.TableId], account);
            }
            if (!table.Members.Contains(account))
            {
                table.Viewers[account] = table.Viewers.Values.Count(v => v == 1) <= table.Viewers.Values.Count(v => v == 2) ? 1 : 2;
                account.GameId = lobby.GameId;
                account.TableId = lobby.Id;
                PushViewerCounts(table);
            }
            int position = request.Position;
            if (position > 0 && table.SeatOf(account) < 0 && table.Banker != account)
            {
                if (position > XodTable.SeatCount || table.Seats.ContainsKey(position))
                {
                    return Fail(new SBI5_XOD_Response(), "This seat is taken");
                }
                if (table.Seats.Count >= lobby.Slots)
                {
                    return Fail(new SBI5_XOD_Response(), "The table is full");
                }
                if (table.CashOf(account) < lobby.Cashin)
                {
                    return Fail(new SBI5_XOD_Response(), "You need " + lobby.Cashin + " to sit at this table");
                }
                Sit(table, account, position);
            }
            return TableState(table, account);
        }

        [Code("SBI_XOD6")]
        private MessageBase SbiXod6(Session session, Dictionary<byte, object> data)
        {
            XodTable table = TableOf(session);
            if (table == null)
            {
                return Fail(new SBI6_XOD_Response(), "You are not at a table");
            }
            Leave(table, session.Account);
            return new SBI6_XOD_Response { ErrorMsg = "You left table " + table.Id };
        }

        [Code("SBI_XOD7")]
        private MessageBase SbiXod7(Session session, Dictionary<byte, object> data)
        {
            XodTable table = TableOf(session);
            Account account = session.Account;
            if (table == null || (table.SeatOf(account) < 0 && table.Banker != account))
            {
                return Fail(new SBI7_XOD_Response(), "You are not sitting");
            }
            if (table.Banker == account)
            {
                if (table.State != XodTable.Waiting)
                {
                    return Fail(new SBI7_XOD_Response(), "The banker cannot stand up during a round");
                }
                ServerBanks(table);
                return new SBI7_XOD_Response { ErrorMsg = "You are no longer the banker" };
            }
            StandUp(table, account);
            return new SBI7_XOD_Response { ErrorMsg = "You stood up" };
        }

        [Code("SBI30_XOD")]
        private MessageBase Sbi30Xod(Session session, Dictionary<byte, object> data)
        {
            SBI30_XOD_Request request = Read<SBI30_XOD_Request>(data);
            XodTable table = TableOf(session);
            if (table == null)
            {
                return Fail(new SBI30_XOD_Response(), "You are not at a table");
            }
            int side = request.ViewSlotId == "view_slot_2" ? 2 : 1;
            return new SBI30_XOD_Response
            {
                Players = table.Viewers.Where(v => v.Value == side).Select(v => table.Record(v.Key, -1)).ToArray()
            };
        }

        [Code("XOD2")]
        private MessageBase Xod2(Session session, Dictionary<byte, object> data)
        {
            XOD2_Request request = Read<XOD2_Request>(data);
            XodTable table = TableOf(session);
            Account account = session.Account;
            int door = Array.IndexOf(XodTable.Doors, request.SlotId);
            if (table == null || table.State != XodTable.Betting)
            {
                return Fail(new XOD2_Response(), "Betting is closed");
            }
            if (table.Banker == account)
            {
                return Fail(new XOD2_Response(), "The banker does not bet");
            }
            if (door < 0 || request.Bet <= 0)
            {
                return Fail(new XOD2_Response(), "No such bet");
            }
            if (table.CashOf(account) < request.Bet)
            {
                return Fail(new XOD2_Response(), "You do not have enough money for this bet");
            }
            long[] bets = table.PlaceBets(account);
            if (bets[door] + request.Bet > table.MaxBetOnSlot)
            {
                return Fail(new XOD2_Response(), "The most one may bet on a door is " + table.MaxBetOnSlot);
            }
            bets[door] += request.Bet;
            if (table.Banker != null && table.BankerWorstLoss() > table.CashOf(table.Banker))
            {
                bets[door] -= request.Bet;
                return Fail(new XOD2_Response(), "The banker cannot cover this bet");
            }
            table.AddCash(account, -request.Bet);
            foreach (Account other in table.Members.Where(m => m != account))
            {
                PushTo(other, new XOD2_Push
                {
                    PlayerName = table.ChipName(account),
                    SlotId = request.SlotId,
                    Bet = request.Bet,
                    Total = table.DoorTotal(door),
                    Cash = table.CashOf(account)
                });
            }
            return new XOD2_Response
            {
                SlotId = request.SlotId,
                Bet = request.Bet,
                UserBet = bets[door],
                Total = table.DoorTotal(door),
                TotalUserBet = bets.Sum(),
                Cash = table.CashOf(account)
            };
        }

        [Code("XOD3")]
        private MessageBase Xod3(Session session, Dictionary<byte, object> data)
        {
            XodTable table = TableOf(session);
            Account account = session.Account;
            if (table == null || table.State != XodTable.Betting)
            {
                return Fail(new XOD3_Response(), "Bets can only be cancelled while betting");
            }
            long[] bets = table.BetsOf(account);
            if (bets.Sum() == 0)
            {
                return Fail(new XOD3_Response(), "You have no bets to cancel");
            }
            table.AddCash(account, bets.Sum());
            table.Bets.Remove(account);
            XOD3_Response.Slot[] slots = table.DoorTotals();
            foreach (Account other in table.Members.Where(m => m != account))
            {
                PushTo(other, new XOD3_Push { PlayerName = table.ChipName(account), Slots = slots, Cash = table.CashOf(account) });
            }
            return new XOD3_Response { Slots = slots, Cash = table.CashOf(account) };
        }

        [Code("XOD4")]
        private MessageBase Xod4(Session session, Dictionary<byte, object> data)
        {
            XodTable table = TableOf(session);
            if (table == null || table.State != XodTable.Selling || table.Banker != session.Account || table.SellingOver)
            {
                return Fail(new XOD4_Response(), "Only the banker keeps the doors, while selling");
            }
            KeepAll(table);
            return new XOD4_Response();
        }

        [Code("XOD5")]
        private MessageBase Xod5(Session session, Dictionary<byte, object> data)
        {
            XOD5_Request request = Read<XOD5_Request>(data);
            XodTable table = TableOf(session);
            int door = Array.IndexOf(XodTable.Doors, request.SlotId);
            if (table == null || table.State != XodTable.Selling || table.Banker != session.Account || table.SellingOver)
            {
                return Fail(new XOD5_Response(), "Only the banker sells a door, while selling");
            }
            if (door < 0 || door > 1 || table.DoorTotal(door) == 0 || table.OnSale.Contains(request.SlotId))
            {
                return Fail(new XOD5_Response(), "This door cannot be sold");
            }
            table.OnSale.Add(request.SlotId);
            foreach (Account other in table.Members.Where(m => m != session.Account))
            {
                PushTo(other, new XOD5_Push
                {
                    PlayerName = session.Account.Username,
                    SlotId = request.SlotId,
                    Message = session.Account.DisplayName + " sells the door " + XodTable.DoorName(door)
                });
            }
            return new XOD5_Response { SlotId = request.SlotId };
        }

        [Code("XOD6")]
        private MessageBase Xod6(Session session, Dictionary<byte, object> data)
        {
            XOD6_Request request = Read<XOD6_Request>(data);
            XodTable table = TableOf(session);
            Account account = session.Account;
            int door = Array.IndexOf(XodTable.Doors, request.SlotId);
            if (table == null || table.State != XodTable.Selling || table.SellingOver || !table.OnSale.Contains(request.SlotId ?? ""))
            {
                return Fail(new XOD6_Response(), "This door is not for sale");
            }
            if (table.Buyers.ContainsKey(request.SlotId))
            {
                return Fail(new XOD6_Response(), "This door is sold already");
            }
            if (table.Banker == account || table.BetsOf(account)[door] > 0)
            {
                return Fail(new XOD6_Response(), "You cannot buy a door you bet on");
            }
            long cover = table.DoorTotal(door) * XodTable.Rates[door];
            if (table.CashOf(account) < cover)
            {
                return Fail(new XOD6_Response(), "You need " + cover + " to buy this door");
            }
            table.Buyers[request.SlotId] = account;
            foreach (Account other in table.Members.Where(m => m != account))
            {
                PushTo(other, new XOD6_Push { PlayerName = account.Username, SlotId = request.SlotId, Message = account.DisplayName });
            }
            return new XOD6_Response { SlotId = request.SlotId, Message = account.DisplayName };
        }

        [Code("XOD9")]
        private MessageBase Xod9(Session session, Dictionary<byte, object> data)
        {
            XodTable table = TableOf(session);
            Account account = session.Account;
            if (table == null)
            {
                return Fail(new XOD9_Response(), "You are not at a table");
            }
            if (table.Banker == account || table.NextBanker == account)
            {
                return Fail(new XOD9_Response(), "You are the banker already");
            }
            if (table.Banker != null || table.NextBanker != null)
            {
                return new XOD9_Response { ErrorCode = 2, ErrorMsg = "Another player is the banker" };
            }
            if (table.CashOf(account) < table.BankerCash)
            {
                return new XOD9_Response { ErrorCode = 3, ErrorMsg = "The banker needs " + table.BankerCash };
            }
            table.NextBanker = account;
            if (table.State == XodTable.Waiting)
            {
                HandOverBanker(table);
                StartRounds(table);
                return new XOD9_Response { ErrorMsg = "You are the banker" };
            }
            foreach (Account other in table.Members.Where(m => m != account))
            {
                PushTo(other, new XOD9_Push { PlayerName = account.Username, Message = account.DisplayName + " will be the banker from the next round" });
            }
            return new XOD9_Response { ErrorMsg = "You will be the banker from the next round" };
        }

        [Code("XOD71")]
        private MessageBase Xod71(Session session, Dictionary<byte, object> data)
        {
            XodTable table = TableOf(session);
            if (table == null || table.State != XodTable.ShowResult || table.Opened || table.Opener != session.Account)
            {
                return Fail(new XOD71_Response(), "It is not yours to open the bowl");
            }
            OpenBowl(table, session.Account);
            return new XOD71_Response { UserName = session.Account.Username, Dices = table.Dice };
        }

        [Code("XOD10")]
        private MessageBase Xod10(Session session, Dictionary<byte, object> data)
        {
            XodTable table = TableOf(session);
            List<XOD10_Response.Record> records;
            if (table == null || !table.Records.TryGetValue(session.Account.Username, out records))
            {
                records = new List<XOD10_Response.Record>();
            }
            return new XOD10_Response { Records = records.AsEnumerable().Reverse().ToArray() };
        }

        /// <summary>The table the session's account is at (as player, banker or viewer), or null.</summary>
        private XodTable TableOf(Session session)
        {
            XodTable table;
            if (session.Account == null || session.Account.TableId == null || !XodTables.TryGetValue(session.Account.TableId, out table))
            {
                return null;
            }
            return table.Members.Contains(session.Account) ? table : null;
        }

        private XodTable TableOf(LobbyTable lobby)
        {
            XodTable table;
            if (!XodTables.TryGetValue(lobby.Id, out table))
            {
                table = XodTables[lobby.Id] = new XodTable(lobby);
            }
            return table;
        }

        /// <summary>The table as the account sees it (SBI_XOD5).</summary>
        private SBI5_XOD_Response TableState(XodTable table, Account account)
        {
            int seat = table.Banker == account ? 0 : table.SeatOf(account);
            SBI5_XOD_Response.Player user = table.Player(account, seat);
            List<SBI5_XOD_Response.Player> players = table.Seats.Where(s => s.Value != account).Select(s => table.Player(s.Value, s.Key)).ToList();
            if (table.Banker != null && table.Banker != account)
            {
                players.Add(table.Player(table.Banker, 0));
            }
            long[] bets = table.BetsOf(account);
            return new SBI5_XOD_Response
            {
                MinCashin = (int)table.Lobby.Cashin,
                TableState = table.State,
                TotalUserBet = bets.Sum(),
                Users = user,
                Players = players.ToArray(),
                CurrentBets = XodTable.CurrentBet(i => table.DoorTotal(i)),
                SellSlots = table.State == XodTable.Selling ? table.OnSale.Where(d => !table.Buyers.ContainsKey(d)).ToArray() : new string[0],
                Slots = table.BoughtDoors(account),
                Master = table.Banker != null ? table.Banker.Username : XodTable.ServerBanker,
                TimeRemain = Math.Max(0, (int)Math.Ceiling((table.PhaseEnds - DateTime.UtcNow).TotalSeconds)),
                Jackpot = true,
                TotalPot = Jackpot,
                Histories = table.Histories.ToArray()
            };
        }

        private void Sit(XodTable table, Account account, int seat)
        {
            table.Viewers.Remove(account);
            table.Seats[seat] = account;
            table.Lobby.Seated++;
            account.SeatedSince = DateTime.UtcNow;
            foreach (Account other in table.Members.Where(m => m != account))
            {
                PushTo(other, new SBI2_Push
                {
                    TableId = table.Id,
                    Username = account.Username,
                    DisplayName = account.DisplayName,
                    PlayerState = 1,
                    IsMaster = false,
                    Position = seat,
                    Cash = table.CashOf(account)
                });
            }
            PushViewerCounts(table);
            StartRounds(table);
        }

        /// <summary>A player leaves the seat and stands by the table (bets stay in the round).</summary>
        private void StandUp(XodTable table, Account account)
        {
            int seat = table.SeatOf(account);
            table.Seats.Remove(seat);
            table.Lobby.Seated--;
            account.StopTreasureClock();
            table.Viewers[account] = table.Viewers.Values.Count(v => v == 1) <= table.Viewers.Values.Count(v => v == 2) ? 1 : 2;
            foreach (Account other in table.Members.Where(m => m != account))
            {
                PushTo(other, new SBI7_Push
                {
                    TableId = table.Id,
                    Username = account.Username,
                    Dealer = "",
                    NextPlayer = "",
                    Reason = 0,
                    Msg = account.DisplayName + " stood up",
                    CashGold = account.Gold,
                    CashSilver = account.Silver
                });
            }
            PushViewerCounts(table);
            Monitor.PulseAll(Lock);
        }

        /// <summary>
        /// The account leaves the table: every one there (the account too) gets SBI6. Bets it placed
        /// in the running round stay and are settled; a banker banks to the end of the round.
        /// </summary>
        private void Leave(XodTable table, Account account)
        {
            if (table.SeatOf(account) >= 0)
            {
                table.Seats.Remove(table.SeatOf(account));
                table.Lobby.Seated--;
                account.StopTreasureClock();
            }
            table.Viewers.Remove(account);
            if (table.NextBanker == account)
            {
                table.NextBanker = null;
            }
            SBI6_Push left = new SBI6_Push
            {
                TableId = table.Id,
                Username = account.Username,
                Dealer = "",
                NextPlayer = "",
                Reason = 0,
                Msg = account.DisplayName + " left the table",
                CashGold = account.Gold,
                CashSilver = account.Silver
            };
            foreach (Account other in table.Members.Where(m => m != account).Append(account))
            {
                PushTo(other, left);
            }
            if (table.Banker == account && table.State == XodTable.Waiting)
            {
                ServerBanks(table);
            }
            account.GameId = null;
            account.TableId = null;
            PushViewerCounts(table);
            Monitor.PulseAll(Lock);
        }

        private void PushViewerCounts(XodTable table)
        {
            SBI31_XOD_Push counts = new SBI31_XOD_Push
            {
                view_slot_1 = table.Viewers.Values.Count(v => v == 1),
                view_slot_2 = table.Viewers.Values.Count(v => v == 2)
            };
            foreach (Account member in table.Members)
            {
                PushTo(member, counts);
            }
        }

        /// <summary>The player who asked to bank (NextBanker) becomes the banker: XOD90 to every one at the table.</summary>
        private void HandOverBanker(XodTable table)
        {
            Account banker = table.NextBanker;
            table.NextBanker = null;
            if (banker == null || !table.Members.Contains(banker) || table.CashOf(banker) < table.BankerCash)
            {
                return;
            }
            if (table.SeatOf(banker) >= 0)
            {
                table.Seats.Remove(table.SeatOf(banker));
                table.Lobby.Seated--;
            }
            table.Viewers.Remove(banker);
            table.Banker = banker;
            XOD90_Push push = new XOD90_Push { Banker = table.Record(banker, 0) };
            foreach (Account member in table.Members)
            {
                PushTo(member, push);
            }
            PushViewerCounts(table);
        }

        /// <summary>The server banks again: the player banker (if still at the table) stands by it.</summary>
        private void ServerBanks(XodTable table)
        {
            Account former = table.Banker;
            table.Banker = null;
            if (former != null && former.TableId == table.Id)
            {
                table.Viewers[former] = 1;
            }
            XOD90_Push push = new XOD90_Push
            {
                Banker = new SBI30_XOD_Response.Player { UserName = XodTable.ServerBanker, DispName = XodTable.ServerBanker, IsMaster = true, Position = 0 }
            };
            XOD9_Push free = new XOD9_Push { PlayerName = XodTable.ServerBanker, Message = "The banker's seat is free" };
            foreach (Account member in table.Members)
            {
                PushTo(member, push);
                PushTo(member, free);
            }
            PushViewerCounts(table);
        }
    }

    /// <summary>The phases of a round in seconds; SBI_XOD2 announces them as its Times.</summary>
    public class TableTimes
    {
        /// <summary>XOD0 to XOD1: the banker shakes the bowl (a player's client shows it for 10 s).</summary>
        public int Deal = 11;

        /// <summary>XOD1 to XOD30: betting (the server waits a second more, see PlayRound).</summary>
        public int TurnBet = 15;

        /// <summary>XOD30 to XOD7: the banker sells or keeps the doors.</summary>
        public int TurnDealer = 10;

        /// <summary>XOD70 to XOD71: the chosen player may open the bowl; then the server opens it.</summary>
        public int Open = 5;

        /// <summary>XOD71 to XOD8: the dice show (a player's client shows them for 4.5 s).</summary>
        public int ShowDice = 5;

        /// <summary>How long the clients light the winning doors, and each step of moving the chips.</summary>
        public int ShowWinSlots = 2;
        public int PhaseEnd = 2;

        /// <summary>XOD8 to the round's end (the clients pay out for ShowWinSlots + 3 PhaseEnd + 4 s), then Free to the next.</summary>
        public int Summary = 12;
        public int Free = 3;
    }

    public partial class Account
    {
        /// <summary>When the player sat down (the treasure clock runs while seated), or null.</summary>
        public DateTime? SeatedSince;

        /// <summary>Seconds played towards the next treasure.</summary>
        public double TreasurePlayed;

        public void StopTreasureClock()
        {
            if (SeatedSince != null)
            {
                TreasurePlayed += (DateTime.UtcNow - SeatedSince.Value).TotalSeconds;
                SeatedSince = null;
            }
        }
    }
}
