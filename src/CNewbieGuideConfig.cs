/*
 * Loads newbie guide rows from a CSV and groups them by guide ID into step containers, one per
 * distinct ID, kept sorted by ascending ID. Lookups scan that list linearly, first for the
 * container by ID and then for a step inside it. A version number is taken from the rows during
 * loading and exposed through GetVersion. A successful load clears and rebuilds the list, while a
 * failed parse keeps the previous data.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 新手任务
/// </summary>
public class CNewbieGuideConfig : SingletonConfig<CNewbieGuideConfig>, IConfigLoaderInTime
{
    public string strFileName = "newbie_guide.csv";
    private List<CNewbieGuideStepUnitConfig> lstConfig = new List<CNewbieGuideStepUnitConfig>();
    /// <summary>
    /// Zero means no version has been read yet during the current load.
    /// </summary>
    private int nVersion = 0;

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
        nVersion = 0;
        foreach (KeyValuePair<int, CSVFileHelper.stTrunkData> item in fileHelper.mapData)
        {
            CSVFileHelper.stTrunkData unit = item.Value;
            CNewbieGuideUnitConfig data = new CNewbieGuideUnitConfig();
            data.Init(unit);
            // The version comes from the first row with a nonzero version, and later rows cannot
            // overwrite it. For example, rows with versions 0, 3 and 5 give 3.
            if (0 == nVersion)
                nVersion = data.nVersion;
            AppendData(data);
        }

        //排序
        lstConfig.Sort(SortNewbie);
    }

    /// <summary>
    /// 添加新手配置
    /// </summary>
    private void AppendData(CNewbieGuideUnitConfig unit)
    {
        // A row whose ID already has a container is appended to it rather than creating a second
        // one. Because of this linear search, load time grows with rows times distinct IDs.
        foreach (CNewbieGuideStepUnitConfig data in lstConfig)
        {
            if (data.nID == unit.nID)
            {
                data.AddNewbieGuideUnit(unit);
                return;
            }
        }

        CNewbieGuideStepUnitConfig newData = new CNewbieGuideStepUnitConfig();
        newData.Init(unit.nID);
        newData.AddNewbieGuideUnit(unit);
        lstConfig.Add(newData);
    }

    /// <summary>
    /// 获得所有的新手配置单元数据
    /// </summary>
    public List<CNewbieGuideStepUnitConfig> GetAllNewbieGuide()
    {
        // Returns the internal list itself, so any change a caller makes alters the loaded
        // configuration.
        return lstConfig;
    }

    /// <summary>
    /// 通过ID取回某个新手操作的配置信息
    /// </summary>
    public CNewbieGuideStepUnitConfig GetNewbieGuideByID(int nID)
    {
        foreach (CNewbieGuideStepUnitConfig data in lstConfig)
        {
            if (data.nID == nID)
                return data;
        }
        return null;
    }

    /// <summary>
    /// 通过ID and Step 取回新手操作的配置信息
    /// </summary>
    public CNewbieGuideUnitConfig GetNewbieGuideByIDAndStep(int nID, int nStep)
    {
        CNewbieGuideStepUnitConfig data = GetNewbieGuideByID(nID);
        if (null == data)
            return null;
        // When several rows in one guide share a step number, the first one in the container wins.
        // Null is returned when either the ID or the step is absent.
        foreach (CNewbieGuideUnitConfig unit in data.lstConfig)
        {
            if (unit.nStep == nStep)
                return unit;
        }

        return null;
    }

    /// <summary>
    /// 通过ID 取回第一步新手操作的配置信息
    /// </summary>
    public CNewbieGuideUnitConfig GetFirstNewbieGuideByID(int nID)
    {
        CNewbieGuideStepUnitConfig data = GetNewbieGuideByID(nID);
        if (null == data)
            return null;

        return data.GetFirstNewbieGuide();
    }

    /// <summary>
    /// 获得配置数量
    /// </summary>
    public int GetNewbieGuideAmount()
    {
        return lstConfig.Count;
    }

    /// <summary>
    /// 获得版本号
    /// </summary>
    public int GetVersion()
    {
        return nVersion;
    }

    /// <summary>
    /// 比较排序
    /// </summary>
    private int SortNewbie(CNewbieGuideStepUnitConfig data1, CNewbieGuideStepUnitConfig data2)
    {
        // A null on either side is treated as equal, so it keeps its place relative to the other
        // entry instead of causing an exception.
        if (data1 != null && data2 != null)
            return data1.nID.CompareTo(data2.nID);
        return 0;
    }
}
