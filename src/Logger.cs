using System.Diagnostics;

namespace UnityEngine
{
    /// <summary>
    /// The game's log line writer over Debug.Log. Each line names the method it comes from:
    /// nSkipFrames is how many calls above the caller of Out that method sits, so a helper that
    /// logs for its own caller passes 1.
    /// </summary>
    public static class Logger
    {
        public static void Out(string strMsg, LogLevel eLevel, int nSkipFrames)
        {
            string strOrigin = string.Empty;
            StackFrame frame = new StackFrame(1 + nSkipFrames);
            System.Reflection.MethodBase method = frame.GetMethod();
            if (method != null)
            {
                strOrigin = string.Format("[{0}.{1}] ", method.DeclaringType != null ? method.DeclaringType.Name : string.Empty, method.Name);
            }

            switch (eLevel)
            {
                case LogLevel.WARNING:
                    Debug.LogWarning(strOrigin + strMsg);
                    break;
                default:
                    Debug.Log(strOrigin + strMsg);
                    break;
            }
        }
    }
}
