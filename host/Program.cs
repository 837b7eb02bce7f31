// The start: plays the engine player's part and no more. `dotnet run --project host -- [options]`
//   --data DIR          the game's data folder (Application.dataPath; default: the repository's data/)
//   --persistent DIR    the writable folder (Application.persistentDataPath; default: a folder under the temp folder)
//   --server IP:PORT    the game server stand-in (default 127.0.0.1:7600; its HTTP addresses are on PORT + 1)
//   --gate              start with the update gate's scene instead of the splash
//   --platform CODE     the platform code the Android stand-in reports (default 9999, the base platform; another
//                       code is a vendor SDK's platform, whose payments go through SDKPay and answer unpaid)
// Frames run in real time, 30 a second. Commands are read on standard input, one a line:
//   show [path]         the active objects under path (all roots without one), with label texts, sprite names, values
//                       and an audio source's clip, whether it plays and its volume
//   click <path>        a click on the object, as NGUI's UICamera delivers it
//   type <path> <text>  the text into the UIInput at path, or a slider at path moved to the value (0 to 1) as a drag would
//   key <KeyCode>       a key pressed and released (e.g. key Escape)
//   touch <x> <y>       a tap at a screen point (pixels, origin bottom-left)
//   wait <seconds>      let the game run that long before the next command
//   pause <seconds>     the player leaves the app and comes back that much later (OnApplicationPause true, then
//                       false); no frames run meanwhile
//   quit                end the program (as the system would: OnApplicationQuit)
// A path is the object's names from its root, "UI Root/UserLoginPanel/LoginPage"; for `type` the text follows the
// longest prefix that names an object, or the path is given in quotes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public const float FRAME_TIME = 1f / 30f;
        public const string DEFAULT_SERVER = "127.0.0.1:7600";

        private static readonly BlockingCollection<string> s_queueCommand = new BlockingCollection<string>();
        private static float s_fWaitUntil;
        // The frames' clock; it stands still while the app is away (pause).
        private static readonly Stopwatch s_watch = new Stopwatch();

        public static int Main(string[] args)
        {
            string strData = null;
            string strPersistent = null;
            string strServer = DEFAULT_SERVER;
            bool bGate = false;
            for (int i = 0; i < args.Length; i++)
            {
                string strArg = args[i];
                if (strArg == "--gate")
                {
                    bGate = true;
                }
                else if (strArg == "--platform" && i + 1 < args.Length && int.TryParse(args[i + 1], out AndroidBridge.PlatformCode))
                {
                    i++;
                }
                else if ((strArg == "--data" || strArg == "--persistent" || strArg == "--server") && i + 1 < args.Length)
                {
                    string strValue = args[++i];
                    if (strArg == "--data")
                        strData = strValue;
                    else if (strArg == "--persistent")
                        strPersistent = strValue;
                    else
                        strServer = strValue;
                }
                else
                {
                    Console.Error.WriteLine("usage: host [--data DIR] [--persistent DIR] [--server 127.0.0.1:7600] [--gate] [--platform CODE]");
                    return 2;
                }
            }

            strData = Path.GetFullPath(strData ?? FindDataFolder());
            strPersistent = Path.GetFullPath(strPersistent ?? Path.Combine(Path.GetTempPath(), "game-host-persistent"));
            Directory.CreateDirectory(strPersistent);
            if (!ServerAddress.Set(strServer))
            {
                Console.Error.WriteLine("--server takes 127.0.0.1:PORT (loopback only)");
                return 2;
            }
            // The update gate's host setting: the server stand-in's HTTP side, not the address the code names.
            DolphinConstants.UPDATE_URL = ServerAddress.Http;
            DolphinConstants.PRE_UPDATE_URL = ServerAddress.Http;

            Start(strData, strPersistent, bGate);
            Console.WriteLine("data {0}, persistent {1}, server {2}", strData, strPersistent, strServer);

            Thread threadInput = new Thread(ReadInput);
            threadInput.IsBackground = true;
            threadInput.Start();

            s_watch.Start();
            double fNextFrame = 0;
            while (!EngineRuntime.IsQuitting)
            {
                string strCommand;
                while (Time.realtimeSinceStartup >= s_fWaitUntil && s_queueCommand.TryTake(out strCommand))
                {
                    Run(strCommand);
                    if (EngineRuntime.IsQuitting)
                    {
                        return 0;
                    }
                }

                EngineRuntime.Step(FRAME_TIME);

                fNextFrame += FRAME_TIME;
                double fSleep = fNextFrame - s_watch.Elapsed.TotalSeconds;
                if (fSleep > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(fSleep));
                }
            }
            return 0;
        }

        // The engine on the two folders, the scenes built by Scenes, and the first scene loaded.
        public static void Start(string strData, string strPersistent, bool bGate)
        {
            EngineRuntime.Init(strData, strPersistent);
            EngineRuntime.SceneBuilder = Scenes.Build;
            EngineRuntime.FrameEnd = ServerAddress.Follow;
            EngineRuntime.LoadScene(bGate ? Scenes.UPDATE_SCENE : Scenes.START_SCENE);
        }

        // data/ of the repository: looked for from the current folder up, then from the program's folder up.
        static string FindDataFolder()
        {
            foreach (string strStart in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo dir = new DirectoryInfo(strStart); dir != null; dir = dir.Parent)
                {
                    if (File.Exists(Path.Combine(dir.FullName, "Game.slnx")) && Directory.Exists(Path.Combine(dir.FullName, "data")))
                    {
                        return Path.Combine(dir.FullName, "data");
                    }
                }
            }
            return "data";
        }

        static void ReadInput()
        {
            string strLine;
            while ((strLine = Console.In.ReadLine()) != null)
            {
                s_queueCommand.Add(strLine);
            }
            // End of input ends the program once the commands before it have run.
            s_queueCommand.Add("quit");
        }

        // One command line; what it shows goes to standard output.
        public static void Run(string strLine)
        {
            strLine = strLine.Trim();
            if (strLine.Length == 0 || strLine.StartsWith("#"))
            {
                return;
            }
            int nSpace = strLine.IndexOf(' ');
            string strVerb = nSpace < 0 ? strLine : strLine.Substring(0, nSpace);
            string strRest = nSpace < 0 ? string.Empty : strLine.Substring(nSpace + 1).Trim();
            switch (strVerb)
            {
                case "show":
                    Console.Write(Show(strRest));
                    break;
                case "click":
                    Click(strRest);
                    break;
                case "type":
                    Type(strRest);
                    break;
                case "key":
                    KeyCode key;
                    if (Enum.TryParse<KeyCode>(strRest, true, out key))
                        EngineRuntime.PressKey(key);
                    else
                        Console.WriteLine("no key " + strRest);
                    break;
                case "touch":
                    string[] arrXY = strRest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    float fX, fY;
                    if (arrXY.Length == 2 && float.TryParse(arrXY[0], NumberStyles.Float, CultureInfo.InvariantCulture, out fX)
                        && float.TryParse(arrXY[1], NumberStyles.Float, CultureInfo.InvariantCulture, out fY))
                        EngineRuntime.Touch(fX, fY);
                    else
                        Console.WriteLine("touch <x> <y>");
                    break;
                case "wait":
                    float fSeconds;
                    if (float.TryParse(strRest, NumberStyles.Float, CultureInfo.InvariantCulture, out fSeconds))
                        s_fWaitUntil = Time.realtimeSinceStartup + fSeconds;
                    else
                        Console.WriteLine("wait <seconds>");
                    break;
                case "pause":
                    float fAway;
                    if (float.TryParse(strRest, NumberStyles.Float, CultureInfo.InvariantCulture, out fAway))
                        Pause(fAway);
                    else
                        Console.WriteLine("pause <seconds>");
                    break;
                case "quit":
                    EngineRuntime.Quit();
                    break;
                default:
                    Console.WriteLine("commands: show [path], click <path>, type <path> <text>, key <KeyCode>, touch <x> <y>, wait <seconds>, pause <seconds>, quit");
                    break;
            }
        }

        static void Click(string strPath)
        {
            GameObject go = GameObject.Find(strPath);
            if (null == go)
            {
                Console.WriteLine("no active object " + strPath);
            }
            else if (!UICamera.Click(go))
            {
                Console.WriteLine("not clickable: " + strPath);
            }
        }

        // The app goes to the background and comes back: the engine player runs no frames meanwhile.
        static void Pause(float fSeconds)
        {
            EngineRuntime.Pause(true);
            s_watch.Stop();
            Thread.Sleep(TimeSpan.FromSeconds(fSeconds));
            s_watch.Start();
            EngineRuntime.Pause(false);
        }

        static void Type(string strRest)
        {
            GameObject go = null;
            string strText = string.Empty;
            if (strRest.StartsWith("\""))
            {
                int nEnd = strRest.IndexOf('"', 1);
                if (nEnd > 0)
                {
                    go = GameObject.Find(strRest.Substring(1, nEnd - 1));
                    strText = strRest.Substring(nEnd + 1).Trim();
                }
            }
            else
            {
                for (int nSpace = strRest.LastIndexOf(' '); nSpace > 0 && go == null; nSpace = strRest.LastIndexOf(' ', nSpace - 1))
                {
                    go = GameObject.Find(strRest.Substring(0, nSpace));
                    strText = strRest.Substring(nSpace + 1);
                }
            }
            UIInput input = null == go ? null : Own<UIInput>(go);
            UIProgressBar bar = null == go ? null : Own<UIProgressBar>(go);
            float fValue;
            if (null != input)
            {
                input.value = strText;
            }
            else if (null != bar && float.TryParse(strText, NumberStyles.Float, CultureInfo.InvariantCulture, out fValue))
            {
                bar.value = fValue;
            }
            else
            {
                Console.WriteLine("no input field or slider in: " + strRest);
            }
        }

        // The active objects under the path (or every root), one a line, indented by depth.
        public static string Show(string strPath)
        {
            StringBuilder sb = new StringBuilder();
            if (string.IsNullOrEmpty(strPath))
            {
                foreach (GameObject go in new List<GameObject>(EngineRuntime.SceneObjects()))
                {
                    if (null == go.transform.parent && go.activeSelf)
                    {
                        Show(sb, go, 0);
                    }
                }
            }
            else
            {
                GameObject go = GameObject.Find(strPath);
                if (null == go)
                {
                    sb.AppendLine("no active object " + strPath);
                }
                else
                {
                    Show(sb, go, 0);
                }
            }
            return sb.ToString();
        }

        static void Show(StringBuilder sb, GameObject go, int nDepth)
        {
            sb.Append(' ', nDepth * 2).Append(go.name);
            UILabel label = Own<UILabel>(go);
            if (null != label)
                sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
            UISprite sprite = Own<UISprite>(go);
            if (null != sprite && !string.IsNullOrEmpty(sprite.spriteName))
                sb.Append(" sprite=").Append(sprite.spriteName);
            UIBasicSprite fill = Own<UIBasicSprite>(go);
            if (null != fill && fill.fillAmount < 1f)
                sb.Append(" fill=").Append(fill.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            UIProgressBar bar = Own<UIProgressBar>(go);
            if (null != bar)
                sb.Append(" value=").Append(bar.value.ToString("0.##", CultureInfo.InvariantCulture));
            UIToggle toggle = Own<UIToggle>(go);
            if (null != toggle)
                sb.Append(" toggle=").Append(toggle.value ? "on" : "off");
            UIInput input = Own<UIInput>(go);
            if (null != input)
                sb.Append(" input=\"").Append(input.value).Append('"');
            AudioSource audio = Own<AudioSource>(go);
            if (null != audio)
                sb.Append(" clip=").Append(null == audio.clip ? "none" : audio.clip.name).Append(audio.isPlaying ? " playing" : " stopped")
                    .Append(" volume=").Append(audio.volume.ToString("0.##", CultureInfo.InvariantCulture));
            sb.AppendLine();

            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject goChild = go.transform.GetChild(i).gameObject;
                if (goChild.activeSelf)
                {
                    Show(sb, goChild, nDepth + 1);
                }
            }
        }

        // The component of type T on the object itself; unlike GetComponent it never makes one under a placeholder.
        static T Own<T>(GameObject go) where T : Component
        {
            foreach (T t in go.GetComponentsInChildren<T>(true))
            {
                if (t.gameObject == go)
                {
                    return t;
                }
            }
            return null;
        }
    }
}
