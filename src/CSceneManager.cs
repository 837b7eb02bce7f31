/*
 * Tracks which scene is current and which came before it, sets up the load steps for the login,
 * main and fight scenes, and reacts when Unity has finished loading a scene. LoadLoginScene,
 * LoadSocialScene and LoadFightScene go through LoadScene, which registers steps with
 * CLoadingManager and starts them under the target scene name. OnBeginLoadScene and StartLoadScene
 * take the target scene name as a load begins, and OnSceneLoaded runs after each scene is in.
 * OnSceneLoaded updates strLastScene, strRealLastScene and strCurScene, and every IsIn* and
 * IsFrom* answer, and the choice of panels to build, is read from those three names.
 */
using UnityEngine;

// 场景管理
public class CSceneManager : Singleton<CSceneManager>
{
    /// <summary>
    /// Picks the branch of LoadScene. The public Load methods pass only LOGIN, MAIN and FIGHT, and
    /// LoadScene has no case for SCENE_TYPE_LOADING.
    /// </summary>
    public enum SCENE_TYPE
    {
        SCENE_TYPE_LOGIN = 0,
        SCENE_TYPE_MAIN,
        SCENE_TYPE_FIGHT,
        SCENE_TYPE_LOADING,
    }

    // Scene data passed to LoadSocialScene; the main scene takes no other kind.
    public class PortType
    {
        public const int NetPort = 0;
    }

    // 场景名
    public const string STR_SCENE_LOADING = "LoadingScene";
    /// <summary>
    /// The scene names are matched with string.Contains, not equality, and the same strings are
    /// handed to StartLoadEvent as load targets.
    /// </summary>
    public const string STR_SCENE_LOGIN = "LoginScene";
    public const string STR_SCENE_MAIN = "MainScene";
    public const string STR_SCENE_FIGHT = "FightScene";

    /// <summary>
    /// Set by ForceLoadComplete. The next OnSceneLoaded shows the reconnect panel if the new scene
    /// is main or fight, and clears the flag either way.
    /// </summary>
    bool bForceLoadCompleteByDisconnect;

    /// <summary>
    /// Scene before the current one, the loading scene included. OnSceneLoaded uses it to destroy
    /// the login or loading panel that scene left behind.
    /// </summary>
    string strLastScene = string.Empty;
    /// <summary>
    /// Last scene that was not the loading scene. Example: Login, then Loading, then Main leaves
    /// strLastScene as LoadingScene but strRealLastScene as LoginScene, which is how the main scene
    /// learns it came from login.
    /// </summary>
    string strRealLastScene = string.Empty;
    /// <summary>
    /// Set only by OnSceneLoaded; while it is empty, every IsIn* check returns false.
    /// </summary>
    string strCurScene = string.Empty;
    /// <summary>
    /// Holds at most one tip; RecordSceneLoadedTip overwrites any tip not yet shown.
    /// </summary>
    string strSceneLoadedTip = string.Empty;

    public CSceneManager()
    {

    }

    // 判断是否从登录场景进入, 是要想办法缓存某些预加载的界面，不能因为切换界面
    public bool IsFromLoginScene()
    {
        // True in the login scene itself, or in the loading scene entered from login. LoadScene
        // asks while still in one of those, before the main scene exists.
        if (IsInLoginScene())
        {
            return true;
        }
        else if (IsInLoadingScene() && IsLoginScene(strRealLastScene))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The same two cases as IsFromLoginScene, for the fight scene.
    /// </summary>
    public bool IsFromFightScene()
    {
        if (IsInFightScene())
        {
            return true;
        }
        else if (IsInLoadingScene() && IsFightScene(strRealLastScene))
        {
            return true;
        }

        return false;
    }

    // 是否为指定场景
    public bool IsLoadingScene(string strScene)
    {
        // Substring match: a scene named LoadingScene2 would count as a loading scene too.
        return strScene.Contains(STR_SCENE_LOADING);
    }

    public bool IsLoginScene(string strScene)
    {
        return strScene.Contains(STR_SCENE_LOGIN);
    }

    public bool IsMainScene(string strScene)
    {
        return strScene.Contains(STR_SCENE_MAIN);
    }

    public bool IsFightScene(string strScene)
    {
        return strScene.Contains(STR_SCENE_FIGHT);
    }

    // 参数场景名是主场景或者是战斗场景
    public bool IsActiveScene(string strScene)
    {
        if (IsMainScene(strScene) || IsFightScene(strScene))
        {
            return true;
        }

        return false;
    }

    // 以下都是针对当前场景
    public bool IsInLoginScene()
    {
        return IsLoginScene(strCurScene);
    }

    public bool IsInLoadingScene()
    {
        return IsLoadingScene(strCurScene);
    }

    public bool IsInMainScene()
    {
        return IsMainScene(strCurScene);
    }

    public bool IsInFightScene()
    {
        return IsFightScene(strCurScene);
    }

    public bool IsInActiveScene()
    {
        // Main and fight are the active scenes; OnSceneLoaded opens the recorded scene-loaded
        // panel and the reconnect panel only in these.
        return IsActiveScene(strCurScene);
    }

    public void LoadLoginScene()
    {
        LoadScene(SCENE_TYPE.SCENE_TYPE_LOGIN, 0);
    }

    public void LoadSocialScene(int nSceneID)
    {
        LoadScene(SCENE_TYPE.SCENE_TYPE_MAIN, nSceneID);
    }

    public void LoadFightScene(int nSceneID)
    {
        LoadScene(SCENE_TYPE.SCENE_TYPE_FIGHT, nSceneID);
    }

    public void SwitchSceneByFightOver()
    {
        CData.fight.QueryReturnLobby();
    }

    // 加载场景
    void LoadScene(SCENE_TYPE nSceneType, int nSceneData)
    {
        // Every branch clears the load events left over from before, registers the steps for its
        // scene, and then calls StartLoadEvent with the scene name.
        switch (nSceneType)
        {
            case SCENE_TYPE.SCENE_TYPE_LOGIN:
                CLoadingManager.singleton.ClearLoadEvent();
                CLoadingManager.singleton.AddSyncLoadEvent(new CLoadEventHandler(CConfigLoader.ReLoadConfigData), 1, string.Empty);
                CLoadingManager.singleton.AddSyncLoadEvent(new CLoadEventHandler(CData.playerInfo.ClearDataByLogoutServer), 2, string.Empty);

                CLoadingManager.singleton.StartLoadEvent(STR_SCENE_LOGIN);
                break;
            case SCENE_TYPE.SCENE_TYPE_MAIN:
                {
                    // Read before anything changes, so they describe the scene this call is made
                    // from.
                    bool bFromLoginScene = singleton.IsFromLoginScene();
                    bool bFromFightScene = singleton.IsFromFightScene();

                    CLoadingManager.singleton.ClearLoadEvent();

                    // Every main-scene path registers this occupied event. All paths except the
                    // new-role one add loginLobbyServerSuccessQueryDataSuccess as well.
                    CLoadingManager.singleton.AddOccupiedLoadEvent("loginLobbyServerSuccess");

                    if (bFromLoginScene)
                    {
                        // A new role preloads the main HUD, newbie guide and create-role panels.
                        // Once the main scene is in, OnSceneLoaded loads the HUD and the
                        // create-role panel visibly.
                        if (CData.playerInfo.IsNewRole())
                        {
                            CLoadingManager.singleton.AddSyncLoadEvent(new CLoadEventHandler(CConfigLoader.Init), 1, string.Empty);
                            // The step name from GetPreLoadUILoadEventString is the event that
                            // CUIManager.OnPreLoadUIComplete dispatches when this panel's preload
                            // finishes.
                            CLoadingManager.singleton.AddAsyncLoadEventParamInt(new CLoadEventHandlerParamInt(CUIManager.singleton.PreLoadUIPanelToScene), CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID, 1,
                                                                                CUIManager.singleton.GetPreLoadUILoadEventString(CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID), string.Empty);
                            CLoadingManager.singleton.AddAsyncLoadEventParamInt(new CLoadEventHandlerParamInt(CUIManager.singleton.PreLoadUIPanelToScene), CUIIDDefine.UI_NEWBIE_GUIDE_PANEL_ID, 1,
                                                                                CUIManager.singleton.GetPreLoadUILoadEventString(CUIIDDefine.UI_NEWBIE_GUIDE_PANEL_ID), string.Empty);
                            CLoadingManager.singleton.AddAsyncLoadEventParamInt(new CLoadEventHandlerParamInt(CUIManager.singleton.PreLoadUIPanelToScene), CUIIDDefine.UI_CREATE_ROLE_PANEL_ID, 1,
                                                                                CUIManager.singleton.GetPreLoadUILoadEventString(CUIIDDefine.UI_CREATE_ROLE_PANEL_ID), string.Empty);
                        }
                        else
                        {
                            CLoadingManager.singleton.AddOccupiedLoadEvent("loginLobbyServerSuccessQueryDataSuccess");
                            CLoadingModelLoadManager.singleton.RegisterLoadNewbieGuidePanelComplete();

                            CLoadingManager.singleton.AddSyncLoadEvent(new CLoadEventHandler(CConfigLoader.Init), 1, string.Empty);
                            CLoadingManager.singleton.AddSyncLoadEvent(new CLoadEventHandler(CLoadingModelLoadManager.singleton.LoadNewbieGuidePanel), 1, string.Empty);
                            CLoadingManager.singleton.AddAsyncLoadEventParamInt(new CLoadEventHandlerParamInt(CUIManager.singleton.PreLoadUIPanelToScene), CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID, 1,
                                                                                CUIManager.singleton.GetPreLoadUILoadEventString(CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID), string.Empty);
                        }
                    }
                    else if (bFromFightScene)
                    {
                        CLoadingManager.singleton.AddOccupiedLoadEvent("loginLobbyServerSuccessQueryDataSuccess");

                        // NONE leaves a saved HUD record as it was. If SaveScenePanel did not save
                        // the HUD, a hidden record is added, so the HUD is reloaded either way.
                        CUIManager.singleton.CheckInRecoverScenePanel(CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID, UI_RECOVER_SCENE_PANEL_TYPE.UI_RECOVER_SCENE_PANEL_TYPE_NONE);
                        // PreRecoverScenePanel reloads the saved panels one at a time and sends
                        // RecoverAllUILoadEvent after the last one, which is the name this step is
                        // added under.
                        CLoadingManager.singleton.AddAsyncLoadEvent(new CLoadEventHandler(CUIManager.singleton.PreRecoverScenePanel), 100, "RecoverAllUILoadEvent", string.Empty);
                    }
                    else
                    {
                        CLoadingManager.singleton.AddOccupiedLoadEvent("loginLobbyServerSuccessQueryDataSuccess");

                        // Any other origin just preloads the main HUD.
                        CLoadingManager.singleton.AddAsyncLoadEventParamInt(new CLoadEventHandlerParamInt(CUIManager.singleton.PreLoadUIPanelToScene), CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID, 1,
                                                                            CUIManager.singleton.GetPreLoadUILoadEventString(CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID), string.Empty);
                    }

                    CLoadingManager.singleton.StartLoadEvent(STR_SCENE_MAIN);
                    break;
                }
            case SCENE_TYPE.SCENE_TYPE_FIGHT:
                {
                    CData.fight.InitStageDefine(); 

                    CLoadingManager.singleton.ClearLoadEvent();

                    CLoadingModelLoadManager.singleton.RegisterLoadMainTextureComplete();
                    CLoadingModelLoadManager.singleton.RegisterLoadCannonComplete();
                    CLoadingModelLoadManager.singleton.RegisterLoadNewbieGuidePanelComplete();

                    CLoadingManager.singleton.AddOccupiedLoadEvent("loginRoomServerSuccess");

                    CLoadingManager.singleton.AddSyncLoadEvent(new CLoadEventHandler(CLoadingModelLoadManager.singleton.LoadMainTexture), 1, string.Empty);
                    CLoadingManager.singleton.AddSyncLoadEvent(new CLoadEventHandler(CLoadingModelLoadManager.singleton.LoadNewbieGuidePanel), 1, string.Empty);
                    CLoadingManager.singleton.AddAsyncLoadEventParamInt(new CLoadEventHandlerParamInt(CUIManager.singleton.PreLoadUIPanelToScene), CUIIDDefine.UI_FIGHT_HUD_MAIN_PANEL_ID, 1,
                                                                        CUIManager.singleton.GetPreLoadUILoadEventString(CUIIDDefine.UI_FIGHT_HUD_MAIN_PANEL_ID), string.Empty);

                    // Only the fast-begin and fast-match room types also preload the quick-game
                    // HUD. ROOM_MATCH, ROOM_ALL_PEOPLE_MATCH and other types add nothing.
                    switch (CData.playerInfo.GetRoomType())
                    {
                        case CommonDefine.ROOM_TYPE.ROOM_MATCH:
                            break;
                        case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
                            break;
                        case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
                        case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
                        case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
                        case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
                        case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
                        case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
                        case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
                        case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
                            CLoadingManager.singleton.AddAsyncLoadEventParamInt(new CLoadEventHandlerParamInt(CUIManager.singleton.PreLoadUIPanelToScene), CUIIDDefine.UI_FIGHT_HUD_QUICK_GAME_PANEL_ID, 1,
                                                                                CUIManager.singleton.GetPreLoadUILoadEventString(CUIIDDefine.UI_FIGHT_HUD_QUICK_GAME_PANEL_ID), string.Empty);
                            break;
                    }

                    CLoadingManager.singleton.StartLoadEvent(STR_SCENE_FIGHT);
                    break;
                }
        }
    }

    public void OnPreBeginLoadScene(string strScene)
    {
        PlaySceneMuisc(strScene);
    }

    public void OnBeginLoadScene(string strScene)
    {
        // Leaving a fight scene leaves the room first, whatever the target scene is.
        if (IsInFightScene())
        {
            CData.fight.LeaveRoom();
        }

        // The UI is saved only when going into a fight scene from another scene, so a
        // fight-to-fight load keeps the earlier snapshot that RecoverScenePanel later uses in the
        // main scene.
        if (!IsInFightScene() && IsFightScene(strScene))
        {
            CUIManager.singleton.SaveScenePanel();
        }

        PlaySceneMuisc(strScene);
    }

    // 播放场景背景音乐
    void PlaySceneMuisc(string strScene)
    {
        // Every scene gets the login theme; strScene does not pick the track. PlayMusic does
        // nothing when that track is already loaded and playing, so the music carries on across
        // scene loads.
        CSoundManager.singleton.PlayMusic(CSoundEffectDefine.STR_SOUND_MUSIC_LOGIN);
    }

    public void StartLoadScene(string strScene)
    {
        // Memory is trimmed only when the target is the loading scene, and before the load begins.
        CheckOptimizeMemory(strScene);

        Application.LoadLevel(strScene);
    }

    // 异步不可靠
    public AsyncOperation StartLoadSceneAsync(string strScene)
    {
        CheckOptimizeMemory(strScene);

        return Application.LoadLevelAsync(strScene);
    }

    void CheckOptimizeMemory(string strScene)
    {
        if (IsLoadingScene(strScene))
        {
            // ios 情况下需要优化, 暂时所有平台都优化
            CGameApp.singleton.OptimizeMemory();
        }
    }

    // Unity 相关函数
    public void OnSceneLoaded()
    {
        // These two must read strCurScene before it is overwritten below.
        strLastScene = strCurScene;
        if (!IsLoadingScene(strCurScene))
        {
            // 处理过渡的是正常的场景记下不然strRealLastScene会始终是加载场景
            strRealLastScene = strCurScene;
        }
        // Application.loadedLevelName is the scene Unity has just finished loading.
        strCurScene = Application.loadedLevelName;
        if (IsInMainScene() || IsInFightScene())
        {
            // A new empty GameObject named CSocialMain or CFightMain is created on each load of
            // these scenes; nothing is attached to it here.
            if (IsInMainScene())
            {
                GameObject go = new GameObject();
                go.name = "CSocialMain";
            }
            else
            {
                GameObject go = new GameObject();
                go.name = "CFightMain";
            }
        }

        // Each load resets time to normal speed, whatever the previous scene left.
        Time.timeScale = 1.0f;

        CUIManager.singleton.OnSceneLoadedBegin();

        if (IsInFightScene())
        {
            Application.targetFrameRate = CGameApp.singleton.GetGameFrameRate(CGameApp.FRAME_RATE_TYPE_FIGHT);
        }
        else
        {
            Application.targetFrameRate = CGameApp.singleton.GetGameFrameRate(CGameApp.FRAME_RATE_TYPE_NORMAL);
        }

        // The login and loading panels are held outside CUIManager's panel table, so they are
        // destroyed here according to the scene just left.
        if (IsLoginScene(strLastScene))
        {
            CUIManager.singleton.DestroyLoginPanel();
        }
        else if (IsLoadingScene(strLastScene))
        {
            CUIManager.singleton.DestroyLoadingPanel();
        }

        if (IsInLoginScene())
        {
            CUIManager.singleton.CreateLoginPanel();
            PlayCurSceneMusic();
        }
        else if (IsInLoadingScene())
        {
            // Coming from login, the panels preloaded there survive the loading scene. Coming from
            // anywhere else, all panels are destroyed here, while the records from SaveScenePanel
            // stay for recovery.
            if (!IsLoginScene(strLastScene)) // 不是从登录界面进入
            {
                CUIManager.singleton.DestroyAllUI();
            }

            CUIManager.singleton.CreateLoadingPanel();
            // -1 is Unity's platform default, which lifts the frame cap while loading.
            Application.targetFrameRate = -1;
        }
        else if (IsInFightScene())
        {
            CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_FIGHT_HUD_MAIN_PANEL_ID);
        }
        else if (IsInMainScene())
        {
            // strRealLastScene skips the loading scene, so it can tell the origins apart. Login
            // builds the HUD (plus create-role for a new role), fight rebuilds the saved panels,
            // and any other origin builds the HUD.
            if (IsLoginScene(strRealLastScene)) // 如果是登陆场景的话
            {
                CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID);

                if (CData.playerInfo.IsNewRole())
                {
                    CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_CREATE_ROLE_PANEL_ID);
                }
            }
            else if (IsFightScene(strRealLastScene))
            {
                CUIManager.singleton.RecoverScenePanel();
            }
            else
            {
                CUIManager.singleton.LoadUIPanelToScene(CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID);
            }
        }

        // -1 is SleepTimeout.NeverSleep, so the screen stays on.
        Screen.sleepTimeout = -1;

        if (IsInActiveScene())
        {
            CUIManager.singleton.CheckLoadPanelBySceneLoaded();
        }

        // Showing the recorded tip and hiding the loading indicator both wait for a scene that is
        // not the loading scene.
        if (!IsInLoadingScene())
        {
            CheckAndShowSceneLoadedTip();
        }

        if (!IsInLoadingScene())
        {
            CUIManager.singleton.HideUIByID(CUIIDDefine.UI_COMMON_PANEL_LOADING_PANEL_ID);
        }

        // 加载界面的根节点是实例化的  1.在登录场景中检查  2.在其他场景中检查
        if (!IsInLoadingScene() && !IsInLoginScene())
        {
            // Newbie guide checks run only outside the loading and login scenes.
            CNewbieGuideManager.singleton.CheckNewbieGuide(true);
            CNewbieGuideManager.singleton.CheckAndShowNewbieGuideWidget();
        }

        if (bForceLoadCompleteByDisconnect)
        {
            if (CSceneManager.singleton.IsInActiveScene())
            {
                // Lobby 和 Fight
                CUIPanelContral.ShowPanelByID(CUIIDDefine.UI_RECONNECTSERVER_PANEL_ID);
            }

            // Cleared even when no panel was shown, so the flag applies to one scene load only.
            bForceLoadCompleteByDisconnect = false;
        }
    }

    public void PlayCurSceneMusic()
    {
        PlaySceneMuisc(strCurScene);
    }

    public void RecordSceneLoadedTip(string strTip)
    {
        strSceneLoadedTip = strTip;
    }

    public void CheckAndShowSceneLoadedTip()
    {
        if (!string.IsNullOrEmpty(strSceneLoadedTip))
        {
            CUIPanelContral.ShowTip(strSceneLoadedTip);
            strSceneLoadedTip = string.Empty;
        }
    }

    void OnConfirmDisconnectServer()
    {
        CSDKInterface.singleton.Logout();
    }

    public void ForceLoadComplete()
    {
        bForceLoadCompleteByDisconnect = true;
    }
}
