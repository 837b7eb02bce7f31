/*
 * Shows download and unpack progress for a resource update. UpdateUI, called by the confirm
 * dialog, resets the bar and counters and starts a repeating speed timer. The version manager's
 * events then drive the bar from byte counts, show the unpack and unpack-failure messages, and
 * signal a successful check. Update polls three timers. One rewrites the speed line; the other two
 * are started by failure or success with a WAIT_TIME delay and then dispatch the matching result
 * event, so the message stays on screen for that delay first.
 */
using UnityEngine;

public class UserLoginPanelSubResVersionUpdateResLoad : MonoBehaviour {

    const float WAIT_TIME = 2.0f;

    const float DOWN_UPDATE_TIME = 0.5f;

    UIProgressBar uiProLoading;
    UILabel uiLabelTip1;
    UILabel uiLabelTip2;
    UILabel uiLabelTipPrecent;

    UIWidget uiWidgetPrecent;

    CTimer timerSuccess = new CTimer();
    CTimer timerFail = new CTimer();
    CTimer timerDownTipUpdate = new CTimer();

    /// <summary>
    /// Megabyte total from the confirm dialog, shown in the speed line.
    /// </summary>
    float fSizeTotal = 0;

    float fDownLast = 0;
    float fDownCur = 0;
    /// <summary>
    /// Width of the foreground sprite at Awake, used as the full length when placing the percent
    /// widget along the bar.
    /// </summary>
    float fForegroundWidthInit;

    void Awake() {
        uiProLoading = GetComponentInChildren<UIProgressBar>();
        uiLabelTip1 = transform.FindChild("Anchor-Bottom/Tip1").GetComponent<UILabel>();
        uiLabelTip2 = transform.FindChild("Anchor-Bottom/Tip2").GetComponent<UILabel>();
        uiLabelTipPrecent = transform.FindChild("Anchor-Bottom/TipPrecent").GetComponent<UILabel>();

        UISprite uiSprite = transform.FindChild("Anchor-Bottom/Progress/Foreground").GetComponent<UISprite>();
        fForegroundWidthInit = uiSprite.width;
        uiWidgetPrecent = uiProLoading.transform.FindChild("Foreground/Widget").GetComponentInChildren<UIWidget>();

        EventDispatcher.GameWorld.Regist("strNewVersionPointDownSync", OnNewVersionPointDownSync);
        EventDispatcher.GameWorld.Regist("strNewVersionCompressSync", OnNewVersionCompressSync);
        EventDispatcher.GameWorld.Regist("strNewVersionCompressFail", OnNewVersionCompressFail);

        EventDispatcher.GameWorld.Regist("strNewVersionCheckSuccess", OnNewVersionCheckSuccess);
    }

    void OnDestroy() {
        EventDispatcher.GameWorld.UnRegist("strNewVersionPointDownSync", OnNewVersionPointDownSync);
        EventDispatcher.GameWorld.UnRegist("strNewVersionCompressSync", OnNewVersionCompressSync);
        EventDispatcher.GameWorld.UnRegist("strNewVersionCompressFail", OnNewVersionCompressFail);

        EventDispatcher.GameWorld.UnRegist("strNewVersionCheckSuccess", OnNewVersionCheckSuccess);
    }

    object OnNewVersionPointDownSync(params object[] objs) {
        long llPointCurrent = EventDispatcher.GetParamValue<long>(0, objs);
        long llTotalCount = EventDispatcher.GetParamValue<long>(1, objs);
        // A zero total is forced to 1, so the ratio below never divides by zero.
        if (0 == llTotalCount) {
            llTotalCount = 1;
        }

        // Kept in kilobytes for the speed line in Update.
        fDownCur = llPointCurrent / 1024.0f;

        float fMB = (float)llPointCurrent / 1024f / 1024f;
        float fTotalMB = (float)llTotalCount / 1024f / 1024f;

        // The megabyte conversion cancels out, so this is current bytes over total bytes, clamped
        // to 0..1. For example, 3 MB of 12 MB gives 0.25, which shows as 25% with the widget a
        // quarter of the way along the width.
        float fPercent = (float)fMB / (float)fTotalMB;
        fPercent = Mathf.Clamp01(fPercent);

        uiProLoading.value = fPercent;

        uiLabelTipPrecent.text = string.Format("{0:d}%", Mathf.RoundToInt(fPercent * 100));

        uiWidgetPrecent.transform.localPosition = new Vector3(fPercent * fForegroundWidthInit, uiWidgetPrecent.transform.localPosition.y, uiWidgetPrecent.transform.localPosition.z);

        return null;
    }
    object OnNewVersionCompressSync(params object[] objs) {
        timerDownTipUpdate.Clear();

        // The download is complete at this point, so the percent is pinned at 100 and the speed
        // timer is cleared.
        uiLabelTip1.text = CConfig.CString.GetStr("strLoginNewVersionUnCompress");
        uiLabelTip2.text = CConfig.CString.FormatStr("strLoginNewVersionDownDone");
        uiLabelTipPrecent.text = string.Format("{0:d}%", 100);

        return null;
    }
    object OnNewVersionCompressFail(params object[] objs) {
        timerDownTipUpdate.Clear();

        int nRetCode = EventDispatcher.GetParamValue<int>(0, objs);

        uiLabelTip1.text = CConfig.CString.FormatStr("strLoginNewVersionUnCompressError", nRetCode);
        uiLabelTip2.text = CConfig.CString.FormatStr("strLoginNewVersionDownDone");
        uiLabelTipPrecent.text = string.Format("{0:d}%", 100);

        // After WAIT_TIME (2 s), Update dispatches strNewVersionCheckFail.
        timerFail.Startup(WAIT_TIME);

        return null;
    }
    object OnNewVersionCheckSuccess(params object[] objs) {
        // After WAIT_TIME, Update dispatches strNewVersionLoginPanelNewVersionSuccess.
        timerSuccess.Startup(WAIT_TIME);
        return null;
    }

    void Update() {
        if (timerDownTipUpdate.IsActive() && timerDownTipUpdate.ToNextTime()) {
            // The speed is the kilobyte gain since the previous tick times 2, which matches the
            // 0.5 s DOWN_UPDATE_TIME. For example, fDownLast 1000 and fDownCur 1500 give 500 × 2 =
            // 1000.
            uiLabelTip2.text = CConfig.CString.FormatStr("strLoginNewVersionDownPrecent", fSizeTotal, Mathf.RoundToInt(fDownCur - fDownLast) * 2);
            fDownLast = fDownCur;
        }

        if (timerFail.TimeOver()) {
            EventDispatcher.GameWorld.DispatchEvent("strNewVersionCheckFail");
        }

        if (timerSuccess.TimeOver()) {
            EventDispatcher.GameWorld.DispatchEvent("strNewVersionLoginPanelNewVersionSuccess");
        }
    }

    public void UpdateUI(float fSize) {
        // Both result timers are cleared first, so a result left pending from an earlier run is
        // dropped.
        timerSuccess.Clear();
        timerFail.Clear();

        fSizeTotal = fSize;

        timerDownTipUpdate.Startup(DOWN_UPDATE_TIME);

        fDownLast = 0;
        fDownCur = 0;

        uiProLoading.value = 0.0f;

        uiLabelTip1.text = CConfig.CString.GetStr("strLoginNewVersionDown");
        uiLabelTip2.text = CConfig.CString.FormatStr("strLoginNewVersionDownPrecent", fSizeTotal, 0);

        uiLabelTipPrecent.text = string.Format("{0:d}%", 0);
    }
}
