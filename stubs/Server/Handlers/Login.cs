// Part of the game server stand-in: the version check, the language, and the accounts — login,
// register with a captcha, guest and Facebook accounts, re-login after a reconnect, logout, and
// the LGI-1 push to the older connection when an account logs in a second time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using GameProtocol.FRI;
using GameProtocol.LGI;
using GameProtocol.Protocol;
using GameProtocol.UDT;

namespace Server
{
    public partial class GameServer
    {
        private static readonly Regex UsernameRule = new Regex("^[a-zA-Z0-9._]{4,20}$");

        /// <summary>Accounts made for a device token (guest play) or a Facebook id.</summary>
        private readonly Dictionary<string, Account> linkedAccounts = new Dictionary<string, Account>();

        /// <summary>Creates an account; false when the name is taken.</summary>
        public bool CreateAccount(string username, string password, string displayName = null)
        {
            lock (Lock)
            {
                if (Accounts.ContainsKey(username))
                {
                    return false;
                }
                Accounts[username] = new Account { Username = username.ToLowerInvariant(), Password = password, DisplayName = displayName ?? username };
                return true;
            }
        }

        /// <summary>The captcha last drawn (the server prints it too).</summary>
        public string LastCaptcha { get; private set; }

        /// <summary>Forgets every login session: a re-login with LGI3 fails.</summary>
        public void ExpireSessions()
        {
            lock (Lock)
            {
                foreach (Account account in Accounts.Values)
                {
                    account.SessionId = null;
                }
            }
        }

        [Code("UDT0")]
        private MessageBase Udt0(Session session, Dictionary<byte, object> data)
        {
            return new UDT0_Response { IsAppFullFunction = true, BundleUrl = WebUrl + "bundle/AssetBundle_XocDia_Android.unity3d" };
        }

        [Web("bundle")]
        private byte[] Bundle(HttpListenerRequest request)
        {
            return request.Url.AbsolutePath.Contains("AssetBundle_XocDia") ? new byte[1024] : null;
        }

        [Code("UDT2")]
        private MessageBase Udt2(Session session, Dictionary<byte, object> data)
        {
            session.Language = Read<UDT2_Request>(data).Lang;
            return new UDT2_Response();
        }

        [Code("LGI0")]
        private MessageBase Lgi0(Session session, Dictionary<byte, object> data)
        {
            LGI0_Request request = Read<LGI0_Request>(data);
            Account account;
            if (request.Username == null || !Accounts.TryGetValue(request.Username, out account) || account.Password != request.Password)
            {
                return Fail(new LGI0_Response(), "Wrong username or password");
            }
            foreach (Session other in SessionsOf(account).Where(s => s != session))
            {
                other.Push(new LGI_1_Push { uname = account.Username, Message = "Your account has logged in on another device" });
                other.Account = null;
            }
            session.Account = account;
            account.SessionId = Guid.NewGuid().ToString("N");
            return new LGI0_Response { SessionId = account.SessionId, DisplayName = account.DisplayName, CashGold = account.Gold, CashSilver = account.Silver };
        }

        [Code("LGI1")]
        private MessageBase Lgi1(Session session, Dictionary<byte, object> data)
        {
            if (session.Account != null)
            {
                session.Account.SessionId = null;
                session.Account = null;
            }
            return new LGI1_Response();
        }

        [Code("LGI9")]
        private MessageBase Lgi9(Session session, Dictionary<byte, object> data)
        {
            session.Captcha = LastCaptcha = random.Next(1000, 10000).ToString();
            Console.WriteLine("Server: captcha " + session.Captcha);
            return new LGI9_Response { CaptchaUrl = WebUrl + "captcha/" + Guid.NewGuid().ToString("N") + ".png" };
        }

        [Web("captcha")]
        private byte[] CaptchaImage(HttpListenerRequest request)
        {
            return WebServer.BlankPng;
        }

        [Code("LGI2")]
        private MessageBase Lgi2(Session session, Dictionary<byte, object> data)
        {
            LGI2_Request request = Read<LGI2_Request>(data);
            if (session.Captcha == null || !string.Equals(session.Captcha, request.Captcha, StringComparison.OrdinalIgnoreCase))
            {
                return Fail(new LGI2_Response(), "Wrong captcha");
            }
            session.Captcha = null;
            if (request.Username == null || !UsernameRule.IsMatch(request.Username) || string.IsNullOrEmpty(request.Password))
            {
                return Fail(new LGI2_Response(), "Username must be 4-20 letters, digits, dots or underscores");
            }
            if (!CreateAccount(request.Username, request.Password))
            {
                return Fail(new LGI2_Response(), "Username is taken");
            }
            return new LGI2_Response();
        }

        [Code("LGI3")]
        private MessageBase Lgi3(Session session, Dictionary<byte, object> data)
        {
            LGI3_Request request = Read<LGI3_Request>(data);
            Account account;
            if (request.Username == null || request.Session == null || !Accounts.TryGetValue(request.Username, out account) || account.SessionId != request.Session)
            {
                return Fail(new LGI3_Response(), "Session expired");
            }
            session.Account = account;
            return new LGI3_Response { Session = account.SessionId, CashGold = account.Gold, CashSilver = account.Silver, Avatar = account.Avatar, GameId = account.GameId, TableId = account.TableId };
        }

        [Code("LGI5")]
        private MessageBase Lgi5(Session session, Dictionary<byte, object> data)
        {
            LGI5_Request request = Read<LGI5_Request>(data);
            Account account = Linked("device:" + request.Token, "guest", null);
            return new LGI5_Response { Username = account.Username, Password = account.Password };
        }

        [Code("LGI6")]
        private MessageBase Lgi6(Session session, Dictionary<byte, object> data)
        {
            LGI6_Request request = Read<LGI6_Request>(data);
            if (request.Profile == null || string.IsNullOrEmpty(request.Profile.Id))
            {
                return Fail(new LGI6_Response(), "No Facebook profile");
            }
            Account account = Linked("facebook:" + request.Profile.Id, "fb", request.Profile.Name);
            account.Avatar = request.Profile.Avatar ?? account.Avatar;
            return new LGI6_Response { Username = account.Username, Password = account.Password };
        }

        [Code("FRI7")]
        private MessageBase Fri7(Session session, Dictionary<byte, object> data)
        {
            FRI7_Request request = Read<FRI7_Request>(data);
            if (session.Account != null)
            {
                session.Account.FacebookFriends = request.ListFBUsers ?? new string[0];
            }
            return new FRI7_Response();
        }

        /// <summary>The account linked to key, made on first use with a new name and password.</summary>
        private Account Linked(string key, string prefix, string displayName)
        {
            Account account;
            if (!linkedAccounts.TryGetValue(key, out account))
            {
                string username;
                do
                {
                    username = prefix + random.Next(100000, 1000000);
                }
                while (Accounts.ContainsKey(username));
                CreateAccount(username, Guid.NewGuid().ToString("N").Substring(0, 12), displayName);
                account = linkedAccounts[key] = Accounts[username];
            }
            return account;
        }
    }

    public partial class Session
    {
        public string Language;

        /// <summary>The captcha last shown to this connection (LGI9), which LGI2 must repeat.</summary>
        public string Captcha;
    }

    public partial class Account
    {
        public string[] FacebookFriends = new string[0];
    }
}
