// Part of the game server stand-in: the rounds of a Xoc Dia table, on a thread of their own that
// holds the server's lock except while it waits for a phase to end. A round: XOD0 (the banker
// shakes: the dice are cast), XOD1 (betting), XOD30 (the banker sells doors; the server's banker
// keeps them all at once, XOD4), XOD7 (selling over: the bets on doors sold to nobody are given
// back), XOD70 (the player with the biggest bet may open the bowl), XOD71 (the dice), XOD8 (the
// pay-out), then the banker changes hands if one asked (XOD90) and players out of money are told
// (SBI70_XOD). Rounds go on while someone sits at the table or banks; before and after each round the
// players whose connection is gone leave the table.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GameProtocol.XOD;

namespace Server
{
    public partial class GameServer
    {
        private void StartRounds(XodTable table)
        {
            if (table.Running || !HasPlayers(table))
            {
                return;
            }
            table.Running = true;
            new Thread(() => RunRounds(table)) { IsBackground = true, Name = "Xoc Dia table " + table.Id }.Start();
        }

        private static bool HasPlayers(XodTable table)
        {
            return table.Seats.Count > 0 || (table.Banker != null && table.Banker.TableId == table.Id);
        }

        private void RunRounds(XodTable table)
        {
            lock (Lock)
            {
                try
                {
                    Wait(table, TableTimes.Free, () => !HasPlayers(table));
                    while (true)
                    {
                        LeaveAbsent(table);
                        if (!HasPlayers(table))
                        {
                            break;
                        }
                        PlayRound(table);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Server: table " + table.Id + " stopped: " + e);
                }
                finally
                {
                    table.Running = false;
                    table.State = XodTable.Waiting;
                    if (table.Banker != null && table.Banker.TableId != table.Id)
                    {
                        ServerBanks(table);
                    }
                }
            }
        }

        private void PlayRound(XodTable table)
        {
            table.Round++;
            table.Bets.Clear();
            table.OnSale.Clear();
            table.Buyers.Clear();
            table.SellingOver = false;
            table.Opener = null;
            table.Opened = false;
            table.Dice = NextDice ?? Enumerable.Range(0, 4).Select(i => random.Next(2)).ToArray();
            NextDice = null;
            string banker = table.Banker != null ? table.Banker.Username : XodTable.ServerBanker;

            table.State = XodTable.Playing;
            PushAll(table, new XOD0_Push { Message = "Round " + table.Round + ": " + BankerName(table) + " shakes the bowl" });
            Wait(table, TableTimes.Deal, () => Deserted(table));

            table.State = XodTable.Betting;
            PushAll(table, new XOD1_Push { Message = "Place your bets" });
            // A second more than the clients count down from XOD1: their countdowns close betting before XOD30 starts selling.
            Wait(table, TableTimes.TurnBet + 1, () => Deserted(table));
            if (Deserted(table))
            {
                table.State = XodTable.Waiting;
                return;
            }

            table.State = XodTable.Selling;
            PushAll(table, new XOD30_Push { Message = BankerName(table) + " may sell a door" });
            if (table.Banker == null || table.Banker.TableId != table.Id)
            {
                KeepAll(table);
            }
            Wait(table, TableTimes.TurnDealer, () => table.SellingOver);
            table.SellingOver = true;
            EndSelling(table);

            table.State = XodTable.ShowResult;
            table.Opener = table.Bets.Where(b => b.Value.Sum() > 0 && table.Members.Contains(b.Key))
                .OrderByDescending(b => b.Value.Sum()).Select(b => b.Key).FirstOrDefault()
                ?? (table.Banker != null && table.Banker.TableId == table.Id ? table.Banker : null);
            string opener = table.Opener != null ? table.Opener.Username : banker;
            PushAll(table, new XOD70_Push { PlayerName = opener, Duration = TableTimes.Open, Message = (table.Opener != null ? table.Opener.DisplayName : BankerName(table)) + " opens the bowl" });
            Wait(table, TableTimes.Open, () => table.Opened);
            if (!table.Opened)
            {
                OpenBowl(table, null);
            }
            Wait(table, TableTimes.ShowDice);

            Dictionary<Account, long> nets;
            XOD8_Push result = table.Settle(out nets);
            PushAll(table, result);
            table.Histories.Add(table.Dice.Sum() % 2);
            foreach (KeyValuePair<Account, long> net in nets.Where(n => table.Bets.ContainsKey(n.Key)))
            {
                List<XOD10_Response.Record> records;
                if (!table.Records.TryGetValue(net.Key.Username, out records))
                {
                    records = table.Records[net.Key.Username] = new List<XOD10_Response.Record>();
                }
                records.Add(new XOD10_Response.Record
                {
                    TableId = table.Id,
                    Time = DateTime.Now,
                    Bets = XodTable.CurrentBet(i => table.BetsOf(net.Key)[i]),
                    Result = result.WinSlots,
                    WinLoseCash = net.Value,
                    UrlPlayback = ""
                });
            }
            AfterRound(table, nets);

            table.State = XodTable.Waiting;
            foreach (Account member in table.Members.Where(m => table.SeatOf(m) >= 0 && table.CashOf(m) < table.BetValues[0]))
            {
                PushTo(member, new SBI70_XOD_Push { PlayerName = member.Username, TableId = table.Id, Message = "You are out of money" });
            }
            LeaveAbsent(table);
            if (table.Banker != null && (table.Banker.TableId != table.Id || table.CashOf(table.Banker) < table.BankerCash))
            {
                ServerBanks(table);
            }
            if (table.Banker == null && table.NextBanker != null)
            {
                HandOverBanker(table);
            }
            Wait(table, TableTimes.Summary + TableTimes.Free, () => !HasPlayers(table));
        }

        /// <summary>The members whose connections are gone leave the table.</summary>
        private void LeaveAbsent(XodTable table)
        {
            foreach (Account absent in table.Members.Where(m => !SessionsOf(m).Any()).ToList())
            {
                Leave(table, absent);
            }
        }

        /// <summary>Nobody plays at the table and nobody has bet: the round stops.</summary>
        private static bool Deserted(XodTable table)
        {
            return !HasPlayers(table) && table.Bets.Values.All(b => b.Sum() == 0);
        }

        private string BankerName(XodTable table)
        {
            return table.Banker != null ? table.Banker.DisplayName : "The banker";
        }

        /// <summary>The banker keeps every door: selling is over (XOD4 to the others).</summary>
        private void KeepAll(XodTable table)
        {
            table.SellingOver = true;
            string banker = table.Banker != null ? table.Banker.Username : XodTable.ServerBanker;
            foreach (Account member in table.Members.Where(m => m != table.Banker))
            {
                PushTo(member, new XOD4_Push { PlayerName = banker, Message = BankerName(table) + " keeps all doors" });
            }
            Monitor.PulseAll(Lock);
        }

        /// <summary>Gives back the bets on the doors sold to nobody, and tells every one (XOD7, each their own refund).</summary>
        private void EndSelling(XodTable table)
        {
            Dictionary<Account, long> refunds = new Dictionary<Account, long>();
            List<XOD7_Push.SellSlot> unsold = new List<XOD7_Push.SellSlot>();
            foreach (string slot in table.OnSale.Where(s => !table.Buyers.ContainsKey(s)))
            {
                int door = Array.IndexOf(XodTable.Doors, slot);
                List<XOD7_Push.Player> players = new List<XOD7_Push.Player>();
                foreach (KeyValuePair<Account, long[]> bet in table.Bets.Where(b => b.Value[door] > 0))
                {
                    long stake = bet.Value[door];
                    bet.Value[door] = 0;
                    table.AddCash(bet.Key, stake);
                    refunds[bet.Key] = (refunds.ContainsKey(bet.Key) ? refunds[bet.Key] : 0) + stake;
                    players.Add(new XOD7_Push.Player { Playername = table.ChipName(bet.Key), Wlcash = stake, Cash = table.CashOf(bet.Key) });
                }
                unsold.Add(new XOD7_Push.SellSlot { SlotId = slot, Players = players.ToArray() });
            }
            foreach (Account member in table.Members)
            {
                PushTo(member, new XOD7_Push
                {
                    Message = unsold.Count > 0 ? "The bets on unsold doors are given back" : "Selling is over",
                    SellSlots = unsold.ToArray(),
                    Slots = table.BoughtDoors(member),
                    TotalUserBet = table.BetsOf(member).Sum(),
                    Refund = new XOD7_Push.Player
                    {
                        Playername = member.Username,
                        Wlcash = refunds.ContainsKey(member) ? refunds[member] : 0,
                        Cash = table.CashOf(member)
                    }
                });
            }
        }

        /// <summary>The bowl is opened (by the chosen player, or by the server when account is null): XOD71 to the others.</summary>
        private void OpenBowl(XodTable table, Account account)
        {
            table.Opened = true;
            string opener = table.Opener != null ? table.Opener.Username : (table.Banker != null ? table.Banker.Username : XodTable.ServerBanker);
            foreach (Account member in table.Members.Where(m => m != account))
            {
                PushTo(member, new XOD71_Push { UserName = opener, Dices = table.Dice, Message = "" });
            }
            Monitor.PulseAll(Lock);
        }

        private void PushAll(XodTable table, GameProtocol.Protocol.MessageBase push)
        {
            foreach (Account member in table.Members)
            {
                PushTo(member, push);
            }
        }

        /// <summary>Waits (the lock released) until the phase's seconds are over, or until done holds.</summary>
        private void Wait(XodTable table, int seconds, Func<bool> done = null)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            table.PhaseEnds = end;
            while (done == null || !done())
            {
                TimeSpan left = end - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                {
                    return;
                }
                Monitor.Wait(Lock, left);
            }
        }
    }
}
