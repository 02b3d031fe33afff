// Part of the game server stand-in: profiles, settings and leaderboards. An account's data (ACC0;
// e-mail and phone only to the account itself), changing the name, phone or e-mail (ACC1), the
// password (ACC2, the old one checked), the avatar (ACC3), giving gold or silver to another account
// (ACC4, pushed to the receiver), the upload address for avatars (CMN0) and the web side that takes
// the upload (/photos/UploadPhoto/<name>/a) and serves it back (/photos/<name>), the avatar of
// each account (/avatar/<username>: its uploaded photo, else the default), achievements (PRX107)
// and leaderboards (PRX101: the boards; PRX102: one board) from the accounts kept.
// When a logged-in client first asks for its own account (ACC0: the lobby's profile does it on
// entering MainGame), the server pushes what waits for it: friend requests (FRI1), then at most
// one question, once per login: ACC16 for a display name while the account has none of its own
// (it is empty or the username) and the account has not turned the question down, else ACC15 for a
// phone number while it has none (asked again at the next login when closed).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using GameProtocol.ACC;
using GameProtocol.CMN;
using GameProtocol.PRX;
using GameProtocol.Protocol;

namespace Server
{
    public partial class GameServer
    {
        private static readonly Regex PasswordRule = new Regex("^[a-zA-Z0-9_.]{6,20}$");
        private static readonly Regex PhoneRule = new Regex("^([+]|\\d){1}([0-9]{8,12})$");
        private static readonly Regex EmailRule = new Regex("^[^@\\s]+@[^@\\s]+\\.[^@\\s]+$");
        private static readonly Regex PhotoName = new Regex("^[A-Za-z0-9]+\\.jpg$");

        /// <summary>The leaderboard of the richest (by silver, then gold) over all accounts.</summary>
        private const string RichBoard = "rich";

        /// <summary>The boards of winnings: game id, cash type (0 silver, 1 gold), board name.</summary>
        private static readonly (string Game, int CashType, string Name)[] WinBoards =
        {
            ("XOCDIA", 0, "Xóc Đĩa - Bạc"),
            ("XOCDIA", 1, "Xóc Đĩa - Vàng"),
        };

        private const int BoardLength = 20;

        /// <summary>The avatars uploaded to the web side, by file name.</summary>
        private readonly Dictionary<string, byte[]> photos = new Dictionary<string, byte[]>();

        /// <summary>
        /// Records one hand the account played (a table settles it): its achievements (PRX107) and
        /// its winnings on the board of that game and cash type (PRX102). won is the net result;
        /// an experience power-up multiplies the experience by times.
        /// </summary>
        public void RecordHand(string username, string gameId, int cashType, long won, int times = 1)
        {
            lock (Lock)
            {
                Account account = Accounts[username];
                account.TotalHand++;
                if (won > 0)
                {
                    account.WHand++;
                }
                else if (won == 0)
                {
                    account.DHand++;
                }
                account.MWCash = Math.Max(account.MWCash, won);
                account.MLCash = Math.Max(account.MLCash, -won);
                string board = gameId + "." + cashType;
                account.Won[board] = (account.Won.TryGetValue(board, out long before) ? before : 0) + won;
                account.Exp += (won > 0 ? 20 : 10) * times;
                while (account.Exp >= account.MExp)
                {
                    account.Exp -= account.MExp;
                    account.Level++;
                }
            }
        }

        [Code("ACC0")]
        private MessageBase Acc0(Session session, Dictionary<byte, object> data)
        {
            ACC0_Request request = Read<ACC0_Request>(data);
            Account account;
            if (request.UserName == null || !Accounts.TryGetValue(request.UserName, out account))
            {
                return Fail(new ACC0_Response(), "No player " + request.UserName);
            }
            bool own = account == session.Account;
            if (own && account.LobbySession != account.SessionId)
            {
                account.LobbySession = account.SessionId;
                EntersLobby(account);
            }
            return new ACC0_Response
            {
                FullName = account.DisplayName ?? "",
                GoldCash = account.Gold,
                SilverCash = account.Silver,
                Email = own ? account.Email : "",
                Phone = own ? account.Phone : "",
                Level = account.Level
            };
        }

        /// <summary>The pushes that wait for an account when it enters the lobby (see the top of this file).</summary>
        private void EntersLobby(Account account)
        {
            PushWaitingFriendRequests(account);
            if (!account.DeclinedName && (string.IsNullOrEmpty(account.DisplayName) || account.DisplayName == account.Username))
            {
                account.Question = "name";
                PushTo(account, new ACC16_Push { Message = "Choose the name other players will see (2-20 characters)." });
            }
            else if (string.IsNullOrEmpty(account.Phone))
            {
                account.Question = "phone";
                PushTo(account, new ACC15_Push { Message = "Add your phone number to keep your account safe." });
            }
        }

        [Code("ACC1")]
        private MessageBase Acc1(Session session, Dictionary<byte, object> data)
        {
            ACC1_Request request = Read<ACC1_Request>(data);
            Account account = session.Account;
            if (account == null)
            {
                return Fail(new ACC1_Response(), "Not logged in");
            }
            string name = (request.FullName ?? "").Trim(), phone = (request.Phone ?? "").Trim(), email = (request.Email ?? "").Trim();
            string question = account.Question;
            account.Question = null;
            if (question == "name" && name.Length == 0)
            {
                account.DeclinedName = true;
            }
            if (name.Length > 0 && (name.Length < 2 || name.Length > 20))
            {
                return Fail(Info(new ACC1_Response(), account), "The display name must be 2 to 20 characters long");
            }
            if (phone.Length > 0 && !PhoneRule.IsMatch(phone))
            {
                return Fail(Info(new ACC1_Response(), account), "Invalid phone number");
            }
            if (email.Length > 0 && (email.Length > 40 || !EmailRule.IsMatch(email)))
            {
                return Fail(Info(new ACC1_Response(), account), "Invalid e-mail address");
            }
            account.DisplayName = name.Length > 0 ? name : account.DisplayName;
            account.Phone = phone.Length > 0 ? phone : account.Phone;
            account.Email = email.Length > 0 ? email : account.Email;
            return Info(new ACC1_Response(), account);
        }

        private static ACC1_Response Info(ACC1_Response response, Account account)
        {
            response.FullName = account.DisplayName ?? "";
            response.Phone = account.Phone;
            response.Email = account.Email;
            return response;
        }

        [Code("ACC2")]
        private MessageBase Acc2(Session session, Dictionary<byte, object> data)
        {
            ACC2_Request request = Read<ACC2_Request>(data);
            Account account = session.Account;
            if (account == null)
            {
                return Fail(new ACC2_Response(), "Not logged in");
            }
            if (request.OldPass != account.Password)
            {
                return Fail(new ACC2_Response(), "Your current password is wrong");
            }
            if (request.NewPass == null || !PasswordRule.IsMatch(request.NewPass))
            {
                return Fail(new ACC2_Response(), "The new password must be 6-20 letters, digits, dots or underscores");
            }
            account.Password = request.NewPass;
            return new ACC2_Response();
        }

        [Code("ACC3")]
        private MessageBase Acc3(Session session, Dictionary<byte, object> data)
        {
            ACC3_Request request = Read<ACC3_Request>(data);
            if (session.Account == null)
            {
                return Fail(new ACC3_Response(), "Not logged in");
            }
            if (string.IsNullOrEmpty(request.AvatarUrl))
            {
                return Fail(new ACC3_Response(), "No avatar");
            }
            session.Account.Avatar = request.AvatarUrl;
            return new ACC3_Response { AvatarUrl = request.AvatarUrl };
        }

        [Code("ACC4")]
        private MessageBase Acc4(Session session, Dictionary<byte, object> data)
        {
            ACC4_Request request = Read<ACC4_Request>(data);
            Account from = session.Account, to;
            if (from == null)
            {
                return Fail(new ACC4_Response(), "Not logged in");
            }
            ACC4_Response failed = new ACC4_Response { GoldCash = from.Gold, SilverCash = from.Silver };
            if (request.PlayerTo == null || !Accounts.TryGetValue(request.PlayerTo, out to))
            {
                return Fail(failed, "No player " + request.PlayerTo);
            }
            if (to == from)
            {
                return Fail(failed, "You cannot give to yourself");
            }
            if (request.GoldCash < 0 || request.SilverCash < 0 || request.GoldCash + request.SilverCash <= 0)
            {
                return Fail(failed, "Give an amount above zero");
            }
            if (request.GoldCash > from.Gold)
            {
                return Fail(failed, "Not enough gold: you have " + Amount(from.Gold));
            }
            if (request.SilverCash > from.Silver)
            {
                return Fail(failed, "Not enough silver: you have " + Amount(from.Silver));
            }
            from.Gold -= request.GoldCash;
            from.Silver -= request.SilverCash;
            to.Gold += request.GoldCash;
            to.Silver += request.SilverCash;
            PushTo(to, new ACC4_Push { PlayerSend = from.Username, GoldCash = to.Gold, SilverCash = to.Silver, GoldCashSend = request.GoldCash, SilverCashSend = request.SilverCash });
            string given = request.GoldCash > 0 ? Amount(request.GoldCash) + " gold" : Amount(request.SilverCash) + " silver";
            if (request.GoldCash > 0 && request.SilverCash > 0)
            {
                given += " and " + Amount(request.SilverCash) + " silver";
            }
            return new ACC4_Response { GoldCash = from.Gold, SilverCash = from.Silver, ErrorMsg = "You gave " + given + " to " + to.DisplayName };
        }

        private static string Amount(long cash)
        {
            return cash.ToString("N0", CultureInfo.InvariantCulture);
        }

        [Code("CMN0")]
        private MessageBase Cmn0(Session session, Dictionary<byte, object> data)
        {
            return new CMN0_Response { AvatarUrl = WebUrl.TrimEnd('/') };
        }

        /// <summary>
        /// POST /photos/UploadPhoto/&lt;name&gt;.jpg/a stores the body and answers its path (a JSON
        /// string); GET /photos/&lt;name&gt;.jpg serves it.
        /// </summary>
        [Web("photos")]
        private byte[] Photos(HttpListenerRequest request)
        {
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            if (request.HttpMethod == "POST" && path.Length == 4 && path[1] == "UploadPhoto" && PhotoName.IsMatch(path[2]))
            {
                MemoryStream body = new MemoryStream();
                request.InputStream.CopyTo(body);
                lock (Lock)
                {
                    photos[path[2]] = body.ToArray();
                }
                return Encoding.UTF8.GetBytes("\"/photos/" + path[2] + "\"");
            }
            lock (Lock)
            {
                byte[] photo;
                return path.Length == 2 && photos.TryGetValue(path[1], out photo) ? photo : null;
            }
        }

        /// <summary>GET /avatar/&lt;username&gt;: the account's uploaded photo, else the default avatar.</summary>
        [Web("avatar")]
        private byte[] AvatarOf(HttpListenerRequest request)
        {
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            lock (Lock)
            {
                Account account;
                if (path.Length != 2 || !Accounts.TryGetValue(WebUtility.UrlDecode(path[1]), out account))
                {
                    return null;
                }
                string prefix = WebUrl + "photos/";
                byte[] photo;
                if (account.Avatar != null && account.Avatar.StartsWith(prefix) && photos.TryGetValue(account.Avatar.Substring(prefix.Length), out photo))
                {
                    return photo;
                }
                return WebServer.BlankPng;
            }
        }

        [Code("PRX107")]
        private MessageBase Prx107(Session session, Dictionary<byte, object> data)
        {
            PRX_ACHIEVEMENTS_Request request = Read<PRX_ACHIEVEMENTS_Request>(data);
            Account account;
            if (request.Username == null || !Accounts.TryGetValue(request.Username, out account))
            {
                return Fail(new PRX_ACHIEVEMENTS_Response(), "No player " + request.Username);
            }
            return new PRX_ACHIEVEMENTS_Response
            {
                Path = request.Path ?? "",
                Level = account.Level,
                Exp = account.Exp,
                MExp = account.MExp,
                TotalHand = account.TotalHand,
                WHand = account.WHand,
                DHand = account.DHand,
                MWCash = account.MWCash,
                MLCash = account.MLCash
            };
        }

        [Code("PRX101")]
        private MessageBase Prx101(Session session, Dictionary<byte, object> data)
        {
            return new PRX_TOPCATE_Response
            {
                TopDaiGiaName = "Đại gia",
                TopDaiGiaUrl = WebUrl + "top/" + RichBoard,
                TopCates = WinBoards.Select(b => new TopCate { CateId = b.Game + "." + b.CashType, GameName = b.Name, Url = WebUrl + "top/" + b.Game + "." + b.CashType, TopName = "Thắng nhiều nhất" }).ToArray()
            };
        }

        [Code("PRX102")]
        private MessageBase Prx102(Session session, Dictionary<byte, object> data)
        {
            PRX_TOPINCATE_Requestt request = Read<PRX_TOPINCATE_Requestt>(data);
            string prefix = WebUrl + "top/";
            string board = request.Path != null && request.Path.StartsWith(prefix) ? request.Path.Substring(prefix.Length) : null;
            IOrderedEnumerable<Account> ranked;
            if (board == RichBoard)
            {
                ranked = Accounts.Values.OrderByDescending(a => a.Silver).ThenByDescending(a => a.Gold);
            }
            else if (WinBoards.Any(b => b.Game + "." + b.CashType == board))
            {
                ranked = Accounts.Values.Where(a => a.Won.TryGetValue(board, out long won) && won > 0).OrderByDescending(a => a.Won[board]);
            }
            else
            {
                return Fail(new PRX_TOPINCATE_Response { PlayerTops = new PlayerTop[0] }, "No such leaderboard");
            }
            return new PRX_TOPINCATE_Response
            {
                Path = request.Path,
                PlayerTops = ranked.ThenBy(a => a.Username).Take(BoardLength).Select(a => new PlayerTop
                {
                    Username = a.Username,
                    DisplayName = a.DisplayName ?? a.Username,
                    CashSilver = a.Silver,
                    CashGold = a.Gold,
                    Avatar = a.Avatar ?? "",
                    State = StateOf(a),
                    WCash = a.Won.TryGetValue(board, out long won) ? won : 0,
                    GameId = a.GameId ?? "",
                    TableId = a.TableId ?? ""
                }).ToArray()
            };
        }
    }

    public partial class Account
    {
        public string Email = "";
        public string Phone = "";

        /// <summary>The login session (SessionId) that has entered the lobby, so that its pushes come once.</summary>
        public string LobbySession;

        /// <summary>The question last pushed (ACC16 "name", ACC15 "phone"), which the next ACC1 answers.</summary>
        public string Question;

        /// <summary>The account closed the question for a display name: it is not asked again.</summary>
        public bool DeclinedName;

        public int Level = 1;
        public int Exp;
        public int TotalHand;
        public int WHand;
        public int DHand;
        public long MWCash;
        public long MLCash;

        /// <summary>The net winnings per board ("game.cashType").</summary>
        public readonly Dictionary<string, long> Won = new Dictionary<string, long>();

        /// <summary>The experience the next level needs.</summary>
        public int MExp
        {
            get { return Level * 100; }
        }
    }
}
