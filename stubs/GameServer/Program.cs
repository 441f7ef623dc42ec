// A plain stand-in for the game's own server: the console entry point.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        /// <summary>GameServer &lt;port&gt; [--version X.Y.Z]: serves until Ctrl+C or the process is stopped.</summary>
        public static int Main(string[] args)
        {
            int port = 0;
            string version = "1.0.0";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--version" && i + 1 < args.Length)
                {
                    version = args[++i];
                }
                else if (!int.TryParse(args[i], out port) || port <= 0 || port > 65535)
                {
                    Console.Error.WriteLine("usage: GameServer <port> [--version X.Y.Z]");
                    return 2;
                }
            }
            if (port == 0)
            {
                Console.Error.WriteLine("usage: GameServer <port> [--version X.Y.Z]");
                return 2;
            }
            ManualResetEventSlim done = new ManualResetEventSlim(false);
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                done.Set();
            };
            using (Server server = new Server(port) { Version = version })
            {
                server.Start();
                Console.WriteLine("GameServer listening on " + server.BaseUrl);
                done.Wait();
            }
            return 0;
        }
    }
}
