using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using GameProtocol.COU;
using GameProtocol.PAY;
using GameProtocol.PRX;
using Model.Helper;
using Plugins.Android;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs F1-F7: the shop (Google Play, scratch cards, gold to silver, purchase history, rates), prize redemption and
    /// its history, through the player and the server stand-in; then the rules they rest on.
    /// </summary>
    public class ShopJobsTests
    {
        private const string Shop = "PanelIAPPrf(Clone)";
        private const string Records = "RecordParent";

        private static string Show(string path)
        {
            return World.Run("show " + path);
        }

        private static bool Shows(string path, string text)
        {
            return World.RunUntil(() => Show(path).Contains(text));
        }

        /// <summary>Waits for the popup to show the text and closes it with its OK button.</summary>
        private static void Popup(string text)
        {
            Assert.True(Shows("PopupPrefab(Clone)/Content", text), "popup: " + Show("PopupPrefab(Clone)/Content"));
            World.Run("click PopupPrefab(Clone)/OKButton");
            World.Player.RunFor(0.3);
        }

        private static string[] Sent(int from)
        {
            return World.ReceivedSince(from);
        }

        /// <summary>A card code of that face value (its first digit) and a serial that takes it (or not).</summary>
        private static (string Code, string Seri) Card(int face, string rest, bool good = true)
        {
            string code = face + rest;
            return (code, "123456789" + (code.Sum(c => c - '0') + (good ? 0 : 1)) % 10);
        }

        /// <summary>The player's account, in the lobby, with the shop open on its Google Play packages.</summary>
        private static Account OpenShop(string username)
        {
            World.LoginToLobby(username);
            World.Run("click BtnIAPHeader");
            Assert.True(Shows("BillingGoldScrollView", "\"22.000 VNĐ\""));
            World.Player.RunFor(0.5);
            return World.Server.Accounts[username];
        }

        /// <summary>Opens the card tab and the top-up form of the provider's first package.</summary>
        private static void OpenCardForm()
        {
            World.Run("click TabGrid/TabPrf(Clone)#2");
            Assert.True(Shows("CardListScrollView", "\"10.000 VNĐ\""));
            World.Run("click CardListScrollView/Viettel#1");
        }

        private static void TopUp(string code, string seri)
        {
            World.Run("type InputCardCode " + code);
            World.Run("type InputCardSeri " + seri);
            World.Run("click BtnAgreeToNapThe");
        }

        /// <summary>Opens the prize menu's item (prizes or history) from the lobby.</summary>
        private static void OpenPrizeMenu(string item)
        {
            World.Run("click btn_ExChange");
            World.Run("click " + item);
        }

        [Fact]
        public void F1_ShopOpensOnItsMethodsRateAndGooglePlayPackages()
        {
            int from = World.ReceivedCount;
            OpenShop("f1user");
            Assert.Equal(new[] { "Google Play", "Thẻ cào", "Lịch sử nạp" }, Show("TabGrid").Split('"').Where((s, i) => i % 2 == 1));
            Assert.Contains("InputSilver [10]", Show("InputSilver"));
            Assert.Contains("LblMoney \"110.000 VP\"\n    BtnPurchase\n    LblBtn \"109.000 VNĐ\"", Show("BillingGoldScrollView").Replace("\r", ""));
            Assert.Contains("\"1.100.000 Silver\"", Show("BillingSilverScrollView"));
            Assert.Equal(new[] { "PAY0", "PAY2" }, Sent(from).Where(c => c.StartsWith("PAY")).Distinct());
        }

        [Fact]
        public void F2_GooglePlayPurchaseAnsweredUnpaidDoesNotGoThrough()
        {
            Account me = OpenShop("f2user");
            int from = World.ReceivedCount, printed = World.Output.Length;
            World.Run("click BillingGoldScrollView/BillingItemPrf(Clone)#1/BtnPurchase");
            World.Player.RunFor(1);
            Assert.Contains("Android: Google Play purchase of gold.22", World.Output.Substring(printed));
            Assert.DoesNotContain("PAY6", Sent(from));
            Assert.StartsWith("Error: no active object", Show(Shop + "/Loading"));
            Assert.DoesNotContain("Purchase done", Show("PopupPrefab(Clone)"));
            Assert.Contains("\"50K VP\"", Show("FooterViewScript/lbl_Money_Gold"));
            Assert.Equal(50000, me.Gold);
        }

        [Fact]
        public void F3_ScratchCardTopsUpSilver()
        {
            Account me = OpenShop("f3user");
            OpenCardForm();
            Assert.Contains("LblName \"Mobifone\"", Show("CardProviderScrollView"));
            (string code, string seri) = Card(1, "12345678901");
            TopUp(code, seri);
            Popup("Card of 10.000 VNĐ topped up: +100,000 silver");
            Assert.Equal(600000, me.Silver);
            Assert.True(Shows("FooterViewScript/lbl_Money_Silver", "\"600K\""));
        }

        [Fact]
        public void F4_GoldForSilverThenThePurchaseHistory()
        {
            Account me = OpenShop("f4user");
            World.Run("click TabExchange");
            World.Run("type InputGold 1000");
            World.Run("click BtnExchange");
            Popup("Exchanged 1,000 gold for 10,000 silver");
            Assert.Equal((49000, 510000), (me.Gold, me.Silver));
            Assert.Contains("\"49K VP\"", Show("FooterViewScript/lbl_Money_Gold"));
            Assert.Contains("\"510K\"", Show("FooterViewScript/lbl_Money_Silver"));

            World.Run("click TabGrid/TabPrf(Clone)#3");
            Assert.True(Shows("HistoryScrollView", "LblType \"Đổi vàng\""));
            Assert.Contains("LblPrice \"1.000 vàng\"\n    LblCash \"10000\"", Show("HistoryScrollView").Replace("\r", ""));
        }

        [Fact]
        public void F5_RateTableShowsTheCardAndGooglePlayRates()
        {
            OpenShop("f5user");
            int from = World.ReceivedCount;
            World.Run("click BtnRatio");
            Assert.True(Shows("ScrollNapThe", "LblPay \"500.000 VNĐ\""));
            Assert.Contains("LblPay \"10.000 VNĐ\"\n    LblSilver \"100.000 Silver\"\n    LblGold \"10.000 VP\"", Show("ScrollNapThe").Replace("\r", ""));
            Assert.Equal(new[] { "Thẻ cào", "Google Play" }, Show("ratioScript/TitleTabGrid").Split('"').Where((s, i) => i % 2 == 1));
            World.Run("click TitleTabGrid/TabPrf(Clone)#2");
            Assert.True(Shows("ScrollBilling", "LblPay \"109.000 VNĐ\"\n    LblSilver \"1.100.000 Silver\""));
            Assert.Equal(new[] { "PAY8", "PAY12", "PAY12" }, Sent(from).Where(c => c.StartsWith("PAY")));
        }

        [Fact]
        public void F6_RedeemACardPrize()
        {
            World.LoginToLobby("f6user");
            OpenPrizeMenu("btnExChange");
            Assert.True(Shows("ScrollViewItemInCate", "name \"Thẻ Vinaphone 100.000 VNĐ\""));
            Assert.Contains("Label \"Vật phẩm\"", Show("ScrollViewCate"));
            World.Run("click ScrollViewItemInCate/prf_ItemInCate(Clone)#1");
            Popup("Bạn có chắc muốn đổi [e6cb7a]Thẻ Viettel 10.000 VNĐ[-] với giá [e6cb7a]120K Silver[-] ?");
            Popup("Your request for Thẻ Viettel 10.000 VNĐ is being processed");
            Assert.Equal(380000, World.Server.Accounts["f6user"].Silver);
            Assert.True(Shows("FooterViewScript/lbl_Money_Silver", "\"380K\""));
        }

        [Fact]
        public void F7_HistoryCancelsARequestAndTopsUpWithTheReceivedCard()
        {
            World.Server.CreateAccount("f7user", "secret01");
            using (Device device = new Device("f7user"))
            {
                device.Send(new COU0_Request { ItemId = "Viettel.10000", Paycoin = 120000 }, d => new COU0_Response(d));
                device.Send(new COU0_Request { ItemId = "Mobifone.10000", Paycoin = 120000 }, d => new COU0_Response(d));
            }
            World.LoginToLobby("f7user");
            OpenPrizeMenu("btnHistory");
            Assert.True(Shows(Records, "CardTypeLb \"Viettel 10.000 VNĐ\""));
            Assert.Contains("CardTypeLb \"Mobifone 10.000 VNĐ\"\n    CardResultLb \"Đang xử lý\"", Show(Records).Replace("\r", ""));
            World.Run("click " + Records + "/LSDoiThuong-Record(Clone)#1/CancelBtn");
            Popup("Bạn có chắc muốn hủy yêu cầu đổi thưởng này?");
            Assert.True(Shows(Records, "CardResultLb \"Đã hủy\""));
            Assert.True(Shows("FooterViewScript/lbl_Money_Silver", "\"380K\""));

            Assert.Equal(1, World.Server.Deliver("f7user"));
            // The card came while the list was open: its cancel is refused and the list then shows the card.
            World.Run("click " + Records + "/LSDoiThuong-Record(Clone)#2/CancelBtn");
            Popup("Bạn có chắc muốn hủy yêu cầu đổi thưởng này?");
            Popup("This request can no longer be cancelled");
            Assert.True(Shows(Records + "/LSDoiThuong-Record(Clone)#2", "CashInBtn"));
            World.Run("click btnExit");
            OpenPrizeMenu("btnHistory");
            Assert.True(Shows(Records + "/LSDoiThuong-Record(Clone)#2", "CashInBtn"));
            Assert.Matches("CardInfoLb \"MT: 1\\d{11}\nSN: \\d{11}\"", Show(Records).Replace("\r", ""));
            World.Run("click " + Records + "/LSDoiThuong-Record(Clone)#2/CashInBtn");
            Popup("Nạp thẻ này vào tài khoản của bạn?");
            Popup("Card of 10.000 VNĐ topped up: +100,000 silver");
            Assert.Contains("CardResultLb \"Đã nạp\"", Show(Records + "/LSDoiThuong-Record(Clone)#2"));
            Assert.Equal(480000, World.Server.Accounts["f7user"].Silver);
            Assert.True(Shows("FooterViewScript/lbl_Money_Silver", "\"480K\""));

            int sent = World.ReceivedCount;
            World.Run("click Vật phẩm");
            Assert.True(World.RunUntil(() => Sent(sent).Contains("PRX113")));
            Assert.Contains(LangHelper.GetText("exchange_history_vatpham_col_2"), Show("ListColName_1"));
        }

        [Fact]
        public void PlayPurchaseCreditedOnceWhenTheStoreSignedIt()
        {
            // The test stands in for the Play Store: it signs with its own key, which the server is handed.
            RSA store = RSA.Create(2048);
            Func<string, string> sign = data => Convert.ToBase64String(store.SignData(Encoding.UTF8.GetBytes(data), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
            Action<string, AndroidJavaProxy> unpaid = BillingPlugin.AnswerPurchase;
            RSA storeKey = World.Server.PlayStoreKey;
            string signedData = null;
            BillingPlugin.AnswerPurchase = (productId, listener) =>
            {
                signedData = "{\"orderId\":\"GPA.f2-1\",\"productId\":\"" + productId + "\",\"purchaseState\":0}";
                listener.Invoke("OnPurchaseResult", new object[] { signedData, sign(signedData) });
            };
            World.Server.PlayStoreKey = store;
            try
            {
                Account me = OpenShop("f2paid");
                World.Run("click BillingSilverScrollView/BillingItemPrf(Clone)#2/BtnPurchase");
                Popup("Purchase done: +1,100,000 silver");
                Assert.Equal(1600000, me.Silver);
                Assert.True(Shows("FooterViewScript/lbl_Money_Silver", "\"1,6M\""));
                World.Server.CreateAccount("f2other", "secret01");
                using (Device device = new Device("f2other"))
                {
                    PAY6_Request again = new PAY6_Request { SignedData = signedData, Signature = sign(signedData) };
                    Assert.Equal("This purchase has been credited already", device.Send(again, d => new PAY6_Response(d)).ErrorMsg);
                    string forged = signedData.Replace("f2-1", "f2-2");
                    Assert.Equal("The purchase could not be verified", device.Send(new PAY6_Request { SignedData = forged, Signature = again.Signature }, d => new PAY6_Response(d)).ErrorMsg);
                    Assert.Equal(1600000, World.Server.Accounts["f2paid"].Silver);
                }
            }
            finally
            {
                BillingPlugin.AnswerPurchase = unpaid;
                World.Server.PlayStoreKey = storeKey;
            }
        }

        [Fact]
        public void CardFormatChecksStopTheTopUpBeforeTheServer()
        {
            OpenShop("f3checks");
            OpenCardForm();
            int from = World.ReceivedCount;
            World.Run("click BtnAgreeToNapThe");
            Popup("Vui lòng nhập mã thẻ.");
            TopUp("1234", "");
            Popup("Vui lòng nhập số seri.");
            TopUp("12AB5678", "1234567890");
            Popup("Mã thẻ chỉ được gồm chữ số.");
            TopUp("123456789012", "12345678");
            Popup("Số seri phải từ 9 đến 15 ký tự.");
            Assert.DoesNotContain("PAY4", Sent(from));
        }

        [Fact]
        public void ServerTakesACardWithItsSerialOnceAndInTheCashTypePicked()
        {
            World.Server.CreateAccount("f3rules", "secret01");
            using (Device device = new Device("f3rules"))
            {
                (string code, string seri) = Card(3, "00000000007");
                Func<string, string, int, string, PAY4_Response> pay = (c, s, type, method) =>
                    device.Send(new PAY4_Request { MethodId = method, CardNumber = c, Seri = s, CashType = type }, d => new PAY4_Response(d));
                Assert.Equal("Wrong serial for this card", pay(code, Card(3, "00000000007", false).Seri, 1, "Viettel").ErrorMsg);
                Assert.Equal("Invalid card code", pay("9" + code.Substring(1), seri, 1, "Viettel").ErrorMsg);
                Assert.Equal("No such card provider", pay(code, seri, 1, "Nowhere").ErrorMsg);
                PAY4_Response done = pay(code, seri, 1, "Viettel");
                Assert.Equal((0, 100000L, 500000L), (done.ErrorCode, done.CashGold, done.CashSilver));
                Assert.Equal("This card has been used", pay(code, seri, 0, "Viettel").ErrorMsg);
            }
        }

        [Fact]
        public void GoldForSilverRefusedBeyondTheGoldHeld()
        {
            OpenShop("f4rules");
            World.Run("click TabExchange");
            int from = World.ReceivedCount;
            World.Run("type InputGold 60000");
            World.Run("click BtnExchange");
            Popup("Bạn không đủ Vàng để đổi.");
            Assert.DoesNotContain("PAY11", Sent(from));
            World.Server.CreateAccount("f4other", "secret01");
            using (Device device = new Device("f4other"))
            {
                Assert.Equal("Not enough gold: you have 50,000", device.Send(new PAY11_Request { CashGold = 60000 }, d => new PAY11_Response(d)).ErrorMsg);
                Assert.Equal("Exchange an amount above zero", device.Send(new PAY11_Request { CashGold = 0 }, d => new PAY11_Response(d)).ErrorMsg);
            }
            Assert.Equal((50000, 500000), (World.Server.Accounts["f4other"].Gold, World.Server.Accounts["f4other"].Silver));
        }

        [Fact]
        public void PrizeRefusedWithTooFewCoins()
        {
            World.LoginToLobby("f6poor");
            OpenPrizeMenu("btnExChange");
            Assert.True(Shows("ScrollViewItemInCate", "name \"Thẻ Viettel 100.000 VNĐ\""));
            World.Run("click ScrollViewItemInCate/prf_ItemInCate(Clone)#3");
            Popup("với giá [e6cb7a]1,2M Silver[-] ?");
            Popup("Not enough silver: Thẻ Viettel 100.000 VNĐ costs 1,200,000");
            Assert.Equal(500000, World.Server.Accounts["f6poor"].Silver);
            Assert.Contains("\"500K\"", Show("FooterViewScript/lbl_Money_Silver"));
        }

        [Fact]
        public void RequestCancelsOnceAndOnlyAReceivedCardIsMarkedToppedUp()
        {
            World.Server.CreateAccount("f7rules", "secret01");
            using (Device device = new Device("f7rules"))
            {
                Assert.Equal(380000, device.Send(new COU0_Request { ItemId = "Vinaphone.10000", Paycoin = 1 }, d => new COU0_Response(d)).Cash);
                int id = device.Send(new PRX_CashoutHistory_Request { Path = World.Server.WebUrl + "exhistory/card" }, d => new PRX_CashoutHistory_Response(d)).ExItemHistorys.Single().RequestId;
                Assert.Equal("No received card of that request", device.Send(new COU4_Request { RequestId = id }, d => new COU4_Response(d)).ErrorMsg);
                Assert.Equal(500000, device.Send(new COU1_Request { RequestId = id }, d => new COU1_Response(d)).Cash);
                COU1_Response second = device.Send(new COU1_Request { RequestId = id }, d => new COU1_Response(d));
                Assert.Equal(("This request can no longer be cancelled", 500000L), (second.ErrorMsg, second.Cash));
                Assert.Equal(0, World.Server.Deliver("f7rules"));
            }
        }
    }
}
