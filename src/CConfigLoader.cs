/*
 * Provides two static entry points for configuration data. ReLoadConfigData asks each config class
 * to reload in a fixed order. CompressZIPConfigData packs the loose files in
 * StreamingAssets/Config under Application.dataPath into a password-protected Config.zip with
 * SharpZipLib and removes each file it packs; the password comes from a native SDK call.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.InteropServices;

using ICSharpCode.SharpZipLib.Zip;

public class CConfigLoader
{
    public static void Init()
    {
    }

    /// <summary>
    /// The calls run one after another, so an exception thrown by one of them stops the calls after
    /// it.
    /// </summary>
    public static void ReLoadConfigData()
    {
        CStringConfig.ReLoadConfigData();
        CConfigConfig.ReLoadConfigData();
        CNewbieGuideConfig.ReLoadConfigData();
        CNewbieGuideRewardConfig.ReLoadConfigData();
        CFishVisualConfig.ReLoadConfigData();
        CFishVisualEffectConfig.ReLoadConfigData();
        CFishCombinationConfig.ReLoadConfigData();
        CBulletVisualConfig.ReLoadConfigData();
        CCannonVisualConfig.ReLoadConfigData();
        CEffectTimeConfig.ReLoadConfigData();
        CFishPathConfig.ReLoadConfigData();

        CXMLConfigConfig.ReLoadConfigData();
        CXMLItemConfig.ReLoadConfigData();
        CXMLBatteryUpConfig.ReLoadConfigData();
        CXMLForgeConfig.ReLoadConfigData();
        CXMLGrandPrixConfig.ReLoadConfigData();
        CXMLAllPeopleConfig.ReLoadConfigData();
        CXMLFreeDrawConfig.ReLoadConfigData();
        CXMLSigninConfig.ReLoadConfigData();
        CXMLLandConfig.ReLoadConfigData();
        CXMLExchangeConfig.ReLoadConfigData();
        CXMLFristTimeReChargeConfig.ReLoadConfigData();
        CXMLDecomposeConfig.ReLoadConfigData();
        CXMLDoleConfig.ReLoadConfigData();
        CXMLRechargerConfig.ReLoadConfigData();
        CXMLRoomConfig.ReLoadConfigData();
        CXMLVIPConfig.ReLoadConfigData();
        CXMlMonthCardConfig.ReLoadConfigData();
        CXMLTaskNoviceConfig.ReLoadConfigData();
        CXMLTaskEverydayConfig.ReLoadConfigData();
        CXMLEverydayLuckDrawConfig.ReLoadConfigData();
        CXMLVIPLuckDrawConfig.ReLoadConfigData();
        CXMLRoleUpConfig.ReLoadConfigData();
        CXMLFastMatchConfig.ReLoadConfigData();
        CXMLSkillConfig.ReLoadConfigData();
        CNameConfig.ReLoadConfigData();
        CXMLChatConfig.ReLoadConfigData();
        CXMLPhoneCardConfig.ReLoadConfigData();
    }

    public static void CompressZIPConfigData()
    {
        string strPath = Application.dataPath + @"/StreamingAssets/Config/";
        DirectoryInfo directoryInfo = new DirectoryInfo(strPath);
        if (false == directoryInfo.Exists)
        {
            return;
        }

        // Makes the path end with the platform separator; where that separator is a backslash, one
        // is appended after the existing '/'.
        if (strPath[strPath.Length - 1] != Path.DirectorySeparatorChar)
        {
            strPath += Path.DirectorySeparatorChar;
        }

        string zipFileName = Application.dataPath + @"/StreamingAssets/Config/Config.zip";
        // File.Delete does nothing when the file is absent, so the first run and later runs both
        // start from a fresh archive.
        File.Delete(zipFileName);
        using (FileStream fsZip = File.Create(zipFileName))
        {
            using (ZipOutputStream zoStream = new ZipOutputStream(fsZip))
            {
                // The SDK returns a native ANSI string pointer. The password is set before any
                // entry is written, so it is in place for every entry added below.
                string szZipEncode = Marshal.PtrToStringAnsi(CSDKInterface.SELLALIN_GetZipEncode());
                zoStream.Password = szZipEncode;
                string[] filenames = Directory.GetFileSystemEntries(strPath);

                foreach (string strFileName in filenames)
                {
                    // Only the top folder is scanned; subfolders are skipped, not recursed into.
                    if (Directory.Exists(strFileName))
                    {
                        continue;
                    }

                    // These are substring checks: any path containing ".meta" or "Config.zip" is
                    // skipped, which also keeps the archive being written from packing itself.
                    if (strFileName.Contains(".meta"))
                    {
                        continue;
                    }

                    if (strFileName.Contains("Config.zip"))
                    {
                        continue;
                    }

                    using (FileStream fsIn = File.OpenRead(strFileName))
                    {
                        byte[] buffer = new byte[fsIn.Length];
                        fsIn.Read(buffer, 0, (int)fsIn.Length);
                        // The entry name is the plain file name, so the archive is flat.
                        string zipName = Path.GetFileName(strFileName);
                        ZipEntry entry = new ZipEntry(zipName);
                        entry.DateTime = DateTime.Now;
                        // The size is taken from the stream before fsIn is closed on the next
                        // line.
                        entry.Size = fsIn.Length;
                        fsIn.Close();

                        zoStream.PutNextEntry(entry);
                        zoStream.Write(buffer, 0, buffer.Length);
                    }

                    // This runs after the using block has disposed the input stream, so the file
                    // is no longer open when it is deleted, and its data then exists only inside
                    // the archive.
                    File.Delete(strFileName);
                }
            }
        }
    }
}
