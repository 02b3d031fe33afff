// Part of the game server stand-in: the shop. The payment methods (PAY0: Google Play and scratch
// cards, with the gold-to-silver rate), the card providers (PAY1), the packages of a method or of a
// provider (PAY2), a scratch-card top-up (PAY4), a Google Play purchase (PAY6), the rate table
// (PAY8: the methods; PAY12: one method's rates), the purchase history (PAY9) and gold to silver
// (PAY11). A scratch card is good when the last digit of its serial is the sum of its code's
// digits mod 10; the first digit of its code names its face value (1: 10.000 ... 6: 500.000); it
// tops up once, in silver (face x 10) or gold (face), as the package picked says (CashType). A
// Google Play purchase is good when its data carries the Play Store's signature (SHA1withRSA, as
// Google signs) of a listed product and its order was not credited before. Only the Play Store
// signs, and nothing here can: the server holds the public half of a key alone, and the billing
// stand-in answers unpaid; a test that stands in for the store hands the server its own key.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using GameProtocol.PAY;
using GameProtocol.Protocol;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class GameServer
    {
        /// <summary>Silver for one gold.</summary>
        public const int ConversionRate = 10;

        private const string GoogleMethod = "google";
        private const string CardMethod = "card";

        /// <summary>The card providers (id and name are one).</summary>
        public static readonly string[] Providers = { "Viettel", "Mobifone", "Vinaphone" };

        /// <summary>The face values of scratch cards; a code's first digit n names the n-th.</summary>
        public static readonly long[] FaceValues = { 10000, 20000, 50000, 100000, 200000, 500000 };

        /// <summary>The Google Play products: id, price, gold, silver.</summary>
        private static readonly (string Id, long Price, long Gold, long Silver)[] PlayProducts =
        {
            ("gold.22", 22000, 20000, 0),
            ("gold.109", 109000, 110000, 0),
            ("silver.22", 22000, 0, 200000),
            ("silver.109", 109000, 0, 1100000),
        };

        /// <summary>The Play Store's public key, which purchases are checked with (the app's licence key).</summary>
        public RSA PlayStoreKey = PublicHalf(RSA.Create(2048));

        /// <summary>The Play orders credited, and the scratch-card codes used.</summary>
        private readonly HashSet<string> creditedOrders = new HashSet<string>();
        private readonly HashSet<string> usedCards = new HashSet<string>();

        private static RSA PublicHalf(RSA key)
        {
            return RSA.Create(key.ExportParameters(false));
        }

        /// <summary>A card code and serial that the card rule takes, of that face value (for a provider's prize).</summary>
        public (string Code, string Seri) NewCard(long faceValue)
        {
            StringBuilder code = new StringBuilder().Append(Array.IndexOf(FaceValues, faceValue) + 1);
            StringBuilder seri = new StringBuilder();
            while (code.Length < 12)
            {
                code.Append(random.Next(10));
            }
            while (seri.Length < 10)
            {
                seri.Append(random.Next(10));
            }
            return (code.ToString(), seri.Append(code.ToString().Sum(c => c - '0') % 10).ToString());
        }

        private static string Vnd(long value)
        {
            return Amount(value).Replace(',', '.') + " VNĐ";
        }

        [Web("GetCardPhoto")]
        private byte[] CardPhoto(HttpListenerRequest request)
        {
            return WebServer.BlankPng;
        }

        [Code("PAY0")]
        private MessageBase Pay0(Session session, Dictionary<byte, object> data)
        {
            return new PAY0_Response
            {
                Pays = new[]
                {
                    new PAY0_Response.InfoPayCate { cId = GoogleMethod, Type = (int)Enums.PAY_TYPE.WAP, Name = "Google Play" },
                    new PAY0_Response.InfoPayCate { cId = CardMethod, Type = (int)Enums.PAY_TYPE.NAP_THE, Name = "Thẻ cào" },
                },
                ConversionRate = ConversionRate
            };
        }

        [Code("PAY1")]
        private MessageBase Pay1(Session session, Dictionary<byte, object> data)
        {
            return new PAY1_Response { pays = Providers.Select(p => new PAY1_Response.InfoPay { Id = p, Type = (int)Enums.PAY_TYPE.NAP_THE, Name = p }).ToArray() };
        }

        /// <summary>The packages of a method: a provider's cards in silver and in gold, or the Play products.</summary>
        private static PAY2_Response.Package[] PackagesOf(int type, string id)
        {
            if (type == 1 && Providers.Contains(id))
            {
                return FaceValues.SelectMany(v => new[] { Enums.PACKAGE_CASH_TYPE.SILVER, Enums.PACKAGE_CASH_TYPE.GOLD }.Select(t => new PAY2_Response.Package
                {
                    ProductId = id + "." + v, Money = Vnd(v), CashGold = v.ToString(), CashSiver = (v * ConversionRate).ToString(), Url = "", TypeCoin = (int)t, Bonus = ""
                })).ToArray();
            }
            if (type == (int)Enums.PAY_TYPE.WAP && id == GoogleMethod)
            {
                return PlayProducts.Select(p => new PAY2_Response.Package
                {
                    ProductId = p.Id, Money = Vnd(p.Price), CashGold = p.Gold.ToString(), CashSiver = p.Silver.ToString(), Url = "",
                    TypeCoin = (int)(p.Gold > 0 ? Enums.PACKAGE_CASH_TYPE.GOLD : Enums.PACKAGE_CASH_TYPE.SILVER), Bonus = ""
                }).ToArray();
            }
            return null;
        }

        [Code("PAY2")]
        private MessageBase Pay2(Session session, Dictionary<byte, object> data)
        {
            PAY2_Request request = Read<PAY2_Request>(data);
            PAY2_Response.Package[] packages = PackagesOf(request.Type, request.Id);
            if (packages == null)
            {
                return Fail(new PAY2_Response { Type = request.Type, Msg = "", Packages = new PAY2_Response.Package[0] }, "No such payment method");
            }
            return new PAY2_Response { Type = request.Type, Msg = "", Packages = packages };
        }

        /// <summary>Credits the account and records the payment in its history.</summary>
        private void Credit(Account account, string type, string code, string price, long gold, long silver)
        {
            account.Gold += gold;
            account.Silver += silver;
            account.Payments.Insert(0, new PAY9_Response.Record
            {
                Time = DateTime.Now.ToString("dd/MM/yyyy HH:mm", CultureInfo.InvariantCulture), Type = type, Code = code, Price = price,
                CashGold = gold.ToString(), CashSilver = silver.ToString(),
                CashType = (int)(gold == 0 ? Enums.PACKAGE_CASH_TYPE.SILVER : silver == 0 ? Enums.PACKAGE_CASH_TYPE.GOLD : Enums.PACKAGE_CASH_TYPE.BOTH)
            });
        }

        private static string Added(long gold, long silver)
        {
            return gold > 0 ? Amount(gold) + " gold" : Amount(silver) + " silver";
        }

        [Code("PAY4")]
        private MessageBase Pay4(Session session, Dictionary<byte, object> data)
        {
            PAY4_Request request = Read<PAY4_Request>(data);
            Account account = session.Account;
            if (account == null)
            {
                return Fail(new PAY4_Response { Msg = "" }, "Not logged in");
            }
            PAY4_Response failed = new PAY4_Response { Msg = "", CashGold = account.Gold, CashSilver = account.Silver };
            string code = (request.CardNumber ?? "").Replace(" ", "");
            string seri = request.Seri ?? "";
            if (!Providers.Contains(request.MethodId))
            {
                return Fail(failed, "No such card provider");
            }
            if (code.Length < 12 || !code.All(char.IsDigit) || code[0] < '1' || code[0] > '0' + FaceValues.Length)
            {
                return Fail(failed, "Invalid card code");
            }
            if (seri.Length == 0 || seri[seri.Length - 1] - '0' != code.Sum(c => c - '0') % 10)
            {
                return Fail(failed, "Wrong serial for this card");
            }
            if (!usedCards.Add(request.MethodId + ":" + code))
            {
                return Fail(failed, "This card has been used");
            }
            long face = FaceValues[code[0] - '1'];
            bool gold = request.CashType == (int)Enums.PACKAGE_CASH_TYPE.GOLD;
            Credit(account, "Thẻ " + request.MethodId, seri, Vnd(face), gold ? face : 0, gold ? 0 : face * ConversionRate);
            string message = "Card of " + Vnd(face) + " topped up: +" + Added(gold ? face : 0, gold ? 0 : face * ConversionRate);
            return new PAY4_Response { Msg = message, ErrorMsg = message, CashGold = account.Gold, CashSilver = account.Silver };
        }

        [Code("PAY6")]
        private MessageBase Pay6(Session session, Dictionary<byte, object> data)
        {
            PAY6_Request request = Read<PAY6_Request>(data);
            Account account = session.Account;
            if (account == null)
            {
                return Fail(new PAY6_Response { Msg = "" }, "Not logged in");
            }
            PAY6_Response failed = new PAY6_Response { Msg = "", CashGold = account.Gold, CashSilver = account.Silver };
            byte[] signature;
            try
            {
                signature = Convert.FromBase64String(request.Signature ?? "");
            }
            catch (FormatException)
            {
                signature = new byte[0];
            }
            if (request.SignedData == null || !PlayStoreKey.VerifyData(Encoding.UTF8.GetBytes(request.SignedData), signature, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1))
            {
                return Fail(failed, "The purchase could not be verified");
            }
            JObject purchase = JObject.Parse(request.SignedData);
            string order = (string)purchase["orderId"], productId = (string)purchase["productId"];
            (string Id, long Price, long Gold, long Silver) product = PlayProducts.FirstOrDefault(p => p.Id == productId);
            if (product.Id == null || order == null || (int?)purchase["purchaseState"] != 0)
            {
                return Fail(failed, "No such product");
            }
            if (!creditedOrders.Add(order))
            {
                return Fail(failed, "This purchase has been credited already");
            }
            Credit(account, "Google Play", order, Vnd(product.Price), product.Gold, product.Silver);
            string message = "Purchase done: +" + Added(product.Gold, product.Silver);
            return new PAY6_Response { Msg = message, ErrorMsg = message, CashGold = account.Gold, CashSilver = account.Silver };
        }

        [Code("PAY8")]
        private MessageBase Pay8(Session session, Dictionary<byte, object> data)
        {
            return new PAY8_Response
            {
                CashInTypes = new[]
                {
                    new PAY8_Response.CashInType { Id = CardMethod, PayType = "1", PayName = "Thẻ cào" },
                    new PAY8_Response.CashInType { Id = GoogleMethod, PayType = "2", PayName = "Google Play" },
                }
            };
        }

        [Code("PAY12")]
        private MessageBase Pay12(Session session, Dictionary<byte, object> data)
        {
            PAY12_Request request = Read<PAY12_Request>(data);
            PAY12_Response.Card[] cards = null;
            if (request.PayType == 1 && request.Id == CardMethod)
            {
                cards = FaceValues.Select(v => new PAY12_Response.Card
                {
                    Pay = Vnd(v), CashGold = v.ToString(), CashSilver = (v * ConversionRate).ToString(), Bonus = "", Type = (int)Enums.PACKAGE_CASH_TYPE.BOTH
                }).ToArray();
            }
            else if (request.PayType == 2 && request.Id == GoogleMethod)
            {
                cards = PackagesOf((int)Enums.PAY_TYPE.WAP, GoogleMethod).Select(p => new PAY12_Response.Card
                {
                    Pay = p.Money, CashGold = p.CashGold, CashSilver = p.CashSiver, Bonus = "", Type = p.TypeCoin
                }).ToArray();
            }
            if (cards == null)
            {
                return Fail(new PAY12_Response { CardInfos = new PAY12_Response.Card[0] }, "No such payment method");
            }
            return new PAY12_Response { CardInfos = cards };
        }

        [Code("PAY9")]
        private MessageBase Pay9(Session session, Dictionary<byte, object> data)
        {
            Account account = session.Account;
            if (account == null)
            {
                return Fail(new PAY9_Response { PaymentHistories = new PAY9_Response.Record[0] }, "Not logged in");
            }
            return new PAY9_Response { PaymentHistories = account.Payments.ToArray() };
        }

        [Code("PAY11")]
        private MessageBase Pay11(Session session, Dictionary<byte, object> data)
        {
            PAY11_Request request = Read<PAY11_Request>(data);
            Account account = session.Account;
            if (account == null)
            {
                return Fail(new PAY11_Response(), "Not logged in");
            }
            if (request.CashGold <= 0)
            {
                return Fail(new PAY11_Response { CashGold = account.Gold, CashSilver = account.Silver }, "Exchange an amount above zero");
            }
            if (request.CashGold > account.Gold)
            {
                return Fail(new PAY11_Response { CashGold = account.Gold, CashSilver = account.Silver }, "Not enough gold: you have " + Amount(account.Gold));
            }
            account.Gold -= request.CashGold;
            Credit(account, "Đổi vàng", "", Amount(request.CashGold).Replace(',', '.') + " vàng", 0, request.CashGold * ConversionRate);
            return new PAY11_Response
            {
                CashGold = account.Gold, CashSilver = account.Silver,
                ErrorMsg = "Exchanged " + Amount(request.CashGold) + " gold for " + Amount(request.CashGold * ConversionRate) + " silver"
            };
        }
    }

    public partial class Account
    {
        /// <summary>The account's purchase history (PAY9), newest first.</summary>
        public readonly List<PAY9_Response.Record> Payments = new List<PAY9_Response.Record>();
    }
}
