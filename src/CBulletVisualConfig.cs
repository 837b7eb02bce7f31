/*
 * Loads bullet visual settings from a CSV file into a map keyed by each row's nID and serves
 * lookups by ID. LoaderConfig passes the file name to the base loader, LoaderSuccess parses the
 * bytes it gets back and stores one unit per row through AppendData, and GetData reads the map
 * afterwards.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class CBulletVisualConfig : SingletonConfig<CBulletVisualConfig>, IConfigLoaderInTime
{
    public string strFileName = "bullet_visual.csv";
    private Dictionary<int, CBulletVisualUnitConfig> mapConfig = new Dictionary<int, CBulletVisualUnitConfig>();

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
        if (false == isSuccess)
        {
            return;
        }

        // Clearing happens only after a successful parse, so a failed open keeps the previous
        // entries.
        mapConfig.Clear();
        foreach (var i in csvFileHelper.mapData)
        {
            CBulletVisualUnitConfig unit = new CBulletVisualUnitConfig();
            unit.Init(i.Value);
            AppendData(unit);
        }
    }

    public void AppendData(CBulletVisualUnitConfig unit)
    {
        if (mapConfig.ContainsKey(unit.nID))
        {
            mapConfig[unit.nID] = unit;
        }
        else
        {
            mapConfig.Add(unit.nID, unit);
        }
    }

    public CBulletVisualUnitConfig GetData(int nID)
    {
        // An unknown ID yields null instead of throwing.
        if (mapConfig.ContainsKey(nID))
        {
            return mapConfig[nID];
        }

        return null;
    }
}
