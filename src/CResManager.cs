/*
 * Queues texture requests for UITexture widgets, loads them a batch at a time with coroutines that
 * fetch files through WWW, and keeps a size-limited texture cache keyed by resolved resource name.
 * The public Load* methods build a path and call AddUIResLoad, which adds a widget's request to
 * lstUIResLoad or replaces the one it already has. PreLoadUIRes queues a request with no widget,
 * which only fills the cache. Each LateUpdate, OnCheckUIResLoad fires completion events for
 * finished requests and removes them. On timer ticks it also serves cache hits or starts
 * LoadTexture coroutines. mapResTextureHit holds per-name use counts, which CheckAndSaveResTexture
 * compares to choose what to evict; the cache and unload limits stay zero until
 * InitAssetsLoadLimit sets them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class CResManager : MonoBehaviour
{
    // 当超过比指定数量多的Prefab之后，进行一次缓存清理
    public static int UNLOAD_UNUSED_ASSETS_NORMAL = 100;
    public static int UNLOAD_UNUSED_ASSETS_HIGH = 200;
    // 缓存最大的个数
    public static int MAX_UIRESIFNO_CACHE_AMOUNT_NORMAL = 60;
    public static int MAX_UIRESIFNO_CACHE_AMOUNT_HIGH = 120;
    // 存储图片的时候，最大可失败次数
    private const int MAX_SAVE_LOAD_TIMES = 3;
    /// <summary>
    /// Use count given to preloaded names, so an eviction scan finds them lower than a newcomer
    /// only if the newcomer's count is higher still.
    /// </summary>
    private const int MAX_RES_HIT = 999999999;
    /// <summary>
    /// Timer ticks that a request with an inactive widget is skipped while some other request's
    /// widget is active.
    /// </summary>
    private const int MAX_QUEUE_WEIGHT = 40;
    /// <summary>
    /// Interval handed to timerLoad.Startup; requests are served or started only when that timer
    /// reports its next tick.
    /// </summary>
    private const float DEFAULT_LOAD_TIME = 0.03f;

    /// <summary>
    /// Pending requests in processing order, with priority requests inserted at the front;
    /// OnCheckUIResLoad removes done or null entries each LateUpdate.
    /// </summary>
    private List<CUIResLoad> lstUIResLoad = new List<CUIResLoad>();
    /// <summary>
    /// Texture cache keyed by resolved resource name, or by the raw URL for downloads, capped at
    /// nResCacheLimit.
    /// </summary>
    private Dictionary<string, CUIResTexture> mapResTexture = new Dictionary<string, CUIResTexture>();
    /// <summary>
    /// Use counts by name: incremented per request, reset to 1 by FillUIRes and GetUIRes, and
    /// pinned at MAX_RES_HIT for preloads; evicting a texture leaves its count here.
    /// </summary>
    private Dictionary<string, int> mapResTextureHit = new Dictionary<string, int>();
    private CTimer timerLoad = new CTimer();

    private static CResManager _singleton = null;
    /// <summary>
    /// Loads started since the last memory unload, compared with nResLoadLimit at the end of
    /// OnCheckUIResLoad.
    /// </summary>
    private int nResLoadCount = 0;
    private int nResLoadLimit = 0;
    private int nResCacheLimit = 0;

    public static CResManager singleton
    {
        get
        {
            return _singleton;
        }
    }

    void Awake()
    {
        // Each Awake overwrites the static instance, so callers reach the most recently awakened
        // component.
        _singleton = this;
        Init();
    }

    void OnDestroy()
    {
        // for safe
        this.StopAllCoroutines();
        this.lstUIResLoad.Clear();
        this.mapResTexture.Clear();
        this.mapResTextureHit.Clear();
    }

    private void Init()
    {
        // 初始化读取时间
        this.timerLoad.Startup(CResManager.DEFAULT_LOAD_TIME);
    }

    // 初始化缓存数据
    public void InitAssetsLoadLimit()
    {
        // Until this runs both limits are zero: CheckAndSaveResTexture then stores nothing, and
        // any nonzero load count triggers a memory unload.
        CommonDefine.DEFINITION_TYPE eType = CGameApp.singleton.GetSystemDefinitionType();
        if (eType == CommonDefine.DEFINITION_TYPE.DEFINITION_TYPE_HIGH)
        {
            this.nResLoadLimit = CResManager.UNLOAD_UNUSED_ASSETS_HIGH;
            this.nResCacheLimit = CResManager.MAX_UIRESIFNO_CACHE_AMOUNT_HIGH;
        }
        else
        {
            this.nResLoadLimit = CResManager.UNLOAD_UNUSED_ASSETS_NORMAL;
            this.nResCacheLimit = CResManager.MAX_UIRESIFNO_CACHE_AMOUNT_NORMAL;
        }
    }

    /// <summary>
    /// Runs after every Update, so requests queued during Update are processed in the same frame.
    /// </summary>
    private void LateUpdate()
    {
        OnCheckUIResLoad();
    }

    // 清理加载队列
    public void ClearUIResLoad()
    {
        // Drops pending requests without firing their events; coroutines already started keep
        // running and may still fill their widget and the cache.
        this.lstUIResLoad.Clear();
    }

    // 添加纹理加载次数
    private void AddUIResLoadHit(string strName)
    {
        if (this.mapResTextureHit.ContainsKey(strName) == true)
        {
            this.mapResTextureHit[strName]++;
        }
        else
        {
            this.mapResTextureHit.Add(strName, 1);
        }
    }

    // 添加待加载的资源
    private void AddPreUIResLoad(string strName, string strEvent)
    {   
        // The hit is counted under the resolved name, the same key the cache uses.
        string strResName = Utils.GetResName(strName);
        this.AddUIResLoadHit(strResName);

        // 查找图片是否已经存在，存在就不加载了
        if (this.mapResTexture.ContainsKey(strResName) == true)
        {
            // A cached picture completes at once, so the event fires synchronously here rather
            // than on a later LateUpdate.
            if (string.IsNullOrEmpty(strEvent) == false)
            {
                // 触发加载完毕消息
                EventDispatcher.GameWorld.DispatchEvent(strEvent, new object[] { strEvent });
            }
            return;
        }

        // A preload has no widget; bPreSave keeps OnCheckUIResLoad from finishing it for that
        // reason and makes CheckAndSaveResTexture pin its count at MAX_RES_HIT.
        CUIResLoad resLoad = new CUIResLoad();
        resLoad.bRun = false;
        resLoad.fTimeNow = Time.time;
        resLoad.texture = null;
        resLoad.strName = strResName;
        resLoad.strEvent = strEvent;
        resLoad.bDone = false;
        resLoad.bSave = true;
        resLoad.bPreSave = true;
        resLoad.bAdjustPixel = false;
        // 放到队列当中
        this.lstUIResLoad.Add(resLoad);
    }

    // 设置纹理
    private bool FillUIRes(UITexture texture, string strName, string strEvent, bool bAdjustPixel)
    {
        if (texture == null)
        {
            return false;
        }
        // 添加统计访问
        if (this.mapResTextureHit.ContainsKey(strName) == true)
        {
            // Unlike AddUIResLoadHit this resets the count to 1, and it keys on strName as passed,
            // while the cache lookup below uses the resolved name.
            this.mapResTextureHit[strName] = 1;
        }
        else
        {
            this.mapResTextureHit.Add(strName, 1);
        }

        // 查看纹理是否已经加载
        string strResName = Utils.GetResName(strName);
        if (this.mapResTexture.ContainsKey(strResName) == true)
        {
            CUIResTexture resTexture = this.mapResTexture[strResName];
            texture.mainTexture = resTexture.texture;
            if (bAdjustPixel == true)
            {
                // 调整大小，否则拉伸图片会很不正常
                texture.MakePixelPerfect();
            }
            if (string.IsNullOrEmpty(strEvent) == false)
            {
                // 触发加载完毕消息
                EventDispatcher.GameWorld.DispatchEvent(strEvent, new object[] { strEvent });
            }
            return true;
        }

        // On a miss nothing is queued; the caller gets false and must request a load itself.
        return false;
    }

    // 得到纹理
    public Texture GetUIRes(string strName)
    {
        // Only reads the cache: on a miss it returns null and starts no load. For example
        // "item/5.png" is looked up as the resolved form of "Res/item/5.png".
        string strFullName = string.Format("Res/{0}", strName);

        // 添加统计访问
        if (this.mapResTextureHit.ContainsKey(strFullName) == true)
        {
            // When this key equals the cache key, a preloaded name's MAX_RES_HIT drops back to 1
            // here, which makes it evictable.
            this.mapResTextureHit[strFullName] = 1;
        }
        else
        {
            this.mapResTextureHit.Add(strFullName, 1);
        }

        // 查看纹理是否已经加载
        string strResName = Utils.GetResName(strFullName);
        if (this.mapResTexture.ContainsKey(strResName) == true)
        {
            CUIResTexture resTexture = this.mapResTexture[strResName];
            return resTexture.texture;
        }

        return null;
    }

    // 添加需要加载的纹理
    private void AddUIResLoad(UITexture texture, string strName, string strEvent, bool bPriority, bool bAdjustPixel, bool bSave, bool bFixMode = false, bool bDownload = false)
    {
        if (null == texture)
            return;

        string strResName = string.Empty;
        // Downloads keep the URL as their key; other names go through Utils.GetResName like every
        // cache lookup.
        if (bDownload == false)
        {
            strResName = Utils.GetResName(strName);
        }
        else
        {
            strResName = strName;
        }
        AddUIResLoadHit(strResName);

        // Returning right after Remove means the modified list is never enumerated again. A widget
        // that already has a pending request gets that request reset and requeued with the new
        // picture (or replaced by a new request if its load is running), so one widget never holds
        // two entries.
        foreach (CUIResLoad resLoad in this.lstUIResLoad)
        {
            if (resLoad != null && resLoad.texture != null &&
                resLoad.texture.gameObject.GetInstanceID() == texture.gameObject.GetInstanceID())
            {
                this.lstUIResLoad.Remove(resLoad);
                if (resLoad.bRun == true)
                {
                    resLoad.texture = null;
                    break;
                }
                // Weight and time are reset, so the requeued request waits and times out as if it
                // were new.
                resLoad.nQueueWeight = 0;
                resLoad.bRun = false;
                resLoad.fTimeNow = Time.time;
                resLoad.texture = texture;
                resLoad.strName = strResName;
                resLoad.strEvent = strEvent;
                resLoad.bDone = false;
                resLoad.bSave = bSave;
                resLoad.bAdjustPixel = bAdjustPixel;
                resLoad.bFixMode = bFixMode;
                resLoad.bDownload = bDownload;
                if (bPriority == true)
                {
                    this.lstUIResLoad.Insert(0, resLoad);
                }
                else
                {
                    this.lstUIResLoad.Add(resLoad);
                }
                return;
            }
        }

        // A fresh request starts with bRun false and the current time, from which OnCheckUIResLoad
        // measures its 5-second timeout.
        CUIResLoad resLoadNew = new CUIResLoad();
        resLoadNew.bRun = false;
        resLoadNew.fTimeNow = Time.time;
        resLoadNew.texture = texture;
        resLoadNew.strName = strResName;
        resLoadNew.strEvent = strEvent;
        resLoadNew.bDone = false;
        resLoadNew.bSave = bSave;
        resLoadNew.bAdjustPixel = bAdjustPixel;
        resLoadNew.bFixMode = bFixMode;
        resLoadNew.bDownload = bDownload;
        if (bPriority == true)
        {
            this.lstUIResLoad.Insert(0, resLoadNew);
        }
        else
        {
            this.lstUIResLoad.Add(resLoadNew);
        }
    }

    // 加载纹理
    private IEnumerator LoadTexture(CUIResLoad resLoad)
    {
        // Every exit path sets bDone, so the next LateUpdate fires the event and drops the request
        // even when loading failed.
        if (resLoad == null)
        {
            yield break;
        }
        string strPath = string.Empty;
        if (resLoad.bDownload == false)
        {
            // Packaged resources get their WWW path from CVersionManager; an empty result ends the
            // request as done with no texture.
            strPath = Singleton<CVersionManager>.singleton.GetWWWFilePath(resLoad.strName);
        }
        else
        {
            strPath = resLoad.strName;
        }

        if (string.IsNullOrEmpty(strPath) == true)
        {
            resLoad.bDone = true;
            yield break;
        }

        WWW www = new WWW(strPath);
        // While suspended the widget may be destroyed or detached by AddUIResLoad, which is why
        // resLoad.texture is checked again below.
        yield return www;
        if (www.error != null)
        {
            resLoad.bDone = true;
            yield break;
        }
        Texture wwwTexture = www.texture;
        if (null == wwwTexture)
        {
            resLoad.bDone = true;
            yield break;
        }

        if (null != resLoad.texture)
        {
            resLoad.texture.mainTexture = wwwTexture;
            if (resLoad.bAdjustPixel == true)
            {
                // 调整大小，否则拉伸图片会很不正常
                resLoad.texture.MakePixelPerfect();
            }
            // These settings go on the loaded texture object itself, which is the one cached
            // below, so later cache hits get it already set.
            if (resLoad.bFixMode == true)
            {
                resLoad.texture.mainTexture.filterMode = FilterMode.Point;          // 点采样
                resLoad.texture.mainTexture.wrapMode = TextureWrapMode.Clamp;       // 夹紧纹理
            }
        }
        resLoad.bDone = true;

        // The texture is cached even if the widget was detached, as long as the request asked to
        // save or is a preload.
        if (resLoad.bSave == true || resLoad.bPreSave == true)
        {
            CheckAndSaveResTexture(resLoad.strName, wwwTexture, resLoad.bPreSave);
        }
        www.Dispose();
        www = null;
    }

    // 判断是否添加到缓存当中
    public void CheckAndSaveResTexture(string strName, Texture texture, bool bPreSave)
    {
        // A name already cached keeps its old texture; the new one is not stored.
        if (this.mapResTexture.ContainsKey(strName))
            return;
        bool bOne = false;

        if (bPreSave)
        {
            if (this.mapResTextureHit.ContainsKey(strName))
            {
                this.mapResTextureHit[strName] = MAX_RES_HIT;
            }
            else
            {
                this.mapResTextureHit.Add(strName, MAX_RES_HIT);
            }
        }

        //先缓存
        if (this.mapResTexture.Count < this.nResCacheLimit)
        {
            // Below nResCacheLimit the texture is simply added with no eviction.
            bOne = true;
        }
        else
        {
            //找到使用最小的一个
            int nHit = 0;
            // Eviction removes the first cached entry, in dictionary enumeration order, whose
            // count is strictly below the newcomer's, not necessarily the lowest. E.g. a full
            // cache with a=3 and b=1 and a newcomer at 2: b goes, the newcomer is stored; a
            // newcomer at 1 finds nothing lower and is not cached.
            if (this.mapResTextureHit.ContainsKey(strName))
            {
                nHit = this.mapResTextureHit[strName];
            }
            foreach (KeyValuePair<string, CUIResTexture> data in this.mapResTexture)
            {
                int nOtherHit = 0;
                if (this.mapResTextureHit.ContainsKey(data.Key))
                {
                    nOtherHit = this.mapResTextureHit[data.Key];
                }

                if (nOtherHit < nHit)
                {
                    bOne = true;
                    this.mapResTexture.Remove(data.Key);
                    // Breaking right after Remove ends the enumeration before the changed
                    // dictionary is read again.
                    break;
                }
            }
        }

        if (bOne)
        {
            CUIResTexture resTexture = new CUIResTexture();
            resTexture.texture = texture;
            // One removal plus one insert keeps a full cache at its limit.
            this.mapResTexture[strName] = resTexture;
        }
    }

    /// <summary>
    /// Predicate for RemoveAll: null entries and finished requests are both dropped.
    /// </summary>
    private static bool DoneUIResLoad(CUIResLoad resLoad)
    {
        // 应该不会爆才对...
        if (resLoad == null || resLoad.bDone == true)
            return true;

        return false;
    }

    private void OnCheckUIResLoad()
    {
        //找任务事件
        int nUIResLoadCount = this.lstUIResLoad.Count;
        // Events fire one LateUpdate after a request is marked done. The count is taken up front
        // and rechecked each step because an event handler may shrink the list.
        for (int i = 0; i < nUIResLoadCount; ++i)
        {
            if (i >= this.lstUIResLoad.Count)
                break;
            CUIResLoad resLoad = this.lstUIResLoad[i];
            if (resLoad != null && resLoad.bDone == true && string.IsNullOrEmpty(resLoad.strEvent) == false)
            {
                // 触发加载完毕消息
                EventDispatcher.GameWorld.DispatchEvent(resLoad.strEvent, new object[] { resLoad.strEvent });
            }
        }

        // 清理一波
        this.lstUIResLoad.RemoveAll(CResManager.DoneUIResLoad);

        // 处理新任务
        if (this.lstUIResLoad.Count > 0)
        {
            // 定时加载
            if (this.timerLoad.ToNextTime() == true)
            {
                // bAllOut stays true only when no request's widget is active in the hierarchy;
                // inactive widgets are then served without waiting.
                bool bAllOut = true;
                nUIResLoadCount = this.lstUIResLoad.Count;
                for (int i = 0; i < nUIResLoadCount; ++i)
                {
                    CUIResLoad resLoad = this.lstUIResLoad[i];
                    if (resLoad != null && resLoad.texture != null &&
                        resLoad.texture.gameObject != null && resLoad.texture.gameObject.activeInHierarchy == true)
                    {
                        bAllOut = false;
                        break;
                    }
                }

                nUIResLoadCount = this.lstUIResLoad.Count;
                int saveTimes = 0;
                for (int i = 0; i < nUIResLoadCount; ++i)
                {
                    CUIResLoad resLoad = this.lstUIResLoad[i];
                    if (resLoad == null)
                    {
                        continue;
                    }
                    // Unity reports a destroyed widget as null, so such a request is finished
                    // without loading; preloads are exempt because they never have a widget.
                    if (resLoad.texture == null && resLoad.bPreSave == false)
                    {
                        // 纹理为空
                        resLoad.bDone = true;
                        continue;
                    }

                    if (resLoad.texture != null && resLoad.texture.gameObject != null && 
                        resLoad.texture.gameObject.activeInHierarchy == false)
                    {
                        // Example: while another request's widget is active, an inactive one is
                        // skipped on ticks 1 to 40 and served on tick 41, its weight then being
                        // 41.
                        if (bAllOut == false)
                        {
                            resLoad.nQueueWeight += 1;
                            if (resLoad.nQueueWeight <= MAX_QUEUE_WEIGHT)
                            {
                                continue;
                            }
                        }
                    }
                    else
                    {
                        // Active widgets and preloads reset the weight, so the wait restarts if a
                        // widget later goes inactive.
                        resLoad.nQueueWeight = 0;
                    }

                    // Cache hits start no load and never stop the scan, so any number of them can
                    // be served in one tick.
                    if (mapResTexture.ContainsKey(resLoad.strName))
                    {
                        // 找缓存
                        CUIResTexture resTexture = this.mapResTexture[resLoad.strName];
                        if (resLoad.texture != null)
                        {
                            resLoad.texture.mainTexture = resTexture.texture;
                            if (resLoad.bAdjustPixel == true)
                            {
                                // 调整大小，否则拉伸图片会很不正常
                                resLoad.texture.MakePixelPerfect();
                            }
                            if (resLoad.bFixMode == true)
                            {
                                resLoad.texture.mainTexture.filterMode = FilterMode.Point;          // 点采样
                                resLoad.texture.mainTexture.wrapMode = TextureWrapMode.Clamp;       // 夹紧纹理
                            }
                        }
                        resLoad.bDone = true;
                    }
                    else
                    {
                        // Each started coroutine counts toward saveTimes and toward the
                        // memory-unload counter.
                        if (resLoad.bRun == false)
                        {
                            // 加载flash
                            resLoad.bRun = true;
                            this.StartCoroutine(LoadTexture(resLoad));
                            ++saveTimes;
                            ++nResLoadCount;
                        }
                        else if (Time.time - resLoad.fTimeNow > 5.0f)//5秒后主动结束，外部模块自己处理是否加载成功
                        {
                            // fTimeNow is set when the request is queued, so the 5 seconds count
                            // from enqueue rather than from the start of the load.
                            resLoad.bDone = true;
                        }

                        // A non-saving request, whether just started or still loading, ends the
                        // scan, so requests behind it wait for a later tick; saving requests allow
                        // up to MAX_SAVE_LOAD_TIMES starts. E.g. with four saving requests
                        // waiting, three start and the fourth waits.
                        if (resLoad.bSave == false || saveTimes >= MAX_SAVE_LOAD_TIMES)
                        {
                            // 不需要存储的不需要（存储失败太多次不需要）link加载方式那些
                            saveTimes = 0;
                            break;
                        }
                    }
                }
            }
        }

        // Counts started loads, not finished ones; on reaching nResLoadLimit, e.g. 100 at normal
        // definition, the counter resets and the app is asked to unload memory.
        if (this.nResLoadCount != 0 && this.nResLoadCount >= this.nResLoadLimit)
        {
            this.nResLoadCount = 0;
            // 当超过最大限制之后，进行一次缓存的清理
            CGameApp.singleton.TryToUnloadMemory();
        }
    }

    // 一些和业务相关的函数
    public void PreLoadUIRes(string strName, string strEvent = "")
    {
        // Uses the same "Res/" prefix as GetUIRes, so "item/5.png" becomes "Res/item/5.png" before
        // name resolution.
        string strFullName = string.Format("Res/{0}", strName);
        this.AddPreUIResLoad(strFullName, strEvent);
    }

    public void LoadDownloadUIRes(UITexture texture, string strWWWAddress, string strEvent = "",
                                  bool bPriority = false, bool bAdjustPixel = false)
    {
        string strFullName = strWWWAddress;
        // The URL is fetched as-is and used as the cache key; bSave is false, so the scan stops
        // after this request on every tick that reaches it.
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false, false, true);
    }
    public void LoadItemUIRes(UITexture texture, int nIcon, string strEvent = "",
                              bool bPriority = false, bool bAdjustPixel = false)
    {
        // {0:d} prints the integer in decimal, e.g. icon 12 gives "Res/item/12.png"; item icons
        // are saved to the cache.
        string strFullName = string.Format("Res/item/{0:d}.png", nIcon);
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, true, false);
    }
    public void LoadContinuosLoginItem(UITexture texture, int nIcon, string strEvent = "",
                              bool bPriority = false, bool bAdjustPixel = false)
    {
        string strFullName = string.Format("Res/reward/{0:d}.png", nIcon);
        // Reward icons are saved to the cache like item icons.
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, true, false);
    }
    public void LoadFishUIRes(UITexture texture, int nIcon, string strEvent = "",
                              bool bPriority = false, bool bAdjustPixel = false)
    {
        string strFullName = string.Format("Res/fish/{0:d}.png", nIcon);
        // Fish icons are not saved, so each tick's scan stops after this request.
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false, false);
    }
    public void LoadGunUIRes(UITexture texture, int nIcon, string strEvent = "",
                             bool bPriority = false, bool bAdjustPixel = false)
    {
        string strFullName = string.Format("Res/cannon/cannon_{0:d}.png", nIcon);
        // Cannon art loads in fix mode, which puts point filtering and clamping on the loaded
        // texture.
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false, true);
    }
    public void LoadVIPNameRes(UITexture texture, int nIcon, string strEvent = "",
                     bool bPriority = false, bool bAdjustPixel = false)
    {
        // The path pattern comes from the localization table, so the file loaded can differ by
        // language; nIcon fills its {0} placeholder.
        string strFullName = string.Format(ScriptLocalization.Get("code_path_cannon"), nIcon);
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false);
    }
    public void LoadVIPGunSeatRes(UITexture texture, string strEvent = "",
        bool bPriority = false, bool bAdjustPixel = false)
    {
        // A fixed path; string.Format with no arguments returns it unchanged.
        string strFullName = string.Format("Res/cannon/platform_1000.png");
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false, true);
    }
    public void LoadSkillUIRes(UITexture texture, int nIcon, string strEvent = "",
                               bool bPriority = false, bool bAdjustPixel = false)
    {
        string strFullName = string.Format("Res/skill/skill_{0:d}.png", nIcon);
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false);
    }
    public void LoadShopGunBgUIRes(UITexture texture, int nIcon, string strEvent = "",
                               bool bPriority = false, bool bAdjustPixel = false)
    {
        string strFullName = string.Format("Res/other/shopmall_{0:d}.png", nIcon);
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false);
    }
    public void LoadGunNameUIRes(UITexture texture, int nIcon, string strEvent = "",
                                 bool bPriority = false, bool bAdjustPixel = false)
    {
        string strFullName = string.Format(ScriptLocalization.Get("code_path_cannon"), nIcon);
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false);
    }
    public void LoadShopPropNameUIRes(UITexture texture, int nIcon, string strEvent = "",
                                      bool bPriority = false, bool bAdjustPixel = false)
    {
        string strFullName = string.Format(ScriptLocalization.Get("code_path_shopmall"), nIcon);
        // Localized like the cannon names but saved to the cache.
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, true, false);
    }
    public void LoadBulletNameUIRes(UITexture texture, int nIcon, string strEvent = "",
                                    bool bPriority = false, bool bAdjustPixel = true)
    {
        string strFullName = string.Format(ScriptLocalization.Get("code_path_bullet"), nIcon);
        // bAdjustPixel defaults to true here, so the widget is resized to the picture's pixel
        // size.
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false, false);
    }
    public void LoadRechargerGoldNameUIRes(UITexture texture, int nIcon, string strEvent = "",
                                    bool bPriority = false, bool bAdjustPixel = false)
    {
        string strFullName = string.Format("Res/recharge/gold_{0:d}.png", nIcon);
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false, false);
    }

    public void LoadRechargerDiamondNameUIRes(UITexture texture, int nIcon, string strEvent = "",
                                    bool bPriority = false, bool bAdjustPixel = false)
    {
        string strFullName = string.Format("Res/recharge/diamond_{0:d}.png", nIcon);
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false, false);
    }

    public void LoadRoleIconUIRes(UITexture texture, int nHead, string strEvent = "",
                                  bool bPriority = false, bool bAdjustPixel = true)
    {
        string strFullName = string.Format("Res/other/head_{0:d}.png", nHead);
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false, false);
    }

    public void LoadCannonUIRes(UITexture texture, int nIcon, string strEvent = "",
                                bool bPriority = false, bool bAdjustPixel = false)
    {
        string strFullName = string.Format("Res/cannon/cannon_{0:d}.png", nIcon);
        // Same path and flags as LoadGunUIRes, so both share one cache key.
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false, true);
    }

    public void LoadCannonPlatformUIRes(UITexture texture, int nIcon, string strEvent = "",
                                        bool bPriority = false, bool bAdjustPixel = false)
    {
        string strFullName = string.Format("Res/cannon/platform_{0:d}.png", nIcon);
        // Platform art also loads in fix mode with point filtering and clamping.
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false, true);
    }

    public void LoadFirstTimeRechargeUIRes(UITexture texture, int nIcon, string strEvent = "",
                                        bool bPriority = false, bool bAdjustPixel = false)
    {
        string strFullName = string.Format(ScriptLocalization.Get("code_path_firstrecharge"), nIcon);
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false);
    }

    public void LoadBossLaiXiUIRes(UITexture texture, int nIcon, string strEvent = "",
                                   bool bPriority = false, bool bAdjustPixel = true)
    {
        string strFullName = string.Format(ScriptLocalization.Get("code_path_boss"), nIcon);
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false);
    }

    public void LoadEmoticonUIRes(UITexture texture, int nIcon, string strEvent = "",
                                  bool bPriority = false, bool bAdjustPixel = true)
    {
        string strFullName = string.Format("Res/emoticon/{0:d}.png", nIcon);
        // Emoticons default to pixel-perfect sizing and are not saved.
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false);
    }

    public void LoadMailIconRes(UITexture texture, string strEvent = "",
                                  bool bPriority = false, bool bAdjustPixel = true)
    {
        string strFullName = string.Format("Res/other/system_pic.png");
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false);
    }

    public void LoadFightTaskIconRes(UITexture texture, string strType, string strEvent = "",
                                bool bPriority = false, bool bAdjustPixel = true)
    {
        // The localized pattern is filled with a string type instead of a number.
        string strFullName = string.Format(ScriptLocalization.Get("code_path_mission"), strType);
        this.AddUIResLoad(texture, strFullName, strEvent, bPriority, bAdjustPixel, false);
    }  
}
