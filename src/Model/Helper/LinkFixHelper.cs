/*
 * The web-service URLs that PRX requests carry in their Path: the game server calls the URL for the
 * client and answers with what it returns. They are services of the game's own web server, on the
 * server machine (compare PanelTopController's top-winner URL); the server stand-in answers these
 * requests itself and only receives the path.
 */
namespace Model.Helper
{
    public static class LinkFixHelper
    {
        /// <summary>
        /// PRX104: the categories of the inbox (system and personal messages).
        /// </summary>
        public static readonly string linkPRX104 = "http://localhost/services/ingame/announce_cate.php";

        /// <summary>
        /// PRX106 and PRX109: the inbox service, whose Function names the call (get_list_announce,
        /// send_inbox).
        /// </summary>
        public static readonly string linkPRX106 = "http://localhost/services/ingame/announce.php";

        /// <summary>
        /// PRX107: a player's achievements (level, hands played and won, biggest win).
        /// </summary>
        public static readonly string linkPRX107 = "http://localhost/services/ingame/achievements.php";

        /// <summary>
        /// PRX110: the categories of prizes that silver can be exchanged for.
        /// </summary>
        public static readonly string linkPRX110 = "http://localhost/services/ingame/exchange_cate.php";

        /// <summary>
        /// PRX112: the categories of the exchange history (cards, items), each with the URL of its
        /// list of requests (PRX113).
        /// </summary>
        public static readonly string linkPRX112 = "http://localhost/services/ingame/exchange_history_cate.php";
    }
}
