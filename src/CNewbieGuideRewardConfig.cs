/*
 * Loads newbie reward rows from a CSV into a flat list, one entry per row, and looks entries up by
 * ID. A failed parse leaves the previous list untouched, while a successful one clears and refills
 * it.
 */
using System.Collections.Generic;

/// <summary>
/// 新手奖励
/// </summary>
public class CNewbieGuideRewardConfig : SingletonConfig<CNewbieGuideRewardConfig>, IConfigLoaderInTime
{
    public const int MAX_AWARD_ITEM_AMOUNT = 4;  //最大奖励条目

    public string strFileName = "new_reward.csv";
    private List<CNewbieGuideRewardUnitConfig> lstConfig = new List<CNewbieGuideRewardUnitConfig>();

    public bool IsNeedConvertEncoding()
    {
        return true;
    }

    public void LoaderConfig()
    {
        LoadConfigData(strFileName);
    }

    public void LoaderSuccess(string strFileName, byte[] buf)
    {
        CSVFileHelper fileHelper = new CSVFileHelper();
        bool flag = fileHelper.open(buf);
        if (!flag)
            return;

        lstConfig.Clear();
        foreach (KeyValuePair<int, CSVFileHelper.stTrunkData> item in fileHelper.mapData)
        {
            CSVFileHelper.stTrunkData unit = item.Value;
            CNewbieGuideRewardUnitConfig data = new CNewbieGuideRewardUnitConfig();
            data.Init(unit);
            lstConfig.Add(data);
        }
    }

    /// <summary>
    /// 通过ID取回某个新手奖励的配置信息
    /// </summary>
    public CNewbieGuideRewardUnitConfig GetNewbieGuideAwardByID(int nID)
    {
        // This is a linear scan. With duplicate IDs the entry loaded first is returned, and null
        // means no row has that ID.
        foreach (CNewbieGuideRewardUnitConfig data in lstConfig)
        {
            if (data.nID == nID)
                return data;
        }
        return null;
    }
}
