/*
 * Loads the daily task XML into two collections. One is a map of position entries keyed by
 * nPositionID, each holding groups of tasks; the other is an ordered list of phone card entries.
 * LoaderSuccess clears both, parses the UTF-8 bytes and sends each tagged child of the root to
 * ParseLstTaskEveryday, which dispatches by tag. Lookups afterwards either walk position, then
 * group, then task, or index into the card list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;
using Mono.Xml;

/// <summary>
/// One phone card entry; texture stays empty and cardID stays -1 when the element lacks that
/// attribute.
/// </summary>
public class stTaskPhoneCardInfo
{
    public string texture = string.Empty;
    public int cardID = -1;
}

/// <summary>每日任务配置信息</summary>
public class CXMLTaskEverydayConfig : SingletonConfig<CXMLTaskEverydayConfig>, IConfigLoaderInTime
{
	#region string
	
	public string strFileName = "task_everyday.xml";
	
	#endregion
	#region  dictionary配置文件映射表
	
	/// <summary>每日任务配置文件映射表</summary>
	private Dictionary<int, CXMLTaskEverydayLstUnitConfig> mapLstTaskNovice = new Dictionary<int, CXMLTaskEverydayLstUnitConfig> ();
    // 手机卡
    private List<stTaskPhoneCardInfo> taskPhoncardInfos = new List<stTaskPhoneCardInfo>();
	#endregion
	
	#region 添加、获取 每日任务配置文件信息
	
	public CXMLTaskEverydayConfig () : base()
	{
	}
	
	public bool IsNeedConvertEncoding ()
	{
		return false;
	}
	
	public void LoaderConfig ()
	{
		LoadConfigData (strFileName);
	}
	
	public void LoaderSuccess (string strFileName, byte[] buf)  // xml文件加载成功
	{
		try {
			mapLstTaskNovice.Clear ();
			taskPhoncardInfos.Clear ();
			
			string strContent = System.Text.Encoding.UTF8.GetString (buf);
			
			SecurityParser loader = new SecurityParser ();
			loader.LoadXml (strContent);
			
			SecurityElement root = loader.ToXml ();
			
			if (root == null) {
				return;
			}
			
			foreach (SecurityElement childElement in root.Children) {
				if (childElement == null) {
					
				} else {
					if (string.IsNullOrEmpty (childElement.Tag)) {
						continue;
					}
					
					ParseLstTaskEveryday (childElement);
				}
			}
		} catch (System.Exception) {
			//解析错误
		}
	}
	
	private void ParseLstTaskEveryday (SecurityElement element)
	{
		if (element == null) {
			return;
		}

        // The phonecard and position tags are checked separately, and a child with any other tag
        // adds nothing. int.Parse throws on a non-numeric id, which stops the whole load in the
        // caller's catch.
        if (element.Tag.Equals("phonecard"))
        {
            stTaskPhoneCardInfo cardInfo = new stTaskPhoneCardInfo();
            if (element.Attribute("texture") != null)
            {
                cardInfo.texture = element.Attribute("texture");
            }
            if (element.Attribute("id") != null)
            {
                cardInfo.cardID = int.Parse(element.Attribute("id"));
            }
            taskPhoncardInfos.Add(cardInfo);
        }

		if (element.Tag.Equals ("position")) {
			CXMLTaskEverydayLstUnitConfig config = new CXMLTaskEverydayLstUnitConfig ();
			
			config.Init (element);
			
			// A second position with the same nPositionID makes Add throw, ending the load.
			mapLstTaskNovice.Add (config.nPositionID, config);
		}
	}
	
	public CXMLTaskInfoUnitConfig GetTaskInfoByPosAndGroupAndTaskID (int nPosID, int nGroupID, int nTaskID)
	{
		// Scans every entry instead of indexing by key; since the keys are nPositionID, this finds
		// the same position. Returns the first task matching all three IDs, or null.
		foreach (KeyValuePair<int, CXMLTaskEverydayLstUnitConfig> itemPos in mapLstTaskNovice) {
			if (itemPos.Value.nPositionID == nPosID) {
				foreach (KeyValuePair<int, CXMLTaskEverydayGroupUnitConfig> itemGroup in itemPos.Value.GetData ()) {
					if (itemGroup.Value.nGroupID == nGroupID) {
						foreach (KeyValuePair<int, CXMLTaskInfoUnitConfig> itemTask in itemGroup.Value.GetData ()) {
							if (itemTask.Value.nTaskID == nTaskID) {
								return itemTask.Value;
							}
						}
					}
				}
			}
		}
		
		return null;
	}

    // 获得每日任务手机卡数量
    public int GetPhonecardInfoCount()
    {
        return taskPhoncardInfos.Count;
    }

    // 获得每日任务手机卡信息
    public stTaskPhoneCardInfo GetPhoneCardInfo(int index)
    {
        // An index at or past Count yields null; for example, with 2 cards, index 2 returns null.
        if (index >= taskPhoncardInfos.Count)
        {
            return null;
        }
        return taskPhoncardInfos[index];
    }
    #endregion
}
