/*
 * Builds a fish's visual in a chain of steps: main texture, then the flow-light texture (only at
 * high quality with game effects on), then the model prefab. It then sets up the body renderer,
 * passes the result to a CStageAnimator, and removes this component. Each step first checks the
 * CModelManager cache. On a miss it registers the id, downloads the asset bundle with WWW in a
 * coroutine, stores the asset in the manager and moves on. A failed download still moves on, so
 * the chain reaches CreateSuccess without the missing asset. When a load is needed while the
 * object is inactive, flags record it and OnEnable starts a coroutine.
 */
using UnityEngine;
using System.Collections;

public class CStageFishModelLoader : MonoBehaviour
{
    private int m_modelID;
    private int m_textureID;
    private CFishModel m_model;
    private CFishTexture m_texture;
    private Texture m_flowLightTexture;
    private GameObject m_animator;
    private Renderer m_bodyRenderer;

    private bool m_createModel;

    private bool m_isGotoStartCoroutine;
    private bool m_isStartCoroutine;

    private CStageAnimator m_stageAnimator;

    /// <summary>
    /// Default until Create supplies the caller's quality.
    /// </summary>
    private int m_quality = CModelManager.FISH_LOW_QUALITY;

    private float m_fColorLightScale = 1;
    /// <summary>
    /// -1 keeps the prefab's layer.
    /// </summary>
    private int m_layer = -1;

    private void StartCreate()
    {
        CreateTexture();
    }

    private void OnTextureLoadComplete()
    {
        InstantiateTexture();

        // The flow light needs both high quality and game effects switched on; otherwise the chain
        // goes straight to the model.
        if (m_quality == CModelManager.FISH_HIGH_QUALITY && CData.fight.IsOnGameEffect())
        {
            CreateFlowLightTexture();
        }
        else
        {
            CreateModel();
        }
    }

    private void OnFlowLightTextureLoadComplete()
    {
        InstantiateFlowLightTexture();

        CreateModel();
    }

    private void OnModelLoadComplete()
    {
        InstantiateModel();

        CreateSuccess();
    }

    private void InstantiateTexture()
    {
        m_texture = CModelManager.singleton.GetFishTexture(m_textureID);
    }

    private void InstantiateFlowLightTexture()
    {
        m_flowLightTexture = CModelManager.singleton.GetFishFlowLightTexture();
    }

    #region 纹理
    private void CreateTexture()
    {
        CFishTexture fishtexture = CModelManager.singleton.GetFishTexture(m_textureID);
        // Both the cache entry and its texture must exist, since an entry can be registered before
        // its texture arrives.
        if (fishtexture != null
            && fishtexture.texture != null)
        {
            OnTextureLoadComplete();
        }
        else
        {
            m_isGotoStartCoroutine = true;
            m_isStartCoroutine = false;
            // If the component is inactive, nothing starts now and the pending flags are left for
            // OnEnable.
            if (isActiveAndEnabled)
            {
                CModelManager.singleton.AppendFishTexture(m_textureID);
                StartCoroutine(LoadTexture());
            }
        }
    }
    private void CreateFlowLightTexture()
    {
        Texture texture = CModelManager.singleton.GetFishFlowLightTexture();
        if (null != texture)
        {
            OnFlowLightTextureLoadComplete();
        }
        else
        {
            m_isGotoStartCoroutine = true;
            m_isStartCoroutine = false;
            if (isActiveAndEnabled)
            {
                CModelManager.singleton.SetFishFlowLightTexture(m_flowLightTexture);
                StartCoroutine(LoadFlowLightTexture());
            }
        }
    }

    private IEnumerator LoadTexture()
    {
        WWW www = new WWW(CFightPath.GetAssetsFishTexturePath(m_textureID));
        yield return www;

        if (null != www.error)
        {
            m_isGotoStartCoroutine = false;
            m_isStartCoroutine = false;
            // Drops the entry registered before the download, then continues the chain without a
            // texture.
            CModelManager.singleton.RemoveFishTexture(m_textureID);

            OnTextureLoadComplete();

            yield break;
        }

        m_isGotoStartCoroutine = false;
        m_isStartCoroutine = false;

        AssetBundle bundle = www.assetBundle;
        if (null != bundle)
        {
            // Prefers the asset named after the id, for example "305" for texture 305, and falls
            // back to the bundle's mainAsset.
            UnityEngine.Object obj = bundle.Load(m_textureID.ToString());
            if (null != obj)
            {
                CModelManager.singleton.SetFishTexture(m_textureID, (Texture)obj);
            }
            else
            {
                CModelManager.singleton.SetFishTexture(m_textureID, (Texture)bundle.mainAsset);
            }
        }

        // The chain continues before the bundle is unloaded. Unload(false) keeps the stored
        // texture usable afterward.
        OnTextureLoadComplete();

        if (null != bundle)
        {
            bundle.Unload(false);
        }
        www.Dispose();
    }

    private IEnumerator LoadFlowLightTexture()
    {
        WWW www = new WWW(CFightPath.GetAssetsFishFlowLightTexturePath());
        yield return www;

        if (null != www.error)
        {
            m_isGotoStartCoroutine = false;
            m_isStartCoroutine = false;

            // The chain continues to the model even without the flow-light texture; CreateSuccess
            // then leaves out _FlowTex.
            OnFlowLightTextureLoadComplete();
            yield break;
        }

        m_isGotoStartCoroutine = false;
        m_isStartCoroutine = false;

        AssetBundle bundle = www.assetBundle;
        if (null != bundle)
        {       
            CModelManager.singleton.SetFishFlowLightTexture((Texture)bundle.mainAsset);
        }

        OnFlowLightTextureLoadComplete();

        if (null != bundle)
        {
            bundle.Unload(false);
        }
        www.Dispose();
    }

    #endregion

    #region 模型
    private void CreateModel()
    {
        CFishModel roleModel = CModelManager.singleton.GetFishModel(m_modelID);
        if (roleModel != null
            && roleModel.model != null)
        {
            OnModelLoadComplete();
        }
        else
        {
            m_isGotoStartCoroutine = true;
            m_isStartCoroutine = false;
            if (isActiveAndEnabled)
            {
                CModelManager.singleton.AppendFishModel(m_modelID);
                StartCoroutine(LoadModel());
            }
        }
    }

    private IEnumerator LoadModel()
    {
        WWW www = new WWW(CFightPath.GetAssetsFishModelPath(m_modelID));
        yield return www;

        if (null != www.error)
        {
            m_isGotoStartCoroutine = false;
            m_isStartCoroutine = false;
            // Drops the entry registered in CreateModel; OnModelLoadComplete then instantiates
            // nothing and CreateSuccess runs with no model.
            CModelManager.singleton.RemoveFishModel(m_modelID);

            OnModelLoadComplete();
            yield break;
        }

        m_isGotoStartCoroutine = false;
        m_isStartCoroutine = false;

        AssetBundle bundle = www.assetBundle;
        if (null != bundle)
        {
            // Same lookup order as the texture: the asset named after the model id first, then
            // mainAsset.
            UnityEngine.Object obj = bundle.Load(m_modelID.ToString());
            if (null != obj)
            {
                CModelManager.singleton.SetFishModel(m_modelID, obj);
            }
            else
            {
                CModelManager.singleton.SetFishModel(m_modelID, bundle.mainAsset);
            }
        }

        OnModelLoadComplete();

        if (null != bundle)
        {
            bundle.Unload(false);
        }
        www.Dispose();
    }

    private void InstantiateModel()
    {
        m_model = CModelManager.singleton.GetFishModel(m_modelID);
        if(m_model != null
            && m_model.model != null
            && m_createModel == false)
        {
            m_createModel = true;
            m_animator = (GameObject)GameObject.Instantiate(m_model.model, transform.position, Quaternion.identity);
            // After parenting, local position, scale and rotation are reset, so the model takes
            // the loader object's transform.
            m_animator.transform.parent = transform;
            m_animator.transform.localPosition = Vector3.zero;
            m_animator.transform.localScale = Vector3.one;
            m_animator.transform.localEulerAngles = Vector3.zero;
            m_animator.name = "animator";
        }
    }
    #endregion

    private void CreateSuccess()
    {
        if (m_animator != null)
        {
            Renderer[] rs = m_animator.transform.GetComponentsInChildren<Renderer>(true);
            foreach(Renderer r in rs)
            {
                // Only the first renderer tagged roleBodyRender is set up (break). It always gets
                // the fish shader, but it gets textures only if the texture loaded.
                if(r.CompareTag("roleBodyRender"))
                {
                    m_bodyRenderer = r;
                    m_bodyRenderer.material.shader = CStageDefine.FISH_SHADER;
                    if (m_model != null
                        && m_texture != null
                        && null != m_texture.texture)
                    {
                        r.material.SetTexture("_MainTex", m_texture.texture);
                        if (m_quality == CModelManager.FISH_HIGH_QUALITY)
                        {
                            if (m_flowLightTexture != null)
                            {
                                r.material.SetTexture("_FlowTex", m_flowLightTexture);
                                // The flow texture is tiled by m_fColorLightScale; a value of 2
                                // repeats it twice in each direction.
                                r.material.SetTextureScale("_FlowTex", new Vector2(m_fColorLightScale, m_fColorLightScale));

                                // Each fish gets its own random flow offset, between 0 and the
                                // configured maximum.
                                r.material.SetFloat("_FlowOffsetX", Random.Range(0f, CConfig.Config.GetFlowLightOffsetX()));
                                r.material.SetFloat("_FlowOffsetY", Random.Range(0f, CConfig.Config.GetFlowLightOffsetY()));
                            }
                        }
                    }
                    break;
                }
            }

            if (m_layer > -1)
            {
                NGUITools.SetLayer(m_animator, m_layer);
            }
        }

        if (m_stageAnimator != null)
        {
            // Either argument can be null if the model or the tagged renderer is missing.
            m_stageAnimator.UpdateAnimator(m_animator, m_bodyRenderer);
        }

        CStageFishModelLoader loader = transform.GetComponent<CStageFishModelLoader>();
        if (null != loader)
        {
            // Destroy is deferred to the end of the frame; the instantiated model stays as a
            // child.
            GameObject.Destroy(loader);
        }
    }

    #region 内部成员
    /// <summary>
    /// Entry point, called after adding the component; everything else runs from StartCreate.
    /// </summary>
    public void Create(int modelID, int textureID, int quality, float fColorLightScale, int layer = -1, CStageAnimator stageAnimator = null)
    {
        m_modelID = modelID;
        m_textureID = textureID;
        m_quality = quality;
        m_fColorLightScale = fColorLightScale;
        m_layer = layer;
        m_stageAnimator = stageAnimator;

        StartCreate();
    }
    #endregion

    public void OnEnable()
    {
        if (false == m_isStartCoroutine
            && true == m_isGotoStartCoroutine)
        {
            StartCoroutine(LoadTexture());
        }
    }
}
