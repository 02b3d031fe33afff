using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol.EVN;
using GameProtocol.FRI;
using GameProtocol.LGI;
using GameProtocol.MSG;
using GameProtocol.PRX;
using GameProtocol.Protocol;
using Model.Helper;
using Server;
using UnityEngine;
using Xunit;
using ParameterCode = GameProtocol.Protocol.ParameterCode;

namespace Game.Tests
{
    /// <summary>
    /// Jobs E1-E7: the inbox, the unread ticker, writing mail, the news lists, the support chat, the short-message and
    /// event-carousel pushes and the event menu, through the player and the server stand-in; then the server rules
    /// they rest on, through second devices.
    /// </summary>
    public class MailNewsSupportTests
    {
        private const string Inbox = "panel_Inbox(Clone)";
        private const string Rows = Inbox + "/ScrollItemInCate";
        private const string News = "prf_panel_News(Clone)";
        private const string Webview = "obj_Webview(Clone)";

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

        private static string Popup()
        {
            return Show("PopupPrefab(Clone)/Content");
        }

        /// <summary>Runs frames until the game has printed the text (after what it had printed before).</summary>
        private static bool Printed(int from, string text)
        {
            return World.RunUntil(() => World.Output.IndexOf(text, from, StringComparison.Ordinal) >= 0);
        }

        /// <summary>An account that is not the player's, with its name.</summary>
        private static Account Other(string username, string displayName)
        {
            World.Server.CreateAccount(username, "secret01", displayName);
            return World.Server.Accounts[username];
        }

        /// <summary>The player's account, named, logged in through the start, in MainGame.</summary>
        private static Account Login(string username, string displayName)
        {
            World.Server.CreateAccount(username, "secret01", displayName);
            World.LoginToLobby(username);
            return World.Server.Accounts[username];
        }

        /// <summary>Opens the inbox from the lobby's button and waits for the personal category's row.</summary>
        private static void OpenInbox()
        {
            World.Run("click btn_Inbox");
            Assert.True(Shows("ScrollCateInbox", "Cá nhân"));
        }

        /// <summary>The 1-based number of the row (rows of one name under NAME) whose lines show the text.</summary>
        private static int RowWith(string path, string row, string text)
        {
            int number = 0;
            string[] lines = Show(path).Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Trim() == row)
                {
                    number++;
                    for (int j = i + 1; j < lines.Length && lines[j].Length - lines[j].TrimStart().Length > lines[i].Length - lines[i].TrimStart().Length; j++)
                    {
                        if (lines[j].Contains(text))
                        {
                            return number;
                        }
                    }
                }
            }
            return 0;
        }

        [Fact]
        public void E1_InboxListsSystemAndPersonalMailReadsRepliesAndDeletes()
        {
            Other("e1fay", "Friend Fay");
            Other("e1al", "Asker Al");
            World.Server.CreateAccount("e1user", "secret01", "Ena");
            World.Server.Notify("e1user", "Bảo trì máy chủ", "Máy chủ bảo trì từ 23:00 đến 23:30.");
            using (Device fay = new Device("e1fay"))
            using (Device al = new Device("e1al"))
            {
                Assert.Equal(0, fay.Send(new PRX109_Request { Path = "", Function = "send_inbox", Username = new[] { "e1user" }, Title = "", Content = "Chào Ena, chơi một ván không?" }, d => new PRX109_Response(d)).ErrorCode);
                Assert.Equal(0, al.Send(new FRI1_Request { Uname = "e1user" }, d => new FRI1_Response(d)).ErrorCode);
                Account me = Login("e1user", "Ena");
                OpenInbox();
                Assert.True(Shows(Rows, "Chào mừng bạn đến với Xóc Đĩa!"));
                Assert.Contains("\"Hệ thống (", Show("ScrollCateInbox"));

                int printed = World.Output.Length;
                World.Run("click " + Rows + "/prf_msg_system(Clone)#" + RowWith(Rows, "prf_msg_system(Clone)", "Chào mừng bạn"));
                Assert.True(Printed(printed, "UniWebView: show " + World.Server.WebUrl + "news/a1"));
                Assert.Contains("CHÀO MỪNG BẠN ĐẾN VỚI XÓC ĐĨA!...", Show(Webview + "/Title"));
                World.Run("call PromotionWebViewScript.Back_Click");

                Assert.True(Retry("click prf_CateInbox(Clone)#2/widget", () => Show(Rows).Contains("Friend Fay[-]: Chào Ena")));
                Assert.True(Shows("ScrollCateInbox", "\"Cá nhân (3)\""));
                Assert.Contains("[e6cb7a]Asker Al[-]: Asker Al wants to be your friend", Show(Rows));
                World.Run("click " + Rows + "/prf_msg_user(Clone)#2");
                Assert.True(Shows("ScrollInboxDetail", "[e6cb7a]Friend Fay:[-] Chào Ena, chơi một ván không?"));
                Assert.Contains("\"FRIEND FAY\"", Show("lbl_UserSendInbox"));
                Assert.True(Shows("ScrollCateInbox", "\"Cá nhân (2)\""));

                World.Run("call InboxViewScript.Click_ReplyMessage");
                World.Run("type reply/InputMessgae Được, vào bàn 1001 nhé");
                World.Run("call ReplyInboxView.ClickSendMail");
                Assert.Equal("Được, vào bàn 1001 nhé", new PRX109_Push(fay.WaitEvent("PRX109")).Message);
                Assert.True(Shows(Rows, "[e6cb7a]Friend Fay[-]: Được, vào bàn 1001 nhé"));
                Assert.Equal(new[] { "e1fay", "e1user" }, me.Mails.Single(m => m.Player == "e1fay").Talk.Select(t => t.Uname));

                World.Run("click " + Rows + "/prf_msg_system(Clone)");
                Assert.True(Shows(Webview + "/LabelContent", "Máy chủ bảo trì từ 23:00 đến 23:30."));
                Assert.Contains("\"BẢO TRÌ MÁY CHỦ\"", Show(Webview + "/Title"));
                World.Run("call PromotionWebViewScript.Back_Click");
                World.Run("click " + Rows + "/prf_msg_system(Clone)/deleteBtn");
                Assert.True(World.RunUntil(() => Popup().Contains("Bạn có chắc muốn xóa tin nhắn này?")));
                World.Run("click PopupPrefab(Clone)/OKButton");
                Assert.True(World.RunUntil(() => me.Mails.Count == 1));
                Assert.True(World.RunUntil(() => !Show(Rows).Contains("prf_msg_system(Clone)")));

                World.Run("click btnDeleteAllPersonalInbox");
                Assert.True(World.RunUntil(() => Popup().Contains("Bạn có chắc muốn xóa tất cả tin nhắn?")));
                World.Run("click PopupPrefab(Clone)/OKButton");
                Assert.True(World.RunUntil(() => me.Mails.Count == 0 && me.FriendRequests.Count == 0));
                Assert.True(World.RunUntil(() => Show(Rows).Trim() == "ScrollItemInCate"));
                World.Run("call InboxViewScript.CloseInbox");
            }
        }

        [Fact]
        public void E2_TickerShowsTheAnnouncementsAndCountsWhatIsUnread()
        {
            World.Server.Announce("Giải đấu Xóc Đĩa tháng này bắt đầu!");
            Other("e2sam", "Sender Sam");
            World.Server.CreateAccount("e2user", "secret01", "Eli");
            int announcements;
            using (Device sam = new Device("e2sam"))
            {
                announcements = sam.Send(new PRX_ANNSINCATE_Request { Path = "", Function = "get_list_announce", Username = "", CId = GameServer.SystemCate, Number = 20 }, d => new PRX_ANNSINCATE_Response(d)).Total;
                sam.Send(new PRX109_Request { Path = "", Function = "send_inbox", Username = new[] { "e2user" }, Title = "", Content = "Xin chào" }, d => new PRX109_Response(d));
            }
            Login("e2user", "Eli");
            Assert.True(Shows("NotiContent/Content", "[-] Giải đấu Xóc Đĩa tháng này bắt đầu!"));
            Assert.Contains("Chào mừng bạn đến với Xóc Đĩa!", Show("NotiContent/Content"));
            Assert.True(Shows("EffectInitialize/spr_numhot", "\"" + (announcements + 1) + "\""));

            OpenInbox();
            Assert.True(Shows(Rows, "Giải đấu Xóc Đĩa"));
            World.Run("click " + Rows + "/prf_msg_system(Clone)#" + RowWith(Rows, "prf_msg_system(Clone)", "Giải đấu Xóc Đĩa"));
            World.Run("call PromotionWebViewScript.Back_Click");
            World.Run("call InboxViewScript.CloseInbox");
            Assert.True(Shows("EffectInitialize/spr_numhot", "\"" + announcements + "\""));

            int printed = World.Output.Length;
            World.Run("call NotiContent.CallOtt");
            Assert.True(Printed(printed, "OpenURL: 19000000"));
        }

        [Fact]
        public void E3_MailToOneFriendAndToSeveralFriends()
        {
            Other("e3ann", "Ann Anh");
            Other("e3bao", "Bao Bảo");
            World.Server.CreateAccount("e3user", "secret01", "Ed");
            World.Server.MakeFriends("e3user", "e3ann");
            World.Server.MakeFriends("e3user", "e3bao");
            using (Device ann = new Device("e3ann"))
            using (Device bao = new Device("e3bao"))
            {
                Login("e3user", "Ed");
                // A mail begun to Bao and closed unsent goes to no one.
                World.Run("call ProfileViewScript.OpenProfile e3bao");
                Assert.True(Shows("ProfileViewScript/lbl_UserName", "e3bao"));
                World.Run("call ProfileViewScript.Click_SendMail");
                World.Run("call ReplyInboxView.CloseReply");
                World.Run("call ProfileViewScript.OpenProfile e3ann");
                Assert.True(Shows("ProfileViewScript/lbl_UserName", "e3ann"));
                World.Run("call ProfileViewScript.Click_SendMail");
                World.Run("type reply/InputMessgae Tối nay chơi không?");
                World.Run("call ReplyInboxView.ClickSendMail");
                Assert.True(Shows("NotifyView/lbl_Content", "Gửi tin nhắn thành công."));
                PRX109_Push one = new PRX109_Push(ann.WaitEvent("PRX109"));
                Assert.Equal("e3user", one.Username);
                Assert.Equal("Ed", one.DisplayName);
                Assert.Equal("Tối nay chơi không?", one.Message);

                OpenInbox();
                World.Run("call InboxViewScript.Click_OpenCreateMail");
                World.Run("call ReplyInboxView.OpeFindUser");
                Assert.True(Shows("reply/scrollView", "Bao Bảo"));
                Assert.Contains("Ann Anh", Show("reply/scrollView"));
                Assert.True(Retry("call ReplyInboxView.Click_SelectAll", () => Show("reply/btn_selectall").Contains("Bỏ chọn tất cả")));
                World.Run("call ReplyInboxView.Click_Done");
                Assert.True(Shows("reply/inputPlayers", "[Ann Anh, Bao Bảo]"));
                World.Run("type reply/InputMessgae Cả nhà vào bàn 1002 nhé");
                World.Run("call ReplyInboxView.ClickSendMail");
                Assert.True(Shows("NotifyView/lbl_Content", "Gửi tin nhắn thành công."));
                Assert.Equal("Cả nhà vào bàn 1002 nhé", new PRX109_Push(bao.WaitEvent("PRX109")).Message);
                Assert.True(World.RunUntil(() => ann.Pushes("PRX109") == 2));
                Assert.Equal(new[] { "Tối nay chơi không?", "Cả nhà vào bàn 1002 nhé" },
                    World.Server.Accounts["e3ann"].Mails.Single().Talk.Select(t => t.Message));
                World.Run("call InboxViewScript.CloseInbox");
            }
        }

        [Fact]
        public void E4_BothNewsListsShowTheirNewsAndOpenTheirPages()
        {
            string id = World.Server.AddNews(GameServer.Promotions, "Khuyến mãi E4: nạp thẻ tặng 50%");
            Login("e4user", "Eva");

            World.Run("click EventButton");
            World.Run("click KmButton");
            Assert.True(Shows(News + "/ScrollItemInCate", "Nạp lần đầu: tặng 100% giá trị gói"));
            Assert.Contains("\"KHUYẾN MÃI\"", Show(News + "/lbl_tittle"));
            Assert.Contains("Khuyến mãi E4: nạp thẻ tặng 50%", Show(News + "/ScrollItemInCate"));
            int printed = World.Output.Length;
            World.Run("click " + News + "/ScrollItemInCate/prf_msg_system(Clone)#1");
            Assert.True(Printed(printed, "UniWebView: show " + World.Server.WebUrl + "news/" + id));
            Assert.Contains("\"KHUYẾN MÃI E4: NẠP THẺ TẶNG 50...\"", Show(Webview + "/Title"));
            World.Run("call PromotionWebViewScript.Back_Click");
            World.Run("call NewsViewScript.CloseList");

            World.Run("click EventButton");
            World.Run("click KhmmButton");
            Assert.True(Shows(News + "/ScrollItemInCate", "Chúc mừng những người chơi may mắn của tuần"));
            Assert.DoesNotContain("Khuyến mãi E4", Show(News + "/ScrollItemInCate"));
            Assert.Contains("\"KHÁCH HÀNG MAY MẮN\"", Show(News + "/lbl_tittle"));
            World.Run("call NewsViewScript.CloseList");
        }

        [Fact]
        public void E5_SupportChatShowsTheQuestionsTheAnswerComesToTheInboxAndTheContactsOpen()
        {
            Account me = Login("e5user", "Em");
            World.Run("call DropdownMenuView.HelpItemClick");
            Assert.Contains(LangHelper.GetText("home_help_guide_content_xocdia"), Show("HelpView/GuideText"));
            World.Run("type InputChat Làm sao để đổi bạc?");
            World.Run("click BtnSendChat");
            string said = "[f4d08a]" + ClientHelper.UserInfo.DISPLAY_NAME + ":[-] ";
            Assert.True(Shows("HelpView/DisplayChat", said + "Làm sao để đổi bạc?"));
            Assert.Contains("Xin chào! Bạn cần hỗ trợ gì?", Show("HelpView/DisplayChat"));
            World.Run("type InputChat Cảm ơn");
            World.Run("click BtnSendChat");
            Assert.True(Shows("HelpView/DisplayChat", said + "Làm sao để đổi bạc?\n" + said + "Cảm ơn"));
            Assert.Equal(new[] { "Làm sao để đổi bạc?", "Cảm ơn" }, me.Questions);

            int printed = World.Output.Length;
            foreach (string contact in new[] { "Contact_Viber", "Contact_Phone", "Contact_Facebook", "Contact_Email", "Contact_Web" })
            {
                World.Run("click " + contact);
            }
            string opened = World.Output.Substring(printed);
            Assert.Contains("Android: open market://details?id=com.viber.voip", opened);
            Assert.Contains("OpenURL: tel://+10000000000", opened);
            Assert.Contains("OpenURL: https://www.facebook.com/examplegamepage/", opened);
            Assert.Contains("Android: open mailto:support@gamesite.example (no e-mail app)", opened);
            Assert.Contains("OpenURL: http://www.gamesite.example", opened);

            OpenInbox();
            Assert.True(Retry("click prf_CateInbox(Clone)#2/widget", () => Show(Rows).Contains("Hỗ trợ: đã nhận câu hỏi #1")));
            World.Run("click " + Rows + "/prf_msg_system(Clone)#" + RowWith(Rows, "prf_msg_system(Clone)", "câu hỏi #1"));
            Assert.True(Shows(Webview + "/LabelContent", "Support received your question #1: \"Làm sao để đổi bạc?\""));
            World.Run("call PromotionWebViewScript.Back_Click");
            World.Run("call InboxViewScript.CloseInbox");

            World.Restart();
            Assert.True(World.InScene("MainGame"));
            World.Run("call DropdownMenuView.HelpItemClick");
            World.Run("click Tab 2");
            Assert.True(Shows("HelpView/DisplayChat", said + "Làm sao để đổi bạc?\n" + said + "Cảm ơn"));
        }

        [Fact]
        public void E6_TheEventCarouselAfterLoginAndAShortMessageAreShown()
        {
            string id = World.Server.AddNews(GameServer.Promotions, "Sự kiện E6: quà nạp lần hai");
            Login("e6user", "Evi");
            Assert.True(Shows("EVN1EventViewScript/CenterOnChild", "Sự kiện E6: quà nạp lần hai"));
            Assert.Contains("\"Vòng quay may mắn\"", Show("EVN1EventViewScript/CenterOnChild"));
            Assert.Contains("Child2 \"Xem\"", Show("EVN1EventViewScript/CenterOnChild"));
            int printed = World.Output.Length;
            World.Run("click EVN1Prefab(Clone)#" + RowWith("EVN1EventViewScript/CenterOnChild", "EVN1Prefab(Clone)", "Sự kiện E6"));
            Assert.True(Printed(printed, "UniWebView: show " + World.Server.WebUrl + "news/" + id));
            Assert.Contains("\"SỰ KIỆN E6: QUÀ NẠP LẦN HAI\"", Show(Webview + "/Title"));
            World.Run("call PromotionWebViewScript.Back_Click");
            World.Run("click EVN1EventViewScript/ExitButton");

            World.Server.SendShortMessage("e6user", "Máy chủ bảo trì lúc 23:00.", 2);
            Assert.True(World.RunUntil(() => Popup().Contains("Máy chủ bảo trì lúc 23:00.")));
            Assert.Contains("\"Thông báo\"", Show("PopupPrefab(Clone)/Tittle"));
            Assert.True(World.RunUntil(() => !Show("PopupPrefab(Clone)").Contains("BgHide")));
        }

        [Fact]
        public void E7_EventMenuShowsEveryEventOnItsButtonWithItsBadges()
        {
            Other("e7sam", "Sam");
            Account me = Login("e7user", "Evan");
            World.Server.RunEvent("e_ms", false);
            try
            {
                World.Run("click EventButton");
                Assert.True(Shows("EvenButtonViewScript/Button7Days", "\"Quà 7 ngày\""));
                Assert.Contains("\"Khách hàng may mắn\"", Show("EvenButtonViewScript/KhmmButton"));
                Assert.Contains("\"Xu miễn phí\"", Show("EvenButtonViewScript/ButtonFreeCoin"));
                Assert.Contains("\"Khuyến mãi\"", Show("EvenButtonViewScript/KmButton"));
                Assert.Contains("\"Hộp thư\"", Show("EvenButtonViewScript/InboxButton"));
                Assert.Contains("LuckyDayReachable", Show("EvenButtonViewScript"));
                Assert.Equal(0.5f, GameObject.Find("ButtonMission").transform.GetChild(2).GetComponent<UILabel>().alpha);
                Assert.Equal(1f, GameObject.Find("ButtonLucky").transform.GetChild(2).GetComponent<UILabel>().alpha);
                int sent = World.ReceivedCount;
                World.Run("click EvenButtonViewScript/KmButton");
                Assert.True(World.RunUntil(() => World.ReceivedSince(sent).Contains("EVN7")));
                Assert.True(World.RunUntil(() => !Show("EvenButtonViewScript").Contains("ColliderObject")));
                World.Run("call NewsViewScript.CloseList");

                World.Server.TakeEvent("e7user", "e_lk");
                using (Device sam = new Device("e7sam"))
                {
                    sam.Send(new PRX109_Request { Path = "", Function = "send_inbox", Username = new[] { "e7user" }, Title = "", Content = "Hi" }, d => new PRX109_Response(d));
                }
                World.Run("call NotiContent.RefreshContent");
                Assert.True(World.RunUntil(() => Show("EffectInitialize/spr_numhot").Contains("spr_numhot \"")));
                string unread = Show("EffectInitialize/spr_numhot").Split('"')[1];
                World.Run("click EventButton");
                Assert.True(World.RunUntil(() => !Show("EvenButtonViewScript").Contains("LuckyDayReachable")));
                Assert.Contains("InboxNumber \"" + unread + "\"", Show("EvenButtonViewScript"));
                Assert.Equal(1, me.Mails.Count);
                World.Run("click EvenButtonViewScript/ColliderObject");
            }
            finally
            {
                World.Server.RunEvent("e_ms", true);
            }
        }

        [Fact]
        public void AMailPushedWhileTheInboxIsOpenShowsOnThePersonalList()
        {
            Other("pushfrom", "Pusher");
            Login("pushto", "Target");
            OpenInbox();
            Assert.True(Retry("click prf_CateInbox(Clone)#2/widget", () => Show("lbl_NoResulft").Contains("Không có tin nhắn trong mục Cá nhân")));
            using (Device from = new Device("pushfrom"))
            {
                from.Send(new PRX109_Request { Path = "", Function = "send_inbox", Username = new[] { "pushto" }, Title = "", Content = "Mới gửi" }, d => new PRX109_Response(d));
            }
            Assert.True(World.RunUntil(() => Popup().Contains("[e6cb7a]Pusher[-]: Mới gửi")));
            World.Run("click PopupPrefab(Clone)/CancelButton");
            World.Run("click prf_CateInbox(Clone)#1/widget");
            Assert.True(Retry("click prf_CateInbox(Clone)#2/widget", () => Show(Rows).Contains("[e6cb7a]Pusher[-]: Mới gửi")));
            World.Run("call InboxViewScript.CloseInbox");
        }

        [Fact]
        public void ANewMailAfterAReplyFromTheInboxLeavesTheRepliedRowAlone()
        {
            Other("replyfrom", "Replied Rex");
            Other("replynew", "New Nga");
            World.Server.CreateAccount("replyuser", "secret01", "Ray");
            World.Server.MakeFriends("replyuser", "replynew");
            using (Device rex = new Device("replyfrom"))
            {
                rex.Send(new PRX109_Request { Path = "", Function = "send_inbox", Username = new[] { "replyuser" }, Title = "", Content = "Hỏi nhé" }, d => new PRX109_Response(d));
            }
            Login("replyuser", "Ray");
            OpenInbox();
            Assert.True(Retry("click prf_CateInbox(Clone)#2/widget", () => Show(Rows).Contains("Replied Rex[-]: Hỏi nhé")));
            World.Run("click " + Rows + "/prf_msg_user(Clone)");
            Assert.True(Shows("ScrollInboxDetail", "Hỏi nhé"));
            World.Run("call InboxViewScript.Click_ReplyMessage");
            World.Run("type reply/InputMessgae Trả lời đây");
            World.Run("call ReplyInboxView.ClickSendMail");
            Assert.True(Shows(Rows, "[e6cb7a]Replied Rex[-]: Trả lời đây"));

            World.Run("call InboxViewScript.Click_OpenCreateMail");
            World.Run("call ReplyInboxView.OpeFindUser");
            Assert.True(Shows("reply/scrollView", "New Nga"));
            Assert.True(Retry("call ReplyInboxView.Click_SelectAll", () => Show("reply/btn_selectall").Contains("Bỏ chọn tất cả")));
            World.Run("call ReplyInboxView.Click_Done");
            World.Run("type reply/InputMessgae Thư mới");
            World.Run("call ReplyInboxView.ClickSendMail");
            Assert.True(World.RunUntil(() => World.Server.Accounts["replynew"].Mails.Count == 1));
            World.Player.RunFor(0.5);
            Assert.Contains("[e6cb7a]Replied Rex[-]: Trả lời đây", Show(Rows));
            Assert.DoesNotContain("Thư mới", Show(Rows));
            World.Run("call InboxViewScript.CloseInbox");
        }

        [Fact]
        public void MailGoesToEveryReceiverOrToNoneAndOnlyItsOwnerReadsIt()
        {
            Account a = Other("mailrulea", "A");
            Account b = Other("mailruleb", "B");
            Account c = Other("mailrulec", "C");
            using (Device da = new Device("mailrulea"))
            using (Device db = new Device("mailruleb"))
            {
                Func<string[], string, PRX109_Response> send = (to, text) =>
                    da.Send(new PRX109_Request { Path = "", Function = "send_inbox", Username = to, Title = "", Content = text }, d => new PRX109_Response(d));
                Assert.Equal("No player nobody", send(new[] { "mailruleb", "nobody" }, "hi").ErrorMsg);
                Assert.Equal("You cannot write to yourself", send(new[] { "mailrulea" }, "hi").ErrorMsg);
                Assert.Equal("Write a message first", send(new[] { "mailruleb" }, "  ").ErrorMsg);
                Assert.Equal("Choose who gets the message", send(new string[0], "hi").ErrorMsg);
                Assert.Empty(b.Mails);
                Assert.Empty(a.Mails);

                Assert.Equal(0, send(new[] { "mailruleb", "MailRuleC" }, "one").ErrorCode);
                Assert.Equal(0, db.Send(new PRX109_Request { Path = "", Function = "send_inbox", Username = new[] { "mailrulea" }, Title = "", Content = "two" }, d => new PRX109_Response(d)).ErrorCode);
                PRX109_Push pushed = new PRX109_Push(db.WaitEvent("PRX109"));
                Assert.Equal("mailrulea", pushed.Username);
                Assert.Equal("one", pushed.Message);
                Assert.Single(c.Mails);

                Func<Device, string, PRX_ANNSINCATE_Response> list = (device, user) =>
                    device.Send(new PRX_ANNSINCATE_Request { Path = "", Function = "get_list_announce", Username = user, CId = GameServer.PersonalCate, Number = 20 }, d => new PRX_ANNSINCATE_Response(d));
                PRX_ANNSINCATE_Response mine = list(da, "mailrulea");
                Assert.Equal(new[] { "two", "one" }, mine.Anns.Select(r => r.Title));
                Assert.Equal(new[] { 0, 1 }, mine.Anns.Select(r => r.Status));
                Assert.Equal(1, mine.Total);
                Assert.Equal(new[] { "B", "C" }, mine.Anns.Select(r => r.DisplayName));
                Assert.Equal("Not your inbox", list(db, "mailrulea").ErrorMsg);

                Annoucement thread = mine.Anns[0];
                Func<Device, string, PRX_ANNSDETAIL_Response> read = (device, user) =>
                    device.Send(new PRX_ANNSDETAIL_Request { Path = "", Function = "get_detail_announce", Username = user, CId = thread.Id, NumGet = 20 }, d => new PRX_ANNSDETAIL_Response(d));
                Assert.Equal("No such message", read(db, "mailruleb").ErrorMsg);
                Assert.Equal(new[] { "A:one", "B:two" }, read(da, "mailrulea").Talkings.Select(t => t.DisplayName + ":" + t.Message));
                Assert.Equal(0, list(da, "mailrulea").Total);
                Assert.Equal(0, list(db, "mailruleb").Total);
                Assert.Equal(0, c.Mails.Single().Status);
            }
        }

        [Fact]
        public void DeletingRemovesOneRowOrEveryPersonalRowAndADeletedRequestIsDeclined()
        {
            Account owner = Other("delowner", "Owner");
            Other("delasker", "Asker");
            Other("delother", "Other");
            World.Server.Notify("delowner", "Một", "1");
            World.Server.Notify("delowner", "Hai", "2");
            using (Device device = new Device("delowner"))
            using (Device asker = new Device("delasker"))
            using (Device other = new Device("delother"))
            {
                Assert.Equal(0, asker.Send(new FRI1_Request { Uname = "delowner" }, d => new FRI1_Response(d)).ErrorCode);
                Func<Device, string, string, string, PRX117_Response> delete = (d, function, user, id) =>
                    d.Send(new PRX117_Request { Function = function, Username = user, CId = id }, r => new PRX117_Response(r));
                Annoucement[] rows = device.Send(new PRX_ANNSINCATE_Request { Path = "", Function = "get_list_announce", Username = "delowner", CId = GameServer.PersonalCate, Number = 20 }, d => new PRX_ANNSINCATE_Response(d)).Anns;
                Assert.Equal(new[] { 3, 0, 0 }, rows.Select(r => r.Type));

                Assert.Equal("Not your inbox", delete(other, "delete_inbox", "delowner", rows[1].Id).ErrorMsg);
                Assert.Equal("No such message", delete(other, "delete_inbox", "delother", rows[1].Id).ErrorMsg);
                Assert.Equal("No inbox function empty_inbox", delete(device, "empty_inbox", "delowner", rows[1].Id).ErrorMsg);
                Assert.Equal(0, delete(device, "delete_inbox", "delowner", rows[1].Id).ErrorCode);
                Assert.Equal(new[] { "Một" }, owner.Mails.Select(m => m.Title.Substring(22)));
                Assert.Equal(0, delete(device, "delete_inbox", "delowner", rows[0].Id).ErrorCode);
                Assert.Empty(owner.FriendRequests);
                Assert.Empty(owner.Friends);

                Assert.Equal(0, asker.Send(new FRI1_Request { Uname = "delowner" }, d => new FRI1_Response(d)).ErrorCode);
                Assert.Equal("Only personal messages can be deleted", delete(device, "delete_all_inbox", "delowner", GameServer.SystemCate).ErrorMsg);
                Assert.Equal(0, delete(device, "delete_all_inbox", "delowner", GameServer.PersonalCate).ErrorCode);
                Assert.Empty(owner.Mails);
                Assert.Empty(owner.FriendRequests);
            }
        }

        [Fact]
        public void EventBadgesFollowTheAccountsMailNewsAndRewards()
        {
            Account account = Other("badges01", "Badges");
            Other("badges02", "Writer");
            using (Device device = new Device("badges01"))
            {
                Func<Dictionary<string, SuKienKhungGame>> events = () =>
                    device.Send(new EVN0_Request(), d => new EVN0_Response(d)).Events.ToDictionary(e => e.EventId);
                Dictionary<string, SuKienKhungGame> first = events();
                Assert.Equal(new[] { "e_lk", "e_ms", "e_7d", "e_fc", "e_ev", "e_km", "e_khmm" }, first.Keys);
                Assert.True(first.Values.All(e => e.Available));
                Assert.False(first["e_ev"].Reach);
                Assert.True(first["e_km"].Reach);
                Assert.True(first["e_lk"].Reach);

                using (Device writer = new Device("badges02"))
                {
                    writer.Send(new PRX109_Request { Path = "", Function = "send_inbox", Username = new[] { "badges01" }, Title = "", Content = "hi" }, d => new PRX109_Response(d));
                }
                device.Send(new EVN7_Request(), d => new EVN7_Response(d));
                World.Server.TakeEvent("badges01", "e_lk");
                World.Server.RunEvent("e_fc", false);
                try
                {
                    Dictionary<string, SuKienKhungGame> second = events();
                    Assert.True(second["e_ev"].Reach);
                    Assert.False(second["e_km"].Reach);
                    Assert.True(second["e_khmm"].Reach);
                    Assert.False(second["e_lk"].Reach);
                    Assert.True(second["e_lk"].Available);
                    Assert.False(second["e_fc"].Available);
                    Assert.False(second["e_fc"].Reach);

                    World.Server.AddNews(GameServer.Promotions, "Tin mới");
                    device.Send(new PRX_ANNSDETAIL_Request { Path = "", Function = "get_detail_announce", Username = "badges01", CId = account.Mails.Single().Id, NumGet = 20 }, d => new PRX_ANNSDETAIL_Response(d));
                    Dictionary<string, SuKienKhungGame> third = events();
                    Assert.True(third["e_km"].Reach);
                    Assert.False(third["e_ev"].Reach);
                }
                finally
                {
                    World.Server.RunEvent("e_fc", true);
                }
            }
        }

        [Fact]
        public void TheCarouselComesOncePerLoginWithAWebViewForEachPromotion()
        {
            Other("carousel1", "Carousel");
            Func<Device, EVN1_Push.EventPush[]> enter = device =>
            {
                device.Send(new PRX_ANNSCATE_Request { Path = "", Function = "" }, d => new PRX_ANNSCATE_Response(d));
                device.Send(new PRX_ANNSCATE_Request { Path = "", Function = "" }, d => new PRX_ANNSCATE_Response(d));
                Assert.Single(device.Events, e => (string)e[(byte)ParameterCode.CodeRun] == "EVN1");
                return new EVN1_Push(device.WaitEvent("EVN1")).Events;
            };
            using (Device first = new Device("carousel1"))
            {
                EVN1_Push.EventPush[] items = enter(first);
                Assert.Equal(new[] { "e_lk", "e_7d" }, items.Take(2).Select(i => i.EventId));
                EVN1_Push.EventPush promotion = items.Single(i => i.EventId == "km1");
                Assert.Equal(World.Server.WebUrl + "news/km1.png|" + World.Server.WebUrl + "news/km1", promotion.Extra.Url);
                Assert.Equal("Nạp lần đầu: tặng 100% giá trị gói", promotion.Extra.Desc);
            }
            using (Device second = new Device("carousel1"))
            {
                Assert.NotEmpty(enter(second));
            }
        }

        [Fact]
        public void SupportKeepsTheQuestionsAndAcknowledgesEachInTheInbox()
        {
            Account account = Other("support01", "Asker");
            using (Device device = new Device("support01"))
            {
                Func<string, MSG11_Response> ask = text => device.Send(new MSG11_Request { SendMsg = text }, d => new MSG11_Response(d));
                Assert.Empty(ask("").Chats);
                Assert.Equal(new[] { "Nạp thẻ bị lỗi" }, ask("  Nạp thẻ bị lỗi ").Chats.Select(c => c.Content));
                Assert.Equal("A question can be at most 500 characters long", ask(new string('x', 501)).ErrorMsg);
                MSG11_Response second = ask("Mã thẻ 123");
                Assert.Equal("MSG11", second.CodeRun);
                Assert.Equal(new[] { "Nạp thẻ bị lỗi", "Mã thẻ 123" }, second.Chats.Select(c => c.Content));
                Assert.All(second.Chats, c => Assert.Equal("support01", c.Username));
                Assert.Equal(new[] { "Hỗ trợ: đã nhận câu hỏi #1", "Hỗ trợ: đã nhận câu hỏi #2" }, account.Mails.Select(m => m.Title.Substring(22)));
                Assert.Equal("Support received your question #2: \"Mã thẻ 123\". The answer will come to this inbox.", account.Mails[1].Talk.Single().Message);
                Assert.All(account.Mails, m => Assert.Equal(0, m.Status));
            }
        }

        [Fact]
        public void ADatedTitleLosesExactlyItsDateWhereTheClientCutsIt()
        {
            string title = GameServer.Dated(new DateTime(2024, 3, 9), "Bảo trì");
            Assert.Equal("[e6cb7a]09/03/2024[-] Bảo trì", title);
            Assert.Equal("Bảo trì", title.Substring(22));
        }
    }
}
