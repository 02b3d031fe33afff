// Part of the game server stand-in: one player's account, kept in memory only.
namespace Server
{
    public partial class Account
    {
        public string Username;
        public string Password;
        public string DisplayName;
        public string Avatar = "";
        public long Gold = 50000;
        public long Silver = 500000;

        /// <summary>The session of the last login; LGI3 logs in again with it.</summary>
        public string SessionId;

        /// <summary>The table the player sits at, if any, for LGI3.</summary>
        public string GameId;
        public string TableId;
    }
}
