/*
 * Flags and small values that scenes leave for each other in memory: whether the last login was the
 * automatic one, the loading tip on show, the invite-a-friend bonus, whether the screen is 4:3 and
 * whether the table is being entered again after a reconnect. InitCacheDataInfo clears them all;
 * SplashController calls it whenever the app starts over from the splash scene.
 */
namespace Model.Helper
{
    public static class CacheDataHelper
    {
        /// <summary>
        /// Set when the splash scene's automatic login goes on to the main menu; cleared when the
        /// loading effect closes and when the home scene goes on to or comes back from the menu.
        /// </summary>
        public static bool AUTO_LOGIN { get; set; }

        /// <summary>
        /// The text key ("tricks_N") of the tip the loading effect shows, so that the effect shows the
        /// same tip when it closes. Empty until a tip was picked.
        /// </summary>
        public static string CACHE_TRICK { get; set; } = string.Empty;

        /// <summary>
        /// The bonus for inviting a friend, from the main menu's CMN2 answer.
        /// </summary>
        public static long CASHINVITEFRIEND { get; set; }

        /// <summary>
        /// True when the screen has the 4:3 shape of an iPad.
        /// </summary>
        public static bool IS_IPAD_4_3 { get; set; }

        /// <summary>
        /// True while a table is entered again after a reconnect; BettingController then rebuilds the
        /// table from the state it gets instead of starting it afresh, and clears the flag.
        /// </summary>
        public static bool ISRECONNECT { get; set; }

        /// <summary>
        /// Resets every value: no automatic login yet, no tip, no bonus, not 4:3, no reconnect.
        /// </summary>
        public static void InitCacheDataInfo()
        {
            AUTO_LOGIN = false;
            CACHE_TRICK = string.Empty;
            CASHINVITEFRIEND = 0;
            IS_IPAD_4_3 = false;
            ISRECONNECT = false;
        }
    }
}
