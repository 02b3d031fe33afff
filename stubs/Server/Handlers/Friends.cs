// Part of the game server stand-in: friends. The friend list with each friend's state (FRI0:
// 0 offline, 1 online, 2 at a table), friend requests (FRI1, pushed to the asked account at once
// when it is online, else when it next enters the lobby), the answer to a request (FRI2: accept
// or decline) and unfriending (FRI11). A friendship is kept on both accounts.
using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol.FRI;
using GameProtocol.Protocol;

namespace Server
{
    public partial class GameServer
    {
        /// <summary>Makes two accounts friends (as an accepted request does).</summary>
        public void MakeFriends(string username, string other)
        {
            lock (Lock)
            {
                Befriend(Accounts[username], Accounts[other]);
            }
        }

        [Code("FRI0")]
        private MessageBase Fri0(Session session, Dictionary<byte, object> data)
        {
            FRI0_Request request = Read<FRI0_Request>(data);
            if (session.Account == null)
            {
                return Fail(new FRI0_Response { Friends = new FRI0_Response.Friend[0] }, "Not logged in");
            }
            string filter = request.FilterString ?? "";
            FRI0_Response.Friend[] friends = session.Account.Friends
                .Select(name => Accounts[name])
                .Where(a => a.Username.Contains(filter, StringComparison.OrdinalIgnoreCase) || (a.DisplayName ?? "").Contains(filter, StringComparison.OrdinalIgnoreCase))
                .Where(a => request.PlayerState < 0 || StateOf(a) == request.PlayerState)
                .OrderByDescending(StateOf).ThenBy(a => a.DisplayName, StringComparer.OrdinalIgnoreCase)
                .Select(a => new FRI0_Response.Friend
                {
                    Uname = a.Username,
                    DisplayName = a.DisplayName ?? a.Username,
                    CashGold = a.Gold,
                    CashSilver = a.Silver,
                    State = StateOf(a),
                    GameId = a.GameId ?? "",
                    TableId = a.TableId ?? "",
                    Level = a.Level
                }).ToArray();
            return new FRI0_Response { Friends = friends };
        }

        [Code("FRI1")]
        private MessageBase Fri1(Session session, Dictionary<byte, object> data)
        {
            FRI1_Request request = Read<FRI1_Request>(data);
            Account me = session.Account;
            Account other;
            if (me == null)
            {
                return Fail(new FRI1_Response(), "Not logged in");
            }
            if (request.Uname == null || !Accounts.TryGetValue(request.Uname, out other))
            {
                return Fail(new FRI1_Response(), "No player " + request.Uname);
            }
            if (other == me)
            {
                return Fail(new FRI1_Response(), "You cannot add yourself as a friend");
            }
            if (me.Friends.Contains(other.Username))
            {
                return Fail(new FRI1_Response(), other.DisplayName + " is already your friend");
            }
            if (other.FriendRequests.Contains(me.Username))
            {
                return Fail(new FRI1_Response(), "You have already asked " + other.DisplayName + "; waiting for an answer");
            }
            other.FriendRequests.Add(me.Username);
            PushTo(other, new FRI1_Push { Uname = me.Username, Fullname = me.DisplayName });
            return new FRI1_Response { ErrorMsg = "Friend request sent to " + other.DisplayName };
        }

        [Code("FRI2")]
        private MessageBase Fri2(Session session, Dictionary<byte, object> data)
        {
            FRI2_Request request = Read<FRI2_Request>(data);
            Account me = session.Account;
            if (me == null)
            {
                return Fail(new FRI2_Response(), "Not logged in");
            }
            if (request.Uname == null || !me.FriendRequests.Remove(request.Uname))
            {
                return Fail(new FRI2_Response(), "No friend request from " + request.Uname);
            }
            Account other;
            if (request.Accept && Accounts.TryGetValue(request.Uname, out other))
            {
                Befriend(me, other);
            }
            return new FRI2_Response();
        }

        [Code("FRI11")]
        private MessageBase Fri11(Session session, Dictionary<byte, object> data)
        {
            FRI11_Request request = Read<FRI11_Request>(data);
            Account me = session.Account;
            if (me == null)
            {
                return Fail(new FRI11_Response(), "Not logged in");
            }
            if (request.Username == null || !me.Friends.Remove(request.Username))
            {
                return Fail(new FRI11_Response(), request.Username + " is not your friend");
            }
            Account other;
            if (Accounts.TryGetValue(request.Username, out other))
            {
                other.Friends.Remove(me.Username);
            }
            return new FRI11_Response();
        }

        private static void Befriend(Account one, Account other)
        {
            one.Friends.Add(other.Username);
            other.Friends.Add(one.Username);
            one.FriendRequests.Remove(other.Username);
            other.FriendRequests.Remove(one.Username);
        }

        /// <summary>0 offline, 1 online, 2 online at a table.</summary>
        private int StateOf(Account account)
        {
            if (!SessionsOf(account).Any())
            {
                return 0;
            }
            return string.IsNullOrEmpty(account.TableId) ? 1 : 2;
        }

        /// <summary>Pushes the friend requests that wait for the account (it enters the lobby).</summary>
        private void PushWaitingFriendRequests(Account account)
        {
            foreach (string name in account.FriendRequests.ToArray())
            {
                Account from;
                if (Accounts.TryGetValue(name, out from))
                {
                    PushTo(account, new FRI1_Push { Uname = from.Username, Fullname = from.DisplayName });
                }
            }
        }
    }

    public partial class Account
    {
        /// <summary>The usernames of the account's friends.</summary>
        public readonly HashSet<string> Friends = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The usernames that asked this account to be friends and wait for its answer.</summary>
        public readonly HashSet<string> FriendRequests = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    }
}
