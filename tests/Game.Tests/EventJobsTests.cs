using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol.EVN;
using GameProtocol.FRI;
using GameProtocol.LGI;
using GameProtocol.Protocol;
using Model.Helper;
using Server;
using Xunit;
using ParameterCode = GameProtocol.Protocol.ParameterCode;

namespace Game.Tests
{
    /// <summary>
    /// Jobs G1-G6: the lucky wheel, the seven-day reward, missions, free coins, the popup after login and the Facebook
    /// invitations and share, through the player and the server stand-in; then the server rules they rest on, through
    /// a second device.
    /// </summary>
    public class EventJobsTests
    {
        private const string Popup = "PopupPrefab(Clone)/Content";

        private static string Show(string path)
        {
            return World.Run("show " + path);
        }

        private static bool Shows(string path, string text, double seconds = 15)
        {
            return World.RunUntil(() => Show(path).Contains(text), seconds);
        }

        /// <summary>Repeats a tap (which the view takes once it has settled) until the condition holds.</summary>
        private static bool Retry(string command, Func<bool> condition)
        {
            return World.RunUntil(() =>
            {
                World.Run(command);
                World.Player.RunFor(0.3);
                return condition();
            });
        }

        /// <summary>Opens the event menu and clicks its entry.</summary>
        private static void OpenEvent(string entry)
        {
            World.Run("click EventButton");
            World.Run("click " + entry);
        }

        private static string Money(long amount)
        {
            return "\"" + MoneyHelper.FormatRelativelyWithoutUnit(amount) + "\"";
        }

        /// <summary>The player's account with that silver, logged in through the start, in MainGame.</summary>
        private static Account Login(string username, long silver = 500000, string displayName = null)
        {
            World.Server.CreateAccount(username, "secret01", displayName ?? "Ev " + username);
            World.Server.Accounts[username].Silver = silver;
            World.LoginToLobby(username);
            return World.Server.Accounts[username];
        }

        [Fact]
        public void G1_LuckyWheelSpinsAndBuysSpinsAndRefusesWithoutSpinsOrCash()
        {
            Account me = Login("g1user", 12000);
            OpenEvent("ButtonLucky");
            Assert.True(Shows("LuckyDayPrefab(Clone)/RemainSpinLabel", "\"1\""));
            Assert.Contains("SpinPriceLabel \"10.000/" + LangHelper.GetText("spin") + "\"", Show("LuckyDayPrefab(Clone)"));
            Assert.Contains("Child11 \"BẠC\"", Show("SpinWheel"));

            World.Run("click BuySpinButton");
            Assert.True(Shows("RemainSpinLabel", "\"2\""));
            Assert.True(Shows("SilverCoinLabel", Money(2000)));
            int before = World.ReceivedCount;
            World.Run("click BuySpinButton");
            World.Player.RunFor(1);
            Assert.DoesNotContain("EVN11", World.ReceivedSince(before));

            long gold = me.Gold;
            World.Run("click SpinButton");
            Assert.True(World.RunUntil(() => World.ReceivedSince(before).Contains("EVN12")));
            string prize = me.Spins > 1 ? "+" + (me.Spins - 1) + " SPIN" : me.Silver > 2000 ? "+" + MoneyHelper.FormatRelativelyWithoutUnit(me.Silver - 2000)
                : me.Gold > gold ? "+" + MoneyHelper.FormatRelativelyWithoutUnit(me.Gold - gold) : "MẤT LƯỢT";
            Assert.True(Shows("SpinButton", "NumberLabelPrefab(Clone) \"" + prize + "\""));
            Assert.True(Shows("RemainSpinLabel", "\"" + me.Spins + "\""));
            Assert.True(Shows("SilverCoinLabel", Money(me.Silver)) && Shows("GoldCoinLabel", Money(me.Gold)));

            lock (World.Server.Lock)
            {
                me.Spins = 0;
            }
            Assert.True(Retry("click SpinButton", () => Show(Popup).Contains("You have no spins left")));
            World.Run("click PopupPrefab(Clone)/OKButton");
        }

        [Fact]
        public void G2_SevenDayRewardIsTakenOnceADay()
        {
            Account me = Login("g2user");
            OpenEvent("Button7Days");
            Assert.True(Shows("SevenDayPrefab(Clone)/ListItems_6", "Child0 \"30K\""));
            Assert.Contains("Child1 \"Ngày 1\"", Show("ListItems_0"));
            Assert.Contains("Child2", Show("ListItems_0"));
            Assert.DoesNotContain("Child2", Show("ListItems_1"));

            // Taken on another device meanwhile: the server refuses, and the list takes the click again.
            DateTime last = me.SevenDayLast;
            me.SevenDayLast = DateTime.Today;
            World.Run("click ListItems_0");
            Assert.True(Shows("PopupPrefab(Clone)/Content", "Today's reward has already been taken"));
            World.Run("click PopupPrefab(Clone)/OKButton");
            me.SevenDayLast = last;
            World.Run("click ListItems_0");
            Assert.True(Shows("PopupSevenDay/ContentLabel", "\"Ngày 1: bạn nhận được\""));
            Assert.Contains("\"2K\"", Show("PopupSevenDay/CoinAmountLabel"));
            Assert.True(Shows("lbl_Money_Silver", Money(502000)));
            Assert.True(World.RunUntil(() => !Show("ListItems_0").Contains("Child2")));
            int before = World.ReceivedCount;
            World.Run("click ListItems_0");
            World.Player.RunFor(1);
            Assert.DoesNotContain("EVN40", World.ReceivedSince(before));
            Assert.Equal(502000, me.Silver);
        }

        [Fact]
        public void G3_MissionsClaimAFinishedOneAndJumpForAnUnfinishedOne()
        {
            World.Server.CreateAccount("g3user", "secret01");
            Account me = World.Server.Accounts["g3user"];
            me.Phone = "0987654321";
            World.LoginToLobby("g3user");
            OpenEvent("ButtonMission");
            Assert.True(Shows("MissionPrefab(Clone)/ScrollView", "\"Thêm số điện thoại\""));
            string rows = Show("MissionPrefab(Clone)/ScrollView");
            Assert.Contains("Child0 \"" + LangHelper.GetText("detail") + "\"\n    Child1 \"Cao thủ\"", rows);
            Assert.Contains("Child0 \"" + LangHelper.GetText("mission_not_received") + "\"\n    Child1 \"Bảo vệ tài khoản\"", rows);
            Assert.Contains("Child0 \"" + LangHelper.GetText("accept_mission") + "\"\n    Child1 \"Tên riêng\"", rows);

            World.Run("click ItemPrefab(Clone)#1");
            Assert.True(Shows(Popup, "Vào một bàn Xóc Đĩa và thắng 3 ván"));
            World.Run("click PopupPrefab(Clone)/OKButton");
            Assert.True(World.RunUntil(() => !Show("MissionPrefab(Clone)/ScrollView").Contains("ItemPrefab(Clone)")));

            OpenEvent("ButtonMission");
            Assert.True(Shows("MissionPrefab(Clone)/ScrollView", "\"Bảo vệ tài khoản\""));
            World.Run("click ItemPrefab(Clone)#3");
            Assert.True(Shows(Popup, "Nhiệm vụ \"Bảo vệ tài khoản\": +2000 bạc"));
            Assert.True(Shows("lbl_Money_Silver", Money(502000)));
            Assert.Contains("m_phone", me.MissionsTaken);
        }

        [Fact]
        public void G4_FreeCoinsFromTheRewardedVideoAndALinkTask()
        {
            Account me = Login("g4user");
            OpenEvent("ButtonFreeCoin");
            Assert.True(Shows("FreeCoinPrefab(Clone)/ScrollView", "\"Đánh giá ứng dụng\""));
            World.Run("call LobbyViewScript.Click_PlayNow");
            Assert.True(World.InScene("XocDia"));
            World.LoginToLobby("g4user");
            OpenEvent("ButtonFreeCoin");
            Assert.True(Shows("FreeCoinPrefab(Clone)/ScrollView", "\"Đánh giá ứng dụng\""));
            string video = "Title \"Xem video nhận bạc\"\n    Content \"Xem video nhận bạc\"\n    Button\n      Label \"";
            Assert.Contains(video + LangHelper.GetText("watch_video") + "\"", Show("FreeCoinPrefab(Clone)/ScrollView"));

            // The link task first: the list is drawn again after each step, and each row keeps one handler.
            int printed = World.Output.Length;
            Assert.True(Retry("click ItemPrefab(Clone)#2/Button", () => me.FreeCoinsDone.Contains("fc_app")));
            Assert.Contains("OpenURL: " + World.Server.WebUrl + "events/fc_app", World.Output.Substring(printed));
            Assert.True(Retry("click ItemPrefab(Clone)#2/Button", () => Show(Popup).Contains("Tải trò chơi mới: +3000 bạc")));
            Assert.True(Shows("lbl_Money_Silver", Money(503000)));
            World.Run("click PopupPrefab(Clone)/OKButton");
            string received = "Label \"" + LangHelper.GetText("mission_received") + "\"";
            Assert.True(Shows("ItemPrefab(Clone)#2/Button", received));

            int before = World.ReceivedCount;
            printed = World.Output.Length;
            World.Run("click ItemPrefab(Clone)#1/Button");
            Assert.True(Shows(Popup, "Xem video nhận bạc: +2000 bạc"));
            Assert.True(Shows("lbl_Money_Silver", Money(505000)));
            World.Player.RunFor(1);
            Assert.Single(World.ReceivedSince(before), "EVN50");
            Assert.Single(World.Output.Substring(printed).Split('\n'), l => l.Contains("Chartboost: rewarded video at Default watched"));
            World.Run("click PopupPrefab(Clone)/OKButton");
            Assert.True(Shows("FreeCoinPrefab(Clone)/ScrollView", video + LangHelper.GetText("mission_received") + "\""));
            Assert.Contains(received, Show("ItemPrefab(Clone)#2/Button"));

            before = World.ReceivedCount;
            World.Run("click ItemPrefab(Clone)#2/Button");
            World.Player.RunFor(1);
            Assert.Empty(World.ReceivedSince(before));
        }

        [Fact]
        public void G5_AfterLoginTheSevenDayRewardOpensThenTheLuckyWheel()
        {
            World.Server.LoginPopups = true;
            try
            {
                Account me = Login("g5user");
                Assert.True(Shows("SevenDayPrefab(Clone)/ListItems_0", "Child1 \"Ngày 1\"", 20));
                World.Run("click ListItems_0");
                Assert.True(World.RunUntil(() => me.SevenDays == 1));

                World.LoginToLobby("g5user");
                Assert.True(Shows("LuckyDayPrefab(Clone)/RemainSpinLabel", "\"1\"", 20));
                Assert.DoesNotContain("SevenDayPrefab(Clone)", Show("SevenDayInitializer"));
            }
            finally
            {
                World.Server.LoginPopups = false;
            }
        }

        [Fact]
        public void G6_InviteFacebookFriendsForSilverAndForASpinAndShareAPost()
        {
            Environment.SetEnvironmentVariable("FB_FRIENDS", "tok1|Anh Ba,tok2|Chi Tu,tok3|Em Nam");
            try
            {
                Account me = Login("g6user");
                World.Run("click BtnInviteFriendCoinLobby");
                Assert.True(Shows("FriendScrollView", "Name \"Em Nam\""));
                Assert.Contains("Bonus \"+5000\"", Show("FriendScrollView"));
                World.Player.RunFor(0.5);
                World.Run("click FriendItemPrf(Clone)#1");
                World.Run("click FriendItemPrf(Clone)#3");
                Assert.Contains("\"2/3 " + LangHelper.GetText("lobby_invite_friend_number") + "\"", Show("LblFriendInviteCount"));
                World.Run("click BtnInviteCoin");
                Assert.True(Shows("LblDesContentCoin", "\"Bạn đã mời 2 bạn và nhận thưởng cho 2 bạn\""));
                Assert.Contains("\"+10K\"", Show("LblCoinPlus"));
                Assert.True(Shows("lbl_Money_Silver", Money(510000)));
                Assert.True(World.RunUntil(() => me.InvitedNames.SequenceEqual(new[] { "Anh Ba", "Em Nam" })));
                World.Run("click BtnCoin");

                OpenEvent("ButtonLucky");
                Assert.True(Shows("RemainSpinLabel", "\"1\""));
                World.Run("click InviteButton");
                Assert.True(Shows("LblFriendInviteCount", "\"3/3 "));
                World.Run("click BtnInviteSpin");
                Assert.True(Shows("LblDesContentSpin", "\"Bạn đã mời 3 bạn và nhận 1 lượt quay\""));
                Assert.True(Shows("RemainSpinLabel", "\"2\""));
                World.Run("click BtnSpin");

                World.Run("call InviteFriendInitializer.ShareFeed");
                Assert.True(Shows(Popup, LangHelper.GetText("lobby_share_feed_success")));
                World.Run("click PopupPrefab(Clone)/OKButton");
            }
            finally
            {
                Environment.SetEnvironmentVariable("FB_FRIENDS", null);
            }
        }

        [Fact]
        public void TheWheelPaysTheAnnouncedPrizeCountsSpinsDownAndSellsSpinsOnlyForCash()
        {
            World.Server.CreateAccount("wheelrule", "secret01");
            Account account = World.Server.Accounts["wheelrule"];
            using (Device device = new Device("wheelrule"))
            {
                EVN1_Response wheel = device.Send(new EVN1_Request { Username = "wheelrule" }, d => new EVN1_Response(d));
                Assert.Equal(1, wheel.NumSpin);
                Assert.Equal(12, wheel.SpinDatas.Length);
                for (int i = 0; i < 6; i++)
                {
                    long silver = account.Silver, gold = account.Gold;
                    int spins = account.Spins;
                    EVN12_Response spin = device.Send(new EVN12_Request(), d => new EVN12_Response(d));
                    EVN1_Response.SpinData prize = wheel.SpinDatas[spin.Result - 1];
                    Assert.Equal(prize.Type, spin.ResultType);
                    Assert.Equal(spins - 1 + (prize.Type == 0 ? prize.Value : 0), spin.NumSpin);
                    Assert.Equal(silver + (prize.Type == 1 ? prize.Value : 0), spin.SilverCash);
                    Assert.Equal(gold + (prize.Type == 2 ? prize.Value : 0), spin.GoldCash);
                    account.Spins = spin.NumSpin > 0 ? spin.NumSpin : 1;
                }
                account.Spins = 0;
                Assert.Equal("You have no spins left", device.Send(new EVN12_Request(), d => new EVN12_Response(d)).ErrorMsg);

                account.Silver = GameServer.SpinPrice + 1;
                EVN11_Response bought = device.Send(new EVN11_Request { SpinBuy = 1 }, d => new EVN11_Response(d));
                Assert.Equal(new long[] { 1, 1 }, new long[] { bought.NumSpin, bought.SilverCash });
                Assert.Equal("Not enough silver to buy spins", device.Send(new EVN11_Request { SpinBuy = 1 }, d => new EVN11_Response(d)).ErrorMsg);
                Assert.Equal(1, account.Spins);
            }
        }

        [Fact]
        public void SevenDayMissionAndFreeCoinRewardsAreTakenOnceAndOnlyWhenDue()
        {
            World.Server.CreateAccount("rewardrule", "secret01");
            Account account = World.Server.Accounts["rewardrule"];
            using (Device device = new Device("rewardrule"))
            {
                Func<int, EVN40_Response> day = date => device.Send(new EVN40_Request { Date = date, Earn = 999999 }, d => new EVN40_Response(d));
                Assert.Equal("That day's reward is not today's", day(1).ErrorMsg);
                Assert.Equal(GameServer.SevenDayRewards[0], day(0).Earn);
                Assert.Equal("Today's reward has already been taken", day(0).ErrorMsg);
                EventDay[] days = device.Send(new EVN4_Request { Username = "rewardrule" }, d => new EVN4_Response(d)).Event7Days;
                Assert.True(days[0].received && !days.Any(d => d.Action));
                Assert.False(device.Send(new EVN0_Request(), d => new EVN0_Response(d)).Events.Single(e => e.EventId == "e_7d").Reach);

                Func<string, Mission.TYPE, EVN20_Response> mission = (id, type) => device.Send(new EVN20_Request { MissionId = id, MissionType = (int)type }, d => new EVN20_Response(d));
                Assert.Equal("The mission is not finished", mission("m_win", Mission.TYPE.WIN_GAME).ErrorMsg);
                Assert.Equal(0, device.Send(new EVN2_Request { Username = "rewardrule" }, d => new EVN2_Response(d)).Missions[0].Completed);
                for (int i = 0; i < 3; i++)
                {
                    World.Server.RecordHand("rewardrule", GameServer.XocDia, 0, 100);
                }
                Mission won = device.Send(new EVN2_Request { Username = "rewardrule" }, d => new EVN2_Response(d)).Missions[0];
                Assert.True(won.Action && won.Completed == 3 && won.Total == 3);
                Assert.Equal(0, mission("m_win", Mission.TYPE.WIN_GAME).ErrorCode);
                Assert.Equal("The reward of this mission has already been taken", mission("m_win", Mission.TYPE.WIN_GAME).ErrorMsg);

                Func<string, int, EVN50_Response> take = (id, type) => device.Send(new EVN50_Request { MissionId = id, MissionType = type }, d => new EVN50_Response(d));
                Assert.Equal("The task is not done", take("fc_like", 3).ErrorMsg);
                device.Send(new EVN51_Request { MissionId = "fc_like", MissionType = 3 }, d => new ResponseBase(d));
                long silver = account.Silver;
                Assert.Equal(silver + 1000, take("fc_like", 3).SilverCash);
                Assert.Equal("The reward of this task has already been taken", take("fc_like", 3).ErrorMsg);
                Assert.Equal(0, take("fc_video", 1).ErrorCode);
                Assert.Equal("The reward of this task has already been taken", take("fc_video", 1).ErrorMsg);
                Assert.True(device.Send(new EVN5_Request { Username = "rewardrule" }, d => new EVN5_Response(d)).FreeCoinMission.Where(f => f.Type == 1 || f.Type == 3).All(f => f.Received && !f.Action));
            }
        }

        [Fact]
        public void InvitationsPaySilverUpToTheDailyMostAndOneSpinADay()
        {
            World.Server.CreateAccount("inviterule", "secret01");
            Account account = World.Server.Accounts["inviterule"];
            using (Device device = new Device("inviterule"))
            {
                Func<int, FRI6_Response> open = type => device.Send(new FRI6_Request { InviteType = type }, d => new FRI6_Response(d));
                Func<int, int, FRI3_Response> invite = (type, count) => device.Send(new FRI3_Request { InviteType = type, NumInvitedFriends = count, TotalFriendsFacebook = 80 }, d => new FRI3_Response(d));
                Assert.True(open(0).ConditionBonusFriendFB && open(1).ConditionBonusFriendFB);
                long silver = account.Silver;
                FRI3_Response first = invite(0, 30);
                Assert.Equal(30 * GameServer.InviteBonus, first.BonusInviteFriendFB);
                FRI3_Response second = invite(0, 30);
                Assert.Equal((GameServer.MaxInvites - 30) * GameServer.InviteBonus, second.BonusInviteFriendFB);
                Assert.Equal(silver + GameServer.MaxInvites * GameServer.InviteBonus, second.TotalAfterBonus);
                Assert.False(open(0).ConditionBonusFriendFB);
                Assert.StartsWith("You have invited 50 friends today", invite(0, 1).ErrorMsg);

                device.Send(new FRI4_Request { ListFBUsers = "Anh Ba|Em Nam|", TotalFriendsFacebook = 80 }, d => new FRI4_Response(d));
                Assert.Equal("Anh Ba|Em Nam|", device.Send(new FRI5_Request(), d => new FRI5_Response(d)).ListFBUsers);

                int spins = device.Send(new EVN1_Request { Username = "inviterule" }, d => new EVN1_Response(d)).NumSpin;
                Assert.Equal(spins + 1, invite(1, 80).TotalAfterBonus);
                Assert.Equal("Today's spin for inviting friends has already been taken", invite(1, 80).ErrorMsg);
                Assert.False(open(1).ConditionBonusFriendFB);
            }
        }
    }
}
