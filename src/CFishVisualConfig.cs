/*
 * Loads fish_visual.csv into CFishVisualUnitConfig entries keyed by nID. LoaderSuccess parses the
 * bytes with CSVFileHelper, builds one unit per row through Init and stores it with AppendData;
 * GetData and GetAllData then read the result.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFishVisualConfig : SingletonConfig<CFishVisualConfig>,IConfigLoaderInTime
{
    public string strFileName = "fish_visual.csv";  //文件名

    private Dictionary<int, CFishVisualUnitConfig> mapConfig = new Dictionary<int, CFishVisualUnitConfig>();   // 绑定

    public bool IsNeedConvertEncoding()
    {
        return false;
    }

    public void LoaderConfig()
    {
        LoadConfigData(strFileName);
    }

    public void LoaderSuccess(string strFileName, byte[] buf)
    {
        CSVFileHelper csvfHelper = new CSVFileHelper();
        // If the CSV cannot be opened, the previous table is kept, because the Clear comes only
        // after a successful open.
        bool loadResult = csvfHelper.open(buf);
        if (loadResult == false)
        {
            return;
        }
        mapConfig.Clear();

        foreach (var item in csvfHelper.mapData)
        {
            CFishVisualUnitConfig fishVisual = new CFishVisualUnitConfig();
            fishVisual.Init(item.Value);
            AppendData(fishVisual);
        }
    }

    public void AppendData(CFishVisualUnitConfig unit)
    {
        // A repeated nID replaces the earlier unit, so the last row wins.
        if (mapConfig.ContainsKey(unit.nID))
        {
            mapConfig[unit.nID] = unit;
        }
        else
        {
            mapConfig.Add(unit.nID, unit);
        }
    }

    public CFishVisualUnitConfig GetData(int nID)
    {
        if (mapConfig.ContainsKey(nID))
        {
            return mapConfig[nID];
        }
        return null;
    }

    /// <summary>
    /// Builds a new list each call, skipping null values, in the dictionary's enumeration order.
    /// </summary>
    public List<CFishVisualUnitConfig> GetAllData()
    {
        List<CFishVisualUnitConfig> list = new List<CFishVisualUnitConfig>();


        foreach (var item in mapConfig)
        {
            if (item.Value != null)
            {
                list.Add(item.Value);
            }
        }

        return list;
    }
}
