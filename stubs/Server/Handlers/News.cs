// Part of the game server stand-in: news and events. Two news lists (EVN7: promotions "km", EVN8:
// lucky players "khmm"), each item a page on the web side (/news/<id>, its image /news/<id>.png).
// The event list of the lobby's event menu (EVN0), each event with Available and Reach from the
// server's and the account's state: the inbox (e_ev) is always open and reached while personal
// mail is unread; a news list (e_km, e_khmm) is open while it has news and reached while it has
// news added since the account last opened it; the daily events (lucky wheel e_lk, missions e_ms,
// seven days e_7d, free coins e_fc) are open while the server runs them and reached until the
// account takes that day's reward (TakeEvent). The event carousel (EVN1 push) goes to a client once
// per login, when it first asks for the inbox categories (PRX104), which the lobby does as it
// opens: the running daily events that have a popup (e_lk, e_7d) and each promotion, opened in a
// web view.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using GameProtocol.EVN;
using GameProtocol.Protocol;

namespace Server
{
    public partial class GameServer
    {
        public const string Promotions = "km";
        public const string LuckyPlayers = "khmm";

        /// <summary>The daily events: id and name.</summary>
        private static readonly (string Id, string Name)[] DailyEvents =
        {
            ("e_lk", "Vòng quay may mắn"),
            ("e_ms", "Nhiệm vụ"),
            ("e_7d", "Quà 7 ngày"),
            ("e_fc", "Xu miễn phí"),
        };

        /// <summary>The daily events the server does not run now.</summary>
        private readonly HashSet<string> stoppedEvents = new HashSet<string>();

        /// <summary>The news lists by name, newest first.</summary>
        private readonly Dictionary<string, List<NewsItem>> news = new Dictionary<string, List<NewsItem>>
        {
            [Promotions] = new List<NewsItem>
            {
                new NewsItem { Id = "km2", Time = DateTime.Now, Title = "Cuối tuần vui vẻ: thưởng thêm 20% bạc mỗi ván thắng", Body = "Từ thứ Bảy đến Chủ nhật, mỗi ván thắng được thưởng thêm 20% số bạc thắng." },
                new NewsItem { Id = "km1", Time = DateTime.Now, Title = "Nạp lần đầu: tặng 100% giá trị gói", Body = "Lần nạp đầu tiên của mỗi tài khoản được tặng thêm bạc bằng giá trị gói đã mua." },
            },
            [LuckyPlayers] = new List<NewsItem>
            {
                new NewsItem { Id = "khmm1", Time = DateTime.Now, Title = "Chúc mừng những người chơi may mắn của tuần", Body = "Danh sách người chơi nhận quà may mắn của tuần." },
            },
        };

        private int nextNewsId = 1;

        /// <summary>Adds a news item to a list (km or khmm); returns its id.</summary>
        public string AddNews(string list, string title, string body = null)
        {
            lock (Lock)
            {
                string id = list + "n" + nextNewsId++;
                news[list].Insert(0, new NewsItem { Id = id, Time = DateTime.Now, Title = title, Body = body ?? title });
                return id;
            }
        }

        /// <summary>Starts or stops a daily event (e_lk, e_ms, e_7d, e_fc).</summary>
        public void RunEvent(string eventId, bool running)
        {
            lock (Lock)
            {
                if (running)
                {
                    stoppedEvents.Remove(eventId);
                }
                else
                {
                    stoppedEvents.Add(eventId);
                }
            }
        }

        /// <summary>The account took today's reward of a daily event: it is not reached again until tomorrow.</summary>
        public void TakeEvent(string username, string eventId)
        {
            lock (Lock)
            {
                Accounts[username].EventTaken[eventId] = DateTime.Today;
            }
        }

        [Code("EVN7")]
        private MessageBase Evn7(Session session, Dictionary<byte, object> data)
        {
            return new EVN7_Response { News = NewsOf(session, Promotions) };
        }

        [Code("EVN8")]
        private MessageBase Evn8(Session session, Dictionary<byte, object> data)
        {
            return new EVN8_Response { News = NewsOf(session, LuckyPlayers) };
        }

        /// <summary>A news list as the client reads it; the account has now seen it.</summary>
        private EVN7_Response.New[] NewsOf(Session session, string list)
        {
            if (session.Account != null)
            {
                session.Account.NewsOpened[list] = DateTime.Now;
            }
            return news[list].Select(n => new EVN7_Response.New { NewId = n.Id, Title = n.Title, State = true, Url = WebUrl + "news/" + n.Id }).ToArray();
        }

        [Code("EVN0")]
        private MessageBase Evn0(Session session, Dictionary<byte, object> data)
        {
            Account account = session.Account;
            if (account == null)
            {
                return Fail(new EVN0_Response { Events = new SuKienKhungGame[0] }, "Not logged in");
            }
            List<SuKienKhungGame> events = DailyEvents.Select(e => new SuKienKhungGame
            {
                EventId = e.Id,
                Name = e.Name,
                Available = !stoppedEvents.Contains(e.Id),
                Reach = !stoppedEvents.Contains(e.Id) && !(account.EventTaken.TryGetValue(e.Id, out DateTime taken) && taken == DateTime.Today)
            }).ToList();
            events.Add(new SuKienKhungGame { EventId = "e_ev", Name = "Hộp thư", Available = true, Reach = PersonalRows(account).Any(r => r.Status == 0) });
            events.Add(NewsEvent(account, "e_km", "Khuyến mãi", Promotions));
            events.Add(NewsEvent(account, "e_khmm", "Khách hàng may mắn", LuckyPlayers));
            return new EVN0_Response { Events = events.ToArray() };
        }

        private SuKienKhungGame NewsEvent(Account account, string id, string name, string list)
        {
            DateTime opened;
            bool seen = account.NewsOpened.TryGetValue(list, out opened);
            return new SuKienKhungGame
            {
                EventId = id,
                Name = name,
                Available = news[list].Count > 0,
                Reach = news[list].Any(n => !seen || n.Time > opened)
            };
        }

        /// <summary>The client of a login asks for its inbox categories (it opens the lobby): the carousel, once per login.</summary>
        private void EntersInbox(Session session)
        {
            Account account = session.Account;
            if (account.CarouselSession == account.SessionId)
            {
                return;
            }
            account.CarouselSession = account.SessionId;
            List<EVN1_Push.EventPush> items = new List<EVN1_Push.EventPush>();
            foreach (string id in new[] { "e_lk", "e_7d" }.Where(e => !stoppedEvents.Contains(e)))
            {
                string name = DailyEvents.First(e => e.Id == id).Name;
                items.Add(new EVN1_Push.EventPush { EventId = id, Name = "Tham gia", Extra = { Desc = name, Url = WebUrl + "news/" + id + ".png" } });
            }
            foreach (NewsItem item in news[Promotions])
            {
                items.Add(new EVN1_Push.EventPush { EventId = item.Id, Name = "Xem", Extra = { Desc = item.Title, Url = WebUrl + "news/" + item.Id + ".png|" + WebUrl + "news/" + item.Id } });
            }
            session.Push(new EVN1_Push { Events = items.ToArray() });
            PopupAfterLogin(session);
        }

        /// <summary>GET /news/&lt;id&gt;: the page of an announcement or news item; /news/&lt;id&gt;.png: its image.</summary>
        [Web("news")]
        private byte[] NewsPage(HttpListenerRequest request)
        {
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            if (path.Length != 2)
            {
                return null;
            }
            if (path[1].EndsWith(".png"))
            {
                return WebServer.BlankPng;
            }
            lock (Lock)
            {
                string id = path[1];
                Announcement announcement = announcements.FirstOrDefault(a => a.Id == id);
                NewsItem item = news.Values.SelectMany(l => l).FirstOrDefault(n => n.Id == id);
                string title = announcement != null ? announcement.Text : item != null ? item.Title : null;
                string body = announcement != null ? announcement.Body : item != null ? item.Body : null;
                if (title == null)
                {
                    return null;
                }
                return Encoding.UTF8.GetBytes("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(title)
                    + "</title></head><body><h1>" + WebUtility.HtmlEncode(title) + "</h1><p>" + WebUtility.HtmlEncode(body) + "</p></body></html>");
            }
        }

        private class NewsItem
        {
            public string Id;
            public DateTime Time;
            public string Title;
            public string Body;
        }
    }

    public partial class Account
    {
        /// <summary>When the account last opened each news list.</summary>
        public readonly Dictionary<string, DateTime> NewsOpened = new Dictionary<string, DateTime>();

        /// <summary>The day the account last took each daily event's reward.</summary>
        public readonly Dictionary<string, DateTime> EventTaken = new Dictionary<string, DateTime>();

        /// <summary>The login (SessionId) that was last shown the event carousel.</summary>
        public string CarouselSession;
    }
}
