/*
 * Loads cannon visual settings from a CSV file into a map keyed by each row's nID for lookup by
 * ID. LoaderSuccess parses the bytes from the base loader, builds one unit per row and stores it
 * through AppendData, and GetData reads the map.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class CCannonVisualConfig : SingletonConfig<CCannonVisualConfig>, IConfigLoaderInTime
{
    public string strFileName = "cannon_visual.csv";
    private Dictionary<int, CCannonVisualUnitConfig> mapConfig = new Dictionary<int, CCannonVisualUnitConfig>();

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
        CSVFileHelper csvFileHelper = new CSVFileHelper();
        bool isSuccess = csvFileHelper.open(buf);
        // Returning before Clear means a file that fails to parse leaves the last good data in
        // place.
        if (false == isSuccess)
        {
            return;
        }

        mapConfig.Clear();
        foreach (var i in csvFileHelper.mapData)
        {
            CCannonVisualUnitConfig unit = new CCannonVisualUnitConfig();
            unit.Init(i.Value);
            AppendData(unit);
        }
    }

    public void AppendData(CCannonVisualUnitConfig unit)
    {
        // Duplicate IDs overwrite the earlier entry.
        if (mapConfig.ContainsKey(unit.nID))
        {
            mapConfig[unit.nID] = unit;
        }
        else
        {
            mapConfig.Add(unit.nID, unit);
        }
    }

    public CCannonVisualUnitConfig GetData(int nID)
    {
        if (mapConfig.ContainsKey(nID))
        {
            return mapConfig[nID];
        }

        return null;
    }
}
