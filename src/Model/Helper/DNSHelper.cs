/*
 * The address of the game server the client starts with. InitHelper reads it from the setting
 * GAME_SERVER ("host:port"; unset: 127.0.0.1:5055, the server on this machine) and hands it to
 * NetworkConnector before the network starts; SwitchServerHelper takes it as the server in use.
 * A setting that cannot be read is logged and the default is used. The card providers' logos are
 * at CardPhotoPrefix + name: the setting CARD_PHOTO_URL_PREFIX, by default the game server's web
 * side (the next port).
 */
using System;
using Network;
using Utilities;

namespace Model.Helper
{
    public static class DNSHelper
    {
        /// <summary>
        /// Tag for trace log.
        /// </summary>
        public static readonly string TAG = "DNSHelper";

        /// <summary>
        /// The environment variable that holds "host:port".
        /// </summary>
        public const string SETTING = "GAME_SERVER";

        /// <summary>
        /// The environment variable that holds the URL prefix of the card providers' logos.
        /// </summary>
        public const string CARD_PHOTO_SETTING = "CARD_PHOTO_URL_PREFIX";

        private const string DEFAULT_HOST = "127.0.0.1";
        private const int DEFAULT_PORT = 5055;

        /// <summary>
        /// Name of the server application on the game server.
        /// </summary>
        public const string APP_NAME = "Game";

        /// <summary>
        /// The address read at the last InitHelper (before the first one: the setting as it is).
        /// </summary>
        public static string HOST { get; private set; }
        public static int PORT { get; private set; }

        /// <summary>
        /// URL that a card provider's name is appended to for its logo.
        /// </summary>
        public static string CardPhotoPrefix
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable(CARD_PHOTO_SETTING);
                return string.IsNullOrWhiteSpace(setting) ? "http://" + HOST + ":" + (PORT + 1) + "/GetCardPhoto/" : setting.Trim();
            }
        }

        static DNSHelper()
        {
            ReadSetting();
        }

        /// <summary>
        /// Reads the setting again and makes it the address NetworkConnector connects to.
        /// </summary>
        public static void InitHelper()
        {
            ReadSetting();
            Logger.Log(TAG, "game server " + HOST + ":" + PORT);
            NetworkConnector.SetServerHost(HOST, PORT, APP_NAME);
            SwitchServerHelper.Instance.OnServerHostSet(HOST, PORT, APP_NAME);
        }

        private static void ReadSetting()
        {
            HOST = DEFAULT_HOST;
            PORT = DEFAULT_PORT;
            string setting = Environment.GetEnvironmentVariable(SETTING);
            if (string.IsNullOrWhiteSpace(setting))
            {
                return;
            }
            setting = setting.Trim();
            int colon = setting.LastIndexOf(':');
            string host = colon < 0 ? setting : setting.Substring(0, colon);
            int port = DEFAULT_PORT;
            bool portRead = colon < 0 || int.TryParse(setting.Substring(colon + 1), out port);
            if (host.Length == 0 || !portRead || port <= 0 || port > 65535)
            {
                Logger.LogError(TAG, SETTING + " is not host:port: " + setting);
                return;
            }
            HOST = host.Trim('[', ']');
            PORT = port;
        }
    }
}
