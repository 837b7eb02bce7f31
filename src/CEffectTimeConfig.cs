using UnityEngine;
using System.Collections.Generic;

#if false // the copy in CEffectTimeUnitConfig.cs is built: this one reads stTrunkData.nID / mapIDToInfo, which CSVFileHelper does not have
public class CEffectTimeUnitConfig
{
	public int nID = 0; 
	public int nTime = 0; 


	public void Init(CSVFileHelper.stTrunkData trunkData)
	{

		//key and value
		nID = trunkData.nID;
		// Any failure here is only logged. nTime stays 0 and the row is still added.
		try
		{
			string strTemp = trunkData.mapIDToInfo[0].strInfo;
			// The float is truncated toward zero, so "2.9" gives 2 and "-1.5" gives -1.
			nTime = (int)CHelpTools.StringToFloat(strTemp);
		}
		catch(System.Exception e)
		{
			Debug.LogError("effect_time.csv nTime exception, id = " + nID);
		}

	}
};
#endif

public class CEffectTimeConfig : SingletonConfig<CEffectTimeConfig>, IConfigLoaderInTime
{
	//资源文件名称
	public string strFileName = "effect_time.csv";

	//数据
	private Dictionary<int, CEffectTimeUnitConfig> mapConfig = new Dictionary<int, CEffectTimeUnitConfig>();

	#region ConfigLoader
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
		CSVFileHelper file = new CSVFileHelper();
		bool bFlag = file.open(buf);
		// An unreadable file returns before Clear, so the previously loaded entries stay in place.
		if( !bFlag ) 
		{
			return;
		}
		//Clear
		mapConfig.Clear();
		
		//读取数据
		foreach(KeyValuePair<int, CSVFileHelper.stTrunkData> kvPair in file.mapData) 
		{
			CEffectTimeUnitConfig unit = new CEffectTimeUnitConfig();
			unit.Init(kvPair.Value);
			AppendData(unit);
		}
	}
	#endregion
	
	//追加数据
	public void AppendData(CEffectTimeUnitConfig unit)
	{
		// Rows with a duplicate ID overwrite each other, so the last one read wins.
		if( mapConfig.ContainsKey(unit.nID) ) 
		{
			mapConfig[unit.nID] = unit;
		} 
		else 
		{
			mapConfig.Add(unit.nID, unit);
		}
	}
	
	public CEffectTimeUnitConfig GetData(int nID)
	{
		if( mapConfig.ContainsKey(nID) ) 
		{
			return mapConfig[nID];
		} 
		else 
		{
			return null;
		}
	}

	public int GetEffectTimeByID(int nID)
	{
		CEffectTimeUnitConfig cEffectTimeUnitConfig = GetData(nID);
		if(cEffectTimeUnitConfig != null)
			return cEffectTimeUnitConfig.nTime;
		// An unknown ID also gives 0, so callers cannot tell it from a time configured as 0.
		return 0;
	}
}
