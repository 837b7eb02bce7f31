/*
 * Runs the steps queued while switching scenes and reports when they are finished. Callers queue
 * synchronous or asynchronous load events and register occupied event names. StartLoadEvent then
 * moves to the loading scene, and OnTimer works through the queue one event at a time, announcing
 * each finished step with LoadManagerSync. Loading ends with LoadManagerDone once the queue and
 * the occupied names are both empty, or after 20 seconds regardless. CLoadingModelLoadManager
 * preloads the fight texture, cannon models and the newbie guide panel, releasing its occupied
 * names through LoadManagerOccupiedEvent as each group completes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One queued step. A synchronous step is finished once its handler returns; an asynchronous one
/// only when its strAsyncEvent is dispatched after it has started.
/// </summary>
public class CLoadEvent
{
    public bool bAsync;        //是否是异步事件
    public string strDesc = string.Empty;    //事件说明
    public bool bRun;      //事件是否运行
    public bool bDone;     //事件是否已完成
    public int nWeight;    //权重
    public string strAsyncEvent = string.Empty;    //异步事件发送的事件名，如果加载存在问题，必须发送这个事件通知加载完成
    public CLoadEventHandler hander;//加载事件处理
    public CLoadEventHandlerParamInt handerParamInt;   //int类参数
    public int nParamInt; //int类参数

    public CLoadEvent()
    {
        bAsync = false;
        bRun = false;
        bDone = false;
        hander = null;
        handerParamInt = null;
        nParamInt = 0;
        strAsyncEvent = string.Empty;
    }       
}

/// <summary>
/// 在游戏内部切换场景加载封装
/// </summary>
class CLoadingManager : MonoBehaviour 
{
    /// <summary>
    /// Upper bound, in Time.time seconds, from the start of a load to a forced LoadManagerDone.
    /// </summary>
    private const float MAX_LOADING_WAIT_TIME = 20.0f;    //最大loading页面等待时间

    private static CLoadingManager _singleton;

    private bool bLoading = false; //是否正在加载中

    private float fTimeStart = 0.0f;
    /// <summary>
    /// Processed front to back, one event at a time; an event is removed once it is finished.
    /// </summary>
    private List<CLoadEvent> lstLoadingHandler = new List<CLoadEvent>(); //加载事件列表
    /// <summary>
    /// Names that must be released through LoadManagerOccupiedEvent before loading can end; they
    /// are not tied to queued events.
    /// </summary>
    private List<string> lstOccupiedEvent = new List<string>();    //被占用的loading事件
    private string strLoadScene = string.Empty;    //待加载的Scene

    public static CLoadingManager singleton
    {
        get
        {
            return _singleton;
        }
    }

    void Awake()
    {
        _singleton = this;

        // Occupied names can be released at any time while this component exists, even outside a
        // load.
        EventDispatcher.GameWorld.Regist("LoadManagerOccupiedEvent", new MyEventHandler(LoadOccupiedEvent));
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadManagerOccupiedEvent", new MyEventHandler(LoadOccupiedEvent));        
    }

    /// <summary>
    /// 清除未完成的加载事件
    /// </summary>
    public void ClearLoadEvent()
    {
        // Ignored during a load, so the queue can only be emptied between loads.
        if (bLoading)
            return;

        bLoading = false;
        lstLoadingHandler.Clear();
        lstOccupiedEvent.Clear();
    }

    public void AddSyncLoadEvent(CLoadEventHandler hander, int nWeight, string strDesc = "")
    {
        CLoadEvent loadEvent = new CLoadEvent();
        loadEvent.nWeight = nWeight;
        loadEvent.strDesc = strDesc;
        loadEvent.bRun = false;
        loadEvent.hander = hander;
        loadEvent.bAsync = false;
        lstLoadingHandler.Add(loadEvent);
    }

    /// <summary>
    /// strAsyncEvent为完成事件，如果加载出现问题一定不能让事件一直阻塞加载
    /// </summary>
    public void AddAsyncLoadEvent(CLoadEventHandler hander, int nWeight, string strAsyncEvent, string strDesc = "")
    {
        // An empty completion name is refused because the event could never finish; a null name
        // throws NullReferenceException on Length.
        if (strAsyncEvent.Length <= 0)
            return;

        CLoadEvent loadEvent = new CLoadEvent();
        loadEvent.nWeight = nWeight;
        loadEvent.strDesc = strDesc;
        loadEvent.bRun = false;
        loadEvent.hander = hander;
        loadEvent.handerParamInt = null;
        loadEvent.nParamInt = 0;
        loadEvent.bAsync = true;
        loadEvent.strAsyncEvent = strAsyncEvent;
        lstLoadingHandler.Add(loadEvent);
    }

    public void AddAsyncLoadEventParamInt(CLoadEventHandlerParamInt hander, int nParam, int nWeight, string strAsyncEvent, string strDesc = "")
    {
        if (strAsyncEvent.Length <= 0)
            return;

        CLoadEvent loadEvent = new CLoadEvent();
        loadEvent.nWeight = nWeight;
        loadEvent.strDesc = strDesc;
        loadEvent.bRun = false;
        loadEvent.hander = null;
        loadEvent.handerParamInt = hander;
        loadEvent.nParamInt = nParam;
        loadEvent.bAsync = true;
        loadEvent.strAsyncEvent = strAsyncEvent;
        lstLoadingHandler.Add(loadEvent);
    }

    public void AddOccupiedLoadEvent(string strEvent)
    {
        // A name already present is not added again, so a single release removes it.
        foreach (string item in lstOccupiedEvent)
        {
            if (item.Equals(strEvent))
            {
                return;
            }
        }
        lstOccupiedEvent.Add(strEvent);
    }

    public void StartLoadEvent(string strScene)
    {
        // A start while loading is ignored, keeping the first scene name and start time.
        if (bLoading)
            return;

        OnStartLoadEvent(strScene);
    }

    void OnStartLoadEvent(string strScene)
    {
        if (bLoading)
            return;

        bLoading = true;
        // fTimeStart anchors the timeout in CheckLoadComplete, and strLoadScene is what
        // LoadManagerDone later carries.
        fTimeStart = Time.time;
        strLoadScene = strScene;

        Singleton<CSceneManager>.singleton.OnBeginLoadScene(strLoadScene);
        OnLoadScene();
    }

    void OnLoadScene()
    {
        // Switches to LoadingScene only when not already there, so a load started from it stays
        // put.
        if (!Singleton<CSceneManager>.singleton.IsInLoadingScene())
        {
            Singleton<CSceneManager>.singleton.StartLoadScene("LoadingScene");
        }
    }

    object LoadAsyncEvent(params object[] objs)
    {
        // Handles each started async event's completion name. It marks the first running async
        // event with that name done and leaves removal to UpdateProcess; outside a load it does
        // nothing.
        if (!bLoading)
            return null;

        string strAsyncEvent = EventDispatcher.GetParamValue<string>(0, objs);
        foreach (CLoadEvent loadEvent in lstLoadingHandler)
        {
            if (loadEvent.bRun
                && loadEvent.bAsync
                && loadEvent.strAsyncEvent.Equals(strAsyncEvent))
            {
                loadEvent.bDone = true;
                break;
            }
        }

        return null;
    }

    object LoadOccupiedEvent(params object[] objs)
    {
        // Releases an occupied name. Empty or unknown names change nothing, and only one copy is
        // removed.
        string strEvent = EventDispatcher.GetParamValue<string>(0, objs);
        if (string.IsNullOrEmpty(strEvent))
            return null;

        lstOccupiedEvent.Remove(strEvent);

        return null;
    }

    /// <summary>
    /// 找到LoadEvent中bDone的event
    /// </summary>
    static bool DoneLoadingHandler(CLoadEvent loadEvent)
    {
        // Predicate for RemoveAll in UpdateProcess, selecting finished events.
        if (loadEvent != null && loadEvent.bDone)
        {
            return true;
        }

        return false;
    }

    public void OnTimer()
    {
        // Must be called repeatedly from outside, because loading only advances on these calls.
        UpdateProcess();
    }

    void UpdateProcess()
    {
        if (!bLoading)
            return;

        // First pass: every finished async event is announced and its completion handler
        // unregistered, then all finished events leave the queue.
        foreach (CLoadEvent item in lstLoadingHandler)
        {
            if (item != null
                && item.bAsync
                && item.bDone)
            {
                EventDispatcher.GameWorld.DispatchEvent("LoadManagerSync", item);
                EventDispatcher.GameWorld.UnRegist(item.strAsyncEvent, new MyEventHandler(LoadAsyncEvent));
            }
        }

        lstLoadingHandler.RemoveAll(DoneLoadingHandler);
        // The second pass looks only at the front event and then breaks, so events start strictly
        // in order. With queue [A sync, B async], one tick runs and removes A and the next starts
        // B. Later ticks find B running and do nothing until its completion event marks it done;
        // the first pass then removes it.
        foreach (CLoadEvent item in lstLoadingHandler)
        {
            if (!item.bRun)
            {
                if (!item.bAsync)
                {
                    if (null != item.hander)
                        item.hander.Invoke();

                    if (null != item.handerParamInt)
                        item.handerParamInt.Invoke(item.nParamInt);

                    EventDispatcher.GameWorld.DispatchEvent("LoadManagerSync", item);
                    // Removing inside foreach works only because the loop breaks right after,
                    // before the enumerator moves on.
                    lstLoadingHandler.Remove(item);
                }
                else
                {
                    item.bRun = true;
                    // Registering before invoking the handlers lets a completion event dispatched
                    // during the handler call still be caught.
                    EventDispatcher.GameWorld.Regist(item.strAsyncEvent, new MyEventHandler(LoadAsyncEvent));

                    if (null != item.hander)
                        item.hander.Invoke();

                    if (null != item.handerParamInt)
                        item.handerParamInt.Invoke(item.nParamInt);
                }
            }

            break;
        }

        // Runs on every tick, even while the front event waits.
        CheckLoadComplete();
    }

    /// <summary>
    /// The timeout is checked before the lists, so at 20 seconds loading ends even with events or
    /// occupied names left over. Started at 3.0, a tick at 23.5 gives 20.5 &gt; 20 and dispatches
    /// LoadManagerDone.
    /// </summary>
    void CheckLoadComplete()
    {
        //超过等待时间强制加载
        if (Time.time - fTimeStart > MAX_LOADING_WAIT_TIME)
        {
            Debug.LogError("loading time out force complete");
            bLoading = false;
            EventDispatcher.GameWorld.DispatchEvent("LoadManagerDone", strLoadScene);
            return;
        }

        if (lstLoadingHandler.Count > 0)
            return;

        if (lstOccupiedEvent.Count > 0)
            return;

        // Normal completion needs both an empty queue and no occupied names.
        bLoading = false;
        EventDispatcher.GameWorld.DispatchEvent("LoadManagerDone", strLoadScene);
    }

    /// <summary>
    /// 强制让loading跳过
    /// </summary>
    public void ForceLoadComplete()
    {
        // Clears only the occupied names; queued events still have to finish, or the timeout ends
        // the load.
        lstOccupiedEvent.Clear();
    }
}

/// <summary>
/// 预加载战斗资源
/// </summary>
public class CLoadingModelLoadManager : Singleton<CLoadingModelLoadManager>
{
    /// <summary>
    /// Holds the UI panel id whose preload completion is awaited, reset to 0 once handled.
    /// </summary>
    int nLoadID;
    /// <summary>
    /// Texture paths and cannon model ids still loading; each success event removes one matching
    /// entry.
    /// </summary>
    private List<string> lstLoadMainTexure = new List<string>();
    private List<int> lstLoadCannon = new List<int>();

    public CLoadingModelLoadManager()
    {
        // Handlers are registered when the singleton is first created and stay registered for its
        // lifetime.
        EventDispatcher.GameWorld.Regist("stageMainTextureLoaderSuccess", new MyEventHandler(OnFighMainTexureLoader));
        EventDispatcher.GameWorld.Regist("stageCannonLoaderSuccess", new MyEventHandler(OnFighCannonLoader));
        EventDispatcher.GameWorld.Regist("PreLoadUIComplete", new MyEventHandler(OnPreLoadUIComplete));
    }

    ~CLoadingModelLoadManager()
    {
        EventDispatcher.GameWorld.UnRegist("stageMainTextureLoaderSuccess", new MyEventHandler(OnFighMainTexureLoader));
        EventDispatcher.GameWorld.UnRegist("stageCannonLoaderSuccess", new MyEventHandler(OnFighCannonLoader));
        EventDispatcher.GameWorld.UnRegist("PreLoadUIComplete", new MyEventHandler(OnPreLoadUIComplete));
    }

    public void Init()
    {
        lstLoadMainTexure.Clear();
        lstLoadCannon.Clear();
    }

    public void Clear()
    {
        lstLoadMainTexure.Clear();
        lstLoadCannon.Clear();
    }

    /// <summary>
    /// 主纹理异步加载回调
    /// </summary>
    public void RegisterLoadMainTextureComplete()
    {
        // Each name must be added before its release event is dispatched. A release that arrives
        // first removes nothing, and the name then holds loading until the timeout.
        CLoadingManager.singleton.AddOccupiedLoadEvent("preLoadMainTextureLoaderSuccess");
    }

    /// <summary>
    /// 炮台异步载入回调
    /// </summary>
    public void RegisterLoadCannonComplete()
    {
        CLoadingManager.singleton.AddOccupiedLoadEvent("preLoadCannonLoaderSuccess");
    }

    /// <summary>
    /// 引导UI载入回调
    /// </summary>
    public void RegisterLoadNewbieGuidePanelComplete()
    {
        CLoadingManager.singleton.AddOccupiedLoadEvent("preLoadNewbieGuidePanelLoaderSuccess");
    }

    /// <summary>
    /// 预加载战斗主纹理
    /// </summary>
    public void LoadMainTexture()
    {
        // Outside the loading scene nothing is loaded or tracked.
        if (!Singleton<CSceneManager>.singleton.IsInLoadingScene())
            return;

        string strMainTexturePath = CFightPath.GetAssetsSeabedTexturePath();
        lstLoadMainTexure.Add(strMainTexturePath);
        GameObject tempObj = new GameObject();        
        tempObj.name = "MainTexture";
        CModelManager.singleton.LoadTextureMap(strMainTexturePath, tempObj);

        // Checked right away so that an already empty list, for example when the success event
        // came during LoadTextureMap, still releases the name.
        CheckMainTextureComplete();
    }

    public void LoadCannon()
    {
        if (!Singleton<CSceneManager>.singleton.IsInLoadingScene())
            return;

        List<int> lstCannonTypeId = CData.fight.GetAllCannonTypeID();
        foreach (int item in lstCannonTypeId)
        {
            int nTmpId = item;
            // A type id of 0 is replaced by the default cannon from config. Types without visual
            // config are skipped and not awaited.
            if (nTmpId == 0)
            {
                nTmpId = CConfig.Config.GetCannonDefaultID();
            }

            CCannonVisualUnitConfig config = CConfig.CannonVisual.GetData(nTmpId);
            if (null != config)
            {
                // Duplicate model ids are each listed, and Remove takes out one per success event:
                // two cannons with model 5 give [5, 5], and one event leaves [5].
                lstLoadCannon.Add(config.nModelID);
                GameObject tempObj = new GameObject();
                tempObj.name = "cannon";
                CModelManager.singleton.LoadCannon(config.nModelID, null, null, -1);
            }
        }
        // With no cannons the list is empty, and the name is released at once.
        CheckCannonComplete();
    }

    public void LoadNewbieGuidePanel()
    {
        if (!Singleton<CSceneManager>.singleton.IsInLoadingScene())
            return;

        // When no guide is needed, the name is released at once instead of preloading the panel.
        if (!CNewbieGuideManager.singleton.IsNeedNewbieGuide())
        {
            EventDispatcher.GameWorld.DispatchEvent("LoadManagerOccupiedEvent", "preLoadNewbieGuidePanelLoaderSuccess");
        }
        else
        {
            nLoadID = CUIIDDefine.UI_NEWBIE_GUIDE_PANEL_ID;
            CUIManager.singleton.PreLoadUIPanelToScene(CUIIDDefine.UI_NEWBIE_GUIDE_PANEL_ID);
        }
    }

    /// <summary>
    /// 主纹理异步加载
    /// </summary>
    object OnFighMainTexureLoader(params object[] objs)
    {
        string strLoadSeabedTexturePath = EventDispatcher.GetParamValue<string>(0, objs);
        // The count check means a late event after the group finished does not release the name
        // again.
        if (!string.IsNullOrEmpty(strLoadSeabedTexturePath) && lstLoadMainTexure.Count > 0)
        {
            lstLoadMainTexure.Remove(strLoadSeabedTexturePath);
            CheckMainTextureComplete();
        }

        return null;
    }

    /// <summary>
    /// 炮台异步加载
    /// </summary>
    object OnFighCannonLoader(params object[] objs)
    {
        int nLoadModelID = EventDispatcher.GetParamValue<int>(0, objs);
        // Ids not in the list are ignored by Remove, but the completion check still runs while
        // entries remain.
        if (lstLoadCannon.Count > 0)
        {
            lstLoadCannon.Remove(nLoadModelID);
            CheckCannonComplete();
        }

        return null;
    }

    object OnPreLoadUIComplete(params object[] objs)
    {
        int nLoadId = EventDispatcher.GetParamValue<int>(0, objs);
        // Only the newbie guide panel id matching the pending request counts; resetting nLoadID to
        // 0 makes a repeated event do nothing.
        if (nLoadId == CUIIDDefine.UI_NEWBIE_GUIDE_PANEL_ID && nLoadID == nLoadId)
        {
            EventDispatcher.GameWorld.DispatchEvent("LoadManagerOccupiedEvent", "preLoadNewbieGuidePanelLoaderSuccess");
            nLoadID = 0;
        }

        return null;
    }


    void CheckMainTextureComplete()
    {
        // The occupied name is released once no texture path remains.
        if (lstLoadMainTexure.Count <= 0)
        {
            EventDispatcher.GameWorld.DispatchEvent("LoadManagerOccupiedEvent", "preLoadMainTextureLoaderSuccess");
        }
    }

    void CheckCannonComplete()
    {
        if (lstLoadCannon.Count <= 0)
        {
            EventDispatcher.GameWorld.DispatchEvent("LoadManagerOccupiedEvent", "preLoadCannonLoaderSuccess");
        }
    }
}
