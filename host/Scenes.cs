// The game's scene files, which are not part of the source: when the game loads a scene by name, the host
// builds here the root objects that scene would hold. Art inside them (the update panel) is left to the engine
// stand-in's placeholders.
//
// The managers of LoginScene (CGameApp, CUIManager with the UI root, CSDKInterface, ...) keep their state from
// one scene to the next: the UI root carries panels preloaded in LoadingScene into MainScene, CLoadingManager
// goes on loading after the scene change, CUIManager saves the hall's panels before a fight and brings them
// back after it. The code makes them once and never guards against a second copy, so they are built with the
// first LoginScene and kept (DontDestroyOnLoad); a later LoginScene (after a logout) finds them there.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        public const string START_SCENE = "StartScene";
        // The update gate's scene; no code names it, DolphinMgr goes on to StartScene.
        public const string UPDATE_SCENE = "UpdateScene";
        public const string UI_ROOT = "UI Root";

        // The roots kept across scenes, made with the first LoginScene.
        private static readonly List<GameObject> s_lstKept = new List<GameObject>();

        public static IList<GameObject> KeptObjects
        {
            get { return s_lstKept; }
        }

        // EngineRuntime.SceneBuilder.
        public static void Build(string strScene)
        {
            switch (strScene)
            {
                case UPDATE_SCENE:
                    BuildUpdateScene();
                    break;
                case START_SCENE:
                    BuildStartScene();
                    break;
                case CSceneManager.STR_SCENE_LOGIN:
                    BuildLoginScene();
                    break;
                case CSceneManager.STR_SCENE_FIGHT:
                    BuildFightScene();
                    break;
                // LoadingScene and MainScene hold nothing of their own: their panels go under the kept UI root.
            }
        }

        // The splash: StartScene fades in its sprites, then loads LoginScene.
        static void BuildStartScene()
        {
            GameObject goScene = new GameObject("StartScene");
            AddChild(goScene, "Background");
            SpriteRenderer spriteLogo = AddChild(goScene, "Logo").AddComponent<SpriteRenderer>();
            StartScene startScene = goScene.AddComponent<StartScene>();
            startScene.splashList = new List<SpriteRenderer> { spriteLogo };
        }

        static void BuildLoginScene()
        {
            if (null != GameObject.Find("CGameApp"))
            {
                return;
            }
            s_lstKept.Clear();

            // Before CUIManager, which takes it as its root in Awake.
            GameObject goUIRoot = BuildUIRoot();
            Keep(goUIRoot);

            // The scene carries the resource version text in CGameApp's field, read in its Awake.
            GameObject goApp = Keep(new GameObject("CGameApp"));
            goApp.SetActive(false);
            goApp.AddComponent<CGameApp>().assetVersion = Resources.Load("ResVesion") as TextAsset;
            goApp.SetActive(true);

            Keep(new GameObject("CUIManager")).AddComponent<CUIManager>();

            // The Java side sends its callbacks to the object of this name.
            Keep(new GameObject(AndroidBridge.CallbackObjectName)).AddComponent<CSDKInterface>();

            Keep(new GameObject("CLoadingManager")).AddComponent<CLoadingManager>();

            GameObject goSound = Keep(new GameObject("CSoundManager"));
            // The scene's music source loops its track.
            goSound.AddComponent<AudioSource>().loop = true;
            goSound.AddComponent<CSoundManager>();

            Keep(new GameObject("CResManager")).AddComponent<CResManager>();
            Keep(new GameObject("CModelManager")).AddComponent<CModelManager>();
            Keep(new GameObject("CNewbieGuideManager")).AddComponent<CNewbieGuideManager>();

            GameObject goMovie = Keep(new GameObject("CMovieManager"));
            AddChild(goMovie, "Movie");
            AddChild(goMovie, "Camera").AddComponent<Camera>();
            AddChild(goMovie, "MovieClick");
            goMovie.AddComponent<CMovieManager>();
        }

        // NGUI's root: "UI Root" with its "Camera" child carrying the UICamera that delivers clicks.
        static GameObject BuildUIRoot()
        {
            GameObject goUIRoot = new GameObject(UI_ROOT);
            goUIRoot.AddComponent<UIRoot>();
            GameObject goCamera = AddChild(goUIRoot, "Camera");
            Camera camera = goCamera.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 1f;
            goCamera.AddComponent<UICamera>();
            return goUIRoot;
        }

        // The fishing stage: CFightStage finds the camera, the seabed and the shadow by their tags.
        static void BuildFightScene()
        {
            GameObject goCamera = new GameObject("Main Camera");
            goCamera.tag = "MainCamera";
            goCamera.AddComponent<Camera>();

            GameObject goSeabed = new GameObject("seabed");
            goSeabed.tag = "seabed";
            goSeabed.AddComponent<Renderer>();

            GameObject goShadow = new GameObject("dynamicShadow");
            goShadow.tag = "dynamicShadow";

            new GameObject("CFightStage").AddComponent<CFightStage>();
        }

        // The update gate: DolphinMgr checks the versions, VerUpdatePanel (a placeholder for its art) shows how
        // it goes; then DolphinMgr loads StartScene.
        static void BuildUpdateScene()
        {
            DolphinMgr dolphinMgr = new GameObject("DolphinMgr").AddComponent<DolphinMgr>();
            dolphinMgr.m_startScene = START_SCENE;

            GameObject goUIRoot = BuildUIRoot();
            GameObject goPanel = NGUITools.AddChild(goUIRoot, Resources.Load("UI/VerUpdatePanel") as GameObject);
            goPanel.name = "VerUpdatePanel";
        }

        static GameObject AddChild(GameObject goParent, string strName)
        {
            GameObject go = new GameObject(strName);
            go.transform.parent = goParent.transform;
            return go;
        }

        static GameObject Keep(GameObject go)
        {
            Object.DontDestroyOnLoad(go);
            s_lstKept.Add(go);
            return go;
        }
    }
}
