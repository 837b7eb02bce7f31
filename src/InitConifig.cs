/*
 * Parses System.Security SecurityElement XML nodes into config objects: novice task groups, VIP
 * lottery entries, VIP level settings and the rewards attached to each level. Attributes are read
 * with Element.Attribute, which returns null when an attribute is absent. Convert.ToInt32 turns
 * that null into 0, so a missing number reads as 0, while non-numeric text throws FormatException.
 * CXMLVIPUnitConfig creates a CXMLVIPRewardUnitConfig for each child tagged reward or vipGive. The
 * novice group builds task units from all of its children and indexes them by task id.
 */
using System;
using System.Collections.Generic;
using System.Security;
/// <summary>
/// Groups novice tasks under one type id and icon. GetData returns an empty map until Init has
/// filled it.
/// </summary>
public class CXMLTaskNoviceLstUnitConfig
{
    private int m_nTypeID;
    private int m_nIcon;

    /// <summary>
    /// Keyed by each child's nTaskID. Dictionary.Add throws ArgumentException when two children
    /// share an id, and also when Init is run twice on the same instance.
    /// </summary>
    private Dictionary<int, CXMLTaskInfoUnitConfig> mapTaskNovice = new Dictionary<int, CXMLTaskInfoUnitConfig>();

    public int nTypeID {get { return m_nTypeID; }}
    public int nIcon {get { return m_nIcon; }}

    public void Init(SecurityElement element)
    {
        // With a null element the ids stay 0 and the map stays empty.
        if(null == element)
        {
            return;
        }
        m_nTypeID = Convert.ToInt32(element.Attribute("typeid"));
        m_nIcon = Convert.ToInt32(element.Attribute("icon"));
        if(null == element.Children)
        {
            return;
        }
        // Every child is treated as a task entry, whatever its tag.
        foreach(SecurityElement child  in  element.Children)
        {
            CXMLTaskInfoUnitConfig cUnit  =  new CXMLTaskInfoUnitConfig();
            cUnit.Init(child,true);
            mapTaskNovice.Add(cUnit.nTaskID,cUnit);
        }
    }

    public Dictionary<int, CXMLTaskInfoUnitConfig> GetData()
    {
        return mapTaskNovice;
    }

}

/// <summary>
/// Holds two halves that are filled separately: a VIP level with its draw count, and an entry id
/// with a reward item and count. Each setter writes only its own fields, so the others stay 0 until
/// their setter runs.
/// </summary>
public class CXMLVIPLuckDrawUnitConfig
{
    private int m_VipLevel;//VIP等级
    private int m_LuckDrawNum;//抽奖次数
    private int m_Id;//id
    private int m_RewardId;//奖励id
    private int m_RewardNum;//奖励个数
    /// <summary>
    /// VIP等级
    /// </summary>
    public int VIPLevel { get { return m_VipLevel; } }
    /// <summary>
    /// 奖券抽奖次数
    /// </summary>
    public int LuckDrawNum { get { return m_LuckDrawNum; } }
    /// <summary>
    /// id
    /// </summary>
    public int Id { get { return m_Id; } }
    /// <summary>
    /// 奖励id
    /// </summary>
    public int RewardId { get { return m_RewardId; } }
    /// <summary>
    /// 奖励个数
    /// </summary>
    public int RewardNum { get { return m_RewardNum; } }

    /// <summary>
    /// 设置VIP等级及抽奖次数
    /// </summary>
    /// <param name="element"></param>
    public void SetVipLuckNums(SecurityElement element)
    {
        // There is no null check here, so a null element throws NullReferenceException on the
        // first Attribute call. The same applies in SetRewards.
        m_VipLevel = Convert.ToInt32(element.Attribute("vip"));//VIP等级
        m_LuckDrawNum = Convert.ToInt32(element.Attribute("times"));//抽奖次数
    }

    public void SetRewards(SecurityElement element)
    {
        m_Id = Convert.ToInt32(element.Attribute("id"));//id
        m_RewardId = Convert.ToInt32(element.Attribute("item"));//奖励id
        m_RewardNum = Convert.ToInt32(element.Attribute("num"));//奖励个数
    }

}

/// <summary>
/// Holds one VIP level's numeric settings, localized descriptions and two lists of child entries,
/// all filled by SetVipData.
/// </summary>
public class CXMLVIPUnitConfig
{
    private int m_VipLevel; //VIP等级|
    /// <summary>
    /// Stored as an int. OpenSlowed is true only when the value equals 1, so 0, 2 or a missing
    /// attribute all read as false.
    /// </summary>
    private int m_OpenSlowed; //开启减速功能|
    private int m_LuckDrawNum; //每日抽奖次数|
    private int m_ContinuityReward; //连人斩奖励|
    private int m_KillProbability; //击杀掉落比率|
    private int m_Sum; //升级VIP需要的值|
    private int m_BatteryId; //压强组id
    private int m_ReliefNum; //救济金数量|
    private int m_FreegoldMax; //免费金币上限|
    private int m_MatchIntegral; //话费赛积分|
    /// <summary>
    /// Stored as an int. Bomb is true only when the value equals 1.
    /// </summary>
    private int m_Bomb; //矿机|
    private string m_VipDec; //VIP特权描述|
    private string m_SpecialDec;
    private int m_exchangeCard;

    /// <summary>
    /// SetVipData only appends to both lists and never clears them, so calling it twice on one
    /// instance duplicates every entry.
    /// </summary>
    public List<CXMLVIPRewardUnitConfig> listVipGive = new List<CXMLVIPRewardUnitConfig>();//vip赠送物品列表
    public List<CXMLVIPRewardUnitConfig> listVipReward = new List<CXMLVIPRewardUnitConfig>();//vip奖励列表

    /// <summary>
    /// VIP等级
    /// </summary>
    public int VipLevel { get { return m_VipLevel; } }
    /// <summary>
    /// 减速功能开启
    /// </summary>
    public bool OpenSlowed { get { return m_OpenSlowed == 1 ? true : false; } }
    /// <summary>
    /// 每天领取金币次数
    /// </summary>
    public int LuckDrawNum { get { return m_LuckDrawNum; } }
    /// <summary>
    /// 连续击杀
    /// </summary>
    public int ContinuityReward { get { return m_ContinuityReward; } }
    /// <summary>
    /// 概率翻倍击杀
    /// </summary>
    public int KillProbability { get { return m_KillProbability; } }
    /// <summary>
    /// 升级VIP需要的充值金额
    /// </summary>
    public int NeedMinMoney { get { return m_Sum; } }
    /// <summary>
    /// 压强组Id
    /// </summary>
    public int BatteryId { get { return m_BatteryId; } }
    /// <summary>
    /// 救济金数量
    /// </summary>
    public int ReliefNum { get { return m_ReliefNum; } }
    /// <summary>
    /// 免费金币上限
    /// </summary>
    public int FreegoldMax { get { return m_FreegoldMax; } }
    /// <summary>
    /// 幻话费赛积分
    /// </summary>
    public int MatchIntegral { get { return m_MatchIntegral; } }
    public string SpecialDec { get { return m_SpecialDec; } }
    /// <summary>
    /// 免费幻兑换的次数
    /// </summary>
    public int ExchangeCard { get { return m_exchangeCard; } }
    /// <summary>
    /// 矿机
    /// </summary>
    public bool Bomb { get { return m_Bomb == 1 ? true : false; } }
    /// <summary>
    /// VIP等级特权描述
    /// </summary>
    public string VipDec { get { return m_VipDec; } }
    /// <summary>
    /// VIP等级
    /// </summary>
    /// <param name="element"></param>
    public void SetVipData(SecurityElement element)
    {

        if(null == element)
        {
            return;
        }

        // The attributes are read one by one. If a non-numeric value throws partway through, the
        // fields already assigned keep their new values and the later ones stay at their old
        // values.
        m_VipLevel = Convert.ToInt32(element.Attribute("lv"));
        m_Sum = Convert.ToInt32(element.Attribute("sum"));
        m_BatteryId = Convert.ToInt32(element.Attribute("battery_id"));
        m_ReliefNum = Convert.ToInt32(element.Attribute("reliefNum"));
        m_ContinuityReward = Convert.ToInt32(element.Attribute("continuityReward"));
        m_OpenSlowed = Convert.ToInt32(element.Attribute("open_slowed"));
        m_LuckDrawNum = Convert.ToInt32(element.Attribute("luckDraw_num"));
        m_KillProbability = Convert.ToInt32(element.Attribute("kill_probability"));
        m_FreegoldMax = Convert.ToInt32(element.Attribute("freegoldMax"));
        m_MatchIntegral = Convert.ToInt32(element.Attribute("matchIntegral"));
        m_Bomb = Convert.ToInt32(element.Attribute("bomb"));
        m_VipDec = CConfigUtilities.LocalizeConfigStr(Convert.ToString(element.Attribute("dec")));
        m_SpecialDec = CConfigUtilities.LocalizeConfigStr(Convert.ToString(element.Attribute("special_dec")));
        // The XML attribute name is excharge_card. The extra Convert.ToString passes a missing
        // attribute through as null, so the count still becomes 0.
        m_exchangeCard = Convert.ToInt32(Convert.ToString(element.Attribute("excharge_card")));

        if (null == element.Children) return;
        foreach (SecurityElement child in element.Children)
        {
            // Null children and children without a tag are skipped rather than treated as errors.
            if (null == child) continue;
            if (string.IsNullOrEmpty(child.Tag)) continue;

            // The two tags are tested independently. A child with any other tag is ignored, and an
            // element can hold any number of each kind.
            if (child.Tag.Equals("reward"))
            {
                CXMLVIPRewardUnitConfig reward = new CXMLVIPRewardUnitConfig();
                reward.SetReward(child);
                listVipReward.Add(reward);
            }
            if (child.Tag.Equals("vipGive"))
            {
                CXMLVIPRewardUnitConfig reward = new CXMLVIPRewardUnitConfig();
                reward.SetVipGive(child);
                listVipGive.Add(reward);
            }
        }



    }


}

/// <summary>
/// One class serves both kinds of entry. SetReward fills the id, skill and description, and
/// SetVipGive fills the gift id, item, count and bind flag. The other kind's getters therefore stay
/// at 0, false or null.
/// </summary>
public class CXMLVIPRewardUnitConfig
{
    private int m_Id;
    private int m_ItemId;
    private int m_ItmeNum;
    private string m_Dec;
    private int m_Bind;
    private int m_GiveId;
    private int m_SkillId;
    private int m_SkillLev;
    private int m_FunctionId;
    /// <summary>
    /// 特权Id
    /// </summary>
    public int Id { get { return m_Id; } }
    /// <summary>
    /// 物品Id
    /// </summary>
    public int ItemId { get { return m_ItemId; } }
    /// <summary>
    /// 物品数量
    /// </summary>
    public int ItmeNum { get { return m_ItmeNum; } }
    /// <summary>
    /// 物品描述
    /// </summary>
    public string ItemDec { get { return m_Dec; } }
    /// <summary>
    /// 老物品Id
    /// </summary>
    public int GiveId { get { return m_GiveId; } }
    /// <summary>
    /// 技能Id
    /// </summary>
    public int SkillId { get { return m_SkillId; } }
    /// <summary>
    /// 技能等级
    /// </summary>
    public int SkillLev { get { return m_SkillLev; } }
    /// <summary>
    /// 功能Id
    /// </summary>
    public int FunctionId { get { return m_FunctionId; } }
    /// <summary>
    /// 物品绑定
    /// </summary>
    public bool Bind { get { return m_Bind == 1 ? true : false; } }

    /// <summary>
    /// A null element leaves every field untouched.
    /// </summary>
    public void SetReward(SecurityElement element)
    {
        if (null == element) return;
        m_Id = Convert.ToInt32(element.Attribute("id"));
        m_SkillId = Convert.ToInt32(element.Attribute("skillId"));
        m_SkillLev = Convert.ToInt32(element.Attribute("skillLev"));
        m_Dec = CConfigUtilities.LocalizeConfigStr(Convert.ToString(element.Attribute("dec")));
    }

    public void SetVipGive(SecurityElement element)
    {
        if (null == element) return;
        // The gift's id is stored in GiveId, not Id, so Id stays 0 for vipGive entries.
        m_GiveId = Convert.ToInt32(element.Attribute("id"));
        m_ItemId = Convert.ToInt32(element.Attribute("itemId"));
        m_ItmeNum = Convert.ToInt32(element.Attribute("num"));
        // Bind reads true only when this value is 1.
        m_Bind = Convert.ToInt32(element.Attribute("bind"));
    }
}
