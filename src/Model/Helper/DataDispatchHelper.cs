/*
 * A string-keyed store of values that one scene hands to the next: the table to join and how, the
 * answer of the version check, the reason the user was sent back home. Callers use the key constants
 * below and a few plain keys of their own ("GameId", "TableId", "jtype", "Password", "position",
 * "type", "Option"). GetData gives null for a key nothing has set, and callers cast what they get
 * without checking, so the keys that are read before anything sets them start with the value the
 * code implies for "nothing happened yet" (see each key). The store lives as long as the app.
 */
using System.Collections.Generic;

namespace Model.Helper
{
    public static class DataDispatchHelper
    {
        #region Keys

        /// <summary>
        /// bool: UDT0's IsAppFullFunction (whether the exchange and header inbox buttons show). Set by
        /// the version check, which always runs before the main menu reads it.
        /// </summary>
        public const string APP_FUNCTION = "APP_FUNCTION";

        /// <summary>
        /// string: UDT0's BundleUrl, the asset bundle the splash scene loads.
        /// </summary>
        public const string BUNDLE_URL = "BUNDLE_URL";

        /// <summary>
        /// int, read as BettingController.TableMode. Starts at 0 (GAME_PLAY): only the dev scene
        /// LobbyScript sets it (to 0), while every live way into the table reads it unset, and
        /// GAME_PLAY is the only mode anything enters.
        /// </summary>
        public const string TABLE_MODE = "TABLE_MODE";

        /// <summary>
        /// bool: the session was ended by an LGI-1 push (logged in elsewhere), so the main menu shows
        /// the message. Starts false, the value the main menu resets it to on the way home
        /// (LobbyViewScript.ToHomeConfirm).
        /// </summary>
        public const string KEY_LGI_MINUS_1 = "KEY_LGI_MINUS_1";

        /// <summary>
        /// string: the LGI-1 message. Starts empty, the value it is reset to with the flag.
        /// </summary>
        public const string KEY_LGI_MINUS_1_MSG = "KEY_LGI_MINUS_1_MSG";

        /// <summary>
        /// int: why the user left the table; 5 makes the main menu open the payment popup, after which
        /// it is reset to -1. Starts at -1 (no code): the main menu reads it on every entry, also the
        /// first one, and nothing in the live code sets any other value.
        /// </summary>
        public const string LEAVE_TABLE_CODE = "LEAVE_TABLE_CODE";

        /// <summary>
        /// bool: a guest asked to register, so the home scene opens the register form. Starts false,
        /// the value the home scene resets it to.
        /// </summary>
        public const string TRIAL_REGISTER = "TRIAL_REGISTER";

        /// <summary>
        /// Plain key read unset: LobbyViewScript.ClickOk logs (int)GetData("Option") before it
        /// answers an invitation, and nothing sets it. It starts at 0 so that the answer goes out.
        /// </summary>
        private const string OPTION = "Option";

        /// <summary>
        /// The values of the "jtype" key: how the table is joined (SBI2's JoinType). -1 is a viewer,
        /// 0 a normal join, 1 an invitation, 2 play-now; only the invitation is named in the code.
        /// </summary>
        public static class JTYPE_TABLE
        {
            public const int TYPE_INVITE = 1;
        }

        #endregion

        #region Store

        private static readonly Dictionary<string, object> Data = new Dictionary<string, object>
        {
            { TABLE_MODE, 0 },
            { KEY_LGI_MINUS_1, false },
            { KEY_LGI_MINUS_1_MSG, string.Empty },
            { LEAVE_TABLE_CODE, -1 },
            { TRIAL_REGISTER, false },
            { OPTION, 0 },
        };

        /// <summary>
        /// Stores value under key, replacing what was there.
        /// </summary>
        public static void SetData(string key, object value)
        {
            lock (Data)
            {
                Data[key] = value;
            }
        }

        /// <summary>
        /// The value stored under key, or null when nothing is.
        /// </summary>
        public static object GetData(string key)
        {
            lock (Data)
            {
                object value;
                return Data.TryGetValue(key, out value) ? value : null;
            }
        }

        #endregion
    }
}
