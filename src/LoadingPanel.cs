/*
 * Drives the loading screen's progress bar. fPercentStep is the target; it grows from loader sync
 * events and is set when loading finishes. Each frame the displayed fPercentCur creeps toward the
 * target, which is never taken as lower than 0.8, at a slow or fast rate. When loading is done, a
 * non-fight scene is loaded directly once the bar fills. A fight scene instead loads
 * asynchronously with activation held back: its progress feeds the target, and activation is
 * allowed only when the bar reaches 1. Start picks a random starting fill and tip and sets the
 * background texture.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LoadingPanel : MonoBehaviour
{
    private const int MAX_TIP_AMOUT = 21;
    private const float DEFAULT_PRO_STEP = 0.005f;
    private const float FAST_PRO_STEP = 0.025f;
    /// <summary>
    /// The value the target jumps to when an asynchronous fight scene load begins.
    /// </summary>
    private const float ASYNC_PRECENT = 0.5f;
    private const float INIT_PRECENT_PRE_MIN = 0.3f;
    private const float INIT_PRECENT_PRE_MAX = 0.5f;
    /// <summary>
    /// Floor on the target, so the bar advances to 0.8 even before any progress arrives.
    /// </summary>
    private const float MIN_PRECENT_PRE = 0.8f;
    private const int MIN_LOADING_INDEX = 0;
    private const int MAX_LOADING_INDEX = 3;

    private UIProgressBar uiProLoading1;
    private UIProgressBar uiProLoading2;
    private UIWidget uiWidgetPrecent;
    private UILabel uiLabelTips;
    private UITexture uiTextureBG;

    private bool bAsyncLoadScene;
    private AsyncOperation async;

    private float fPercentCur;
    private float fPercentStep;
    private string strLoadScene;

    private float fForegroundWidthInit;

    void Awake()
    {
        Utils.AttachComponentByPath(ref uiProLoading1, transform, "Anchor-bottom/ProgressBar1");
        Utils.AttachComponentByPath(ref uiProLoading2, transform, "Anchor-bottom/ProgressBar2");
        Utils.AttachComponentByPath(ref uiTextureBG, transform, "bgImg");

        UISprite spriteForground = uiProLoading1.transform.FindChild("Foreground").GetComponentInChildren<UISprite>();
        // The initial foreground width serves as the full-bar width for placing the percent
        // marker.
        fForegroundWidthInit = spriteForground.width;
        uiWidgetPrecent = uiProLoading1.transform.FindChild("Foreground/Widget").GetComponentInChildren<UIWidget>();
        uiLabelTips = transform.FindChild("Anchor-bottom/txtTips").GetComponent<UILabel>();

        EventDispatcher.GameWorld.Regist("LoadManagerSync", new MyEventHandler(OnLoadSync));
        EventDispatcher.GameWorld.Regist("LoadManagerDone", new MyEventHandler(OnLoadDone));
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadManagerSync", new MyEventHandler(OnLoadSync));
        EventDispatcher.GameWorld.UnRegist("LoadManagerDone", new MyEventHandler(OnLoadDone));
    }

    void Start()
    {
        bAsyncLoadScene = false;
        fPercentCur = UnityEngine.Random.Range(INIT_PRECENT_PRE_MIN, INIT_PRECENT_PRE_MAX);
        fPercentStep = 0f;
        strLoadScene = String.Empty;

        // Random.Range with integers excludes the maximum, so the keys run from loading_tip_1 to
        // loading_tip_20.
        string strKey = string.Format("loading_tip_{0:d}", UnityEngine.Random.Range(1, MAX_TIP_AMOUT));
        uiLabelTips.text = CConfig.CString.GetStr(strKey);

        if (uiTextureBG != null)
        {
            Texture textureBG = CUIManager.singleton.GetLoadingBG();
            if (textureBG != null)
            {
                uiTextureBG.mainTexture = textureBG;
            }
            else
            {
                uiTextureBG.mainTexture = null;
            }
        }

        UpdateUI();
    }

    /// <summary>
    /// Picks random keys whose strings have the form "level#text". It returns the text of the first
    /// tip whose level is at or below the player's level, removing each rejected key from the
    /// caller's list. If none qualifies, it returns the text of the first well-formed tip it saw,
    /// or an empty string. For example, "5#Hint" with the player at level 7 returns "Hint".
    /// </summary>
    private string GetLoadingTip(List<string> lstStringKey)
    {
        if (lstStringKey == null || lstStringKey.Count <= 0)
        {
            return String.Empty;
        }
        string result = String.Empty;
        while (true)
        {
            if (lstStringKey.Count <= 0)
            {
                break;
            }
            int index = UnityEngine.Random.Range(0, lstStringKey.Count);
            if (index < 0 || index >= lstStringKey.Count)
            {
                break;
            }
            string strTip = CConfig.CString.GetStr(lstStringKey[index]);

            string[] str = strTip.Split('#');
            if (str.Length <= 1)
            {
                lstStringKey.RemoveAt(index);
            }
            else
            {
                try
                {
                    if (string.IsNullOrEmpty(result))
                    {
                        result = str[1];
                    }

                    int nLevel = Convert.ToInt32(str[0]);
                    if (nLevel <= CData.playerInfo.GetLev())
                    {
                        return str[1];
                    }
                    else
                    {
                        lstStringKey.RemoveAt(index);
                    }
                }
                catch (Exception)
                {
                    lstStringKey.RemoveAt(index);
                }
            }
        }

        return result;
    }

    void Update()
    {
        // The loading manager is ticked from this Update every frame.
        CLoadingManager.singleton.OnTimer();

        if (bAsyncLoadScene && async != null)
        {
            if (fPercentStep < 1)
            {
                float nPercent = async.progress;
                // The async progress is treated as finished at 0.9 or above. Below that it is
                // doubled, so 0.3 sets the target to 0.6.
                if (nPercent >= 0.9f)
                {
                    fPercentStep = 1;
                }
                else
                {
                    fPercentStep = nPercent * 2f;
                }
            }
        }

        // Example: from a start of 0.4 the bar climbs 0.005 per frame and reaches 0.8 after 80
        // frames. It then waits until the target reaches 1 and climbs 0.025 per frame from there.
        float fPercentBase = fPercentStep;
        if (fPercentBase < MIN_PRECENT_PRE)
        {
            fPercentBase = MIN_PRECENT_PRE;
        }
     
        if (fPercentBase > 0f && fPercentCur < fPercentBase)
        {
            if (fPercentStep >= 1)
            {
                fPercentCur += FAST_PRO_STEP;
            }
            else
            {
                fPercentCur += DEFAULT_PRO_STEP;
            }
            UpdateUI();
        }

        CheckLoadingComplete();
    }

    private void CheckLoadingComplete()
    {
        // Completion needs both the target and the displayed bar to have reached 1.
        if (fPercentStep >= 1 && fPercentCur >= 1)
        {
            if (!bAsyncLoadScene)
            {
                Singleton<CSceneManager>.singleton.StartLoadScene(strLoadScene);
            }
            else if (async != null)
            {
                async.allowSceneActivation = true;
            }
        }
    }

    private object OnLoadSync(params object[] objs)
    {
        CLoadEvent evt = EventDispatcher.GetParamValue<CLoadEvent>(0, objs);
        if (evt == null)
        {
            return null;
        }

        // nWeight counts in percent, so a weight of 25 adds 0.25. The cap at 0.99 means only
        // OnLoadDone marks loading complete.
        fPercentStep += evt.nWeight / 100f;
        if (fPercentStep >= 1)
        {
            fPercentStep = 0.99f;
        }
        
        return null;
    }

    private object OnLoadDone(params object[] objs)
    {
        strLoadScene = EventDispatcher.GetParamValue<string>(0, objs);

        // Non-fight scenes jump straight to a target of 1 and fill at the fast rate; fight scenes
        // restart at 0.5 and follow the async progress.
        fPercentStep = 1f;
        if (Singleton<CSceneManager>.singleton.IsFightScene(strLoadScene))
        {
            fPercentStep = ASYNC_PRECENT;
            bAsyncLoadScene = true;
            StartCoroutine(AsyncLoadScene());
        }
        else
        {
            bAsyncLoadScene = false;
        }

        return null;
    }

    private IEnumerator AsyncLoadScene()
    {
        async = Singleton<CSceneManager>.singleton.StartLoadSceneAsync(strLoadScene);
        if (async != null)
        {
            // With activation held back, the scene does not switch until CheckLoadingComplete sets
            // the flag.
            async.allowSceneActivation = false;
        }

        yield return async;
    }

    private void UpdateUI()
    {
        float fUIPercent = fPercentCur;
        // Values above 0.99 are shown as 0.9999, so the bar never reads exactly full.
        if (fUIPercent > 0.99f)
        {
            fUIPercent = 0.9999f;
        }

        uiProLoading1.value = fUIPercent;
        uiProLoading2.value = fUIPercent;
        // The marker's x is the fraction times the initial width; 0.5 × 600 gives 300.
        uiWidgetPrecent.transform.localPosition = new Vector3(fUIPercent * fForegroundWidthInit, uiWidgetPrecent.transform.localPosition.y, uiWidgetPrecent.transform.localPosition.z);
    }
}
