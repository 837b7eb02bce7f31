using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Host;
using Network;
using UnityEngine;

// The engine stand-in is one static world: tests that start it must not run side by side.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Shared set-up for tests that run the game as the host starts it: the engine stand-in on the
    /// repository's data/ folder and a fresh persistent folder, the host's scenes, the first scene
    /// loaded, and frames stepped until something holds.
    /// </summary>
    public sealed class GameHarness : IDisposable
    {
        private readonly string m_strPersistent;
        private readonly bool m_bKeepPersistent;

        /// <summary>
        /// A persistent folder given by the caller is kept at the end, so a second start can read it.
        /// </summary>
        public GameHarness(bool bGate = false, string strPersistent = null)
        {
            m_bKeepPersistent = null != strPersistent;
            m_strPersistent = strPersistent ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_strPersistent);

            // Plain singletons outlive a test; these hold the scene, the settings file's folder, the
            // player and the string table (with the addresses of the last test's server).
            Singleton<CSceneManager>.ReleaseInstance();
            CStringConfig.ReleaseInstance();
            Singleton<CLocalDataManager>.ReleaseInstance();
            NetworkMgr.singleton.Release();
            NetworkMgr.ReleaseInstance();
            Singleton<CPlayerInfoData>.ReleaseInstance();

            Host.Program.Start(DataPath, m_strPersistent, bGate);
        }

        public static string DataPath
        {
            get { return FindDataPath(); }
        }

        // data/ beside Game.slnx, above this source file (the build's output may be elsewhere).
        static string FindDataPath([CallerFilePath] string strSourceFile = "")
        {
            foreach (string strStart in new string[] { Path.GetDirectoryName(strSourceFile), AppContext.BaseDirectory })
            {
                for (DirectoryInfo dir = new DirectoryInfo(strStart); dir != null; dir = dir.Parent)
                {
                    if (File.Exists(Path.Combine(dir.FullName, "Game.slnx")))
                    {
                        return Path.Combine(dir.FullName, "data");
                    }
                }
            }
            throw new DirectoryNotFoundException("data/ of the repository");
        }

        public string PersistentPath
        {
            get { return m_strPersistent; }
        }

        /// <summary>
        /// Runs frames of the host's length until the condition holds (true) or the game time runs
        /// out (false).
        /// </summary>
        public bool StepUntil(Func<bool> condition, float fSeconds = 30f)
        {
            for (float fTime = 0f; fTime < fSeconds; fTime += Host.Program.FRAME_TIME)
            {
                EngineRuntime.Step(Host.Program.FRAME_TIME);
                if (condition())
                {
                    return true;
                }
            }
            return false;
        }

        public void Step(float fSeconds)
        {
            StepUntil(() => false, fSeconds);
        }

        /// <summary>
        /// Splash, then LoginScene with its managers.
        /// </summary>
        public void ToLoginScene()
        {
            if (!StepUntil(() => Singleton<CSceneManager>.singleton.IsInLoginScene() && null != GameObject.Find("UI Root/UserLoginPanel")))
            {
                throw new InvalidOperationException("LoginScene not reached");
            }
        }

        /// <summary>
        /// From LoginScene into the main hall, the server's two answers to the login given at once.
        /// </summary>
        public void ToMainScene()
        {
            ToLoginScene();
            Singleton<CSceneManager>.singleton.LoadSocialScene(0);
            Step(1f);
            EventDispatcher.GameWorld.DispatchEvent("LoadManagerOccupiedEvent", "loginLobbyServerSuccess");
            EventDispatcher.GameWorld.DispatchEvent("LoadManagerOccupiedEvent", "loginLobbyServerSuccessQueryDataSuccess");
            if (!StepUntil(() => Singleton<CSceneManager>.singleton.IsInMainScene() && CUIManager.singleton.IsUIPanelVisiableByID(1000), 10f))
            {
                throw new InvalidOperationException("MainScene not reached");
            }
        }

        /// <summary>
        /// Every object is destroyed as a scene change would (OnDestroy takes the listeners off the
        /// game's event dispatcher), then the folder goes.
        /// </summary>
        public void Dispose()
        {
            foreach (GameObject go in new List<GameObject>(EngineRuntime.SceneObjects()))
            {
                if (null != go && null == go.transform.parent)
                {
                    UnityEngine.Object.DestroyImmediate(go);
                }
            }
            NetworkMgr.singleton.Release();
            if (m_bKeepPersistent)
            {
                return;
            }
            try
            {
                Directory.Delete(m_strPersistent, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
