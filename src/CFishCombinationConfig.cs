using UnityEngine;
using System.Collections.Generic;

#if false // the copy in CFishCombinationUnitConfig.cs is built: this one reads stTrunkData.nID / mapIDToInfo, which CSVFileHelper does not have
public class CFishCombinationUnitConfig
{
	public int nFishID = 0; 
	public int nFishLevel = 0; 
	public int nCombination = 0; 


	public void Init(CSVFileHelper.stTrunkData trunkData)
	{

		//key and value
		nFishID = trunkData.nID;
		// Each column is parsed on its own. A failing column leaves only its field at 0, and the
		// row is still appended.
		try
		{
			string strTemp = trunkData.mapIDToInfo[0].strInfo;
			nFishLevel = (int)CHelpTools.StringToFloat(strTemp);
		}
		catch(System.Exception e)
		{
			Debug.LogError("fish_combination.csv nFishLevel exception, id = " + nFishID);
		}

		try
		{
			string strTemp = trunkData.mapIDToInfo[1].strInfo;
			// The float is truncated toward zero, as with the level above.
			nCombination = (int)CHelpTools.StringToFloat(strTemp);
		}
		catch(System.Exception e)
		{
			Debug.LogError("fish_combination.csv nCombination exception, id = " + nFishID);
		}


	}
};
#endif

public class CFishCombinationConfig : SingletonConfig<CFishCombinationConfig>, IConfigLoaderInTime
{
	//资源文件名称
	public string strFileName = "fish_combination.csv";

	//数据
	//<fish_id, list<FishCombinationUnit>>
	private Dictionary<int, List<CFishCombinationUnitConfig>> mapConfig = new Dictionary<int, List<CFishCombinationUnitConfig>>();
	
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
		// If open fails, Clear is skipped and the old combinations remain.
		if( !bFlag ) 
		{
			return;
		}
		//Clear
		mapConfig.Clear();
		
		//读取数据
		foreach(KeyValuePair<int, CSVFileHelper.stTrunkData> kvPair in file.mapData) 
		{
			CFishCombinationUnitConfig unit = new CFishCombinationUnitConfig();
			unit.Init(kvPair.Value);
			AppendData(unit);
		}
	}
	#endregion
	
	//追加数据
	public void AppendData(CFishCombinationUnitConfig unit)
	{
		// Rows sharing a fish ID are all kept in one list instead of replacing each other.
		if( mapConfig.ContainsKey(unit.nFishID) ) 
		{
			List<CFishCombinationUnitConfig> list = mapConfig[unit.nFishID];
			list.Add(unit);
		} 
		else 
		{
			List<CFishCombinationUnitConfig> list = new List<CFishCombinationUnitConfig>();
			list.Add(unit);
			mapConfig.Add(unit.nFishID, list);
		}
	}
	
	/// <summary>
	/// This only checks that the ID is present. The list behind it holds at least one entry.
	/// </summary>
	public bool IsExistData(int nID)
	{
		return mapConfig.ContainsKey(nID);
	}

	/// <summary>
	/// The stored list itself is returned, so changes made by the caller alter the loaded config.
	/// An unknown ID gives null.
	/// </summary>
	public List<CFishCombinationUnitConfig> GetData(int nID)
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
}
