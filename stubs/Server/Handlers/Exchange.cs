// Part of the game server stand-in: redeeming silver for prizes and the redemption history. The
// prize categories (PRX110: scratch cards and gifts) and their prizes (PRX111, Path = a category's
// Url), a redemption (COU0: the server's price is taken from the account's silver; the request
// waits), the history's categories (PRX112) and one category's requests of the account (PRX113),
// the cancel of a waiting request (COU1: the price comes back), and the mark that a received card
// was topped up (COU4). Deliver hands out what waits: a card prize becomes a card (code and serial
// that the card rule of Shop.cs takes) shown in the history, a gift is done. States: 0 waiting,
// 1 card received, 2 cancelled, 3 done.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using GameProtocol.COU;
using GameProtocol.PRX;
using GameProtocol.Protocol;

namespace Server
{
    public partial class GameServer
    {
        public const string CardPrizes = "card";
        public const string GiftPrizes = "gift";

        /// <summary>The prizes: category, id, name, price in silver; a card's id is provider.face value.</summary>
        private static (string Cate, string Id, string Name, long Price)[] Prizes => Providers.SelectMany(p => new long[] { 10000, 50000, 100000 }.Select(v => (CardPrizes, p + "." + v, "Thẻ " + p + " " + Vnd(v), v * 12)))
            .Concat(new[]
            {
                (GiftPrizes, "tshirt", "Áo thun", 3000000L),
                (GiftPrizes, "headphones", "Tai nghe", 8000000L),
                (GiftPrizes, "phone", "Điện thoại", 60000000L),
            }).ToArray();

        /// <summary>Every redemption request, by id.</summary>
        private readonly Dictionary<int, Redemption> redemptions = new Dictionary<int, Redemption>();

        private static readonly (string Id, string Name)[] PrizeCates = { (CardPrizes, "Thẻ cào"), (GiftPrizes, "Vật phẩm") };

        /// <summary>Hands out every waiting request (of one account, or all); returns how many.</summary>
        public int Deliver(string username = null)
        {
            lock (Lock)
            {
                int count = 0;
                foreach (Redemption r in redemptions.Values.Where(r => r.State == 0 && (username == null || string.Equals(r.Account.Username, username, StringComparison.OrdinalIgnoreCase))))
                {
                    if (r.Cate == CardPrizes)
                    {
                        (r.Code, r.Seri) = NewCard(long.Parse(r.ItemId.Split('.')[1]));
                    }
                    r.State = r.Cate == CardPrizes ? 1 : 3;
                    count++;
                }
                return count;
            }
        }

        [Web("prize")]
        private byte[] PrizeImage(HttpListenerRequest request)
        {
            return WebServer.BlankPng;
        }

        [Code("PRX110")]
        private MessageBase Prx110(Session session, Dictionary<byte, object> data)
        {
            return new PRX_EXCHANGECATE_Response
            {
                ExchangeCates = PrizeCates.Select((c, i) => new ExchangeCate { CateId = c.Id, CateName = c.Name, Url = WebUrl + "exchange/" + c.Id, Type = i }).ToArray()
            };
        }

        [Code("PRX111")]
        private MessageBase Prx111(Session session, Dictionary<byte, object> data)
        {
            PRX_ItemsInExCate_Request request = Read<PRX_ItemsInExCate_Request>(data);
            string cate = PrizeCates.Select(c => c.Id).FirstOrDefault(c => request.Path == WebUrl + "exchange/" + c);
            if (cate == null)
            {
                return Fail(new PRX_ItemsInExCate_Response { ExItems = new ExItem[0] }, "No such category");
            }
            return new PRX_ItemsInExCate_Response
            {
                ExItems = Prizes.Where(p => p.Cate == cate).Select(p => new ExItem { Id = p.Id, PayCoin = p.Price, Url = WebUrl + "prize/" + p.Id + ".png", Name = p.Name }).ToArray()
            };
        }

        [Code("COU0")]
        private MessageBase Cou0(Session session, Dictionary<byte, object> data)
        {
            COU0_Request request = Read<COU0_Request>(data);
            Account account = session.Account;
            if (account == null)
            {
                return Fail(new COU0_Response(), "Not logged in");
            }
            (string Cate, string Id, string Name, long Price) prize = Prizes.FirstOrDefault(p => p.Id == request.ItemId);
            if (prize.Id == null)
            {
                return Fail(new COU0_Response { Cash = account.Silver }, "No such prize");
            }
            if (account.Silver < prize.Price)
            {
                return Fail(new COU0_Response { Cash = account.Silver }, "Not enough silver: " + prize.Name + " costs " + Amount(prize.Price));
            }
            account.Silver -= prize.Price;
            int id = redemptions.Count + 1;
            redemptions[id] = new Redemption { Id = id, Account = account, Cate = prize.Cate, ItemId = prize.Id, Name = prize.Name, Price = prize.Price, Time = DateTime.Now };
            return new COU0_Response { Cash = account.Silver, ErrorMsg = "Your request for " + prize.Name + " is being processed" };
        }

        [Code("PRX112")]
        private MessageBase Prx112(Session session, Dictionary<byte, object> data)
        {
            return new PRX_ExHistory_Response
            {
                ExchangeCates = PrizeCates.Select((c, i) => new ExchangeCate { CateId = c.Id, CateName = c.Name, Url = WebUrl + "exhistory/" + c.Id, Type = i }).ToArray()
            };
        }

        [Code("PRX113")]
        private MessageBase Prx113(Session session, Dictionary<byte, object> data)
        {
            PRX_CashoutHistory_Request request = Read<PRX_CashoutHistory_Request>(data);
            string cate = PrizeCates.Select(c => c.Id).FirstOrDefault(c => request.Path == WebUrl + "exhistory/" + c);
            if (session.Account == null || cate == null)
            {
                return Fail(new PRX_CashoutHistory_Response(), session.Account == null ? "Not logged in" : "No such category");
            }
            return new PRX_CashoutHistory_Response
            {
                ExItemHistorys = redemptions.Values.Where(r => r.Account == session.Account && r.Cate == cate).OrderByDescending(r => r.Id).Select(r => new PRX_CashoutHistory_Response.ExItemHistory
                {
                    RequestId = r.Id,
                    Time = r.Time.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture),
                    Code = r.Code ?? "",
                    Seri = r.Seri ?? "",
                    Carrier = r.Cate == CardPrizes ? r.ItemId.Split('.')[0] + " " + Vnd(long.Parse(r.ItemId.Split('.')[1])) : r.Name,
                    Desc = r.Name,
                    Url = WebUrl + "prize/" + r.ItemId + ".png",
                    Name = r.Name,
                    State = r.State
                }).ToArray()
            };
        }

        /// <summary>The account's request of that id, when it is in that state.</summary>
        private Redemption RequestOf(Session session, int id, int state)
        {
            Redemption r;
            return redemptions.TryGetValue(id, out r) && r.Account == session.Account && r.State == state ? r : null;
        }

        [Code("COU1")]
        private MessageBase Cou1(Session session, Dictionary<byte, object> data)
        {
            COU1_Request request = Read<COU1_Request>(data);
            Redemption r = RequestOf(session, request.RequestId, 0);
            if (r == null)
            {
                return Fail(new COU1_Response { Cash = session.Account == null ? 0 : session.Account.Silver }, "This request can no longer be cancelled");
            }
            r.State = 2;
            r.Account.Silver += r.Price;
            return new COU1_Response { Cash = r.Account.Silver };
        }

        [Code("COU4")]
        private MessageBase Cou4(Session session, Dictionary<byte, object> data)
        {
            COU4_Request request = Read<COU4_Request>(data);
            Redemption r = RequestOf(session, request.RequestId, 1);
            if (r == null)
            {
                return Fail(new COU4_Response(), "No received card of that request");
            }
            r.State = 3;
            return new COU4_Response();
        }

        private class Redemption
        {
            public int Id;
            public Account Account;
            public string Cate;
            public string ItemId;
            public string Name;
            public long Price;
            public DateTime Time;
            public int State;
            public string Code;
            public string Seri;
        }
    }
}
