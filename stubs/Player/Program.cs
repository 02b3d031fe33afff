// The start: does the Unity player's part. Loads the first scene, runs frames at about 30 per second on the main
// thread and executes one command from standard input per frame (echoing it), until quit, Application.Quit or the
// end of input (then it runs frames for about a second more and quits).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

namespace Player
{
    public static class Program
    {
        public static void Main()
        {
            var host = new PlayerHost(Console.Out);
            host.Start();
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            var clock = Stopwatch.StartNew();
            while (!host.Ended)
            {
                double next = clock.Elapsed.TotalSeconds + PlayerHost.FrameSeconds;
                host.RunFrame();
                if (lines.TryTake(out string command)) host.Execute(command);
                else if (lines.IsCompleted)
                {
                    host.RunFor(1.0);
                    host.Quit();
                }
                double rest = next - clock.Elapsed.TotalSeconds;
                if (rest > 0) Thread.Sleep(TimeSpan.FromSeconds(rest));
            }
        }
    }
}
