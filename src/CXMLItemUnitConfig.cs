/*
 * Holds one item definition copied from an element's attributes into read-only properties. Init
 * reads each attribute in turn, giving 0 for an empty or missing number and string.Empty for an
 * empty text field, and passes non-empty text through CConfigUtilities.LocalizeConfigStr. The
 * maximum count and the value are 64-bit, and the other numbers are 32-bit ints. PropType names
 * category codes, while nPropType keeps the raw integer.
 */
using System;

public class CXMLItemUnitConfig
{
    private int m_nPropID = 0;
    public int nPropID { get { return m_nPropID; } }
    private int m_nPropType = 0;
    public int nPropType { get { return m_nPropType; } }
    /// <summary>
    /// This is read with Convert.ToInt64, so a max_num of 5000000000 fits here, where the int
    /// fields would overflow.
    /// </summary>
    private long m_nMaxNum = 0;
    public long nMaxNum { get { return m_nMaxNum; } }
    private int m_nInPack = 0;
    public int nInPack { get { return m_nInPack; } }
    private int m_nCanOpen = 0;
    public int nCanOpen { get { return m_nCanOpen; } }
    private int m_nCanPrecent = 0;
    public int nCanPrecent { get { return m_nCanPrecent; } }
    private int m_nUseCDtime = 0;
    public int nUseCDtime { get { return m_nUseCDtime; } }
    private int m_nUseLevelLimit = 0;
    public int nUseLevelLimit { get { return m_nUseLevelLimit; } }
    private int m_nRecord = 0;
    public int nRecord { get { return m_nRecord; } }
    /// <summary>
    /// The text fields stay null until Init runs with a non-null element.
    /// </summary>
    private string m_strOne;
    public string strOne { get { return m_strOne; } }
    private string m_strTwo;
    public string strTwo { get { return m_strTwo; } }
    private string m_strThree;
    public string strThree { get { return m_strThree; } }
    private string m_strFour;
    public string strFour { get { return m_strFour; } }
    private string m_strFive;
    public string strFive { get { return m_strFive; } }
    private string m_strPrompt;
    public string strPrompt { get { return m_strPrompt; } }
    private long m_nValue = 0;
    public long nValue { get { return m_nValue; } }
    private int m_nPrice = 0;
    public int nPrice { get { return m_nPrice; } }
    private int m_nCapture = 0;
    public int nCapture { get { return m_nCapture; } }
    private int m_nCanNotice = 0;
    public int nCanNotice { get { return m_nCanNotice; } }
    private int m_nType = 0;
    public int nType { get { return m_nType; } }
    private int m_nIsBound = 0;
    public int nIsBound { get { return m_nIsBound; } }
    private int m_nCanSendLimit = 0;
    public int nCanSendLimit { get { return m_nCanSendLimit; } }
    private int m_nGoldMin = 0;
    public int nGoldMin { get { return m_nGoldMin; } }
    private int m_nGoldMax = 0;
    public int nGoldMax { get { return m_nGoldMax; } }
    private int m_nExpectValue = 0;
    public int nExpectValue { get { return m_nExpectValue; } }

    /// <summary>
    /// Codes 4 and 5 have no name here. Because nPropType is a plain int, casting it to PropType
    /// can still give such unnamed values.
    /// </summary>
    public enum PropType
    {
        Normal      = 0,        //普通
        CannonBase  = 1,        //炮座
        Crystal     = 2,        //水晶
        CrystalEssense  = 3,    //水晶精粹
        Special     = 6,        //特殊
        PhoneCard       = 7,    //话费卡
        PhoenCardFragment   = 8 //话费卡碎片
    }

    /// <summary>
    /// A null element returns at once, leaving every number 0 and every string null.
    /// </summary>
    public void Init(System.Security.SecurityElement element)
    {
        if (element == null)
        {
            return;
        }

        // Each field tests its attribute before converting, so absent attributes default quietly.
        // Text such as abc throws FormatException partway through, leaving the fields assigned
        // above it filled and those below it at their defaults.
        m_nPropID = string.IsNullOrEmpty(element.Attribute("prop_id")) ? 0 : Convert.ToInt32(element.Attribute("prop_id"));
        m_nPropType = string.IsNullOrEmpty(element.Attribute("prop_type")) ? 0 : Convert.ToInt32(element.Attribute("prop_type"));
        m_nMaxNum = string.IsNullOrEmpty(element.Attribute("max_num")) ? 0 : Convert.ToInt64(element.Attribute("max_num"));
        m_nInPack = string.IsNullOrEmpty(element.Attribute("in_pack")) ? 0 : Convert.ToInt32(element.Attribute("in_pack"));
        m_nCanOpen = string.IsNullOrEmpty(element.Attribute("can_open")) ? 0 : Convert.ToInt32(element.Attribute("can_open"));
        m_nCanPrecent = string.IsNullOrEmpty(element.Attribute("can_precent")) ? 0 : Convert.ToInt32(element.Attribute("can_precent"));
        m_nUseCDtime = string.IsNullOrEmpty(element.Attribute("use_cd_time")) ? 0 : Convert.ToInt32(element.Attribute("use_cd_time"));
        m_nUseLevelLimit = string.IsNullOrEmpty(element.Attribute("use_level_limit")) ? 0 : Convert.ToInt32(element.Attribute("use_level_limit"));
        m_nRecord = string.IsNullOrEmpty(element.Attribute("record")) ? 0 : Convert.ToInt32(element.Attribute("record"));
        // An empty one attribute becomes string.Empty without calling LocalizeConfigStr, and only
        // non-empty text is localized. The four text fields after it and prompt follow the same
        // rule.
        m_strOne = string.IsNullOrEmpty(element.Attribute("one")) ? string.Empty : CConfigUtilities.LocalizeConfigStr(element.Attribute("one"));
        m_strTwo = string.IsNullOrEmpty(element.Attribute("two")) ? string.Empty : CConfigUtilities.LocalizeConfigStr(element.Attribute("two"));
        m_strThree = string.IsNullOrEmpty(element.Attribute("three")) ? string.Empty : CConfigUtilities.LocalizeConfigStr(element.Attribute("three"));
        m_strFour = string.IsNullOrEmpty(element.Attribute("four")) ? string.Empty : CConfigUtilities.LocalizeConfigStr(element.Attribute("four"));
        m_strFive = string.IsNullOrEmpty(element.Attribute("five")) ? string.Empty : CConfigUtilities.LocalizeConfigStr(element.Attribute("five"));
        m_strPrompt = string.IsNullOrEmpty(element.Attribute("prompt")) ? string.Empty : CConfigUtilities.LocalizeConfigStr(element.Attribute("prompt"));
        // Like max_num, value uses Convert.ToInt64, so numbers past int.MaxValue (2147483647) are
        // accepted.
        m_nValue = string.IsNullOrEmpty(element.Attribute("value")) ? 0 : Convert.ToInt64(element.Attribute("value"));
        // From here on the fields go back to Convert.ToInt32, where an out-of-range number such as
        // 3000000000 throws OverflowException.
        m_nPrice = string.IsNullOrEmpty(element.Attribute("price")) ? 0 : Convert.ToInt32(element.Attribute("price"));
        m_nCapture = string.IsNullOrEmpty(element.Attribute("capture")) ? 0 : Convert.ToInt32(element.Attribute("capture"));
        m_nCanNotice = string.IsNullOrEmpty(element.Attribute("can_notice")) ? 0 : Convert.ToInt32(element.Attribute("can_notice"));
        m_nType = string.IsNullOrEmpty(element.Attribute("type")) ? 0 : Convert.ToInt32(element.Attribute("type"));
        m_nIsBound = string.IsNullOrEmpty(element.Attribute("is_bound")) ? 0 : Convert.ToInt32(element.Attribute("is_bound"));
        m_nCanSendLimit = string.IsNullOrEmpty(element.Attribute("can_send_limit")) ? 0 : Convert.ToInt32(element.Attribute("can_send_limit"));
        // The gold bounds are read independently, and Init does not compare them, so min and max
        // are taken exactly as written.
        m_nGoldMin = string.IsNullOrEmpty(element.Attribute("gold_min")) ? 0 : Convert.ToInt32(element.Attribute("gold_min"));
        m_nGoldMax = string.IsNullOrEmpty(element.Attribute("gold_max")) ? 0 : Convert.ToInt32(element.Attribute("gold_max"));
        m_nExpectValue = string.IsNullOrEmpty(element.Attribute("expect_value")) ? 0 : Convert.ToInt32(element.Attribute("expect_value"));
    }
}
