/*
 * Attaches up to three lighting effects to a fish model, one per slot, under the children named
 * roleHead, roleBody and roleFoot, in that order. Create reads the fish effect config. OnLoad then
 * picks the effect for the current slot, using the prefab cached in CStageLightingEffectManager or
 * loading its asset bundle in a coroutine. CreateSuccess advances to the next slot, and after the
 * last slot it removes this component. Each loader gets an id from a shared static counter, and
 * that id is sent with every "fightRoleModelEffectLoaderComplete" event. A load that is needed
 * while the object is inactive is started from OnEnable instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CStageFishEffectLoader : MonoBehaviour
{
    /// <summary>
    /// Equals the number of names in POS_NAME_LIST; m_loadIndex indexes both that list and
    /// listEffect.
    /// </summary>
    private const int MAX_LOAD_INDEX = 3;		// 最大加载次数

    private int m_id;
    /// <summary>
    /// Shared by all loaders and starting at 1, so an m_id of 0 means no id has been assigned yet.
    /// </summary>
    public static int ID = 1;
    private static List<string> POS_NAME_LIST = new List<string>();

    private CFishVisualEffectUnitConfig m_roleVisualEffectCfg;
    private int m_visualEffectID;
    private int m_loadLightingEffectTypeID;
    private int m_loadIndex;
    /// <summary>
    /// -1 keeps the prefab's own layer.
    /// </summary>
    private int m_layer = -1;

    /// <summary>
    /// Pending-load flags: when a bundle is needed but the component is inactive, OnEnable starts
    /// the coroutine.
    /// </summary>
    private bool m_isGotoStartCoroutine;
    private bool m_isStartCoroutine;

    private int GetID()
    {
        return ID++;
    }

    private void InitPosNameList()
    {
        POS_NAME_LIST.Add("roleHead");
        POS_NAME_LIST.Add("roleBody");
        POS_NAME_LIST.Add("roleFoot");
    }

    #region 加载
    private void OnLoad()
    {
        // A non-positive entry, or an index past the list, skips the slot. For example, listEffect
        // {12, 0} puts effect 12 on the head and skips the body and foot.
        if (m_loadIndex < m_roleVisualEffectCfg.listEffect.Count
            && m_roleVisualEffectCfg.listEffect[m_loadIndex] > 0)
        {    
            m_loadLightingEffectTypeID = m_roleVisualEffectCfg.listEffect[m_loadIndex];
            Singleton<CStageLightingEffectManager>.singleton.AppendLightingEffect(m_loadLightingEffectTypeID);

            CreateLightingEffect();
        }
        else
        {
            CreateSuccess();
        }
    }

    #region 创建光效
    private void CreateLightingEffect()
    {
        UnityEngine.Object obj = Singleton<CStageLightingEffectManager>.singleton.GetLightingEffect(m_loadLightingEffectTypeID);
        if (obj == null)
        {
            m_isGotoStartCoroutine = true;
            m_isStartCoroutine = false;
            // StartCoroutine cannot run on an inactive object, so the load waits for OnEnable.
            if (isActiveAndEnabled)
            {
                StartCoroutine(LoadLightingEffect());
            }
        }
        else
        {
            InstantiateLightingEffect();

            CreateSuccess();
        }
    }

    private IEnumerator LoadLightingEffect()
    {
        string strPath = CFightPath.GetAssetsLightingEffectPath(m_loadLightingEffectTypeID);

        WWW www = new WWW(strPath);
        yield return www;

        if (null != www.error)
        {
            m_isGotoStartCoroutine = false;
            m_isStartCoroutine = false;

            // After a failed download the chain still moves to the next slot. Nothing is attached
            // unless the manager already has the prefab.
            InstantiateLightingEffect();

            CreateSuccess();

            yield break;
        }

        m_isGotoStartCoroutine = false;
        m_isStartCoroutine = false;

        AssetBundle bundle = www.assetBundle;
        if (null != bundle)
        {
            Singleton<CStageLightingEffectManager>.singleton.SetLightingEffect(m_loadLightingEffectTypeID, bundle.mainAsset);
        }

        InstantiateLightingEffect();

        CreateSuccess();

        if (null != bundle)
        {
            // Unload(false) frees the bundle but keeps the mainAsset stored in the manager usable.
            // It runs only after instantiation.
            bundle.Unload(false);
        }
        www.Dispose();
    }
    #endregion

    #region 实例化
    private void InstantiateLightingEffect()
    {
        UnityEngine.Object obj = Singleton<CStageLightingEffectManager>.singleton.GetLightingEffect(m_loadLightingEffectTypeID);
        if (obj != null)
        {
            GameObject go = null;
            Transform[] ts = gameObject.GetComponentsInChildren<Transform>();
            foreach (Transform t in ts)
            {
                // Every child with the slot's name gets an instance, but go keeps only the last
                // one, so only that one gets the layer set.
                if (t.name == POS_NAME_LIST[m_loadIndex])
                {
                    go = (GameObject)Object.Instantiate(obj, t.transform.position, t.transform.rotation);
                    go.name = POS_NAME_LIST[m_loadIndex];
                    go.transform.parent = t.transform;
                    go.transform.localScale = Vector3.one;
                }
            }

            if (go != null && m_layer > -1)
            {
                NGUITools.SetLayer(go, m_layer);
            }
        }
    }
    #endregion

    private void CreateSuccess()
    {
        // CreateSuccess and OnLoad call each other, so when all effects are cached the three slots
        // finish within one Create call.
        m_loadIndex++;
        if (m_loadIndex < MAX_LOAD_INDEX)
        {
            OnLoad();
        }
        else
        {
            CStageFishEffectLoader loader = transform.GetComponent<CStageFishEffectLoader>();
            if (null != loader)
            {
                GameObject.Destroy(loader);
            }
        }

        // Fires once per finished slot, which is three times when a config is found.
        if (m_visualEffectID > 0)
        {
            EventDispatcher.GameWorld.DispatchEvent("fightRoleModelEffectLoaderComplete", m_id, m_visualEffectID);
        }
    }
    #endregion

    #region 内部成员
    /// <summary>
    /// Lets the caller learn the id before Create, so it can match the completion events later.
    /// </summary>
    public int CreateInitID()
    {
        m_id = GetID();
        return m_id;
    }

    public void Create(int visualEffectID, int layer = -1)
    {
        if(m_id == 0)
        {
            m_id = GetID();
        }
        // 初始化节点名
        if (POS_NAME_LIST.Count == 0)
        {
            InitPosNameList();
        }

        m_visualEffectID = visualEffectID;
        m_layer = layer;

        m_roleVisualEffectCfg = CConfig.FishVisualEffect.GetData(m_visualEffectID);
        if (m_roleVisualEffectCfg != null)
        {
            m_loadIndex = 0;
            OnLoad();
        }
        else
        {
            // Setting the index to the maximum makes CreateSuccess skip OnLoad, remove the loader
            // and send one event.
            m_loadIndex = MAX_LOAD_INDEX;
            CreateSuccess();
        }
    }
    #endregion

    public void OnEnable()
    {
        if (false == m_isStartCoroutine
            && true == m_isGotoStartCoroutine)
        {
            StartCoroutine(LoadLightingEffect());
        }
    }
}
