// --server: the game server the game reaches. The game reads its server list over HTTP from the string table's
// address (serverURLHostNormal + serverURLPath) and connects to the TCP address the list names. The shipped
// string table points at the default server's HTTP port; for another server the host points each string-table
// value holding that address at the given server's HTTP port (PORT + 1), at the end of each frame in which the
// table was (re)loaded: the code reads it again before each LoginScene and after an in-login update.
using System.IO;
using System.Net;
using System.Text;

namespace Host
{
    public static class ServerAddress
    {
        public const string DEFAULT_HTTP = "127.0.0.1:7601";

        private static string s_strHttp = DEFAULT_HTTP;

        // "IP:PORT" of the game server (TCP); loopback addresses only.
        public static bool Set(string strServer)
        {
            int nColon = strServer.LastIndexOf(':');
            IPAddress address;
            int nPort;
            if (nColon <= 0 || !IPAddress.TryParse(strServer.Substring(0, nColon), out address) || !IPAddress.IsLoopback(address)
                || !int.TryParse(strServer.Substring(nColon + 1), out nPort) || nPort <= 0 || nPort >= 65535)
            {
                return false;
            }
            s_strHttp = address + ":" + (nPort + 1);
            return true;
        }

        public static string Http
        {
            get { return s_strHttp; }
        }

        // EngineRuntime.FrameEnd: a pending reload is done here, and a table holding the default address is pointed again.
        public static void Follow()
        {
            CStringConfig strings = CStringConfig.singleton;
            if (CStringConfig.IsLoadConfig() && strings.GetStr(CStringDefine.SERVER_URL_HOST_NORMAL).Contains(DEFAULT_HTTP))
            {
                Apply();
            }
        }

        public static void Apply()
        {
            if (s_strHttp == DEFAULT_HTTP)
            {
                return;
            }
            CStringConfig strings = CStringConfig.singleton;
            string strPath = string.Empty;
            if (!Singleton<CVersionManager>.singleton.IsResFileExist("Config/" + strings.strFileName, ref strPath))
            {
                return;
            }
            CSVFileHelper helper = new CSVFileHelper();
            if (!helper.open(File.ReadAllBytes(strPath)))
            {
                return;
            }
            // The same two columns the table has, below a header row as CSVFileHelper expects.
            StringBuilder sb = new StringBuilder("key,value\n");
            foreach (CSVFileHelper.stTrunkData row in helper.mapData.Values)
            {
                string strValue = row.GetValue(1);
                if (strValue.Contains(DEFAULT_HTTP))
                {
                    sb.Append(row.GetValue(0)).Append(',').Append(strValue.Replace(DEFAULT_HTTP, s_strHttp)).Append('\n');
                }
            }
            strings.LoaderSuccess(strings.strFileName, Encoding.UTF8.GetBytes(sb.ToString()));
        }
    }
}
