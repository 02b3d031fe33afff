// Part of the game server stand-in: the lobby — the online count (CMN1, pushed to every client
// when it changes), the invite bonus and atlas bundles (CMN2.V2), the game list (CMN3), the stake
// levels of a game (SBI0.V2, hosted by this server unless moved to another), the tables kept per
// level (SBI1), quick play (GME6), creating a table (GME5), invitations to a table (GME7, pushed
// to the invited account; GME4 declines and says whether more are welcome), and the balance
// pushes (ACC1, and SBI6 away from a table).
using System.Collections.Generic;
using System.Linq;
using System.Net;
using GameProtocol.ACC;
using GameProtocol.CMN;
using GameProtocol.GME;
using GameProtocol.MSG;
using GameProtocol.Protocol;
using GameProtocol.SBI;

namespace Server
{
    public partial class GameServer
    {
        public const string XocDia = "XOCDIA";

        /// <summary>The stake levels of Xoc Dia: numbered from 0 (the client indexes them by number).</summary>
        private readonly Level[] levels =
        {
            new Level { Number = 0, Name = "Sơ cấp", Type = 0, Blinds = new long[] { 100, 200, 500 } },
            new Level { Number = 1, Name = "Trung cấp", Type = 0, Blinds = new long[] { 1000, 2000, 5000 } },
            new Level { Number = 2, Name = "Cao cấp", Type = 0, Blinds = new long[] { 10000, 20000, 50000 } },
            new Level { Number = 3, Name = "VIP", Type = 1, Blinds = new long[] { 100, 200, 500 } },
        };

        /// <summary>Every table of the lobby, in the order made.</summary>
        public readonly List<LobbyTable> Tables = new List<LobbyTable>();

        private int nextTableId = 1001;

        /// <summary>The online count last pushed.</summary>
        private int pushedCcu;

        /// <summary>The tables each level starts with: open ones, a full one, a locked one and one with a password.</summary>
        private void SeedTables()
        {
            foreach (Level level in levels)
            {
                NewTable(level, level.Blinds[0], 9).Seated = 3;
                NewTable(level, level.Blinds[1 % level.Blinds.Length], 9);
                NewTable(level, level.Blinds[0], 9).Seated = 9;
                NewTable(level, level.Blinds[0], 9).IsLock = true;
                NewTable(level, level.Blinds[0], 9).Password = "1234";
            }
        }

        private LobbyTable NewTable(Level level, long blind, int slots)
        {
            LobbyTable table = new LobbyTable
            {
                Id = (nextTableId++).ToString(), GameId = XocDia, Level = level.Number, Type = level.Type, Blind = blind, Slots = slots
            };
            Tables.Add(table);
            return table;
        }

        /// <summary>The account sits at the table (what joining it does): its table for LGI3 and invitations.</summary>
        public void SitAt(string username, string tableId)
        {
            lock (Lock)
            {
                Account account = Accounts[username];
                LobbyTable table = Tables.First(t => t.Id == tableId);
                table.Seated++;
                account.GameId = table.GameId;
                account.TableId = table.Id;
            }
        }

        /// <summary>Has another game server host the level (SBI0.V2 names it); null host: this server again.</summary>
        public void MoveLevel(int number, string host, int port)
        {
            lock (Lock)
            {
                Level level = levels.First(l => l.Number == number);
                level.Host = host;
                level.Port = port;
            }
        }

        /// <summary>
        /// Sets an account's balance and tells its clients: ACC1, and SBI6 too when it is not at a table (at a
        /// table SBI6 means leaving it).
        /// </summary>
        public void SetCash(string username, long gold, long silver, string reason)
        {
            lock (Lock)
            {
                Account account = Accounts[username];
                account.Gold = gold;
                account.Silver = silver;
                PushTo(account, new ACC1_Push
                {
                    UserName = account.Username, FullName = account.DisplayName, GoldCash = gold, SilverCash = silver, Email = "", Phone = ""
                });
                if (account.TableId == null)
                {
                    PushTo(account, new SBI6_Push
                    {
                        TableId = "", Username = account.Username, Dealer = "", NextPlayer = "", Reason = 0, Msg = reason, CashGold = gold, CashSilver = silver
                    });
                }
            }
        }

        /// <summary>Pushes the online count to every client when it has changed (called under the lock).</summary>
        partial void OnSessionsChanged()
        {
            if (sessions.Count == pushedCcu)
            {
                return;
            }
            pushedCcu = sessions.Count;
            foreach (Session session in sessions)
            {
                session.Push(new CMN1_Response { CCU = pushedCcu });
            }
        }

        [Code("CMN1")]
        private MessageBase Cmn1(Session session, Dictionary<byte, object> data)
        {
            return new CMN1_Response { CCU = sessions.Count };
        }

        [Code("CMN2.V2")]
        private MessageBase Cmn2V2(Session session, Dictionary<byte, object> data)
        {
            return new CMN2_V2_Response
            {
                CashInviteFriend = InviteBonus,
                Conversion = 100,
                GoldInviteFriend = 50,
                CoinInviteFriendInGame = 1000,
                Hotline = "19000000",
                UrlAtlasExChange = WebUrl + "atlas/exchange.unity3d",
                UrlAtlasMission = WebUrl + "atlas/mission.unity3d",
                UrlAtlasIAP = WebUrl + "atlas/iap.unity3d",
                MaxInviteFriendNumber = MaxInvites
            };
        }

        [Web("atlas")]
        private byte[] Atlas(HttpListenerRequest request)
        {
            return new byte[1024];
        }

        [Code("CMN3")]
        private MessageBase Cmn3(Session session, Dictionary<byte, object> data)
        {
            CMN3_Response.Game xocDia = new CMN3_Response.Game { GameId = XocDia, GameName = "Xóc Đĩa", IsShow = true, IsActive = true, LobbyType = 0 };
            return new CMN3_Response { ListGames = new[] { xocDia } };
        }

        [Code("SBI23")]
        private MessageBase Sbi23(Session session, Dictionary<byte, object> data)
        {
            return new SBI23_Response();
        }

        [Code("SBI0.V2")]
        private MessageBase Sbi0V2(Session session, Dictionary<byte, object> data)
        {
            if (Read<SBI0_V2_Request>(data).GameId != XocDia)
            {
                return Fail(new SBI0_V2_Response(), "No such game");
            }
            return new SBI0_V2_Response
            {
                BindLevels = levels.Select(l => new SBI0_V2_Response.BlindLevel
                {
                    Level = l.Number,
                    Name = l.Name,
                    Count = Tables.Where(t => t.Level == l.Number).Sum(t => t.Seated),
                    LevelType = l.Type,
                    BlindsCreateTable = l.Blinds,
                    Host = l.Host ?? Host,
                    Port = l.Host != null ? l.Port : Port,
                    ServerName = "Game"
                }).ToArray()
            };
        }

        [Code("SBI1")]
        private MessageBase Sbi1(Session session, Dictionary<byte, object> data)
        {
            SBI1_Request request = Read<SBI1_Request>(data);
            Level level = levels.FirstOrDefault(l => l.Number == request.Level);
            if (request.GameId != XocDia || level == null)
            {
                return Fail(new SBI1_Response(), "No such level");
            }
            return new SBI1_Response
            {
                Level = level.Number,
                LevelType = level.Type,
                Tables = Tables.Where(t => t.Level == level.Number).Select(t => new Table
                {
                    TableId = t.Id,
                    State = 0,
                    Cashin = t.Cashin,
                    Blind = t.Blind,
                    Jslot = t.Seated,
                    Mslot = t.Slots,
                    IsLock = t.IsLock,
                    TableName = t.Name,
                    TablePassword = t.Password
                }).ToArray()
            };
        }

        [Code("GME6")]
        private MessageBase Gme6(Session session, Dictionary<byte, object> data)
        {
            GME6_Request request = Read<GME6_Request>(data);
            Level level = levels.FirstOrDefault(l => l.Number == request.Level && l.Type == request.TableType);
            if (session.Account == null || request.GameId != XocDia || level == null)
            {
                return Fail(new GME6_Response(), "No such level");
            }
            LobbyTable table = Tables
                .Where(t => t.Level == level.Number && !t.IsLock && t.Password.Length == 0 && t.Seated < t.Slots && (request.Blind == 0 || t.Blind == request.Blind))
                .OrderByDescending(t => t.Seated)
                .FirstOrDefault();
            long blind = request.Blind != 0 ? request.Blind : level.Blinds[0];
            if (!CanPay(session.Account, level.Type, table != null ? table.Cashin : blind * LobbyTable.CashinBlinds))
            {
                return Fail(new GME6_Response(), "Not enough money to play at this level");
            }
            table = table ?? NewTable(level, blind, 9);
            return new GME6_Response { GameId = table.GameId, TableId = table.Id };
        }

        [Code("GME5")]
        private MessageBase Gme5(Session session, Dictionary<byte, object> data)
        {
            GME5_Request request = Read<GME5_Request>(data);
            Level level = levels.FirstOrDefault(l => l.Type == request.TableType && l.Blinds.Contains(request.Blind));
            if (session.Account == null || request.GameId != XocDia || level == null)
            {
                return Fail(new GME5_Response(), "No level has that stake");
            }
            if (!CanPay(session.Account, level.Type, request.Blind * LobbyTable.CashinBlinds))
            {
                return Fail(new GME5_Response(), "Not enough money for that stake");
            }
            LobbyTable table = NewTable(level, request.Blind, request.NumberPlayers > 0 ? request.NumberPlayers : 9);
            table.Name = request.TableName ?? "";
            table.Password = request.TablePassword ?? "";
            return new GME5_Response { GameId = table.GameId, TableId = table.Id };
        }

        [Code("GME7")]
        private MessageBase Gme7(Session session, Dictionary<byte, object> data)
        {
            GME7_Request request = Read<GME7_Request>(data);
            Account inviter = session.Account;
            Account invited;
            if (inviter == null || inviter.TableId == null)
            {
                return Fail(new GME7_Response(), "You are not at a table");
            }
            if (request.Username == null || !Accounts.TryGetValue(request.Username, out invited) || !SessionsOf(invited).Any())
            {
                return Fail(new GME7_Response(), request.Username + " is not online");
            }
            if (!invited.TakesInvitations)
            {
                return Fail(new GME7_Response(), request.Username + " does not take invitations");
            }
            PushTo(invited, new GME7_Push
            {
                Username = inviter.Username,
                GameId = inviter.GameId,
                TableId = inviter.TableId,
                Position = request.Position,
                Message = inviter.DisplayName + " invites you to table " + inviter.TableId
            });
            return new GME7_Response();
        }

        [Code("GME4")]
        private MessageBase Gme4(Session session, Dictionary<byte, object> data)
        {
            if (session.Account != null)
            {
                session.Account.TakesInvitations = Read<GME4_Request>(data).Option == 1;
            }
            return new GME4_Response();
        }

        private static bool CanPay(Account account, int cashType, long cashin)
        {
            return (cashType == 1 ? account.Gold : account.Silver) >= cashin;
        }

        private class Level
        {
            public int Number;
            public string Name;

            /// <summary>0 silver, 1 gold.</summary>
            public int Type;

            /// <summary>The stakes a table of this level can be made with; the first is the level's own.</summary>
            public long[] Blinds;

            /// <summary>The game server hosting the level when it is not this one.</summary>
            public string Host;
            public int Port;
        }
    }

    /// <summary>A table of the lobby.</summary>
    public class LobbyTable
    {
        /// <summary>The money needed to sit, in stakes.</summary>
        public const int CashinBlinds = 20;

        public string Id;
        public string GameId;
        public int Level;

        /// <summary>0 silver, 1 gold.</summary>
        public int Type;
        public long Blind;
        public int Slots;
        public int Seated;
        public bool IsLock;
        public string Name = "";
        public string Password = "";

        public long Cashin
        {
            get { return Blind * CashinBlinds; }
        }
    }

    public partial class Account
    {
        /// <summary>False once the player declined an invitation asking for no more (GME4 Option 0).</summary>
        public bool TakesInvitations = true;
    }
}
