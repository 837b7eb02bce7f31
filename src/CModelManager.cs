/*
 * Loads cannon models, cannon barbette models, main textures and line materials from asset
 * bundles, caches them and applies them to requesting objects; it also keeps ID-keyed registries
 * of fish models, fish textures and bullet models. Each load kind follows one path: a public Load
 * call queues a request and returns its number, Update starts at most one waiting request per kind
 * each frame, and a coroutine fetches the bundle. A Done method then caches a successful result
 * and serves every in-progress request with that key, each ending in a global event. ClearAll
 * stops all loading and empties the queues, caches and ID registries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CModelManager : MonoBehaviour
{
    public static int FISH_LOW_QUALITY = 0;
    public static int FISH_HIGH_QUALITY = 1;

    /// <summary>
    /// Each load counter is taken modulo this value to give the request number handed back to
    /// callers.
    /// </summary>
    private const int LOAD_NUMBER_LIMIT = 2100000000;

    /// <summary>
    /// Set by Awake, so a script that reads singleton before this component wakes gets null; if
    /// several instances wake, the last one to do so wins.
    /// </summary>
    private static CModelManager _singleton = null;
    public static CModelManager singleton { get { return _singleton; } }

    void Awake()
    {
        _singleton = this;
    }

    /// <summary>
    /// Each kind advances by at most one waiting request per frame, so a burst is spread out: five
    /// cannon requests queued at once are dequeued over five consecutive frames, even when all are
    /// cache hits.
    /// </summary>
    void Update()
    {
        CheckAndLoadCannon();
        CheckAndLoadCannonBarbette();
        CheckAndLoadTextureMap();
        CheckAndLoadMaterial();
    }

    private int nCannonLoadNumber = 0;
    /// <summary>
    /// Requests not yet started, taken first-in first-out by CheckAndLoadCannon.
    /// </summary>
    List<CModelCannonLoad> lstLoadCannonWait = new List<CModelCannonLoad>();
    /// <summary>
    /// Requests whose type already has a coroutine running; LoadCannonDone removes every entry of a
    /// type at once when that coroutine reports.
    /// </summary>
    List<CModelCannonLoad> lstLoadCannonDoing = new List<CModelCannonLoad>();
    /// <summary>
    /// Loaded prefabs by cannon type; only the first successful result for a type is stored, later
    /// ones are ignored.
    /// </summary>
    Dictionary<int, GameObject> dictCannonCache = new Dictionary<int, GameObject>();
    /// <summary>
    /// Returns the number that the later stageCannonLoaderSuccess event carries, so a caller can
    /// match the event to its own request; on a fresh manager the third call returns 2. The default
    /// nLayer of -1 keeps the prefab's own layer.
    /// </summary>
    public int LoadCannon(int nType, GameObject goParent, CStageAnimator goNotify, int nLayer = -1)
    {
        int nLoadNumber = nCannonLoadNumber++ % LOAD_NUMBER_LIMIT;
        CModelCannonLoad load = new CModelCannonLoad();
        load.nType = nType;
        load.goParent = goParent;
        load.goNotify = goNotify;
        load.nLayer = nLayer;
        load.nLoadNumber = nLoadNumber;

        // If a coroutine for this type is already running, the request joins the in-progress list
        // and is served by that coroutine's result instead of starting another download. Only the
        // in-progress list is checked, so two requests of one type that are both still waiting are
        // not merged here.
        bool bDuplicate = false;
        foreach (CModelCannonLoad loadDoing in lstLoadCannonDoing)
        {
            if (null != loadDoing && loadDoing.nType == nType)
            {
                lstLoadCannonDoing.Add(load);
                bDuplicate = true;
                break;
            }
        }

        if (!bDuplicate)
        {
            lstLoadCannonWait.Add(load);
        }

        return nLoadNumber;
    }

    /// <summary>
    /// Empties only the cache; queued and in-progress requests go on, and a load still running will
    /// put its result back into the cache.
    /// </summary>
    public void ClearCannonCache()
    {
        dictCannonCache.Clear();
    }

    /// <summary>
    /// Caches the result, then serves every in-progress request of this type. On failure the
    /// matching requests are removed with no instance and no event, so a caller waiting for
    /// stageCannonLoaderSuccess hears nothing.
    /// </summary>
    void LoadCannonDone(int nType, bool bSuccess, GameObject goCannon)
    {
        if (bSuccess && null != goCannon && !dictCannonCache.ContainsKey(nType))
        {
            dictCannonCache.Add(nType, goCannon);
        }

        // Matches are copied out first because removing from lstLoadCannonDoing while a foreach
        // enumerates it would throw.
        List<CModelCannonLoad> lstLoad = new List<CModelCannonLoad>();
        foreach (CModelCannonLoad load in lstLoadCannonDoing)
        {
            if (null != load && load.nType == nType)
            {
                lstLoad.Add(load);
            }
        }

        foreach (CModelCannonLoad load in lstLoad)
        {
            lstLoadCannonDoing.Remove(load);

            if (bSuccess)
            {
                LoadCannonSuccess(load, goCannon);
            }
        }
    }
    /// <summary>
    /// Places a copy under the requester's parent with zero local position and rotation and unit
    /// scale, names it animator and hands it to the notify target. The event is dispatched even
    /// when the prefab or the parent is null, so listeners hear about every served request.
    /// </summary>
    void LoadCannonSuccess(CModelCannonLoad load, GameObject goCannon)
    {
        if (null != goCannon && null != load.goParent)
        {
            GameObject goModel = (GameObject)Instantiate(goCannon);
            goModel.transform.parent = load.goParent.transform;
            goModel.transform.localPosition = Vector3.zero;
            goModel.transform.localScale = Vector3.one;
            goModel.transform.localEulerAngles = Vector3.zero;
            goModel.name = "animator";

            // The default of -1 skips SetLayer and leaves the prefab's layers as they are.
            if (load.nLayer > -1)
            {
                NGUITools.SetLayer(goModel, load.nLayer);
            }

            if (null != load.goNotify)
            {
                load.goNotify.UpdateAnimator(goModel);
            }
        }

        EventDispatcher.GameWorld.DispatchEvent("stageCannonLoaderSuccess", load.nType, load.nLoadNumber);
    }
    /// <summary>
    /// Coroutine overload of LoadCannon, started only from CheckAndLoadCannon. It prefers an asset
    /// named after the type number, for type 12 the asset "12", and falls back to the bundle's main
    /// asset.
    /// </summary>
    IEnumerator LoadCannon(int nType)
    {
        WWW www = new WWW(CFightPath.GetAssetsCannonModelPath(nType));
        // Yielding the WWW suspends the coroutine until the download ends, whether it succeeded or
        // not.
        yield return www;

        if (null != www.error)
        {
            Debug.LogError("load cannon failed www failed" + CFightPath.GetAssetsCannonModelPath(nType));
            LoadCannonDone(nType, false, null);
            yield break;
        }

        AssetBundle bundle = www.assetBundle;
        if (null == bundle)
        {
            Debug.LogError("load cannon failed bundle failed" + CFightPath.GetAssetsCannonModelPath(nType));
            LoadCannonDone(nType, false, null);
            yield break;
        }

        Object asset = bundle.Load(nType.ToString());
        if (null != asset)
        {
            LoadCannonDone(nType, true, asset as GameObject);
        }
        else
        {
            // Both branches report success even if the cast to GameObject yields null;
            // LoadCannonDone then skips the cache and LoadCannonSuccess only dispatches the event.
            LoadCannonDone(nType, true, bundle.mainAsset as GameObject);
        }
        // Unload(false) releases the bundle but keeps objects already loaded from it, so the
        // cached prefab stays usable.
        bundle.Unload(false);
        www.Dispose();
    }

    /// <summary>
    /// A cache hit is served at once without a coroutine. A miss is put in the in-progress list
    /// before its coroutine starts, so LoadCannon calls for the same type made meanwhile attach to
    /// it.
    /// </summary>
    void CheckAndLoadCannon()
    {
        if (lstLoadCannonWait.Count > 0)
        {
            CModelCannonLoad load = lstLoadCannonWait[0];
            lstLoadCannonWait.RemoveAt(0);

            if (null != load)
            {
                GameObject goCannon = null;
                if (dictCannonCache.TryGetValue(load.nType, out goCannon))
                {
                    LoadCannonSuccess(load, goCannon);
                }
                else
                {
                    lstLoadCannonDoing.Add(load);
                    StartCoroutine(LoadCannon(load.nType));
                }
            }
        }
    }

    private int nCannonBarbetteLoadNumber = 0;
    List<CModelCannonBarbetteLoad> lstLoadCannonBarbetteWait = new List<CModelCannonBarbetteLoad>();
    List<CModelCannonBarbetteLoad> lstLoadCannonBarbetteDoing = new List<CModelCannonBarbetteLoad>();
    Dictionary<int, GameObject> dictCannonBarbetteCache = new Dictionary<int, GameObject>();
    /// <summary>
    /// Same queue, merge and cache scheme as the cannon loader, with its own lists, cache and
    /// counter, so a cannon request and a barbette request can get the same number.
    /// </summary>
    public int LoadCannonBarbette(int nType, GameObject goParent, CStageAnimator goNotify, int nLayer = -1)
    {
        int nLoadNumber = nCannonBarbetteLoadNumber++ % LOAD_NUMBER_LIMIT;
        CModelCannonBarbetteLoad load = new CModelCannonBarbetteLoad();
        load.nType = nType;
        load.goParent = goParent;
        load.goNotify = goNotify;
        load.nLayer = nLayer;
        load.nLoadNumber = nLoadNumber;

        bool bDuplicate = false;
        foreach (CModelCannonBarbetteLoad loadDoing in lstLoadCannonBarbetteDoing)
        {
            if (null != loadDoing && loadDoing.nType == nType)
            {
                lstLoadCannonBarbetteDoing.Add(load);
                bDuplicate = true;
                break;
            }
        }

        if (!bDuplicate)
        {
            lstLoadCannonBarbetteWait.Add(load);
        }

        return nLoadNumber;
    }

    public void ClearCannonBarbetteCache()
    {
        dictCannonBarbetteCache.Clear();
    }

    /// <summary>
    /// Same flow as LoadCannonDone: matches are copied out before removal, and failed requests get
    /// no event.
    /// </summary>
    void LoadCannonBarbetteDone(int nType, bool bSuccess, GameObject goCannonBarbette)
    {
        if (bSuccess && null != goCannonBarbette && !dictCannonBarbetteCache.ContainsKey(nType))
        {
            dictCannonBarbetteCache.Add(nType, goCannonBarbette);
        }

        List<CModelCannonBarbetteLoad> lstLoad = new List<CModelCannonBarbetteLoad>();
        foreach (CModelCannonBarbetteLoad load in lstLoadCannonBarbetteDoing)
        {
            if (null != load && load.nType == nType)
            {
                lstLoad.Add(load);
            }
        }

        foreach (CModelCannonBarbetteLoad load in lstLoad)
        {
            lstLoadCannonBarbetteDoing.Remove(load);

            if (bSuccess)
            {
                LoadCannonBarbetteSuccess(load, goCannonBarbette);
            }
        }
    }
    /// <summary>
    /// Same placement as LoadCannonSuccess, announced as stageCannonBarbetteLoaderSuccess.
    /// </summary>
    void LoadCannonBarbetteSuccess(CModelCannonBarbetteLoad load, GameObject goCannonBarbette)
    {
        if (null != goCannonBarbette && null != load.goParent)
        {
            GameObject goModel = (GameObject)Instantiate(goCannonBarbette);
            goModel.transform.parent = load.goParent.transform;
            goModel.transform.localPosition = Vector3.zero;
            goModel.transform.localScale = Vector3.one;
            goModel.transform.localEulerAngles = Vector3.zero;
            goModel.name = "animator";

            if (load.nLayer > -1)
            {
                NGUITools.SetLayer(goModel, load.nLayer);
            }

            if (null != load.goNotify)
            {
                load.goNotify.UpdateAnimator(goModel);
            }
        }

        EventDispatcher.GameWorld.DispatchEvent("stageCannonBarbetteLoaderSuccess", load.nType, load.nLoadNumber);
    }
    /// <summary>
    /// Same lookup as the cannon coroutine, but failures are not logged here.
    /// </summary>
    IEnumerator LoadCannonBarbette(int nType)
    {
        WWW www = new WWW(CFightPath.GetAssetsCannonBarbetteModelPath(nType));
        yield return www;

        if (null != www.error)
        {
            LoadCannonBarbetteDone(nType, false, null);
            yield break;
        }

        AssetBundle bundle = www.assetBundle;
        if (null == bundle)
        {
            LoadCannonBarbetteDone(nType, false, null);
            yield break;
        }

        Object asset = bundle.Load(nType.ToString());
        if (null != asset)
        {
            LoadCannonBarbetteDone(nType, true, asset as GameObject);
        }
        else
        {
            LoadCannonBarbetteDone(nType, true, bundle.mainAsset as GameObject);
        }
        bundle.Unload(false);
        www.Dispose();
    }

    void CheckAndLoadCannonBarbette()
    {
        if (lstLoadCannonBarbetteWait.Count > 0)
        {
            CModelCannonBarbetteLoad load = lstLoadCannonBarbetteWait[0];
            lstLoadCannonBarbetteWait.RemoveAt(0);

            if (null != load)
            {
                GameObject goCannonBarbette = null;
                if (dictCannonBarbetteCache.TryGetValue(load.nType, out goCannonBarbette))
                {
                    LoadCannonBarbetteSuccess(load, goCannonBarbette);
                }
                else
                {
                    lstLoadCannonBarbetteDoing.Add(load);
                    StartCoroutine(LoadCannonBarbette(load.nType));
                }
            }
        }
    }
    /// <summary>
    /// Texture requests are keyed by the bundle path string, so callers asking for the same path
    /// share one download and one cache entry.
    /// </summary>
    private int nTextureMapLoadNumber = 0;
    List<CModelTextureMapLoad> lstLoadTextureMapWait = new List<CModelTextureMapLoad>();
    List<CModelTextureMapLoad> lstLoadTextureMapDoing = new List<CModelTextureMapLoad>();
    Dictionary<string, Texture> dictTextureMapCache = new Dictionary<string, Texture>();
    /// <summary>
    /// goParent is the root whose renderers receive the texture.
    /// </summary>
    public int LoadTextureMap(string strPath, GameObject goParent)
    {
        int nLoadNumber = nTextureMapLoadNumber++ % LOAD_NUMBER_LIMIT;
        CModelTextureMapLoad load = new CModelTextureMapLoad();
        load.strPath = strPath;
        load.goParent = goParent;
        load.nLoadNumber = nLoadNumber;

        bool bDuplicate = false;
        foreach (CModelTextureMapLoad loadDoing in lstLoadTextureMapDoing)
        {
            if (null != loadDoing && loadDoing.strPath == strPath)
            {
                lstLoadTextureMapDoing.Add(load);
                bDuplicate = true;
                break;
            }
        }

        if (!bDuplicate)
        {
            lstLoadTextureMapWait.Add(load);
        }

        return nLoadNumber;
    }

    public void ClearTextureMap()
    {
        dictTextureMapCache.Clear();
    }

    /// <summary>
    /// Only a non-null texture is cached; on failure the waiting requests are dropped without an
    /// event.
    /// </summary>
    void LoadTextureMapDone(string strPath, bool bSuccess, Texture texture)
    {
        if (bSuccess && null != texture && !dictTextureMapCache.ContainsKey(strPath))
        {
            dictTextureMapCache.Add(strPath, texture);
        }

        List<CModelTextureMapLoad> lstLoad = new List<CModelTextureMapLoad>();
        foreach (CModelTextureMapLoad load in lstLoadTextureMapDoing)
        {
            if (null != load && load.strPath == strPath)
            {
                lstLoad.Add(load);
            }
        }

        foreach (CModelTextureMapLoad load in lstLoad)
        {
            lstLoadTextureMapDoing.Remove(load);
            if (bSuccess)
            {
                LoadTextureMapSuccess(load, texture);
            }
        }
    }
    /// <summary>
    /// Sets _MainTex on every Renderer under goParent, itself and inactive children included.
    /// Reading renderer.material gives each renderer its own material instance, so the shared
    /// material asset is left as it was.
    /// </summary>
    void LoadTextureMapSuccess(CModelTextureMapLoad load, Texture texture)
    {
        if (null != texture && null != load.goParent)
        {
            Renderer[] renderers = load.goParent.transform.GetComponentsInChildren<Renderer>(true);
            foreach (Renderer renderer in renderers)
            {
                renderer.material.SetTexture("_MainTex", texture);
            }
        }

        EventDispatcher.GameWorld.DispatchEvent("stageMainTextureLoaderSuccess", load.strPath, load.nLoadNumber);
    }
    /// <summary>
    /// Uses strPath directly as the WWW URL and takes only the bundle's main asset as the texture.
    /// </summary>
    IEnumerator LoadTextureMap(string strPath)
    {
        WWW www = new WWW(strPath);
        yield return www;

        if (null != www.error)
        {
            LoadTextureMapDone(strPath, false, null);
            yield break;
        }

        AssetBundle bundle = www.assetBundle;
        if (null == bundle)
        {
            LoadTextureMapDone(strPath, false, null);
            yield break;
        }

        // A main asset that is not a Texture arrives as a successful null: nothing is applied, but
        // the event still fires.
        LoadTextureMapDone(strPath, true, bundle.mainAsset as Texture);
        bundle.Unload(false);
        www.Dispose();
    }

    /// <summary>
    /// Cached paths are applied at once; otherwise the request goes in progress before the download
    /// starts, so later LoadTextureMap calls for the same path join it.
    /// </summary>
    void CheckAndLoadTextureMap()
    {
        if (lstLoadTextureMapWait.Count > 0)
        {
            CModelTextureMapLoad load = lstLoadTextureMapWait[0];
            lstLoadTextureMapWait.RemoveAt(0);

            if (null != load)
            {
                Texture texture = null;
                if (dictTextureMapCache.TryGetValue(load.strPath, out texture))
                {
                   LoadTextureMapSuccess(load, texture);
                }
                else
                {
                    lstLoadTextureMapDoing.Add(load);
                    StartCoroutine(LoadTextureMap(load.strPath));
                }
            }
        }
    }



    /// <summary>
    /// Material loader keyed by path, with the same queue, merge and cache scheme as the texture
    /// loader.
    /// </summary>
    private int nMaterialLoadNumber = 0;
    List<CModelMaterialLoad> lstLoadMaterialWait = new List<CModelMaterialLoad>();
    List<CModelMaterialLoad> lstLoadMaterialDoing = new List<CModelMaterialLoad>();
    Dictionary<string, Material> dictMaterialCache = new Dictionary<string, Material>();
    public int LoadMaterial(string strPath, GameObject goParent)
    {
        int nLoadNumber = nMaterialLoadNumber++ % LOAD_NUMBER_LIMIT;
        CModelMaterialLoad load = new CModelMaterialLoad();
        load.strPath = strPath;
        load.goParent = goParent;
        load.nLoadNumber = nLoadNumber;

        bool bDuplicate = false;
        foreach (CModelMaterialLoad loadDoing in lstLoadMaterialDoing)
        {
            if (null != loadDoing && loadDoing.strPath == strPath)
            {
                lstLoadMaterialDoing.Add(load);
                bDuplicate = true;
                break;
            }
        }

        if (!bDuplicate)
        {
            lstLoadMaterialWait.Add(load);
        }

        return nLoadNumber;
    }

    public void ClearMaterialCache()
    {
        dictMaterialCache.Clear();
    }

    /// <summary>
    /// Only a non-null material is cached; failed requests are dropped without an event.
    /// </summary>
    void LoadMaterialDone(string strPath, bool bSuccess, Material material)
    {
        if (bSuccess && null != material && !dictMaterialCache.ContainsKey(strPath))
        {
            dictMaterialCache.Add(strPath, material);
        }

        List<CModelMaterialLoad> lstLoad = new List<CModelMaterialLoad>();
        foreach (CModelMaterialLoad load in lstLoadMaterialDoing)
        {
            if (null != load && load.strPath == strPath)
            {
                lstLoad.Add(load);
            }
        }

        foreach (CModelMaterialLoad load in lstLoad)
        {
            lstLoadMaterialDoing.Remove(load);
            if (bSuccess)
            {
                LoadMaterialSuccess(load, material);
            }
        }
    }
    /// <summary>
    /// Only a CStageLineRender on goParent itself is updated; children are not searched. The event
    /// fires whether or not one was found.
    /// </summary>
    void LoadMaterialSuccess(CModelMaterialLoad load, Material material)
    {
        if (null != material && null != load.goParent)
        {
            CStageLineRender lineRender = load.goParent.GetComponent<CStageLineRender>();
            if (null != lineRender)
            {
                lineRender.UpdateMaterial(material);
            }
        }

        EventDispatcher.GameWorld.DispatchEvent("stageMaterialLoaderSuccess", load.strPath, load.nLoadNumber);
    }
    /// <summary>
    /// The main asset is taken as the material; an asset of another type reaches LoadMaterialDone
    /// as a successful null.
    /// </summary>
    IEnumerator LoadMaterial(string strPath)
    {
        WWW www = new WWW(strPath);
        yield return www;

        if (null != www.error)
        {
            LoadMaterialDone(strPath, false, null);
            yield break;
        }

        AssetBundle bundle = www.assetBundle;
        if (null == bundle)
        {
            LoadMaterialDone(strPath, false, null);
            yield break;
        }

        LoadMaterialDone(strPath, true, bundle.mainAsset as Material);
        bundle.Unload(false);
        www.Dispose();
    }

    /// <summary>
    /// Same dequeue rule as the other loaders: a cache hit is applied at once, a miss is marked in
    /// progress and downloaded.
    /// </summary>
    void CheckAndLoadMaterial()
    {
        if (lstLoadMaterialWait.Count > 0)
        {
            CModelMaterialLoad load = lstLoadMaterialWait[0];
            lstLoadMaterialWait.RemoveAt(0);

            if (null != load)
            {
                Material material = null;
                if (dictMaterialCache.TryGetValue(load.strPath, out material))
                {
                    LoadMaterialSuccess(load, material);
                }
                else
                {
                    lstLoadMaterialDoing.Add(load);
                    StartCoroutine(LoadMaterial(load.strPath));
                }
            }
        }
    }

    /// <summary>
    /// ID-keyed registries searched linearly; each holds at most one entry per ID because the
    /// Append methods skip IDs already present.
    /// </summary>
    List<CBulletModel> m_bulletModelList = new List<CBulletModel>();
    List<CFishModel> m_fishModelList = new List<CFishModel>();
    List<CFishTexture> m_fishTextureList = new List<CFishTexture>();

    /// <summary>
    /// Only registers the ID; the asset is attached later by SetFishModel, which does nothing for
    /// an ID that was never appended.
    /// </summary>
    public void AppendFishModel(int modelID)
    {
        for (int i = 0; i < m_fishModelList.Count; i++)
        {
            if (modelID == m_fishModelList[i].modelID)
            {
                return;
            }
        }
        CFishModel newFishModel = new CFishModel();
        newFishModel.modelID = modelID;
        m_fishModelList.Add(newFishModel);
    }

    public void SetFishModel(int modelID, UnityEngine.Object model)
    {
        for (int i = 0; i < m_fishModelList.Count; i++)
        {
            if (modelID == m_fishModelList[i].modelID)
            {
                m_fishModelList[i].model = model;
                return;
            }
        }
    }

    public bool HaveFishModelData(int modelID)
    {
        for (int i = 0; i < m_fishModelList.Count; i++)
        {
            if (modelID == m_fishModelList[i].modelID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns null for an unknown ID; an appended entry whose model was never set is still
    /// returned.
    /// </summary>
    public CFishModel GetFishModel(int modelID)
    {
        for (int i = 0; i < m_fishModelList.Count; i++)
        {
            if (modelID == m_fishModelList[i].modelID)
            {
                return m_fishModelList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Removes the first matching entry and ignores unknown IDs.
    /// </summary>
    public void RemoveFishModel(int modelID)
    {
        for (int i = 0; i < m_fishModelList.Count; i++)
        {
            if (modelID == m_fishModelList[i].modelID)
            {
                m_fishModelList[i] = null;
                m_fishModelList.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Same register-then-set pattern as fish models, keyed by texture ID.
    /// </summary>
    public void AppendFishTexture(int textureID)
    {
        for (int i = 0; i < m_fishTextureList.Count; i++)
        {
            if (textureID == m_fishTextureList[i].textureID)
            {
                return;
            }
        }
        CFishTexture newFishTexture = new CFishTexture();
        newFishTexture.textureID = textureID;
        m_fishTextureList.Add(newFishTexture);
    }

    public void SetFishTexture(int textureID, UnityEngine.Texture texture)
    {
        for (int i = 0; i < m_fishTextureList.Count; i++)
        {
            if (textureID == m_fishTextureList[i].textureID)
            {
                m_fishTextureList[i].texture = texture;
                return;
            }
        }
    }

    public bool HaveFishTextureData(int textureID)
    {
        for (int i = 0; i < m_fishTextureList.Count; i++)
        {
            if (textureID == m_fishTextureList[i].textureID)
            {
                return true;
            }
        }
        return false;
    }

    public CFishTexture GetFishTexture(int textureID)
    {
        for (int i = 0; i < m_fishTextureList.Count; i++)
        {
            if (textureID == m_fishTextureList[i].textureID)
            {
                return m_fishTextureList[i];
            }
        }
        return null;
    }

    public void RemoveFishTexture(int textureID)
    {
        for (int i = 0; i < m_fishTextureList.Count; i++)
        {
            if (textureID == m_fishTextureList[i].textureID)
            {
                m_fishTextureList[i] = null;
                m_fishTextureList.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// A single shared slot, not keyed by ID; each set replaces the previous texture.
    /// </summary>
    UnityEngine.Texture m_fishFlowLightTexture = null;

    public void SetFishFlowLightTexture(UnityEngine.Texture texture)
    {
        m_fishFlowLightTexture = texture;
    }

    public UnityEngine.Texture GetFishFlowLightTexture()
    {
        return m_fishFlowLightTexture;
    }


    /// <summary>
    /// Same register-then-set pattern, keyed by bullet model ID.
    /// </summary>
    public void AppendBulletModel(int modelID)
    {
        for (int i = 0; i < m_bulletModelList.Count; i++)
        {
            if (modelID == m_bulletModelList[i].modelID)
            {
                return;
            }
        }
        CBulletModel newBulletModel = new CBulletModel();
        newBulletModel.modelID = modelID;
        m_bulletModelList.Add(newBulletModel);
    }

    public void SetBulletModel(int modelID, UnityEngine.Object model)
    {
        for (int i = 0; i < m_bulletModelList.Count; i++)
        {
            if (modelID == m_bulletModelList[i].modelID)
            {
                m_bulletModelList[i].model = model;
                return;
            }
        }
    }
    
    public bool HaveBulletModelData(int modelID)
    {
        for (int i = 0; i < m_bulletModelList.Count; i++)
        {
            if (modelID == m_bulletModelList[i].modelID)
            {
                return true;
            }
        }
        return false;
    }
    
    public CBulletModel GetBulletModel(int modelID)
    {
        for (int i = 0; i < m_bulletModelList.Count; i++)
        {
            if (modelID == m_bulletModelList[i].modelID)
            {
                return m_bulletModelList[i];
            }
        }
        return null;
    }
    
    public void RemoveBulletModel(int modelID)
    {
        for (int i = 0; i < m_bulletModelList.Count; i++)
        {
            if (modelID == m_bulletModelList[i].modelID)
            {
                m_bulletModelList[i] = null;
                m_bulletModelList.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Fish model and fish texture entries each get their own Clear call before the lists are
    /// emptied, while bullet entries are only dropped from their list. StopAllCoroutines runs
    /// first, so no download finishes afterwards: pending requests end without a success event, and
    /// because every cache is emptied, later requests load from scratch.
    /// </summary>
    public void ClearAll()
    {
        int i = 0;
        for (i = 0; i < m_fishModelList.Count; i++)
        {
            m_fishModelList[i].Clear();
            m_fishModelList[i] = null;
        }
        m_fishModelList.Clear();

        for (i = 0; i < m_fishTextureList.Count; i++)
        {
            m_fishTextureList[i].Clear();
            m_fishTextureList[i] = null;
        }
        m_fishTextureList.Clear();

        m_bulletModelList.Clear();

        StopAllCoroutines();

        lstLoadCannonWait.Clear();
        lstLoadCannonDoing.Clear();
        dictCannonCache.Clear();

        lstLoadCannonBarbetteWait.Clear();
        lstLoadCannonBarbetteDoing.Clear();
        dictCannonBarbetteCache.Clear();

        lstLoadTextureMapWait.Clear();
        lstLoadTextureMapDoing.Clear();
        dictTextureMapCache.Clear();

        lstLoadMaterialWait.Clear();
        lstLoadMaterialDoing.Clear();
        dictMaterialCache.Clear();
    }
}
