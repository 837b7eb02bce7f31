/*
 * Loads fish_visual_effect.csv into CFishVisualEffectUnitConfig entries keyed by nID. It follows
 * the same open, clear, Init and AppendData flow as CFishVisualConfig, but answers true from
 * IsNeedConvertEncoding and offers only GetData for lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFishVisualEffectConfig : SingletonConfig<CFishVisualEffectConfig>, IConfigLoaderInTime
{
    public string strFileName = "fish_visual_effect.csv";  //文件名
    private Dictionary<int, CFishVisualEffectUnitConfig> mapConfig = new Dictionary<int, CFishVisualEffectUnitConfig>();   // 绑定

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
        CSVFileHelper csvfHelper = new CSVFileHelper();
        // On a failed open the earlier entries stay, since mapConfig is cleared only afterwards.
        bool loadResult = csvfHelper.open(buf);
        if (loadResult == false)
        {
            return;
        }
        mapConfig.Clear();

        foreach (var item in csvfHelper.mapData)
        {
            CFishVisualEffectUnitConfig fishVisual = new CFishVisualEffectUnitConfig();
            fishVisual.Init(item.Value);
            AppendData(fishVisual);
        }
    }

    public void AppendData(CFishVisualEffectUnitConfig unit)
    {
        // The last row with a given nID wins.
        if (mapConfig.ContainsKey(unit.nID))
        {
            mapConfig[unit.nID] = unit;
        }
        else
        {
            mapConfig.Add(unit.nID, unit);
        }
    }

    public CFishVisualEffectUnitConfig GetData(int nID)
    {
        if (mapConfig.ContainsKey(nID))
        {
            return mapConfig[nID];
        }
        // Null signals an unknown ID.
        return null;
    }

}
