/*
 * Holds one skill's configuration, parsed from a single XML element by Init and then read through
 * get-only properties. Numeric attributes go straight through Convert.ToInt32, while the name,
 * effect text and forbidden-room string first pass through CConfigUtilities.LocalizeConfigStr. The
 * gold cost is the one optional field: it is read as a localized string and converted only when it
 * is non-empty.
 */
using System;
using UnityEngine;
using System.Security;


/// <summary>
/// 技能配置
/// </summary>
public class CXMLSkillUnitConfig
{
    // 技能ID
    private int m_nSkillID;
    // 技能Type
    private int m_nSkillType;
    // 技能名
    private string m_strName;
    // 目标Type
    private int m_nTargetType;
    // 技能描述
    private string m_strEffect;
    // 技能CD
    private int m_nCDTime;
    // 技能持续时间
    private int m_nSkillTime;
    // 消耗的道具ID
    private int m_nConsumeitemID;
    // 消耗的道具数量
    private int m_nConsumeitemNum;
    // 电池减少量
    private int m_nBatteryDrops;
    // 禁止的房间类型
    private string m_strForbidRoom;
    // 对赛分的减少量
    private int m_nMatchScorePercent;
    // 使用需要的金币数（团队对抗赛需求）
    private int m_nGoldConsume;

    public int nSkillID
    {
        get { return m_nSkillID; }
    }
    public int nSkillType
    {
        get { return m_nSkillType; }
    }
    public string strName
    {
        get { return m_strName; }
    }
    public int nTargetType
    {
        get { return m_nTargetType; }
    }
    public string strEffect
    {
        get { return m_strEffect; }
    }
    public int nCDTime
    {
        get { return m_nCDTime; }
    }
    public int nSkillTime
    {
        get { return m_nSkillTime; }
    }
    public int nConsumeitemID
    {
        get { return m_nConsumeitemID; }
    }
    public int nConsumeitemNum
    {
        get { return m_nConsumeitemNum; }
    }
    public int nBatteryDrops
    {
        get { return m_nBatteryDrops; }
    }
    public string strForbidRoom
    {
        get { return m_strForbidRoom; }
    }
    public int nMatchScorePercent
    {
        get { return m_nMatchScorePercent; }
    }
    public int nGoldConsume
    {
        get { return m_nGoldConsume; }
    }
    #region 构造函数
    public CXMLSkillUnitConfig()
    {
        
    }
    #endregion

    #region 初始化函数
    /// <summary>
    /// A null element returns early and leaves every field at its current value. Otherwise an
    /// absent integer attribute becomes 0, because Convert.ToInt32 returns 0 for a null string,
    /// while present text that is not an integer throws FormatException.
    /// </summary>
    public void Init(SecurityElement element)
    {
        if (element == null)
        {
            return;
        }
        m_nSkillID = Convert.ToInt32(element.Attribute("skillid"));
        m_nSkillType = Convert.ToInt32(element.Attribute("skill_type"));
        m_strName = CConfigUtilities.LocalizeConfigStr(Convert.ToString(element.Attribute("skill_name")));
        m_nTargetType = Convert.ToInt32(element.Attribute("target_type"));
        m_strEffect = CConfigUtilities.LocalizeConfigStr(Convert.ToString(element.Attribute("effect")));
        m_nCDTime = Convert.ToInt32(element.Attribute("cd_time"));
        m_nSkillTime = Convert.ToInt32(element.Attribute("skill_time"));
        m_nConsumeitemID = Convert.ToInt32(element.Attribute("consumeitemId"));
        m_nConsumeitemNum = Convert.ToInt32(element.Attribute("consumeitemNum"));
        m_nBatteryDrops = Convert.ToInt32(element.Attribute("battery_drops"));
        // The forbidden-room value is kept as one string here; nothing in this class splits it
        // into separate room types.
        m_strForbidRoom = CConfigUtilities.LocalizeConfigStr(Convert.ToString(element.Attribute("forbid_room")));
        m_nMatchScorePercent = Convert.ToInt32(element.Attribute("match_score_percent"));
		// 团队对抗赛需求
        string strGoldConsume = CConfigUtilities.LocalizeConfigStr(Convert.ToString(element.Attribute("gold_consume")));
        // This check stops Convert.ToInt32 from throwing on an empty string. An absent or empty
        // gold_consume keeps m_nGoldConsume at its previous value, which is 0 on a new instance.
        if (!string.IsNullOrEmpty(strGoldConsume))
        {
            m_nGoldConsume = Convert.ToInt32(strGoldConsume);
        }
    }
    #endregion

}
