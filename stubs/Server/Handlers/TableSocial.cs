// Part of the game server stand-in: what goes on around a Xoc Dia table besides the round. Chat and
// emoticons (GME0, pushed to the others), gifts thrown at a player (GME10, pushed), power-ups to buy
// (GME1 list, GME2 buy), the list of players to invite to a seat (GME3; GME7 is the lobby's), a
// player's profile (ACC0, PRX107 with the Xoc Dia record), a friend request (FRI1, pushed to the
// other player), the treasure that a player earns by sitting at a table (GME20, claimed with GME21),
// and after each round: the jackpot (GME23 to everyone at the table, GME24 when a player wins it:
// four of a colour on the door bet on), experience with the level-up (GME12) and its bonus (GME21).
using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol.ACC;
using GameProtocol.FRI;
using GameProtocol.GME;
using GameProtocol.PRX;
using GameProtocol.Protocol;

namespace Server
{
    public partial class GameServer
    {
        /// <summary>The jackpot; each round adds a hundredth of the stakes.</summary>
        public long Jackpot = 10000000;

        /// <summary>Seconds a player sits at tables to earn the treasure (EIG01), and what it gives.</summary>
        public int TreasureSeconds = 300;
        public long TreasureBonus = 2000;

        /// <summary>The power-ups on sale.</summary>
        private static readonly MagicTool[] PowerUps =
        {
            new MagicTool { ToolId = "x2exp", Price = 5000, Action = 1, Url = "", Status = 0, Detail = "Double experience for a day" },
            new MagicTool { ToolId = "lucky", Price = 20000, Action = 2, Url = "", Status = 0, Detail = "Lucky charm for a day" },
        };

        [Code("GME0")]
        private MessageBase Gme0(Session session, Dictionary<byte, object> data)
        {
            GME0_Request request = Read<GME0_Request>(data);
            XodTable table = TableOf(session);
            if (table == null || string.IsNullOrEmpty(request.ChatMsg))
            {
                return Fail(new GME0_Response(), "You are not at a table");
            }
            foreach (Account other in table.Members.Where(m => m != session.Account))
            {
                PushTo(other, new GME0_Push { Username = session.Account.Username, ChatMsg = request.ChatMsg });
            }
            return new GME0_Response();
        }

        [Code("GME10")]
        private MessageBase Gme10(Session session, Dictionary<byte, object> data)
        {
            GME10_Request request = Read<GME10_Request>(data);
            XodTable table = TableOf(session);
            Account account = session.Account;
            if (table == null || !table.Members.Any(m => m.Username == request.PlayerTo))
            {
                return Fail(new GME10_Response(), "That player is not at your table");
            }
            foreach (Account other in table.Members.Where(m => m != account))
            {
                PushTo(other, new GME10_Push
                {
                    ItemUrl = request.ItemId,
                    PlayerFrom = new GME10_Push.GME10PlayerFrom { Username = account.Username, Cash = table.CashOf(account) },
                    PlayerTo = request.PlayerTo
                });
            }
            return new GME10_Response { TotalPrice = 0, Cash = table.CashOf(account) };
        }

        [Code("GME1")]
        private MessageBase Gme1(Session session, Dictionary<byte, object> data)
        {
            if (session.Account == null)
            {
                return Fail(new GME1_Response(), "Not logged in");
            }
            return new GME1_Response
            {
                MagicTools = PowerUps.Select(p => new MagicTool
                {
                    ToolId = p.ToolId,
                    Price = p.Price,
                    Action = p.Action,
                    Url = WebUrl + "avatar/" + p.ToolId,
                    Status = session.Account.PowerUps.Contains(p.ToolId) ? 1 : 0,
                    Detail = p.Detail
                }).ToArray()
            };
        }

        [Code("GME2")]
        private MessageBase Gme2(Session session, Dictionary<byte, object> data)
        {
            GME2_Request request = Read<GME2_Request>(data);
            Account account = session.Account;
            MagicTool tool = PowerUps.FirstOrDefault(p => p.ToolId == request.ToolId);
            if (account == null || tool == null)
            {
                return Fail(new GME2_Response { ToolId = request.ToolId ?? "", Msg = "No such power-up" }, "No such power-up");
            }
            GME2_Response response = new GME2_Response { ToolId = tool.ToolId, Action = tool.Action, CashGold = account.Gold, CashSilver = account.Silver };
            if (account.PowerUps.Contains(tool.ToolId))
            {
                response.ErrorCode = 2;
                response.Status = 1;
                response.Msg = "You have " + tool.Detail.ToLowerInvariant() + " already";
                return response;
            }
            if (account.Silver < tool.Price)
            {
                response.ErrorCode = 2;
                response.Msg = "You do not have enough money for this power-up";
                return response;
            }
            account.Silver -= tool.Price;
            account.PowerUps.Add(tool.ToolId);
            response.CashSilver = account.Silver;
            response.Status = 1;
            response.Msg = "You bought: " + tool.Detail;
            return response;
        }

        [Code("GME3")]
        private MessageBase Gme3(Session session, Dictionary<byte, object> data)
        {
            GME3_Request request = Read<GME3_Request>(data);
            Account account = session.Account;
            if (account == null)
            {
                return Fail(new GME3_Response(), "Not logged in");
            }
            IEnumerable<Account> found = request.Type == 2
                ? Accounts.Values.Where(a => a != account && SessionsOf(a).Any() && a.TableId == null)
                : Accounts.Values.Where(a => account.Friends.Contains(a.Username) && (request.Type == 1 || SessionsOf(a).Any()));
            if (!string.IsNullOrEmpty(request.Filter))
            {
                found = found.Where(a => a.DisplayName.IndexOf(request.Filter, StringComparison.OrdinalIgnoreCase) >= 0);
            }
            GME3_Response.PlayerInfo[] players = found.OrderBy(a => a.Username).Select(a => new GME3_Response.PlayerInfo
            {
                Username = a.Username,
                CashGold = a.Gold,
                CashSilver = a.Silver,
                Avatar = a.Avatar,
                DisplayName = a.DisplayName,
                State = !SessionsOf(a).Any() ? 0 : a.TableId == null ? 1 : 2
            }).ToArray();
            int start = Math.Max(0, request.Start);
            return new GME3_Response { Total = players.Length, infoPlayers = players.Skip(start).Take(request.Numget > 0 ? request.Numget : players.Length).ToArray() };
        }

        [Code("GME20")]
        private MessageBase Gme20(Session session, Dictionary<byte, object> data)
        {
            Account account = session.Account;
            if (account == null)
            {
                return Fail(new GME20_Response(), "Not logged in");
            }
            int left = (int)Math.Ceiling(TreasureSeconds - TreasurePlayed(account));
            return new GME20_Response
            {
                Events = new[]
                {
                    new EventInGame { EventId = "EIG01", Name = "Treasure", Reach = left <= 0, Available = true, Extra = Math.Max(0, left) },
                    new EventInGame { EventId = "EIG02", Name = "Lucky circle", Reach = false, Available = false, Extra = 0 },
                    new EventInGame { EventId = "EIG03", Name = "Lucky gift", Reach = false, Available = false, Extra = 0 },
                    new EventInGame { EventId = "EIG04", Name = "Level up", Reach = false, Available = false, Extra = 0 },
                    new EventInGame { EventId = "EIG05", Name = "Coin purchase", Reach = false, Available = false, Extra = 0 },
                }
            };
        }

        [Code("GME21")]
        private MessageBase Gme21(Session session, Dictionary<byte, object> data)
        {
            GME21_Request request = Read<GME21_Request>(data);
            Account account = session.Account;
            if (account == null || request.EventId != "EIG01")
            {
                return Fail(new GME21_Response(), "No such reward");
            }
            if (TreasurePlayed(account) < TreasureSeconds)
            {
                return Fail(new GME21_Response(), "Play a little longer for the treasure");
            }
            account.TreasurePlayed = 0;
            if (account.SeatedSince != null)
            {
                account.SeatedSince = DateTime.UtcNow;
            }
            account.Silver += TreasureBonus;
            return new GME21_Response { Bonus = TreasureBonus, Duration = 3, Cash = account.Silver, Message = "The treasure gives you " + TreasureBonus };
        }

        private static double TreasurePlayed(Account account)
        {
            return account.TreasurePlayed + (account.SeatedSince != null ? (DateTime.UtcNow - account.SeatedSince.Value).TotalSeconds : 0);
        }

        /// <summary>
        /// After a round's pay-out: the players' records and experience (GME12 and a bonus, GME21,
        /// on a new level), the jackpot grows by a hundredth of the stakes (GME23 to everyone at the
        /// table) and goes in part to those who bet on a door of four of a colour that won (GME24).
        /// </summary>
        private void AfterRound(XodTable table, Dictionary<Account, long> nets)
        {
            foreach (KeyValuePair<Account, long> net in nets)
            {
                Account account = net.Key;
                int level = account.Level;
                RecordHand(account.Username, XocDia, table.Lobby.Type, net.Value, account.PowerUps.Contains("x2exp") ? 2 : 1);
                while (level < account.Level)
                {
                    level++;
                    long bonus = 1000L * level;
                    account.Silver += bonus;
                    PushTo(account, new GME12_Push { GameId = XocDia, Level = level });
                    PushTo(account, new GME21_Push { Bonus = bonus, Duration = 3, Cash = account.Silver, Message = "Level " + level + "! A bonus of " + bonus });
                }
            }
            long stakes = table.Bets.Values.Sum(b => b.Sum());
            if (stakes == 0)
            {
                return;
            }
            Jackpot += stakes / 100;
            foreach (Account member in table.Members)
            {
                PushTo(member, new GME23_Push { TotalPot = Jackpot, PotRotate = 0, Cash = table.CashOf(member), Username = member.Username });
            }
            int reds = table.Dice.Count(d => d == 0);
            int door = reds == 4 ? 2 : reds == 0 ? 3 : -1;
            if (door < 0 || table.DoorTotal(door) == 0)
            {
                return;
            }
            long share = Jackpot / 10;
            long doorTotal = table.DoorTotal(door);
            foreach (KeyValuePair<Account, long[]> bet in table.Bets.Where(b => b.Value[door] > 0).ToList())
            {
                long win = share * bet.Value[door] / doorTotal;
                Jackpot -= win;
                table.AddCash(bet.Key, win);
                GME24_Push push = new GME24_Push
                {
                    JackpotWin = win,
                    TotalPot = Jackpot,
                    Cash = table.CashOf(bet.Key),
                    Username = bet.Key.Username,
                    Message = bet.Key.DisplayName + " wins the jackpot: " + win
                };
                foreach (Account member in table.Members.Append(bet.Key).Distinct())
                {
                    PushTo(member, push);
                }
            }
        }
    }

    public partial class Account
    {
        /// <summary>The power-ups bought (GME2).</summary>
        public readonly HashSet<string> PowerUps = new HashSet<string>();
    }
}
