/*
 * Static helpers for a Unity client that uses NGUI. They cover conditional debug logging, stream
 * copying and zlib inflation, and conversion between Unix-second timestamps, server time and local
 * DateTime values. They also cover byte-length checks of text, emoticon tag rewriting, random
 * picks without repeats, MD5 hex digests, NGUI child lookup, activation, tweening, click binding
 * and layout, and number and duration formatting. Every timestamp helper measures seconds from
 * 1970-01-01 converted to the device's local zone, and server-side time comes from
 * CData.playerInfo. The lookup helpers return null on failure and log a warning unless bLog is
 * false; the Attach helpers build on them, and GetServerTime helpers feed the day and clock
 * helpers. The only mutable state is the lazily chosen local log file path.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using ComponentAce.Compression.Libs.zlib;
using Network;
using static CConfig;
using System.Globalization;


public static class Utils
{
    #region format string
    /// <summary>
    /// Used by GetBoldFontText to detect text that already carries the bold opening tag;
    /// STR_BOLD_PAIR is the format string that wraps text in that tag and a closing [-].
    /// </summary>
    private const string STR_BOLD = "[b]";
    private const string STR_BOLD_PAIR = "[b]{0}[-]";
    #endregion
    //各种日志输出功能
    private static string s_strFile = null;
    //在本地写入log 
    [System.Diagnostics.Conditional("DEBUG_LTHD")]
    public static void LogLocal(string strMessage)
    {
        // The path is fixed on the first call after start-up, so every later call in the same
        // process appends to one file named after that first moment.
        if (s_strFile == null)
        {
            string nowTime;
            System.DateTime time = System.DateTime.Now;
            nowTime = time.ToString("yyyy_MM_dd__H_mm_ss");
            s_strFile = UnityEngine.Application.persistentDataPath + "/log" + nowTime + ".log";
        }
        // Each line is prefixed with the current local time in the current culture's default
        // format; AppendAllText creates the file if it does not exist yet.
        System.IO.File.AppendAllText(s_strFile, DateTime.Now.ToString() + ": " + strMessage + "\n");
    }

    /// <summary>
    /// Multiple Conditional attributes combine as "or": the call is kept when the caller is
    /// compiled with either REPORTER or DEBUG_LTHD defined, and removed entirely, arguments
    /// included, otherwise.
    /// </summary>
    [System.Diagnostics.Conditional("REPORTER")]
    [System.Diagnostics.Conditional("DEBUG_LTHD")]
    public static void Log(object message)
    {
        UnityEngine.Debug.Log(message);
    }

    [System.Diagnostics.Conditional("DEBUG_LTHD")]
    [System.Diagnostics.Conditional("REPORTER")]
    public static void LogWarning(object message)
    {
        UnityEngine.Debug.LogWarning(message);
    }

    [System.Diagnostics.Conditional("DEBUG_LTHD")]
    [System.Diagnostics.Conditional("REPORTER")]
    public static void LogError(object message)
    {
        UnityEngine.Debug.LogError(message);
    }

    //转字节码
    public static byte[] StreamToBytes(Stream stream)
    {
        // The buffer is sized from stream.Length, so the stream must support Length and Seek; the
        // rewind afterwards lets the caller read the same stream again from its start.
        Byte[] bytes = new Byte[stream.Length];
        stream.Read(bytes, 0, bytes.Length);
        stream.Seek(0, SeekOrigin.Begin);
        return bytes;
    }

    //的到stream
    public static Stream BytesToStream(Byte[] bytes)
    {
        // MemoryStream wraps the given array as its backing store instead of copying it, so writes
        // through the stream change the caller's array and the stream cannot grow past its length.
        Stream stream = new MemoryStream(bytes);
        return stream;
    }

    public static float AngleVector360(Vector3 from_, Vector3 to_)
    {
        // Only the z part of the cross product is checked, so the sign tells a counter-clockwise
        // from a clockwise turn in the XY plane; vectors with z components are still measured by
        // their full 3D angle. A zero z (parallel vectors) falls to the second branch, giving 360
        // for identical and 180 for opposite directions.
        Vector3 v3 = Vector3.Cross(from_, to_);
        if (v3.z > 0)
        {
            return Vector3.Angle(from_, to_);
        }
        return 360 - Vector3.Angle(from_, to_);
    }

    public static void CopyStream(Stream input, Stream output)
    {
        // Copies in 2000-byte chunks until Read returns 0; neither stream is rewound or closed
        // here, so the caller owns both positions and lifetimes.
        Byte[] buffer = new Byte[2000];
        int len;
        while ((len = input.Read(buffer, 0, 2000)) > 0)
        {
            output.Write(buffer, 0, len);
        }
        output.Flush();
    }

    public static Stream DeCompressStream(Stream sourceStream)
    {
        MemoryStream destinationStream = new MemoryStream();
        // A ZOutputStream built without a compression level inflates what is written to it, so
        // copying compressed data in yields the decompressed bytes in destinationStream.
        ZOutputStream outStream = new ZOutputStream(destinationStream);
        CopyStream(sourceStream, outStream);
        // finish pushes out any inflated bytes still held inside the zlib state; without it the
        // tail of the data would be missing. The returned stream's position is left at its end.
        outStream.finish();
        return destinationStream;
    }

    public static byte[] DeCompressBytes(byte[] sourceByte)
    {
        MemoryStream sourceMS = new MemoryStream(sourceByte);
        Stream foutStream = Utils.DeCompressStream(sourceMS);
        byte[] foutBytes = new byte[foutStream.Length];
        // DeCompressStream leaves the position at the end, so it has to be reset before reading
        // the decompressed bytes back out.
        foutStream.Position = 0;
        foutStream.Read(foutBytes, 0, foutBytes.Length);
        foutStream.Close();
        sourceMS.Close();
        return foutBytes;
    }

    public static string GetResName(string strName)
    {
        // Returns the name unchanged.
        string _bundleName = strName;
        return _bundleName;
    }

    public static int GetServerTimeWithTimeStamp()
    {
        // Reads the server-side Unix timestamp kept by CData.playerInfo; the other server-time
        // helpers all go through this value.
        return CData.playerInfo.GetServerTimeStamp();
    }

    public static DateTime GetServerTimeWithDateTime()
    {
        // Turns the server timestamp into a local-zone DateTime with GetDateTime, so hour and day
        // fields reflect the device's time zone.
        return GetDateTime(CData.playerInfo.GetServerTimeStamp());
    }
    public static int GetLocalTimeWithTimeStamp()
    {
        return GetTimeStamp(GetLocalTimeWithDateTime());
    }

    public static DateTime GetLocalTimeWithDateTime()
    {
        return System.DateTime.Now;
    }
    public static long GetLocalTimeWithTimeTicks()
    {
        return DateTime.Now.Ticks;
    }

    /// <summary>
    /// Takes the epoch as UTC, shifts it into the local zone, then adds the seconds as ticks
    /// (10,000,000 per second). In a UTC+8 zone, timestamp 3600 gives 1970-01-01 09:00. Inverse of
    /// GetTimeStamp.
    /// </summary>
    public static DateTime GetDateTime(int nTimeStamp)
    {
        // 转换为时间
        DateTime time = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // 返回标准时间    
        long lTime = time.Ticks + 10000000L * (long)nTimeStamp;
        System.DateTime outTime = new System.DateTime(lTime);
        return outTime;
    }

    public static int GetTimeStamp(DateTime date)
    {
        // 转换为时间
        DateTime time = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // Subtracts the same local-zone epoch used by GetDateTime, so the two round-trip;
        // fractional seconds are cut off by the int cast.
        return (int)((date - time).TotalSeconds);
    }
    //和服务器差别
    public static int GetServerTimeDifference(int nTime)
    {
        // Positive when nTime lies after the current server time: a value 60 seconds ahead of
        // server now returns 60, one already passed returns a negative number.
        int timedi = nTime - GetServerTimeWithTimeStamp();
        return timedi;
    }

    public static int GetServerTotalSec()
    {
        DateTime now = GetServerTimeWithDateTime();
        // Seconds since local midnight of the server time: 01:02:03 gives 3723.
        int totalSecond = now.Hour * 3600 + now.Minute * 60 + now.Second;
        return totalSecond;
    }

    /// <summary>
    /// Computes a week index of the year, not a weekday, from the server date's DayOfYear (1-based)
    /// and the weekday of January 1.
    /// </summary>
    public static int GetDayOfWeek()
    {
        DateTime now = GetServerTimeWithDateTime();
        int day = now.DayOfYear;
        DateTime dt = new DateTime(now.Year, 1, 1);
        if (dt.DayOfWeek == DayOfWeek.Sunday)
        {
            // With January 1 a Sunday, days 1 to 6 give 1 and day 7 gives 2.
            return day / 7 + 1;
        }
        else
        {
            // Example with January 1 a Wednesday (DayOfWeek 3): day 12 gives 12 - 4 = 8, 8 / 7 =
            // 1, result 3. For the first days the difference is negative and integer division
            // truncates toward zero, so days 1 to 10 all give 2.
            int weekday = day - (7 - (int)dt.DayOfWeek);
            return (weekday / 7) + 2;
        }
    }

    public static int GetServerTotalSecBaseFive()
    {
        DateTime now = GetServerTimeWithDateTime();
        int totalSecond = now.Hour * 3600 + now.Minute * 60 + now.Second;
        // Times of day before hour 5 are pushed past the end of the day by Define.DAY_TO_SECOND,
        // so a game day running from 05:00 to the next 05:00 compares in ascending order.
        if (totalSecond < (5 * Define.HOUR_TO_SECOND))
        {
            return totalSecond + Define.DAY_TO_SECOND;
        }

        return totalSecond;
    }

    public static string getFormatTimeBySec(int nTimeStamp, string format)
    {
        // 转换为时间
        DateTime time = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        // 返回标准时间    
        long lTime = time.Ticks + 10000000L * (long)nTimeStamp;
        System.DateTime outTime = new System.DateTime(lTime);
        // Same conversion as GetDateTime, then formatted with the invariant culture so month and
        // day names do not follow the device language.
        return outTime.ToString(format, DateTimeFormatInfo.InvariantInfo);
    }

    public static DateTime FormatDateTime(string strDate, string strFormat = "yyyyMMdd")
    {
        DateTime outTime;
        try
        {
            // The whole string must match strFormat exactly; the default expects eight digits of
            // year, month and day.
            outTime = DateTime.ParseExact(strDate, strFormat, CultureInfo.CurrentCulture);
            return outTime;
        }
        catch (Exception)
        {
            // On any parse failure the local current time is returned, so callers cannot tell a
            // bad string from a real date.
            outTime = DateTime.Now;
            return outTime;
        }
    }

    public static string TransTimeSecondIntToString(int nSecond)
    {
        // Hours are not wrapped at a day, so a count beyond 99 hours prints more than two hour
        // digits.
        int hourt = nSecond / Define.HOUR_TO_SECOND;
        int minute = (nSecond % Define.HOUR_TO_SECOND) / 60;
        int subsec = nSecond % 60;
        return string.Format("{0:D2}:{1:D2}:{2:D2}", hourt, minute, subsec);
    }
    /// <summary>
    /// 将xx:xx:xx格式的字符串解析成时间
    /// </summary>
    public static DateTime GetFormatDateTime(string strDayTime)
    {
        try
        {
            if (strDayTime != null)
            {
                int hour = 0;
                int minute = 0;
                int second = 0;
                // Parts after the third colon are ignored, and missing parts stay 0, so "8:30"
                // becomes 08:30:00.
                string[] strTime = strDayTime.Split(':');

                if(strTime.Length > 0)
                {
                    hour = Convert.ToInt32(strTime[0]);
                }
                if(strTime.Length > 1)
                {
                    minute = Convert.ToInt32(strTime[1]);
                }
                if(strTime.Length > 2)
                {
                    second = Convert.ToInt32(strTime[2]);
                }
                if (hour == 24)
                {
                    // An hour of exactly 24 is read as the last second of the same day, so an end
                    // time written as 24:00 stays within today.
                    hour = 23;//超过了就当是云香的最后时间
                    minute = 59;
                    second = 59;
                }

                DateTime servertime = GetServerTimeWithDateTime();
                // The clock time is placed on today's date by server time. An out-of-range field
                // or a non-numeric part throws and is caught below, as does any other exception
                // here.
                return new DateTime(servertime.Year, servertime.Month, servertime.Day, hour, minute, second);
            }
        }
        catch (Exception)
        {

        }
        // Reached for a null input or any failure; it returns the device's local now, not server
        // time.
        return DateTime.Now;
    }

    public static int GetWordLengthWithLocal(string strWord)
    {
        if (string.IsNullOrEmpty(strWord))
        {
            return 0;
        }
        // Counts bytes in GB18030, where ASCII characters take one byte and common Chinese
        // characters two, so the result is a display width rather than a character count.
        byte[] targetbyte = System.Text.Encoding.GetEncoding("gb18030").GetBytes(strWord);
        if (targetbyte == null)
        {
            return 0;
        }
        return targetbyte.Length;
    }
    //检查本地字符串是否有效
    public static bool CheckWordLengthValidWithLocal(string strWord, int nLengthLimit)
    {
        if (string.IsNullOrEmpty(strWord))
        {
            // Empty or null text counts as valid.
            return true;
        }
        byte[] targetbyte = System.Text.Encoding.GetEncoding("gb18030").GetBytes(strWord);
        if (targetbyte == null)
        {
            return false;
        }
        // The limit is inclusive here, unlike CheckWordLengthValid.
        return targetbyte.Length <= nLengthLimit;
    }
    //检查字符串是否有效
    public static bool CheckWordLengthValid(string strWord, int nLengthLimit)
    {
        if (string.IsNullOrEmpty(strWord))
        {
            return true;
        }
        byte[] tBytes = System.Text.Encoding.UTF8.GetBytes(strWord);
        if (tBytes == null)
        {
            return false;
        }
        // Re-encodes the UTF-8 bytes into the code page NetDefine.PAGE_CODE, so the length is
        // measured in the encoding the text would take there.
        byte[] targetbyte = System.Text.Encoding.Convert(System.Text.Encoding.UTF8, System.Text.Encoding.GetEncoding(NetDefine.PAGE_CODE), tBytes);
        if (targetbyte == null)
        {
            return false;
        }
        // The limit is exclusive: text whose converted length equals nLengthLimit is rejected.
        return targetbyte.Length < nLengthLimit;
    }

    /// <summary>
    /// True when nValue lies between nMin and nMax, both ends included.
    /// </summary>
    public static bool IntIsBetween(int nValue, int nMin, int nMax)
    {
        // If nMin is greater than nMax, no value can satisfy both tests and the result is false.
        return nValue >= nMin && nValue <= nMax;
    }

    #region string format
    /// <summary>
    /// Maps only the ASCII digits '0' to '9'; every other character, full-width digits included,
    /// returns -1 so callers can test with &gt;= 0.
    /// </summary>
    public static int CharToDecimal(char ch)
    {
        switch (ch)
        {
            case '0':
                return 0;
            case '1':
                return 1;
            case '2':
                return 2;
            case '3':
                return 3;
            case '4':
                return 4;
            case '5':
                return 5;
            case '6':
                return 6;
            case '7':
                return 7;
            case '8':
                return 8;
            case '9':
                return 9;
        }
        return -1;
    }

    //#12 -> *#img=12#*转换
    public static string TransferredFaceStr(string strValue)
    {
        // First pass collects every distinct two-digit number that directly follows a '#'; the
        // replacing happens only after the scan, so the inserted "#" characters are never
        // rescanned.
        int index = strValue.IndexOf('#');
        HashSet<int> indexSet = new HashSet<int>();
        while (index != -1)
        {
            // A '#' needs two more characters after it; one in the last two positions ends the
            // scan.
            if (index + 2 >= strValue.Length)
            {
                break;
            }
            int c1 = CharToDecimal(strValue[index + 1]);
            int c2 = CharToDecimal(strValue[index + 2]);
            if (c1 >= 0 && c2 >= 0)
            {
                int iNum = c1 * 10 + c2;
                if (!indexSet.Contains(iNum))
                {
                    indexSet.Add(iNum);
                }
            }
            // Step past the current '#' so the next IndexOf finds a later one; this also lets
            // "##12" find the code at the second '#'.
            index++;
            index = strValue.IndexOf('#', index);
        }
        foreach (int index1 in indexSet)
        {
            // Replaces every "#NN" for each collected number, padded to two digits so "#05"
            // matches 5. Example: "a#12b#12#3" becomes "a*#img=12#*b*#img=12#*#3". A longer run
            // such as "#123" has only its first two digits replaced, leaving the trailing 3.
            strValue = strValue.Replace(string.Format("#{0:d2}", index1), string.Format("*#img={0:d2}#*", index1));
        }
        return strValue;
    }

    #endregion

    #region 随机一定范围的位置
    /// <summary>
    /// 随机一定范围的位置
    /// </summary>
    /// <param name="nMax">取值范围的整数区间</param>
    /// <param name="nCount">取多少取值产生随机值</param>
    /// <returns>随机值的集合</returns>
    public static List<int> GetRandom(int nMax, int nCount)
    {
        // Pool of candidate values 0 to nMax - 1; picked values are swapped to the shrinking tail
        // of this pool.
        List<int> lstInt = new List<int>();
        for (int i = 0; i < nMax; i++)
        {
            lstInt.Add(i);
        }
        List<int> lstRet = new List<int>();
        int nReplaceIndex = nMax - 1;
        for (int i = 0; i < nCount; i++)
        {
            // The int overload of Range excludes its upper bound, so the slot picked lies at or
            // below nReplaceIndex. The picked value is moved to the tail and the tail shrinks, so
            // no value repeats. nCount must not exceed nMax, or nReplaceIndex goes negative and
            // the list index throws.
            int index1 = UnityEngine.Random.Range(0, nReplaceIndex + 1);
            int nTemp = lstInt[nReplaceIndex];
            lstInt[nReplaceIndex] = lstInt[index1];
            lstInt[index1] = nTemp;
            lstRet.Add(lstInt[nReplaceIndex]);
            nReplaceIndex--;
            if (lstRet.Count >= nCount)
            {
                break;
            }
        }

        // The values come back in the order they were drawn, not sorted.
        return lstRet;
    }
    #endregion

    #region 字符串MD5加密
    public static string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        // Hashes the UTF-8 bytes of the string, so the same text gives the same digest on every
        // platform.
        byte[] bytes = ue.GetBytes(strToEncrypt);

        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the encrypted bytes back to a string (base 16)  
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes lowercase hex padded to two digits, e.g. 0x0a becomes "0a"; 16
            // hash bytes give a 32-character string.
            hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        return hashString.PadLeft(32, '0');
    }
    #endregion

    #region 颜色

    public static Color GenerateColor(int r, int g, int b)
    {
        // Converts 0 to 255 channel values to Unity's 0 to 1 range; alpha is 1. For example, 255,
        // 128, 0 gives about (1, 0.502, 0).
        return new Color(r / 255.0f, g / 255.0f, b / 255.0f);
    }

    #endregion

    public static Transform FindChildByName(Transform trans, string childName)
    {
        // The search includes inactive objects and trans itself, so trans is returned when its own
        // name matches; the first match in traversal order wins when several children share a
        // name.
        Transform[] childTransform = trans.GetComponentsInChildren<Transform>(true);
        foreach (Transform childNode in childTransform)
        {
            if (childNode == null)
            {
                continue;
            }

            // string.CompareTo compares with the current culture's rules, not ordinally.
            if (childNode.name.CompareTo(childName) == 0)
            {
                return childNode;
            }
        }

        return null;
    }

    #region UI 相关

    /// <summary>
    /// An empty childPath means the root itself; otherwise childPath is a slash-separated path
    /// below root. Returns null when nothing is found, logging a warning only when bLog is true.
    /// </summary>
    public static GameObject FindChildByPath(Transform root, string childPath = null, bool bLog = true)
    {
        GameObject go = null;
        string warnString = null;
        if (root == null)
        {
            if (bLog)
                warnString = "root gameObject is null !";
        }
        else
        {
            Transform tf = null;
            if (string.IsNullOrEmpty(childPath))
            {
                tf = root;
            }
            else
            {
                // FindChild resolves the path relative to root's direct children, so "a/b" means
                // child a then its child b.
                tf = root.FindChild(childPath);
            }

            if (tf == null)
            {
                if (string.IsNullOrEmpty(childPath))
                {
                    if (bLog)
                        warnString = string.Format("can not find gameObject : {0} !", root.name);
                }
                else
                {
                    if (bLog)
                        warnString = string.Format("can not find child gameObject : {0}/{1} !", root.name, childPath);
                }
            }
            else {
                go = tf.gameObject;
            }
        }
        if (bLog && !string.IsNullOrEmpty(warnString))
            Logger.Out(warnString, LogLevel.WARNING, 1);
        return go;
    }

    /// <summary>
    /// A null root returns null here without the warning the Transform overload would log.
    /// </summary>
    public static GameObject FindChildByPath(GameObject root, string childPath = null, bool bLog = true)
    {
        if (root != null)
        {
            return  FindChildByPath(root.transform, childPath, bLog);
        }

        return null;
    }

    /// <summary>
    /// Same lookup as FindChildByPath, then GetComponent&lt;T&gt; on the found object only, not its
    /// children; a missing component also returns null and logs when bLog is true.
    /// </summary>
    public static T FindChildComponentByPath<T>(Transform root, string childPath = null, bool bLog = true) where T : Component
    {
        T t = null;
        string warnString = null;
        if (root == null)
        {
            if (bLog)
                warnString = "root gameObject is null !";
        }
        else
        {
            Transform tf = null;
            if (string.IsNullOrEmpty(childPath))
            {
                tf = root;
            }
            else
            {
                tf = root.FindChild(childPath);
            }

            if (tf == null)
            {
                if (string.IsNullOrEmpty(childPath))
                {
                    if (bLog)
                        warnString = string.Format("can not find gameObject : {0} !", root.name);
                }
                else
                {
                    if (bLog)
                        warnString = string.Format("can not find child gameObject : {0}/{1} !", root.name, childPath);
                }
            }
            else
            {
                t = tf.GetComponent<T>();
                if (t == null)
                {
                    if (bLog)
                        warnString = string.Format("can not get commonent in {0} !", tf.name);
                }
            }
        }

        if (bLog && !string.IsNullOrEmpty(warnString))
            Logger.Out(warnString, LogLevel.WARNING, 1);
        return t;
    }

    public static T FindChildComponentByPath<T>(GameObject root, string childPath = null, bool bLog = true) where T : Component
    {
        if (root != null)
        {
            return FindChildComponentByPath<T>(root.transform, childPath, bLog);
        }
        return null;
    }

    /// <summary>
    /// Returns true whenever go exists, whether or not its state changed, and false only for null.
    /// </summary>
    public static bool SetActiveSafety(GameObject go, bool bActive)
    {
        bool ret = false;
        if (go != null)
        {
            // Compares activeSelf, the object's own flag, so SetActive is only called when the
            // flag actually changes; an object hidden by an inactive parent still counts as active
            // here.
            if (go.activeSelf == (!bActive))
                go.SetActive(bActive);
            ret = true;
        }
        return ret;
    }

    /// <summary>
    /// Leaves an already set go untouched and returns false unless bReAttach is true. When a lookup
    /// runs and fails, go is overwritten with null.
    /// </summary>
    public static bool AttachGameObjectByPath(ref GameObject go, Transform root, string childPath = null, bool bReAttach = false, bool bLog = true)
    {
        if (root == null)
        {
            return false;
        }
        if (go != null && !bReAttach)
        {
            return false;
        }
        go = FindChildByPath(root, childPath, bLog);
        return go != null;
    }

    public static bool AttachGameObjectByPath(ref GameObject go, GameObject root, string childPath = null, bool bReAttach = false, bool bLog = true)
    {
        if (root == null)
        {
            return false;
        }
        return AttachGameObjectByPath (ref go, root.transform, childPath, bReAttach, bLog);
    }

    /// <summary>
    /// This overload has no root null check of its own; FindChildComponentByPath handles a null
    /// root by returning null, which then replaces t.
    /// </summary>
    public static bool AttachComponentByPath<T>(ref T t, Transform root, string childPath = null, bool bReAttach = false, bool bLog = true) where T : Component
    {
        if (t != null && !bReAttach)
        {
            return false;
        }
        t = FindChildComponentByPath<T>(root, childPath, bLog);
        return t != null;
    }

    public static bool AttachComponentByPath<T>(ref T t, GameObject root, string childPath = null, bool bReAttach = false, bool bLog = true) where T : Component
    {
        if (root == null)
        {
            return false;
        }
        return AttachComponentByPath<T>(ref t, root.transform, childPath, bReAttach, bLog);
    }

    public static bool SetActiveSafety<T>(T t, bool bActive) where T : Component
    {
        bool ret = false;
        if (t != null)
        {
            ret = SetActiveSafety(t.gameObject, bActive);
        }
        return ret;
    }

    /// <summary>
    /// Steps run in a fixed order: clear old finish handlers, add the new one, rewind, enable or
    /// disable, then play. The handler is added even when bPlay is false, and with bClearEvents
    /// false repeated calls stack handlers.
    /// </summary>
    public static void SetUITween<T>(T t, bool bPlay, EventDelegate onFinishEvent, bool bClearEvents, bool bResetBegining, bool bReverse) where T : UITweener
    {
        if (t == null)
        {
            return;
        }

        if (bClearEvents)
        {
            t.onFinished.Clear();
        }
        if (onFinishEvent != null)
        {
            t.onFinished.Add(onFinishEvent);
        }
        if (bResetBegining)
        {
            t.ResetToBeginning();
        }
        // Disabling the tweener stops it from advancing; a stop call with the default reset
        // therefore leaves the target at the tween's start state.
        t.enabled = bPlay;
        if (bPlay)
        {
            if (bReverse)
            {
                t.PlayReverse();
            }
            else
            {
                t.PlayForward();
            }
        }
    }

    public static void StartUITween<T>(T t, EventDelegate onFinishEvent = null, bool bClearEvents = true, bool bResetBeginning = true, bool bReverse = false) where T : UITweener
    {
        Utils.SetUITween<T>(t, true, onFinishEvent, bClearEvents, bResetBeginning, bReverse);
    }

    /// <summary>
    /// Calls the same routine as StartUITween with bPlay false, so the event and reset options
    /// still apply while the tweener is disabled.
    /// </summary>
    public static void StopUITween<T>(T t, EventDelegate onFinishEvent = null, bool bClearEvents = true, bool bResetBeginning = true, bool bReverse = false) where T : UITweener
    {
        Utils.SetUITween<T>(t, false, onFinishEvent, bClearEvents, bResetBeginning, bReverse);
    }

    public static void UIOnClick(GameObject go, UIEventListener.VoidDelegate onClickCallback, bool bClear = true, ExButton.BtnType btnType = ExButton.BtnType.NormalButton, string sound = "")
    {
        if (go == null)
        {
            return;
        }

        // Objects with an ExButton get the callback through ExButton's own event list together
        // with the button type and sound; other objects go through UIEventListener, where btnType
        // and sound are ignored.
        ExButton eb = go.GetComponent<ExButton>();
        if (eb != null)
        {
            eb.SetBtnType(btnType, sound);
            if (bClear)
            {
                eb.onClick.Clear();
            }
            // The callback is wrapped so it receives go, matching the UIEventListener signature.
            eb.onClick.Add(new EventDelegate(delegate()
            {
                onClickCallback(go);
            }));
        }
        else
        {
            if (bClear)
            {
                // bClear replaces any earlier handler; otherwise the callback is chained after
                // existing ones.
                UIEventListener.Get(go).onClick = onClickCallback;
            }
            else
            {
                UIEventListener.Get(go).onClick += onClickCallback;
            }
        }
    }

    public static void UIOnClick(GameObject uiRoot, string path, UIEventListener.VoidDelegate onClickCallback, bool bClear = true, ExButton.BtnType btnType = ExButton.BtnType.NormalButton, string sound = "")
    {
        // Looks the target up with logging on, so a wrong path reports a warning and binds
        // nothing.
        GameObject go = FindChildByPath(uiRoot, path);
        if (go != null)
        {
            UIOnClick(go, onClickCallback, bClear, btnType, sound);
        }
    }
    #endregion

    //获得合成的数字
    public static string GetCharacterByNumber(int nNumber)
    {
        // Numbers 0 to 10 map to localized strings looked up by key; any other number gives an
        // empty string.
        switch (nNumber)
        {
            case 0:
                return CString.GetStr("characterNumber0");
            case 1:
                return CString.GetStr("characterNumber1");
            case 2:
                return CString.GetStr("characterNumber2");
            case 3:
                return CString.GetStr("characterNumber3");
            case 4:
                return CString.GetStr("characterNumber4");
            case 5:
                return CString.GetStr("characterNumber5");
            case 6:
                return CString.GetStr("characterNumber6");
            case 7:
                return CString.GetStr("characterNumber7");
            case 8:
                return CString.GetStr("characterNumber8");
            case 9:
                return CString.GetStr("characterNumber9");
            case 10:
                return CString.GetStr("characterNumber10");
            default:
                return string.Empty;
        }
    }

    #region List<T>
    /// <summary>
    /// 将列表中的某一项移到指定位置
    /// </summary>
    /// <typeparam name="T">数据类型</typeparam>
    /// <param name="list">列表对象</param>
    /// <param name="sourceIdx">移动的的值的位置</param>
    /// <param name="targetIdx">移动到的位置</param>
    /// <returns>是否移动成功</returns>
    public static bool MoveItemOfList<T>(List<T> list, int sourceIdx, int targetIdx) where T : class
    {
        bool isSuccess = false;
        // targetIdx refers to the list after the item is removed: moving index 0 to 2 in [A, B, C,
        // D] removes A giving [B, C, D], then inserts it for [B, C, A, D]. A negative or too large
        // index throws inside the try and returns false.
        if (sourceIdx < list.Count)
        {
            try
            {
                T t = list[sourceIdx];
                list.RemoveAt(sourceIdx);
                list.Insert(targetIdx, t);
                isSuccess = true;
            }
            catch
            {
                isSuccess = false;
            }
        }
        return isSuccess;
    }
    #endregion

    /// <summary>
    /// 将数字转化为三个级别的文本显示，万，亿
    /// </summary>
    /// <param name="num"></param>
    /// <param name="isShort"></param>
    /// <returns></returns>
    public static string NumberToString(int num, bool isShort = false, bool isEndByLetter = false)
    {
        // Counts of a hundred million and more are shown as whole units of that size, with the
        // fraction dropped: 250000000 gives "2" plus the localized unit.
        if (num >= 100000000)
        {
            return Mathf.FloorToInt(num * 1f / 100000000f) + CString.GetStr("comm_num_yi");
        }
        else if (isShort)
        {
            // Short mode switches to ten-thousand units from 10000 on; 12345 gives "1W" or "1"
            // plus the localized unit.
            if (num >= 10000)
            {
                if (isEndByLetter)
                {
                    return Mathf.FloorToInt(num * 1f / 10000f) + "W";
                }
                else
                {
                    return Mathf.FloorToInt(num * 1f / 10000f) + CString.GetStr("comm_num_wan");
                }
            }
        }
        else
        {
            // The long mode waits until 100000 before switching, but still divides by 10000: 99999
            // stays "99999", 123456 gives "12" plus the unit.
            if (num >= 100000)
            {
                if (isEndByLetter)
                {
                    return Mathf.FloorToInt(num * 1f / 10000f) + "W";
                }
                else
                {
                    return Mathf.FloorToInt(num * 1f / 10000f) + CString.GetStr("comm_num_wan");
                }
            }
        }
        return num.ToString();
    }

    public static string FormatMinuteTimeBySec(int nSecond, bool isShowSec = false, bool isOverDay = true)
    {
        int hour = nSecond / Define.HOUR_TO_SECOND;
        int minute = (nSecond % Define.HOUR_TO_SECOND) / 60;
        int subsec = nSecond % 60;
        // Only an hour of exactly 24 wraps to 0; longer counts keep their full hour.
        if (!isOverDay && hour == 24)
        {
            hour = 0;
        }
        if (isShowSec)
        {
            // With seconds shown, the hour part is dropped when it is zero, so 125 seconds gives
            // "02:05"; without seconds the result is always hours and minutes.
            if (hour > 0)
            {
                return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, subsec);
            }
            else
            {
                return string.Format("{0:D2}:{1:D2}", minute, subsec);
            }
        }
        else
        {
            return string.Format("{0:D2}:{1:D2}", hour, minute);
        }
    }

    /// <summary>
    /// Joins the ToString of each argument with no separator; null arguments are skipped and a null
    /// array gives an empty string.
    /// </summary>
    public static string FormatString(params object[] objs)
    {
        if (objs == null)
        {
            return string.Empty;
        }
        StringBuilder sb = new StringBuilder();
        for(int i=0;i<objs.Length;i++)
        {
            if(objs[i] != null)
            {
                sb.Append(objs[i].ToString());
            }
        }
        return sb.ToString();
    }

    public static string FormatTimeBySec(int nSec, string pot = ":", 
        bool isShowHours = true, bool isShowMinute = true, bool isShowSecond = true, bool isShowDay = true, bool isCNModel = false)
    {
        // Negative durations are clamped to zero.
        nSec = (nSec >= 0 ) ? nSec : 0;
        int day = nSec / Define.DAY_TO_SECOND;
        int hours = (nSec - day * Define.DAY_TO_SECOND) / Define.HOUR_TO_SECOND;
        int minite = (nSec - day * Define.DAY_TO_SECOND - hours * Define.HOUR_TO_SECOND) / 60;
        int second = nSec % 60;

        // Hidden days are folded into hours, and hidden hours into minutes: 2 days 3 hours 4
        // minutes 5 seconds with days hidden gives "51:04:05".
        if (!isShowDay)
        {
            hours += day * 24;
        }
        if (!isShowHours)
        {
            minite += hours * 60;
        }
        string hourStr = hours >= 10 ? (string.Empty + hours) : ("0" + hours);
        string miniteStr = minite >= 10 ? (string.Empty + minite) : ("0" + minite);
        string secondStr = second >= 10 ? (string.Empty + second) : ("0" + second);
        string dayStr = string.Empty;
        // The day text is the count followed directly by the localized "day_other" string, and
        // only appears when days are shown and non-zero.
        if (day != 0)
        {
            dayStr = isShowDay ? Utils.FormatString(day, CString.FormatStr("day_other")) : string.Empty;
        }
        if (!isCNModel)
        {
            // In this mode isShowMinute and isShowSecond have no effect; minutes and seconds
            // always print with two digits.
            string strHour = isShowHours ? (hourStr + pot) : string.Empty;

            return dayStr + strHour + miniteStr + pot + secondStr;
        }
        else
        {
            // In this mode each unit is shown only when its value is above zero, so a zero
            // duration gives an empty string.
            hourStr = (isShowHours && hours > 0) ? Utils.FormatString(hours, CString.FormatStr("hour")) : string.Empty;
            miniteStr = (isShowMinute && minite > 0) ? Utils.FormatString(minite, CString.FormatStr("minitunes")) : string.Empty;
            secondStr = (isShowSecond && second > 0) ? Utils.FormatString(second, CString.FormatStr("seconds")) : string.Empty;
            return dayStr + hourStr + miniteStr + secondStr;
        }
    }

    #region 两个控件位置与size都调整
    /// <summary>
    /// 调整两个控件位置与size都调整
    /// </summary>
    /// <param name="widget_1"></param>
    /// <param name="widget_2"></param>
    /// <param name="adjustType"></param>
    public static void AdjustTwoWidgets(UIWidget widget_1, UIWidget widget_2, CommonDefine.ADJUST_TWO_WIDGETS_TYPE adjustType, float space = 0)
    {
        // Moves widget_2 horizontally so its facing edge sits space units beside widget_1; its y
        // and z stay as they are. Both local positions are compared directly, so the widgets need
        // to share a parent space.
        if (widget_1 == null || widget_2 == null)
        {
            return;
        }
        float x1, y1, z1, x2, y2, z2, width1, width2;
        x1 = widget_1.transform.localPosition.x;
        width1 = widget_1.width;
        // First find x1, the x of widget_1's edge on the adjust side: its right edge for RIGHT,
        // its left edge for LEFT, derived from where its pivot sits.
        if (widget_1.pivot == UIWidget.Pivot.Left || widget_1.pivot == UIWidget.Pivot.BottomLeft || widget_1.pivot == UIWidget.Pivot.TopLeft)
        {
            if (adjustType == CommonDefine.ADJUST_TWO_WIDGETS_TYPE.RIGHT)
            {
                x1 += width1;
            }
            else if (adjustType == CommonDefine.ADJUST_TWO_WIDGETS_TYPE.LEFT)
            {
            }
        }
        else if (widget_1.pivot == UIWidget.Pivot.Right || widget_1.pivot == UIWidget.Pivot.BottomRight || widget_1.pivot == UIWidget.Pivot.TopRight)
        {
            if (adjustType == CommonDefine.ADJUST_TWO_WIDGETS_TYPE.RIGHT)
            {

            }
            else if (adjustType == CommonDefine.ADJUST_TWO_WIDGETS_TYPE.LEFT)
            {
                x1 -= width1;
            }
        }
        else if (widget_1.pivot == UIWidget.Pivot.Center || widget_1.pivot == UIWidget.Pivot.Bottom || widget_1.pivot == UIWidget.Pivot.Top)
        {
            if (adjustType == CommonDefine.ADJUST_TWO_WIDGETS_TYPE.RIGHT)
            {
                x1 += width1 / 2;
            }
            else if (adjustType == CommonDefine.ADJUST_TWO_WIDGETS_TYPE.LEFT)
            {
                x1 -= width1 / 2;
            }
        }

        x2 = 0;
        y2 = widget_2.transform.localPosition.y;
        z2 = widget_2.transform.localPosition.z;
        width2 = widget_2.width;
        // Then place widget_2's pivot so its near edge lands at x1 plus or minus space. Example:
        // widget_1 left-pivoted at x 100 with width 50, RIGHT, space 10, and widget_2
        // centre-pivoted with width 40: x1 = 150, x2 = 150 + 20 + 10 = 180.
        if (widget_2.pivot == UIWidget.Pivot.Left || widget_2.pivot == UIWidget.Pivot.BottomLeft || widget_2.pivot == UIWidget.Pivot.TopLeft)
        {
            if (adjustType == CommonDefine.ADJUST_TWO_WIDGETS_TYPE.RIGHT)
            {
                x2 = x1 + space;
            }
            else if (adjustType == CommonDefine.ADJUST_TWO_WIDGETS_TYPE.LEFT)
            {
                x2 = x1 - width2 - space;
            }
        }
        else if (widget_2.pivot == UIWidget.Pivot.Right || widget_2.pivot == UIWidget.Pivot.BottomRight || widget_2.pivot == UIWidget.Pivot.TopRight)
        {
            if (adjustType == CommonDefine.ADJUST_TWO_WIDGETS_TYPE.RIGHT)
            {
                x2 = x1 + width2 + space;
            }
            else if (adjustType == CommonDefine.ADJUST_TWO_WIDGETS_TYPE.LEFT)
            {
                x2 = x1 - space;
            }
        }
        else if (widget_2.pivot == UIWidget.Pivot.Center || widget_2.pivot == UIWidget.Pivot.Bottom || widget_2.pivot == UIWidget.Pivot.Top)
        {
            if (adjustType == CommonDefine.ADJUST_TWO_WIDGETS_TYPE.RIGHT)
            {
                x2 = x1 + width2 / 2 + space;
            }
            else if (adjustType == CommonDefine.ADJUST_TWO_WIDGETS_TYPE.LEFT)
            {
                x2 = x1 - width2 / 2 - space;
            }
        }
        widget_2.transform.localPosition = new Vector3(x2, y2, z2);
    }
    #endregion

    #region 文本控件样式设定

    public static string GetBoldFontText(string strText)
    {
        string str = string.Empty;
        // Empty text, or text that already contains the bold tag, returns an empty string rather
        // than the input.
        if (!string.IsNullOrEmpty(strText) && !strText.Contains(STR_BOLD))
        {
            str = string.Format(STR_BOLD_PAIR, strText);
        }
        return str;
    }

    #endregion

    /// <summary>
    /// 设置单击,简易的处理
    /// </summary>
    /// <param name="tr"></param>
    /// <param name="path"></param >
    /// <param name="callback"></param>
    public static void OnClick(this Transform tr, string path, EventDelegate.Callback callback)
    {
        // The path must resolve under tr to an object carrying an ExButton.
        ExButton b = tr.Find(path).GetComponent<ExButton>();
        b.Onclick(callback);
    }
    /// <summary>
    /// 计算label指定文本的尺寸
    /// </summary>
    /// <param name="label"></param>
    /// <param name="str"></param>
    /// <returns></returns>
    public static Vector2 GetLabelSize(UILabel label, string str)
    {
        if (label != null)
        {
            // UpdateNGUIText loads this label's font and layout settings into NGUIText's shared
            // state, which CalculatePrintedSize then reads; skipping it would measure with
            // whatever label was set up last. A null label returns a zero vector.
            label.UpdateNGUIText();
            return NGUIText.CalculatePrintedSize(str);
        }
        return new Vector2();
    }

    public static string MakeRelativePath(string fromPath, string toPath)
    {
        if (String.IsNullOrEmpty(fromPath)) throw new ArgumentNullException("fromPath");
        if (String.IsNullOrEmpty(toPath)) throw new ArgumentNullException("toPath");

        // Both paths must be absolute; a relative string makes the Uri constructor throw.
        Uri fromUri = new Uri(fromPath);
        Uri toUri = new Uri(toPath);

        if (fromUri.Scheme != toUri.Scheme) { return toPath;} // path can't be made relative.

        // The result is relative to fromUri's folder: "C:/a/b/" to "C:/a/c/x.txt" gives
        // "../c/x.txt". Without a trailing slash the last segment of fromPath counts as a file
        // name.
        Uri relativeUri = fromUri.MakeRelativeUri(toUri);
        // Unescaping turns sequences such as %20 back into the original characters.
        String relativePath = Uri.UnescapeDataString(relativeUri.ToString());

        if (toUri.Scheme.Equals("file", StringComparison.InvariantCultureIgnoreCase))
        {
            // Uri output uses forward slashes; for file paths they become the platform's directory
            // separator.
            relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
        }

        return relativePath;
    }
}   
