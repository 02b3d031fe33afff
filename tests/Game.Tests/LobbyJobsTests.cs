using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameProtocol.GME;
using GameProtocol.LGI;
using GameProtocol.Protocol;
using Model.Helper;
using Server;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs B1-B10: the main menu and the lobby in MainGame, through the player and the server stand-in.</summary>
    public class LobbyJobsTests
    {
        private static string Show(string name)
        {
            return World.Run("show " + name);
        }

        private static bool Shows(string name, string text, double seconds = 15)
        {
            return World.RunUntil(() => Show(name).Contains(text), seconds);
        }

        /// <summary>Whether the object is shown (active).</summary>
        private static bool Shown(string name)
        {
            return Show(name).StartsWith(name);
        }

        private static int Count(string code)
        {
            return World.ReceivedSince(0).Count(c => c == code);
        }

        private static LobbyTable[] TablesOf(int level)
        {
            lock (World.Server.Lock)
            {
                return World.Server.Tables.Where(t => t.Level == level).ToArray();
            }
        }

        /// <summary>Logs in to the lobby and waits until its stake levels and first table list have come and settled.</summary>
        private static void EnterLobby(string username)
        {
            World.LoginToLobby(username);
            Assert.True(Shows("ScrollServer_few", "VIP"));
            Assert.True(Shows("ScrollTable_few", "ID \"" + TablesOf(0)[0].Id + "\""));
            World.Player.RunFor(1.5);
        }

        /// <summary>Clicks the N-th stake level (from 1) and waits for its tables.</summary>
        private static void OpenLevel(int n)
        {
            World.Run("click ScrollServer_few/prf_server_few(Clone)#" + n);
            World.Player.RunFrame();
            Assert.True(Shows("ScrollTable_few", "ID \"" + TablesOf(n - 1).Last().Id + "\""));
            World.Player.RunFor(0.5);
        }

        /// <summary>The path of the clickable part of the listed table's row.</summary>
        private static string Row(string tableId)
        {
            string[] rows = Show("ScrollTable_few").Split("prf_table_few(Clone)").Skip(1).ToArray();
            int index = Array.FindIndex(rows, r => r.Contains("ID \"" + tableId + "\""));
            Assert.True(index >= 0, "table " + tableId + " is not listed");
            return "ScrollTable_few/prf_table_few(Clone)#" + (index + 1) + "/widget/background";
        }

        /// <summary>Back to the lobby after a job that went to the table: the app opened again, with its saved login.</summary>
        private static void BackToLobby()
        {
            World.LoginToLobby("lobbyback");
        }

        [Fact]
        public void B1_MainMenuShowsTheServersGameListAndTakesTheInviteBonus()
        {
            World.Server.CreateAccount("lobbyb1", "secret01");
            World.SaveLogin("lobbyb1", "secret01");
            int before = World.ReceivedSince(0).Length;
            World.Restart();
            Assert.True(Shows("GridListGame", "prf_itemGame(Clone) \"XÓC ĐĨA\"", 30));
            Assert.True(World.InScene("MainGame"));
            string[] sent = World.ReceivedSince(before);
            Assert.Contains("CMN3", sent);
            Assert.Contains("CMN2.V2", sent);
            Assert.Contains("SBI23", sent);
            Assert.Equal(5000, CacheDataHelper.CASHINVITEFRIEND);
            Assert.Equal("19000000", NotiContent.Hotline);
        }

        [Fact]
        public void B2_XocDiaTileOpensItsStakeLevels()
        {
            int before = Count("SBI0.V2");
            EnterLobby("lobbyb2");
            Assert.True(Count("SBI0.V2") > before);
            Assert.Contains("lbl_TitleGame_few \"Phòng XÓC ĐĨA\"", Show("lbl_TitleGame_few"));
            string levels = Show("ScrollServer_few");
            Assert.True(levels.IndexOf("\"Sơ cấp\"") < levels.IndexOf("\"Trung cấp\""));
            Assert.True(levels.IndexOf("\"Cao cấp\"") < levels.IndexOf("\"VIP\""));
        }

        [Fact]
        public void B3_StakeLevelListsItsTablesAndShowsChangesWhenOpenedAgain()
        {
            EnterLobby("lobbyb3");
            Assert.Equal(TablesOf(0).Length, Show("ScrollTable_few").Split("prf_table_few(Clone)").Length - 1);
            OpenLevel(2);
            string list = Show("ScrollTable_few");
            LobbyTable[] tables = TablesOf(1);
            Assert.Equal(tables.Length, list.Split("prf_table_few(Clone)").Length - 1);
            string players = "player \"" + tables[0].Seated + "/" + tables[0].Slots + "\"";
            Assert.Contains("blind \"1K\"\n    cashin \"20K\"\n    " + players + "\n    ID \"" + tables[0].Id + "\"", list.Replace("\r", ""));

            World.Server.CreateAccount("lobbyb3s", "secret01");
            World.Server.SitAt("lobbyb3s", tables[0].Id);
            int sent = Count("SBI1");
            OpenLevel(2);
            Assert.Equal(sent + 1, Count("SBI1"));
            players = "player \"" + tables[0].Seated + "/" + tables[0].Slots + "\"";
            Assert.Contains(players + "\n    ID \"" + tables[0].Id + "\"", Show("ScrollTable_few").Replace("\r", ""));

            // Pulled down: a short pull asks nothing; one past the threshold shows the loading mark and, released, asks once.
            World.Server.CreateAccount("lobbyb3t", "secret01");
            World.Server.SitAt("lobbyb3t", tables[0].Id);
            World.Player.RunFor(1);
            sent = Count("SBI1");
            foreach (int pull in new[] { -60, -100 })
            {
                World.Run("press ScrollTable_few");
                World.Run("drag ScrollTable_few 0 " + pull);
                World.Player.RunFor(0.2);
                Assert.Equal(pull < -80, !Show("LoaddingLobby_few").Contains("no active object"));
                World.Run("release ScrollTable_few");
                World.Player.RunFor(1);
            }
            players = "player \"" + tables[0].Seated + "/" + tables[0].Slots + "\"";
            Assert.True(World.RunUntil(() => Show("ScrollTable_few").Replace("\r", "").Contains(players + "\n    ID \"" + tables[0].Id + "\"")));
            World.Player.RunFor(1);
            Assert.Equal(sent + 1, Count("SBI1"));
        }

        [Fact]
        public void B4_LockedTableIsRefusedAndAPasswordTableIsJoinedWithItsPassword()
        {
            EnterLobby("lobbyb4");
            OpenLevel(2);
            LobbyTable[] tables = TablesOf(1);
            World.Run("click " + Row(tables.First(t => t.IsLock).Id));
            Assert.True(Shows("PopupPrefab(Clone)/Content", LangHelper.GetText("table_lock")));
            World.Run("click PopupPrefab(Clone)/OKButton");

            LobbyTable guarded = tables.First(t => t.Password.Length > 0);
            World.Run("click " + Row(guarded.Id));
            World.Run("type inputPassword " + guarded.Password);
            World.Run("call LobbyViewScript.Click_OkJoinTable");
            Assert.True(World.InScene("XocDia"));
            Assert.Equal(guarded.Id, DataDispatchHelper.GetData("TableId"));
            Assert.Equal(guarded.Password, DataDispatchHelper.GetData("Password"));
            Assert.Equal(0, DataDispatchHelper.GetData("jtype"));
            BackToLobby();
        }

        [Fact]
        public void B5_QuickPlayGoesToTheFullestTableWithRoom()
        {
            EnterLobby("lobbyb5");
            int before = Count("GME6");
            World.Run("call LobbyViewScript.Click_PlayNow");
            Assert.True(World.InScene("XocDia"));
            Assert.Equal(before + 1, Count("GME6"));
            LobbyTable fullest = TablesOf(0).Where(t => !t.IsLock && t.Password.Length == 0 && t.Seated < t.Slots).OrderByDescending(t => t.Seated).First();
            Assert.Equal(fullest.Id, DataDispatchHelper.GetData("TableId"));
            Assert.Equal(2, DataDispatchHelper.GetData("jtype"));
            BackToLobby();
        }

        [Fact]
        public void B6_CreatedTableIsKeptAndTheCreatorTakenToIt()
        {
            EnterLobby("lobbyb6");
            OpenLevel(2);
            World.Run("click btn_CreateTable_lobbyFew");
            Assert.True(Shows("createTable/lstSpr_1", "\"2K\""));
            World.Player.RunFor(1);
            World.Run("click createTable/lstSpr_1");
            World.Run("type createTable/inputPassword b6pass");
            int before = Count("GME5");
            World.Run("click createTable/btnCreate");
            Assert.True(World.RunUntil(() => Count("GME5") > before));
            Assert.True(World.InScene("XocDia"));
            LobbyTable made = TablesOf(1).Last();
            Assert.Equal(2000, made.Blind);
            Assert.Equal("b6pass", made.Password);
            Assert.Equal(made.Id, DataDispatchHelper.GetData("TableId"));
            Assert.Contains("TableInfoLabel \"ID: " + made.Id + " - Blind: 2K\"", Show("TableInfoLabel"));
            BackToLobby();
        }

        [Fact]
        public void B7_SearchingATableIdJoinsItAfterAskingForItsPassword()
        {
            EnterLobby("lobbyb7");
            World.Run("call SearchIdTable.ViewSearchID");
            World.Run("type inputTableId 9999");
            World.Run("call SearchIdTable.ClickSearch");
            Assert.True(Shows("NotifyView/lbl_Content", "No such table"));

            LobbyTable guarded = TablesOf(0).First(t => t.Password.Length > 0);
            World.Run("type inputTableId " + guarded.Id);
            World.Run("call SearchIdTable.ClickSearch");
            Assert.True(Shows("NotifyView/lbl_Content", LangHelper.GetText("lobby_errorpassword")));
            World.Run("type inputPassword " + guarded.Password);
            World.Run("call LobbyViewScript.Click_OkJoinTable");
            Assert.True(World.InScene("XocDia"));
            Assert.Equal(guarded.Id, DataDispatchHelper.GetData("TableId"));
            BackToLobby();
        }

        [Fact]
        public void B8_InvitationIsShownThenDeclinedAndThenAccepted()
        {
            EnterLobby("lobbyb8");
            string tableId = TablesOf(0)[1].Id;
            World.Server.CreateAccount("lobbyb8h", "secret01");
            using (Device inviter = new Device("lobbyb8h"))
            {
                World.Server.SitAt("lobbyb8h", tableId);
                GME7_Request invite = new GME7_Request { Username = "lobbyb8", Position = 3 };
                Assert.Equal(0, inviter.Send(invite, d => new ResponseBase(d)).ErrorCode);
                Assert.True(Shows("lbl_Content", "lobbyb8h invites you to table " + tableId));
                int declined = Count("GME4");
                World.Run("click button_cancel");
                Assert.True(World.RunUntil(() => Count("GME4") > declined && !Shown("bgHide")));
                Assert.True(World.Server.Accounts["lobbyb8"].TakesInvitations);

                Assert.Equal(0, inviter.Send(invite, d => new ResponseBase(d)).ErrorCode);
                Assert.True(World.RunUntil(() => Shown("bgHide")));
                World.Run("click buttonOk");
                Assert.True(World.InScene("XocDia"));
                Assert.Equal(tableId, DataDispatchHelper.GetData("TableId"));
                Assert.Equal(1, DataDispatchHelper.GetData("jtype"));
            }
            BackToLobby();
        }

        [Fact]
        public void B9_FooterFollowsTheOnlineCountAndTheBalance()
        {
            EnterLobby("lobbyb9");
            int online = int.Parse(Show("lbl_CCU_main").Split('"')[1]);
            World.Server.CreateAccount("lobbyb9o", "secret01");
            using (new Device("lobbyb9o"))
            {
                Assert.True(Shows("lbl_CCU_main", "\"" + (online + 1) + "\""));
                Assert.Contains("\"Trực tuyến: " + (online + 1) + "\"", Show("lbl_CCU_lobby_Much"));
            }
            Assert.True(Shows("lbl_CCU_main", "\"" + online + "\""));

            World.Server.SetCash("lobbyb9", 70000, 777000, "Top-up");
            Assert.True(Shows("lbl_Money_Gold", "\"70K VP\""));
            Assert.True(Shows("lbl_Money_Silver", "\"777K\""));
            Assert.Equal(777000, ClientHelper.UserInfo.CASH_SILVER);
        }

        [Fact]
        public void B10_NotificationToJoinATableTakesTheAppToIt()
        {
            string tableId = TablesOf(0)[1].Id;
            Environment.SetEnvironmentVariable("PUSH_NOTIFICATION", "[\"Join\",\"\",\"[\\\"2\\\",\\\"XOCDIA\\\",\\\"" + tableId + "\\\"]\"]");
            try
            {
                World.LoginToLobby("lobbyb10");
                Assert.True(World.InScene("XocDia"));
                Assert.Equal(tableId, DataDispatchHelper.GetData("TableId"));
                Assert.Equal(1, DataDispatchHelper.GetData("jtype"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PUSH_NOTIFICATION", null);
            }
            BackToLobby();
        }

        [Fact]
        public void PasswordIsCheckedOnTheClientAndAWrongOneStaysInTheLobby()
        {
            EnterLobby("lobbypass");
            OpenLevel(1);
            World.Run("click " + Row(TablesOf(0).First(t => t.Password.Length > 0).Id));
            World.Run("type inputPassword wrong1");
            int before = World.ReceivedSince(0).Length;
            World.Run("call LobbyViewScript.Click_OkJoinTable");
            Assert.True(Shows("PopupPrefab(Clone)/Content", LangHelper.GetText("lobby_errorpassword")));
            World.Player.RunFor(1);
            Assert.Empty(World.ReceivedSince(before));
            Assert.Equal("MainGame", Application.loadedLevelName);
            World.Run("click PopupPrefab(Clone)/OKButton");
            World.Run("call LobbyViewScript.Click_ClosePopupPassword");
        }

        [Fact]
        public void TableListOfALevelOnAnotherServerIsAskedThereAndTheNextLevelComesBack()
        {
            GameServer other = new GameServer(0, FreePort());
            other.Start();
            other.CreateAccount("lobbyroute", "secret01");
            World.Server.MoveLevel(3, "127.0.0.1", other.Port);
            for (int level = 0; level < 3; level++)
            {
                other.MoveLevel(level, "127.0.0.1", World.Server.Port);
            }
            try
            {
                EnterLobby("lobbyroute");
                World.Run("click ScrollServer_few/prf_server_few(Clone)#4");
                Assert.True(World.RunUntil(() => { lock (other.Lock) return other.Received.Contains("SBI1"); }, 30));
                Assert.True(Shows("ScrollTable_few", "ID \"" + other.Tables.First(t => t.Level == 3).Id + "\""));
                World.Player.RunFor(1.5);
                int here = Count("SBI1");
                World.Run("click ScrollServer_few/prf_server_few(Clone)#1");
                Assert.True(World.RunUntil(() => Count("SBI1") > here, 30));
                Assert.True(Shows("ScrollTable_few", "ID \"" + TablesOf(0)[0].Id + "\""));
            }
            finally
            {
                World.Server.MoveLevel(3, null, 0);
                other.Stop();
            }
        }

        [Fact]
        public void DecliningWithNoMoreInvitationsTicksStopsThem()
        {
            EnterLobby("lobbyoptout");
            World.Server.CreateAccount("lobbyopth", "secret01");
            using (Device inviter = new Device("lobbyopth"))
            {
                World.Server.SitAt("lobbyopth", TablesOf(0)[1].Id);
                GME7_Request invite = new GME7_Request { Username = "lobbyoptout", Position = 2 };
                Assert.Equal(0, inviter.Send(invite, d => new ResponseBase(d)).ErrorCode);
                Assert.True(World.RunUntil(() => Shown("bgHide")));
                World.Run("click spr_Select");
                World.Run("click button_cancel");
                Assert.True(World.RunUntil(() => !World.Server.Accounts["lobbyoptout"].TakesInvitations));
                Assert.False(SettingHelper.Instance.INVITE_PLAY);
                Assert.NotEqual(0, inviter.Send(invite, d => new ResponseBase(d)).ErrorCode);
            }
            SettingHelper.Instance.INVITE_PLAY = true;
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
