/*
 * A player at the Xoc Dia table as BettingController keeps it, by user name. PosOnServer is the seat
 * the server gave (0 the banker, 1 to 11 the players, -1 a viewer with no seat); PosOnTable is where
 * the seat is drawn, which BettingController works out with PlayerClient (the seats turn so that the
 * user sits at table position 6) and sets after SetPlayerObject.
 */
namespace Model.Object
{
    public class PlayerBetting
    {
        public string UserName { get; private set; }

        public string DisplayName { get; private set; }

        public long Cash { get; set; }

        /// <summary>
        /// The avatar to load; BettingController clears it once the view has it.
        /// </summary>
        public string AvatarUrl { get; set; }

        public bool IsMaster { get; private set; }

        /// <summary>
        /// Whether the player plays in the current round (the server's PlayerState).
        /// </summary>
        public bool PlayerState { get; private set; }

        public int PosOnServer { get; private set; }

        public int PosOnTable { get; set; }

        /// <summary>
        /// Fills the player from the server's data. The table position starts as the server
        /// position, the unturned view a viewer has.
        /// </summary>
        public void SetPlayerObject(string userName, string displayName, long cash, int posOnServer, string avatarUrl, bool playerState, bool isMaster)
        {
            UserName = userName;
            DisplayName = displayName;
            Cash = cash;
            PosOnServer = posOnServer;
            PosOnTable = posOnServer;
            AvatarUrl = avatarUrl;
            PlayerState = playerState;
            IsMaster = isMaster;
        }

        /// <summary>
        /// Fills a banker (XOD90's Banker, or a seated player who became banker): the bool is
        /// IsMaster, and the banker plays the round.
        /// </summary>
        public void SetPlayerObject(string userName, string displayName, long cash, int posOnServer, string avatarUrl, bool isMaster)
        {
            SetPlayerObject(userName, displayName, cash, posOnServer, avatarUrl, true, isMaster);
        }

        /// <summary>
        /// A copy that can be drawn at another table position without moving this one.
        /// </summary>
        public PlayerBetting ClonePlayerClient()
        {
            return (PlayerBetting)MemberwiseClone();
        }
    }
}
