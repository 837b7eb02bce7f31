/*
 * Parses seven compressed binary fish data files into lookup tables: four track-point maps (big,
 * small, special, monster), script-monster frames, fish formations and fish lines. LoaderConfig
 * requests each file by name. LoaderSuccess matches the returned name against the configured
 * names, decompresses the buffer, clears the matching table and hands it to one of four parsers,
 * which walk the bytes as big-endian records. Formation entries and line sub-entries are then
 * sorted by activation frame. The Get methods read the filled dictionaries and return null or 0
 * when an ID is absent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 用于加载file.bydr，需要继承IConfigLoaderInTime，实现自己的加载方式
/// </summary>
public class CFishPathConfig : SingletonConfig<CFishPathConfig>, IConfigLoaderInTime
{
    //鱼的路径文件绑定
    public string strFileNameA = "a.bydr";  // 大地图
    public string strFileNameB = "b.bydr";  // 小地图
    public string strFileNameC = "c.bydr";  // 特殊地图
    public string strFileNameD = "d.bydr";  // 怪物地图
    // 脚本怪绑定
    public string strFileName100 = "100.bydr"; // 脚本怪
    // 鱼阵绑定
    public string strFileName200 = "200.bydr"; // 鱼阵
    public string strFileName300 = "300.bydr"; // 鱼线

    /// <summary>
    /// Raw coordinates are multiplied by this and cast to short, which truncates toward zero: a
    /// stored x of 1234 becomes 123.4 and then 123, and -15 becomes -1.5 and then -1.
    /// </summary>
    public const float fScale = 0.1f;
    /// <summary>
    /// Angles use the same truncating scale: a stored 455 gives 45.5 and then 45.
    /// </summary>
    public const float fScaleRotate = 0.1f;

    // 大地图坐标点数据
    private Dictionary<int, VectorTrackInfo> m_mapVecBigTrackPoint = new Dictionary<int, VectorTrackInfo>(); 
    // 小地图坐标点数据
    private Dictionary<int, VectorTrackInfo> m_mapVcSmallTrackPoint = new Dictionary<int, VectorTrackInfo>();
    // 特殊地图坐标数据
    private Dictionary<int, VectorTrackInfo> m_mapVcSpeTrackPoint = new Dictionary<int, VectorTrackInfo>();
    // 怪物地图坐标数据
    private Dictionary<int, VectorTrackInfo> m_mapVcMonsterTrackPoint = new Dictionary<int, VectorTrackInfo>();

    // 脚本怪数据
    private Dictionary<int, List<ScriptFrame>> m_mapVcScriptFrame = new Dictionary<int, List<ScriptFrame>>();
    // 鱼阵数据
    private Dictionary<int, List<FishInSwatch>> m_mapVCFishInSwatch = new Dictionary<int,List<FishInSwatch>>();
    // 鱼阵路径数据
    private Dictionary<int, List<byte>> m_mapVCFishInTrackid = new Dictionary<int, List<byte>>();
    // 鱼线数据
    private Dictionary<int, LineupInfo> m_mapVCFishInLineup = new Dictionary<int, LineupInfo>();

    // 大地图所有路径
    private List<int> m_vcBigTrackID = new List<int>();
    // 小地图所有路径
    private List<int> m_vcSmallTrackID = new List<int>();
    // 特殊地图所有路径
    private List<int> m_vcSpeTrackID = new List<int>();
    // 怪物地图所有路径
    private List<int> m_vcMonsterTrackID = new List<int>();
    /// <summary>
    /// Reports that these binary files need no encoding conversion; of the three loaders here only
    /// CFishVisualEffectConfig answers true.
    /// </summary>
    public bool IsNeedConvertEncoding()
    {
        return false;
    }

    /// <summary>
    /// Each result comes back through LoaderSuccess under the same name, and that name alone routes
    /// it to a table, so changing a strFileName field changes which file fills which table.
    /// </summary>
    public void LoaderConfig()
    {
        LoadConfigData(strFileNameA);
        LoadConfigData(strFileNameB);
        LoadConfigData(strFileNameC);
        LoadConfigData(strFileNameD);
        LoadConfigData(strFileName100);
        LoadConfigData(strFileName200);
        LoadConfigData(strFileName300);
    }

    public void LoaderSuccess(string strFileName, byte[] buf) //加载成功后，crc校验完成后被调用
    {
        // A null buffer leaves every table as it was, since clearing happens only inside the
        // branches below.
        if( buf == null)
        {
            return;
        }

        // Decompression and every parser run inside this try. An exception, such as Array.Copy
        // running past the end of a truncated buffer, is caught below and ends this load, leaving
        // the table with whatever records were added before it.
        try
        {
            byte[] depressBuf = Utils.DeCompressBytes(buf);

            // Each branch clears its dictionary (and ID list) before parsing because the parsers
            // return at once when their target is non-empty; without the Clear, a second delivery
            // of the same file would be ignored.
            if (strFileName.Equals(strFileNameA))
            {
                m_mapVecBigTrackPoint.Clear();
                m_vcBigTrackID.Clear();
                LoadTrackPointFile(depressBuf, ref m_mapVecBigTrackPoint, ref m_vcBigTrackID);
            }
            else if (strFileName.Equals(strFileNameB))
            {
                m_mapVcSmallTrackPoint.Clear();
                m_vcSmallTrackID.Clear();
                LoadTrackPointFile(depressBuf, ref m_mapVcSmallTrackPoint, ref m_vcSmallTrackID);
            }
            else if (strFileName.Equals(strFileNameC))
            {
                m_mapVcSpeTrackPoint.Clear();
                m_vcSpeTrackID.Clear();
                LoadTrackPointFile(depressBuf, ref m_mapVcSpeTrackPoint, ref m_vcSpeTrackID);
            }
            else if (strFileName.Equals(strFileNameD))
            {
                m_mapVcMonsterTrackPoint.Clear();
                m_vcMonsterTrackID.Clear();
                LoadTrackPointFile(depressBuf, ref m_mapVcMonsterTrackPoint, ref m_vcMonsterTrackID);
            }
            else if (strFileName.Equals(strFileName100))
            {
                this.m_mapVcScriptFrame.Clear();
                LoadScriptFrameFile(depressBuf, ref m_mapVcScriptFrame);
            }
            else if (strFileName.Equals(strFileName200))
            {
                // m_mapVCFishInTrackid is not cleared here, so a reload adds fish types to the
                // lists already built.
                this.m_mapVCFishInSwatch.Clear();
                LoadFishInSwatchFile(depressBuf, ref m_mapVCFishInSwatch);
                /// 按出现时间排序
                foreach (KeyValuePair<int, List<FishInSwatch>> item in m_mapVCFishInSwatch)
                {
                    // Sorts each formation's entries by m_unActFrame ascending; List.Sort is not
                    // stable, so entries that share a frame may change their relative order.
                    item.Value.Sort(SortFishInSwatchByFrame);
                }

            }
            else if (strFileName.Equals(strFileName300))
            {
                this.m_mapVCFishInLineup.Clear();
                LoadFishInLineupFile(depressBuf, ref m_mapVCFishInLineup);
                foreach (KeyValuePair<int, LineupInfo> item in m_mapVCFishInLineup)
                {
                    // Only the sub-entries are sorted, again by activation frame ascending; the
                    // LineupInfo start and end frames are untouched.
                    item.Value.vcFishLineup.Sort(SortFishLineupByFrame);
                }
            }
        }
        catch (System.Exception e)
        {
        }
    }
    /// <summary>
    /// 大小端转换
    /// </summary>
    /// <param name="bytes"></param>
    void ReverseBytes(byte[] bytes)
    {
        // Swaps bytes from both ends toward the middle, in place; with a one-byte array the loop
        // runs zero times. For {0x01, 0x2C} the result {0x2C, 0x01} makes BitConverter, which
        // reads in host order, yield 0x012C = 300 on a little-endian host, so the file is decoded
        // as big-endian.
        byte temp;
        int len = bytes.Length;
        for (int i = 0; i < len / 2; i++)
        {
            temp = bytes[len - 1 - i];
            bytes[len - 1 - i] = bytes[i];
            bytes[i] = temp;
        }
    }
    /// <summary>
    /// Reads records made of a 4-byte header (2-byte track ID, 2-byte point count) followed by that
    /// many 6-byte points (x, y, angle as signed 16-bit values), storing scaled points per ID and
    /// appending each stored ID to vcTrackID. Returns true without reading if the map already has
    /// entries, false for a null or empty buffer, and true otherwise, including when parsing stops
    /// early.
    /// </summary>
    bool LoadTrackPointFile(byte[] buffer, ref Dictionary<int, VectorTrackInfo> mapTrackPoint ,ref List<int> vcTrackID)
    {
        if (mapTrackPoint.Count > 0)
        {
            return true;
        }
        if (buffer == null || buffer.Length <= 0)
        {
            return false;
        }

        int length = buffer.Length;
        int offset = 0;

        // The same guard is consulted in both the outer and the inner loop; whenever CheckLoop
        // returns false, the loop it is in stops.
        CLoopLimit loop = new CLoopLimit();
        while (offset < length)
        {
            if (!loop.CheckLoop())
            {
                break;
            }

            // 读取当前ID
            byte[] arrID = new byte[2];
            byte[] arrCount = new byte[2];
            Array.Copy(buffer, offset, arrID, 0, 2);
            Array.Copy(buffer, offset + 2, arrCount, 0, 2);
            ReverseBytes(arrID);
            ReverseBytes(arrCount);
            offset += 4;
            // A header that ends exactly at the buffer end carries no points and ends parsing; a
            // 4-byte buffer, for example, yields an empty map.
            if (offset >= length)
            {
                break;
            }
            ushort usID = BitConverter.ToUInt16(arrID, 0);
            ushort usCount = BitConverter.ToUInt16(arrCount, 0);

            // 当前路线的坐标点
            ushort trackpointIndex = 0;
            VectorTrackInfo tracpoint = new VectorTrackInfo();
            // Trace: header bytes 00 07 00 02 give ID 7 with 2 points, so 4 + 2×6 = 16 bytes are
            // consumed before the next header is read.
            while (trackpointIndex < usCount)
            {
                if (!loop.CheckLoop())
                {
                    break;
                }

                byte[] arrx = new byte[2];
                byte[] arry = new byte[2];
                byte[] arrangle = new byte[2];
                Array.Copy(buffer, offset, arrx, 0, 2);
                Array.Copy(buffer, offset + 2, arry, 0, 2);
                Array.Copy(buffer, offset + 4, arrangle, 0, 2);
                ReverseBytes(arrx);
                ReverseBytes(arry);
                ReverseBytes(arrangle);

                short x = BitConverter.ToInt16(arrx, 0);
                short y = BitConverter.ToInt16(arry, 0);
                short angle = BitConverter.ToInt16(arrangle, 0);   // 不需要顺时针，后面会统一反转

                TrackPoint trackpoint = new TrackPoint();
                trackpoint.sX = (short)(x * fScale);
                trackpoint.sY = (short)(y * fScale);
                trackpoint.sAngleValue = (short)(angle * fScaleRotate);
                tracpoint.vTrackPoint.Add(trackpoint);

                trackpointIndex++;
                offset += 6;
                if (trackpointIndex >= usCount)
                {
                    break;
                }
                // Stops once the last complete point reached the buffer end, which also ends the
                // outer loop; a point cut short instead makes Array.Copy throw.
                if (offset >= length)
                {
                    break;
                }
            }

            // Tracks with zero points are neither stored nor listed. A repeated ID replaces the
            // earlier points, but vcTrackID receives the ID once per occurrence, so it can hold
            // duplicates.
            if (tracpoint.vTrackPoint.Count > 0)
            {
                if (mapTrackPoint.ContainsKey(usID))
                {
                    mapTrackPoint[usID] = tracpoint;
                }
                else
                {
                    mapTrackPoint.Add(usID, tracpoint);
                }
                vcTrackID.Add(usID);
            }
        }
        return true;
    }

    /// <summary>
    /// Uses the same header layout (2-byte script ID, 2-byte entry count), then 10-byte entries:
    /// 1-byte big-fish flag, 2-byte frame index, 2-byte track ID, 1-byte fish type, 2-byte x,
    /// 2-byte y. Unlike tracks, coordinates are not scaled, and a script with zero entries is still
    /// stored with an empty list.
    /// </summary>
    bool LoadScriptFrameFile(byte[] buffer, ref Dictionary<int, List<ScriptFrame>> mapVcScriptFrame)
    {
        if (mapVcScriptFrame.Count > 0)
        {
            return true;
        }
        if (buffer == null || buffer.Length <= 0)
        {
            return false;
        }
        int length = buffer.Length;
        int offset = 0;
        CLoopLimit loop = new CLoopLimit();
        while (offset < length)
        {
            if (!loop.CheckLoop())
            {
                break;
            }
            byte[] usLineID = new byte[2];
            byte[] usNum = new byte[2];
            Array.Copy(buffer, offset, usLineID, 0, 2);
            Array.Copy(buffer, offset + 2, usNum, 0, 2);
            ReverseBytes(usLineID);
            ReverseBytes(usNum);
            offset += 4;
            if (offset >= length)
            {
                break;
            }
            List<ScriptFrame> vcScriptFrame = new List<ScriptFrame>();
            ushort scriptid = BitConverter.ToUInt16(usLineID, 0);
            ushort num = BitConverter.ToUInt16(usNum, 0);
            ushort index = 0;
            while (index < num)
            {
                if (!loop.CheckLoop())
                {
                    break;
                }
                byte[] isBig = new byte[1];
                byte[] usActFramdIndex = new byte[2];
                byte[] usTrackID = new byte[2];
                byte[] ucFishType = new byte[1];
                byte[] sX = new byte[2];
                byte[] sY = new byte[2];
                Array.Copy(buffer, offset, isBig, 0, 1);
                Array.Copy(buffer, offset + 1, usActFramdIndex, 0, 2);
                Array.Copy(buffer, offset + 3, usTrackID, 0, 2);
                Array.Copy(buffer, offset + 5, ucFishType, 0, 1);
                Array.Copy(buffer, offset + 6, sX, 0, 2);
                Array.Copy(buffer, offset + 8, sY, 0, 2);

                // Reversing the one-byte arrays changes nothing; only the 2-byte fields are
                // reordered.
                ReverseBytes(isBig);
                ReverseBytes(usActFramdIndex);
                ReverseBytes(usTrackID);
                ReverseBytes(ucFishType);
                ReverseBytes(sX);
                ReverseBytes(sY);

                // ToBoolean yields true for any nonzero byte.
                bool bBig = BitConverter.ToBoolean(isBig, 0);
                ushort usActFrameIndex = BitConverter.ToUInt16(usActFramdIndex, 0);
                ushort usActTrackid = BitConverter.ToUInt16(usTrackID, 0);
                byte ucType = ucFishType[0];
                short sx = BitConverter.ToInt16(sX, 0);
                short sy = BitConverter.ToInt16(sY, 0);

                ScriptFrame nowScriptFrame = new ScriptFrame();
                nowScriptFrame.m_bBigFish = bBig;
                nowScriptFrame.m_usActFrameIndex = usActFrameIndex;
                nowScriptFrame.m_usTrackID = usActTrackid;
                nowScriptFrame.m_ucFishType = ucType;
                nowScriptFrame.m_sX = sx;
                nowScriptFrame.m_sY = sy;
                vcScriptFrame.Add(nowScriptFrame);
                index++;
                offset += 10;
                if (index >= num)
                {
                    break;
                }
                if (offset >= length)
                {
                    break;
                }
            }
            // A repeated script ID replaces the earlier list.
            if (mapVcScriptFrame.ContainsKey(scriptid))
            {
                mapVcScriptFrame[scriptid] = vcScriptFrame;
            }
            else
            {
                mapVcScriptFrame.Add(scriptid, vcScriptFrame);
            }
        }
        return true;
    }

    /// <summary>
    /// Entries here are 13 bytes: 4-byte main ID, 1-byte fish type, 4-byte activation frame, 2-byte
    /// track-or-script ID, 2-byte m_usExistFramesOrTrack, each big-endian. Besides filling the
    /// given map, it records in m_mapVCFishInTrackid the distinct fish types seen for each
    /// track-or-script ID.
    /// </summary>
    bool LoadFishInSwatchFile(byte[] buffer, ref Dictionary<int, List<FishInSwatch>> mapVCFishInSwatch)
    {
        if (mapVCFishInSwatch.Count > 0)
        {
            return true;
        }
        if (buffer == null || buffer.Length <= 0)
        {
            return false;
        }
        int length = buffer.Length;
        int offset = 0;
        CLoopLimit loop = new CLoopLimit();
        while (offset < length)
        {
            if (!loop.CheckLoop())
            {
                break;
            }
            byte[] usLineID = new byte[2];
            byte[] usNum = new byte[2];
            Array.Copy(buffer, offset, usLineID, 0, 2);
            Array.Copy(buffer, offset + 2, usNum, 0, 2);
            ReverseBytes(usLineID);
            ReverseBytes(usNum);
            offset += 4;
            if (offset >= length)
            {
                break;
            }

            List<FishInSwatch> vcFishInSwatch = new List<FishInSwatch>();
            ushort lineid = BitConverter.ToUInt16(usLineID, 0);
            ushort num = BitConverter.ToUInt16(usNum, 0);
            ushort index = 0;

            while (index < num)
            {
                if (!loop.CheckLoop())
                {
                    break;
                }
                byte[] uiMainID = new byte[4];
                byte[] ucFishType = new byte[1];
                byte[] uiActFrame = new byte[4];
                byte[] usTrackOrScriptID = new byte[2];
                byte[] usExistFramesOrTrack = new byte[2];
                Array.Copy(buffer, offset, uiMainID, 0, 4);
                Array.Copy(buffer, offset + 4, ucFishType, 0, 1);
                Array.Copy(buffer, offset + 5, uiActFrame, 0, 4);
                Array.Copy(buffer, offset + 9, usTrackOrScriptID, 0, 2);
                Array.Copy(buffer, offset + 11, usExistFramesOrTrack, 0, 2);
                ReverseBytes(uiMainID);
                ReverseBytes(ucFishType);
                ReverseBytes(uiActFrame);
                ReverseBytes(usTrackOrScriptID);
                ReverseBytes(usExistFramesOrTrack);

                uint uiMainid = BitConverter.ToUInt32(uiMainID, 0);
                byte fishType = ucFishType[0];
                // For example, bytes 00 00 01 2C become 300 after reversal.
                uint actframe = BitConverter.ToUInt32(uiActFrame, 0);
                ushort trackOrScriptID = BitConverter.ToUInt16(usTrackOrScriptID, 0);
                ushort layfishNum = BitConverter.ToUInt16(usExistFramesOrTrack, 0);

                FishInSwatch nowFishInSwatch = new FishInSwatch();
                nowFishInSwatch.m_unMainID = uiMainid;
                nowFishInSwatch.m_ucFishType = fishType;
                nowFishInSwatch.m_unActFrame = actframe;
                nowFishInSwatch.m_usTrackOrScriptID = trackOrScriptID;
                nowFishInSwatch.m_usExistFramesOrTrack = layfishNum;
                vcFishInSwatch.Add(nowFishInSwatch);

                // Types are kept in first-seen order without repeats: entries with types 3, 5, 3
                // on track 12 leave [3, 5] under key 12.
                if (!m_mapVCFishInTrackid.ContainsKey(nowFishInSwatch.m_usTrackOrScriptID))
                {
                    List<byte> typeList = new List<byte>();
                    typeList.Add(nowFishInSwatch.m_ucFishType);
                    m_mapVCFishInTrackid[nowFishInSwatch.m_usTrackOrScriptID] = typeList;
                }
                else
                {
                    List<byte> typeList = m_mapVCFishInTrackid[nowFishInSwatch.m_usTrackOrScriptID];
                    if (!typeList.Contains(nowFishInSwatch.m_ucFishType))
                    {
                        typeList.Add(nowFishInSwatch.m_ucFishType);
                    }
                }

                index++;
                offset += 13;
                if (index >= num)
                {
                    break;
                }
                if (offset >= length)
                {
                    break;
                }
            }

            // A repeated formation ID replaces the earlier list.
            if (mapVCFishInSwatch.ContainsKey(lineid))
            {
                mapVCFishInSwatch[lineid] = vcFishInSwatch;
            }
            else
            {
                mapVCFishInSwatch.Add(lineid, vcFishInSwatch);
            }
        }
        return true;
    }
    /// <summary>
    /// Each line has a 4-byte header (line ID, record count). Each record is a 10-byte head (4-byte
    /// start frame, 4-byte end frame, 2-byte sub-entry count) followed by that many 10-byte
    /// sub-entries (2-byte script ID, 4-byte activation frame, 4-byte main ID). All records of one
    /// line feed a single LineupInfo.
    /// </summary>
    bool LoadFishInLineupFile(byte[] buffer, ref Dictionary<int, LineupInfo> mapVCFishInLineup)
    {
        if (mapVCFishInLineup.Count > 0)
        {
            return true;
        }

        if (buffer == null || buffer.Length <= 0)
        {
            return false;
        }

        int length = buffer.Length;
        int offset = 0;

        CLoopLimit loop = new CLoopLimit();
        while (offset < length)
        {
            if (!loop.CheckLoop())
            {
                break;
            }
            byte[] usLineID = new byte[2];
            byte[] usNum = new byte[2];

            Array.Copy(buffer, offset, usLineID, 0, 2);
            Array.Copy(buffer, offset + 2, usNum, 0, 2);
            ReverseBytes(usLineID);
            ReverseBytes(usNum);
            offset += 4;
            if (offset >= length)
            {
                break;
            }
            LineupInfo nowFishInLineup = new LineupInfo();
            ushort lineid = BitConverter.ToUInt16(usLineID, 0);
            ushort num = BitConverter.ToUInt16(usNum, 0);
            ushort index = 0;
            while (index < num)
            {
                if (!loop.CheckLoop())
                {
                    break;
                }

                byte[] uiStartFrame = new byte[4];
                byte[] uiEndFrame = new byte[4];
                byte[] usSubLineNum = new byte[2];
                Array.Copy(buffer, offset, uiStartFrame, 0, 4);
                Array.Copy(buffer, offset + 4, uiEndFrame, 0, 4);
                Array.Copy(buffer, offset + 8, usSubLineNum, 0, 2);
                ReverseBytes(uiStartFrame);
                ReverseBytes(uiEndFrame);
                ReverseBytes(usSubLineNum);

                uint startFrameNo = BitConverter.ToUInt32(uiStartFrame, 0);
                uint endFrameNo = BitConverter.ToUInt32(uiEndFrame, 0);
                ushort subNum = BitConverter.ToUInt16(usSubLineNum, 0);
                // The head is consumed here, before its sub-entries, so a record with subNum 0
                // occupies exactly 10 bytes.
                offset += 10;
                // Each record overwrites these, so the LineupInfo keeps the start and end frames
                // of the last record read, while sub-entries from every record accumulate in
                // vcFishLineup.
                nowFishInLineup.unStartFrame = startFrameNo;
                nowFishInLineup.unEndFrame = endFrameNo;

                ushort subIndex = 0;
                // Trace: subNum 3 makes the record consume 10 + 3×10 = 40 bytes.
                while (subIndex < subNum)
                {
                    FishInLineup subLineup = new FishInLineup();
                    byte[] usScriptID = new byte[2];
                    byte[] uiActFrame = new byte[4];
                    byte[] uiMainID = new byte[4];

                    Array.Copy(buffer, offset, usScriptID, 0, 2);
                    Array.Copy(buffer, offset + 2, uiActFrame, 0, 4);
                    Array.Copy(buffer, offset + 6, uiMainID, 0, 4);
                    ReverseBytes(usScriptID);
                    ReverseBytes(uiActFrame);
                    ReverseBytes(uiMainID);

                    ushort scriptid = BitConverter.ToUInt16(usScriptID, 0);
                    uint actFrame = BitConverter.ToUInt32(uiActFrame, 0);
                    uint mainid = BitConverter.ToUInt32(uiMainID, 0);
                    subLineup.m_usScriptID = scriptid;
                    subLineup.m_unActFrame = actFrame;
                    subLineup.m_unMainID = mainid;
                    nowFishInLineup.vcFishLineup.Add(subLineup);
                    subIndex++;
                    offset += 10;
                    if (subIndex >= subNum)
                    {
                        break;
                    }

                    if (offset >= length)
                    {
                        break;
                    }
                }

                index++;
                // Ends the line when the buffer is exhausted, even if fewer than num records were
                // read.
                if (offset >= length)
                {
                    break;
                }
            }

            if (mapVCFishInLineup.ContainsKey(lineid))
            {
                mapVCFishInLineup[lineid] = nowFishInLineup;
            }
            else
            {
                mapVCFishInLineup.Add(lineid, nowFishInLineup);
            }
        }
        return true;
    }

    #region 获取数据函数
    /// <summary>
    /// Searches the big, small, special and then monster maps and returns the first hit, so an ID
    /// present in more than one map resolves to the earliest in that order; returns null if none
    /// has it.
    /// </summary>
    public VectorTrackInfo GetTrackInfoByID(int nID)
    {
        if (m_mapVecBigTrackPoint.ContainsKey(nID))
        {
            return m_mapVecBigTrackPoint[nID];
        }
        if (m_mapVcSmallTrackPoint.ContainsKey(nID))
        {
            return m_mapVcSmallTrackPoint[nID];
        }
        if (m_mapVcSpeTrackPoint.ContainsKey(nID))
        {
            return m_mapVcSpeTrackPoint[nID];
        }
        if (m_mapVcMonsterTrackPoint.ContainsKey(nID))
        {
            return m_mapVcMonsterTrackPoint[nID];
        }
        return null;
    }

    /// <summary>
    /// Every stored track has at least one point, so a result of 0 means the ID is unknown.
    /// </summary>
    public int GetTrackInfoAmountByID(int nID)
    {
        VectorTrackInfo nVectorTrackInfo = GetTrackInfoByID(nID);
        if (nVectorTrackInfo != null)
        {
            return nVectorTrackInfo.vTrackPoint.Count;
        }
        return 0;
    }

    /// <summary>
    /// Returns the stored list itself, already sorted by activation frame after loading; returns
    /// null for an unknown ID.
    /// </summary>
    public List<FishInSwatch> GetFishInSwatchByID(int nID)
    {
        if (m_mapVCFishInSwatch.ContainsKey(nID))
        {
            return m_mapVCFishInSwatch[nID];
        }
        return null;
    }

    /// <summary>
    /// Returns the stored LineupInfo or null; its sub-entries are sorted by activation frame.
    /// </summary>
    public LineupInfo GetFishInLineupByID(int nID)
    {
        if (m_mapVCFishInLineup.ContainsKey(nID))
        {
            return m_mapVCFishInLineup[nID];
        }
        return null;
    }

    /// <summary>
    /// Returns the stored frame list in file order, or null for an unknown script ID.
    /// </summary>
    public List<ScriptFrame> GetFishScriptFrameByID(int nID)
    {
        if (m_mapVcScriptFrame.ContainsKey(nID))
        {
            return m_mapVcScriptFrame[nID];
        }
        return null;
    }
    #endregion

    /// <summary>
    /// Comparison for List.Sort: ascending by m_unActFrame, treating a null on either side as
    /// equal.
    /// </summary>
    public static int SortFishInSwatchByFrame(FishInSwatch a, FishInSwatch b)
    {
        if (a == null || b == null)
            return 0;
        return a.m_unActFrame.CompareTo(b.m_unActFrame);
    }
    /// <summary>
    /// Same ordering rule, applied to line sub-entries.
    /// </summary>
    public static int SortFishLineupByFrame(FishInLineup a, FishInLineup b)
    {
        if (a == null || b == null)
            return 0;
        return a.m_unActFrame.CompareTo(b.m_unActFrame);
    }
}
