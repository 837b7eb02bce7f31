// Stand-in for the game server: `dotnet run --project stubs/GameServer -- [port] [accounts-file]`.
// Listens on 127.0.0.1 only. The TCP game protocol is on the port (default 7600); the HTTP
// addresses the client calls (server list, version check, notice, payment) belong on port + 1.
// Accounts are kept in the accounts file (default: GameServer-<port>.json in the temp folder).
using System;
using System.IO;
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
                Console.Error.WriteLine("usage: GameServer [port] [accounts-file]   (TCP game protocol on port, HTTP on port + 1)");
                return 2;
            }
            string strAccountsFile = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "GameServer-" + nPort + ".json");

            GameServer server = new GameServer(nPort, strAccountsFile);
            server.Start();
            Http http = new Http(server.Port + 1, server.Port, server.Log);
            http.Start();
            Console.WriteLine("game server stand-in: TCP 127.0.0.1:{0}, HTTP 127.0.0.1:{1}, accounts in {2}", server.Port, server.Port + 1, strAccountsFile);

            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            quit.WaitOne();
            http.Stop();
            server.Stop();
            return 0;
        }
    }
}
