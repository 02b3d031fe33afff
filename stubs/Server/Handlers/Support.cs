// Part of the game server stand-in: support and short messages. The support chat (MSG11) keeps the
// player's questions and answers each with the whole conversation of the player's lines (which the
// client shows under the player's name, after its greeting) and with an acknowledgement built from
// the question, put in the player's inbox as a notice (the greeting says the answer comes later);
// an empty line only fetches the conversation. A short message (MSG-1) goes to the logged-in
// clients of one account or of all when the server has one for them (SendShortMessage; the console
// command `say TEXT` sends one to everybody online).
using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol.MSG;
using GameProtocol.Protocol;

namespace Server
{
    public partial class GameServer
    {
        /// <summary>The longest question the support takes.</summary>
        private const int QuestionLength = 500;

        /// <summary>Seconds a short message stays when none is given.</summary>
        private const int ShortMessageSeconds = 10;

        /// <summary>Sends a short message to the account's clients, or to every logged-in client when username is null.</summary>
        public void SendShortMessage(string username, string text, int seconds = ShortMessageSeconds)
        {
            lock (Lock)
            {
                MSG_Minus1_Push push = new MSG_Minus1_Push { Message = text, TimeoutInSeconds = seconds, Type = 0 };
                foreach (Session session in sessions.Where(s => s.Account != null && (username == null || string.Equals(s.Account.Username, username, StringComparison.OrdinalIgnoreCase))))
                {
                    session.Push(push);
                }
            }
        }

        [Code("MSG11")]
        private MessageBase Msg11(Session session, Dictionary<byte, object> data)
        {
            Account account = session.Account;
            if (account == null)
            {
                return Fail(new MSG11_Response { Chats = new Chat[0] }, "Not logged in");
            }
            string question = (Read<MSG11_Request>(data).SendMsg ?? "").Trim();
            if (question.Length > QuestionLength)
            {
                return Fail(new MSG11_Response { Chats = Conversation(account) }, "A question can be at most " + QuestionLength + " characters long");
            }
            if (question.Length > 0)
            {
                account.Questions.Add(question);
                int number = account.Questions.Count;
                Notify(account.Username, "Hỗ trợ: đã nhận câu hỏi #" + number,
                    "Support received your question #" + number + ": \"" + question + "\". The answer will come to this inbox.");
            }
            return new MSG11_Response { Chats = Conversation(account) };
        }

        private static Chat[] Conversation(Account account)
        {
            return account.Questions.Select(q => new Chat { Username = account.Username, Content = q }).ToArray();
        }
    }

    public partial class Account
    {
        /// <summary>The questions the account asked the support, in order.</summary>
        public readonly List<string> Questions = new List<string>();
    }
}
