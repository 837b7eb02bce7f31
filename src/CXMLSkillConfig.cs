/*
 * Loads skill settings from an XML file into memory and answers lookups by skill ID. LoaderConfig
 * hands strFileName to LoadConfigData, and LoaderSuccess receives the file bytes. It decodes them
 * as UTF-8, parses them with SecurityParser and passes the root to ParseSkill. ParseSkill reads
 * two global values and builds one unit config per child. GetSkillConfigBySkillID then reads the
 * map that this parse filled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security;
using System;
using Mono.Xml;

/// <summary>技能配置信息</summary>
public class CXMLSkillConfig : SingletonConfig<CXMLSkillConfig>,IConfigLoaderInTime
{
    #region string
    private int m_nOpenLev = 0;
    private int m_nBatteryMultiple = 0;
    public string strFileName = "skill.xml";
    #endregion
    #region  dictionary配置文件映射表

    /// <summary>技能配置文件映射表</summary>
    private Dictionary<int, CXMLSkillUnitConfig> mapSkill = new Dictionary<int, CXMLSkillUnitConfig>();

    #endregion

    #region 添加、获取 技能配置文件信息

    public CXMLSkillConfig() : base() { }
    public int nOpenLev { get { return m_nOpenLev; } }
    public int nBatteryMultiple { get { return m_nBatteryMultiple; } }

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
            // Emptied first so a reload replaces, rather than merges with, the earlier entries;
            // the two level fields are not reset here.
            mapSkill.Clear();

            string strContent = System.Text.Encoding.UTF8.GetString(buf);

            SecurityParser loader = new SecurityParser();
            loader.LoadXml(strContent);

            SecurityElement root = loader.ToXml();

            if (root == null)
            {
                return;
            }

            ParseSkill(root);
        }
        catch (System.Exception)
        {
            //解析错误
        }
    }

    private void ParseSkill(SecurityElement element)
    {
        if (element == null)
        {
            return;
        }

        // Only a root tagged skill is read; any other root leaves the map empty. A missing
        // attribute gives 0 through Convert.ToInt32, while a non-numeric one throws and the catch
        // in LoaderSuccess ends the load.
        if (element.Tag.Equals("skill"))
        {
            m_nOpenLev = Convert.ToInt32(element.Attribute("openlev"));
            m_nBatteryMultiple = Convert.ToInt32(element.Attribute("batteryMultiple"));
            foreach (SecurityElement childElement in element.Children)
            {
                CXMLSkillUnitConfig cXMLSkillUnitConfig = new CXMLSkillUnitConfig();
                cXMLSkillUnitConfig.Init(childElement);

                // A repeated nSkillID makes Add throw, so children after the duplicate are not
                // loaded.
                mapSkill.Add(cXMLSkillUnitConfig.nSkillID, cXMLSkillUnitConfig);
            }
        }
    }

    public CXMLSkillUnitConfig GetSkillConfigBySkillID(int nSkillID)
    {
        if (mapSkill.ContainsKey(nSkillID))
        {
            return mapSkill[nSkillID];
        }

        return null;
    }


    #endregion
}
