// Stand-in for the game server: `dotnet run --project stubs/GameServer -- [port] [accounts-file]
// [--program VERSION] [--res N]`.
// Listens on 127.0.0.1 only. The TCP game protocol is on the port (default 7600); the HTTP
// addresses the client calls (server list, version check, notice, payment) belong on port + 1.
// Accounts are kept in the accounts file (default: GameServer-<port>.json in the temp folder).
// --program and --res set the newest program version (as 1.1.38.0) and resource version (a whole
// number) that the HTTP side offers, each with its package (Http); by default the client's own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public const int DEFAULT_PORT = 7600;

        public static int Main(string[] args)
        {
            List<string> lstArg = new List<string>(args);
            string strProgram = TakeOption(lstArg, "--program");
            string strRes = TakeOption(lstArg, "--res");
            int nPort = DEFAULT_PORT;
            int nRes = 0;
            if (lstArg.Count > 0 && (!int.TryParse(lstArg[0], out nPort) || nPort <= 0 || nPort > 65534) || strRes != null && !int.TryParse(strRes, out nRes))
            {
                Console.Error.WriteLine("usage: GameServer [port] [accounts-file] [--program VERSION] [--res N]   (TCP game protocol on port, HTTP on port + 1)");
                return 2;
            }
            string strAccountsFile = lstArg.Count > 1 ? lstArg[1] : Path.Combine(Path.GetTempPath(), "GameServer-" + nPort + ".json");

            GameServer server = new GameServer(nPort, strAccountsFile);
            server.Start();
            Http http = new Http(server.Port + 1, server.Port, server.Log);
            http.ProgramVersion = strProgram ?? http.ProgramVersion;
            http.ResVersion = strRes != null ? nRes : http.ResVersion;
            http.Start();
            Console.WriteLine("game server stand-in: TCP 127.0.0.1:{0}, HTTP 127.0.0.1:{1}, accounts in {2}", server.Port, server.Port + 1, strAccountsFile);

            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            quit.WaitOne();
            http.Stop();
            server.Stop();
            return 0;
        }

        /// <summary>
        /// The value after the option, both taken off the list; null without the option, "" without a value.
        /// </summary>
        static string TakeOption(List<string> lstArg, string strOption)
        {
            int nIndex = lstArg.IndexOf(strOption);
            if (nIndex < 0)
            {
                return null;
            }
            string strValue = nIndex + 1 < lstArg.Count ? lstArg[nIndex + 1] : string.Empty;
            lstArg.RemoveRange(nIndex, Math.Min(2, lstArg.Count - nIndex));
            return strValue;
        }
    }
}
