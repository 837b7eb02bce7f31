/*
 * Gathers the game's configuration singletons behind one static class, so callers can write
 * CConfig.BulletVisual.GetData(id) without naming each singleton type. Every property is a getter
 * that reads the type's singleton member on each access; nothing is cached here, so callers get
 * whatever instance the singleton holds at that moment. Two path constants sit beside the
 * accessors.
 */
using UnityEngine;

class CConfig
{
    /// <summary>
    /// The trailing slash lets a file name be appended directly: CONFIG_DIR + "bullet_visual.csv"
    /// gives "Config/bullet_visual.csv".
    /// </summary>
    public const string CONFIG_DIR = "Config/";
    /// <summary>
    /// The file name matches the Config.zip that CConfigLoader.CompressZIPConfigData writes under
    /// StreamingAssets/Config.
    /// </summary>
    public const string ZIP_CONFIG_PATH = "Config/Config.zip";
    /// <summary>
    /// The bullet, cannon and cannon barbette visual classes behind these accessors each fill a map
    /// from a CSV file and return null from GetData for an unknown ID.
    /// </summary>
    public static CStringConfig CString { get { return CStringConfig.singleton; } }
    public static CConfigConfig Config { get { return CConfigConfig.singleton; } }
    public static CNewbieGuideConfig NewbieGuide { get { return CNewbieGuideConfig.singleton; } }
    public static CNewbieGuideRewardConfig NewbieGuideReward { get { return CNewbieGuideRewardConfig.singleton; } }
    public static CFishVisualConfig FishVisual { get { return CFishVisualConfig.singleton; } }
    public static CFishVisualEffectConfig FishVisualEffect { get { return CFishVisualEffectConfig.singleton; } }
    public static CFishCombinationConfig FishCombination { get { return CFishCombinationConfig.singleton; } }
    public static CBulletVisualConfig BulletVisual { get { return CBulletVisualConfig.singleton; } }
    public static CCannonVisualConfig CannonVisual { get { return CCannonVisualConfig.singleton; } }
    public static CCannonBarbetteVisualConfig CannonBarbetteVisual { get { return CCannonBarbetteVisualConfig.singleton; } }
    public static CEffectTimeConfig EffectTime { get { return CEffectTimeConfig.singleton; } }
    public static CFishPathConfig FishPath { get { return CFishPathConfig.singleton; } }

    /// <summary>
    /// The XML-prefixed accessors follow the same pattern: read-only static properties with no
    /// setter, so the instance returned changes only through each class's own singleton member.
    /// </summary>
    public static CXMLConfigConfig XMLConfig { get { return CXMLConfigConfig.singleton; } }
    public static CXMLItemConfig XMLItem { get { return CXMLItemConfig.singleton; } }
    public static CXMLBatteryUpConfig XMLBatteryUp { get { return CXMLBatteryUpConfig.singleton; } }
    public static CXMLForgeConfig XMLForge { get { return CXMLForgeConfig.singleton; } }
    public static CXMLGrandPrixConfig XMLGrandPrix { get { return CXMLGrandPrixConfig.singleton; } }
    public static CXMLAllPeopleConfig XMLAllPeople { get { return CXMLAllPeopleConfig.singleton; } }
    public static CXMLFreeDrawConfig XMLFreeDraw { get { return CXMLFreeDrawConfig.singleton; } }

    public static CXMLSigninConfig XMLSignin { get { return CXMLSigninConfig.singleton; } }
    /// <summary>
    /// Property names do not always match their types: XMLlandConfig returns CXMLLandConfig and
    /// XMLFristreChargeConfig returns CXMLFristTimeReChargeConfig, so callers must use the property
    /// names as spelled.
    /// </summary>
    public static CXMLLandConfig XMLlandConfig { get { return CXMLLandConfig.singleton; } }
    public static CXMLExchangeConfig XMLExchange { get { return CXMLExchangeConfig.singleton; } }
    public static CXMLFristTimeReChargeConfig XMLFristreChargeConfig { get { return CXMLFristTimeReChargeConfig.singleton; } }
    public static CXMLDecomposeConfig XMLDecompose { get { return CXMLDecomposeConfig.singleton; } }
    public static CXMLDoleConfig XMLDole { get { return CXMLDoleConfig.singleton; } }
    public static CXMLRechargerConfig XMLRecharger { get { return CXMLRechargerConfig.singleton; } }
    public static CXMLRoomConfig XMLRoom { get { return CXMLRoomConfig.singleton; } }
    public static CXMLVIPConfig XMLVIPConfig { get { return CXMLVIPConfig.singleton; } }
    public static CXMlMonthCardConfig XMlMonthCard { get { return CXMlMonthCardConfig.singleton; } }
    public static CXMLTaskNoviceConfig XMLTaskNovice { get { return CXMLTaskNoviceConfig.singleton; } }
    public static CXMLTaskEverydayConfig XMLTaskEveryday { get { return CXMLTaskEverydayConfig.singleton; } }
    public static CXMLEverydayLuckDrawConfig XMLEverydayLuckDraw { get { return CXMLEverydayLuckDrawConfig.singleton; } }
    public static CXMLVIPLuckDrawConfig XMLVIPLuckDraw { get { return CXMLVIPLuckDrawConfig.singleton; } }
    public static CXMLRoleUpConfig XMLRoleUp { get { return CXMLRoleUpConfig.singleton; } }
    public static CXMLFastMatchConfig XMLFastMatch { get { return CXMLFastMatchConfig.singleton; } }
    public static CXMLSkillConfig XMLSkill { get { return CXMLSkillConfig.singleton; } }
    public static CXMLSailRewardConfig XMLSailReward { get { return CXMLSailRewardConfig.singleton; } }
    public static CNameConfig NameDic { get { return CNameConfig.singleton; } }
    public static CXMLChatConfig XMLChat { get { return CXMLChatConfig.singleton; } }
    public static CXMLPhoneCardConfig XMLPhoneCard { get { return CXMLPhoneCardConfig.singleton; } }
    /// <summary>
    /// XMLPhoneCardNotify returns CPhoneCardNotifyConfig, whose type name has no XML prefix; as
    /// with NameDic, the property name follows its group instead of its type.
    /// </summary>
    public static CPhoneCardNotifyConfig XMLPhoneCardNotify { get { return CPhoneCardNotifyConfig.singleton; } }
    public static CXMLMsgBoardConfig XMLMsgBoard { get { return CXMLMsgBoardConfig.singleton; } }
}
