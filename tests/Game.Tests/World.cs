using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Player;
using Server;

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
            player = new PlayerHost(TextWriter.Synchronized(output));
            player.Start();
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
