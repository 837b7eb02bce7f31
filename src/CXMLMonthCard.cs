/*
 * Parses a monthly-card pay element into price, duration, draw and auto-attack settings. Each
 * child tagged reward becomes a CXMLMonthCardRewardUnitConfig appended to listRewrad. Callers
 * create a CXMLMonthCardUnitConfig, call SetMonthCard with the pay element, and then read the
 * properties and the list.
 */
using System;
using System.Security;
using System.Collections.Generic;

public class CXMLMonthCardUnitConfig
{
    /*
    <pay price="30" holdtime="30" promote_draw="1" auto_attack="1">		
        <reward id="1" itemid="1120007" num="100"/>
    </pay>
    */
    private int m_Price;
    private int m_Holdtime;
    private int m_PromoteDraw;
    private int m_AutoAttack;

    /// <summary>
    /// Only SetMonthCard fills this list, and a second call appends the same rewards again instead
    /// of replacing them.
    /// </summary>
    public List<CXMLMonthCardRewardUnitConfig> listRewrad = new List<CXMLMonthCardRewardUnitConfig>();
    public int Price
    {
        get { return m_Price; }
    }
    public int Holdtime
    {
        get { return m_Holdtime; }
    }
    public int PromoteDraw
    {
        get { return m_PromoteDraw; }
    }

    /// <summary>
    /// Only the stored value 1 counts as enabled; 0, a missing attribute (read as 0) or any other
    /// number gives false.
    /// </summary>
    public bool AutoAttack
    {
        get { return m_AutoAttack == 1 ? true : false; }
    }

    public void SetMonthCard(SecurityElement element)
    {
        if (element == null)
        {
            return;
        }
        m_Price = Convert.ToInt32(element.Attribute("price"));
        m_Holdtime = Convert.ToInt32(element.Attribute("holdtime"));
        m_PromoteDraw = Convert.ToInt32(element.Attribute("promote_draw"));
        m_AutoAttack = Convert.ToInt32(element.Attribute("auto_attack"));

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
            // The tag comparison is case-sensitive, so children with any other tag are skipped
            // without notice.
            if (task.Tag.Equals("reward"))
            {
                CXMLMonthCardRewardUnitConfig rewardConfig = new CXMLMonthCardRewardUnitConfig();
                rewardConfig.SetMonthCardReward(task);
                listRewrad.Add(rewardConfig);
            }

        }
    }
}
















public class CXMLMonthCardRewardUnitConfig
{
    private int m_MonthId;
    private int m_MonthItemId;
    private int m_MonthRewardNnm;
    public int MonthId
    {
        get { return m_MonthId; }
    }
    public int MonthItemId
    {
        get { return m_MonthItemId; }
    }
    public int MonthRewardNnm
    {
        get { return m_MonthRewardNnm; }
    }

    /// <summary>
    /// This method has no null guard, so it relies on SetMonthCard having already skipped null
    /// children.
    /// </summary>
    public void SetMonthCardReward(SecurityElement element)
    {
        m_MonthId = Convert.ToInt32(element.Attribute("id"));
        m_MonthItemId = Convert.ToInt32(element.Attribute("itemid"));
        m_MonthRewardNnm = Convert.ToInt32(element.Attribute("num"));
    }
}
