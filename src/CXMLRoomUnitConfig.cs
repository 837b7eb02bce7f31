/*
 * Parses one room element into entry limits, battery multipliers, gold bounds, fish count and
 * costs, plus session times and background picture ids from its children. Each time child adds one
 * open string and one end string to two parallel lists, so index i of both lists forms one
 * session. GetOpenTimes and GetEndTimes convert those strings to DateTime in the same order
 * through Utils.GetFormatDateTime. The fish_pic child supplies comma-separated picture ids, which
 * SplitStrNumToLst turns into integers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security;

public class CXMLRoomUnitConfig
{
    private int m_nType;                                                 // 房间类型
    private int m_nEnterBatteryMin;                                      // 进入房间炮台最小值
    private int m_nEnterBatteryMax;                                      // 进入房间炮台最大值
    private int m_nFightBatteryMin;                                      // 战斗中炮台的最小倍率
    private int m_nFightBatteryMax;                                      // 战斗中炮台的最大倍率
    private int m_minShootNum;                                           // 捕获砸炸弹前，自身至少发射的子弹数量
    private int m_nGoldMin;                                              // 进入房间所携带的最小金币数
    private int m_nGoldMax;                                              // 进入房间所携带的最大金币数
    private int m_nMaxFishNum;                                           // 房间内鱼的最大数目
    private int m_nCostGold;                                             // 进入房间所消耗的6W门票
    private int m_nCostTicket;                                           // 进入房间所消耗的联运门票

    /// <summary>
    /// The public fields and the read-only properties expose the same list instances, so callers
    /// can add to or clear them directly.
    /// </summary>
    public List<string> m_listOpenTime = new List<string>();             // 房间对应的场次开始时间
    public List<string> m_listEndTime = new List<string>();              // 房间对应的场次结束时间
    public List<int> m_listNormalPic = new List<int>();                  // 进入房间后的普通背景ID
    public List<int> m_listSpecialPic = new List<int>();                 // 进入房间后的特殊背景ID

    public int nType
    {
        get { return m_nType; }
    }
    public int nEnterBatteryMin
    {
        get { return m_nEnterBatteryMin; }
    }
    public int nEnterBatteryMax
    {
        get { return m_nEnterBatteryMax; }
    }
    public int nFightBatteryMin
    {
        get { return m_nFightBatteryMin; }
    }
    public int nFightBatteryMax
    {
        get { return m_nFightBatteryMax; }
    }
    public int nMinShootNum
    {
        get { return m_minShootNum; }
    }
    public int nGoldMin
    {
        get { return m_nGoldMin; }
    }
    public int nGoldMax
    {
        get { return m_nGoldMax; }
    }
    public int nMaxFishNum
    {
        get { return m_nMaxFishNum; }
    }
    public int nCostGold
    {
        get { return m_nCostGold; }
    }
    public int nCostTicket
    {
        get { return m_nCostTicket; }
    }
    public List<string> listOpenTime
    {
        get { return m_listOpenTime; }
    }
    public List<string> listEndTime
    {
        get { return m_listEndTime; }
    }
    public List<int> listNormalPic
    {
        get { return m_listNormalPic; }
    }
    public List<int> listSpecialPic
    {
        get { return m_listSpecialPic; }
    }

    /// <summary>
    /// A null element leaves everything unset. Missing numeric attributes read as 0, and empty ones
    /// throw FormatException.
    /// </summary>
    public void Init(SecurityElement element)
    {
        if (element == null)
        {
            return;
        }

        //         <room type="1" battery_min="10" battery_max="100" fight_battery_min="10" fight_battery_max="50" min_shoot="100" gold_min="20000" gold_max="50000" fishnum="60" costgold="6000" ticket="1">
        //             <time opentime="2014-8-12 1:00" endtime="2014-8-12 2:00"/>
        //             <time opentime="2014-8-12 8:00" endtime="2014-8-12 9:00"/>
        //             <time opentime="2014-8-12 10:00" endtime="2014-8-12 11:00"/>
        //             <time opentime="2014-8-12 16:00" endtime="2014-8-12 17:00"/>
        //             <time opentime="2014-8-12 19:00" endtime="2014-8-12 20:00"/>
        //             <time opentime="2014-8-12 21:00" endtime="2014-8-12 22:00"/>
        //             <fish_pic normal_pic="0,1,2,3,4,5,6,7" special_pic="8,9,10,11,12,13"/>
        //         </room>

        m_nType = Convert.ToInt32(element.Attribute("type"));
        m_nEnterBatteryMin = Convert.ToInt32(element.Attribute("battery_min"));
        m_nEnterBatteryMax = Convert.ToInt32(element.Attribute("battery_max"));
        m_nFightBatteryMin = Convert.ToInt32(element.Attribute("fight_battery_min"));
        m_nFightBatteryMax = Convert.ToInt32(element.Attribute("fight_battery_max"));
        m_minShootNum = Convert.ToInt32(element.Attribute("min_shoot"));
        m_nGoldMin = Convert.ToInt32(element.Attribute("gold_min"));
        m_nGoldMax = Convert.ToInt32(element.Attribute("gold_max"));
        m_nMaxFishNum = Convert.ToInt32(element.Attribute("fishnum"));
        m_nCostGold = Convert.ToInt32(element.Attribute("costgold"));
        m_nCostTicket = Convert.ToInt32(element.Attribute("ticket"));
        // Children is null for a room with no child elements, and returning here leaves the four
        // lists empty.
        if (element.Children == null)
        {
            return;
        }
        foreach (SecurityElement task in element.Children)
        {
            if (task == null)
            {
                continue;
            }
            if (string.IsNullOrEmpty(task.Tag))
            {
                continue;
            }

            // Tags are compared case-sensitively, and children with any other tag are ignored.
            if (task.Tag.Equals("time"))
            {
                // Both attributes are added even when absent, storing null, so the open and end
                // lists stay the same length and line up by index.
                string strTime = task.Attribute("opentime");
                m_listOpenTime.Add(strTime);
                string strTime1 = task.Attribute("endtime");
                m_listEndTime.Add(strTime1);
            }
            else if (task.Tag.Equals("fish_pic"))
            {
                // The picture list text passes through LocalizeConfigStr before splitting. An
                // empty result skips that list and leaves it empty.
                string strNum = CConfigUtilities.LocalizeConfigStr(task.Attribute("normal_pic"));
                if (!string.IsNullOrEmpty(strNum))
                {
                    SplitStrNumToLst(ref m_listNormalPic, strNum);
                }

                string strNum1 = CConfigUtilities.LocalizeConfigStr(task.Attribute("special_pic"));
                if (!string.IsNullOrEmpty(strNum1))
                {
                    SplitStrNumToLst(ref m_listSpecialPic, strNum1);
                }
            }
        }
    }

    /// <summary>
    /// Builds a fresh list on each call, with one DateTime per stored string in the same order, so
    /// result i matches GetEndTimes()[i].
    /// </summary>
    public List<DateTime> GetOpenTimes()
    {
        List<DateTime> lstRet = new List<DateTime>();
        for (int i = 0; i < listOpenTime.Count; i++)
        {
            DateTime dt = Utils.GetFormatDateTime(listOpenTime[i]);
            lstRet.Add(dt);
        }

        return lstRet;
    }

    /// <summary>
    /// Works like GetOpenTimes for the end strings; pair the two results by index to get each
    /// session's window.
    /// </summary>
    public List<DateTime> GetEndTimes()
    {
        List<DateTime> lstRet = new List<DateTime>();
        for (int i = 0; i < listEndTime.Count; i++)
        {
            DateTime dt = Utils.GetFormatDateTime(listEndTime[i]);
            lstRet.Add(dt);
        }

        return lstRet;
    }

    /// <summary>
    /// For example, "0,1,2" appends 0, 1 and 2 to rList. Numbers are appended, so a second fish_pic
    /// child adds to the existing ids.
    /// </summary>
    private void SplitStrNumToLst(ref List<int> rList, string strNum)
    {
        string[] strArray = strNum.Split(',');
        foreach (string strPicID in strArray)
        {
            // int.Parse rejects empty pieces, so a trailing or doubled comma such as "1,,2" throws
            // FormatException. Spaces around a number are accepted.
            int nPicNum = int.Parse(strPicID);
            rList.Add(nPicNum);
        }
    }
}
