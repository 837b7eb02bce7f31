/*
 * Holds scene display settings read from one XML file: a camera position and rotation, up to four
 * gun positions, and lookup tables of fish, gun and bullet entries keyed by their id attribute.
 * CXMLConfigConfig.LoaderSuccess decodes and parses the bytes and dispatches each root child by
 * tag to ParseCamera, ParseFish, ParseGun or ParseBullet. Each of the three entry classes fills
 * its fields from one element in Init and exposes them through read-only properties. GetLstGun and
 * GetGunInfoByID read the gun table after a load.
 */
using Mono.Xml;
using System;
using System.Collections.Generic;
using System.Security;
using UnityEngine;

/// <summary>
/// One fish entry; every field is set from a single element by Init and is read-only afterwards.
/// </summary>
public class CXMLUnitFishConfig
{
    /// <summary>
    /// ID
    /// </summary>
    private int m_nID;
    /// <summary>
    /// 名称
    /// </summary>
    private string m_strName = string.Empty;
    /// <summary>
    /// 模型路径
    /// </summary>
    private string m_strModelPath = string.Empty;
    /// <summary>
    /// 比例
    /// </summary>
    private float m_fScale = 1.0f;
    /// <summary>
    /// 层
    /// </summary>
    private int m_nLayer;

    public int nID
    {
        get
        {
            return m_nID;
        }
    }

    public string strName
    {
        get
        {
            return m_strName;
        }
    }

    public string strModelPath
    {
        get
        {
            return m_strModelPath;
        }
    }

    public float fScale
    {
        get
        {
            return m_fScale;
        }
    }

    public int nLayer
    {
        get
        {
            return m_nLayer;
        }
    }

    /// <summary>
    /// An absent "scale" keeps the 1.0 default, and a present one is parsed with the invariant
    /// culture's decimal separator. A missing integer attribute gives 0; an empty one
    /// throws.
    /// </summary>
    public void Init(SecurityElement element)
    {
        // A null element returns before any field is touched, leaving the field defaults.
        if (null == element)
        {
            return;
        }

        m_nID = System.Convert.ToInt32(element.Attribute("id"));
        m_strName = CConfigUtilities.LocalizeConfigStr(element.Attribute("name"));
        // modelUrl is stored exactly as read, so it becomes null when the attribute is absent,
        // replacing the empty default.
        m_strModelPath = element.Attribute("modelUrl");
        if (null != element.Attribute("scale")) m_fScale = System.Convert.ToSingle(element.Attribute("scale"), System.Globalization.CultureInfo.InvariantCulture);
        m_nLayer = System.Convert.ToInt32(element.Attribute("layer"));
    }
}

/// <summary>
/// One gun entry, read from a single element by Init; it holds integer settings and three float
/// scales that default to 1.0.
/// </summary>
public class CXMLUnitGunConfig
{
    /// <summary>
    /// ID
    /// </summary>
    private int m_nID;
    /// <summary>
    /// 名称
    /// </summary>
    private string m_strName = string.Empty;
    /// <summary>
    /// 模型路径
    /// </summary>
    private string m_strModelPath = string.Empty;
    /// <summary>
    /// 比例
    /// </summary>
    private float m_fScale = 1.0f;

    /// <summary>
    /// Bullet编号
    /// </summary>
    private int m_nBullet;
    /// <summary>
    /// Bullet2编号
    /// </summary>
    private int m_nBullet2;
    /// <summary>
    /// 打击编号
    /// </summary>
    private int m_nHit;
    /// <summary>
    /// 打击比例
    /// </summary>
    private float m_fHitScale = 1.0f;
    /// <summary>
    /// 开炮编号
    /// </summary>
    private int m_nFire;
    /// <summary>
    /// 开炮比例
    /// </summary>
    private float m_fFireScale = 1.0f;
    /// <summary>
    /// 长度
    /// </summary>
    private int m_nLen;
    /// <summary>
    /// 锚点
    /// </summary>
    private int m_nBulletPos;
    /// <summary>
    /// 说明
    /// </summary>
    private string m_strDesc = string.Empty;

    public int nID
    {
        get
        {
            return m_nID;
        }
    }

    public string strName
    {
        get
        {
            return m_strName;
        }
    }

    public string strModelPath
    {
        get
        {
            return m_strModelPath;
        }
    }

    public float fScale
    {
        get
        {
            return m_fScale;
        }
    }

    public int nBullet
    {
        get
        {
            return m_nBullet;
        }
    }

    public int nBullet2
    {
        get
        {
            return m_nBullet2;
        }
    }

    public int nHit
    {
        get
        {
            return m_nHit;
        }
    }

    public float fHitScale
    {
        get
        {
            return m_fHitScale;
        }
    }

    public int nFire
    {
        get
        {
            return m_nFire;
        }
    }

    public float fFireScale
    {
        get
        {
            return m_fFireScale;
        }
    }

    public int nLen
    {
        get
        {
            return m_nLen;
        }
    }

    public int nBulletPos
    {
        get
        {
            return m_nBulletPos;
        }
    }

    public string strDesc
    {
        get
        {
            return m_strDesc;
        }
    }

    /// <summary>
    /// Same rules as the fish entry: absent integer attributes become 0, while the three scales
    /// keep their 1.0 field defaults.
    /// </summary>
    public void Init(SecurityElement element)
    {
        if (null == element)
        {
            return;
        }

        m_nID = System.Convert.ToInt32(element.Attribute("id"));
        m_strName = CConfigUtilities.LocalizeConfigStr(element.Attribute("name"));
        m_strModelPath = element.Attribute("modelUrl");
        if (null != element.Attribute("scale")) m_fScale = System.Convert.ToSingle(element.Attribute("scale"), System.Globalization.CultureInfo.InvariantCulture);
        m_nBullet = System.Convert.ToInt32(element.Attribute("bullet"));
        m_nBullet2 = System.Convert.ToInt32(element.Attribute("bullet2"));
        m_nHit = System.Convert.ToInt32(element.Attribute("hit"));
        // hitScale and fireScale are checked for presence separately, so one can be set while the
        // other keeps 1.0.
        if (null != element.Attribute("hitScale")) m_fHitScale = System.Convert.ToSingle(element.Attribute("hitScale"), System.Globalization.CultureInfo.InvariantCulture);
        m_nFire = System.Convert.ToInt32(element.Attribute("fire"));
        if (null != element.Attribute("fireScale")) m_fFireScale = System.Convert.ToSingle(element.Attribute("fireScale"), System.Globalization.CultureInfo.InvariantCulture);
        m_nLen = System.Convert.ToInt32(element.Attribute("len"));
        m_nBulletPos = System.Convert.ToInt32(element.Attribute("bulletPos"));
        m_strDesc = CConfigUtilities.LocalizeConfigStr(element.Attribute("desc"));
    }
}

/// <summary>
/// One bullet entry holding only an id, a name and a model path.
/// </summary>
public class CXMLUnitBulletConfig
{
    /// <summary>
    /// ID
    /// </summary>
    private int m_nID;
    /// <summary>
    /// 名称
    /// </summary>
    private string m_strName = string.Empty;
    /// <summary>
    /// 模型路径
    /// </summary>
    private string m_strModelPath = string.Empty;

    public int nID
    {
        get
        {
            return m_nID;
        }
    }

    public string strName
    {
        get
        {
            return m_strName;
        }
    }

    public string strModelPath
    {
        get
        {
            return m_strModelPath;
        }
    }

    public void Init(SecurityElement element)
    {
        if (null == element)
        {
            return;
        }

        // An absent id gives 0, so several entries without an id share key 0 in mapBullet and only
        // the last one remains.
        m_nID = System.Convert.ToInt32(element.Attribute("id"));
        m_strName = CConfigUtilities.LocalizeConfigStr(element.Attribute("name"));
        // Unlike the fish and gun entries, the model path here also goes through
        // LocalizeConfigStr.
        m_strModelPath = CConfigUtilities.LocalizeConfigStr(element.Attribute("modelUrl"));
    }
}

public class CXMLConfigConfig : SingletonConfig<CXMLConfigConfig>, IConfigLoaderInTime
{
    public string strFileName = "config.xml";
    /// <summary>
    /// 摄像机位置
    /// </summary>
    public UnityEngine.Vector3 vPosCamera = new UnityEngine.Vector3();
    /// <summary>
    /// 摄像机角度
    /// </summary>
    public UnityEngine.Vector3 vRotationCamera = new UnityEngine.Vector3();

    /// <summary>
    /// 鱼信息
    /// </summary>
    public Dictionary<int, CXMLUnitFishConfig> mapFish = new Dictionary<int, CXMLUnitFishConfig>();

    /// <summary>
    /// 炮台最大数量
    /// </summary>
    public const int MAX_GUN_AMOUNT = 4;
    /// <summary>
    /// 炮台坐标
    /// </summary>
    public UnityEngine.Vector3[] vPosGun = new UnityEngine.Vector3[MAX_GUN_AMOUNT];
    /// <summary>
    /// 炮台信息
    /// </summary>
    public Dictionary<int, CXMLUnitGunConfig> mapGun = new Dictionary<int, CXMLUnitGunConfig>();

    /// <summary>
    /// 子弹信息
    /// </summary>
    public Dictionary<int, CXMLUnitBulletConfig> mapBullet = new Dictionary<int, CXMLUnitBulletConfig>();

    public bool IsNeedConvertEncoding()
    {
        return false;
    }

    public void LoaderConfig()
    {
        LoadConfigData(this.strFileName);
    }

    public void LoaderSuccess(string strFileName, byte[] buf)
    {
        try
        {
            // Only the three tables are cleared. The camera vectors and vPosGun keep their
            // previous values when the new file leaves them out.
            mapFish.Clear();
            mapGun.Clear();
            mapBullet.Clear();

            string strContent = System.Text.Encoding.UTF8.GetString(buf);
            SecurityParser sp = new SecurityParser();
            sp.LoadXml(strContent);
            SecurityElement xmlElement = sp.ToXml();

            if (null == xmlElement)
            {
                return;
            }

            // Root children with other tags are ignored, and a repeated section is parsed again
            // into the same tables.
            foreach (SecurityElement node in xmlElement.Children)
            {
                if (null == node)
                    continue;

                if (string.IsNullOrEmpty(node.Tag))
                    continue;

                if (node.Tag.Equals("camera"))
                {
                    ParseCamera(node); 
                }
                else if (node.Tag.Equals("fishs"))
                {
                    ParseFish(node);
                }
                else if (node.Tag.Equals("guns"))
                {
                    ParseGun(node);
                }
                else if (node.Tag.Equals("bullets"))
                {
                    ParseBullet(node);
                }
            }
        }
        catch (Exception e)
        {
            // Any parse or conversion error is logged with the file name and ends the load,
            // keeping whatever was filled before it.
            Debug.LogError(strFileName + " exception: " + e.Message);
        }
    }

    void ParseCamera(SecurityElement element)
    {
        if (null == element)
        {
            return;
        }

        // For example, pos="0,10,-20" gives (0, 10, -20). Parts beyond the third are ignored,
        // fewer than three parts leave the vector unchanged, and a part such as 1.5 throws because
        // each part is converted to an integer.
        string strPosCamera = element.Attribute("pos");
        if (null != strPosCamera)
        {
            string[] arrStrPos = strPosCamera.Split(',');
            if (arrStrPos.Length >= 3)
            {
                vPosCamera = new UnityEngine.Vector3(System.Convert.ToInt32(arrStrPos[0]), System.Convert.ToInt32(arrStrPos[1]), System.Convert.ToInt32(arrStrPos[2]));
            }
        }

        // The rotation follows the same parsing rules as the position.
        string strRotationCamera = element.Attribute("rotate");
        if (null != strRotationCamera)
        {
            string[] arrStrRotation = strRotationCamera.Split(',');
            if (arrStrRotation.Length >= 3)
            {
                vRotationCamera = new UnityEngine.Vector3(System.Convert.ToInt32(arrStrRotation[0]), System.Convert.ToInt32(arrStrRotation[1]), System.Convert.ToInt32(arrStrRotation[2]));
            }
        }
    }

    /// <summary>
    /// Takes only fish children of the section element; other tags are skipped.
    /// </summary>
    void ParseFish(SecurityElement element)
    {
        if (null == element)
        {
            return;
        }

        foreach (SecurityElement child in element.Children)
        {
            if (null == child)
                continue;

            if (string.IsNullOrEmpty(child.Tag))
                continue;

            if (child.Tag.Equals("fish"))
            {
                CXMLUnitFishConfig xmlUnitFishConfig = new CXMLUnitFishConfig();
                xmlUnitFishConfig.Init(child);

                // A repeated id replaces the earlier fish instead of making Add throw; guns and
                // bullets below follow the same rule.
                if(mapFish.ContainsKey(xmlUnitFishConfig.nID))
                {
                    mapFish[xmlUnitFishConfig.nID] = xmlUnitFishConfig;
                }
                else
                {
                    mapFish.Add(xmlUnitFishConfig.nID, xmlUnitFishConfig);
                }
            }
        }
    }

    void ParseGun(SecurityElement element)
    {
        if (null == element)
        {
            return;
        }

        // Reads the attributes pos0 to pos3, one per slot of vPosGun, so MAX_GUN_AMOUNT sets both
        // the array size and how many attributes are read. Each attribute uses the same three-part
        // integer rule as the camera, and a missing one leaves its slot unchanged.
        for (int nIdx = 0; nIdx < MAX_GUN_AMOUNT; ++nIdx)
        {
            string strPosGun = element.Attribute(string.Format("pos{0:d}", nIdx));
            if (null != strPosGun)
            {
                string[] arrStrPos = strPosGun.Split(',');
                if (arrStrPos.Length >= 3)
                {
                    vPosGun[nIdx] = new UnityEngine.Vector3(System.Convert.ToInt32(arrStrPos[0]), System.Convert.ToInt32(arrStrPos[1]), System.Convert.ToInt32(arrStrPos[2]));
                }
            }
        }

        // Gun entries are gun children of the same element that carries the position attributes.
        foreach (SecurityElement child in element.Children)
        {
            if (null == child)
                continue;

            if (string.IsNullOrEmpty(child.Tag))
                continue;

            if (child.Tag.Equals("gun"))
            {
                CXMLUnitGunConfig xmlUnitGunConfig = new CXMLUnitGunConfig();
                xmlUnitGunConfig.Init(child);

                if (mapGun.ContainsKey(xmlUnitGunConfig.nID))
                {
                    mapGun[xmlUnitGunConfig.nID] = xmlUnitGunConfig;
                }
                else
                {
                    mapGun.Add(xmlUnitGunConfig.nID, xmlUnitGunConfig);
                }
            }
        }
    }

    /// <summary>
    /// Works the same way as ParseFish, but for bullet children.
    /// </summary>
    void ParseBullet(SecurityElement element)
    {
        if (null == element)
        {
            return;
        }

        foreach (SecurityElement child in element.Children)
        {
            if (null == child)
                continue;

            if (string.IsNullOrEmpty(child.Tag))
                continue;

            if (child.Tag.Equals("bullet"))
            {
                CXMLUnitBulletConfig xmlUnitBulletConfig = new CXMLUnitBulletConfig();
                xmlUnitBulletConfig.Init(child);

                if (mapBullet.ContainsKey(xmlUnitBulletConfig.nID))
                {
                    mapBullet[xmlUnitBulletConfig.nID] = xmlUnitBulletConfig;
                }
                else
                {
                    mapBullet.Add(xmlUnitBulletConfig.nID, xmlUnitBulletConfig);
                }
            }
        }
    }

    /// <summary>
    /// Builds a new list on each call, in the dictionary's enumeration order.
    /// </summary>
    public List<CXMLUnitGunConfig> GetLstGun()
    {
        List<CXMLUnitGunConfig> lstGun = new List<CXMLUnitGunConfig>();
        foreach (KeyValuePair<int, CXMLUnitGunConfig> item in mapGun)
        {
            lstGun.Add(item.Value);
        }
        return lstGun;
    }

    /// <summary>
    /// Returns null when no gun has that id.
    /// </summary>
    public CXMLUnitGunConfig GetGunInfoByID(int nID)
    {
        if(mapGun.ContainsKey(nID))
        {
            return mapGun[nID];
        }
        return null;
    }
}
