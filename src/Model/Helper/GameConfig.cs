/*
 * Names the game's services and games. RequestCode holds the three-letter prefixes of the CodeRun
 * strings, by which pushes are routed to the controllers that registered for them (PushInvoker) and
 * requests are ordered (NetworkConnector.AddSequenceCode); LobbyController also turns a PKR request
 * into one of the games that reuse its messages by replacing the prefix. GameId holds the game ids
 * that the server and the lobby use (CMN3's game list, LGI3's GameId, the "GameId" kept in
 * DataDispatchHelper and PlayerPrefs).
 */
namespace Model.Helper
{
    public static class GameConfig
    {
        /// <summary>
        /// CodeRun prefixes, one per service.
        /// </summary>
        public static class RequestCode
        {
            /// <summary>Account: profile, password, gifts of cash.</summary>
            public const string ACC = "ACC";

            /// <summary>Big Two; its requests are PKR requests under this prefix.</summary>
            public const string BIG = "BIG";

            /// <summary>Common: game list, hotline, online users.</summary>
            public const string CMN = "CMN";

            /// <summary>Friends.</summary>
            public const string FRI = "FRI";

            /// <summary>In-game extras: chat, gifts, power-ups, invitations.</summary>
            public const string GME = "GME";

            /// <summary>Login.</summary>
            public const string LGI = "LGI";

            /// <summary>Mau Binh; its requests are PKR requests under this prefix.</summary>
            public const string MAU = "MAU";

            /// <summary>Poker and the games built on its messages.</summary>
            public const string PKR = "PKR";

            /// <summary>Servers, lobbies and tables.</summary>
            public const string SBI = "SBI";

            /// <summary>Tien Len Mien Nam; its requests are PKR requests under this prefix.</summary>
            public const string TLN = "TLN";

            /// <summary>Xoc Dia.</summary>
            public const string XOD = "XOD";
        }

        /// <summary>
        /// Game ids.
        /// </summary>
        public static class GameId
        {
            public const string GID_XOD = "XOCDIA";

            public const string GID_BIG2 = "BIG2";

            public const string GID_MAU = "MAUBINH";

            public const string GID_TLN = "TLMN";

            public const string GID_POKER = "POKER";

            public const string GID_GGE = "GAOGAE";

            public const string GID_GGE2 = "GAOGAE2";

            public const string GID_LIE = "LIENG";

            public const string GID_LIE_MAU = "LIENGMAU";
        }
    }
}
