// The game server stand-in's start: `dotnet run --project stubs/Server [port]` listens on
// 127.0.0.1 (default port 5055, the game's default; its web side is on the next port) until it
// is stopped with Ctrl+C or `quit`. Typed commands: `drop` closes every client connection (the
// clients' network drops), `expire` also forgets every login session first; `say TEXT` sends a short
// message (MSG-1) to every logged-in client, `announce TEXT` adds a system announcement to the inbox,
// `news km|khmm TEXT` adds a news item to the promotions or lucky-players list, `deliver [USERNAME]`
// hands out the waiting prize redemptions (a card prize becomes a card in the redemption history), `popups off|on`
// stops or starts the event popup (EVN0 push) after each login, which is on.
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
            server.LoginPopups = true;
            server.Start();
            Console.WriteLine("Game server stand-in on 127.0.0.1:" + server.Port + ", web on " + server.WebUrl);
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    if (line.Trim() == "expire")
                    {
                        server.ExpireSessions();
                    }
                    if (line.Trim() == "drop" || line.Trim() == "expire")
                    {
                        server.DropConnections();
                    }
                    string[] words = line.Trim().Split(' ', 2);
                    string text = words.Length > 1 ? words[1].Trim() : "";
                    if (words[0] == "say" && text.Length > 0)
                    {
                        server.SendShortMessage(null, text);
                    }
                    if (words[0] == "announce" && text.Length > 0)
                    {
                        Console.WriteLine("Server: announcement " + server.Announce(text));
                    }
                    if (words[0] == "deliver")
                    {
                        Console.WriteLine("Server: delivered " + server.Deliver(text.Length > 0 ? text : null));
                    }
                    if (words[0] == "popups" && (text == "on" || text == "off"))
                    {
                        server.LoginPopups = text == "on";
                    }
                    string[] item = text.Split(' ', 2);
                    if (words[0] == "news" && item.Length == 2 && (item[0] == GameServer.Promotions || item[0] == GameServer.LuckyPlayers))
                    {
                        Console.WriteLine("Server: news " + server.AddNews(item[0], item[1].Trim()));
                    }
                }
                if (line != null)
                {
                    stop.Set();
                }
            }) { IsBackground = true }.Start();
            stop.WaitOne();
            server.Stop();
        }
    }
}
