// Stand-in for the game server: `dotnet run --project stubs/GameServer -- [port]`.
// Listens on 127.0.0.1 only. The TCP game protocol is on the port (default 7600); the HTTP
// addresses the client calls (server list, version check, notice, payment) belong on port + 1.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public const int DEFAULT_PORT = 7600;

        public static int Main(string[] args)
        {
            int nPort = DEFAULT_PORT;
            if (args.Length > 0 && (!int.TryParse(args[0], out nPort) || nPort <= 0 || nPort > 65534))
            {
                Console.Error.WriteLine("usage: GameServer [port]   (TCP game protocol on port, HTTP on port + 1)");
                return 2;
            }

            GameServer server = new GameServer(nPort);
            server.Start();
            Console.WriteLine("game server stand-in: TCP 127.0.0.1:{0}", server.Port);
            // HTTP stand-in (server list, version check, notice, payment) goes here, on server.Port + 1.

            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            quit.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
