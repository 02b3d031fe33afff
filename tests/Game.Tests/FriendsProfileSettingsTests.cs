using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using GameProtocol.ACC;
using GameProtocol.FRI;
using GameProtocol.LGI;
using GameProtocol.PRX;
using GameProtocol.Protocol;
using Model.Helper;
using ParameterCode = GameProtocol.Protocol.ParameterCode;
using Server;
using SkiaSharp;
using UnityEngine;
using View;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs D1-D8: the friend lists, profiles, avatar, giving cash, friend requests, the leaderboard, the
    /// required-info prompt and the settings, through the player and the server stand-in; then the server rules
    /// they rest on, through a second device.
    /// </summary>
    public class FriendsProfileSettingsTests
    {
        private static string Show(string path)
        {
            return World.Run("show " + path);
        }

        /// <summary>Runs frames until what NAME shows contains the text.</summary>
        private static bool Shows(string path, string text)
        {
            return World.RunUntil(() => Show(path).Contains(text));
        }

        /// <summary>Repeats a command (a tap the view takes only once it has settled) until the condition holds.</summary>
        private static bool Retry(string command, Func<bool> condition)
        {
            return World.RunUntil(() =>
            {
                World.Run(command);
                World.Player.RunFor(0.2);
                return condition();
            });
        }

        /// <summary>Whether an active object of that name is right under NAME.</summary>
        private static bool HasChild(string path, string name)
        {
            return Show(path).Split('\n').Skip(1).Any(line => line.TrimEnd() == "  " + name);
        }

        /// <summary>The questions (ACC15, ACC16) a device was pushed.</summary>
        private static string[] Questions(Device device)
        {
            return device.Events.Select(e => (string)e[(byte)ParameterCode.CodeRun]).Where(c => c == "ACC15" || c == "ACC16").ToArray();
        }

        private static string Popup()
        {
            return Show("PopupPrefab(Clone)/Content");
        }

        private static int Count(string code)
        {
            return World.ReceivedSince(0).Count(c => c == code);
        }

        /// <summary>An account that is not the player's, with its name.</summary>
        private static Account Other(string username, string displayName = null)
        {
            World.Server.CreateAccount(username, "secret01", displayName);
            return World.Server.Accounts[username];
        }

        [Fact]
        public void D1_BothFriendListsShowAllAndOnlineFriendsSearchAndOpenAProfile()
        {
            Other("d1online", "Online Olga");
            Other("d1offline", "Offline Oscar");
            World.Server.CreateAccount("d1user", "secret01");
            World.Server.MakeFriends("d1user", "d1online");
            World.Server.MakeFriends("d1user", "d1offline");
            using (Device online = new Device("d1online"))
            {
                World.LoginToLobby("d1user");

                World.Run("click btn_Friend");
                Assert.True(Shows("Friend/ScrollFriendAll", "Offline Oscar"));
                Assert.Contains("Online Olga", Show("Friend/ScrollFriendAll"));
                Assert.True(Retry("call FriendViewScript.Click_ChooseOnOF", () => Show("Friend/obj_ChoiceOn_Of").Contains("Online")));
                World.Run("click Friend/obj_ChoiceOn_Of/Online");
                Assert.True(Shows("Friend/lbl_friend", "Trực tuyến"));
                Assert.True(Shows("Friend/ScrollFriendOnline", "Online Olga"));
                Assert.DoesNotContain("Offline Oscar", Show("Friend/ScrollFriendOnline"));
                World.Run("click Friend/obj_ChoiceOn_Of/All");
                Assert.True(Shows("Friend/ScrollFriendAll", "Offline Oscar"));
                World.Run("type Friend/InputFriend oscar");
                Assert.True(World.RunUntil(() =>
                {
                    World.Run("call FriendViewScript.SearchFrienOnChangeInput");
                    return World.RunUntil(() => Show("Friend/ScrollFriendAll").Contains("Offline Oscar") && !Show("Friend/ScrollFriendAll").Contains("Online Olga"), 1.5);
                }));
                World.Run("click prf_ItemUserFriend(Clone)");
                Assert.True(Shows("ProfileViewScript/lbl_UserName", "Offline Oscar"));
                Assert.True(HasChild("ProfileViewScript", "obj_UnFriendUser"));

                World.Run("click BtnFriend");
                Assert.True(Shows("ContainerFriendPrf(Clone)/ScrollOnline", "Online Olga"));
                Assert.DoesNotContain("Offline Oscar", Show("ContainerFriendPrf(Clone)/ScrollOnline"));
                Assert.True(Retry("click BtnAllTab", () => Show("ContainerFriendPrf(Clone)/ScrollAll").Contains("Offline Oscar")));
                Assert.Contains("Online Olga", Show("ContainerFriendPrf(Clone)/ScrollAll"));
                World.Run("click ContainerFriendPrf(Clone)/ScrollAll/AvatarItemPrf(Clone)");
                Assert.True(Shows("ProfileViewScript/lbl_UserName", "Online Olga"));
            }
        }

        [Fact]
        public void D2_OwnAndAnotherUsersProfileShowTheirMoneyLevelAndRecord()
        {
            Account other = Other("d2other", "Second Sam");
            other.Silver = 1234567;
            World.Server.RecordHand("d2other", GameServer.XocDia, 0, 5000);
            World.Server.RecordHand("d2other", GameServer.XocDia, 0, -2000);
            World.Server.RecordHand("d2other", GameServer.XocDia, 0, 0);
            World.Server.CreateAccount("d2user", "secret01");
            World.Server.MakeFriends("d2user", "d2other");
            World.LoginToLobby("d2user");

            World.Run("call ProfileViewScript.Click_Avatar");
            Assert.True(Shows("ProfileViewScript/lbl_Cash_Silver", "500.000"));
            Assert.Contains("\"d2user\"", Show("ProfileViewScript/lbl_UserName"));
            Assert.Contains("\"" + ClientHelper.UserInfo.DISPLAY_NAME + "\"", Show("ProfileViewScript/lbl_FullName"));
            Assert.Contains("\"50.000\"", Show("ProfileViewScript/lbl_Cash_Gold"));
            Assert.True(Shows("ProfileViewScript/lbl_Level", "\"1\""));
            Assert.True(HasChild("ProfileViewScript", "obj_Me"));
            World.Run("call ProfileViewScript.CloseProfile");

            World.Run("click BtnFriend");
            Assert.True(Retry("click BtnAllTab", () => Show("ContainerFriendPrf(Clone)/ScrollAll").Contains("Second Sam")));
            World.Run("click ContainerFriendPrf(Clone)/ScrollAll/AvatarItemPrf(Clone)");
            Assert.True(Shows("ProfileViewScript/lbl_Cash_Silver", "1.234.567"));
            Assert.Contains("\"Second Sam\"", Show("ProfileViewScript/lbl_UserName"));
            Assert.True(HasChild("ProfileViewScript", "obj_User"));
            Assert.False(HasChild("ProfileViewScript", "obj_Me"));
            string third = string.Format("{0:0.##}", 100.0 / 3);
            Assert.True(Shows("ProfileViewScript/lbl_Win", "1 (" + third + "%)"));
            Assert.Contains("1 (" + third + "%)", Show("ProfileViewScript/lbl_Lose"));
            Assert.Contains("\"5.000\"", Show("ProfileViewScript/lbl_BigWin"));
        }

        [Fact]
        public void D3_AvatarFromAPresetTheGalleryAndTheCameraIsUploadedAndShown()
        {
            World.Server.CreateAccount("d3user", "secret01", "Avi");
            World.LoginToLobby("d3user");
            Account account = World.Server.Accounts["d3user"];
            string photos = World.Server.WebUrl + "photos/";
            World.Run("call ProfileViewScript.Click_Avatar");

            World.Run("call ProfileViewScript.OpenChangeAvatarDefault");
            Assert.True(World.RunUntil(() => !Show("ProfileViewScript/LstObj_Avatar_0/Sprite").Contains("no active object")));
            World.Run("click LstObj_Avatar_2");
            World.Run("call ProfileViewScript.ClickChangeAvatar");
            Assert.True(World.RunUntil(() => account.Avatar.StartsWith(photos)));
            Assert.True(Shows("NotifyView/lbl_Content", "Cập nhật thành công!"));
            Assert.True(World.RunUntil(() => PlayerPrefs.GetInt("d3user", 0) == 2));

            string picked = Path.Combine(Path.GetTempPath(), "d3-" + Guid.NewGuid().ToString("N") + ".png");
            using (SKBitmap image = new SKBitmap(1, 2))
            {
                image.SetPixel(0, 0, SKColors.Red);
                image.SetPixel(0, 1, SKColors.Blue);
                File.WriteAllBytes(picked, image.Encode(SKEncodedImageFormat.Png, 100).ToArray());
            }
            Environment.SetEnvironmentVariable("PICK_IMAGE", picked);
            try
            {
                foreach (string open in new[] { "OnClickOpentAlbum", "OnClickOpenCamera" })
                {
                    string before = account.Avatar;
                    int uploads = Count("ACC3");
                    World.Run("call ProfileViewScript.ClickCamera");
                    World.Run("call ProfileViewScript." + open);
                    Assert.True(World.RunUntil(() => account.Avatar != before && Count("ACC3") == uploads + 1));
                    Assert.StartsWith(photos, account.Avatar);
                }

                // The web host refuses the upload: the error shows, and the avatar stays.
                WebServer web = (WebServer)typeof(GameServer).GetField("web", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(World.Server);
                var routes = (Dictionary<string, Func<HttpListenerRequest, byte[]>>)typeof(WebServer).GetField("routes", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(web);
                Func<HttpListenerRequest, byte[]> served = routes["photos"];
                string kept = account.Avatar;
                web.Route("photos", request => null);
                World.Run("call ProfileViewScript.ClickCamera");
                World.Run("call ProfileViewScript.OnClickOpentAlbum");
                bool refused = World.RunUntil(() => Popup().Contains(LangHelper.GetText("changeavatarerr")));
                web.Route("photos", served);
                Assert.True(refused);
                Assert.Equal(kept, account.Avatar);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PICK_IMAGE", null);
                File.Delete(picked);
            }
            Assert.True(World.RunUntil(() => PlayerPrefs.GetInt("d3user", 2) == 0));
            using (HttpClient http = new HttpClient())
            {
                byte[] served = http.GetByteArrayAsync(account.Avatar).Result;
                Assert.Equal(served, http.GetByteArrayAsync(World.Server.WebUrl + "avatar/d3user").Result);
                using SKBitmap stored = SKBitmap.Decode(served);
                Assert.Equal((150, 150), (stored.Width, stored.Height));
                Assert.Equal(SKColors.Red, stored.GetPixel(0, 0));
                Assert.Equal(SKColors.Blue, stored.GetPixel(149, 149));
            }
        }

        [Fact]
        public void D4_GivingSilverMovesItToTheReceiverAndMoreGoldThanOneHasIsRefused()
        {
            World.Server.CreateAccount("d4user", "secret01", "Giver");
            Account receiver = Other("d4recv", "Taker");
            using (Device device = new Device("d4recv"))
            {
                World.LoginToLobby("d4user");
                World.Run("call ProfileViewScript.Click_Avatar");
                World.Run("call ProfileViewScript.OpenGiveCash");
                Assert.True(Shows("ProfileViewScript/lbl_cashMax", "500K"));
                World.Run("call ProfileViewScript.ClickChooseTypeCashGold");
                Assert.Contains("50K", Show("ProfileViewScript/lbl_cashMax"));
                World.Run("type ip_receiver d4recv");
                World.Run("type ip_retype_receiver d4recv");
                World.Run("type ip_give_cash 60000");
                World.Run("click btn_GiveCash");
                Assert.True(World.RunUntil(() => Popup().Contains("Vàng cho [e6cb7a]d4recv[-]?")));
                World.Run("click PopupPrefab(Clone)/OKButton");
                Assert.True(World.RunUntil(() => Popup().Contains("Not enough gold: you have 50,000")));
                World.Run("click PopupPrefab(Clone)/OKButton");
                Assert.Equal(50000, World.Server.Accounts["d4user"].Gold);

                World.Run("call ProfileViewScript.OpenGiveCash");
                Assert.True(Shows("ProfileViewScript/lbl_cashMax", "500K"));
                World.Run("type ip_receiver d4recv");
                World.Run("type ip_retype_receiver d4recv");
                World.Run("type ip_give_cash 1500");
                World.Run("click btn_GiveCash");
                Assert.True(World.RunUntil(() => Popup().Contains("Bạn có chắc muốn tặng [e6cb7a]1,5K[-] Bạc cho [e6cb7a]d4recv[-]?")));
                World.Run("click PopupPrefab(Clone)/OKButton");
                Assert.True(World.RunUntil(() => Popup().Contains("You gave 1,500 silver to Taker")));
                Assert.True(Shows("FooterViewScript/lbl_Money_Silver", "498,5K"));
                Assert.Equal(498500, World.Server.Accounts["d4user"].Silver);
                Assert.Equal(501500, receiver.Silver);
                ACC4_Push push = new ACC4_Push(device.WaitEvent("ACC4"));
                Assert.Equal("d4user", push.PlayerSend);
                Assert.Equal(1500, push.SilverCashSend);
                Assert.Equal(501500, push.SilverCash);
            }
        }

        [Fact]
        public void D5_FriendRequestsAreSentDeclinedAcceptedAndUndone()
        {
            Other("d5asked", "Asked Ann");
            Other("d5asker", "Asker Al");
            World.Server.CreateAccount("d5user", "secret01", "Fran");
            using (Device asked = new Device("d5asked"))
            using (Device asker = new Device("d5asker"))
            {
                World.LoginToLobby("d5user");
                Account me = World.Server.Accounts["d5user"];

                World.Run("call ProfileViewScript.OpenProfile d5asked");
                Assert.True(Shows("ProfileViewScript/lbl_UserName", "d5asked"));
                World.Run("call ProfileViewScript.Click_AddFriend");
                Assert.True(Shows("NotifyView/lbl_Content", "Friend request sent to Asked Ann"));
                FRI1_Push sent = new FRI1_Push(asked.WaitEvent("FRI1"));
                Assert.Equal("d5user", sent.Uname);
                Assert.Equal("Fran", sent.Fullname);

                asker.Send(new FRI1_Request { Uname = "d5user" }, d => new FRI1_Response(d));
                Assert.True(World.RunUntil(() => Popup().Contains("Bạn nhận được lời mời kết bạn từ [e6cb7a]Asker Al[-]")));
                World.Run("click PopupPrefab(Clone)/CancelButton");
                Assert.True(World.RunUntil(() => me.FriendRequests.Count == 0));
                Assert.Empty(me.Friends);

                asked.Send(new FRI1_Request { Uname = "d5user" }, d => new FRI1_Response(d));
                Assert.True(World.RunUntil(() => Popup().Contains("Bạn nhận được lời mời kết bạn từ [e6cb7a]Asked Ann[-]")));
                World.Run("click PopupPrefab(Clone)/OKButton");
                Assert.True(World.RunUntil(() => me.Friends.Contains("d5asked")));
                Assert.Contains("d5user", World.Server.Accounts["d5asked"].Friends);
                Assert.Empty(me.FriendRequests);

                World.Run("call ProfileViewScript.OpenProfile d5asked");
                Assert.True(Shows("ProfileViewScript/lbl_UserName", "d5asked"));
                World.Run("call ProfileViewScript.Click_UnFriend");
                Assert.True(World.RunUntil(() => Popup().Contains("Bạn có chắc muốn hủy kết bạn với [e6cb7a]d5asked[-]?")));
                World.Run("click PopupPrefab(Clone)/OKButton");
                Assert.True(World.RunUntil(() => !me.Friends.Contains("d5asked")));
                Assert.Empty(World.Server.Accounts["d5asked"].Friends);
                Assert.True(World.RunUntil(() => HasChild("ProfileViewScript", "obj_AddFriendUser")));
                Assert.False(HasChild("ProfileViewScript", "obj_UnFriendUser"));
            }
        }

        [Fact]
        public void D6_LeaderboardShowsTheRichestAndEachBoardOfWinnersAndOpensAProfile()
        {
            Account rich = Other("d6rich", "Rich Rita");
            rich.Silver = 900000000;
            Other("d6winner", "Winner Will");
            for (int i = 0; i < 5; i++)
            {
                Other("d6rich" + i, "Rich " + i).Silver = 800000000 - i;
            }
            World.Server.RecordHand("d6winner", GameServer.XocDia, 0, 7000000);
            World.Server.RecordHand("d6rich", GameServer.XocDia, 1, 9000000);
            World.LoginToLobby("d6user");

            World.Run("click BtnTop");
            Assert.True(Shows("ContainerTopPrf(Clone)/TopItems_0/LblName", "Rich Rita"));
            Assert.Contains("900.000.000", Show("ContainerTopPrf(Clone)/TopItems_0/LblTopMoney"));
            Assert.Contains("\"Đại gia\"", Show("PanelTopPrf(Clone)/LblFirstTab"));
            Assert.Contains("\"Thắng nhiều nhất\"", Show("PanelTopPrf(Clone)/LblSecondTab"));

            Assert.True(Retry("click BtnSecondTab", () => Show("ContainerTopPrf(Clone)/TopItems_0/LblName").Contains("Winner Will")));
            Assert.Contains("\"Xóc Đĩa - Bạc\"", Show("PanelTopPrf(Clone)/LblSubTitle"));
            Assert.True(Retry("click BtnNext", () => Show("PanelTopPrf(Clone)/LblSubTitle").Contains("Xóc Đĩa - Vàng")));
            Assert.True(Shows("ContainerTopPrf(Clone)/TopItems_0/LblName", "Rich Rita"));
            Assert.True(Retry("click BtnPrev", () => Show("PanelTopPrf(Clone)/LblSubTitle").Contains("Xóc Đĩa - Bạc")));
            Assert.True(Shows("ContainerTopPrf(Clone)/TopItems_0/LblName", "Winner Will"));

            // The richest: the rows on the first screen load their avatars, and a profile opened from one shows it;
            // closed, the profile's avatar is the default again.
            Assert.True(Retry("click BtnFirstTab", () => Show("ContainerTopPrf(Clone)/TopItems_0/LblName").Contains("Rich Rita")));
            TopItemScript[] rows = GameObject.Find("ContainerTopPrf(Clone)").GetComponent<ContainerTopScript>().TopItems;
            Texture avatarDefault = GameObject.Find("PanelTopPrf(Clone)").GetComponent<PanelTopScript>().AvatarDefault;
            Assert.True(World.RunUntil(() => rows.Take(5).All(r => r.Avatar.mainTexture != avatarDefault)));
            Texture rita = rows[0].Avatar.mainTexture;
            Assert.True(Retry("click ContainerTopPrf(Clone)/TopItems_0", () => Show("ProfileViewScript/lbl_UserName").Contains("Rich Rita")));
            Assert.Same(rita, ProfileViewScript.Instance.Avatar.mainTexture);
            World.Run("call ProfileViewScript.CloseProfile");
            Assert.True(World.RunUntil(() => ProfileViewScript.Instance.Avatar.mainTexture == Resources.Load("avatarDefault")));
        }

        [Fact]
        public void D7_TheServerAsksForANameThenForAPhoneThenNoMore()
        {
            World.LoginToLobby("d7user");
            Account account = World.Server.Accounts["d7user"];
            Assert.True(Shows("RequireInfomationViewScript/Content", "Choose the name other players will see"));
            Assert.Contains("Thông báo", Show("RequireInfomationViewScript/Tittle"));
            World.Run("type RequireInfomationViewScript/Infomation A");
            Assert.True(Retry("click RequireInfomationViewScript/OKButton",
                () => Show("RequireInfomationViewScript/ExceptionLabel").Contains("Tên hiển thị phải từ 2 đến 20 ký tự.")));
            // The server refuses what it trims to one letter; the question then takes another name.
            int sent = Count("ACC1");
            World.Run("type RequireInfomationViewScript/Infomation  A");
            World.Run("click RequireInfomationViewScript/OKButton");
            Assert.True(World.RunUntil(() => Count("ACC1") > sent));
            World.Player.RunFor(1);
            World.Run("type RequireInfomationViewScript/Infomation Bảy Đào");
            World.Run("click RequireInfomationViewScript/OKButton");
            Assert.True(Shows("FooterViewScript/lbl_UserName", "Bảy Đào"));
            Assert.Equal("Bảy Đào", account.DisplayName);

            World.SaveLogin("d7user", "secret01");
            World.Restart();
            Assert.True(World.InScene("MainGame"));
            Assert.True(Shows("RequireInfomationViewScript/Tittle", "Cập nhật số điện thoại"));
            Assert.Contains("Để sau", Show("RequireInfomationViewScript/CancelLabel"));
            World.Run("type RequireInfomationViewScript/Infomation 123");
            Assert.True(Retry("click RequireInfomationViewScript/OKButton",
                () => Show("RequireInfomationViewScript/ExceptionLabel").Contains("Số điện thoại không hợp lệ.")));
            World.Run("type RequireInfomationViewScript/Infomation 0912345678");
            World.Run("click RequireInfomationViewScript/OKButton");
            Assert.True(World.RunUntil(() => account.Phone == "0912345678"));

            World.SaveLogin("d7user", "secret01");
            World.Restart();
            Assert.True(World.InScene("MainGame"));
            Assert.True(World.RunUntil(() => account.LobbySession == account.SessionId));
            Assert.Null(account.Question);
            Assert.Contains("Content \"\"", Show("RequireInfomationViewScript/Content"));
        }

        [Fact]
        public void D8_SettingsChangeThePasswordAndTheInfoAndKeepTheSwitches()
        {
            World.Server.CreateAccount("d8user", "secret01", "Setter");
            World.LoginToLobby("d8user");
            Account account = World.Server.Accounts["d8user"];
            World.Run("call DropdownMenuView.SettingItemClick");
            World.Run("click BtnChangePass");
            Assert.True(Shows("SettingView/HeaderText", "Đổi mật khẩu"));
            int sent = Count("ACC2");
            World.Run("type InputOldPass wrongpass");
            World.Run("type InputNewPass newpass08");
            World.Run("type InputRetypePass newpass08");
            World.Run("click ChangePassSubmit");
            Assert.True(Shows("SettingView/PanelNotice", "Mật khẩu cũ không đúng."));
            Assert.Equal(sent, Count("ACC2"));
            World.Run("type InputOldPass secret01");
            World.Run("type InputNewPass newpass08");
            World.Run("type InputRetypePass newpass08");
            World.Run("click ChangePassSubmit");
            Assert.True(World.RunUntil(() => account.Password == "newpass08"));
            Assert.True(Shows("SettingView/PanelNotice", "Cập nhật thành công!"));
            Assert.True(World.RunUntil(() => ClientHelper.UserInfo.PASSWORD == "newpass08"));

            account.Password = "elsewhere8";
            Assert.True(Shows("SettingView/HeaderText", "Cài đặt"));
            World.Run("click BtnChangePass");
            Assert.True(Shows("SettingView/HeaderText", "Đổi mật khẩu"));
            World.Run("type InputOldPass newpass08");
            World.Run("type InputNewPass newpass09");
            World.Run("type InputRetypePass newpass09");
            World.Run("click ChangePassSubmit");
            Assert.True(Shows("SettingView/PanelNotice", "Your current password is wrong"));
            Assert.Equal("elsewhere8", account.Password);
            Assert.Equal("newpass08", ClientHelper.UserInfo.PASSWORD);
            account.Password = "newpass08";
            World.Run("click BtnBack");

            Assert.True(Shows("SettingView/HeaderText", "Cài đặt"));
            World.Run("click BtnChangeInfo");
            Assert.True(Shows("SettingView/InputName", "[Setter]"));
            World.Run("type InputName Setter Sue");
            World.Run("type InputPhone 0987654321");
            World.Run("type InputMail sue@example.com");
            World.Run("click ChangeInfoSubmit");
            Assert.True(World.RunUntil(() => account.Email == "sue@example.com"));
            Assert.Equal("Setter Sue", account.DisplayName);
            Assert.Equal("0987654321", account.Phone);
            Assert.True(Shows("FooterViewScript/lbl_UserName", "Setter Sue"));

            try
            {
                foreach (int i in new[] { 1, 2, 3 })
                {
                    World.Run("click SettingView/ListPopup_" + i + "/BtnSwitch");
                }
                Assert.False(SettingHelper.Vibration.ENABLE);
                Assert.False(SettingHelper.Sound.ENABLE_BGSOUND);
                Assert.False(SettingHelper.Sound.ENABLE);
                Assert.Equal(0, PlayerPrefs.GetInt("vibration_enable", 1));
                Assert.Equal(0, PlayerPrefs.GetInt("sound_enable", 1));

                World.SaveLogin("d8user", "newpass08");
                World.Restart();
                Assert.True(World.InScene("MainGame"));
                foreach (int i in new[] { 1, 2, 3 })
                {
                    Assert.Equal("off", SettingView.Instance.ListPopup[i].transform.FindChild("BtnSwitch").GetComponent<UISprite>().spriteName);
                }
                Assert.Equal("on", SettingView.Instance.ListPopup[0].transform.FindChild("BtnSwitch").GetComponent<UISprite>().spriteName);
                // The sound back on leaves the music as its own switch shows it: off.
                World.Run("click SettingView/ListPopup_3/BtnSwitch");
                Assert.True(SettingHelper.Sound.ENABLE);
                Assert.False(SettingHelper.Sound.ENABLE_BGSOUND);
            }
            finally
            {
                SettingHelper.Vibration.ENABLE = true;
                SettingHelper.Sound.ENABLE = true;
                SettingHelper.Sound.ENABLE_BGSOUND = true;
            }
        }

        [Fact]
        public void GivingChecksTheReceiverTheAmountAndTheBalance()
        {
            Other("cashfrom", "From");
            Account to = Other("cashto", "To");
            using (Device from = new Device("cashfrom"))
            {
                Func<string, long, long, ACC4_Response> give = (player, gold, silver) =>
                    from.Send(new ACC4_Request { PlayerTo = player, GoldCash = gold, SilverCash = silver }, d => new ACC4_Response(d));
                Assert.Equal("No player nobody", give("nobody", 0, 10).ErrorMsg);
                Assert.Equal("You cannot give to yourself", give("cashfrom", 0, 10).ErrorMsg);
                Assert.Equal("Give an amount above zero", give("cashto", 0, 0).ErrorMsg);
                Assert.Equal("Give an amount above zero", give("cashto", -5, 10).ErrorMsg);
                Assert.Equal("Not enough gold: you have 50,000", give("cashto", 50001, 0).ErrorMsg);
                ACC4_Response refused = give("cashto", 0, 500001);
                Assert.Equal(1, refused.ErrorCode);
                Assert.Equal(500000, refused.SilverCash);
                Assert.Equal(500000, to.Silver);

                ACC4_Response both = give("CashTo", 50000, 500000);
                Assert.Equal(0, both.ErrorCode);
                Assert.Equal("You gave 50,000 gold and 500,000 silver to To", both.ErrorMsg);
                Assert.Equal(0, both.GoldCash);
                Assert.Equal(0, both.SilverCash);
                Assert.Equal(100000, to.Gold);
                Assert.Equal(1000000, to.Silver);
                Assert.Equal("Not enough silver: you have 0", give("cashto", 0, 1).ErrorMsg);
            }
        }

        [Fact]
        public void ThePasswordChangesOnlyWithTheOldOneAndAValidNewOne()
        {
            Account account = Other("passer", "Passer");
            using (Device device = new Device("passer"))
            {
                Func<string, string, ACC2_Response> change = (oldPass, newPass) =>
                    device.Send(new ACC2_Request { OldPass = oldPass, NewPass = newPass }, d => new ACC2_Response(d));
                Assert.Equal("Your current password is wrong", change("secret02", "newpass01").ErrorMsg);
                Assert.Equal("The new password must be 6-20 letters, digits, dots or underscores", change("secret01", "short").ErrorMsg);
                Assert.Equal("The new password must be 6-20 letters, digits, dots or underscores", change("secret01", "with space").ErrorMsg);
                Assert.Equal("secret01", account.Password);
                Assert.Equal(0, change("secret01", "newpass01").ErrorCode);
                Assert.Equal("newpass01", account.Password);
                Assert.Equal(1, change("secret01", "another01").ErrorCode);
            }
        }

        [Fact]
        public void FriendRequestsWaitForOneAnswerAndFriendshipsAreMutual()
        {
            Other("fria", "Ann");
            Account b = Other("frib", "Ben");
            Other("fric", "Cat");
            using (Device a = new Device("fria"))
            {
                Func<string, FRI1_Response> ask = name => a.Send(new FRI1_Request { Uname = name }, d => new FRI1_Response(d));
                Assert.Equal("No player nobody", ask("nobody").ErrorMsg);
                Assert.Equal("You cannot add yourself as a friend", ask("fria").ErrorMsg);
                Assert.Equal(0, ask("frib").ErrorCode);
                Assert.Equal("You have already asked Ben; waiting for an answer", ask("frib").ErrorMsg);
                Assert.Equal(0, ask("fric").ErrorCode);
                Assert.Equal("No friend request from frib",
                    a.Send(new FRI2_Request { Uname = "frib", Accept = true }, d => new FRI2_Response(d)).ErrorMsg);

                using (Device bDevice = new Device("frib"))
                {
                    bDevice.Send(new ACC0_Request { UserName = "frib" }, d => new ACC0_Response(d));
                    FRI1_Push waiting = new FRI1_Push(bDevice.WaitEvent("FRI1"));
                    Assert.Equal("fria", waiting.Uname);
                    Assert.Equal(0, bDevice.Send(new FRI2_Request { Uname = "fria", Accept = false }, d => new FRI2_Response(d)).ErrorCode);
                    Assert.Empty(b.Friends);
                    Assert.Equal(0, ask("frib").ErrorCode);
                    Assert.Equal(0, bDevice.Send(new FRI2_Request { Uname = "fria", Accept = true }, d => new FRI2_Response(d)).ErrorCode);
                    Assert.Equal("Ben is already your friend", ask("frib").ErrorMsg);
                    World.Server.MakeFriends("fria", "fric");
                    FRI0_Response.Friend[] friends = a.Send(new FRI0_Request { FilterString = "", PlayerState = -1 }, d => new FRI0_Response(d)).Friends;
                    Assert.Equal(new[] { "Ben", "Cat" }, friends.Select(f => f.DisplayName));
                    Assert.Equal(new[] { 1, 0 }, friends.Select(f => f.State));
                    Assert.Equal(new[] { "fric" }, a.Send(new FRI0_Request { FilterString = "ca", PlayerState = -1 }, d => new FRI0_Response(d)).Friends.Select(f => f.Uname));
                    Assert.Equal(new[] { "frib" }, a.Send(new FRI0_Request { FilterString = "", PlayerState = 1 }, d => new FRI0_Response(d)).Friends.Select(f => f.Uname));
                }
                Assert.True(World.RunUntil(() => a.Send(new FRI0_Request { FilterString = "", PlayerState = 1 }, d => new FRI0_Response(d)).Friends.Length == 0));

                Func<string, FRI11_Response> unfriend = name => a.Send(new FRI11_Request { Username = name }, d => new FRI11_Response(d));
                Assert.Equal(0, unfriend("frib").ErrorCode);
                Assert.Empty(b.Friends);
                Assert.Equal("frib is not your friend", unfriend("frib").ErrorMsg);
            }
        }

        [Fact]
        public void TheNameQuestionComesOncePerLoginAndNotAfterItWasClosedThePhoneQuestionComesBack()
        {
            Account account = Other("asker01");
            Func<Device, string[]> enter = device =>
            {
                device.Send(new ACC0_Request { UserName = "asker01" }, d => new ACC0_Response(d));
                device.Send(new ACC0_Request { UserName = "asker01" }, d => new ACC0_Response(d));
                return Questions(device);
            };
            using (Device first = new Device("asker01"))
            {
                Assert.Equal(new[] { "ACC16" }, enter(first));
                first.Send(new ACC1_Request { FullName = "" }, d => new ACC1_Response(d));
                Assert.True(account.DeclinedName);
            }
            using (Device second = new Device("asker01"))
            {
                Assert.Equal(new[] { "ACC15" }, enter(second));
                ACC1_Response answer = second.Send(new ACC1_Request { Phone = "" }, d => new ACC1_Response(d));
                Assert.Equal("asker01", answer.FullName);
            }
            using (Device third = new Device("asker01"))
            {
                Assert.Equal(new[] { "ACC15" }, enter(third));
                Assert.Equal("Invalid phone number", third.Send(new ACC1_Request { Phone = "12ab" }, d => new ACC1_Response(d)).ErrorMsg);
                Assert.Equal("0912345678", third.Send(new ACC1_Request { Phone = "0912345678" }, d => new ACC1_Response(d)).Phone);
            }
            using (Device fourth = new Device("asker01"))
            {
                Assert.Empty(enter(fourth));
            }
        }

        [Fact]
        public void AnotherAccountsDataLeavesOutItsPhoneAndEmail()
        {
            Account other = Other("private01", "Private");
            other.Phone = "0900000001";
            other.Email = "p@example.com";
            Other("looker01");
            using (Device looker = new Device("looker01"))
            {
                ACC0_Response seen = looker.Send(new ACC0_Request { UserName = "private01" }, d => new ACC0_Response(d));
                Assert.Equal("Private", seen.FullName);
                Assert.Equal("", seen.Phone);
                Assert.Equal("", seen.Email);
                Assert.Equal("No player ghost", looker.Send(new ACC0_Request { UserName = "ghost" }, d => new ACC0_Response(d)).ErrorMsg);
            }
        }

        [Fact]
        public void WinningsBoardsListOnlyWinnersInOrderAndUnknownBoardsFail()
        {
            Other("board01");
            Other("board02");
            Other("board03");
            World.Server.RecordHand("board01", GameServer.XocDia, 0, 300);
            World.Server.RecordHand("board02", GameServer.XocDia, 0, 600);
            World.Server.RecordHand("board02", GameServer.XocDia, 0, 300);
            World.Server.RecordHand("board03", GameServer.XocDia, 0, -400);
            using (Device device = new Device("board01"))
            {
                PRX_TOPCATE_Response boards = device.Send(new PRX_TOPCATE_Request { Path = "http://localhost/services/ingame/top_winner.php" }, d => new PRX_TOPCATE_Response(d));
                string silver = boards.TopCates.Single(c => c.GameName == "Xóc Đĩa - Bạc").Url;
                PlayerTop[] tops = device.Send(new PRX_TOPINCATE_Requestt { Path = silver }, d => new PRX_TOPINCATE_Response(d)).PlayerTops;
                Assert.Equal(new[] { "board02", "board01" }, tops.Where(t => t.Username.StartsWith("board")).Select(t => t.Username));
                Assert.Equal(900, tops.First(t => t.Username == "board02").WCash);
                Assert.Equal(1, device.Send(new PRX_TOPINCATE_Requestt { Path = "http://localhost/top" }, d => new PRX_TOPINCATE_Response(d)).ErrorCode);
            }
        }
    }
}
