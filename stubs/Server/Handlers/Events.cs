// Part of the game server stand-in: the daily events' popups, from the account's state. The lucky
// wheel: EVN1 gives the spins left (one free spin each new day), the twelve prizes of the wheel and
// the silver price of a spin; EVN12 spends a spin and pays a prize drawn from those twelve (more
// spins, silver, gold or nothing), refused without spins; EVN11 buys spins for silver, refused
// without the silver. The seven-day reward (EVN4: the days of the account's run, today's open until
// taken; EVN40: today's reward, once a day; a missed day starts the run again). Missions (EVN2: each
// finished or not from the account — hands won, display name, phone, avatar, a purchase; EVN20: the
// reward of a finished mission, once). Free coins (EVN5: the tasks; EVN51: a link task was opened,
// which finishes it; EVN50: the reward of a finished task, once; the video task, once a day, is
// finished by the claim that follows the video). Facebook invitations, counted per day (FRI6: whether
// that kind's bonus is still open; FRI5: the names invited today; FRI3: the bonus, silver per friend up
// to MaxInvites a day, or one spin a day; FRI4: the names of those invited). A reward taken marks the
// day's event as taken (TakeEvent). When LoginPopups is on, the EVN0 push follows a login's carousel by
// PopupDelay: it opens the seven-day reward while today's is open, else the lucky wheel while the
// account has spins.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using GameProtocol.EVN;
using GameProtocol.FRI;
using GameProtocol.Protocol;

namespace Server
{
    public partial class GameServer
    {
        public const long SpinPrice = 10000;
        public const long InviteBonus = 5000;
        public const int MaxInvites = 50;

        /// <summary>How long after a login's carousel the EVN0 push comes (the lobby takes 2 s to handle it).</summary>
        public static readonly TimeSpan PopupDelay = TimeSpan.FromSeconds(5);

        /// <summary>Whether the EVN0 push follows a login (the console server turns it on).</summary>
        public bool LoginPopups;

        /// <summary>The lucky wheel, slot 1 first: Type 0 spins, 1 silver, 2 gold, 3 nothing.</summary>
        public readonly EVN1_Response.SpinData[] Wheel =
        {
            new EVN1_Response.SpinData { Name = "LƯỢT QUAY", Type = 0, Value = 1 },
            new EVN1_Response.SpinData { Name = "BẠC", Type = 1, Value = 1000 },
            new EVN1_Response.SpinData { Name = "VÀNG", Type = 2, Value = 10 },
            new EVN1_Response.SpinData { Name = "MẤT LƯỢT", Type = 3, Value = 0 },
            new EVN1_Response.SpinData { Name = "BẠC", Type = 1, Value = 5000 },
            new EVN1_Response.SpinData { Name = "BẠC", Type = 1, Value = 2000 },
            new EVN1_Response.SpinData { Name = "VÀNG", Type = 2, Value = 50 },
            new EVN1_Response.SpinData { Name = "MẤT LƯỢT", Type = 3, Value = 0 },
            new EVN1_Response.SpinData { Name = "BẠC", Type = 1, Value = 10000 },
            new EVN1_Response.SpinData { Name = "LƯỢT QUAY", Type = 0, Value = 2 },
            new EVN1_Response.SpinData { Name = "VÀNG", Type = 2, Value = 100 },
            new EVN1_Response.SpinData { Name = "BẠC", Type = 1, Value = 50000 },
        };

        /// <summary>The silver of each day of the seven-day run.</summary>
        public static readonly long[] SevenDayRewards = { 2000, 3000, 5000, 8000, 10000, 15000, 30000 };

        /// <summary>The missions: id, kind, title, text (after "|": where to play), silver.</summary>
        private static readonly (string Id, Mission.TYPE Type, string Title, string Desc, long Silver)[] Missions =
        {
            ("m_win", Mission.TYPE.WIN_GAME, "Cao thủ", "Thắng 3 ván Xóc Đĩa|Vào một bàn Xóc Đĩa và thắng 3 ván", 5000),
            ("m_name", Mission.TYPE.NAME, "Tên riêng", "Đặt tên hiển thị", 2000),
            ("m_phone", Mission.TYPE.INFORMATION, "Bảo vệ tài khoản", "Thêm số điện thoại", 2000),
            ("m_avatar", Mission.TYPE.SETTING, "Gương mặt", "Đổi ảnh đại diện", 2000),
            ("m_buy", Mission.TYPE.PURCHASE, "Nạp lần đầu", "Nạp bạc lần đầu", 10000),
        };

        /// <summary>The free-coin tasks: id, kind (1 video, 2 download, 3 like, 4 rate), title, silver.</summary>
        private static readonly (string Id, int Type, string Title, long Silver)[] FreeCoins =
        {
            ("fc_video", 1, "Xem video nhận bạc", 2000),
            ("fc_app", 2, "Tải trò chơi mới", 3000),
            ("fc_like", 3, "Thích trang của chúng tôi", 1000),
            ("fc_rate", 4, "Đánh giá ứng dụng", 1000),
        };

        [Code("EVN1")]
        private MessageBase Evn1(Session session, Dictionary<byte, object> data)
        {
            Account account = SpinsOf(session);
            if (account == null)
            {
                return Fail(new EVN1_Response { SpinDatas = new EVN1_Response.SpinData[0] }, "Not logged in");
            }
            return new EVN1_Response { NumSpin = account.Spins, SpinDatas = Wheel, CashBuySpin = SpinPrice };
        }

        [Code("EVN12")]
        private MessageBase Evn12(Session session, Dictionary<byte, object> data)
        {
            Account account = SpinsOf(session);
            if (account == null || account.Spins <= 0 || stoppedEvents.Contains("e_lk"))
            {
                return Fail(new EVN12_Response(), account == null ? "Not logged in" : account.Spins <= 0 ? "You have no spins left" : "The lucky wheel is closed");
            }
            account.Spins--;
            int slot = random.Next(Wheel.Length);
            EVN1_Response.SpinData prize = Wheel[slot];
            account.Spins += prize.Type == 0 ? (int)prize.Value : 0;
            account.Silver += prize.Type == 1 ? prize.Value : 0;
            account.Gold += prize.Type == 2 ? prize.Value : 0;
            if (account.Spins == 0)
            {
                TakeEvent(account.Username, "e_lk");
            }
            return new EVN12_Response { SilverCash = account.Silver, GoldCash = account.Gold, NumSpin = account.Spins, Result = slot + 1, ResultType = prize.Type };
        }

        [Code("EVN11")]
        private MessageBase Evn11(Session session, Dictionary<byte, object> data)
        {
            Account account = SpinsOf(session);
            int count = Read<EVN11_Request>(data).SpinBuy;
            if (account == null || count <= 0 || account.Silver < count * SpinPrice)
            {
                return Fail(new EVN11_Response(), account == null ? "Not logged in" : count <= 0 ? "Buy at least one spin" : "Not enough silver to buy spins");
            }
            account.Silver -= count * SpinPrice;
            account.Spins += count;
            return new EVN11_Response { SilverCash = account.Silver, GoldCash = account.Gold, NumSpin = account.Spins };
        }

        /// <summary>The session's account with its spins for today (a new day adds the free one).</summary>
        private static Account SpinsOf(Session session)
        {
            Account account = session.Account;
            if (account != null && account.SpinDay != DateTime.Today)
            {
                account.SpinDay = DateTime.Today;
                account.Spins++;
            }
            return account;
        }

        [Code("EVN4")]
        private MessageBase Evn4(Session session, Dictionary<byte, object> data)
        {
            Account account = session.Account;
            if (account == null)
            {
                return Fail(new EVN4_Response { Event7Days = new EventDay[0] }, "Not logged in");
            }
            int today = SevenDayToday(account);
            bool open = account.SevenDayLast != DateTime.Today && !stoppedEvents.Contains("e_7d");
            return new EVN4_Response
            {
                Event7Days = SevenDayRewards.Select((earn, i) => new EventDay
                {
                    DateOrder = i,
                    Day = "Ngày " + (i + 1),
                    Earn = earn,
                    Action = open && i == today,
                    received = i < account.SevenDays
                }).ToArray()
            };
        }

        [Code("EVN40")]
        private MessageBase Evn40(Session session, Dictionary<byte, object> data)
        {
            Account account = session.Account;
            EVN40_Request request = Read<EVN40_Request>(data);
            string refused = account == null ? "Not logged in"
                : stoppedEvents.Contains("e_7d") ? "The seven-day reward is closed"
                : account.SevenDayLast == DateTime.Today ? "Today's reward has already been taken"
                : request.Date != SevenDayToday(account) ? "That day's reward is not today's" : null;
            if (refused != null)
            {
                return Fail(new EVN40_Response(), refused);
            }
            long earn = SevenDayRewards[request.Date];
            account.SevenDays = request.Date + 1;
            account.SevenDayLast = DateTime.Today;
            account.Silver += earn;
            TakeEvent(account.Username, "e_7d");
            return new EVN40_Response { CashSilver = account.Silver, Earn = earn, ErrorMsg = "Ngày " + (request.Date + 1) + ": bạn nhận được" };
        }

        /// <summary>The day of the run that today is (a missed day or a finished run starts again; days taken before are kept until then).</summary>
        private static int SevenDayToday(Account account)
        {
            if (account.SevenDayLast == DateTime.Today)
            {
                return account.SevenDays - 1;
            }
            if (account.SevenDayLast < DateTime.Today.AddDays(-1) || account.SevenDays >= SevenDayRewards.Length)
            {
                account.SevenDays = 0;
            }
            return account.SevenDays;
        }

        [Code("EVN2")]
        private MessageBase Evn2(Session session, Dictionary<byte, object> data)
        {
            Account account = session.Account;
            if (account == null)
            {
                return Fail(new EVN2_Response { Missions = new Mission[0] }, "Not logged in");
            }
            return new EVN2_Response
            {
                Missions = Missions.Select(m => new Mission
                {
                    MissionId = m.Id,
                    Type = (int)m.Type,
                    Title = m.Title,
                    Desc = m.Desc,
                    CashSilver = m.Silver,
                    Completed = Progress(account, m.Type).Done,
                    Total = Progress(account, m.Type).Of,
                    Url = "",
                    Action = Finished(account, m.Type) && !account.MissionsTaken.Contains(m.Id),
                    Received = account.MissionsTaken.Contains(m.Id)
                }).ToArray()
            };
        }

        [Code("EVN20")]
        private MessageBase Evn20(Session session, Dictionary<byte, object> data)
        {
            Account account = session.Account;
            EVN20_Request request = Read<EVN20_Request>(data);
            var mission = Missions.FirstOrDefault(m => m.Id == request.MissionId && (int)m.Type == request.MissionType);
            string refused = account == null ? "Not logged in"
                : mission.Id == null ? "No such mission"
                : account.MissionsTaken.Contains(mission.Id) ? "The reward of this mission has already been taken"
                : !Finished(account, mission.Type) ? "The mission is not finished" : null;
            if (refused != null)
            {
                return Fail(new EVN20_Response(), refused);
            }
            account.MissionsTaken.Add(mission.Id);
            account.Silver += mission.Silver;
            TakeEvent(account.Username, "e_ms");
            return new EVN20_Response { SilverCash = account.Silver, GoldCash = account.Gold, ErrorMsg = "Nhiệm vụ \"" + mission.Title + "\": +" + mission.Silver + " bạc" };
        }

        /// <summary>How far the account is with a mission of that kind.</summary>
        private static (int Done, int Of) Progress(Account account, Mission.TYPE type)
        {
            switch (type)
            {
                case Mission.TYPE.WIN_GAME:
                    return (Math.Min(account.WHand, 3), 3);
                case Mission.TYPE.NAME:
                    return (!string.IsNullOrEmpty(account.DisplayName) && account.DisplayName != account.Username ? 1 : 0, 1);
                case Mission.TYPE.INFORMATION:
                    return (string.IsNullOrEmpty(account.Phone) ? 0 : 1, 1);
                case Mission.TYPE.SETTING:
                    return (string.IsNullOrEmpty(account.Avatar) ? 0 : 1, 1);
                default:
                    return (0, 1);
            }
        }

        private static bool Finished(Account account, Mission.TYPE type)
        {
            (int done, int of) = Progress(account, type);
            return done >= of;
        }

        [Code("EVN5")]
        private MessageBase Evn5(Session session, Dictionary<byte, object> data)
        {
            Account account = session.Account;
            if (account == null)
            {
                return Fail(new EVN5_Response { FreeCoinMission = new FreeCoin[0] }, "Not logged in");
            }
            return new EVN5_Response
            {
                FreeCoinMission = FreeCoins.Select(f => new FreeCoin
                {
                    MissionId = f.Id,
                    Type = f.Type,
                    Title = f.Title,
                    UrlImage = WebUrl + "events/" + f.Id + ".png",
                    Url = f.Type == 1 ? "" : WebUrl + "events/" + f.Id,
                    CashSilver = f.Silver,
                    Action = FreeCoinDone(account, f.Id) && !FreeCoinTaken(account, f.Id),
                    Received = FreeCoinTaken(account, f.Id)
                }).ToArray()
            };
        }

        [Code("EVN51")]
        private MessageBase Evn51(Session session, Dictionary<byte, object> data)
        {
            Account account = session.Account;
            EVN51_Request request = Read<EVN51_Request>(data);
            var task = FreeCoins.FirstOrDefault(f => f.Id == request.MissionId && f.Type == request.MissionType);
            if (account == null || task.Id == null || task.Type == 1)
            {
                return Fail(new ResponseBase { CodeRun = "EVN51" }, account == null ? "Not logged in" : "No such link task");
            }
            account.FreeCoinsDone.Add(task.Id);
            return new ResponseBase { CodeRun = "EVN51" };
        }

        [Code("EVN50")]
        private MessageBase Evn50(Session session, Dictionary<byte, object> data)
        {
            Account account = session.Account;
            EVN50_Request request = Read<EVN50_Request>(data);
            var task = FreeCoins.FirstOrDefault(f => f.Id == request.MissionId && f.Type == request.MissionType);
            string refused = account == null ? "Not logged in"
                : task.Id == null ? "No such task"
                : FreeCoinTaken(account, task.Id) ? "The reward of this task has already been taken"
                : task.Type != 1 && !FreeCoinDone(account, task.Id) ? "The task is not done" : null;
            if (refused != null)
            {
                return Fail(new EVN50_Response(), refused);
            }
            account.FreeCoinsTaken[task.Id] = DateTime.Today;
            account.Silver += task.Silver;
            TakeEvent(account.Username, "e_fc");
            return new EVN50_Response { SilverCash = account.Silver, GoldCash = account.Gold, ErrorMsg = task.Title + ": +" + task.Silver + " bạc" };
        }

        private static bool FreeCoinDone(Account account, string id)
        {
            return account.FreeCoinsDone.Contains(id);
        }

        /// <summary>Whether the task's reward was taken (the video's: today).</summary>
        private static bool FreeCoinTaken(Account account, string id)
        {
            return account.FreeCoinsTaken.TryGetValue(id, out DateTime day) && (id != "fc_video" || day == DateTime.Today);
        }

        /// <summary>GET /events/&lt;id&gt;.png: a task's image; /events/&lt;id&gt;: the page a link task opens.</summary>
        [Web("events")]
        private byte[] EventPage(HttpListenerRequest request)
        {
            string id = request.Url.AbsolutePath.Trim('/').Split('/').Last();
            return id.EndsWith(".png") ? WebServer.BlankPng : FreeCoins.Any(f => f.Id == id) ? System.Text.Encoding.UTF8.GetBytes("<!DOCTYPE html><html><body>" + id + "</body></html>") : null;
        }

        [Code("FRI6")]
        private MessageBase Fri6(Session session, Dictionary<byte, object> data)
        {
            Account account = InvitesOf(session);
            string closed = account == null ? "Not logged in" : InviteClosed(account, Read<FRI6_Request>(data).InviteType);
            return closed == null ? new FRI6_Response { ConditionBonusFriendFB = true } : Fail(new FRI6_Response(), closed);
        }

        [Code("FRI5")]
        private MessageBase Fri5(Session session, Dictionary<byte, object> data)
        {
            Account account = InvitesOf(session);
            if (account == null)
            {
                return Fail(new FRI5_Response { ListFBUsers = "" }, "Not logged in");
            }
            return new FRI5_Response { ListFBUsers = string.Concat(account.InvitedNames.Select(n => n + "|")) };
        }

        [Code("FRI3")]
        private MessageBase Fri3(Session session, Dictionary<byte, object> data)
        {
            Account account = InvitesOf(session);
            FRI3_Request request = Read<FRI3_Request>(data);
            string closed = account == null ? "Not logged in" : request.NumInvitedFriends <= 0 ? "No friend was invited" : InviteClosed(account, request.InviteType);
            if (closed != null)
            {
                return Fail(new FRI3_Response { InviteType = request.InviteType }, closed);
            }
            FRI3_Response response = new FRI3_Response { InviteType = request.InviteType, NumInvitedFriends = request.NumInvitedFriends, TotalFriendsFacebook = request.TotalFriendsFacebook, Update = true };
            if (request.InviteType == 0)
            {
                int counted = Math.Min(request.NumInvitedFriends, MaxInvites - account.InvitedCount);
                account.InvitedCount += counted;
                account.Silver += counted * InviteBonus;
                response.BonusInviteFriendFB = counted * InviteBonus;
                response.TotalAfterBonus = account.Silver;
                response.ErrorMsg = "Bạn đã mời " + request.NumInvitedFriends + " bạn và nhận thưởng cho " + counted + " bạn";
            }
            else
            {
                account.InviteSpinDay = DateTime.Today;
                account.Spins++;
                response.BonusInviteFriendFB = 1;
                response.TotalAfterBonus = account.Spins;
                response.ErrorMsg = "Bạn đã mời " + request.NumInvitedFriends + " bạn và nhận 1 lượt quay";
            }
            return response;
        }

        [Code("FRI4")]
        private MessageBase Fri4(Session session, Dictionary<byte, object> data)
        {
            Account account = InvitesOf(session);
            if (account == null)
            {
                return Fail(new FRI4_Response(), "Not logged in");
            }
            string names = Read<FRI4_Request>(data).ListFBUsers ?? "";
            account.InvitedNames.AddRange(names.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Where(n => !account.InvitedNames.Contains(n)));
            return new FRI4_Response();
        }

        /// <summary>The session's account with today's invitations (a new day starts them again).</summary>
        private static Account InvitesOf(Session session)
        {
            Account account = SpinsOf(session);
            if (account != null && account.InviteDay != DateTime.Today)
            {
                account.InviteDay = DateTime.Today;
                account.InvitedCount = 0;
                account.InvitedNames.Clear();
            }
            return account;
        }

        /// <summary>Why that kind of invitation bonus (0 silver, 1 spin) is closed today, or null.</summary>
        private static string InviteClosed(Account account, int inviteType)
        {
            if (inviteType == 0)
            {
                return account.InvitedCount >= MaxInvites ? "You have invited " + MaxInvites + " friends today, the most that earn silver" : null;
            }
            return inviteType != 1 ? "No such invitation" : account.InviteSpinDay == DateTime.Today ? "Today's spin for inviting friends has already been taken" : null;
        }

        /// <summary>After a login's carousel: the EVN0 push, PopupDelay later, if LoginPopups is on (see the top of this file).</summary>
        private void PopupAfterLogin(Session session)
        {
            Account account = session.Account;
            string login = account.SessionId;
            if (!LoginPopups)
            {
                return;
            }
            Task.Delay(PopupDelay).ContinueWith(_ =>
            {
                lock (Lock)
                {
                    if (session.Account != account || account.SessionId != login || !sessions.Contains(session))
                    {
                        return;
                    }
                    if (!stoppedEvents.Contains("e_7d") && account.SevenDayLast != DateTime.Today)
                    {
                        session.Push(new EVN0_Push { Type = 4 });
                    }
                    else if (!stoppedEvents.Contains("e_lk") && SpinsOf(session).Spins > 0)
                    {
                        session.Push(new EVN0_Push { Type = 1 });
                    }
                }
            });
        }
    }

    public partial class Account
    {
        /// <summary>The lucky wheel's spins left and the day of the last free spin.</summary>
        public int Spins;
        public DateTime SpinDay;

        /// <summary>The days of the seven-day run taken and the day the last was taken.</summary>
        public int SevenDays;
        public DateTime SevenDayLast;

        /// <summary>The missions whose reward was taken.</summary>
        public readonly HashSet<string> MissionsTaken = new HashSet<string>();

        /// <summary>The free-coin link tasks done, and when each task's reward was taken.</summary>
        public readonly HashSet<string> FreeCoinsDone = new HashSet<string>();
        public readonly Dictionary<string, DateTime> FreeCoinsTaken = new Dictionary<string, DateTime>();

        /// <summary>Today's Facebook invitations: the day, the friends counted for silver, their names, the day of the spin.</summary>
        public DateTime InviteDay;
        public int InvitedCount;
        public readonly List<string> InvitedNames = new List<string>();
        public DateTime InviteSpinDay;
    }
}
