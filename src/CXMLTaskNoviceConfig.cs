/*
 * Loads novice task XML into a map from type ID to a list config holding that type's tasks.
 * LoaderSuccess clears the map, decodes and parses the bytes, and passes each tagged root child to
 * ParseLstTaskNovice, which keeps only type elements. The two getters look a type up by key. One
 * copies all of that type's tasks out, and the other searches them for one task ID.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;
using Mono.Xml;

/// <summary>新手任务配置信息</summary>
public class CXMLTaskNoviceConfig : SingletonConfig<CXMLTaskNoviceConfig>, IConfigLoaderInTime
{
	/// <summary>新手任务类型id</summary>
	public const int TASK_NOVE_TYPE_LEV = 1;
	public const int TASK_NOVE_TYPE_GUN_LEV = 2;
    public const int TASK_NOVE_TYPE_FISH_TIME = 3;
	
	#region string

    public string strFileName = "task_novice.xml";

    #endregion
#region  dictionary配置文件映射表

    /// <summary>新手任务配置文件映射表</summary>
    private Dictionary<int, CXMLTaskNoviceLstUnitConfig> mapLstTaskNovice = new Dictionary<int, CXMLTaskNoviceLstUnitConfig>();

    #endregion

    #region 添加、获取 新手任务配置文件信息

    public CXMLTaskNoviceConfig() : base() { }

    public bool IsNeedConvertEncoding()
    {
        return false;
    }

    public void LoaderConfig()
    {
        LoadConfigData(strFileName);
    }

    public void LoaderSuccess(string strFileName, byte[] buf)  // xml文件加载成功
    {
        try
        {
            // Cleared before parsing, so a reload replaces the earlier types; an exception later
            // in the try leaves whatever types were added before it.
            mapLstTaskNovice.Clear();

            string strContent = System.Text.Encoding.UTF8.GetString(buf);

            SecurityParser loader = new SecurityParser();
            loader.LoadXml(strContent);

            SecurityElement root = loader.ToXml();

            if (root == null)
            {
                return;
            }

            foreach (SecurityElement childElement in root.Children)
            {
                if (childElement == null)
                {

                }
                else
                {
                    if (string.IsNullOrEmpty(childElement.Tag))
                    {
                        continue;
                    }

                    ParseLstTaskNovice(childElement);
                }
            }
        }
        catch (System.Exception)
        {
            //解析错误
        }
    }

    private void ParseLstTaskNovice(SecurityElement element)
    {
        if (element == null)
        {
            return;
        }

        if (element.Tag.Equals("type"))
        {
            CXMLTaskNoviceLstUnitConfig config = new CXMLTaskNoviceLstUnitConfig();

            config.Init(element);

            // Keyed by nTypeID as set by Init; a repeated type ID throws, and the remaining
            // elements are skipped.
            mapLstTaskNovice.Add(config.nTypeID, config);
        }
    }

    public List<CXMLTaskInfoUnitConfig> GetLstTaskNoviceByTypeID(int nTypeID)
    {
        // A new list is built on each call, so callers may add or remove items without touching
        // the map, though the task objects themselves are shared. An unknown type ID yields an
        // empty list, never null.
        List<CXMLTaskInfoUnitConfig> lstConfig = new List<CXMLTaskInfoUnitConfig>();

        CXMLTaskNoviceLstUnitConfig config;

        if (mapLstTaskNovice.TryGetValue(nTypeID, out config))
        {
            foreach (KeyValuePair<int, CXMLTaskInfoUnitConfig> item in config.GetData())
            {
                lstConfig.Add(item.Value);
            }
        }

        return lstConfig;
    }

    public CXMLTaskInfoUnitConfig GetTaskInfoByTypeIDAndTaskID(int nTypeID, int nTaskID)
    {
        CXMLTaskNoviceLstUnitConfig config;

        if (mapLstTaskNovice.TryGetValue(nTypeID, out config))
        {
            foreach (KeyValuePair<int, CXMLTaskInfoUnitConfig> item in config.GetData())
            {
                // Linear search within the type: the first task whose nTaskID matches wins, and
                // null is returned when either the type or the task is absent.
                if (item.Value.nTaskID == nTaskID)
                {
                    return item.Value;
                }
            }
        }

        return null;
    }

    #endregion
}
