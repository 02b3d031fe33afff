// The game server stand-in's start: `dotnet run --project stubs/Server [port]` listens on
// 127.0.0.1 (default port 5055, the game's default; its web side is on the next port) until it
// is stopped with Ctrl+C.
using System;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5055;
            GameServer server = new GameServer(port, port + 1);
            server.Start();
            Console.WriteLine("Game server stand-in on 127.0.0.1:" + server.Port + ", web on " + server.WebUrl);
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
        }
    }
}
