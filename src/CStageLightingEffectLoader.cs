/*
 * Spawns one lighting effect as a child of this object, with an optional play speed, scale and
 * render layer, and then removes this component. Create registers the effect type with
 * CStageLightingEffectManager and looks for a cached prefab. On a miss it downloads the asset
 * bundle in a coroutine and stores its mainAsset in the manager. InstantiateLightingEffect builds
 * and configures the instance while it is inactive, then switches it on. If the object is inactive
 * when a download is needed, no load starts.
 */
using UnityEngine;
using System.Collections;

public class CStageLightingEffectLoader : MonoBehaviour
{
    private int m_lightingEffectTypeID;
    private GameObject m_lightingEffect;
    private float m_playSpeed = 1.0f;
    private float m_scale = 1.0f; 
    private int m_layer = -1;

    #region 生成光效
    private void CreateLightingEffect()
    {
        UnityEngine.Object obj = Singleton<CStageLightingEffectManager>.singleton.GetLightingEffect(m_lightingEffectTypeID);
        if (obj == null)
        {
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

    #region 加载
    private IEnumerator LoadLightingEffect()
    {
        string strPath = CFightPath.GetAssetsLightingEffectPath(m_lightingEffectTypeID);

        WWW www = new WWW(strPath);
        yield return www;

        if (null != www.error)
        {
            // A failed download removes the loader without creating an effect.
            CreateSuccess();

            yield break;
        }

        AssetBundle bundle = www.assetBundle;
        if (null != bundle)
        {
            Singleton<CStageLightingEffectManager>.singleton.SetLightingEffect(m_lightingEffectTypeID, bundle.mainAsset);
        }

        InstantiateLightingEffect();

        CreateSuccess();

        if (null != bundle)
        {
            bundle.Unload(false);
        }
        www.Dispose();
    }
    #endregion
    
    #region 实例化
    private void InstantiateLightingEffect()
    {
        UnityEngine.Object obj = Singleton<CStageLightingEffectManager>.singleton.GetLightingEffect(m_lightingEffectTypeID);
        if (obj != null)
        {
            m_lightingEffect = (GameObject)GameObject.Instantiate(obj, transform.position, Quaternion.identity);
            m_lightingEffect.transform.parent = transform;
            m_lightingEffect.transform.localPosition = Vector3.zero;
            m_lightingEffect.transform.localRotation = Quaternion.identity;
            // The instance is kept at zero scale and inactive while it is configured; the final
            // scale and activation come at the end.
            m_lightingEffect.transform.localScale = Vector3.zero;
            m_lightingEffect.name = "lightingEffect";
            m_lightingEffect.SetActive(false);

            //low特效提高高画质下的渲染面数
            Transform defTran = m_lightingEffect.transform.FindChild("Effect");
            if (null != defTran)
            {
                // In high definition, the optional "High" child under "Effect" is switched on.
                if (CommonDefine.DEFINITION_TYPE.DEFINITION_TYPE_HIGH == Singleton<CLocalDataManager>.singleton.GetDefiniton())
                {
                    Transform highTran = defTran.FindChild("High");
                    if (null != highTran)
                    {
                        highTran.gameObject.SetActive(true);
                    }
                }
            }

            if (m_layer > -1)
            {
                NGUITools.SetLayer(m_lightingEffect, m_layer);
            }

            // Particle size, speed, rotation and transform scaling happen when the play speed
            // or the scale differs from 1.
            if(m_playSpeed != 1.0f || m_scale != 1.0f)
            {
                Animator[] sas = m_lightingEffect.transform.GetComponentsInChildren<Animator>();
                ParticleSystem[] ptcs = m_lightingEffect.transform.GetComponentsInChildren<ParticleSystem>();
                foreach (Animator anim in sas)
                {
                    anim.speed = m_playSpeed;
                }
				foreach (ParticleSystem pts in ptcs)
				{
					pts.playbackSpeed = m_playSpeed;
					// Start size, start speed and start rotation are multiplied by the scale; with
					// scale 2, a start size of 0.5 becomes 1.
					pts.startSize *= m_scale;
					pts.startSpeed *= m_scale;
					pts.startRotation *= m_scale;
					// Each particle system's own local scale is multiplied as well. Together with
					// the parent scale set below, scale 2 gives a nested system 4 times its world
					// size.
					pts.transform.localScale *= m_scale;
				}
            }

            // The root gets a uniform scale, replacing the zero scale set while it was being
            // configured.
            m_lightingEffect.transform.localScale = new Vector3(m_scale,m_scale,m_scale);
            m_lightingEffect.SetActive(true);
        }
    }
    #endregion

    private void CreateSuccess()
    {
        CStageLightingEffectLoader loader = transform.GetComponent<CStageLightingEffectLoader>();
        if (null != loader)
        {
            // Removes only the loader; the spawned effect stays under this object.
            GameObject.Destroy(loader);
        }
    }
    #endregion

    #region 内部成员

	public void Create(int lightingEffectTypeID, float playSpeed = 1.0f, float scale = 1.0f, int layer = -1)
    {
        m_lightingEffectTypeID = lightingEffectTypeID;
        m_playSpeed = playSpeed;
        m_scale = scale;
        m_layer = layer;
        // The type is registered before lookup; CreateLightingEffect then reads the cache for it.
        Singleton<CStageLightingEffectManager>.singleton.AppendLightingEffect(lightingEffectTypeID);

        CreateLightingEffect();
    }
    #endregion
}
