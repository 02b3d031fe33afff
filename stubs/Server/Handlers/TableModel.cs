// Part of the game server stand-in: one Xoc Dia table and its round, as plain state (guarded by the
// server's lock), with the rules of the doors. Four dice, red (0) or white (1); the doors are even and
// odd (the number of reds), and 4-0 (four reds), 0-4 (four whites), 3-1 (three reds) and 1-3 (one red).
// A winning bet is paid its stake times the door's rate (and gets its stake back); a losing bet goes to
// the door's banker: the player who bought the door, else the table's banker.
using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol.XOD;

namespace Server
{
    public class XodTable
    {
        /// <summary>The name the clients know the server's banker by.</summary>
        public const string ServerBanker = "Master_Xocdia";

        public const int SeatCount = 11;

        /// <summary>The states of a round, as BettingController.TableState numbers them.</summary>
        public const int Waiting = 0, Playing = 1, Betting = 2, Selling = 3, ShowResult = 4;

        /// <summary>The doors, in the order the table shows them (even and odd first: the banker sells those).</summary>
        public static readonly string[] Doors = { "S_EVEN", "S_ODD", "S_40", "S_04", "S_31", "S_13" };

        /// <summary>What a winning bet on each door pays, times its stake.</summary>
        public static readonly int[] Rates = { 1, 1, 12, 12, 3, 3 };

        public readonly LobbyTable Lobby;
        public readonly Dictionary<int, Account> Seats = new Dictionary<int, Account>();

        /// <summary>The players standing by the table, with their side (1 left, 2 right).</summary>
        public readonly Dictionary<Account, int> Viewers = new Dictionary<Account, int>();

        /// <summary>The player who banks, or null when the server does; the one who banks from the next round.</summary>
        public Account Banker;
        public Account NextBanker;

        public int State = Waiting;
        public DateTime PhaseEnds = DateTime.UtcNow;

        /// <summary>True while the round loop runs.</summary>
        public bool Running;
        public int Round;

        /// <summary>The bets of the round, per account and door (players who left keep theirs).</summary>
        public readonly Dictionary<Account, long[]> Bets = new Dictionary<Account, long[]>();

        /// <summary>The doors the banker sells, who bought which, and whether selling is over (kept or timed out).</summary>
        public readonly List<string> OnSale = new List<string>();
        public readonly Dictionary<string, Account> Buyers = new Dictionary<string, Account>();
        public bool SellingOver;

        public int[] Dice;

        /// <summary>The player who may open the bowl (null: the server opens it) and whether it is open.</summary>
        public Account Opener;
        public bool Opened;

        /// <summary>Results of the rounds, 0 even or 1 odd, oldest first.</summary>
        public readonly List<int> Histories = new List<int>();

        /// <summary>The rounds each player bet in at this table, oldest first.</summary>
        public readonly Dictionary<string, List<XOD10_Response.Record>> Records = new Dictionary<string, List<XOD10_Response.Record>>();

        public XodTable(LobbyTable lobby)
        {
            Lobby = lobby;
        }

        public string Id
        {
            get { return Lobby.Id; }
        }

        /// <summary>The chips: the stake, then 5, 10 and 50 stakes.</summary>
        public long[] BetValues
        {
            get { return new[] { Lobby.Blind, Lobby.Blind * 5, Lobby.Blind * 10, Lobby.Blind * 50 }; }
        }

        public long MaxBetOnSlot
        {
            get { return Lobby.Blind * 500; }
        }

        /// <summary>The money a player needs to bank.</summary>
        public long BankerCash
        {
            get { return Lobby.Blind * 200; }
        }

        /// <summary>Everyone at the table: players, banker and viewers.</summary>
        public List<Account> Members
        {
            get
            {
                List<Account> members = Seats.OrderBy(s => s.Key).Select(s => s.Value).ToList();
                if (Banker != null && Banker.TableId == Id)
                {
                    members.Add(Banker);
                }
                members.AddRange(Viewers.Keys);
                return members.Distinct().ToList();
            }
        }

        public int SeatOf(Account account)
        {
            foreach (KeyValuePair<int, Account> seat in Seats)
            {
                if (seat.Value == account)
                {
                    return seat.Key;
                }
            }
            return -1;
        }

        /// <summary>The money the table plays with: silver, or gold at a gold table.</summary>
        public long CashOf(Account account)
        {
            return Lobby.Type == 1 ? account.Gold : account.Silver;
        }

        public void AddCash(Account account, long amount)
        {
            if (Lobby.Type == 1)
            {
                account.Gold += amount;
            }
            else
            {
                account.Silver += amount;
            }
        }

        /// <summary>The name other clients throw a player's chips from: seated players by name, viewers by their side.</summary>
        public string ChipName(Account account)
        {
            if (SeatOf(account) >= 0 || Banker == account)
            {
                return account.Username;
            }
            int side;
            return Viewers.TryGetValue(account, out side) && side == 2 ? "view_slot_2" : "view_slot_1";
        }

        /// <summary>The account's bets of the round by door (zeros when it has none).</summary>
        public long[] BetsOf(Account account)
        {
            long[] bets;
            return Bets.TryGetValue(account, out bets) ? bets : new long[Doors.Length];
        }

        /// <summary>The account's bets of the round, kept with the round's bets to add to.</summary>
        public long[] PlaceBets(Account account)
        {
            long[] bets;
            if (!Bets.TryGetValue(account, out bets))
            {
                bets = Bets[account] = new long[Doors.Length];
            }
            return bets;
        }

        public long DoorTotal(int door)
        {
            return Bets.Values.Sum(b => b[door]);
        }

        public XOD3_Response.Slot[] DoorTotals()
        {
            return Doors.Select((d, i) => new XOD3_Response.Slot { SlotId = d, Total = DoorTotal(i) }).ToArray();
        }

        /// <summary>The doors bought from the banker, as SBI_XOD5 and XOD7 list them for the account.</summary>
        public XOD7_Push.Slot[] BoughtDoors(Account account)
        {
            return Buyers.Select(b => new XOD7_Push.Slot
            {
                SlotId = b.Key,
                PlayerAccept = b.Value.Username,
                UserBet = BetsOf(account)[Array.IndexOf(Doors, b.Key)],
                Total = DoorTotal(Array.IndexOf(Doors, b.Key))
            }).ToArray();
        }

        public SBI5_XOD_Response.Player Player(Account account, int position)
        {
            return new SBI5_XOD_Response.Player
            {
                Username = account.Username,
                DispName = account.DisplayName,
                PlayerState = position >= 0,
                IsMaster = Banker == account,
                Cash = CashOf(account),
                Position = position,
                Bet = CurrentBet(i => BetsOf(account)[i])
            };
        }

        public SBI30_XOD_Response.Player Record(Account account, int position)
        {
            return new SBI30_XOD_Response.Player
            {
                UserName = account.Username,
                DispName = account.DisplayName,
                IsMaster = Banker == account,
                State = position >= 0 ? 1 : 0,
                Cash = CashOf(account),
                Position = position
            };
        }

        public static SBI5_XOD_Response.CurrentBet CurrentBet(Func<int, long> amount)
        {
            return new SBI5_XOD_Response.CurrentBet
            {
                S_EVEN = amount(0),
                S_ODD = amount(1),
                S_40 = amount(2),
                S_04 = amount(3),
                S_31 = amount(4),
                S_13 = amount(5)
            };
        }

        /// <summary>The most the table's banker could lose this round, over the five ways the dice can fall.</summary>
        public long BankerWorstLoss()
        {
            long worst = 0;
            for (int reds = 0; reds <= 4; reds++)
            {
                long loss = 0;
                for (int door = 0; door < Doors.Length; door++)
                {
                    loss += Wins(door, reds) ? DoorTotal(door) * Rates[door] : -DoorTotal(door);
                }
                worst = Math.Max(worst, loss);
            }
            return worst;
        }

        /// <summary>Whether the door wins when the dice show that many reds.</summary>
        public static bool Wins(int door, int reds)
        {
            switch (Doors[door])
            {
                case "S_EVEN": return reds % 2 == 0;
                case "S_ODD": return reds % 2 == 1;
                case "S_40": return reds == 4;
                case "S_04": return reds == 0;
                case "S_31": return reds == 3;
                default: return reds == 1;
            }
        }

        /// <summary>The doors that win with these dice.</summary>
        public static string[] WinningDoors(int[] dice)
        {
            int reds = dice.Count(d => d == 0);
            return Doors.Where((d, i) => Wins(i, reds)).ToArray();
        }

        /// <summary>
        /// Pays out the round for its dice: each winning bet gets its stake back and stake times the
        /// door's rate from the door's banker; each losing bet goes to the door's banker. Returns XOD8
        /// (the chips each banker takes and pays per door, what each winner gets, and everyone's net
        /// and cash) and the net of every player in it.
        /// </summary>
        public XOD8_Push Settle(out Dictionary<Account, long> nets)
        {
            int reds = Dice.Count(d => d == 0);
            Dictionary<Account, long> net = new Dictionary<Account, long>();
            List<(int Door, Account Banker, long Amount)> taken = new List<(int, Account, long)>();
            List<(int Door, Account Banker, long Amount)> paid = new List<(int, Account, long)>();
            List<(int Door, Account Player, long Amount)> won = new List<(int, Account, long)>();
            foreach (Account bettor in Bets.Where(b => b.Value.Sum() > 0).Select(b => b.Key))
            {
                net[bettor] = 0;
            }
            for (int door = 0; door < Doors.Length; door++)
            {
                List<KeyValuePair<Account, long[]>> bettors = Bets.Where(b => b.Value[door] > 0).ToList();
                if (bettors.Count == 0)
                {
                    continue;
                }
                Account buyer;
                Account banker = Buyers.TryGetValue(Doors[door], out buyer) ? buyer : Banker;
                if (banker != null && !net.ContainsKey(banker))
                {
                    net[banker] = 0;
                }
                long total = 0;
                foreach (KeyValuePair<Account, long[]> bet in bettors)
                {
                    long stake = bet.Value[door];
                    long win = Wins(door, reds) ? stake * Rates[door] : -stake;
                    net[bet.Key] += win;
                    total += win;
                    if (win > 0)
                    {
                        AddCash(bet.Key, stake + win);
                        won.Add((door, bet.Key, win));
                    }
                }
                if (banker != null)
                {
                    AddCash(banker, -total);
                    net[banker] -= total;
                }
                (total > 0 ? paid : taken).Add((door, banker, Math.Abs(total)));
            }
            nets = net;
            return new XOD8_Push
            {
                Message = "",
                Dices = Dice,
                WinSlots = WinningDoors(Dice),
                MasterWinChips = taken.Select(t => BankerChips(t.Door, t.Banker, t.Amount)).ToArray(),
                MasterPayChips = paid.Select(t => BankerChips(t.Door, t.Banker, t.Amount)).ToArray(),
                PayChips = won.GroupBy(w => w.Door).Select(g => new XOD7_Push.SellSlot
                {
                    SlotId = Doors[g.Key],
                    Players = g.Select(w => new XOD7_Push.Player { Playername = ChipName(w.Player), Wlcash = w.Amount, Cash = CashOf(w.Player) }).ToArray()
                }).ToArray(),
                Summary = net.Select(n => new XOD7_Push.Player { Playername = n.Key.Username, Wlcash = n.Value, Cash = CashOf(n.Key) }).ToArray()
            };
        }

        private XOD7_Push.SellSlot BankerChips(int door, Account banker, long amount)
        {
            return new XOD7_Push.SellSlot
            {
                SlotId = Doors[door],
                Players = new[]
                {
                    new XOD7_Push.Player { Playername = banker != null ? banker.Username : ServerBanker, Wlcash = amount, Cash = banker != null ? CashOf(banker) : 0 }
                }
            };
        }

        public static string DoorName(int door)
        {
            return new[] { "even", "odd", "4 red", "4 white", "3 red 1 white", "1 red 3 white" }[door];
        }
    }
}
