/*
 * Holds a table of integer tuning entries keyed by a type id and serves them through typed
 * getters, each with its own fallback. Entries arrive either as a CSV buffer passed to
 * LoaderSuccess, which parses it with CSVFileHelper and rebuilds the map, or one at a time through
 * AppendConfigDataByServer. Both paths store through AppendConfigData, so a later entry with the
 * same type replaces an earlier one. Each getter asks GetConfigUnit for one id and reads one of
 * the five integer fields, either raw, multiplied by 0.001, divided by 255, or tested against
 * zero. When the entry is missing it returns a hard-coded default.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Ids are public constants, each declared just above the getters that read it. One id often feeds
/// several getters, one per data field, so changing a field's meaning in the table affects every
/// getter that reads that field.
/// </summary>
public class CConfigConfig : SingletonConfig<CConfigConfig>, IConfigLoaderInTime
{
    /// <summary>
    /// LoaderConfig passes this name to LoadConfigData. The field is public, so another file name
    /// can be set before LoaderConfig runs.
    /// </summary>
    public string strFileName = "config.csv";

    /// <summary>
    /// Maps nType to the unit last stored for it. AppendConfigData is the only method that adds to
    /// it, and a successful LoaderSuccess is the only method that empties it, so the map never
    /// holds two units for one type.
    /// </summary>
    private Dictionary<int, CConfigUnitConfig> mapConfig = new Dictionary<int, CConfigUnitConfig>();

    /// <summary>
    /// Leaves the map empty. Until LoaderSuccess or AppendConfigDataByServer adds entries, every
    /// getter returns its fallback value.
    /// </summary>
    public CConfigConfig()
    {
    }

    /// <summary>
    /// 释放是否需要转换编码UTF8
    /// </summary>
    public bool IsNeedConvertEncoding()
    {
        // The answer does not depend on the file name or its bytes. Every load gets the same
        // reply.
        return true;
    }
    
    /// <summary>
    /// Only starts the load by file name. This call adds no entries itself; parsed rows reach the
    /// map through LoaderSuccess.
    /// </summary>
    public void LoaderConfig()
    {
        LoadConfigData(strFileName);
    }

    /// <summary>
    /// Receives the raw file bytes. Inside this method the strFileName parameter hides the field of
    /// the same name.
    /// </summary>
    public void LoaderSuccess(string strFileName, byte[] buf)
    {
        // 解析CSV文件
        CSVFileHelper file = new CSVFileHelper();
        // On a parse failure the method returns before Clear runs. The map then keeps whatever it
        // held before, whether those entries came from an earlier CSV or from the server.
        bool l_bRet = file.open(buf);
        if (!l_bRet)
        {
            return;
        }

        // Clearing drops every entry, including those added earlier through
        // AppendConfigDataByServer. Server values applied before a successful load are lost and
        // must be applied again afterwards to take effect.
        mapConfig.Clear();
        
        // The mapData key is not used as the map key. Each unit is stored under whatever nType
        // Init leaves on it, so two rows that yield the same nType keep only the one enumerated
        // last.
        foreach (KeyValuePair<int, CSVFileHelper.stTrunkData> pair in file.mapData)
        {
            CConfigUnitConfig unit = new CConfigUnitConfig();
            unit.Init(pair.Value);
            AppendConfigData(unit);
        }
    }

    /// <summary>
    /// Inserts or replaces by nType. Example: entry 1301 holds nData1 2, and a new unit with nType
    /// 1301 and nData1 3 is appended. The old unit is replaced, and GetRecconnectTimes then returns
    /// 3.
    /// </summary>
    void AppendConfigData(CConfigUnitConfig unit)
    {
        // Checking first avoids the exception Dictionary.Add throws on a duplicate key. An
        // existing type is overwritten through the indexer instead.
        if (mapConfig.ContainsKey(unit.nType))
        {
            mapConfig[unit.nType] = unit;
        }
        else
        {
            mapConfig.Add(unit.nType, unit);
        }
    }

    /// <summary>
    /// Builds a unit from five raw integers, in the same field layout the getters read. It is
    /// merged through AppendConfigData, so it overrides any CSV entry of that type until the next
    /// successful LoaderSuccess clears the map.
    /// </summary>
    public void AppendConfigDataByServer(Int32 nType, Int32 nData1, Int32 nData2, Int32 nData3, Int32 nData4, Int32 nData5)
    {
        CConfigUnitConfig unit = new CConfigUnitConfig();
        unit.Init(nType, nData1, nData2, nData3, nData4, nData5);
        AppendConfigData(unit);
    }

    /// <summary>
    /// Every getter looks up its entry here. An unknown type gives null instead of throwing, and
    /// that null is what sends each getter to its own fallback.
    /// </summary>
    public CConfigUnitConfig GetConfigUnit(Int32 nType)
    {
        if (mapConfig.ContainsKey(nType))
        {
            return mapConfig[nType];
        }
        return null;
    }

    /// <summary>
    /// Ids 1001 and 1002 have no getter in this class. GetConfigUnit can still fetch them by
    /// number.
    /// </summary>
    public const int EXCHANGE_ITEM_ID = 1001;
    public const int JINGJI_LOCK_ID = 1002;
    /// <summary>
    /// Entry 1003 feeds two readers. GetCannonPlatformID reads nData1, and GetNuclearBombIsShow
    /// near the end of the class tests nData2.
    /// </summary>
    public const int CANNON_ID = 1003;
    /// <summary>
    /// Entry 1501 supplies four values. nData1 to nData3 are raw counts read by the three Tip
    /// getters, and nData4 is an interval scaled by 0.001.
    /// </summary>
    public const int ALL_PEOPLE_MATCH_ID = 1501;
    public const int BIG_REWARD_MATCH_JINENG_UI = 1502;
    public const int NORMAL_MATCH_JINENG_UI = 1503;
    
    /// <summary>
    /// 超时蓄力武器图片显示的剩余的子弹数一
    /// </summary>
    public int GetAllPeopleMatchLeftBulletTip1()
    {
        // Returns nData1 exactly as stored, with no scaling. Gives 0 when entry 1501 is missing.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.ALL_PEOPLE_MATCH_ID);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 0;
    }

    /// <summary>
    /// 超时蓄力武器图片显示的剩余的子弹数二
    /// </summary>
    public int GetAllPeopleMatchLeftBulletTip2()
    {
        // Same entry as Tip1, but reads nData2 raw. Gives 0 when absent.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.ALL_PEOPLE_MATCH_ID);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 0;
    }

    /// <summary>
    /// 超时蓄力武器图片显示的剩余的子弹数三
    /// </summary>
    public int GetAllPeopleMatchLeftBulletTip3()
    {
        // Reads nData3 raw. Gives 0 when absent.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.ALL_PEOPLE_MATCH_ID);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 0;
    }

    /// <summary>
    /// 超时蓄力武器多久结算一次奖励
    /// </summary>
    public float GetAllPeopleMatchLeftBulletTipTime()
    {
        // nData4 is stored in thousandths, so a stored 5000 yields 5.0f. A missing entry yields
        // 0f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.ALL_PEOPLE_MATCH_ID);
        if (unit != null)
        {
            return unit.nData4 * 0.001f;
        }
        return 0f;
    }

    /// <summary>
    /// Each axis is stored in thousandths. For example, nData1 to nData3 of 12000, -170000 and 0
    /// give (12, -170, 0). Without entry 1502 the fallback is (0, -170, 0).
    /// </summary>
    public Vector3 GetBigRewardMatchJiNengUIPos()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.BIG_REWARD_MATCH_JINENG_UI);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, unit.nData3 * 0.001f);
        }
        return new Vector3(0f, -170f, 0f);
    }

    /// <summary>
    /// Same layout as GetBigRewardMatchJiNengUIPos but reads entry 1503. The fallback y is -210
    /// instead of -170.
    /// </summary>
    public Vector3 GetNormalMatchJiNengUIPos()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.NORMAL_MATCH_JINENG_UI);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, unit.nData3 * 0.001f);
        }
        return new Vector3(0f, -210f, 0f);
    }
    
    public int GetCannonPlatformID()
    {
        // Returns nData1 of entry 1003 raw. Gives 0 when absent.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.CANNON_ID);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 0;
    }

    /// <summary>
    /// Entry 1301 carries three values read by the next three getters: a count in nData1 and two
    /// times in nData2 and nData3.
    /// </summary>
    public const int RECONNECT_PARAM = 1301;
    public int GetRecconnectTimes()
    {
        // Returns a raw integer count. Defaults to 2 when the entry is missing.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.RECONNECT_PARAM);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 2;
    }

    public float GetRecconnectTime()
    {
        // Unlike most float getters here, nData2 is returned without the 0.001 factor. A stored 30
        // yields 30f, which matches the 30f fallback.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.RECONNECT_PARAM);
        if (unit != null)
        {
            return unit.nData2 ;
        }
        return 30f;
    }

    public float GetRecconnectTimeInv()
    {
        // Also unscaled. A stored nData3 of 6 gives 6f, the same as the fallback.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.RECONNECT_PARAM);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 6f;
    }

    /// <summary>
    /// Entry 1602 is shared by two getters. GetNewbieGuidePetLimit reads nData1 raw, and
    /// GetLockInfoLimitTime reads nData2 in thousandths.
    /// </summary>
    public const int NEWBIE_GUIDE_PARAM = 1602;
    public int GetNewbieGuidePetLimit()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.NEWBIE_GUIDE_PARAM);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 0;
    }

    /// <summary>
    /// 获取超时自动锁定时间
    /// </summary>
    public float GetLockInfoLimitTime()
    {
        // A stored nData2 of 3000 yields 3.0f. Gives 0f when absent.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.NEWBIE_GUIDE_PARAM);
        if (unit != null)
        {
            return unit.nData2 * 0.001f;
        }
        return 0f;
    }

    /// <summary>
    /// Seabed ids run from 1800 to 1808. The getters below read 1800, 1801, 1802, 1804, 1805, 1807
    /// and 1808.
    /// </summary>
    public const int MAIN_SEABED_PARAM1 = 1800;
    public const int MAIN_SEABED_PARAM2 = 1801;
    public const int MAIN_SEABED_PARAM3 = 1802;
    public const int MAIN_SEABED_PARAM4 = 1803;
    public const int MAIN_SEABED_PARAM5 = 1804;
    public const int MAIN_SEABED_PARAM6 = 1805;
    public const int MAIN_SEABED_PARAM7 = 1806;
    public const int MAIN_SEABED_POS = 1807;
    public const int MAIN_SEABED_DIFF = 1808;
    public bool IsEnableMainSeabedEffect()
    {
        // Works as a switch: any nonzero nData1 gives true, and zero gives false. With no entry
        // the effect counts as enabled, the opposite of IsFunOpen's default.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.MAIN_SEABED_PARAM1);
        if (unit != null)
        {
            return unit.nData1 == 0 ? false : true;
        }
        return true;
    }

    public float GetMainSeadedEffectUnderWaterParam1()
    {
        // Entry 1801 holds three floats in thousandths. For example, nData1 400 gives 0.4f, the
        // same as the fallback.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.MAIN_SEABED_PARAM2);
        if (unit != null)
        {
            return unit.nData1 * 0.001f;
        }
        return 0.4f;
    }

    public float GetMainSeadedEffectUnderWaterParam2()
    {
        // nData2 100 yields 0.1f, the fallback.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.MAIN_SEABED_PARAM2);
        if (unit != null)
        {
            return unit.nData2 * 0.001f;
        }
        return 0.1f;
    }

    public float GetMainSeadedEffectUnderWaterParam3()
    {
        // nData3 150 yields 0.15f, the fallback.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.MAIN_SEABED_PARAM2);
        if (unit != null)
        {
            return unit.nData3 * 0.001f;
        }
        return 0.15f;
    }

    public Color GetMainSeadedEffectUnderWaterColor()
    {
        // Each channel is divided by 255, so nData1 to nData4 of 255, 128, 0 and 255 give about
        // (1, 0.502, 0, 1). The fallback has alpha 1.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.MAIN_SEABED_PARAM3);
        if (unit != null)
        {
            return new Color(unit.nData1 / 255f, unit.nData2 / 255f, unit.nData3 / 255f, unit.nData4 / 255f);
        }
        return new Color(253f / 255f, 223f / 255f, 223f / 255f, 1f);
    }

    public float GetMainSeadedEffectClickWaterParam1()
    {
        // Entry 1804 holds five floats in thousandths, in nData1 to nData5. To reproduce the 60f
        // fallback the table would need 60000.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.MAIN_SEABED_PARAM5);
        if (unit != null)
        {
            return unit.nData1 * 0.001f;
        }
        return 60f;
    }

    public float GetMainSeadedEffectClickWaterParam2()
    {
        // nData2 may be negative. A stored -30000 yields -30f, the fallback.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.MAIN_SEABED_PARAM5);
        if (unit != null)
        {
            return unit.nData2 * 0.001f;
        }
        return -30f;
    }

    public float GetMainSeadedEffectClickWaterParam3()
    {
        // nData3 1000 yields 1f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.MAIN_SEABED_PARAM5);
        if (unit != null)
        {
            return unit.nData3 * 0.001f;
        }
        return 1f;
    }

    public float GetMainSeadedEffectClickWaterParam4()
    {
        // nData4 700 yields 0.7f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.MAIN_SEABED_PARAM5);
        if (unit != null)
        {
            return unit.nData4 * 0.001f;
        }
        return 0.7f;
    }

    public float GetMainSeadedEffectClickWaterParam5()
    {
        // nData5 100 yields 0.1f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.MAIN_SEABED_PARAM5);
        if (unit != null)
        {
            return unit.nData5 * 0.001f;
        }
        return 0.1f;
    }

    public float GetMainSeadedEffectClickWaterParam6()
    {
        // The sixth click-water value comes from a separate entry, 1805, at nData1.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.MAIN_SEABED_PARAM6);
        if (unit != null)
        {
            return unit.nData1 * 0.001f;
        }
        return 0.1f;
    }

    public Vector3 GetMainSeabedViewportPos()
    {
        // Uses the same thousandth scale on all three axes. To reach the fallback z of 500, the
        // table needs 500000 in nData3.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.MAIN_SEABED_POS);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, unit.nData3 * 0.001f);
        }
        return new Vector3(0.5f, 0.5f, 500f);
    }

    public Vector3 GetMainSeabedDiff()
    {
        // Entry 1808 holds an offset in nData1 to nData3 and a scale in nData4, which
        // GetMainSeabedScale reads. Both are scaled by 0.001.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.MAIN_SEABED_DIFF);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, unit.nData3 * 0.001f);
        }
        return new Vector3(0f, 0f, 0f);
    }

    public float GetMainSeabedScale()
    {
        // nData4 6300 gives 6.3f, the fallback.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.MAIN_SEABED_DIFF);
        if (unit != null)
        {
            return unit.nData4 * 0.001f;
        }
        return 6.3f;
    }

    /// <summary>
    /// System ids 1901 to 1907 are each read below. Every getter for them returns a raw integer
    /// except GetSoundMinSoundThreshold, which scales its value.
    /// </summary>
    public const int SYSTEM_INFO_PARAM1 = 1901;
    public const int SYSTEM_INFO_PARAM2 = 1902;
    public const int SYSTEM_INFO_PARAM3 = 1903;
    public const int SYSTEM_INFO_PARAM4 = 1904;
    public const int SYSTEM_INFO_PARAM5 = 1905;
    public const int SYSTEM_INFO_PARAM6 = 1906;
    public const int SYSTEM_INFO_PARAM7 = 1907;

    /// <summary>
    /// 系统CPU数量限制
    /// </summary>
    public int GetSystemInfoProcessorCountLimit()
    {
        // Returns nData1 of entry 1901 raw. Gives 4 when absent.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM1);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 4;
    }

    /// <summary>
    /// 系统内存数量限制
    /// </summary>
    public int GetSystemInfoMemorySizeLimit()
    {
        // Returns nData2 raw. Defaults to 2048.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM1);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 2048;
    }

    /// <summary>
    /// 系统显存数量限制
    /// </summary>
    public int GetSystemInfoGraphicMemorySizeLimit()
    {
        // Returns nData3 raw. Defaults to 1024.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM1);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 1024;
    }

    /// <summary>
    /// 系统内存数量限制
    /// </summary>
    public int GetSystemInfoIOSMemorySizeLimit()
    {
        // Reads nData4, which is a separate value from the nData2 read by
        // GetSystemInfoMemorySizeLimit. Defaults to 1024.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM1);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 1024;
    }

    public int GetSystemFrameUI()
    {
        // Entry 1902 holds two raw integers, nData1 here and nData2 for GetSystemFrameFight. Both
        // default to 40.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM2);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 40;
    }

    public int GetSystemFrameFight()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM2);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 40;
    }

    public int GetGameAppUnloadUnUsedAssetsLimit()
    {
        // Entry 1903 holds nData1 to nData3, all read raw, with defaults 100, 40 and 100.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM3);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 100;
    }

    public int GetGameAppUnloadUnUsedAssetsNormal()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM3);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 40;
    }

    public int GetGameAppUnloadUnUsedAssetsHigh()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM3);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 100;
    }

    public int GetResUnloadUnUsedAssetsNormal()
    {
        // Entry 1904 holds four raw values, with defaults 100, 200, 60 and 120 across the next
        // four getters.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM4);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 100;
    }

    public int GetResUnloadUnUsedAssetsHigh()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM4);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 200;
    }

    public int GetResMaxCacheAmountNormal()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM4);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 60;
    }

    public int GetResMaxCacheAmountHigh()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM4);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 120;
    }

    public int GetSoundUnloadUnUsedAssetsNormal()
    {
        // Entry 1905 holds four raw integers in nData1 to nData4 and a threshold in nData5.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM5);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 30;
    }

    public int GetSoundUnloadUnUsedAssetsHigh()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM5);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 80;
    }

    public int GetSoundMaxCacheAmountNormal()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM5);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 10;
    }

    public int GetSoundMaxCacheAmountHigh()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM5);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 20;
    }

    public float GetSoundMinSoundThreshold()
    {
        // This is the only scaled value in entry 1905. An nData5 of 90 yields 0.09f, the fallback.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM5);
        if (unit != null)
        {
            return unit.nData5 * 0.001f;
        }
        return 0.09f;
    }

    public int GetUIUnloadUnUsedAssetsNormal()
    {
        // Entry 1906 holds raw nData1 to nData4, with defaults 6, 15, 2 and 4.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM6);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 6;
    }

    public int GetUIUnloadUnUsedAssetsHigh()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM6);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 15;
    }

    public int GetUIMaxCacheAmountNormal()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM6);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 2;
    }

    public int GetUIMaxCacheAmountHigh()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM6);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 4;
    }

    public int GetUIEffectMaxCacheAmountNormal()
    {
        // Entry 1907 is read only at nData3 and nData4 in this class.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM7);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 10;
    }

    public int GetUIEffectMaxCacheAmountHigh()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.SYSTEM_INFO_PARAM7);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 20;
    }

    public const int ANIMITION_TIME_ID = 2003;
    public float GetCrossTimeWithSwim()
    {
        // Entry 2003 holds four times in thousandths, each defaulting to 0.1f. For example, nData1
        // 100 gives 0.1f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.ANIMITION_TIME_ID);
        if (unit != null)
        {
            return unit.nData1 * 0.001f;
        }
        return 0.1f;
    }

    public float GetCrossTimeWithDead()
    {
        // nData2 is scaled by 0.001 and defaults to 0.1f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.ANIMITION_TIME_ID);
        if (unit != null)
        {
            return unit.nData2 * 0.001f;
        }
        return 0.1f;
    }

    public float GetCrossTimeWithStand()
    {
        // nData3 is scaled by 0.001 and defaults to 0.1f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.ANIMITION_TIME_ID);
        if (unit != null)
        {
            return unit.nData3 * 0.001f;
        }
        return 0.1f;
    }

    public float GetCrossTimeWithShot()
    {
        // nData4 is scaled by 0.001 and defaults to 0.1f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.ANIMITION_TIME_ID);
        if (unit != null)
        {
            return unit.nData4 * 0.001f;
        }
        return 0.1f;
    }

    public const int FIGHT_CAMERA_POS = 2004;
    public Vector3 GetFightCameraPos()
    {
        // Values are stored in thousandths, so nData1 to nData3 of 0, 750000 and -500000 reproduce
        // the fallback (0, 750, -500).
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CAMERA_POS);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, unit.nData3 * 0.001f);
        }
        return new Vector3(0f, 750f, -500f);
    }

    public const int FIGHT_SEABED_POS = 2006;
    public Vector3 GetFightSeabedViewportPos()
    {
        // Entry 2006 uses the same layout. The fallback is (0.5, 0.5, 1100).
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SEABED_POS);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, unit.nData3 * 0.001f);
        }
        return new Vector3(0.5f, 0.5f, 1100f);
    }

    /// <summary>
    /// Entry 2007 mixes units. nData1 to nData3 are scaled into a vector, and GetFishCreateFrameMin
    /// reads nData4 raw.
    /// </summary>
    public const int FIGHT_FISH_DEPTH_DIFF = 2007;
    public Vector3 GetFightFishDepthDiff()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FISH_DEPTH_DIFF);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, unit.nData3 * 0.001f);
        }
        return new Vector3(0f, 20f, -13f);
    }

    public int GetFishCreateFrameMin()
    {
        // Returns nData4 raw. Gives 40 when absent.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FISH_DEPTH_DIFF);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 40;
    }

    /// <summary>
    /// Same layout as MAIN_SEABED_DIFF: a vector in nData1 to nData3 and a scale in nData4. The
    /// fallbacks are the zero vector and 6.3f.
    /// </summary>
    public const int FIGHT_SEABED_DIFF = 2008;
    public Vector3 GetFightSeabedDiff()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SEABED_DIFF);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, unit.nData3 * 0.001f);
        }
        return new Vector3(0f, 0f, 0f);
    }

    public float GetFightSeabedScale()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SEABED_DIFF);
        if (unit != null)
        {
            return unit.nData4 * 0.001f;
        }
        return 6.3f;
    }

    /// <summary>
    /// Entry 2009 holds a switch in nData1 and four floats in thousandths in nData2 to nData5.
    /// </summary>
    public const int FIGHT_CAMERA_PARAM = 2009;
    public bool IsCameraOrthographic()
    {
        // Any nonzero nData1 gives true. A missing entry also gives true.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CAMERA_PARAM);
        if (unit != null)
        {
            return unit.nData1 == 0 ? false : true;
        }
        return true;
    }

    public float GetCameraSize()
    {
        // nData2 220000 gives 220f, the fallback.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CAMERA_PARAM);
        if (unit != null)
        {
            return unit.nData2 * 0.001f;
        }
        return 220f;
    }

    public float GetCameraFieldOfView()
    {
        // nData3 15000 gives 15f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CAMERA_PARAM);
        if (unit != null)
        {
            return unit.nData3 * 0.001f;
        }
        return 15f;
    }

    public float GetCameraNear()
    {
        // nData4 100 gives 0.1f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CAMERA_PARAM);
        if (unit != null)
        {
            return unit.nData4 * 0.001f;
        }
        return 0.1f;
    }

    public float GetCameraFar()
    {
        // nData5 1200000 gives 1200f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CAMERA_PARAM);
        if (unit != null)
        {
            return unit.nData5 * 0.001f;
        }
        return 1200f;
    }

    /// <summary>
    /// Entry 2010 is returned as raw integer channels, not as 0..1 Color values like the colour
    /// getters build. The defaults are 255, 255, 255 and 0.
    /// </summary>
    public const int FIGHT_CAMERA_BACKGROUNDCOLOR = 2010;
    public int GetCameraBackgroundColorR()
    {
        // Returns nData1 raw. Defaults to 255.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CAMERA_BACKGROUNDCOLOR);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 255;
    }

    public int GetCameraBackgroundColorG()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CAMERA_BACKGROUNDCOLOR);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 255;
    }

    public int GetCameraBackgroundColorB()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CAMERA_BACKGROUNDCOLOR);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 255;
    }

    public int GetCameraBackgroundColorA()
    {
        // Returns nData4 raw. Its default is 0, while R, G and B default to 255.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CAMERA_BACKGROUNDCOLOR);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 0;
    }

    /// <summary>
    /// Entry 2011 uses the same raw four-channel layout, and every default is 0.
    /// </summary>
    public const int FIGHT_CAMERA_AMBIENTLIGHTCOLOR = 2011;
    public int GetCameraAmbientLightColorR()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CAMERA_AMBIENTLIGHTCOLOR);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 0;
    }

    public int GetCameraAmbientLightColorG()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CAMERA_AMBIENTLIGHTCOLOR);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 0;
    }

    public int GetCameraAmbientLightColorB()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CAMERA_AMBIENTLIGHTCOLOR);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 0;
    }

    public int GetCameraAmbientLightColorA()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CAMERA_AMBIENTLIGHTCOLOR);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 0;
    }

    /// <summary>
    /// Entry 2013 reads nData3 raw. The other four fields are scaled by 0.001.
    /// </summary>
    public const int FIGHT_GAME_PARAM1 = 2013;
    public float GetFightFrameInterval()
    {
        // nData1 50 yields 0.05f, the fallback.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_GAME_PARAM1);
        if (unit != null)
        {
            return unit.nData1 * 0.001f;
        }
        return 0.05f;
    }

    public float GetShakeScreenTime()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_GAME_PARAM1);
        if (unit != null)
        {
            return unit.nData2 * 0.001f;
        }
        return 0.8f;
    }

    public int GetShakeScreenPower()
    {
        // Returns nData3 raw, unlike the scaled fields around it. Defaults to 2500.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_GAME_PARAM1);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 2500;
    }

    public float GetCleanModelTime()
    {
        // nData4 1500 yields 1.5f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_GAME_PARAM1);
        if (unit != null)
        {
            return unit.nData4 * 0.001f;
        }
        return 1.5f;
    }

    public float GetAwardFishRate()
    {
        // nData5 100 yields 0.1f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_GAME_PARAM1);
        if (unit != null)
        {
            return unit.nData5 * 0.001f;
        }
        return 0.1f;
    }

    /// <summary>
    /// Entries 2014 and 2015 each hold two positions. The first takes x and y from nData1 and
    /// nData2, the second from nData3 and nData4, and both share z from nData5.
    /// </summary>
    public const int FIGHT_CANNON_POS1 = 2014;
    public Vector3 GetCannonPos1()
    {
        // For example, nData1 269, nData2 0 and nData5 280000 give (0.269, 0, 280), the fallback.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CANNON_POS1);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, unit.nData5 * 0.001f);
        }
        return new Vector3(0.269f, 0f, 280f);
    }

    public Vector3 GetCannonPos2()
    {
        // Takes x and y from nData3 and nData4, and z from the shared nData5.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CANNON_POS1);
        if (unit != null)
        {
            return new Vector3(unit.nData3 * 0.001f, unit.nData4 * 0.001f, unit.nData5 * 0.001f);
        }
        return new Vector3(0.731f, 0f, 280f);
    }

    /// <summary>
    /// Both positions from 2015 fall back to y 1, where both from 2014 fall back to y 0.
    /// </summary>
    public const int FIGHT_CANNON_POS2 = 2015;
    public Vector3 GetCannonPos3()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CANNON_POS2);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, unit.nData5 * 0.001f);
        }
        return new Vector3(0.731f, 1f, 280f);
    }

    public Vector3 GetCannonPos4()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CANNON_POS2);
        if (unit != null)
        {
            return new Vector3(unit.nData3 * 0.001f, unit.nData4 * 0.001f, unit.nData5 * 0.001f);
        }
        return new Vector3(0.269f, 1f, 280f);
    }

    /// <summary>
    /// Entry 2018 holds nData1 in thousandths. Defaults to 15f.
    /// </summary>
    public const int FIGHT_FISH_PARAM = 2018;
    public float GetFightFishStatusClearTime()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FISH_PARAM);
        if (unit != null)
        {
            return unit.nData1 * 0.001f;
        }
        return 15f;
    }

    /// <summary>
    /// Entry 2017 holds a colour in nData1 to nData4 and a time in nData5.
    /// </summary>
    public const int FIGHT_FLASH = 2017;
    public Color GetFightFlashColor()
    {
        // Divides each channel by 255. The fallback colour has alpha 0.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FLASH);
        if (unit != null)
        {
            return new Color(unit.nData1 / 255f, unit.nData2 / 255f, unit.nData3 / 255f, unit.nData4 / 255f);
        }
        return new Color(75f / 255f, 75f / 255f, 75f / 255f, 0f / 255f);
    }

    public float GetFightFlashTime()
    {
        // nData5 100 yields 0.1f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FLASH);
        if (unit != null)
        {
            return unit.nData5 * 0.001f;
        }
        return 0.1f;
    }

    public const int FIGHT_FORZEN = 2019;
    public Color GetFightForzenColor()
    {
        // Entry 2019 holds a colour. The fallback channels 0, 35, 180 and 255 are each divided by
        // 255.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FORZEN);
        if (unit != null)
        {
            return new Color(unit.nData1 / 255f, unit.nData2 / 255f, unit.nData3 / 255f, unit.nData4 / 255f);
        }
        return new Color(0f / 255f, 35f / 255f, 180f / 255f, 255f / 255f);
    }

    /// <summary>
    /// Entry 2021 holds two floats scaled by 0.001, then two raw ids.
    /// </summary>
    public const int FIGHT_CANNON_PARAM1 = 2021;
    public float GetCannonChangeBetScale()
    {
        // nData1 500 yields 0.5f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CANNON_PARAM1);
        if (unit != null)
        {
            return unit.nData1 * 0.001f;
        }
        return 0.5f;
    }

    public float GetCannonChangeBetTime()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CANNON_PARAM1);
        if (unit != null)
        {
            return unit.nData2 * 0.001f;
        }
        return 0.2f;
    }
    
    public int GetCannonDefaultID()
    {
        // Returns nData3 raw. Defaults to 1000.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CANNON_PARAM1);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 1000;
    }

    public int GetCannonBarbetteDefaultID()
    {
        // Returns nData4 raw. Defaults to 3000.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_CANNON_PARAM1);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 3000;
    }

    /// <summary>
    /// Entry 2022 holds x and y in thousandths. Both default to 10f.
    /// </summary>
    public const int FIGHT_FLOW_LIGHT_OFFSET = 2022;
    public float GetFlowLightOffsetX()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FLOW_LIGHT_OFFSET);
        if (unit != null)
        {
            return unit.nData1 * 0.001f;
        }
        return 10f;
    }

    public float GetFlowLightOffsetY()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FLOW_LIGHT_OFFSET);
        if (unit != null)
        {
            return unit.nData2 * 0.001f;
        }
        return 10f;
    }

    /// <summary>
    /// Entry 2023 holds four raw integers, with defaults 27, 300, 300 and 2.
    /// </summary>
    public const int FIGHT_ELECTRIC_FISH_PARAM1 = 2023;
    public Int32 GetElectricFishType()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ELECTRIC_FISH_PARAM1);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 27;
    }

    public Int32 GetElectricFishBet()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ELECTRIC_FISH_PARAM1);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 300;
    }

    public Int32 GetElectricFishFishBet()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ELECTRIC_FISH_PARAM1);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 300;
    }

    public Int32 GetElectricFishQuality()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ELECTRIC_FISH_PARAM1);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 2;
    }

    /// <summary>
    /// Entry 2024 mixes scaled times in nData1, nData2, nData4 and nData5 with a raw id in nData3.
    /// </summary>
    public const int FIGHT_ELECTRIC_FISH_PARAM2 = 2024;
    public float GetElectricFishAniTime()
    {
        // nData1 30 gives 0.03f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ELECTRIC_FISH_PARAM2);
        if (unit != null)
        {
            return unit.nData1 * 0.001f;
        }
        return 0.03f;
    }

    public float GetElectricFishDurationTime()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ELECTRIC_FISH_PARAM2);
        if (unit != null)
        {
            return unit.nData2 * 0.001f;
        }
        return 1.5f;
    }

    public int GetYWDJMaterialID()
    {
        // Returns nData3 raw. Defaults to 2.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ELECTRIC_FISH_PARAM2);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 2;
    }

    public float GetYWDJDurationTime()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ELECTRIC_FISH_PARAM2);
        if (unit != null)
        {
            return unit.nData4 * 0.001f;
        }
        return 1.5f;
    }

    public float GetFightFlashLinerenderPosHigh()
    {
        // nData5 200000 gives 200f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ELECTRIC_FISH_PARAM2);
        if (unit != null)
        {
            return unit.nData5 * 0.001f;
        }
        return 200f;
    }

    /// <summary>
    /// Entry 2025 holds four raw integers in nData1 to nData4 and a scaled distance in nData5.
    /// </summary>
    public const int FIGHT_ELECTRIC_FISH_PARAM3 = 2025;
    public int GetFightFlashLinerenderPosCount()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ELECTRIC_FISH_PARAM3);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 30;
    }

    public int GetFightFlashLinerenderPosDetail()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ELECTRIC_FISH_PARAM3);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 1;
    }

    public int GetFightFlashLinerenderStartWidth()
    {
        // Width is returned raw as an int. Defaults to 120, and the end width defaults to 40.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ELECTRIC_FISH_PARAM3);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 120;
    }

    public int GetFightFlashLinerenderEndWidth()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ELECTRIC_FISH_PARAM3);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 40;
    }

    public float GetFightFlashLinerenderDistance()
    {
        // nData5 20000 gives 20f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ELECTRIC_FISH_PARAM3);
        if (unit != null)
        {
            return unit.nData5 * 0.001f;
        }
        return 20f;
    }

    /// <summary>
    /// Entry 2026 holds four raw integers, with defaults 29, 200, 300 and 2.
    /// </summary>
    public const int FIGHT_BOMB_FISH_PARAM1 = 2026;
    public int GetBOMBFishType()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_BOMB_FISH_PARAM1);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 29;
    }

    public int GetBOMBFishBet()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_BOMB_FISH_PARAM1);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 200;
    }

    public int GetBOMBFishFishBet()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_BOMB_FISH_PARAM1);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 300;
    }

    public int GetBOMBFishQuality()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_BOMB_FISH_PARAM1);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 2;
    }

    /// <summary>
    /// Entry 2027 holds a raw value in nData1 and a time in thousandths in nData2.
    /// </summary>
    public const int FIGHT_BOMB_FISH_PARAM2 = 2027;
    public int GetBOMBFishHeDanBet()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_BOMB_FISH_PARAM2);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 1;
    }

    public float GetBOMBFishTime()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_BOMB_FISH_PARAM2);
        if (unit != null)
        {
            return unit.nData2 * 0.001f;
        }
        return 1f;
    }

    public const int FIGHT_BOMB_FISH_PARAM3 = 2028;

    /// <summary>
    /// Entry 2029 holds two raw speeds and a scaled time. The defaults keep min (3) below max (6),
    /// but nothing here checks that order for table values.
    /// </summary>
    public const int FIGHT_YUCHAO_FISH_PARAM1 = 2029;
    public int GetFishLineupMinSpeed()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_YUCHAO_FISH_PARAM1);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 3;
    }

    public int GetFishLineupMaxSpeed()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_YUCHAO_FISH_PARAM1);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 6;
    }

    public float GetFishLineupMaxTime()
    {
        // nData3 5000 yields 5f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_YUCHAO_FISH_PARAM1);
        if (unit != null)
        {
            return unit.nData3 * 0.001f;
        }
        return 5f;
    }

    public const int FIGHT_YUCHAO_FISH_PARAM2 = 2030;
    public const int FIGHT_YUCHAO_FISH_PARAM3 = 2031;

    /// <summary>
    /// Entry 2032 holds a raw frame count, a timeout scaled by 0.001 and a raw limit.
    /// </summary>
    public const int FIGHT_BULLET_FISH_PARAM1 = 2032;
    /// <summary>
    /// 子弹的发射间隔
    /// </summary>
    public int GetBulletShootIntervalFrame()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_BULLET_FISH_PARAM1);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 4;
    }

    /// <summary>
    /// 子弹时间判定
    /// </summary>
    public float GetBulletTimeOut()
    {
        // nData2 40000 yields 40f, the fallback.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_BULLET_FISH_PARAM1);
        if (unit != null)
        {
            return unit.nData2 * 0.001f;
        }
        return 40f;
    }

    /// <summary>
    /// 子弹时间判定总限制数
    /// </summary>
    public int GetBulletTimeOutLimit()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_BULLET_FISH_PARAM1);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 1200;
    }

    /// <summary>
    /// Entry 2033 holds three raw caps, defaulting to 20, 40 and 60.
    /// </summary>
    public const int FIGHT_BULLET_FISH_PARAM2 = 2033;
    public int GetBulletMaxAmount()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_BULLET_FISH_PARAM2);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 20;
    }

    public int GetBulletMaxAmountWithFenShen1()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_BULLET_FISH_PARAM2);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 40;
    }

    public int GetBulletMaxAmountWithFenShen2()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_BULLET_FISH_PARAM2);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 60;
    }

    public const int FIGHT_BULLET_FISH_PARAM3 = 2034;

    /// <summary>
    /// Entry 2035 holds a scaled timeout in nData1 and raw amounts in nData2 and nData3.
    /// </summary>
    public const int FIGHT_POCHAN_PARAM1 = 2035;
    public float GetPoChanCheckTimeOut()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_POCHAN_PARAM1);
        if (unit != null)
        {
            return unit.nData1 * 0.001f;
        }
        return 10f;
    }

    public int GetTaiBangLeGold()
    {
        // Returns nData2 raw. Defaults to 30000.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_POCHAN_PARAM1);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 30000;
    }

    public int GetTaiBangLeBet()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_POCHAN_PARAM1);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 30;
    }

    public const int FIGHT_POCHAN_PARAM2 = 2036;

    /// <summary>
    /// Entry 2037 holds a raw id, a scaled scale, and a scaled position in nData3 to nData5.
    /// </summary>
    public const int FIGHT_ITEM_PARAM1 = 2037;
    public int GetSuodingCannonEffectID()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ITEM_PARAM1);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 10011;
    }

    public float GetSuodingCannonEffectScale()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ITEM_PARAM1);
        if (unit != null)
        {
            return unit.nData2 * 0.001f;
        }
        return 40f;
    }

    public Vector3 GetSuodingCannonEffectPos()
    {
        // nData3 to nData5 of 0, -55000 and 0 give (0, -55, 0), the fallback.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ITEM_PARAM1);
        if (unit != null)
        {
            return new Vector3(unit.nData3 * 0.001f, unit.nData4 * 0.001f, unit.nData5 * 0.001f);
        }
        return new Vector3(0f, -55f, 0f);
    }

    /// <summary>
    /// Entries 2038 to 2040 each hold up to two 2D points, in nData1/nData2 and nData3/nData4,
    /// scaled by 0.001 with z fixed at 0. Entry 2040 is read for one point only.
    /// </summary>
    public const int FIGHT_ITEM_PARAM2 = 2038;
    public Vector3 GetHuLuPos1()
    {
        // For example, nData1 and nData2 of 500 give (0.5, 0.5, 0).
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ITEM_PARAM2);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, 0f);
        }
        return new Vector3(0.5f, 0.5f, 0f);
    }

    public Vector3 GetHuLuPos2()
    {
        // Takes the second point from nData3 and nData4.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ITEM_PARAM2);
        if (unit != null)
        {
            return new Vector3(unit.nData3 * 0.001f, unit.nData4 * 0.001f, 0f);
        }
        return new Vector3(0.4f, 0.6f, 0f);
    }

    public const int FIGHT_ITEM_PARAM3 = 2039;
    public Vector3 GetHuLuPos3()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ITEM_PARAM3);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, 0f);
        }
        return new Vector3(0.6f, 0.6f, 0f);
    }

    public Vector3 GetHuLuPos4()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ITEM_PARAM3);
        if (unit != null)
        {
            return new Vector3(unit.nData3 * 0.001f, unit.nData4 * 0.001f, 0f);
        }
        return new Vector3(0.6f, 0.4f, 0f);
    }

    public const int FIGHT_ITEM_PARAM4 = 2040;
    public Vector3 GetHuLuPos5()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ITEM_PARAM4);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, 0f);
        }
        return new Vector3(0.4f, 0.4f, 0f);
    }

    /// <summary>
    /// Entry 2041 holds four raw bounds, defaulting to 100, 400, 50 and 200. Min and max come
    /// straight from the table and are not ordered here.
    /// </summary>
    public const int FIGHT_ITEM_PARAM5 = 2041;
    public int GetBingDongMinX()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ITEM_PARAM5);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 100;
    }

    public int GetBingDongMaxX()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ITEM_PARAM5);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 400;
    }

    public int GetBingDongMinY()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ITEM_PARAM5);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 50;
    }

    public int GetBingDongMaxY()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_ITEM_PARAM5);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 200;
    }

    public const int FIGHT_ITEM_PARAM6 = 2042;
    public const int FIGHT_ITEM_PARAM7 = 2043;
    public const int FIGHT_ITEM_PARAM8 = 2044;

    /// <summary>
    /// Entry 2045 holds a raw nData1 and scaled nData2 and nData3.
    /// </summary>
    public const int FIGHT_QIPAO_PARAM = 2045;
    public int GetQiPaoRandom()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_QIPAO_PARAM);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 200;
    }

    public float GetQiPaoShowTime()
    {
        // nData2 10000 yields 10f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_QIPAO_PARAM);
        if (unit != null)
        {
            return unit.nData2 * 0.001f;
        }
        return 10f;
    }

    public float GetQiPaoCDTime()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_QIPAO_PARAM);
        if (unit != null)
        {
            return unit.nData3 * 0.001f;
        }
        return 15f;
    }

    /// <summary>
    /// Skill entries come in pairs. Entries 2046 and 2048 give a skill id and the NeedVip value.
    /// Entries 2047 and 2049 give the matching effect id, scale and scaled offset.
    /// </summary>
    public const int FIGHT_SKILL_PARAM1 = 2046;
    public int GetKuangBaoSkillID1()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM1);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 106;
    }

    public int GetKuangBaoNeedVip1()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM1);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 2;
    }

    public const int FIGHT_SKILL_PARAM2 = 2047;
    public int GetKuangBaoCannonEffectID1()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM2);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 10041;
    }

    public float GetKuangBaoCannonEffectScale1()
    {
        // nData2 40000 yields 40f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM2);
        if (unit != null)
        {
            return unit.nData2 * 0.001f;
        }
        return 40f;
    }

    public Vector3 GetKuangBaoCannonEffectPos1()
    {
        // Scales nData3 to nData5. The fallback (0, -55, 0) is the same as in
        // GetSuodingCannonEffectPos.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM2);
        if (unit != null)
        {
            return new Vector3(unit.nData3 * 0.001f, unit.nData4 * 0.001f, unit.nData5 * 0.001f);
        }
        return new Vector3(0f, -55f, 0f);
    }

    public const int FIGHT_SKILL_PARAM3 = 2048;
    public int GetKuangBaoSkillID2()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM3);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 107;
    }

    public int GetKuangBaoNeedVip2()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM3);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 5;
    }

    public const int FIGHT_SKILL_PARAM4 = 2049;
    public int GetKuangBaoCannonEffectID2()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM4);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 10041;
    }

    public float GetKuangBaoCannonEffectScale2()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM4);
        if (unit != null)
        {
            return unit.nData2 * 0.001f;
        }
        return 40f;
    }

    public Vector3 GetKuangBaoCannonEffectPos2()
    {
        // Same layout as the first set, read from entry 2049.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM4);
        if (unit != null)
        {
            return new Vector3(unit.nData3 * 0.001f, unit.nData4 * 0.001f, unit.nData5 * 0.001f);
        }
        return new Vector3(0f, -55f, 0f);
    }

    public const int FIGHT_SKILL_PARAM5 = 2050;
    public const int FIGHT_SKILL_PARAM6 = 2051;

    /// <summary>
    /// Entries 2052 and 2054 each give three raw integers: a skill id, the NeedVip value and a
    /// cannon id.
    /// </summary>
    public const int FIGHT_SKILL_PARAM7 = 2052;
    public int GetFenShenSkillID1()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM7);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 104;
    }

    public int GetFenShenNeedVip1()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM7);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 4;
    }

    public int GetFenShenCannonID1()
    {
        // Returns nData3 raw. Defaults to 2298.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM7);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 2298;
    }

    public const int FIGHT_SKILL_PARAM8 = 2053;

    public const int FIGHT_SKILL_PARAM9 = 2054;
    public int GetFenShenSkillID2()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM9);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 105;
    }

    public int GetFenShenNeedVip2()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM9);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 6;
    }

    public int GetFenShenCannonID2()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SKILL_PARAM9);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 2299;
    }

    public const int FIGHT_SKILL_PARAM10 = 2055;
    public const int FIGHT_SKILL_PARAM11 = 2056;
    public const int FIGHT_SKILL_PARAM12 = 2057;

    /// <summary>
    /// Entry 2058 holds a time scaled by 0.001, then three raw integers.
    /// </summary>
    public const int FIGHT_JIN_BI_BAOZHA = 2058;
    public float GetJinBiShowTime()
    {
        // nData1 1500 yields 1.5f.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_JIN_BI_BAOZHA);
        if (unit != null)
        {
            return unit.nData1 * 0.001f;
        }
        return 1.5f;
    }

    public int GetJinBiMaxAmout()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_JIN_BI_BAOZHA);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 10;
    }

    public int GetJinBiBetLimit1()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_JIN_BI_BAOZHA);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 50;
    }

    public int GetJinBiBetLimit2()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_JIN_BI_BAOZHA);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 300;
    }

    /// <summary>
    /// Entry 2059 holds a raw nData1. Defaults to 10061.
    /// </summary>
    public const int FIGHT_SLOW_DOWN = 2059;
    public int GetFishSlowDownEffectID()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_SLOW_DOWN);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 10061;
    }

    /// <summary>
    /// Entry 2060 holds five raw amounts, with defaults rising 4, 8, 12, 16 and 20.
    /// </summary>
    public const int FIGHT_FISH_GOLD_GOLD_PARAM1 = 2060;
    public int GetFishGoldGoldAmount1()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FISH_GOLD_GOLD_PARAM1);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 4;
    }

    public int GetFishGoldGoldAmount2()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FISH_GOLD_GOLD_PARAM1);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 8;
    }

    public int GetFishGoldGoldAmount3()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FISH_GOLD_GOLD_PARAM1);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 12;
    }

    public int GetFishGoldGoldAmount4()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FISH_GOLD_GOLD_PARAM1);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 16;
    }

    public int GetFishGoldGoldAmount5()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FISH_GOLD_GOLD_PARAM1);
        if (unit != null)
        {
            return unit.nData5;
        }
        return 20;
    }

    /// <summary>
    /// Entry 2061 holds five raw values, with defaults 0, 10, 50, 100 and 300.
    /// </summary>
    public const int FIGHT_FISH_GOLD_GOLD_PARAM2 = 2061;
    public int GetFishGoldGoldBet1()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FISH_GOLD_GOLD_PARAM2);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 0;
    }

    public int GetFishGoldGoldBet2()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FISH_GOLD_GOLD_PARAM2);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 10;
    }

    public int GetFishGoldGoldBet3()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FISH_GOLD_GOLD_PARAM2);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 50;
    }

    public int GetFishGoldGoldBet4()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FISH_GOLD_GOLD_PARAM2);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 100;
    }

    public int GetFishGoldGoldBet5()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_FISH_GOLD_GOLD_PARAM2);
        if (unit != null)
        {
            return unit.nData5;
        }
        return 300;
    }

    public const int FIGHT_FISH_GOLD_GOLD_PARAM3 = 2062;
    public const int FIGHT_FISH_GOLD_GOLD_PARAM4 = 2063;

    /// <summary>
    /// Entries 2064, 2065 and 2067 each hold one vector in nData1 to nData3, scaled by 0.001. Entry
    /// 2066 also holds a scale in nData4 and a raw value in nData5.
    /// </summary>
    public const int FIGHT_DYNAMIC_SHADOW_PARAM1 = 2064;
    public Vector3 GetFightDynamicShadowCameraPos()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_DYNAMIC_SHADOW_PARAM1);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, unit.nData3 * 0.001f);
        }
        return new Vector3(0f, 787f, -355f);
    }

    public const int FIGHT_DYNAMIC_SHADOW_PARAM2 = 2065;
    public Vector3 GetFightDynamicShadowCameraRotate()
    {
        // Stored in thousandths, so 64500 gives 64.5. The fallback is (64.5, 0, 0).
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_DYNAMIC_SHADOW_PARAM2);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, unit.nData3 * 0.001f);
        }
        return new Vector3(64.5f, 0f, 0f);
    }

    public const int FIGHT_DYNAMIC_SHADOW_PARAM4 = 2067;
    public Vector3 GetFightDynamicShadowCameraRotateOpposite()
    {
        // Its fallback differs from GetFightDynamicShadowCameraRotate only in y, 180 against 0.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_DYNAMIC_SHADOW_PARAM4);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, unit.nData3 * 0.001f);
        }
        return new Vector3(64.5f, 180f, 0f);
    }

    public const int FIGHT_DYNAMIC_SHADOW_PARAM3 = 2066;
    public Vector3 GetFightDynamicShadowTextureViewportPos()
    {
        // Uses the same thousandth layout. The fallback is (0.5, 0.5, 1000).
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_DYNAMIC_SHADOW_PARAM3);
        if (unit != null)
        {
            return new Vector3(unit.nData1 * 0.001f, unit.nData2 * 0.001f, unit.nData3 * 0.001f);
        }
        return new Vector3(0.5f, 0.5f, 1000f);
    }

    public float GetFightDynamicTextureScale()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_DYNAMIC_SHADOW_PARAM3);
        if (unit != null)
        {
            return unit.nData4 * 0.001f;
        }
        return 6.3f;
    }

    public int GetFightDynamicTextureColorA()
    {
        // Returns nData5 raw, unlike nData4 of the same entry, which is scaled. Defaults to 80.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.FIGHT_DYNAMIC_SHADOW_PARAM3);
        if (unit != null)
        {
            return unit.nData5;
        }
        return 80;
    }

    /// <summary>
    /// Entry 1603 holds four raw integers, and each defaults to 0.
    /// </summary>
    public const int CONFIG_TYPE_IOS_PAY_1 = 1603;  //爱贝支付
    public Int32 GetPayAiBeiLevLimit()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.CONFIG_TYPE_IOS_PAY_1);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 0;
    }

    public Int32 GetPayAiBeiWeekdayLimit()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.CONFIG_TYPE_IOS_PAY_1);
        if (unit != null)
        {
            return unit.nData2;
        }
        return 0;
    }

    public Int32 GetPayAiBeiTimeStartLimit()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.CONFIG_TYPE_IOS_PAY_1);
        if (unit != null)
        {
            return unit.nData3;
        }
        return 0;
    }

    public Int32 GetPayAiBeiTimeEndLimit()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.CONFIG_TYPE_IOS_PAY_1);
        if (unit != null)
        {
            return unit.nData4;
        }
        return 0;
    }

    /// <summary>
    /// Entry 1604 holds a raw nData1 that defaults to 0. It is returned as an integer, not a bool,
    /// so callers decide what counts as on.
    /// </summary>
    public const int CONFIG_TYPE_IOS_PAY_2 = 1604;  //爱贝支付别的开关（主要备用）
    public Int32 GetPayAiBeiSwitch()
    {
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.CONFIG_TYPE_IOS_PAY_2);
        if (unit != null)
        {
            return unit.nData1;
        }
        return 0;
    }

    /// <summary>
    /// Ids 10000 to 10010 are feature switches for IsFunOpen. That method accepts any id, not only
    /// these.
    /// </summary>
    public const int FUN_TYPE_RANK = 10000;                 //排行榜
    public const int FUN_TYPE_RECHARGE = 10001;             //充值
    public const int FUN_TYPE_MONTH_CARD = 10002;           //月卡
    public const int FUN_TYPE_FIRST_CHARGE = 10003;         //首冲
    public const int FUN_TYPE_EXCHANGE_CODE = 10004;        //兑换码
    public const int FUN_TYPE_LANGUAGE = 10005;             //语言
    public const int FUN_TYPE_SHOP = 10006;                 //商店
    public const int FUN_TYPE_EVERYDAY_DRAW = 10007;        //每日福利
    public const int FUN_TYPE_VIP_LOTTERY = 10008;          //VIP抽奖
    public const int FUN_TYPE_EXCHANGE = 10009;             //兑换
    public const int FUN_TYPE_VIP = 10010;                  //VIP
    public bool IsFunOpen(int nFunID)
    {
        // Any nonzero nData1 means open. A missing entry means closed, so a feature stays off
        // until its row arrives. For example, IsFunOpen(FUN_TYPE_SHOP) with entry 10006 holding
        // nData1 1 returns true.
        CConfigUnitConfig unit = GetConfigUnit(nFunID);
        if (unit != null)
        {
            return unit.nData1 == 0 ? false : true;
        }
        return false;
    }

    public bool GetNuclearBombIsShow()
    {
        // Defaults to true. It returns false only when entry 1003 exists and its nData2 is 0; any
        // nonzero nData2, or no entry at all, gives true.
        CConfigUnitConfig unit = GetConfigUnit(CConfigConfig.CANNON_ID);
        if (unit != null && unit.nData2 == 0)
        {
            return false;
        }
        return true;
    }
}
