using System.Linq;
using ExitGames.Client.Photon;
using Model.Helper;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs A1-A9: the start and the account jobs, through the player and the server stand-in.</summary>
    public class StartAndAccountTests
    {
        /// <summary>HomeScene with no saved login, settled.</summary>
        private static void GoHome()
        {
            World.SaveLogin(null, null);
            World.Restart();
            Assert.True(World.InScene("HomeScene"), "the start did not reach HomeScene; " + World.LastLines());
        }

        /// <summary>The text of the popup's message.</summary>
        private static string Popup()
        {
            return World.Run("show PopupPrefab(Clone)/Content");
        }

        /// <summary>The CodeRun of every operation the server receives while the action runs.</summary>
        private static string[] Sent(System.Action action)
        {
            int before = World.ReceivedCount;
            action();
            return World.ReceivedSince(before);
        }

        [Fact]
        public void A1_StartGoesHomeWithoutASavedLoginAndLogsInWithOne()
        {
            World.SaveLogin(null, null);
            World.Restart();
            Assert.True(World.InScene("HomeScene"));
            Assert.Contains("Tên đăng nhập", World.Run("show LoginUsernameLbl"));

            World.Server.CreateAccount("starter01", "secret01");
            World.SaveLogin("starter01", "secret01");
            int before = World.ReceivedCount;
            World.Restart();
            Assert.True(World.InScene("MainGame"));
            string[] sent = World.ReceivedSince(before);
            Assert.Contains("UDT0", sent);
            Assert.Contains("LGI0", sent);
            Assert.Equal("starter01", ClientHelper.UserInfo.UNAME);
            Assert.False(string.IsNullOrEmpty(ClientHelper.UserInfo.SESSION));
        }
    
        [Fact]
        public void A2_LoginChecksTheNameLocallyAndThePasswordOnTheServer()
        {
            World.Server.CreateAccount("login02", "secret02");
            GoHome();
            World.Run("call HomeScript.ChangeStateLogin");
            World.Run("wait 1");
            World.Run("type LoginUsernameLbl abc");
            World.Run("type LoginPassLbl secret02");
            Assert.DoesNotContain("LGI0", Sent(() => World.Run("call HomeScript.OnLogin")));
            Assert.Contains("Tên đăng nhập phải từ 4 đến 20 ký tự.", Popup());
            World.Run("click OKButton");

            World.Run("type LoginUsernameLbl login02");
            World.Run("type LoginPassLbl wrongpass");
            World.Run("call HomeScript.OnLogin");
            Assert.True(World.RunUntil(() => Popup().Contains("Wrong username or password")));
            World.Run("click OKButton");

            World.Run("type LoginPassLbl secret02");
            World.Run("call HomeScript.OnLogin");
            Assert.True(World.InScene("MainGame"));
            Assert.Equal("login02", ClientHelper.UserInfo.UNAME);
        }

        [Fact]
        public void A3_RegisterWithTheCaptchaThenLogsIn()
        {
            World.Server.CreateAccount("taken003", "secret03");
            GoHome();
            int before = World.ReceivedCount;
            World.Run("call HomeScript.ChangeStateRegister");
            Assert.True(World.RunUntil(() => World.ReceivedSince(before).Contains("LGI9")));
            World.Run("type RegisterUsernameLbl taken003");
            World.Run("type RegisterPassLbl secret03");
            World.Run("type RegisterRepassLbl secret03");
            World.Run("type RegisterCapchaLbl " + World.Server.LastCaptcha);
            World.Run("call HomeScript.OnRegister");
            Assert.True(World.RunUntil(() => Popup().Contains("Username is taken")));
            before = World.ReceivedCount;
            World.Run("click OKButton");
            Assert.True(World.RunUntil(() => World.ReceivedSince(before).Contains("LGI9")));

            World.Run("type RegisterUsernameLbl newuser03");
            World.Run("type RegisterPassLbl secret03");
            World.Run("type RegisterRepassLbl secret03");
            World.Run("type RegisterCapchaLbl " + World.Server.LastCaptcha);
            World.Run("call HomeScript.OnRegister");
            Assert.True(World.InScene("MainGame"));
            Assert.Equal("newuser03", ClientHelper.UserInfo.UNAME);
            Assert.True(World.Server.Accounts.ContainsKey("newuser03"));
        }

        [Fact]
        public void A4_GuestPlayGetsTheDevicesAccount()
        {
            GoHome();
            string[] sent = Sent(() =>
            {
                World.Run("call HomeScript.TrialPlay");
                Assert.True(World.InScene("MainGame"));
            });
            Assert.Equal(new[] { "LGI5", "LGI0" }, sent.Where(c => c.StartsWith("LGI")));
            Assert.Equal(ClientHelper.UserInfo.LoginType.TRYAL, ClientHelper.UserInfo.LOGIN_TYPE);
            Assert.StartsWith("guest", ClientHelper.UserInfo.UNAME);
        }

        [Fact]
        public void A5_FacebookLoginMakesAnAccountForTheProfile()
        {
            GoHome();
            string[] sent = Sent(() =>
            {
                World.Run("call HomeScript.LoginFacebook");
                Assert.True(World.InScene("MainGame"));
            });
            Assert.Contains("LGI6", sent);
            Assert.Contains("LGI0", sent);
            Assert.Equal(ClientHelper.UserInfo.LoginType.FACEBOOK, ClientHelper.UserInfo.LOGIN_TYPE);
            Assert.Equal("Local Player", World.Server.Accounts[ClientHelper.UserInfo.UNAME].DisplayName);
        }

        [Fact]
        public void A6_SwitchingTheLanguageChangesTheTexts()
        {
            GoHome();
            World.Run("call LanguageSelectorScript.ToggleList");
            World.Run("click en");
            Assert.True(World.RunUntil(() => World.Run("show LoginUsernameLbl").Contains("\"Username\"")));
            Assert.Equal("en", LangHelper.LANG);
            World.Run("call LanguageSelectorScript.ToggleList");
            World.Run("click vn");
            Assert.True(World.RunUntil(() => World.Run("show LoginUsernameLbl").Contains("Tên đăng nhập")));
            // The language already in use: nothing is asked.
            World.Run("call LanguageSelectorScript.ToggleList");
            Assert.DoesNotContain("UDT2", Sent(() => { World.Run("click vn"); World.Player.RunFor(1); }));

            // In MainGame, from the settings: the lobby asks again for its levels and relabels them and its title.
            World.LoginToLobby("lang06");
            World.Run("call DropdownMenuView.SettingItemClick");
            int printed = World.Output.Length;
            try
            {
                World.Run("call LanguageSelectorScript.ToggleList");
                World.Run("click en");
                Assert.True(World.RunUntil(() => LangHelper.LANG == "en"));
                Assert.True(World.RunUntil(() => World.Run("show lbl_TitleGame_few").EndsWith(" " + LangHelper.GetText("lobby_room") + "\"\n")));
                World.Player.RunFor(1);
                Assert.Equal("en", PlayerPrefs.GetString("lang_device"), ignoreCase: true);
                Assert.DoesNotContain("InvalidCastException", World.Output.Substring(printed));
                Assert.DoesNotContain("IndexOutOfRangeException", World.Output.Substring(printed));
            }
            finally
            {
                World.Run("call LanguageSelectorScript.ToggleList");
                World.Run("click vn");
                World.RunUntil(() => LangHelper.LANG == "vn");
            }
        }

        [Fact]
        public void A7_LogoutAsksThenGoesHomeAndForgetsTheLogin()
        {
            World.LoginToLobby("logout07");
            World.Run("call DropdownMenuView.LogoutItemClick");
            Assert.True(World.RunUntil(() => Popup().Contains("Bạn có chắc muốn đăng xuất?")));
            Assert.Contains("LGI1", Sent(() =>
            {
                World.Run("click OKButton");
                Assert.True(World.InScene("HomeScene"));
            }));
            Assert.Equal("", ClientHelper.UserInfo.PASSWORD);
        }

        [Fact]
        public void A8_ALoginOnAnotherDeviceSendsThisOneHomeFromTheLobbyAndTheTable()
        {
            foreach (bool atTable in new[] { false, true })
            {
                World.LoginToLobby("kicked08");
                if (atTable)
                {
                    World.Run("call LobbyViewScript.Click_PlayNow");
                    Assert.True(World.InScene("XocDia"));
                }
                PhotonPeer other = World.LoginElsewhere("kicked08", "secret01");
                try
                {
                    Assert.True(World.RunUntil(() => Popup().Contains("Your account has logged in on another device")));
                    Assert.Equal("", ClientHelper.UserInfo.PASSWORD);
                    World.Run("click OKButton");
                    Assert.True(World.InScene("HomeScene"));
                }
                finally
                {
                    other.Disconnect();
                }
            }
        }

        [Fact]
        public void A9_AfterADropTheSessionIsResumedOrTheLoginRepeated()
        {
            World.LoginToLobby("reconn09");
            string[] resumed = Sent(() =>
            {
                int before = World.ReceivedCount;
                World.Server.DropConnections();
                Assert.True(World.RunUntil(() => World.ReceivedSince(before).Contains("LGI3")));
                World.Player.RunFor(3);
            });
            Assert.Equal(new[] { "LGI3" }, resumed);
            Assert.Equal("MainGame", Application.loadedLevelName);

            string[] relogged = Sent(() =>
            {
                int before = World.ReceivedCount;
                World.Server.ExpireSessions();
                World.Server.DropConnections();
                Assert.True(World.RunUntil(() => World.ReceivedSince(before).Contains("LGI0")));
                World.Player.RunFor(3);
            });
            Assert.Equal(new[] { "LGI3", "LGI0" }, relogged.Where(c => c.StartsWith("LGI")));
            Assert.Equal("MainGame", Application.loadedLevelName);
            Assert.False(string.IsNullOrEmpty(World.Server.Accounts["reconn09"].SessionId));
        }
    }
}
