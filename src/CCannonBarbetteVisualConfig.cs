/*
 * Loads cannon barbette visual settings from a CSV file into a map keyed by each row's nID and
 * answers lookups by ID. LoaderConfig hands the file name to the base loader, LoaderSuccess turns
 * each parsed row into a unit and files it through AppendData, and GetData reads the result.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

public class CCannonBarbetteVisualConfig : SingletonConfig<CCannonBarbetteVisualConfig>, IConfigLoaderInTime
{
    public string strFileName = "cannon_barbette_visual.csv";
    private Dictionary<int, CCannonBarbetteVisualUnitConfig> mapConfig = new Dictionary<int, CCannonBarbetteVisualUnitConfig>();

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

        mapConfig.Clear();
        foreach (var i in csvFileHelper.mapData)
        {
            CCannonBarbetteVisualUnitConfig unit = new CCannonBarbetteVisualUnitConfig();
            unit.Init(i.Value);
            AppendData(unit);
        }
    }

    public void AppendData(CCannonBarbetteVisualUnitConfig unit)
    {
        // A later row with an nID already seen replaces the earlier unit, so the last row read
        // wins.
        if (mapConfig.ContainsKey(unit.nID))
        {
            mapConfig[unit.nID] = unit;
        }
        else
        {
            mapConfig.Add(unit.nID, unit);
        }
    }

    public CCannonBarbetteVisualUnitConfig GetData(int nID)
    {
        if (mapConfig.ContainsKey(nID))
        {
            return mapConfig[nID];
        }

        // Callers must check for null, since a missing ID is not an error here.
        return null;
    }
}
