/*
 * Shows the progress of the full-package download. Awake caches the bar, labels and marker and
 * subscribes to the download sync and fail events, which are ignored while the panel is inactive.
 * UpdateUI resets the counters and starts the speed timer. Update refreshes the size and speed
 * label on each timer tick and calls the download again when the retry timer reports time over.
 */
using UnityEngine;

public class UserLoginPanelSubBigVersionUpdateBigLoad : MonoBehaviour
{
    /// <summary>
    /// Serves both as the speed label period and as the retry delay.
    /// </summary>
    private const float DOWN_UPDATE_TIME = 0.5f;
    private UIProgressBar uiProLoading;
    private UILabel uiLabelTip2;
    private UILabel uiLabelTipPrecent;
    private CTimer timerDownTipUpdate = new CTimer();
    private CTimer timerDownReLoad = new CTimer();
    private UIWidget uiWidgetPrecent;
    private float fSizeTotal = 0f;
    private float fDownLast = 0f;
    private float fDownCur = 0f;
    private float fForegroundWidthInit = 0f;
    private int nDownloadFailCount = 0;

    void Awake()
    {
        uiProLoading = GetComponentInChildren<UIProgressBar>();
        uiLabelTip2 = transform.FindChild("Anchor-Bottom/Tip2").GetComponent<UILabel>();
        uiLabelTipPrecent = transform.FindChild("Anchor-Bottom/TipPrecent").GetComponent<UILabel>();
        UISprite progress = transform.FindChild("Anchor-Bottom/Progress/Foreground").GetComponent<UISprite>();
        fForegroundWidthInit = progress.width;
        uiWidgetPrecent = uiProLoading.transform.FindChild("Foreground/Widget").GetComponentInChildren<UIWidget>();

        EventDispatcher.GameWorld.Regist("strNewVersionPointDownSync", OnNewVersionPointDownSync);
        EventDispatcher.GameWorld.Regist("strNewVersionPointDownFail", OnNewVersionPointDownFail);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("strNewVersionPointDownSync", OnNewVersionPointDownSync);
        EventDispatcher.GameWorld.UnRegist("strNewVersionPointDownFail", OnNewVersionPointDownFail);
    }

    private object OnNewVersionPointDownSync(object[] objs)
    {
        if(!gameObject.activeInHierarchy)
        {
            return null;
        }

        long lCount = EventDispatcher.GetParamValue<long>(0, objs);
        long lTotal = EventDispatcher.GetParamValue<long>(1, objs);
        // A zero total is replaced by 1 so the division below cannot divide by zero.
        if(lTotal == 0)
        {
            lTotal = 1;
        }

        // fDownCur is kept in KB for the speed label, while the percent uses MB; fSizeTotal keeps
        // the first total seen after a reset.
        fDownCur = (float)lCount / 1024;
        float fCount = (float)lCount / 1024 / 1024;
        float fTotal = (float)lTotal / 1024 / 1024;
        if(Mathf.Approximately(fSizeTotal, 0f))
        {
            fSizeTotal = fTotal;
        }

        // For example, 5 MB of 20 MB gives 0.25, shown as 25% with the marker at a quarter of the
        // foreground width measured in Awake.
        float fPrecent = fCount / fTotal;
        fPrecent = Mathf.Clamp01(fPrecent);
        uiProLoading.value = fPrecent;
        uiLabelTipPrecent.text = string.Format("{0:d}%", Mathf.RoundToInt(fPrecent * 100));
        uiWidgetPrecent.transform.localPosition = new Vector3(fPrecent * fForegroundWidthInit, uiWidgetPrecent.transform.localPosition.y, uiWidgetPrecent.transform.localPosition.z);

        return null;
    }

    private object OnNewVersionPointDownFail(object[] objs)
    {
        if(!gameObject.activeInHierarchy)
        {
            return null;
        }

        // The third failure since the last UpdateUI reports the version check as failed instead of
        // scheduling another retry.
        nDownloadFailCount++;
        if(nDownloadFailCount >= 3)
        {
            CVersionManager.singleton.CheckNewVersionFail();
            return null;
        }

        timerDownReLoad.Startup(DOWN_UPDATE_TIME);
        return null;
    }

    void Update()
    {
        if(timerDownTipUpdate.IsActive() && timerDownTipUpdate.ToNextTime())
        {
            // The KB gained since the last tick is rounded, then doubled to give KB per second for
            // the 0.5 second period; 300 KB in one tick shows 600.
            uiLabelTip2.text = CConfig.CString.FormatStr("strLoginNewVersionDownPrecent", new object[] { fSizeTotal, Mathf.RoundToInt(fDownCur - fDownLast) * 2 });
            fDownLast = fDownCur;
        }

        if(timerDownReLoad.TimeOver())
        {
            CVersionManager.singleton.DownloadPakNewVersionPackage();
        }
    }

    public void UpdateUI()
    {
        nDownloadFailCount = 0;
        fSizeTotal = 0f;
        timerDownTipUpdate.Startup(DOWN_UPDATE_TIME);
        fDownLast = 0f;
        fDownCur = 0f;
        uiProLoading.value = 0f;
        uiLabelTip2.text = CConfig.CString.FormatStr("strLoginNewVersionDownPrecent", new object[] { fSizeTotal, 0 });
        uiLabelTipPrecent.text = string.Format("{0:d}%", 0);
    }
}
