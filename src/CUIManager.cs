/*
 * Loads NGUI panels by registered ID from asset bundles, places them in depth bands by UI type,
 * and keeps them in dictUIPanel. Requests wait in four queues, plus one for UI effects, that
 * LateUpdate drains one item per frame. Each load is a LoadUIPanel coroutine that fetches the
 * prefab, fonts, atlases, textures and effects, sharing fonts and atlases through dictResInfo,
 * which OnCheckResInfOutDate trims. Results go out as EventDispatcher events and through
 * nComplete*ID fields that Update handles. A stack of open PANEL and POPUP IDs decides what shows
 * after a pop, and SaveScenePanel and the recovery methods rebuild panels after a fight scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIManager
/// </summary>
public class CUIManager : MonoBehaviour {
    /// <summary>
    /// UI层级间距
    /// </summary>
    public const int DEFAULT_UIPANEL_DEPTH_STEP = 100;

    public const int NORMAL_LOAD_TO_SCENE_FLAG = 0;
    public const int DELAY_LOAD_TO_SCENE_FLAG = 1;

    /// <summary>
    /// UIResInfo缓存时间
    /// </summary>
    private const int MAX_UIRESIFNO_CACHE_TIME = 30;

    /// <summary>
    /// 缓存更新频率
    /// </summary>
    private const int DEFAULT_UPDATE_FRAME_RATE = 60;

    /// <summary>
    /// Hud top panel depth
    /// </summary>
    private const int HUD_MAIN_TOP_PAENL_DEPTH = 50;

    /// <summary>
    /// Hud back groud panel depth
    /// </summary>
    private const int HUD_MAIN_BACKGROUND_PAENL_DEPTH = -10;

    /// <summary>
    /// Open and close animation of the panels that ask for one
    /// </summary>
    private const float UI_ANIMATION_TIME = 0.2f;
    /// <summary>
    /// Start scale of the open tween set up in GetUIAnimation: half size in x and y, with z left at
    /// 1. The tween ends at Vector3.one.
    /// </summary>
    private static readonly Vector3 UI_ANIMATION_SCALE_FROM = new Vector3(0.5f, 0.5f, 1.0f);

    /// <summary>
    /// 默认字体资源名
    /// </summary>
    public const string FONT_DEFAULT_NAME = "MSYH-Font";

    /// <summary>
    /// 字库
    /// </summary>
    public TextAsset assetChinese;

    /// <summary>
    /// 方向及UI根节点
    /// </summary>
    private GameObject objUIRoot;
    /// <summary>
    /// Parent for UI effects requested without a parent object. SetRoot and DestroyAllUI create it
    /// at POS_PANEL_DISABLE_LOAD, so effects placed under it start off screen.
    /// </summary>
    private GameObject objUIRootUIEffect;

    /// <summary>
    /// 登陆面板模型
    /// </summary>
    private GameObject objLoginPanel;

    /// <summary>
    /// Load界面
    /// </summary>
    private GameObject objLoadingPanel;

    /// <summary>
    /// LoadingBG
    /// </summary>
    private Texture textureLoadingBG;

    /// <summary>
    /// UICamera物体
    /// </summary>
    private GameObject objUICamera;

    /// <summary>
    /// 最后请求打开的UI
    /// </summary>
    private int nLastLoadUIPanelID;

    /// <summary>
    /// 完成UI载入
    /// </summary>
    private int nCompleteLoadUIPanelID;
    /// <summary>
    /// Set by the PreLoadUIComplete and DelayLoadUICallBack handlers and handled by Update, which
    /// resets each to 0. A value of 0 means nothing is pending, and a second completion before
    /// Update runs overwrites the first.
    /// </summary>
    private int nCompletePreLoadUIPanelID;
    private int nCompleteDelayLoadUIPanelID;

    /// <summary>
    /// Source of the numbers that LoadUIEffectToScene returns; it is only ever incremented.
    /// </summary>
    private int nUIEffecLoadNumber;

    /// <summary>
    /// 启动时加载的字库
    /// </summary>
    public UIFont fontDefault;

    #region Destroy
    /// <summary>
    /// Counts destroyed panels other than TIP and GUIDE ones. DestroyUIByID calls
    /// CGameApp.TryToUnloadMemory and resets the count when it reaches nUIPanelDestroyLimit: 6 at
    /// normal definition, 12 at high.
    /// </summary>
    private int nUIPanelDestroyCount;
    private int nUIPanelDestroyLimit;
    #endregion

    #region UIEffectLimit
    /// <summary>
    /// Cap on dictUIEffectInfo: 10 or 20 by definition setting. Once it is full, SaveUIEffectInfo
    /// evicts by hit count.
    /// </summary>
    private int nMaxUIeffectCacheAmount;
    #endregion

    #region ResInfoLimit
    /// <summary>
    /// 资源信息数量(uiresinfo)限制(限制数量不包括公共图集及默认字体)
    /// </summary>
    private int nResCacheLimit;

    #endregion

    #region CUIManagerOpenPanelBugFix

    /// <summary>
    /// 记录请求打开面板时的时间
    /// </summary>
    private float fTimeOpenPanelReq;

    #endregion

    #region Guide
    /// <summary>
    /// One pending panel ID, set by RecordLoadPanelBySceneLoaded and opened by
    /// CheckLoadPanelBySceneLoaded once a main or fight scene loads. A later record replaces an
    /// earlier one.
    /// </summary>
    private int nLoadPanelBySceneLoadedUIID;
    #endregion

    #region Jump 
    /// <summary>
    /// 跳转界面ID
    /// </summary>
    private int nJumpUIPanelID;
    #endregion

    #region HUD main panel bg
    GameObject goHUDBG;
    #endregion

    /// <summary>
    /// 单例
    /// </summary>
    private static CUIManager _singleton = null;

    /// <summary>
    /// 节点的存储信息
    /// </summary>
    private Dictionary<int, CUINameRegister> dictUINameRegister = new Dictionary<int, CUINameRegister>();

    /// <summary>
    /// 界面信息
    /// </summary>
    private Dictionary<string, GameObject> dictUIInfo = new Dictionary<string, GameObject>();

    /// <summary>
    /// 资源信息
    /// </summary>
    private Dictionary<string, CUIResInfo> dictResInfo = new Dictionary<string, CUIResInfo>();

    /// <summary>
    /// 特效信息
    /// </summary>
    private Dictionary<string, GameObject> dictUIEffectInfo = new Dictionary<string, GameObject>();

    /// <summary>
    /// 特效命中值（用于UI特效加载回收算法）
    /// </summary>
    private Dictionary<string, int> dictUIEffectHit = new Dictionary<string, int>();

    /// <summary>
    /// 是否正在加载界面
    /// </summary>
    private HashSet<int> setLoadingUI = new HashSet<int>();

    /// <summary>
    /// 界面面板
    /// </summary>
    private Dictionary<int, GameObject> dictUIPanel = new Dictionary<int, GameObject>();

    /// <summary>
    /// 记录面板打开的请求顺序
    /// </summary>
    private List<int> lstUIPanelCallStack = new List<int>();

    /// <summary>
    /// 请求加载到场景上的界面
    /// </summary>
    private List<int> lstLoadToSceneUIPanel = new List<int>();
    /// <summary>
    /// Together with lstLoadToSceneUIPanel, these are the four request queues that
    /// OnCheckAndLoadUIPanel drains one item per frame, in the order normal, delay, preload,
    /// recover. Requesting an ID already queued moves it to the back instead of adding it twice.
    /// </summary>
    private List<int> lstDelayLoadToSceneUIPanel = new List<int>();
    private List<int> lstPreLoadToSceneUIPanel = new List<int>();
    private List<int> lstRecoverLoadToSceneUIPanel = new List<int>();

    /// <summary>
    /// 请求加载到场景上的特效
    /// </summary>
    private List<CUIEffectLoad> lstLoadUIEffectToScene = new List<CUIEffectLoad>();

    /// <summary>
    /// Common atlas names not yet loaded; OnLoadCommonAtlas takes them from the front one at a
    /// time.
    /// </summary>
    private List<string> lstAtlasCommonName = new List<string>();

    /// <summary>
    /// Slot 0 receives the atlas that LoadCommonAtlas loads under the name UICommonFaceAtlas, and
    /// stays empty until then.
    /// </summary>
    public static UIAtlas[] lstFaceAtlas = new UIAtlas[1];

    /// <summary>
    /// Tip panel IDs marked by OnUIClick and destroyed by OnUIPostfixClick after the click has been
    /// handled.
    /// </summary>
    private HashSet<int> setTipUIPanelDestroy = new HashSet<int>();
    #region Record

    /// <summary>
    /// 场景面板记录
    /// </summary>
    private Dictionary<int, CUIRecoverPanel> dictScenePanel = new Dictionary<int, CUIRecoverPanel>();
    /// <summary>
    /// Call stack copied by SaveScenePanel; RecoverScenePanel copies it back into
    /// lstUIPanelCallStack.
    /// </summary>
    private List<int> lstRecoverUIPanelCallStack = new List<int>();
    /// <summary>
    /// Per-panel show or hide overrides that PreRecoverScenePanel applies through
    /// CheckInRecoverScenePanel before recovery starts. RecoverScenePanel clears them.
    /// </summary>
    private Dictionary<int, UI_RECOVER_SCENE_PANEL_TYPE> dictAdditionalNeedRecoverScenePanel = new Dictionary<int, UI_RECOVER_SCENE_PANEL_TYPE>();

    /// <summary>
    /// 等待界面恢复的面板
    /// </summary>
    private List<KeyValuePair<int, CUIRecoverPanel>> lstRecoverScenePanel = new List<KeyValuePair<int, CUIRecoverPanel>>();
    #endregion

    #region Interface

    /// <summary>
    /// 提高系统配置后加载的缓存等级
    /// </summary>
    public static int UNLOAD_UNUSED_ASSETS_NORMAL = 6;
    public static int UNLOAD_UNUSED_ASSETS_HIGH = 12;
    public static int MAX_UIRESIFNO_CACHE_AMOUNT_NORMAL = 2;
    public static int MAX_UIRESIFNO_CACHE_AMOUNT_HIGH = 4;
    public static int MAX_UIEFFECT_CACHE_AMOUNT_NORMAL = 10;
    public static int MAX_UIEFFECT_CACHE_AMOUNT_HIGH = 20;
    /// <summary>
    /// Where a panel sits while it is active but not on screen, for example when preloaded, delayed
    /// or parked during recovery. IsUIPanelVisiableByID counts a panel as visible only at local
    /// position zero.
    /// </summary>
    public static readonly Vector3 POS_PANEL_DISABLE_LOAD = new Vector3(10000.0f, 10000.0f, 10000.0f);
    public static CUIManager singleton
    {
        get
        {
            return _singleton;
        }
    }
    #endregion
    #region MonoBehavior
    void Awake()
    {
        _singleton = this;

        CUIRegister.RegisterUIName();

        // Expects a scene object named UI Root with a child named Camera. If the object is not
        // found, SetRoot does nothing and objUIRoot stays unset.
        SetRoot(GameObject.Find("UI Root"));

        AddFontDefaultRes();

        // Every handler registered here is removed again in OnDestroy. The load-completion
        // handlers feed Update's nComplete*ID fields and the recovery chain.
        EventDispatcher.GameWorld.Regist("PreLoadUIComplete", OnPreLoadUIComplete);
        EventDispatcher.GameWorld.Regist("DelayLoadUICallBack", OnDelayLoadUICallBack);
        EventDispatcher.GameWorld.Regist("RecoverLoadUILoadEvent", OnRecoverLoadUIComplete);
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnShowUIEvent);
        EventDispatcher.GameWorld.Regist("UpdateUIPanel", OnUpdateUI);
        EventDispatcher.GameWorld.Regist("DestroyUIPanel", OnDestroyUI);
        EventDispatcher.GameWorld.Regist("definitionSettingChange", OnGraphicQualitySetting);
        EventDispatcher.GameWorld.Regist("LoadManagerLoadingBG", OnLoadBGComplete);
        EventDispatcher.GameWorld.Regist("str_open_ui_animation", OnOpenUIAnimation);
        EventDispatcher.GameWorld.Regist("str_close_ui_animation", OnCloseUIAnimation);
        EventDispatcher.GameWorld.Regist("showPanelLoadingPanel", OnShowPanelLoadingPanel);
    }

    /// <summary>
    /// Chooses the destroy-count, effect-cache and resource-cache limits by definition setting.
    /// Until this runs all three are 0: each counted destroy unloads memory, SaveUIEffectInfo
    /// caches nothing, and OnCheckResInfOutDate removes every resource that is neither a common
    /// atlas nor the default font.
    /// </summary>
    public void InitAssetsLoadLimit()
    {
        if (CGameApp.singleton.GetSystemDefinitionType() == CommonDefine.DEFINITION_TYPE.DEFINITION_TYPE_HIGH)
        {
            nUIPanelDestroyLimit = CUIManager.UNLOAD_UNUSED_ASSETS_HIGH;
            nMaxUIeffectCacheAmount = CUIManager.MAX_UIEFFECT_CACHE_AMOUNT_HIGH;
            nResCacheLimit = CUIManager.MAX_UIRESIFNO_CACHE_AMOUNT_HIGH;
        }
        else
        {
            nUIPanelDestroyLimit = CUIManager.UNLOAD_UNUSED_ASSETS_NORMAL;
            nMaxUIeffectCacheAmount = CUIManager.MAX_UIEFFECT_CACHE_AMOUNT_NORMAL;
            nResCacheLimit = CUIManager.MAX_UIRESIFNO_CACHE_AMOUNT_NORMAL;
        }
    }

    void Start()
    {
        RegisterUIEvent();
        FixBrokenWord();
    }

    void OnDestroy()
    {
        UnRegisterUIEvent();
        EventDispatcher.GameWorld.UnRegist("PreLoadUIComplete", OnPreLoadUIComplete);
        EventDispatcher.GameWorld.UnRegist("DelayLoadUICallBack", OnDelayLoadUICallBack);
        EventDispatcher.GameWorld.UnRegist("RecoverLoadUILoadEvent", OnRecoverLoadUIComplete);
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnShowUIEvent);
        EventDispatcher.GameWorld.UnRegist("UpdateUIPanel", OnUpdateUI);
        EventDispatcher.GameWorld.UnRegist("DestroyUIPanel", OnDestroyUI);
        EventDispatcher.GameWorld.UnRegist("definitionSettingChange", OnGraphicQualitySetting);
        EventDispatcher.GameWorld.UnRegist("LoadManagerLoadingBG", OnLoadBGComplete);
        EventDispatcher.GameWorld.UnRegist("str_open_ui_animation", OnOpenUIAnimation);
        EventDispatcher.GameWorld.UnRegist("str_close_ui_animation", OnCloseUIAnimation);
        EventDispatcher.GameWorld.UnRegist("showPanelLoadingPanel", OnShowPanelLoadingPanel);
    }

    /// <summary>
    /// 初始修复字符
    /// </summary>
    private void FixBrokenWord()
    {
        if (null == assetChinese)
        {
            return;
        }
        // Requests every character of assetChinese in the dynamic font's texture up front, so
        // those glyphs are already there when labels first draw them.
        if (null != fontDefault.dynamicFont)
        {
            fontDefault.dynamicFont.RequestCharactersInTexture(assetChinese.ToString());
        }
    }

    /// <summary>
    /// 界面完成动作检测
    /// </summary>
    void Update()
    {
        #region ShowUI
        // A panel that finished loading as visible is revealed on the next Update: ShowUIToScreen
        // is dispatched, the panel moves to position zero, and the newbie guide widget is
        // rechecked.
        if (0 != nCompleteLoadUIPanelID)
        {
            EventDispatcher.GameWorld.DispatchEvent("ShowUIToScreen", nCompleteLoadUIPanelID);
            UpdateUIPanelPos(GetUIPanelByID(nCompleteLoadUIPanelID), Vector3.zero);
            CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
            nCompleteLoadUIPanelID = 0;
        }
        #endregion

        #region PreLoadComplete
        // PreLoadUICompleteDone is sent only if the panel still exists, so a panel destroyed
        // between its load and this frame is not announced.
        if (0 != nCompletePreLoadUIPanelID)
        {
            if (dictUIPanel.ContainsKey(nCompletePreLoadUIPanelID))
            {
                EventDispatcher.GameWorld.DispatchEvent("PreLoadUICompleteDone", nCompletePreLoadUIPanelID);
            }
            nCompletePreLoadUIPanelID = 0;
        }
        #endregion

        #region DelayLoad
        // A delayed panel comes on screen only after DelayLoadUIPanelDone is called with its ID,
        // and waits at POS_PANEL_DISABLE_LOAD until then. The loading indicator is hidden at the
        // same time.
        if (0 != nCompleteDelayLoadUIPanelID)
        {
            if (dictUIPanel.ContainsKey(nCompleteDelayLoadUIPanelID))
            {
                GameObject objDelayLoad = dictUIPanel[nCompleteDelayLoadUIPanelID];
                UpdateUIPanelPos(objDelayLoad, Vector3.zero);
                HidePanelLoadingPanel();
                EventDispatcher.GameWorld.DispatchEvent("DelayLoadUICompleteDone", nCompleteDelayLoadUIPanelID);
                EventDispatcher.GameWorld.DispatchEvent("ShowUIToScreen", nCompleteDelayLoadUIPanelID);
            }
            nCompleteDelayLoadUIPanelID = 0;
        }
        #endregion
    }

    /// <summary>
    /// 检测加载提示面板、界面加载队列及资源缓存过期
    /// </summary>
    void LateUpdate()
    {
        // The loading-indicator timer is checked first, then at most one queued load begins, then
        // the resource cache is trimmed on its own schedule of every 60 frames.
        OnCheckPanelLoadingPanel();
        OnCheckAndLoadUIPanel();
        OnCheckResInfOutDate();
    }
    #endregion
    #region RegisterUIEvent

    /// <summary>
    /// 注册UIEvent
    /// </summary>
    private void RegisterUIEvent()
    {
        // The UICamera hooks are assigned rather than added, so this replaces any handlers set on
        // them elsewhere.
        UnRegisterUIEvent();

        UICamera.onClick = this.OnUIClick;
        UICamera.onClickPostfix = this.OnUIPostfixClick;
        UICamera.onDragStart = this.OnUIDragStart;
    }

    /// <summary>
    /// 注销UIEvent
    /// </summary>
    private void UnRegisterUIEvent()
    {
        UICamera.onClick = null;
        UICamera.onClickPostfix = null;
        UICamera.onDragStart = null;
    }
    #endregion
    #region UICommonAtls
    /// <summary>
    /// 添加fontDefault默认加载粗
    /// </summary>
    private void AddFontDefaultRes()
    {
        // Puts fontDefault in dictResInfo under FONT_DEFAULT_NAME, so labels naming that font get
        // it without a download. OnCheckResInfOutDate and DestroyAllUI skip names that start with
        // it. A null fontDefault registers nothing.
        if (null == fontDefault)
        {
            return;
        }

        CUIResInfo resInfo = new CUIResInfo();
        resInfo.strResName = FONT_DEFAULT_NAME;
        resInfo.fTime = Time.time;
        resInfo.uiFont = fontDefault;

        if (!dictResInfo.ContainsKey(FONT_DEFAULT_NAME))
        {
            dictResInfo.Add(FONT_DEFAULT_NAME, resInfo);
        }
    }

    /// <summary>
    /// 点击事件
    /// </summary>
    /// <param name="go"></param>
    private void OnUIClick(GameObject go)
    {
        // While any tip panel exists, a click marks every tip for destruction except the one
        // clicked inside. The tips are destroyed in OnUIPostfixClick after the click has reached
        // its target, so clicking outside a tip dismisses it.
        if (IsExistUIByType(UI_TYPE.UI_TYPE_TIP))
        {
            GameObject objExcept = null;

            CUIName uiName = go.GetComponentInParent<CUIName>();
            if (null != uiName && (int)UI_TYPE.UI_TYPE_TIP == uiName.nUIType)
            {
                objExcept = uiName.gameObject;
            }

            RecordTipUIPanelDestroy(objExcept);
        }

        CNewbieGuideManager.singleton.NewbieGuideUIClick(go);
    }

    /// <summary>
    /// 点击后置事件
    /// </summary>
    /// <param name="go"></param>
    private void OnUIPostfixClick(GameObject go)
    {
        // Destroys the tips marked in OnUIClick, minus any that a load request during the click
        // unmarked through ClearTipUIPanelDestroy.
        if (0 < setTipUIPanelDestroy.Count)
        {
            foreach (int id in setTipUIPanelDestroy)
            {
                DestroyUIByID(id);
            }
            setTipUIPanelDestroy.Clear();
        }

        CNewbieGuideManager.singleton.NewbieGuideUIPostfixClick(go);
    }

    private void OnUIDragStart(GameObject go)
    {
        CNewbieGuideManager.singleton.NewbieGuideUIDragStart(go);
    }
    #endregion
    #region UIPanelAction

    /// <summary>
    /// 设置方向及UI根节点
    /// </summary>
    /// <param name="objUIRoot"></param>
    public void SetRoot(GameObject objUIRootCur)
    {
        if (null != objUIRootCur)
        {
            objUIRoot = objUIRootCur;
            // The root must have a child named Camera; it becomes the object that GetUICamera
            // returns.
            objUICamera = objUIRoot.transform.FindChild("Camera").gameObject;

            // Created only when missing, so repeated SetRoot calls keep a single effect root.
            if (null == objUIRootUIEffect)
            {
                objUIRootUIEffect = NGUITools.AddChild(objUIRoot);
                objUIRootUIEffect.name = "UIEffectRoot";
                objUIRootUIEffect.transform.localPosition = POS_PANEL_DISABLE_LOAD;
            }
        }
    }

    /// <summary>
    /// 获取UI根节点
    /// </summary>
    /// <returns></returns>
    public GameObject GetUIRoot()
    {
        return objUIRoot;
    }

    /// <summary>
    /// 获取UI摄像机
    /// </summary>
    /// <returns></returns>
    public GameObject GetUICamera()
    {
        return objUICamera;
    }

    public void LoadLoaingBG()
    {
        // Preloads the configured loadingBg resource. When LoadManagerLoadingBG is dispatched,
        // OnLoadBGComplete fetches it into textureLoadingBG. An empty setting clears the texture
        // right away.
        string strLoadingBG = CConfig.CString.GetStr("loadingBg");
        if (!string.IsNullOrEmpty(strLoadingBG))
        {
            CResManager.singleton.PreLoadUIRes(strLoadingBG, "LoadManagerLoadingBG");
        }
        else
        {
            textureLoadingBG = null;
        }
    }

    /// <summary>
    /// 获取Loading BG;
    /// </summary>
    /// <returns></returns>
    public Texture GetLoadingBG()
    {
        return textureLoadingBG;
    }

    /// <summary>
    /// 创建加载界面
    /// </summary>
    public void CreateLoadingPanel()
    {
        // Built from Resources rather than from a bundle, and held outside dictUIPanel, so
        // DestroyAllUI does not touch it. CSceneManager destroys it when the next scene loads.
        objLoadingPanel = NGUITools.AddChild(objUIRoot, Resources.Load("UI/LoadingPanel") as GameObject);
        objLoadingPanel.name = "LoadingPanel";
    }

    /// <summary>
    /// 销毁加载界面
    /// </summary>
    public void DestroyLoadingPanel()
    {
        if (null != objLoadingPanel)
        {
            UnityEngine.Object.Destroy(objLoadingPanel);
            objLoadingPanel = null;
        }
    }

    public GameObject GetLoadingPanel()
    {
        return objLoadingPanel;
    }

    /// <summary>
    /// 创建登陆界面
    /// </summary>
    public void CreateLoginPanel()
    {
        // Same arrangement as the loading panel: created when the login scene loads, and destroyed
        // by CSceneManager when a later scene loads.
        objLoginPanel = NGUITools.AddChild(objUIRoot, Resources.Load("UI/UserLoginPanel") as GameObject);
        objLoginPanel.name = "UserLoginPanel";
    }

    /// <summary>
    /// 销毁登陆界面
    /// </summary>
    public void DestroyLoginPanel()
    {
        if (null != objLoginPanel)
        {
            UnityEngine.Object.Destroy(objLoginPanel);
            objLoginPanel = null;
        }
    }

    public int GetLastUIPanelID()
    {
        return nLastLoadUIPanelID;
    }

    public void OnSceneLoadedBegin()
    {
    }

    /// <summary>
    /// 加载公共图集信息
    /// </summary>
    public void LoadCommonAtlas()
    {
        // Queues the one common atlas and starts the chain. loadCommonAltasComplete follows once
        // every queued name has loaded, was already present, or failed.
        lstAtlasCommonName.Add("UICommonAtlas");
        OnLoadCommonAtlas();
    }

    /// <summary>
    /// 获取默认公共图集
    /// </summary>
    /// <returns></returns>
    public UIAtlas GetDefaultCommonAtlas()
    {
        return GetCommonAtlasByName("UICommonAtlas");
    }

    /// <summary>
    /// 获取公共图集信息
    /// </summary>
    /// <param name="strName"></param>
    /// <returns></returns>
    private UIAtlas GetCommonAtlasByName(string strName)
    {
        if (dictResInfo.ContainsKey(strName))
        {
            return dictResInfo[strName].uiAtlas;
        }
        return null;
    }

    /// <summary>
    /// 开始加载公共图集
    /// </summary>
    private void OnLoadCommonAtlas()
    {
        #region 最后加载事件触发
        // Works through one name at a time: LoadCommonAtlas calls back here after success or any
        // failure, and names already in dictResInfo are skipped at once. An empty list ends the
        // chain with loadCommonAltasComplete.
        if (0 >= lstAtlasCommonName.Count)
        {
            EventDispatcher.GameWorld.DispatchEvent("loadCommonAltasComplete", "loadCommonAltasComplete");
            return;
        }
        #endregion
        #region 公共图集加载
        string strName = lstAtlasCommonName[0];
        lstAtlasCommonName.RemoveAt(0);
        if (!dictResInfo.ContainsKey(strName))
        {
            StartCoroutine(LoadCommonAtlas(strName));
        }
        else
        {
            OnLoadCommonAtlas();
        }
        #endregion
    }
    #endregion
    #region LoadUIAsset

    /// <summary>
    /// 加载公共图集
    /// </summary>
    /// <param name="strName"></param>
    /// <returns></returns>
    private IEnumerator LoadCommonAtlas(string strName)
    {
        // Bundles live at UI/<name>.gui. Entries whose name starts with UICommon, such as
        // UICommonAtlas, are never removed by OnCheckResInfOutDate or DestroyAllUI.
        string strPath = Singleton<CVersionManager>.singleton.GetWWWFilePath("UI/" + strName + ".gui");
        WWW www = new WWW(strPath);
        yield return www;
        if (null != www.error)
        {
            OnLoadCommonAtlas();
            yield break;
        }

        if (null == www.assetBundle)
        {
            OnLoadCommonAtlas();
            yield break;
        }
        // The main asset is checked by its type name. Anything other than UIAtlas is unloaded and
        // skipped, and the chain continues.
        if (!www.assetBundle.mainAsset.GetType().ToString().Equals("UIAtlas"))
        {
            www.assetBundle.Unload(false);
            OnLoadCommonAtlas();
            yield break;
        }

        // Existing entries are not replaced: a name that reached dictResInfo while this download
        // ran keeps its first atlas.
        if (!dictResInfo.ContainsKey(strName))
        {
            UIAtlas atlas = www.assetBundle.mainAsset as UIAtlas;
            CUIResInfo resInfo = new CUIResInfo();
            resInfo.strResName = strName;
            resInfo.uiAtlas = atlas;
            dictResInfo.Add(strName, resInfo);

            if (strName.Equals("UICommonFaceAtlas"))
            {
                lstFaceAtlas[0] = atlas;
            }
        }
        // Unload(false) frees the bundle but leaves the loaded atlas in memory for dictResInfo.
        www.assetBundle.Unload(false);
        www.Dispose();

        OnLoadCommonAtlas();
    }
    #endregion
    #region UIEffect
    /// <summary>
    /// Hit counts rise on every request for an effect and are reset only by DestroyAllUI.
    /// SaveUIEffectInfo compares them to decide which effects stay cached.
    /// </summary>
    private void AddUIEffectLoadHit(string strName)
    {
        if (dictUIEffectHit.ContainsKey(strName))
        {
            ++dictUIEffectHit[strName];
        }
        else
        {
            dictUIEffectHit.Add(strName, 1);
        }
    }

    public int GetUIEffectLoadHit(string strName)
    {
        if (dictUIEffectHit.ContainsKey(strName))
        {
            return dictUIEffectHit[strName];
        }
        return 0;
    }

    private void SaveUIEffectInfo(string strName, GameObject objEffect)
    {
        if (null == objEffect)
        {
            return;
        }
        //限制最大允许缓存特效数量
        bool bNeedCache = false;
        // Below the cap the effect is simply cached. At the cap it replaces the first cached
        // effect, in enumeration order, that has fewer hits. Example: the cache is full and the
        // new effect has 3 hits; cached effects met with 5, 1 and 2 hits lose the 1-hit one. If no
        // cached effect has fewer hits, nothing is cached.
        if (dictUIEffectInfo.Count < nMaxUIeffectCacheAmount)
        {
            bNeedCache = true;
        }
        else
        {
            int nCurEffectHit = GetUIEffectLoadHit(strName);
            foreach (var kvp in dictUIEffectInfo)
            {
                int nDicEffectHit = GetUIEffectLoadHit(kvp.Key);
                if (nDicEffectHit < nCurEffectHit)
                {
                    bNeedCache = true;
                    // break follows Remove at once, so enumeration does not continue over the
                    // changed dictionary.
                    dictUIEffectInfo.Remove(kvp.Key);
                    break;
                }
            }
        }

        if (bNeedCache)
        {
            if (!dictUIEffectInfo.ContainsKey(strName))
            {
                dictUIEffectInfo.Add(strName, objEffect);
            }
        }
    }
    #endregion
    #region RecordAndRecoverUIPanel

    /// <summary>
    /// TOP and TIP panels and the common confirm panel are left out of the scene snapshot; every
    /// other panel is saved.
    /// </summary>
    private bool IsNeedSavePanel(int nUIType, int nUIID)
    {
        if (UI_TYPE.UI_TYPE_TOP == (UI_TYPE)nUIType)
        {
            return false;
        }
        else if (UI_TYPE.UI_TYPE_TIP == (UI_TYPE)nUIType)
        {
            return false;
        }
        else
        {
            switch (nUIID)
            {
                case CUIIDDefine.UI_COMMONCONFIRM_PANEL_ID:
                    return false;
                default:
                    break;
            }
        }
        return true;
    }

    /// <summary>
    /// 存储场景上的界面信息
    /// </summary>
    public void SaveScenePanel()
    {
        // Snapshot taken before a fight scene. For each saved panel it records the depth, whether
        // the panel is active, and whether it is off position zero, plus a copy of the call stack.
        // The recovery methods rebuild the UI from these records, and DestroyAllUI leaves them
        // alone.
        dictScenePanel.Clear();
        lstRecoverScenePanel.Clear();
        lstRecoverUIPanelCallStack.Clear();

        lstRecoverUIPanelCallStack.AddRange(lstUIPanelCallStack);

        foreach (var uiKvp in dictUIPanel)
        {
            GameObject objPanel = uiKvp.Value;
            if (null == objPanel)
            {
                continue;
            }

            CUIName uiName = objPanel.GetComponent<CUIName>();
            UIPanel uiPanel = objPanel.GetComponent<UIPanel>();

            if (null == uiName || null == uiPanel)
            {
                continue;
            }

            if (!IsNeedSavePanel(uiName.nUIType, uiName.nUIID))
            {
                continue;
            }

            // Keyed by the panel's own nUIID; if two panels share an ID, the first one found wins.
            if (!dictScenePanel.ContainsKey(uiName.nUIID))
            {
                CUIRecoverPanel recoverPanel = new CUIRecoverPanel();
                recoverPanel.nUIID = uiName.nUIID;
                recoverPanel.nDepth = uiPanel.depth;
                recoverPanel.bShow = objPanel.activeSelf;
                // True for any panel not at local position zero, such as one parked at
                // POS_PANEL_DISABLE_LOAD; recovery puts such a panel back off screen.
                recoverPanel.bDisabelPos = Vector3.zero != objPanel.transform.localPosition;
                dictScenePanel[uiName.nUIID] = recoverPanel;
            }
        }
    }
    #endregion
    #region OperateUIPanelDepth

    /// <summary>
    /// 顶层显示界面
    /// </summary>
    /// <param name="nUIID"></param>
    public void TopUIPanelDepth(int nUIID)
    {
        GameObject objTopPanel = GetUIPanelByID(nUIID);
        if (null == objTopPanel)
        {
            return;
        }
        TopUIPanelDepth(objTopPanel);
    }

    /// <summary>
    /// 动态改变界面层级信息
    /// </summary>
    /// <param name="nUIID"></param>
    /// <param name="nUIType"></param>
    /// <returns></returns>
    public void ChangeUIPanelType(GameObject objUIPanel, int nUIType)
    {
        #region 获取当前界面类型属性
        // Moves a panel into another type's depth band. The panel is pushed on the call stack if
        // its current type is PANEL or POPUP, its depth becomes the next free one in the new band,
        // and only then is nUIType changed. Asking for the same type does nothing.
        CUIName uiName = objUIPanel.GetComponent<CUIName>();
        if (null == uiName)
        {
            return;
        }

        if (uiName.nUIType == nUIType)
        {
            return;
        }
        #endregion

        #region UI调用顺序
        PushUIPanelToStack(uiName);
        #endregion

        #region 多folder互相切换
        AdjustUIPanelDepth(objUIPanel, nUIType);
        #endregion

        #region 修改界面层级属性
        uiName.nUIType = nUIType;
        #endregion
    }

    /// <summary>
    /// 重置界面的Folder到默认层级
    /// </summary>
    private void ResetUIPanelType(GameObject objUIPanel)
    {
        #region 获取当前界面类型属性
        // Undoes ChangeUIPanelType by moving the panel back to its registered type. LoadUIPanel
        // calls this whenever it reuses an already loaded panel.
        CUIName uiName = objUIPanel.GetComponent<CUIName>();
        if (null == uiName)
        {
            return;
        }

        CUINameRegister uiNameRegister = GetUINameRegisterByID(uiName.nUIID);
        if (null == uiNameRegister)
        {
            return;
        }

        if (uiName.nUIType == uiNameRegister.nUIType)
        {
            return;
        }
        #endregion

        #region 多folder互相切换
        ChangeUIPanelType(objUIPanel, uiNameRegister.nUIType);
        #endregion
    }

    /// <summary>
    /// 顶层显示界面
    /// </summary>
    public void TopUIPanelDepth(GameObject objUIPanel)
    {
        #region 获取当前界面类型属性
        // Raises a panel to the top of its own band. Example: PANEL panels sit at 10200 and 10300,
        // and this one is at 10200; GetNextUIPanelDepth returns 10400, and its child panels keep
        // their offsets.
        CUIName uiName = objUIPanel.GetComponent<CUIName>();
        if (null == uiName)
        {
            return;
        }
        #endregion

        #region UI调用顺序
        PushUIPanelToStack(uiName);
        #endregion

        #region 多folder互相切换
        AdjustUIPanelDepth(objUIPanel, uiName.nUIType);
        #endregion
    }

    /// <summary>
    /// 调整子界面的层级信息
    /// 目前最大子界面层级只支持99
    /// </summary>
    public void AdjustUISubPanelDepth(GameObject objUIPanel, GameObject objChildren, int nDepth)
    {
        // A child panel gets the parent's depth plus an offset capped at 99, which keeps it inside
        // the parent's 100-wide slot. Example: parent 10300 with offset 120 gives 10399.
        UIPanel uiChild = objChildren.GetComponent<UIPanel>();
        UIPanel uiPanel = objUIPanel.GetComponent<UIPanel>();

        //传入参数错误
        if (null == uiPanel || null == uiChild)
        {
            return;
        }

        if (nDepth > 99)
        {
            nDepth = 99;
        }

        uiChild.depth = uiPanel.depth + nDepth;
    }

    /// <summary>
    /// 层级置于顶部
    /// </summary>
    /// <param name="objUIPanel"></param>
    /// <param name="objChildren"></param>
    public void TopUISubPanelDepth(GameObject objUIPanel, GameObject objChildren)
    {
        AdjustUISubPanelDepth(objUIPanel, objChildren, 99);
    }

    /// <summary>
    /// 使用指定的Depth重新调节UIPanel的层次信息
    /// </summary>
    /// <param name="objUIPanel"></param>
    /// <param name="nExplicitDepth"></param>
    private void AdjustUIPanelDepthWithDepth(GameObject objUIPanel, int nExplicitDepth)
    {
        // Same re-depth as AdjustUIPanelDepth, but with a depth chosen by the caller. LoadUIPanel
        // uses it with the depth it reserved before its downloads started.
        if (null == objUIPanel)
        {
            return;
        }

        UIPanel uiPanel = objUIPanel.GetComponent<UIPanel>();

        //传入参数错误
        if (null == uiPanel)
        {
            return;
        }

        //保留原Depth值
        int nOriginalDepth = uiPanel.depth / DEFAULT_UIPANEL_DEPTH_STEP;
        // Rounds the panel's old depth down to its 100-wide slot: 10250 gives 10200.
        nOriginalDepth *= DEFAULT_UIPANEL_DEPTH_STEP;

        //最终Depth结果
        int nLastDepth = nExplicitDepth;

        //重新调节自身
        uiPanel.depth = nLastDepth;

        //调节子节点
        UIPanel[] uiPanelArray = objUIPanel.GetComponentsInChildren<UIPanel>(true);
        foreach (var uiChild in uiPanelArray)
        {
            //如果是自身
            if (uiChild.GetInstanceID() == uiPanel.GetInstanceID())
            {
                continue;
            }

            //计算结果
            int nDiffDepth = uiChild.depth - nOriginalDepth;
            // Each child keeps its offset inside the slot. Example: the old slot is 10200 and a
            // child is at 10370; the difference of 170 becomes 70 after modulo 100, so with a new
            // depth of 10400 the child lands at 10470. A child below the old slot keeps its
            // negative difference.
            if (nDiffDepth > 0)
            {
                nDiffDepth = nDiffDepth % DEFAULT_UIPANEL_DEPTH_STEP;
            }

            //超界修正
            if (nDiffDepth > 99)
            {
                nDiffDepth = 99;
            }

            uiChild.depth = nLastDepth + nDiffDepth;
        }
    }

    /// <summary>
    /// 调整UI层级 界面Folder设计必须按照从下向上的模式
    /// </summary>
    /// <param name="objUIPanel"></param>
    private void AdjustUIPanelDepth(GameObject objUIPanel, int nUIType)
    {
        // Puts a panel at the next free depth of nUIType's band and carries its child panels along
        // by the slot rule of AdjustUIPanelDepthWithDepth.
        UIPanel uiPanel = objUIPanel.GetComponent<UIPanel>();

        //传入参数错误
        if (null == uiPanel)
        {
            return;
        }

        //保留原Depth值
        int nOriginalDepth = uiPanel.depth / DEFAULT_UIPANEL_DEPTH_STEP;
        nOriginalDepth *= DEFAULT_UIPANEL_DEPTH_STEP;

        //获取下一个界面的可用Depth值
        int nLastDepth = GetNextUIPanelDepth(nUIType);

        //重新调节自身
        uiPanel.depth = nLastDepth;

        //调节子节点
        UIPanel[] uiPanelArray = objUIPanel.GetComponentsInChildren<UIPanel>(true);
        foreach (var uiChild in uiPanelArray)
        {
            //如果是自身
            if (uiChild.GetInstanceID() == uiPanel.GetInstanceID())
            {
                continue;
            }

            //计算结果
            int nDiffDepth = uiChild.depth - nOriginalDepth;
            if (nDiffDepth > 0)
            {
                nDiffDepth = nDiffDepth % DEFAULT_UIPANEL_DEPTH_STEP;
            }

            //超界修正
            if (nDiffDepth > 99)
            {
                nDiffDepth = 99;
            }

            uiChild.depth = nLastDepth + nDiffDepth;
        }
    }

    /// <summary>
    /// 强制置顶于某些ui folder之上
    /// </summary>
    public void ForceTopUIPanelDepth(UIPanel uiPanel, int nUITypeTarget)
    {
        // Places the panel one below the base of the band above nUITypeTarget. Example: for target
        // POPUP the next type is TIP, with base 200000, so the depth becomes 199999.
        if (null == uiPanel)
        {
            return;
        }

        int nTopDepth = GetUIPanelDepth(GetNextDepthUIType(nUITypeTarget));
        //层级强制置顶
        nTopDepth -= 1;
        uiPanel.depth = nTopDepth;
    }
    #endregion
    #region UIPanelDepthOperate

    /// <summary>
    /// 调整界面在UIRoot中的位置
    /// </summary>
    /// <param name="objUIPanel"></param>
    /// <param name="vPos"></param>
    private void UpdateUIPanelPos(GameObject objUIPanel, Vector3 vPos)
    {
        // Anchored widgets are reset after each move so they recompute against the new position. A
        // null panel is skipped in both steps.
        if (null != objUIPanel)
        {
            objUIPanel.transform.localPosition = vPos;
        }

        UpdateAnchors(objUIPanel);
    }

    /// <summary>
    /// 刷新锚点
    /// </summary>
    /// <param name="objUIPanel"></param>
    public void UpdateAnchors(GameObject objUIPanel)
    {
        if (null == objUIPanel)
        {
            return;
        }

        UIWidget[] arrayUIWidget = objUIPanel.GetComponentsInChildren<UIWidget>(true);

        if (null != arrayUIWidget)
        {
            foreach (var widget in arrayUIWidget)
            {
                if (widget.isAnchored)
                {
                    widget.ResetAndUpdateAnchors();
                }
            }
        }
    }

    /// <summary>
    /// 记录UIPanel打开的顺序信息
    /// </summary>
    /// <param name="uiName"></param>
    private void PushUIPanelToStack(CUIName uiName)
    {
        // Only PANEL and POPUP panels with a nonzero ID enter the stack. A panel already there is
        // moved to the top, so each ID appears once.
        if (null == uiName)
        {
            return;
        }

        if (UI_TYPE.UI_TYPE_PANEL != (UI_TYPE)uiName.nUIType
            && UI_TYPE.UI_TYPE_POPUP != (UI_TYPE)uiName.nUIType)
        {
            return;
        }

        switch (uiName.nUIID)
        {
            case 0:
                return;
            default:
                break;
        }

        if (lstUIPanelCallStack.Contains(uiName.nUIID))
        {
            lstUIPanelCallStack.Remove(uiName.nUIID);
        }
        lstUIPanelCallStack.Add(uiName.nUIID);
    }

    /// <summary>
    /// 弹出最近打开的界面
    /// </summary>
    public void PopTopUIPanel()
    {
        // Pops the panel whose ID is on top of the stack. If that panel no longer exists,
        // PopUIPanel(null) still prunes the stack and shows the next panel.
        bool bHadSavedUIPanel = lstUIPanelCallStack.Count > 0;
        if (!bHadSavedUIPanel)
        {
            return;
        }

        int nPopPanelID = lstUIPanelCallStack[lstUIPanelCallStack.Count - 1];
        PopUIPanel(GetUIPanelByID(nPopPanelID));
    }

    /// <summary>
    /// 获取界面栈界面数量
    /// </summary>
    /// <returns></returns>
    public int GetUIPanelStackCount()
    {
        return lstUIPanelCallStack.Count;
    }

    /// <summary>
    /// 弹出面板
    /// </summary>
    public void PopUIPanelByID(int nUIID)
    {
        PopUIPanel(GetUIPanelByID(nUIID));
    }

    /// <summary>
    /// 弹出面板
    /// </summary>
    public void PopUIPanel(GameObject objDestroy)
    {
        // Closing a non-null panel also clears the loading-indicator timer and hides the
        // indicator.
        if (null != objDestroy)
        {
            HidePanelLoadingPanel();
        }

        #region 清除引用失效的界面
        // IDs whose panels are gone are collected in a separate list first, because the stack
        // cannot change while it is being enumerated.
        List<int> lstNullRefUIPanelID = new List<int>();
        foreach (int nStackPanelID in lstUIPanelCallStack)
        {
            GameObject objPanelUI = GetUIPanelByID(nStackPanelID);
            if (null == objPanelUI)
            {
                lstNullRefUIPanelID.Add(nStackPanelID);
            }
        }
        foreach (int nRemovePanelID in lstNullRefUIPanelID)
        {
            lstUIPanelCallStack.Remove(nRemovePanelID);
        }
        #endregion

        // Taken after pruning and before the destroy. True means a live stacked panel existed, so
        // an empty stack afterwards calls for bringing the main HUD back.
        bool bHadSavedUIPanel = lstUIPanelCallStack.Count > 0;
        DestroyUI(objDestroy);

        if (0 >= lstUIPanelCallStack.Count)
        {
            #region Back HUD Panel
            if (bHadSavedUIPanel)
            {
                // If a PANEL-type request is still waiting in lstLoadToSceneUIPanel, that panel
                // will cover the screen, so the HUD is not reshown and the guide is not rechecked.
                bool bHUDTypeUILoading = false;
                foreach (int nLoadedPanel in lstLoadToSceneUIPanel)
                {
                    CUINameRegister uiNameRegister = GetUINameRegisterByID(nLoadedPanel);
                    if (null != uiNameRegister
                        && (int)UI_TYPE.UI_TYPE_PANEL == uiNameRegister.nUIType)
                    {
                        bHUDTypeUILoading = true;
                    }
                }

                if (!bHUDTypeUILoading)
                {
                    if (Singleton<CSceneManager>.singleton.IsInMainScene())
                    {
                        EventDispatcher.GameWorld.DispatchEvent("strShowMainHUDMainPanel");
                    }

                    CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
                }
            }
            #endregion

            return;
        }
        #region 强制显示最近一个打开的界面
        // Working down from the top, IDs without a panel are dropped until one with a panel is
        // found. That panel is shown with the pop flag, so ShowUIToScreen is not sent;
        // UpdateUIPanel is sent instead.
        while (0 < lstUIPanelCallStack.Count)
        {
            int nPanelID = lstUIPanelCallStack[lstUIPanelCallStack.Count - 1];
            GameObject objPanelUI = GetUIPanelByID(nPanelID);
            if (null != objPanelUI)
            {
                ShowUIByID(nPanelID, true);
                EventDispatcher.GameWorld.DispatchEvent("UpdateUIPanel", nPanelID, objPanelUI);
                break;
            }

            lstUIPanelCallStack.RemoveAt(lstUIPanelCallStack.Count - 1);
        }
        #endregion
    }

    /// <summary>
    /// 获取下一个Depth的Type（只对非HUD界面生效）
    /// </summary>
    /// <param name="nUIType"></param>
    /// <returns></returns>
    private int GetNextDepthUIType(int nUIType)
    {
        // Maps a type to the band just above it: FOLDER to PANEL, FOLDERHUD and PANEL to POPUP,
        // POPUP to TIP, TIP to TOP, and TOP to GUIDE. GUIDE and any other value give POPUP.
        if ((int)UI_TYPE.UI_TYPE_FOLDER == nUIType)
        {
            return (int)UI_TYPE.UI_TYPE_PANEL;
        }
        else if ((int)UI_TYPE.UI_TYPE_FOLDERHUD == nUIType)
        {
            return (int)UI_TYPE.UI_TYPE_POPUP;
        }
        else if ((int)UI_TYPE.UI_TYPE_PANEL == nUIType)
        {
            return (int)UI_TYPE.UI_TYPE_POPUP;
        }
        else if ((int)UI_TYPE.UI_TYPE_POPUP == nUIType)
        {
            return (int)UI_TYPE.UI_TYPE_TIP;
        }
        else if ((int)UI_TYPE.UI_TYPE_TIP == nUIType)
        {
            return (int)UI_TYPE.UI_TYPE_TOP;
        }
        else if ((int)UI_TYPE.UI_TYPE_TOP == nUIType)
        {
            return (int)UI_TYPE.UI_TYPE_GUIDE;
        }
        return (int)UI_TYPE.UI_TYPE_POPUP;
    }

    /// <summary>
    /// 获取指定Type的基础Depth（只对非HUD界面生效）
    /// </summary>
    /// <param name="nUIType"></param>
    /// <returns></returns>
    private int GetUIPanelDepth(int nUIType)
    {
        // Band bases: FOLDER 1000, POPUP 100000, TIP 200000, TOP 300000 and GUIDE 400000. PANEL,
        // FOLDERHUD and any other type get 10000.
        int nRet = 0;

        if ((int)UI_TYPE.UI_TYPE_FOLDER == nUIType)
        {
            nRet = 1000;
        }
        else if ((int)UI_TYPE.UI_TYPE_POPUP == nUIType)
        {
            nRet = 100000;
        }
        else if ((int)UI_TYPE.UI_TYPE_GUIDE == nUIType)
        {
            nRet = 400000;
        }
        else if ((int)UI_TYPE.UI_TYPE_TIP == nUIType)
        {
            nRet = 200000;
        }
        else if ((int)UI_TYPE.UI_TYPE_TOP == nUIType)
        {
            nRet = 300000;
        }
        else
        {
            nRet = 10000;
        }

        return nRet;
    }

    /// <summary>
    /// 获取下一个界面的可用Depth值（只对非HUD界面生效]
    /// </summary>
    /// <param name="nUIType"></param>
    /// <returns></returns>
    private int GetNextUIPanelDepth(int nUIType)
    {
        // Highest depth among loaded panels of the same type, starting from the band base, plus
        // 100. Example: PANEL panels at 10100 and 10300 give 10400, and with none loaded the first
        // PANEL gets 10100. Panels of other types do not count, even when their depth lies in this
        // band.
        int nBaseDepth = GetUIPanelDepth(nUIType);
        int nNextDepth = nBaseDepth;

        int nTypeSearchTag = nUIType;
        // FOLDERHUD panels share the PANEL band, so both sides of the comparison fold FOLDERHUD
        // into PANEL.
        if ((int)UI_TYPE.UI_TYPE_FOLDERHUD == nTypeSearchTag)
        {
            nTypeSearchTag = (int)UI_TYPE.UI_TYPE_PANEL;
        }

        foreach (var uiKvp in dictUIPanel)
        {
            GameObject objPanel = uiKvp.Value;
            if (null == objPanel)
            {
                continue;
            }

            CUIName uiName = objPanel.GetComponent<CUIName>();
            UIPanel uiPanel = objPanel.GetComponent<UIPanel>();

            if (null == uiName || null == uiPanel)
            {
                continue;
            }

            //type depth 一致检测 并初始化Depth
            int nTypeTag = uiName.nUIType;
            if ((int)UI_TYPE.UI_TYPE_FOLDERHUD == nTypeTag)
            {
                nTypeTag = (int)UI_TYPE.UI_TYPE_PANEL;
            }

            if (nTypeTag == nTypeSearchTag)
            {
                //高于基础值
                if (uiPanel.depth > nNextDepth)
                {
                    nNextDepth = uiPanel.depth;
                }
            }
        }

        return nNextDepth + CUIManager.DEFAULT_UIPANEL_DEPTH_STEP;
    }
    #endregion

    #region RecoverPanel

    /// <summary>
    /// Restores the panels recorded by SaveScenePanel once the main scene is back from fight,
    /// lowest depth first. A record that was shown at position zero goes through ShowUIByID. The
    /// rest only get their active state and position set, and a record whose panel is not loaded is
    /// skipped.
    /// </summary>
    public void RecoverScenePanel()
    {
        List<CUIRecoverPanel> recoverUIPanel = new List<CUIRecoverPanel>();
        foreach (var kvp in dictScenePanel)
        {
            if (null != kvp.Value)
            {
                recoverUIPanel.Add(kvp.Value);
            }
        }

        //对界面层级排序，层次靠下的先打开
        recoverUIPanel.Sort(SortUIPanelByDepth);

        foreach (var kvp in recoverUIPanel)
        {
            bool bShow = kvp.bShow;
            bool bDisablePos = kvp.bDisabelPos;
            if (bShow && !bDisablePos)
            {
                ShowUIByID(kvp.nUIID);
            }
            else
            {
                if (dictUIPanel.ContainsKey(kvp.nUIID))
                {
                    GameObject objPanel = dictUIPanel[kvp.nUIID];
                    if (null != objPanel)
                    {
                        if (bShow)
                        {
                            if (!objPanel.activeSelf)
                            {
                                objPanel.SetActive(true);
                            }
                        }
                        else
                        {
                            if (objPanel.activeSelf)
                            {
                                objPanel.SetActive(false);
                            }
                        }

                        if (bDisablePos)
                        {
                            UpdateUIPanelPos(objPanel, POS_PANEL_DISABLE_LOAD);
                        }
                        else
                        {
                            UpdateUIPanelPos(objPanel, Vector3.zero);
                        }
                    }
                }
            }
        }

        // Recovery data is used up here: the records and overrides are cleared, and the call stack
        // becomes the SaveScenePanel copy plus any IDs added since by CheckInRecoverScenePanel or
        // AddRecoverScenePanelByID.
        dictAdditionalNeedRecoverScenePanel.Clear();
        dictScenePanel.Clear();
        lstRecoverScenePanel.Clear();
        lstUIPanelCallStack.Clear();
        lstUIPanelCallStack.AddRange(lstRecoverUIPanelCallStack);
    }
    #region ClearPanel
    /// <summary>
    /// 排序Panel
    /// </summary>
    /// <param name="t1"></param>
    /// <param name="t2"></param>
    /// <returns></returns>
    public int SortUIPanelByDepth(CUIRecoverPanel t1, CUIRecoverPanel t2)
    {
        // Sorts ascending by saved depth. Equal depths have no defined order, since List.Sort is
        // not stable.
        if (t1.nDepth < t2.nDepth)
        {
            return -1;
        }
        if (t1.nDepth > t2.nDepth)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Drops saved records whose registered type is nUIType, and their entries in the call-stack
    /// copy, except for the listed IDs; a null list excepts none. IDs are gathered first because
    /// the dictionary cannot change during enumeration.
    /// </summary>
    public void ClearRecoverScenePanelByType(UI_TYPE nUIType, List<int> lstExceptUIPanelID)
    {
        List<int> lstClearUIID = new List<int>();

        foreach (var kvp in dictScenePanel)
        {
            CUIRecoverPanel recoverPanel = kvp.Value;
            if (null == recoverPanel)
            {
                continue;
            }

            if (null != lstExceptUIPanelID
                && lstExceptUIPanelID.Contains(recoverPanel.nUIID))
            {
                continue;
            }

            CUINameRegister uiNameRegister = GetUINameRegisterByID(recoverPanel.nUIID);
            if (null != uiNameRegister
                && (int)nUIType == uiNameRegister.nUIType)
            {
                lstClearUIID.Add(uiNameRegister.nUIID);
            }
        }

        foreach (int nUIID in lstClearUIID)
        {
            dictScenePanel.Remove(nUIID);
            lstRecoverUIPanelCallStack.Remove(nUIID);
        }
    }

    public void ClearRecoverScenePanelByType(UI_TYPE nUIType)
    {
        ClearRecoverScenePanelByType(nUIType, null);
    }

    /// <summary>
    /// Only the call-stack copy gets the ID; no recovery record is created for it.
    /// </summary>
    public void AddRecoverScenePanelByID(int nUIID)
    {
        lstRecoverUIPanelCallStack.Add(nUIID);
    }

    /// <summary>
    /// Marks the main HUD record to be shown on recovery, creating the record if none was saved.
    /// </summary>
    public void ResetHudRecoverScenePanel()
    {
        CUIManager.singleton.CheckInRecoverScenePanel(CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID, UI_RECOVER_SCENE_PANEL_TYPE.UI_RECOVER_SCENE_PANEL_TYPE_FORCE_SHOW);
    }

    /// <summary>
    /// Starts the recovery chain: it applies the recorded overrides, then reloads the saved panels
    /// one after another. Each reload ends with RecoverLoadUILoadEvent, whose handler starts the
    /// next one. RecoverAllUILoadEvent is sent when the list is empty; that is the name
    /// CSceneManager's load step is registered under.
    /// </summary>
    public void PreRecoverScenePanel()
    {
        foreach (var kvp in dictAdditionalNeedRecoverScenePanel)
        {
            CheckInRecoverScenePanel(kvp.Key, kvp.Value);
        }

        // Sorted by saved depth, ascending, so lower panels are reloaded first.
        lstRecoverScenePanel = new List<KeyValuePair<int, CUIRecoverPanel>>(dictScenePanel);
        lstRecoverScenePanel.Sort((KeyValuePair<int, CUIRecoverPanel> s1, KeyValuePair<int, CUIRecoverPanel> s2) =>
        {
            return s1.Value.nDepth.CompareTo(s2.Value.nDepth);
        });
        OnRecoverScenePanel();
    }

    public bool IsInRecoverScenePanel(int nUIID)
    {
        if (dictScenePanel.ContainsKey(nUIID))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 预记录需要额外恢复的界面ID
    /// </summary>
    /// <param name="nUIID"></param>
    /// <param name="nShowType"></param>
    public void RecordAdditionalNeedRecoverScenePanel(int nUIID, UI_RECOVER_SCENE_PANEL_TYPE nShowType)
    {
        if (dictAdditionalNeedRecoverScenePanel.ContainsKey(nUIID))
        {
            dictAdditionalNeedRecoverScenePanel[nUIID] = nShowType;
        }
        else
        {
            dictAdditionalNeedRecoverScenePanel.Add(nUIID, nShowType);
        }
    }

    /// <summary>
    /// True while any LoadUIPanel coroutine lies between TriggerLoadUIPanelStart and its end or
    /// error.
    /// </summary>
    public bool IsLoadingUI()
    {
        return 0 < setLoadingUI.Count;
    }

    public bool IsVisiableRecoverScenePanel(int nUIID)
    {
        if (dictScenePanel.ContainsKey(nUIID))
        {
            CUIRecoverPanel recoverPanel = dictScenePanel[nUIID];
            if (null != recoverPanel)
            {
                return recoverPanel.bShow;
            }
        }
        return false;
    }

    /// <summary>
    /// For an existing record, FORCE_SHOW marks it shown, FORCE_HIDE marks it hidden, and other
    /// types leave it unchanged. A missing record is created hidden unless the type is FORCE_SHOW.
    /// If the ID's type is PANEL or POPUP (unregistered IDs count as PANEL), the new record also
    /// gets the next free depth and joins the call-stack copy.
    /// </summary>
    public void CheckInRecoverScenePanel(int nUIID, UI_RECOVER_SCENE_PANEL_TYPE nShowType)
    {
        if (dictScenePanel.ContainsKey(nUIID))
        {
            CUIRecoverPanel recoverPanel = dictScenePanel[nUIID];
            if (null != recoverPanel)
            {
                if (UI_RECOVER_SCENE_PANEL_TYPE.UI_RECOVER_SCENE_PANEL_TYPE_FORCE_SHOW == nShowType)
                {
                    recoverPanel.bShow = true;
                }
                else
                {
                    if (UI_RECOVER_SCENE_PANEL_TYPE.UI_RECOVER_SCENE_PANEL_TYPE_FORCE_HIDE == nShowType)
                    {
                        recoverPanel.bShow = false;
                    }
                }
            }
        }
        else
        {
            CUIRecoverPanel recoverPanel = new CUIRecoverPanel();
            recoverPanel.nUIID = nUIID;
            recoverPanel.nDepth = 0;
            if (UI_RECOVER_SCENE_PANEL_TYPE.UI_RECOVER_SCENE_PANEL_TYPE_FORCE_SHOW == nShowType)
            {
                recoverPanel.bShow = true;
            }
            else
            {
                recoverPanel.bShow = false;
            }
            dictScenePanel[nUIID] = recoverPanel;

            int nUIType = GetUITypeByID(nUIID);
            if ((int)UI_TYPE.UI_TYPE_PANEL == nUIType
                || (int)UI_TYPE.UI_TYPE_POPUP == nUIType)
            {
                recoverPanel.nDepth = GetNextUIPanelDepth(nUIType);
                lstRecoverUIPanelCallStack.Add(nUIID);
            }

        }
    }

    /// <summary>
    /// Takes one record off the front per call. OnRecoverLoadUIComplete keeps the chain going by
    /// calling this again each time RecoverLoadUILoadEvent arrives.
    /// </summary>
    private void OnRecoverScenePanel()
    {
        if (0 >= lstRecoverScenePanel.Count)
        {
            EventDispatcher.GameWorld.DispatchEvent("RecoverAllUILoadEvent", "RecoverAllUILoadEvent");
            return;
        }

        KeyValuePair<int, CUIRecoverPanel> kvp = lstRecoverScenePanel[0];
        lstRecoverScenePanel.RemoveAt(0);

        int nUIID = kvp.Key;
        RecoverLoadUIPanelToScene(nUIID);
    }

    #endregion

    #endregion
    #region UIInfo

    /// <summary>
    /// 注册节点名称信息
    /// </summary>
    /// <param name="nUIID"></param>
    /// <param name="nUIType"></param>
    /// <param name="strUIName"></param>
    public void RegisterUIName(int nUIID, int nUIType, string strUIName)
    {
        // A repeated ID is logged, and the existing record's type and name are overwritten, so the
        // last registration wins.
        if (dictUINameRegister.ContainsKey(nUIID))
        {
            Debug.LogError("UIID Repeat:" + nUIID);
            CUINameRegister uiRegiste1 = dictUINameRegister[nUIID];
            uiRegiste1.nUIType = nUIType;
            uiRegiste1.strUIName = strUIName;
            return;
        }

        CUINameRegister uiRegiste2 = new CUINameRegister();
        uiRegiste2.nUIID = nUIID;
        uiRegiste2.nUIType = nUIType;
        uiRegiste2.strUIName = strUIName;
        dictUINameRegister[nUIID] = uiRegiste2;
    }

    /// <summary>
    /// 获取UI节点信息
    /// </summary>
    /// <param name="nID"></param>
    /// <returns></returns>
    public CUINameRegister GetUINameRegisterByID(int nID)
    {
        if (dictUINameRegister.ContainsKey(nID))
        {
            return dictUINameRegister[nID];
        }
        return null;
    }

    /// <summary>
    /// 获取UIType
    /// </summary>
    /// <param name="nID"></param>
    /// <returns></returns>
    public int GetUITypeByID(int nID)
    {
        // Unregistered IDs report PANEL.
        CUINameRegister uiNameRegister = GetUINameRegisterByID(nID);
        if (null != uiNameRegister)
        {
            return uiNameRegister.nUIType;
        }
        return (int)UI_TYPE.UI_TYPE_PANEL;
    }

    /// <summary>
    /// 获取界面类型
    /// </summary>
    /// <param name="goUIPanel"></param>
    /// <returns></returns>
    public int GetUITypeByPanel(GameObject goUIPanel)
    {
        // A GameObject without CUIName reports PANEL, the same fallback GetUITypeByID uses.
        CUIName uiName = goUIPanel.GetComponent<CUIName>();

        if (null != uiName)
        {
            return uiName.nUIType;
        }

        return (int)UI_TYPE.UI_TYPE_PANEL;
    }
    #endregion

    #region Load
    /// <summary>
    /// 加载界面到UIRoot上
    /// </summary>
    /// <param name="nUIID"></param>
    public void LoadUIPanelToScene(int nUIID)
    {
        // Unmarking a pending tip destroy lets a tip reopened by the same click survive
        // OnUIPostfixClick.
        ClearTipUIPanelDestroy(nUIID);

        nLastLoadUIPanelID = nUIID;
        // Remove then Add moves a repeated request to the back of the queue instead of adding it
        // twice.
        lstLoadToSceneUIPanel.Remove(nUIID);
        lstLoadToSceneUIPanel.Add(nUIID);
    }
    /// <summary>
    /// Delayed load: the panel is loaded off screen and stays there until DelayLoadUIPanelDone is
    /// called with its ID.
    /// </summary>
    public void DelayLoadUIPanelToScene(int nUIID)
    {
        ClearTipUIPanelDestroy(nUIID);

        nLastLoadUIPanelID = nUIID;
        lstDelayLoadToSceneUIPanel.Remove(nUIID);
        lstDelayLoadToSceneUIPanel.Add(nUIID);
    }
    /// <summary>
    /// Preload: the panel is loaded off screen and reported with PreLoadUIComplete; nothing here
    /// brings it on screen.
    /// </summary>
    public void PreLoadUIPanelToScene(int nUIID)
    {
        ClearTipUIPanelDestroy(nUIID);

        nLastLoadUIPanelID = nUIID;
        lstPreLoadToSceneUIPanel.Remove(nUIID);
        lstPreLoadToSceneUIPanel.Add(nUIID);
    }

    /// <summary>
    /// A panel that is still loaded is reactivated off screen and reported at once. Otherwise the
    /// ID is queued for an invisible load that reports with the same RecoverLoadUILoadEvent.
    /// </summary>
    public void RecoverLoadUIPanelToScene(int nUIID)
    {
        GameObject objUIPanel = GetUIPanelByID(nUIID);
        if (null != objUIPanel)
        {
            if (!objUIPanel.activeSelf)
            {
                objUIPanel.SetActive(true);
            }
            UpdateUIPanelPos(objUIPanel, POS_PANEL_DISABLE_LOAD);

            EventDispatcher.GameWorld.DispatchEvent("LoadUIComplete", nUIID, objUIPanel, 0);
            if (CGameApp.singleton.IsInitLua())
            {
            }
            // Dispatched synchronously, so OnRecoverLoadUIComplete moves on to the next record
            // inside this call.
            EventDispatcher.GameWorld.DispatchEvent("RecoverLoadUILoadEvent", nUIID, objUIPanel);
        }
        else
        {
            lstRecoverLoadToSceneUIPanel.Remove(nUIID);
            lstRecoverLoadToSceneUIPanel.Add(nUIID);
        }
    }

    /// <summary>
    /// 加载特效到UIRoot上
    /// </summary>
    /// <param name="strUIPath"></param>
    public int LoadUIEffectToScene(string strEffectName)
    {
        return LoadUIEffectToScene(null, strEffectName, true);
    }

    /// <summary>
    /// Queues an effect request and returns its number. LoadUIEffectComplete carries the number
    /// back so the caller can match the result; for example, the fourth request made gets 3.
    /// </summary>
    public int LoadUIEffectToScene(GameObject goParent, string strEffectName, bool bTop)
    {
        int nEffecLoadNumber = nUIEffecLoadNumber++;
        nEffecLoadNumber = nEffecLoadNumber % 2100000000;

        CUIEffectLoad effectLoad = new CUIEffectLoad();
        effectLoad.goParent = goParent;
        effectLoad.strUIEffectName = strEffectName;
        effectLoad.bTop = bTop;
        effectLoad.nLoadNumber = nEffecLoadNumber;

        lstLoadUIEffectToScene.Add(effectLoad);

        return nEffecLoadNumber;
    }

    /// <summary>
    /// 检测待UI载入队列并执行UI载入
    /// </summary>
    private void OnCheckAndLoadUIPanel()
    {
        // Starts at most one load per frame. A non-empty queue holds back the ones after it until
        // it is empty, in the order normal load, delay, preload, recover, then effects.
        if (0 < lstLoadToSceneUIPanel.Count)
        {
            int nLoadBuffUIID = lstLoadToSceneUIPanel[0];
            lstLoadToSceneUIPanel.RemoveAt(0);
            OnLoadUIPanel(nLoadBuffUIID, true);
            return;
        }

        if (0 < lstDelayLoadToSceneUIPanel.Count)
        {
            int nDelayLoadBuffUIID = lstDelayLoadToSceneUIPanel[0];
            lstDelayLoadToSceneUIPanel.RemoveAt(0);
            OnLoadUIPanel(nDelayLoadBuffUIID, true, true, "DelayLoadUIComplete");
            return;
        }

        if (0 < lstPreLoadToSceneUIPanel.Count)
        {
            int nPreLoadBuffUIID = lstPreLoadToSceneUIPanel[0];
            lstPreLoadToSceneUIPanel.RemoveAt(0);
            OnLoadUIPanel(nPreLoadBuffUIID, false, false, "PreLoadUIComplete");
            return;
        }

        if (0 < lstRecoverLoadToSceneUIPanel.Count)
        {
            int nRecoverLoadBuffUIID = lstRecoverLoadToSceneUIPanel[0];
            lstRecoverLoadToSceneUIPanel.RemoveAt(0);
            OnLoadUIPanel(nRecoverLoadBuffUIID, false, false, "RecoverLoadUILoadEvent");
            return;
        }

        if (0 < lstLoadUIEffectToScene.Count)
        {
            CUIEffectLoad effectLoad = lstLoadUIEffectToScene[0];
            lstLoadUIEffectToScene.RemoveAt(0);
            OnLoadUIEffect(effectLoad);
            return;
        }
    }

    /// <summary>
    /// Runs on every 60th frame, and not in the loading scene. Common atlases and the default font
    /// stay. Entries unused for more than 30 seconds are removed. Of the rest, the first
    /// nResCacheLimit in enumeration order stay and the others are removed. Example: with limit 2
    /// and five recent entries, two are kept and three removed.
    /// </summary>
    private void OnCheckResInfOutDate()
    {
        if (0 != Time.frameCount % CUIManager.DEFAULT_UPDATE_FRAME_RATE)
        {
            return;
        }

        //在加载场景中忽略
        if (Singleton<CSceneManager>.singleton.IsInLoadingScene())
        {
            return;
        }

        float fTime = Time.time;
        List<string> lstRemoveResInfo = new List<string>();
        List<string> lstWillRemoveResInfo = new List<string>();

        foreach (var kvp in dictResInfo)
        {
            CUIResInfo resInfo = kvp.Value;
            if (resInfo.strResName.IndexOf("UICommon") == 0)
            {
                continue;
            }

            if (resInfo.strResName.IndexOf(FONT_DEFAULT_NAME) == 0)
            {
                continue;
            }

            // fTime is refreshed whenever LoadUIPanel reuses the entry for a label, sprite or
            // popup list.
            if (fTime - resInfo.fTime > CUIManager.MAX_UIRESIFNO_CACHE_TIME)
            {
                lstRemoveResInfo.Add(kvp.Key);
                continue;
            }
            lstWillRemoveResInfo.Add(kvp.Key);
        }

        if (lstWillRemoveResInfo.Count > nResCacheLimit)
        {
            lstWillRemoveResInfo.RemoveRange(0, nResCacheLimit);
            foreach (var resKey in lstWillRemoveResInfo)
            {
                lstRemoveResInfo.Add(resKey);
            }
        }

        int nCountAccessResInfoClean = lstRemoveResInfo.Count;
        for (int nDoingCleanCount = 0; nDoingCleanCount < nCountAccessResInfoClean;
            ++nDoingCleanCount)
        {
            dictResInfo.Remove(lstRemoveResInfo[nDoingCleanCount]);
        }
    }

    /// <summary>
    /// 加载界面
    /// </summary>
    /// <param name="nUIID"></param>
    private void OnLoadUIPanel(int nUIID, bool bVisiable, bool bDelaye = false, string strCompleteEvent = "")
    {
        // Unregistered IDs are dropped without a load or an event.
        CUINameRegister uiNameRegister = GetUINameRegisterByID(nUIID);
        if (null == uiNameRegister)
        {
            return;
        }

        //加载界面信息
        StartCoroutine(LoadUIPanel(uiNameRegister, bVisiable, bDelaye, strCompleteEvent));
    }

    private void OnLoadUIEffect(CUIEffectLoad effectLoad)
    {
        StartCoroutine(LoadUIEffect(effectLoad));
    }
    #endregion

    #region BaseGetUIPanel

    /// <summary>
    /// 获取界面
    /// </summary>
    /// <param name="nID"></param>
    /// <returns></returns>
    public GameObject GetUIPanelByID(int nID)
    {
        if (dictUIPanel.ContainsKey(nID))
        {
            return dictUIPanel[nID];
        }
        return null;
    }

    public int GetUIPanelDepthByID(int nID)
    {
        GameObject objUIPanel = GetUIPanelByID(nID);
        if (null != objUIPanel)
        {
            UIPanel uiPanel = objUIPanel.GetComponent<UIPanel>();
            if (null != uiPanel)
            {
                return uiPanel.depth;
            }
        }
        return 0;
    }

    /// <summary>
    /// 检测界面是否显示
    /// </summary>
    /// <param name="nID"></param>
    /// <returns></returns>
    public bool IsUIPanelVisiableByID(int nID)
    {
        GameObject objUIPanel = GetUIPanelByID(nID);
        // A panel that is active but parked away from position zero counts as not visible.
        if (null != objUIPanel && objUIPanel.activeSelf && Vector3.zero == objUIPanel.transform.localPosition)
        {
            return true;
        }
        return false;
    }
    #endregion
    #region BaseDestroyUI

    /// <summary>
    /// 检查界面是否存在
    /// </summary>
    /// <param name="nUIType"></param>
    /// <returns></returns>
    public bool IsExistUIByType(UI_TYPE nUIType)
    {
        foreach (var uiKvp in dictUIPanel)
        {
            GameObject objPanel = uiKvp.Value;
            if (null == objPanel)
            {
                continue;
            }

            CUIName uiName = objPanel.GetComponent<CUIName>();
            if (null == uiName)
            {
                continue;
            }

            if (uiName.nUIType == (int)nUIType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Unlike IsExistUIByType, this skips inactive panels; active panels parked off screen still
    /// count.
    /// </summary>
    private bool IsExistVisiableUIByType(UI_TYPE nUIType)
    {
        foreach (var uiKvp in dictUIPanel)
        {
            GameObject objPanel = uiKvp.Value;
            if (null == objPanel)
            {
                continue;
            }

            if (!objPanel.activeSelf)
            {
                continue;
            }

            CUIName uiName = objPanel.GetComponent<CUIName>();
            if (null == uiName)
            {
                continue;
            }

            if (uiName.nUIType == (int)nUIType)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Marks every loaded TIP panel except objExcept; the set keeps each panel from being marked
    /// twice.
    /// </summary>
    private void RecordTipUIPanelDestroy(GameObject objExcept)
    {
        foreach (var uiKvp in dictUIPanel)
        {
            GameObject objPanel = uiKvp.Value;
            if (null == objPanel)
            {
                continue;
            }

            if (null != objExcept
                && objPanel.GetInstanceID() == objExcept.GetInstanceID())
            {
                continue;
            }

            CUIName uiName = objPanel.GetComponent<CUIName>();
            if (null == uiName)
            {
                continue;
            }

            if ((int)UI_TYPE.UI_TYPE_TIP == uiName.nUIType
                && !setTipUIPanelDestroy.Contains(uiKvp.Key))
            {
                setTipUIPanelDestroy.Add(uiKvp.Key);
            }
        }
    }

    private void ClearTipUIPanelDestroy(int nUIPanelID)
    {
        if (setTipUIPanelDestroy.Contains(nUIPanelID))
        {
            setTipUIPanelDestroy.Remove(nUIPanelID);
        }
    }

    /// <summary>
    /// 隐藏指定节点
    /// </summary>
    /// <param name="nUIType"></param>
    public void HideUIByType(UI_TYPE nUIType, GameObject objExcept)
    {
        // objExcept must be non-null. If it has no CUIName, the excepted ID is 0.
        int nUIIDExcept = 0;

        CUIName uiName = objExcept.GetComponent<CUIName>();
        if (null != uiName)
        {
            nUIIDExcept = uiName.nUIID;
        }

        HideUIByType(nUIType, nUIIDExcept);
    }

    /// <summary>
    /// 隐藏指定节点
    /// </summary>
    /// <param name="nUIType"></param>
    public void HideUIByType(UI_TYPE nUIType, int nUIIDExcept)
    {
        List<int> lstExceptUIPanelID = new List<int>();
        lstExceptUIPanelID.Add(nUIIDExcept);

        HideUIByType(nUIType, lstExceptUIPanelID);
    }

    /// <summary>
    /// 隐藏指定节点
    /// </summary>
    /// <param name="nUIType"></param>
    /// <param name="lstExceptUIPanelID"></param>
    public void HideUIByType(UI_TYPE nUIType, List<int> lstExceptUIPanelID)
    {
        List<int> lstHideUIID = new List<int>();

        foreach (var uiKvp in dictUIPanel)
        {
            GameObject objPanel = uiKvp.Value;
            if (null == objPanel)
            {
                continue;
            }

            CUIName uiName = objPanel.GetComponent<CUIName>();
            if (null == uiName)
            {
                continue;
            }

            if (uiName.nUIType != (int)nUIType)
            {
                continue;
            }

            if (null != lstExceptUIPanelID
                && lstExceptUIPanelID.Contains(uiName.nUIID))
            {
                continue;
            }

            lstHideUIID.Add(uiKvp.Key);
        }

        foreach (var nHideUIID in lstHideUIID)
        {
            HideUIByID(nHideUIID);
        }
    }

    public void DestroyUIByType(UI_TYPE nUIType, GameObject objExcept)
    {
        int nUIIDExcept = 0;

        CUIName uiName = objExcept.GetComponent<CUIName>();
        if (null != uiName)
        {
            nUIIDExcept = uiName.nUIID;
        }

        DestroyUIByType(nUIType, nUIIDExcept);
    }

    /// <summary>
    /// 销毁指定节点
    /// </summary>
    /// <param name="nUIType"></param>
    /// <param name="nUIIDExcept"></param>
    public void DestroyUIByType(UI_TYPE nUIType, int nUIIDExcept)
    {
        List<int> lstExceptUIPanelID = new List<int>();
        lstExceptUIPanelID.Add(nUIIDExcept);

        DestroyUIByType(nUIType, lstExceptUIPanelID);
    }

    /// <summary>
    /// IDs are gathered first and destroyed after the loop, because DestroyUIByID removes entries
    /// from dictUIPanel. Matching recovery records are dropped as well, so a destroyed type does
    /// not come back after a fight scene.
    /// </summary>
    public void DestroyUIByType(UI_TYPE nUIType, List<int> lstExceptUIPanelID)
    {
        List<int> lstDestroyUIID = new List<int>();

        foreach (var uiKvp in dictUIPanel)
        {
            GameObject objPanel = uiKvp.Value;
            if (null == objPanel)
            {
                continue;
            }

            CUIName uiName = objPanel.GetComponent<CUIName>();
            if (null == uiName)
            {
                continue;
            }

            if (uiName.nUIType != (int)nUIType)
            {
                continue;
            }

            if (null != lstExceptUIPanelID
                && lstExceptUIPanelID.Contains(uiName.nUIID))
            {
                continue;
            }

            lstDestroyUIID.Add(uiKvp.Key);
        }

        foreach (var nDestroyUIID in lstDestroyUIID)
        {
            DestroyUIByID(nDestroyUIID);
        }

        ClearRecoverScenePanelByType(nUIType, lstExceptUIPanelID);
    }

    /// <summary>
    /// 直接销毁界面
    /// </summary>
    /// <param name="objDestroy"></param>
    /// <param name="bImmediate"></param>
    public void DestroyUI(GameObject objDestroy, bool bImmediate = false)
    {
        // An object that dictUIPanel does not hold under its ID, with or without CUIName, is
        // destroyed directly instead.
        if (null == objDestroy)
        {
            return;
        }

        CUIName uiName = objDestroy.GetComponent<CUIName>();
        if (null == uiName)
        {
            if (bImmediate)
            {
                NGUITools.DestroyImmediate(objDestroy);
            }
            else
            {
                NGUITools.Destroy(objDestroy);
            }
            return;
        }

        if (!DestroyUIByID(uiName.nUIID, bImmediate))
        {
            if (bImmediate)
            {
                NGUITools.DestroyImmediate(objDestroy);
            }
            else
            {
                NGUITools.Destroy(objDestroy);
            }
        }
    }

    /// <summary>
    /// 销毁界面
    /// </summary>
    /// <param name="nUIID"></param>
    /// <param name="bImmediate">立即销毁，对于在对象控制器上触发的事件，不要使用该参数</param>
    public bool DestroyUIByID(int nUIID, bool bImmediate = false)
    {
        // Returns false when the ID is unknown or its entry is null; a null entry stays in the
        // dictionary.
        if (dictUIPanel.ContainsKey(nUIID))
        {
            #region 销毁界面
            GameObject objUIPanel = dictUIPanel[nUIID];
            if(null == objUIPanel)
            {
                return false;
            }

            // TIP and GUIDE destroys do not count towards the memory unload below.
            CUIName uiNameCurPanel = objUIPanel.GetComponent<CUIName>();
            if (null != uiNameCurPanel
                && UI_TYPE.UI_TYPE_TIP != (UI_TYPE)uiNameCurPanel.nUIType
                && UI_TYPE.UI_TYPE_GUIDE != (UI_TYPE)uiNameCurPanel.nUIType)
            {
                ++nUIPanelDestroyCount;
            }

            if (bImmediate)
            {
                NGUITools.DestroyImmediate(objUIPanel);
            }
            else
            {
                NGUITools.Destroy(objUIPanel);
            }
            // DestroyUIPanel is dispatched after the entry is gone, so its handlers already see
            // the panel as absent.
            dictUIPanel.Remove(nUIID);
            EventDispatcher.GameWorld.DispatchEvent("DestroyUIPanel", nUIID);
            #endregion

            #region 移除界面栈中的Panel
            // Only the topmost occurrence is removed; PushUIPanelToStack keeps each ID in the
            // stack once.
            for (int nStackCheck = lstUIPanelCallStack.Count - 1; nStackCheck >= 0; --nStackCheck)
            {
                if (lstUIPanelCallStack[nStackCheck] == nUIID)
                {
                    lstUIPanelCallStack.RemoveAt(nStackCheck);
                    break;
                }
            }
            #endregion

            #region 检查新手引导面板
            CNewbieGuideManager.singleton.CheckNewbieGuideSoftRollBack();
            CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
            #endregion

            #region 执行逻辑回收
            // Every nUIPanelDestroyLimit counted destroys, a memory unload is attempted and the
            // count restarts. Example: with limit 6 at normal definition, the sixth counted
            // destroy triggers it.
            if (0 != nUIPanelDestroyCount
                && nUIPanelDestroyCount >= nUIPanelDestroyLimit)
            {
                nUIPanelDestroyCount = 0;
                CGameApp.singleton.TryToUnloadMemory();
            }
            #endregion

            return true;
        }
        return false;
    }

    /// <summary>
    /// 延迟加载面板:界面提出此调用方式，避免在界面上做延迟运算时重复Instantiate
    /// </summary>
    /// <param name="nUIID"></param>
    public void DelayLoadUIPanelDone(int nUIID)
    {
        // The ID reaches Update through the DelayLoadUICallBack handler, which ignores 0; the
        // panel is then moved on screen on the next Update.
        EventDispatcher.GameWorld.DispatchEvent("DelayLoadUICallBack", nUIID);
    }

    /// <summary>
    /// 触发事件
    /// </summary>
    /// <param name="nUIID"></param>
    public void DispatchEvent(string strEvent)
    {
        EventDispatcher.GameWorld.DispatchEvent(strEvent);
    }

    /// <summary>
    /// 激活界面
    /// </summary>
    /// <param name="nUIID"></param>
    public void ShowUIByID(int nUIID)
    {
        //直接激活界面不进行堆栈操作
        ShowUIByID(nUIID, false);
    }

    /// <summary>
    /// 激活界面
    /// </summary>
    /// <param name="nUIID"></param>
    /// <param name="bPopUIPanel">是否垃圾界面回收界面激活</param>
    public void ShowUIByID(int nUIID, bool bPopUIPanel)
    {
        // Missing and null entries are ignored. The panel is activated and moved to position zero,
        // and when bPopUIPanel is false, ShowUIToScreen is dispatched.
        if (!dictUIPanel.ContainsKey(nUIID))
        {
            return;
        }

        GameObject objUIPanel = dictUIPanel[nUIID];
        if (null == objUIPanel)
        {
            return;
        }

        if (!objUIPanel.activeSelf)
        {
            objUIPanel.SetActive(true);
        }
        UpdateUIPanelPos(objUIPanel, Vector3.zero);

        if (!bPopUIPanel)
        {
            EventDispatcher.GameWorld.DispatchEvent("ShowUIToScreen", nUIID);
        }

        // The newbie guide widget is rechecked for every panel except the guide panel itself and
        // the loading indicator.
        switch (nUIID)
        {
            case CUIIDDefine.UI_NEWBIE_GUIDE_PANEL_ID:
                break;
            case CUIIDDefine.UI_COMMON_PANEL_LOADING_PANEL_ID:
                break;
            default:
                CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
                break;
        }
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    /// <param name="nUIID"></param>
    public bool HideUIByID(int nUIID)
    {
        // Returns true for any known ID, even when the entry is null and nothing was hidden.
        if (dictUIPanel.ContainsKey(nUIID))
        {
            GameObject objUIPanel = dictUIPanel[nUIID];
            if (null != objUIPanel)
            {
                objUIPanel.gameObject.SetActive(false);
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Falls back to deactivating the object directly when it has no CUIName or its ID is not in
    /// dictUIPanel.
    /// </summary>
    public void HideUI(GameObject objPanel)
    {
        if (null == objPanel)
        {
            return;
        }

        CUIName uiName = objPanel.GetComponent<CUIName>();
        if (null == uiName)
        {
            objPanel.gameObject.SetActive(false);
            return;
        }

        if (!HideUIByID(uiName.nUIID))
        {
            objPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 隐藏所有界面
    /// </summary>
    public void HideAllUI()
    {
        foreach (var uiKvp in dictUIPanel)
        {
            if (null != uiKvp.Value)
            {
                uiKvp.Value.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 销毁所有界面
    /// </summary>
    public void DestroyAllUI()
    {
        // Stopping all coroutines aborts loads in progress, which is why setLoadingUI is cleared
        // below; otherwise their IDs would block later loads of the same panels.
        StopAllCoroutines();

        foreach (var uiKvp in dictUIPanel)
        {
            Destroy(uiKvp.Value);
        }

        nLastLoadUIPanelID = 0;
        nCompleteLoadUIPanelID = 0;
        nCompletePreLoadUIPanelID = 0;
        nCompleteDelayLoadUIPanelID = 0;
        setLoadingUI.Clear();
        dictUIInfo.Clear();
        // The scene recovery records are left alone, so panels saved by SaveScenePanel can still
        // be rebuilt after the loading scene.
        lstLoadToSceneUIPanel.Clear();
        lstDelayLoadToSceneUIPanel.Clear();
        lstPreLoadToSceneUIPanel.Clear();
        dictUIPanel.Clear();
        lstUIPanelCallStack.Clear();

        // Cached fonts and atlases are dropped, except common atlases and the default font.
        List<string> lstDestroyResInfo = new List<string>();
        foreach (var resKvp in dictResInfo)
        {
            CUIResInfo resInfo = resKvp.Value;
            if (resInfo.strResName.IndexOf("UICommon") == 0)
            {
                continue;
            }

            if (resInfo.strResName.IndexOf(FONT_DEFAULT_NAME) == 0)
            {
                continue;
            }

            lstDestroyResInfo.Add(resKvp.Key);
        }
        foreach (var resKey in lstDestroyResInfo)
        {
            dictResInfo.Remove(resKey);
        }


        dictUIEffectInfo.Clear();
        dictUIEffectHit.Clear();
        // The effect root is replaced rather than emptied, so every effect instantiated under it
        // goes with it.
        if (null != objUIRootUIEffect)
        {
            Destroy(objUIRootUIEffect);
            objUIRootUIEffect = NGUITools.AddChild(objUIRoot);
            objUIRootUIEffect.name = "UIEffectRoot";
            objUIRootUIEffect.transform.localPosition = POS_PANEL_DISABLE_LOAD;
        }
    }

    /// <summary>
    /// 获取节点路径相对于指定节点
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="child"></param>
    /// <returns></returns>
    private string GetPath(GameObject parent, GameObject child)
    {
        // Builds the path from just below parent down to child, leaving parent out. Example: a
        // parent P whose child Bg holds Fx gives Bg/Fx. With a null parent, the path runs up to
        // the scene root.
        if (null == child)
        {
            return string.Empty;
        }

        string strGameObjectPath = child.name;
        Transform tranCur = child.transform;

        while (null != tranCur)
        {
            tranCur = tranCur.parent;
            if (null == tranCur || null == tranCur.gameObject)
            {
                break;
            }
            if (null != parent && tranCur.gameObject.GetInstanceID() == parent.GetInstanceID())
            {
                break;
            }
            strGameObjectPath = tranCur.gameObject.name + "/" + strGameObjectPath;
        }

        return strGameObjectPath;
    }
    /// <summary>
    /// 界面AB包根节点上的MonoBehaviour不支持IEnumerator
    /// </summary>
    /// <param name="uiNameRegister"></param>
    /// <returns></returns>
    private IEnumerator LoadUIPanel(CUINameRegister uiNameRegister, bool bVisiable, bool bDelaye, string strCompleteEvent)
    {
        // Loads one registered panel. An already loaded panel is only repositioned and reported.
        // Otherwise the prefab, fonts, atlases, textures and effects are fetched in turn, each
        // download a yield, before the panel is parented under the UI root, given its reserved
        // depth, recorded and reported. bVisiable means shown on the next Update, bDelaye means
        // off screen until DelayLoadUIPanelDone, and neither means off screen.
        if (null == uiNameRegister)
        {
            yield break;
        }

        int nUIID = uiNameRegister.nUIID;
        int nUIType = uiNameRegister.nUIType;
        string strUIName = uiNameRegister.strUIName;
        GameObject objCurUIPanel = GetUIPanelByID(nUIID);

        #region 如果界面已经加载过
        if (null != objCurUIPanel)
        {
            // Delayed reuse starts the loading-indicator timer, so the indicator appears if
            // DelayLoadUIPanelDone takes more than 0.25 seconds to arrive.
            if (bDelaye)
            {
                RecordTimeOpenPanelReq();

                if (!objCurUIPanel.activeSelf)
                {
                    objCurUIPanel.SetActive(true);
                }
                UpdateUIPanelPos(objCurUIPanel, POS_PANEL_DISABLE_LOAD);
                ResetUIPanelType(objCurUIPanel);
                TopUIPanelDepth(objCurUIPanel);

                // The last argument of LoadUIComplete is 1 for a delayed load and 0 otherwise.
                EventDispatcher.GameWorld.DispatchEvent("LoadUIComplete", nUIID, objCurUIPanel, 1);
                if (CGameApp.singleton.IsInitLua())
                {
                }
                EventDispatcher.GameWorld.DispatchEvent("DelayLoadUIComplete", nUIID, objCurUIPanel);
            }
            else
            {
                // Visible reuse is shown, re-topped and reported in the same frame, not through
                // Update's nCompleteLoadUIPanelID.
                if (bVisiable)
                {
                    if (!objCurUIPanel.activeSelf)
                    {
                        objCurUIPanel.SetActive(true);
                    }
                    UpdateUIPanelPos(objCurUIPanel, Vector3.zero);
                    ResetUIPanelType(objCurUIPanel);
                    TopUIPanelDepth(objCurUIPanel);

                    EventDispatcher.GameWorld.DispatchEvent("LoadUIComplete", nUIID, objCurUIPanel, 0);
                
                
                    if (CGameApp.singleton.IsInitLua())
                    {
                    }
                    EventDispatcher.GameWorld.DispatchEvent("ShowUIToScreen", nUIID);
                    CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
                }
                else
                {
                    if (!objCurUIPanel.activeSelf)
                    {
                        objCurUIPanel.SetActive(true);
                    }
                    UpdateUIPanelPos(objCurUIPanel, POS_PANEL_DISABLE_LOAD);
                    ResetUIPanelType(objCurUIPanel);
                    TopUIPanelDepth(objCurUIPanel);

                    EventDispatcher.GameWorld.DispatchEvent("LoadUIComplete", nUIID, objCurUIPanel, 0);
                    if (CGameApp.singleton.IsInitLua())
                    {
                    }
                    EventDispatcher.GameWorld.DispatchEvent("PreLoadUIComplete", nUIID, objCurUIPanel);
                }
            }

            yield break;
        }
        #endregion

        #region 是否已经触发过加载
        // A second request for an ID that is already downloading is dropped; the running load
        // serves it.
        if (setLoadingUI.Contains(nUIID))
        {
            yield break;
        }
        #endregion

        #region 计算界面Depth
        // Depth is reserved before the first yield: the next free depth in the band, plus 100 for
        // each other same-band panel still loading. Example: PANEL panels up to 10200 and one
        // other PANEL loading give 10400, so loads running in parallel do not land on the same
        // depth.
        int nFolderDepth = GetNextUIPanelDepth(nUIType);
        foreach (var loadUIID in setLoadingUI)
        {
            int nTypeTag = GetUITypeByID(loadUIID);
            if ((int)UI_TYPE.UI_TYPE_FOLDERHUD == nTypeTag)
            {
                nTypeTag = (int)UI_TYPE.UI_TYPE_PANEL;
            }

            int nUITypeSearchTag = nUIType;
            if ((int)UI_TYPE.UI_TYPE_FOLDERHUD == nUITypeSearchTag)
            {
                nUITypeSearchTag = (int)UI_TYPE.UI_TYPE_PANEL;
            }
            if (nTypeTag == nUITypeSearchTag)
            {
                nFolderDepth += CUIManager.DEFAULT_UIPANEL_DEPTH_STEP;
            }
        }
        #endregion

        TriggerLoadUIPanelStart(nUIID);

        GameObject objUIResource = null;

        // The prefab from an earlier download is reused from dictUIInfo, so only panel names not
        // seen before are fetched.
        if (dictUIInfo.ContainsKey(strUIName))
        {
            objUIResource = UnityEngine.Object.Instantiate(dictUIInfo[strUIName]) as GameObject;
        }
        else
        {
            string strPath = Singleton<CVersionManager>.singleton.GetWWWFilePath("UI/" + strUIName + ".gui");
            WWW www = new WWW(strPath);
            yield return www;

            if (null != www.error)
            {
                TriggerLoadUIPanelError(nUIID);
                yield break;
            }

            if (null == www.assetBundle)
            {
                TriggerLoadUIPanelError(nUIID);
                yield break;
            }

            GameObject objTempAsset = www.assetBundle.mainAsset as GameObject;
            // dictUIInfo keeps the prefab until DestroyAllUI; Unload(false) below leaves it in
            // memory.
            dictUIInfo.Add(strUIName, objTempAsset);
            objUIResource = UnityEngine.Object.Instantiate(objTempAsset) as GameObject;
            www.assetBundle.Unload(false);
            www.Dispose();
        }

        if (null == objUIResource)
        {
            TriggerLoadUIPanelError(nUIID);
            yield break;
        }

        #region 添加节点信息
        // CUIName is added to every instance so later lookups find the panel's ID, type and name
        // on the GameObject itself.
        CUIName uiName = objUIResource.AddComponent<CUIName>();
        if (null != uiName)
        {
            uiName.nUIID = nUIID;
            uiName.nUIType = nUIType;
            uiName.strUIName = strUIName;
        }
        #endregion

        #region 加载字库
        // Each label's resource name is resolved through dictResInfo, and a missing font is
        // downloaded and cached. A failed or mismatched download leaves that label's font as it
        // was.
        UILabel[] arrayLabel = objUIResource.GetComponentsInChildren<UILabel>(true);
        foreach (var label in arrayLabel)
        {
            string strFontName = label.sResource;
            if (dictResInfo.ContainsKey(strFontName))
            {
                CUIResInfo tempResInfo = dictResInfo[strFontName];
                tempResInfo.fTime = Time.time;
                label.bitmapFont = tempResInfo.uiFont;
                continue;
            }

            // Labels with an empty resource name need no font download.
            if (strFontName.Length <= 0)
            {
                continue;
            }

            string strPath = Singleton<CVersionManager>.singleton.GetWWWFilePath("UI/" + strFontName + ".gui");
            WWW www = new WWW(strPath);
            yield return www;

            if (null != www.error)
            {
                continue;
            }

            if (null == www.assetBundle)
            {
                continue;
            }

            if (!www.assetBundle.mainAsset.GetType().ToString().Equals("UIFont"))
            {
                www.assetBundle.Unload(false);
                continue;
            }

            UIFont uiFont = www.assetBundle.mainAsset as UIFont;
            label.bitmapFont = uiFont;

            CUIResInfo resInfo = new CUIResInfo();
            resInfo.strResName = strFontName;
            resInfo.fTime = Time.time;
            resInfo.uiFont = uiFont;
            if (!dictResInfo.ContainsKey(strFontName))
            {
                dictResInfo.Add(strFontName, resInfo);
            }


            www.assetBundle.Unload(false);
            www.Dispose();
        }
        #endregion

        #region 加载图集
        #region Sprite
        // Sprites, and popup lists after them, resolve their atlases the same way fonts are
        // resolved above.
        UISprite[] arraySprite = objUIResource.GetComponentsInChildren<UISprite>(true);
        foreach (var sprite in arraySprite)
        {
            string strAtlasName = sprite.sResource;
            if (dictResInfo.ContainsKey(strAtlasName))
            {
                CUIResInfo tempResInfo = dictResInfo[strAtlasName];
                tempResInfo.fTime = Time.time;
                sprite.atlas = tempResInfo.uiAtlas;
                continue;
            }

            if (strAtlasName.Length <= 0)
            {
                continue;
            }

            string strPath = Singleton<CVersionManager>.singleton.GetWWWFilePath("UI/" + strAtlasName + ".gui");
            WWW www = new WWW(strPath);
            yield return www;

            if (null != www.error)
            {
                continue;
            }

            if (null == www.assetBundle)
            {
                continue;
            }

            if (!www.assetBundle.mainAsset.GetType().ToString().Equals("UIAtlas"))
            {
                www.assetBundle.Unload(false);
                continue;
            }

            UIAtlas atlas = www.assetBundle.mainAsset as UIAtlas;
            sprite.atlas = atlas;

            CUIResInfo resInfo = new CUIResInfo();
            resInfo.strResName = strAtlasName;
            resInfo.fTime = Time.time;
            resInfo.uiAtlas = atlas;
            if (!dictResInfo.ContainsKey(strAtlasName))
            {
                dictResInfo.Add(strAtlasName, resInfo);
            }


            www.assetBundle.Unload(false);
            www.Dispose();
        }
        #endregion

        #region Popup
        UIPopupList[] arrayPopup = objUIResource.GetComponentsInChildren<UIPopupList>(true);
        foreach (var popup in arrayPopup)
        {
            string strAtlasName = popup.sResource;
            if (dictResInfo.ContainsKey(strAtlasName))
            {
                CUIResInfo tempResInfo = dictResInfo[strAtlasName];
                tempResInfo.fTime = Time.time;
                popup.atlas = tempResInfo.uiAtlas;
                continue;
            }

            if (strAtlasName.Length <= 0)
            {
                continue;
            }

            string strPath = Singleton<CVersionManager>.singleton.GetWWWFilePath("UI/" + strAtlasName + ".gui");
            WWW www = new WWW(strPath);
            yield return www;

            if (null != www.error)
            {
                continue;
            }

            if (null == www.assetBundle)
            {
                continue;
            }

            if (!www.assetBundle.mainAsset.GetType().ToString().Equals("UIAtlas"))
            {
                continue;
            }

            UIAtlas atlas = www.assetBundle.mainAsset as UIAtlas;
            popup.atlas = atlas;

            CUIResInfo resInfo = new CUIResInfo();
            resInfo.strResName = strAtlasName;
            resInfo.fTime = Time.time;
            resInfo.uiAtlas = atlas;
            if (!dictResInfo.ContainsKey(strAtlasName))
            {
                dictResInfo.Add(strAtlasName, resInfo);
            }


            www.assetBundle.Unload(false);
            www.Dispose();
        }
        #endregion
        #endregion

        #region 加载纹理图片
        UIPanel uiPanel = objUIResource.GetComponent<UIPanel>();
        // mUITextureResExternal lists child paths separated by semicolons. Each child's UITexture
        // sResource is used as a file path in its own right, not as a name under UI/. Textures are
        // not cached and are downloaded for every instance.
        if (null != uiPanel && !string.IsNullOrEmpty(uiPanel.mUITextureResExternal))
        {
            string[] strTextureTranArray = uiPanel.mUITextureResExternal.Split(';');
            foreach (var strTranName in strTextureTranArray)
            {
                //Null Check
                if (string.IsNullOrEmpty(strTranName))
                {
                    continue;
                }

                Transform texture = objUIResource.transform.FindChild(strTranName);
                if (null == texture)
                {
                    continue;
                }

                UITexture uiTexture = texture.GetComponent<UITexture>();
                if (null == uiTexture)
                {
                    continue;
                }

                string strTextureName = uiTexture.sResource;
                if (string.IsNullOrEmpty(strTextureName))
                {
                    continue;
                }

                string strPath = Singleton<CVersionManager>.singleton.GetWWWFilePath(strTextureName);

                if (string.IsNullOrEmpty(strPath))
                {
                    continue;
                }

                WWW www = new WWW(strPath);
                yield return www;

                if (null != www.error)
                {
                    continue;
                }

                if (null == www.texture)
                {
                    continue;
                }

                uiTexture.mainTexture = www.texture;
                www.Dispose();
            }
        }
        #endregion

        #region 加载特效
        // dictTempUIPanelEffect holds effects downloaded for this panel, so an effect used twice
        // in one panel is fetched once, even when SaveUIEffectInfo did not cache it.
        Dictionary<string, GameObject> dictTempUIPanelEffect = new Dictionary<string, GameObject>();
        UIEffectRegister[] pUIEffectList = objUIResource.GetComponentsInChildren<UIEffectRegister>(true);
        foreach (var pUIEffect in pUIEffectList)
        {
            if (null == pUIEffect)
            {
                continue;
            }
            string strUIEffectName = pUIEffect.gameObject.name;

            if (string.IsNullOrEmpty(strUIEffectName))
            {
                continue;
            }

            // Each placeholder counts as a hit before the lookup, so effects used in panels gain
            // weight to stay cached.
            AddUIEffectLoadHit(strUIEffectName);

            GameObject objLoadEffect = null;

            if (dictUIEffectInfo.ContainsKey(strUIEffectName))
            {
                GameObject objCachedEffect = dictUIEffectInfo[strUIEffectName];
                objLoadEffect = NGUITools.AddChild(pUIEffect.gameObject, objCachedEffect);
            }
            else
            {
                if (dictTempUIPanelEffect.ContainsKey(strUIEffectName))
                {
                    GameObject objTempLoaded = dictTempUIPanelEffect[strUIEffectName];
                    objLoadEffect = NGUITools.AddChild(pUIEffect.gameObject, objTempLoaded);
                }
                else
                {
                    string strEffectPath = Singleton<CVersionManager>.singleton.GetWWWFilePath("UI/UIEffect/" + strUIEffectName + ".uie");
                    WWW wwwEffect = new WWW(strEffectPath);
                    yield return wwwEffect;
                    if (null != wwwEffect.error)
                    {
                        continue;
                    }

                    if (null == wwwEffect.assetBundle)
                    {
                        continue;
                    }

                    GameObject objEffect = wwwEffect.assetBundle.mainAsset as GameObject;
                    SaveUIEffectInfo(strUIEffectName, objEffect);
                    if (!dictTempUIPanelEffect.ContainsKey(strUIEffectName))
                    {
                        dictTempUIPanelEffect.Add(strUIEffectName, objEffect);
                    }

                    objLoadEffect = NGUITools.AddChild(pUIEffect.gameObject, objEffect);
                    wwwEffect.assetBundle.Unload(false);
                    wwwEffect.Dispose();
                }
            }

            if (null != objLoadEffect)
            {
                #region 替换Shader
                // At high definition, the effect's Effect/High child is switched on.
                if ((int)CommonDefine.DEFINITION_TYPE.DEFINITION_TYPE_HIGH == (int)Singleton<CLocalDataManager>.singleton.GetDefiniton())
                {
                    Transform tranHigh = objLoadEffect.transform.FindChild("Effect/High");
                    if (null != tranHigh)
                    {
                        tranHigh.gameObject.SetActive(true);
                    }
                }
                #endregion

                NGUITools.SetLayer(objLoadEffect, pUIEffect.gameObject.layer);

                UIEffect effect = objLoadEffect.GetComponent<UIEffect>();
                if (null != effect)
                {
                    effect.Top = pUIEffect.sTop;
                }
                else
                {
                    effect = objLoadEffect.AddComponent<UIEffect>();
                    effect.Top = pUIEffect.sTop;
                }

                if (null != effect)
                {
                    // The effect's path under its panel is appended to mUIEffectTop or
                    // mUIEffectBottom with a terminating semicolon, chosen by the placeholder's
                    // sTop.
                    UIPanel parentPanel = NGUITools.FindInParents<UIPanel>(effect.gameObject);
                    if (null != parentPanel)
                    {
                        if (effect.Top)
                        {
                            parentPanel.mUIEffectTop += GetPath(parentPanel.gameObject, effect.gameObject) + ";";
                        }
                        else
                        {
                            parentPanel.mUIEffectBottom += GetPath(parentPanel.gameObject, effect.gameObject) + ";";
                        }
                    }
                }
            }
        }
        #endregion

        // Without a UI root the instance is destroyed and the load ends as an error.
        GameObject uiRoot = GetUIRoot();
        if (null == uiRoot)
        {
            GameObject.Destroy(objUIResource);
            TriggerLoadUIPanelError(nUIID);
            yield break;
        }
        objUIResource.SetActive(true);

        #region UIRoot设置界面层级信息
        if (null != uiRoot)
        {
            // The prefab's local position is kept across re-parenting, while rotation and scale
            // are reset under the root.
            Vector3 vPos = objUIResource.transform.localPosition;

            Transform objUITransform = objUIResource.transform;
            objUITransform.parent = uiRoot.transform;
            objUITransform.localPosition = vPos;
            objUITransform.localRotation = Quaternion.identity;
            objUITransform.localScale = Vector3.one;
        }
        #endregion

        TriggerLoadUIPanelEnd(nUIID);

        AdjustUIPanelDepthWithDepth(objUIResource, nFolderDepth);

        #region 记录界面
        // If another load of the same ID finished first, its panel is destroyed and replaced by
        // this one.
        if (!dictUIPanel.ContainsKey(nUIID))
        {
            dictUIPanel.Add(nUIID, objUIResource);
        }
        else
        {
            NGUITools.Destroy(dictUIPanel[nUIID]);
            dictUIPanel[nUIID] = objUIResource;
        }
        #endregion

        #region 界面堆栈操作
        PushUIPanelToStack(uiName);
        #endregion

        #region 界面Load事件处理
        // A request for this panel that came in while it loaded is served here: the panel reads its
        // settings now, and asked again once loaded it would read them emptied.
        if (bVisiable && !bDelaye)
        {
            lstLoadToSceneUIPanel.Remove(nUIID);
        }
        // LoadUIComplete carries 1 for delayed loads and 0 otherwise, the same flag used on reuse.
        EventDispatcher.GameWorld.DispatchEvent("LoadUIComplete", nUIID, objUIResource, bDelaye ? 1 : 0);
        if (CGameApp.singleton.IsInitLua())
        {
        }

        //后期界面
        if (bDelaye)
        {
            UpdateUIPanelPos(objUIResource, POS_PANEL_DISABLE_LOAD);
        }
        else
        {
            // Every non-delayed finish stops the indicator timer and hides the indicator.
            ClearTimeOpenPanelReq();
            RealHidePanelLoadingPanel();

            if (!bVisiable)
            {
                UpdateUIPanelPos(objUIResource, POS_PANEL_DISABLE_LOAD);
            }
            else
            {
                // A visible panel from an earlier load that is still waiting for Update is shown
                // now, before this ID takes the slot, so two loads finishing in one frame both get
                // shown.
                if (0 != nCompleteLoadUIPanelID)
                {
                    EventDispatcher.GameWorld.DispatchEvent("ShowUIToScreen", nCompleteLoadUIPanelID);
                    UpdateUIPanelPos(GetUIPanelByID(nCompleteLoadUIPanelID), Vector3.zero);
                    CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
                    nCompleteLoadUIPanelID = 0;
                }
                nCompleteLoadUIPanelID = nUIID;
            }
        }

        // strCompleteEvent names the delay, preload or recover event for those queues and is empty
        // for the normal queue. PreLoadUIComplete and RecoverLoadUILoadEvent are handled in this
        // class by OnPreLoadUIComplete and OnRecoverLoadUIComplete.
        if (!string.IsNullOrEmpty(strCompleteEvent))
        {
            EventDispatcher.GameWorld.DispatchEvent(strCompleteEvent, nUIID, objUIResource);
        }

        EventDispatcher.GameWorld.DispatchEvent("LoadUILateComplete", nUIID, objUIResource, bDelaye ? 1 : 0);
        #endregion
    }

    /// <summary>
    /// 加载特效
    /// </summary>
    /// <param name="effectLoad"></param>
    /// <returns></returns>
    private IEnumerator LoadUIEffect(CUIEffectLoad effectLoad)
    {
        // Loads one queued effect: from dictUIEffectInfo if cached, otherwise from
        // UI/UIEffect/<name>.uie, with a UIEffect added to the prefab if missing. The instance
        // goes under goParent, or else under the effect root (or the UI root if that is missing),
        // and LoadUIEffectComplete reports it with the request number.
        if (null == effectLoad)
        {
            yield break;
        }

        string strUIEffectName = effectLoad.strUIEffectName;
        GameObject objEffect = null;

        //记录下加载命中
        AddUIEffectLoadHit(strUIEffectName);

        if (dictUIEffectInfo.ContainsKey(strUIEffectName))
        {
            objEffect = dictUIEffectInfo[strUIEffectName];
        }
        else
        {
            string strEffectPath = Singleton<CVersionManager>.singleton.GetWWWFilePath("UI/UIEffect/" + strUIEffectName + ".uie");
            WWW wwwEffect = new WWW(strEffectPath);
            yield return wwwEffect;
            if (null != wwwEffect.error)
            {
                yield break;
            }

            if (null == wwwEffect.assetBundle)
            {
                yield break;
            }



            objEffect = wwwEffect.assetBundle.mainAsset as GameObject;
            UIEffect effect = objEffect.GetComponent<UIEffect>();
            if (null == effect)
            {
                effect = objEffect.AddComponent<UIEffect>();
            }
            SaveUIEffectInfo(strUIEffectName, objEffect);
            wwwEffect.assetBundle.Unload(false);
            wwwEffect.Dispose();
        }

        if (null == objEffect)
        {
            yield break;
        }

        GameObject objEffectNew = null;
        UIEffect effectNew = null;
        if (null == effectLoad.goParent)
        {
            if (null == objUIRootUIEffect)
            {
                objEffectNew = NGUITools.AddChild(objUIRoot, objEffect);
            }
            else
            {
                objEffectNew = NGUITools.AddChild(objUIRootUIEffect, objEffect);
            }
            effectNew = objEffectNew.GetComponent<UIEffect>();
            if (null != effectNew)
            {
                effectNew.Top = effectLoad.bTop;
            }
        }
        else
        {
            objEffectNew = NGUITools.AddChild(effectLoad.goParent, objEffect);
            effectNew = objEffectNew.GetComponent<UIEffect>();
            if (null != effectNew)
            {
                effectNew.Top = effectLoad.bTop;
                NGUITools.SetLayer(objEffectNew, effectLoad.goParent.layer);
                // Only effects placed under a parent take the parent's layer and are registered
                // with NGUITools.
                NGUITools.RegisterUIEffect(objEffectNew);
            }
        }

        if (null != objEffectNew)
        {
            #region 替换Shader
            if ((int)CommonDefine.DEFINITION_TYPE.DEFINITION_TYPE_HIGH == (int)Singleton<CLocalDataManager>.singleton.GetDefiniton())
            {
                Transform tranHigh = objEffectNew.transform.FindChild("Effect/High");
                if (null != tranHigh)
                {
                    tranHigh.gameObject.SetActive(true);
                }
            }
            #endregion

            #region 设置特效名称
            objEffectNew.name = strUIEffectName;
            // Each Animator is stepped once by the current frame time right after instantiation.
            Animator[] animatorsInfo = objEffectNew.GetComponentsInChildren<Animator>();
            foreach (Animator ani in animatorsInfo)
            {
                ani.Update(Time.deltaTime);
            }
            #endregion
            EventDispatcher.GameWorld.DispatchEvent("LoadUIEffectComplete", effectLoad.strUIEffectName, objEffectNew, effectLoad.goParent, effectLoad.bTop, effectLoad.nLoadNumber);
        }
    }
    #endregion
    #region LoadUIEvent

    public string GetPreLoadUILoadEventString(int nUIID)
    {
        // Example: nUIID 12 gives PreLoadUILoadEvent12, the name CSceneManager registers preload
        // steps under and OnPreLoadUIComplete dispatches.
        return string.Format("{0}{1:d}", "PreLoadUILoadEvent", nUIID);
    }
    public string GetLoadUILoadEventStepString(int nUIID, int nStep)
    {
        // Example: nUIID 12 and step 3 give LoadUILoadEventStep12_3.
        return string.Format("{0}{1:d}_{2:d}", "LoadUILoadEventStep", nUIID, nStep);
    }

    private object OnPreLoadUIComplete(params object[] objs)
    {
        // Records the ID for Update and dispatches the per-panel preload event, passing its own
        // name as the argument.
        int nUIID = EventDispatcher.GetParamValue<int>(0, objs);
        nCompletePreLoadUIPanelID = nUIID;

        string strEvent = GetPreLoadUILoadEventString(nUIID);
        EventDispatcher.GameWorld.DispatchEvent(strEvent, strEvent);

        return null;
    }

    private object OnRecoverLoadUIComplete(params object[] objs)
    {
        // Each finished recovery load moves the chain on to the next saved panel.
        OnRecoverScenePanel();
        return null;
    }

    private object OnDelayLoadUICallBack(params object[] objs)
    {
        int nUIID = EventDispatcher.GetParamValue<int>(0, objs);
        if (0 == nUIID)
        {
            return null;
        }
        nCompleteDelayLoadUIPanelID = nUIID;

        return null;
    }

    private object OnShowUIEvent(params object[] objs)
    {
        // Only ID 0 makes EnsureHUDPanelShow act; CheckJumpPanelDone compares the ID against the
        // jump target.
        int nUIID = EventDispatcher.GetParamValue<int>(0, objs);

        #region InverseIndex action do when show all panel
        //1 check is need back to hud
        EnsureHUDPanelShow(nUIID);
        #endregion

        #region MonoOrLua Compatible
        if (CGameApp.singleton.IsInitLua())
        {
        }
        #endregion

        CheckJumpPanelDone(nUIID);
        return null;
    }

    private object OnUpdateUI(params object[] objs)
    {
        int nUIID = EventDispatcher.GetParamValue<int>(0, objs);
        EnsureHUDPanelShow(nUIID);
        return null;
    }

    private object OnDestroyUI(params object[] objs)
    {
        return null;
    }

    private object OnGraphicQualitySetting(params object[] objs)
    {
        return null;
    }

    private object OnLoadBGComplete(params object[] objs)
    {
        // Reads the background by the same loadingBg name that LoadLoaingBG preloaded.
        textureLoadingBG = CResManager.singleton.GetUIRes(CConfig.CString.GetStr("loadingBg"));
        return null;
    }

    /// <summary>
    /// Open animation: the panel grows to full size.
    /// </summary>
    private object OnOpenUIAnimation(params object[] objs)
    {
        // The tween is reconfigured on each call, so a panel opened again starts again from half
        // size.
        TweenScale tweenScale = GetUIAnimation(EventDispatcher.GetParamValue<int>(0, objs));
        Utils.StartUITween<TweenScale>(tweenScale);
        return null;
    }

    /// <summary>
    /// Close animation: the opening played back from where it is, then the panel is popped as a close
    /// button pops it.
    /// </summary>
    private object OnCloseUIAnimation(params object[] objs)
    {
        int nUIID = EventDispatcher.GetParamValue<int>(0, objs);
        // Closed before Update shows it to the screen: it is not shown, so its opening does not
        // undo the close.
        if (nCompleteLoadUIPanelID == nUIID)
        {
            nCompleteLoadUIPanelID = 0;
        }
        TweenScale tweenScale = GetUIAnimation(nUIID);
        if (null != tweenScale)
        {
            GameObject objUIPanel = tweenScale.gameObject;
            Utils.StartUITween<TweenScale>(tweenScale, new EventDelegate(delegate() { PopUIPanel(objUIPanel); }), true, false, true);
        }
        return null;
    }

    /// <summary>
    /// Adds a TweenScale to the panel on first use and resets its from, to and duration on every
    /// call; returns null for an unknown ID.
    /// </summary>
    private TweenScale GetUIAnimation(int nUIID)
    {
        GameObject objUIPanel = GetUIPanelByID(nUIID);
        if (null == objUIPanel)
        {
            return null;
        }

        TweenScale tweenScale = objUIPanel.GetComponent<TweenScale>();
        if (null == tweenScale)
        {
            tweenScale = objUIPanel.AddComponent<TweenScale>();
        }
        tweenScale.from = UI_ANIMATION_SCALE_FROM;
        tweenScale.to = Vector3.one;
        tweenScale.duration = UI_ANIMATION_TIME;
        return tweenScale;
    }

    /// <summary>
    /// The loading indicator (1008) is loaded the first time it is asked for; once loaded, the panel
    /// answers the show and hide events itself.
    /// </summary>
    private object OnShowPanelLoadingPanel(params object[] objs)
    {
        if (null == GetUIPanelByID(CUIIDDefine.UI_COMMON_PANEL_LOADING_PANEL_ID))
        {
            LoadUIPanelToScene(CUIIDDefine.UI_COMMON_PANEL_LOADING_PANEL_ID);
        }
        return null;
    }

    /// <summary>
    /// 添加界面加载开始事件
    /// </summary>
    /// <param name="nUIID"></param>
    private void TriggerLoadUIPanelStart(int nUIID)
    {
        // setLoadingUI marks an ID from the start of its download until its end or error.
        // LoadUIPanel drops duplicate requests while the mark is set and counts it when reserving
        // depths.
        setLoadingUI.Add(nUIID);
    }

    /// <summary>
    /// 添加界面加载错误事件
    /// </summary>
    /// <param name="nUIID"></param>
    private void TriggerLoadUIPanelError(int nUIID)
    {
        // Error and end both just clear the mark; no event reports a failed load.
        setLoadingUI.Remove(nUIID);
    }

    /// <summary>
    /// 添加界面加载结束事件
    /// </summary>
    /// <param name="nUIID"></param>
    private void TriggerLoadUIPanelEnd(int nUIID)
    {
        setLoadingUI.Remove(nUIID);
    }
    #endregion
    #region CUIManagerOpenPanelBugFix

    /// <summary>
    /// 打开界面时记录时间，使用fTimeOpenPanelReq是否接近0判断是否需要记录
    /// 记录是为了方便辨认“打开界面异常”
    /// </summary>
    /// <returns></returns>
    private void RecordTimeOpenPanelReq()
    {
        // Only the first request is timed: while a time is pending, later calls keep it, so the
        // 0.25-second wait counts from the earliest unanswered request.
        if (!Mathf.Approximately(fTimeOpenPanelReq, 0.0f))
        {
            return;
        }

        fTimeOpenPanelReq = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// 清除时间
    /// </summary>
    /// <returns></returns>
    private void ClearTimeOpenPanelReq()
    {
        fTimeOpenPanelReq = 0.0f;
    }

    /// <summary>
    /// Example: a request at 10.0 seconds with the panel done at 10.1 clears the timer first, and
    /// no indicator shows. If the panel is done at 10.4, the indicator is requested on the first
    /// LateUpdate at or after 10.25.
    /// </summary>
    private const float WAIT_TIME_PANEL_LOADING = 0.25f;

    /// <summary>
    /// 每帧检测是否需要显示loadingpanel
    /// </summary>
    private void OnCheckPanelLoadingPanel()
    {
        // 0 means no request is pending.
        if (Mathf.Approximately(fTimeOpenPanelReq, 0.0f))
        {
            return;
        }

        if (Time.realtimeSinceStartup - fTimeOpenPanelReq >= WAIT_TIME_PANEL_LOADING)
        {
            //模拟登陆 在镜头动画防止入npc对话界面出现loading
            if (!Singleton<CSceneManager>.singleton.IsInLoadingScene())
            {
                // In the loading scene nothing is shown, but the pending time is still reset
                // below.
                RealShowPanelLoadingPanel();
            }
            fTimeOpenPanelReq = 0.0f;
        }
    }

    /// <summary>
    /// 显示Loading panel
    /// </summary>
    public void ShowPanelLoadingPanel()
    {
        RecordTimeOpenPanelReq();
    }

    /// <summary>
    /// 隐藏loading panel
    /// </summary>
    public void HidePanelLoadingPanel()
    {
        // Clears the pending time and hides the indicator right away.
        ClearTimeOpenPanelReq();
        RealHidePanelLoadingPanel();
    }

    private void RealShowPanelLoadingPanel()
    {
        EventDispatcher.GameWorld.DispatchEvent("showPanelLoadingPanel");
    }

    private void RealHidePanelLoadingPanel()
    {
        EventDispatcher.GameWorld.DispatchEvent("hiddenPanelLoadingPanel");
    }
    #endregion
    #region GuideSystemAccess
    /// <summary>
    /// 场景加载完成后打开界面
    /// </summary>
    /// <param name="nUIID"></param>
    public void RecordLoadPanelBySceneLoaded(int nUIID)
    {
        // One-shot: a new call replaces any ID not yet opened.
        nLoadPanelBySceneLoadedUIID = nUIID;
    }

    public void CheckLoadPanelBySceneLoaded()
    {
        // CSceneManager calls this after a main or fight scene loads; the ID is cleared once it
        // has been opened.
        if (0 != nLoadPanelBySceneLoadedUIID)
        {
            CUIPanelContral.ShowPanelByID(nLoadPanelBySceneLoadedUIID);
            nLoadPanelBySceneLoadedUIID = 0;
        }
    }
    #endregion
    #region HudShow

    public void EnsureHUDPanelShow(int nUIID)
    {
        // Only ID 0 triggers the HUD check; any other ID does nothing.
        switch (nUIID)
        {
            case 0:
                {
                    EnsureHUDPanelShow();
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 确认主界面显示
    /// </summary>
    public void EnsureHUDPanelShow()
    {
        // In the main scene, asks for the main HUD when it is not active at position zero.
        if (Singleton<CSceneManager>.singleton.IsInMainScene()
            && !IsUIPanelVisiableByID(CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID))
        {
            EventDispatcher.GameWorld.DispatchEvent("strShowMainHUDMainPanel");
        }
    }
    #endregion
    #region Jump

    /// <summary>
    /// 跳转面板
    /// </summary>
    /// <param name="nDropType"></param>
    /// <param name="nDropParam"></param>
    /// <param name="nDropParamData"></param>
    /// <returns></returns>
    public void JumpPanel(int nDropType, int nDropParam, long nDropParamData)
    {
    }

    /// <summary>
    /// 检查跳转界面结束
    /// </summary>
    /// <param name="nUIID"></param>
    private void CheckJumpPanelDone(int nUIID)
    {
        if (0 == nUIID)
        {
            return;
        }

        if (nJumpUIPanelID != nUIID)
        {
            return;
        }

        JumpPanelDone(nUIID);

        nJumpUIPanelID = 0;
    }

    /// <summary>
    /// 跳转界面完成
    /// </summary>
    /// <param name="nUIID"></param>
    private void JumpPanelDone(int nUIID)
    {
        switch (nUIID)
        {
            default:
                break;
        }
    }
    #endregion

    #region HudBG
    /// <summary>
    /// 获取HUD的黑色背景
    /// </summary>
    /// <returns></returns>
    public GameObject GetHUDBG()
    {
        return goHUDBG;
    }

    /// <summary>
    /// 设置HUDBG
    /// </summary>
    /// <param name="go"></param>
    public void SetHUDBG(GameObject go)
    {
        goHUDBG = go;
    }
    #endregion
}
