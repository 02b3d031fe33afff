// Part of the game server stand-in: the inbox. Two categories (PRX104): the system one holds the
// announcements the server keeps (Type 1, each a page on the web side; the server does not know
// which the client has read, so its Total is all of them), the personal one holds, per account,
// mail threads with other players (Type 2: both players' lines, titled with the last line), notices
// to the player (Type 0: the support's acknowledgements) and the friend requests waiting for the
// account (Type 3, from its friend state); its Total is what is unread (a notice or a thread whose
// lines were not fetched since another player's last line in it, a request not answered). PRX106
// lists a category, PRX105 gives a thread's or notice's lines and marks it read, PRX117 deletes one
// row ("delete_inbox": a request row declines it) or every personal row ("delete_all_inbox"),
// PRX109 sends a line to one or more players (it joins the thread in each receiver's inbox, unread,
// and in the sender's, read) and pushes it to a receiver that is online. Dated titles
// (announcements and notices) start with the date as the client cuts it off: 22 characters,
// "[e6cb7a]dd/MM/yyyy[-] ".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GameProtocol.PRX;
using GameProtocol.Protocol;

namespace Server
{
    public partial class GameServer
    {
        public const string SystemCate = "system";
        public const string PersonalCate = "personal";

        private const int TypeNotice = 0;
        private const int TypeAnnouncement = 1;
        private const int TypeMail = 2;
        private const int TypeFriendRequest = 3;

        /// <summary>Friend-request rows are named after the asking account.</summary>
        private const string RequestIdPrefix = "f:";

        /// <summary>The system announcements, newest first (the server starts with two).</summary>
        private readonly List<Announcement> announcements = new List<Announcement>
        {
            new Announcement
            {
                Id = "a2", Time = DateTime.Now, Hot = true, Text = "Sự kiện cuối tuần: thưởng thêm 20% bạc cho mỗi ván thắng.",
                Body = "Từ thứ Bảy đến Chủ nhật, mỗi ván thắng được thưởng thêm 20% số bạc thắng."
            },
            new Announcement
            {
                Id = "a1", Time = DateTime.Now, Text = "Chào mừng bạn đến với Xóc Đĩa! Đọc luật chơi và mẹo nhận bạc miễn phí.",
                Body = "Mỗi ván, nhà cái xóc bốn đồng xu; đặt cửa chẵn, lẻ hoặc các cửa 4-0, 0-4, 3-1, 1-3."
            },
        };

        private int nextAnnouncementId = 3;
        private int nextMailId = 1;

        /// <summary>A title that starts with its date, as the client expects (22 characters it cuts off).</summary>
        public static string Dated(DateTime time, string text)
        {
            return "[e6cb7a]" + time.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture) + "[-] " + text;
        }

        /// <summary>Adds a system announcement with its page on the web side; returns its id.</summary>
        public string Announce(string text, bool hot = false, string body = null)
        {
            lock (Lock)
            {
                string id = "a" + nextAnnouncementId++;
                announcements.Insert(0, new Announcement { Id = id, Time = DateTime.Now, Text = text, Body = body ?? text, Hot = hot });
                return id;
            }
        }

        /// <summary>Puts a notice from the server in the account's personal inbox (unread).</summary>
        public void Notify(string username, string title, string text)
        {
            lock (Lock)
            {
                Account account = Accounts[username];
                account.Mails.Add(new Mail
                {
                    Id = "m" + nextMailId++,
                    Type = TypeNotice,
                    Title = Dated(DateTime.Now, title),
                    Talk = { new PRX_ANNSDETAIL_Response.Talking { Uname = "", DisplayName = "", Message = text } },
                    Time = DateTime.Now
                });
            }
        }

        [Code("PRX104")]
        private MessageBase Prx104(Session session, Dictionary<byte, object> data)
        {
            if (session.Account != null)
            {
                EntersInbox(session);
            }
            return new PRX_ANNSCATE_Response
            {
                Cates = new[]
                {
                    new Cate { CateId = SystemCate, CateName = "Hệ thống", NumOfAnn = announcements.Count },
                    new Cate { CateId = PersonalCate, CateName = "Cá nhân", NumOfAnn = session.Account == null ? 0 : PersonalRows(session.Account).Count }
                },
                NumHot = announcements.Count(a => a.Hot)
            };
        }

        [Code("PRX106")]
        private MessageBase Prx106(Session session, Dictionary<byte, object> data)
        {
            PRX_ANNSINCATE_Request request = Read<PRX_ANNSINCATE_Request>(data);
            List<Annoucement> rows;
            if (request.CId == SystemCate)
            {
                rows = announcements.Select(a => new Annoucement
                {
                    Id = a.Id, Title = Dated(a.Time, a.Text), Type = TypeAnnouncement, Player = "", Url = WebUrl + "news/" + a.Id, Status = 0, DisplayName = "", IsHotMail = a.Hot
                }).ToList();
            }
            else if (request.CId == PersonalCate)
            {
                string refused = Refuse(session, request.Username);
                if (refused != null)
                {
                    return Fail(new PRX_ANNSINCATE_Response { Anns = new Annoucement[0] }, refused);
                }
                rows = PersonalRows(session.Account);
            }
            else
            {
                return Fail(new PRX_ANNSINCATE_Response { Anns = new Annoucement[0] }, "No inbox category " + request.CId);
            }
            int total = request.CId == SystemCate ? rows.Count : rows.Count(r => r.Status == 0);
            return new PRX_ANNSINCATE_Response
            {
                Total = total,
                Anns = rows.Skip(Math.Max(0, request.Start)).Take(request.Number > 0 ? request.Number : rows.Count).ToArray()
            };
        }

        [Code("PRX105")]
        private MessageBase Prx105(Session session, Dictionary<byte, object> data)
        {
            PRX_ANNSDETAIL_Request request = Read<PRX_ANNSDETAIL_Request>(data);
            PRX_ANNSDETAIL_Response failed = new PRX_ANNSDETAIL_Response { Talkings = new PRX_ANNSDETAIL_Response.Talking[0] };
            Announcement announcement = announcements.FirstOrDefault(a => a.Id == request.CId);
            if (announcement != null)
            {
                return new PRX_ANNSDETAIL_Response { Talkings = new[] { new PRX_ANNSDETAIL_Response.Talking { Uname = "", DisplayName = "", Message = announcement.Body } } };
            }
            string refused = Refuse(session, request.Username);
            if (refused != null)
            {
                return Fail(failed, refused);
            }
            Mail mail = session.Account.Mails.FirstOrDefault(m => m.Id == request.CId);
            if (mail == null)
            {
                return Fail(failed, "No such message");
            }
            mail.Status = 1;
            int number = request.NumGet > 0 ? request.NumGet : mail.Talk.Count;
            return new PRX_ANNSDETAIL_Response { Talkings = mail.Talk.Skip(Math.Max(0, mail.Talk.Count - number)).ToArray() };
        }

        [Code("PRX117")]
        private MessageBase Prx117(Session session, Dictionary<byte, object> data)
        {
            PRX117_Request request = Read<PRX117_Request>(data);
            string refused = Refuse(session, request.Username);
            if (refused != null)
            {
                return Fail(new PRX117_Response(), refused);
            }
            Account account = session.Account;
            if (request.Function == "delete_inbox")
            {
                string id = request.CId ?? "";
                if (id.StartsWith(RequestIdPrefix) && account.FriendRequests.Remove(id.Substring(RequestIdPrefix.Length)))
                {
                    return new PRX117_Response();
                }
                if (account.Mails.RemoveAll(m => m.Id == id) == 0)
                {
                    return Fail(new PRX117_Response(), "No such message");
                }
                return new PRX117_Response();
            }
            if (request.Function == "delete_all_inbox")
            {
                if (request.CId != PersonalCate)
                {
                    return Fail(new PRX117_Response(), "Only personal messages can be deleted");
                }
                account.Mails.Clear();
                account.FriendRequests.Clear();
                return new PRX117_Response();
            }
            return Fail(new PRX117_Response(), "No inbox function " + request.Function);
        }

        [Code("PRX109")]
        private MessageBase Prx109(Session session, Dictionary<byte, object> data)
        {
            PRX109_Request request = Read<PRX109_Request>(data);
            Account from = session.Account;
            if (from == null)
            {
                return Fail(new PRX109_Response(), "Not logged in");
            }
            string text = (request.Content ?? "").Trim();
            if (text.Length == 0)
            {
                return Fail(new PRX109_Response(), "Write a message first");
            }
            string[] names = (request.Username ?? new string[0]).Where(n => !string.IsNullOrEmpty(n)).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
            if (names.Length == 0)
            {
                return Fail(new PRX109_Response(), "Choose who gets the message");
            }
            List<Account> receivers = new List<Account>();
            foreach (string name in names)
            {
                Account to;
                if (!Accounts.TryGetValue(name, out to))
                {
                    return Fail(new PRX109_Response(), "No player " + name);
                }
                if (to == from)
                {
                    return Fail(new PRX109_Response(), "You cannot write to yourself");
                }
                receivers.Add(to);
            }
            foreach (Account to in receivers)
            {
                AddLine(to, from, from, text, 0);
                AddLine(from, to, from, text, 1);
                PushTo(to, new PRX109_Push { Username = from.Username, DisplayName = from.DisplayName ?? from.Username, Message = text });
            }
            return new PRX109_Response();
        }

        /// <summary>Adds a line by writer to the account's thread with other (made when there is none), with that status.</summary>
        private void AddLine(Account account, Account other, Account writer, string text, int status)
        {
            Mail thread = account.Mails.FirstOrDefault(m => m.Type == TypeMail && string.Equals(m.Player, other.Username, StringComparison.OrdinalIgnoreCase));
            if (thread == null)
            {
                thread = new Mail { Id = "m" + nextMailId++, Type = TypeMail, Player = other.Username };
                account.Mails.Add(thread);
            }
            thread.Talk.Add(new PRX_ANNSDETAIL_Response.Talking { Uname = writer.Username, DisplayName = writer.DisplayName ?? writer.Username, Message = text });
            thread.Title = text;
            thread.Status = status;
            thread.Time = DateTime.Now;
        }

        /// <summary>The personal rows of an account: waiting friend requests, then threads and notices, newest first.</summary>
        private List<Annoucement> PersonalRows(Account account)
        {
            List<Annoucement> rows = new List<Annoucement>();
            foreach (string name in account.FriendRequests.OrderBy(n => n, StringComparer.OrdinalIgnoreCase))
            {
                Account asker;
                if (Accounts.TryGetValue(name, out asker))
                {
                    string shown = asker.DisplayName ?? asker.Username;
                    rows.Add(new Annoucement
                    {
                        Id = RequestIdPrefix + asker.Username, Title = shown + " wants to be your friend", Type = TypeFriendRequest,
                        Player = asker.Username, Url = "", Status = 0, DisplayName = shown, IsHotMail = false
                    });
                }
            }
            foreach (Mail mail in account.Mails.OrderByDescending(m => m.Time))
            {
                Account other = null;
                if (mail.Player != null)
                {
                    Accounts.TryGetValue(mail.Player, out other);
                }
                rows.Add(new Annoucement
                {
                    Id = mail.Id, Title = mail.Title, Type = mail.Type, Player = mail.Player ?? "", Url = "", Status = mail.Status,
                    DisplayName = other != null ? other.DisplayName ?? other.Username : mail.Player ?? "", IsHotMail = false
                });
            }
            return rows;
        }

        /// <summary>Why the session may not read the username's personal inbox, or null.</summary>
        private static string Refuse(Session session, string username)
        {
            if (session.Account == null)
            {
                return "Not logged in";
            }
            if (!string.Equals(username, session.Account.Username, StringComparison.OrdinalIgnoreCase))
            {
                return "Not your inbox";
            }
            return null;
        }

        private class Announcement
        {
            public string Id;
            public DateTime Time;
            public string Text;
            public string Body;
            public bool Hot;
        }
    }

    /// <summary>A row of an account's personal inbox: a mail thread with another player, or a notice.</summary>
    public class Mail
    {
        public string Id;
        public int Type;

        /// <summary>The other player of a thread; null for a notice.</summary>
        public string Player;

        public string Title;

        /// <summary>0 unread, 1 read.</summary>
        public int Status;

        public readonly List<PRX_ANNSDETAIL_Response.Talking> Talk = new List<PRX_ANNSDETAIL_Response.Talking>();
        public DateTime Time;
    }

    public partial class Account
    {
        /// <summary>The account's personal inbox (threads and notices).</summary>
        public readonly List<Mail> Mails = new List<Mail>();
    }
}
