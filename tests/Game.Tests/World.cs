using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;
using GameProtocol.LGI;
using Model.Helper;
using Player;
using Server;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// The server stand-in and the player, hosted in this process once for all tests (the engine and
    /// the game's network are one per process): the server on a free loopback port, the game pointed
    /// at it by its setting, the player's data in a fresh folder.
    /// </summary>
    internal static class World
    {
        private static GameServer server;
        private static PlayerHost player;
        private static readonly StringWriter output = new StringWriter();

        public static GameServer Server
        {
            get { Start(); return server; }
        }

        public static PlayerHost Player
        {
            get { Start(); return player; }
        }

        /// <summary>Everything the game printed so far.</summary>
        public static string Output
        {
            get { lock (output) return output.ToString(); }
        }

        /// <summary>The last lines the game printed, for the message of a start that failed.</summary>
        public static string LastLines(int count = 60)
        {
            string[] lines = Output.Split('\n');
            return "the game's last lines:\n" + string.Join("\n", lines.Skip(Math.Max(0, lines.Length - count)));
        }

        private static void Start()
        {
            if (server != null)
            {
                return;
            }
            Environment.SetEnvironmentVariable("PLAYER_DATA", Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
            server = new GameServer(0, FreePort());
            server.Start();
            Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + server.Port);
            Environment.SetEnvironmentVariable("AVATAR_URL_PREFIX", server.WebUrl + "avatar/");
            player = new PlayerHost(TextWriter.Synchronized(output));
            player.Start();
        }

        /// <summary>The CodeRun of every operation the server received after the first count ones.</summary>
        public static string[] ReceivedSince(int count)
        {
            lock (Server.Lock)
            {
                return Server.Received.Skip(count).ToArray();
            }
        }

        /// <summary>How many operations the server has received.</summary>
        public static int ReceivedCount
        {
            get { lock (Server.Lock) return Server.Received.Count; }
        }

        /// <summary>Runs one player command; returns what it printed.</summary>
        public static string Run(string command)
        {
            return Player.Execute(command);
        }

        /// <summary>
        /// Starts the game again from SplashScene, as a user opening the app (the engine and the
        /// network of this process stay); with a saved login it logs in by itself, else it goes home.
        /// </summary>
        public static void Restart()
        {
            Engine.LoadScene("SplashScene");
        }

        /// <summary>Saves a login as the game does after logging in (or forgets it with null).</summary>
        public static void SaveLogin(string username, string password)
        {
            Start();
            if (username == null)
            {
                ClientHelper.UserInfo.ClearUserInfo();
                return;
            }
            ClientHelper.UserInfo.SetUserInfo(username, username, password, "", ClientHelper.UserInfo.LoginType.NORMAL, 0, 0);
        }

        /// <summary>Runs frames until the scene is loaded and has had time to settle.</summary>
        public static bool InScene(string scene, double seconds = 30)
        {
            bool loaded = RunUntil(() => Application.loadedLevelName == scene, seconds);
            Player.RunFor(1.5);
            return loaded && Application.loadedLevelName == scene;
        }

        /// <summary>An account on the server, logged in through the saved-login start, in MainGame.</summary>
        public static void LoginToLobby(string username, string password = "secret01")
        {
            Server.CreateAccount(username, password);
            SaveLogin(username, password);
            Restart();
            if (!InScene("MainGame"))
            {
                throw new InvalidOperationException("the start did not reach MainGame for " + username + "; " + LastLines());
            }
        }

        /// <summary>
        /// Logs the account in from a second connection, as another device would; the caller
        /// disconnects the returned peer.
        /// </summary>
        public static PhotonPeer LoginElsewhere(string username, string password)
        {
            SecondDevice device = new SecondDevice();
            PhotonPeer peer = new PhotonPeer(device, ConnectionProtocol.Tcp);
            peer.Connect("127.0.0.1:" + Server.Port, "Game");
            if (!RunUntil(() => { peer.Service(); return device.Connected; }))
            {
                throw new InvalidOperationException("the second device did not connect");
            }
            peer.OpCustom(0, new LGI0_Request { Username = username, Password = password, SenderId = 1 }.ToDictionary(), true);
            return peer;
        }

        private class SecondDevice : IPhotonPeerListener
        {
            public bool Connected;

            public void DebugReturn(DebugLevel level, string message)
            {
            }

            public void OnOperationResponse(OperationResponse operationResponse)
            {
            }

            public void OnStatusChanged(StatusCode statusCode)
            {
                Connected = statusCode == StatusCode.Connect;
            }

            public void OnEvent(EventData eventData)
            {
            }
        }

        /// <summary>Runs frames until the condition holds; false after the timeout.</summary>
        public static bool RunUntil(Func<bool> condition, double seconds = 15)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed.TotalSeconds > seconds)
                {
                    return false;
                }
                Player.RunFrame();
                Thread.Sleep(10);
            }
            return true;
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
