/*
 * What the client knows about its user, its device and its own build. UserInfo holds the logged-in
 * account: the login (user name, password, display name and login type) is kept in PlayerPrefs so
 * that the next start logs in by itself (SplashController's AutoLogin sends the saved user name and
 * password), while the session and the cash live in memory. HardWare holds the device values that
 * UDT0 and LGI3 report: the network cell and MAC address come from the Android plug-in through
 * SplashScript, and the device name, id and platform from the engine. SoftWare holds the build's
 * version and the distribution values that UDT0, LGI2, LGI5 and LGI6 send. InitHelper must run once
 * on the main thread before any of them is read; SplashController calls it first.
 */
using UnityEngine;

namespace Model.Helper
{
    public static class ClientHelper
    {
        /// <summary>
        /// Reads the saved login from PlayerPrefs and the device values from the engine. The session,
        /// the cash and the values set by the plug-in and the distributor are left as they are, so a
        /// second call (the splash scene loaded again) keeps a live session.
        /// </summary>
        public static void InitHelper()
        {
            UserInfo.Load();
            HardWare.Load();
        }

        /// <summary>
        /// The logged-in account. The setters of the saved values write PlayerPrefs at once, which in
        /// Unity must happen on the main thread: that is why controllers call SetUserInfo from a
        /// coroutine run by MonoBehaviourHelper.
        /// </summary>
        public static class UserInfo
        {
            #region Login types

            /// <summary>
            /// How the account logged in. NORMAL is 0, the default: HomeController's plain login
            /// (user name and password) never sets its loginType field, so that login must read as
            /// NORMAL; registering sets CITY_OF_DREAMS, guest play TRYAL and Facebook FACEBOOK.
            /// </summary>
            public enum LoginType
            {
                NORMAL = 0,
                FACEBOOK = 1,
                TRYAL = 2,
                CITY_OF_DREAMS = 3
            }

            #endregion

            #region PlayerPrefs keys

            private const string KEY_UNAME = "uname";
            private const string KEY_PASSWORD = "password";
            private const string KEY_DISPLAY_NAME = "display_name";
            private const string KEY_LOGIN_TYPE = "login_type";
            private const string KEY_LOG_IN_FB = "log_in_fb";

            #endregion

            #region Saved login

            private static string uname = string.Empty;
            private static string password = string.Empty;
            private static string displayName = string.Empty;
            private static LoginType loginType = LoginType.NORMAL;
            private static bool logInFB;

            /// <summary>
            /// The user name. Kept by ClearUserInfo, so the login form shows it again after a logout.
            /// </summary>
            public static string UNAME
            {
                get { return uname; }
                set
                {
                    uname = value ?? string.Empty;
                    PlayerPrefs.SetString(KEY_UNAME, uname);
                    PlayerPrefs.Save();
                }
            }

            /// <summary>
            /// The password of the saved login; empty when nobody is logged in, which stops the
            /// auto-login of the next start.
            /// </summary>
            public static string PASSWORD
            {
                get { return password; }
                private set
                {
                    password = value ?? string.Empty;
                    PlayerPrefs.SetString(KEY_PASSWORD, password);
                    PlayerPrefs.Save();
                }
            }

            public static string DISPLAY_NAME
            {
                get { return displayName; }
                set
                {
                    displayName = value ?? string.Empty;
                    PlayerPrefs.SetString(KEY_DISPLAY_NAME, displayName);
                    PlayerPrefs.Save();
                }
            }

            /// <summary>
            /// Kept by ClearUserInfo: the logout reads it afterwards to forget the user name of a
            /// guest or Facebook account (DropdownMenuView.OKButtonClick).
            /// </summary>
            public static LoginType LOGIN_TYPE
            {
                get { return loginType; }
                private set
                {
                    loginType = value;
                    PlayerPrefs.SetInt(KEY_LOGIN_TYPE, (int)loginType);
                    PlayerPrefs.Save();
                }
            }

            /// <summary>
            /// Whether the account is logged in to Facebook too; HomeController sets it on the main
            /// thread after each login, and ClearUserInfo turns it off.
            /// </summary>
            public static bool LOG_IN_FB
            {
                get { return logInFB; }
                set
                {
                    logInFB = value;
                    PlayerPrefs.SetInt(KEY_LOG_IN_FB, logInFB ? 1 : 0);
                    PlayerPrefs.Save();
                }
            }

            #endregion

            #region In memory

            /// <summary>
            /// The session id of the last login; NetworkConnector sends it with LGI3 to log in again
            /// after a lost connection.
            /// </summary>
            public static string SESSION { get; private set; } = string.Empty;

            public static long CASH_GOLD { get; set; }

            public static long CASH_SILVER { get; set; }

            /// <summary>
            /// True when the main menu is entered from a login rather than back from a table.
            /// </summary>
            public static bool FROMLOGIN { get; set; }

            /// <summary>
            /// False when the chosen game's lobby type (CMN3) is 1, the many-player lobby, and true
            /// for the other, the few-player lobby (LobbyController.ClickGetLobbyGame).
            /// </summary>
            public static bool FROMLOBBY_FEW { get; set; }

            #endregion

            #region Set and clear

            /// <summary>
            /// Keeps a login: the saved values go to PlayerPrefs, the session and cash to memory.
            /// </summary>
            public static void SetUserInfo(string uname, string displayName, string password, string session, LoginType type, long cashGold, long cashSilver)
            {
                UNAME = uname;
                DISPLAY_NAME = displayName;
                PASSWORD = password;
                LOGIN_TYPE = type;
                SESSION = session;
                CASH_GOLD = cashGold;
                CASH_SILVER = cashSilver;
            }

            /// <summary>
            /// Forgets the login (logout, LGI-1, lost session): the password, display name, session,
            /// cash and Facebook flag. The user name and login type stay (see UNAME and LOGIN_TYPE),
            /// and so do FROMLOGIN and FROMLOBBY_FEW, which a logout sets just before.
            /// </summary>
            public static void ClearUserInfo()
            {
                PASSWORD = string.Empty;
                DISPLAY_NAME = string.Empty;
                LOG_IN_FB = false;
                SESSION = string.Empty;
                CASH_GOLD = 0;
                CASH_SILVER = 0;
            }

            /// <summary>
            /// Reads the saved login; nothing saved gives empty strings and NORMAL.
            /// </summary>
            internal static void Load()
            {
                uname = PlayerPrefs.GetString(KEY_UNAME, string.Empty);
                password = PlayerPrefs.GetString(KEY_PASSWORD, string.Empty);
                displayName = PlayerPrefs.GetString(KEY_DISPLAY_NAME, string.Empty);
                loginType = (LoginType)PlayerPrefs.GetInt(KEY_LOGIN_TYPE, (int)LoginType.NORMAL);
                logInFB = PlayerPrefs.GetInt(KEY_LOG_IN_FB, 0) == 1;
            }

            #endregion
        }

        /// <summary>
        /// The device. CELLID, LAC, MACADDRESS, MCC and MNC are empty until SplashScript sets them
        /// from the Android plug-in (ViberEmailAndroid); DEVICE, IMEI and PLATFORM come from the
        /// engine in InitHelper.
        /// </summary>
        public static class HardWare
        {
            public static string CELLID { get; set; } = string.Empty;

            public static string LAC { get; set; } = string.Empty;

            public static string MACADDRESS { get; set; } = string.Empty;

            public static string MCC { get; set; } = string.Empty;

            public static string MNC { get; set; } = string.Empty;

            /// <summary>
            /// The device model, sent as UDT0's DeviceName.
            /// </summary>
            public static string DEVICE { get; private set; }

            /// <summary>
            /// The device's unique id; HomeScript also builds the guest-play token from it.
            /// </summary>
            public static string IMEI { get; private set; }

            /// <summary>
            /// The engine's platform name (e.g. Android, LinuxPlayer).
            /// </summary>
            public static string PLATFORM { get; private set; }

            internal static void Load()
            {
                DEVICE = SystemInfo.deviceModel;
                IMEI = SystemInfo.deviceUniqueIdentifier;
                PLATFORM = Application.platform.ToString();
            }
        }

        /// <summary>
        /// The build. CHANNEL and UTM_MEDIUM say where the app was distributed from and through which
        /// campaign medium; they are empty (no distributor, no referrer) unless the distributor sets
        /// them (Distributor.OnCreate runs right after InitHelper).
        /// </summary>
        public static class SoftWare
        {
            /// <summary>
            /// The version of this client that UDT0 reports for the server's update check.
            /// </summary>
            public const string VERSION = "1.0.0";

            public static string CHANNEL { get; set; } = string.Empty;

            public static string UTM_MEDIUM { get; set; } = string.Empty;
        }
    }
}
