/*
 * Shows decompression progress with a smoothed bar. UpdateUI starts decompression through the
 * version manager and resets the bar. Sync events set a target fraction capped at 0.99, and only
 * the success event sets it to 1. Each frame, Update moves the shown value toward the target in
 * fixed steps, faster once the target is 1, and CheckPercentComplete dispatches the completion
 * event after the bar reaches 1.
 */
using UnityEngine;

public class UserLoginPanelSubDecompressFile : MonoBehaviour
{
    private const float DEFAULT_PRO_STEP = 0.008f;
    private const float FAST_PRO_STEP = 0.02f;
    private UIProgressBar uiProLoading;
    private UILabel uiLabelTipPrecent;
    private UIWidget uiWidgetPrecent;
    private float fPercentCur = 0f;
    private float fPercentStep = 0f;
    private float fForegroundWidthInit = 0f;

    void Awake()
    {
        uiProLoading = GetComponentInChildren<UIProgressBar>();
        uiLabelTipPrecent = transform.FindChild("Anchor-Bottom/TipPrecent").GetComponent<UILabel>();
        uiWidgetPrecent = uiProLoading.transform.FindChild("Foreground/Widget").GetComponentInChildren<UIWidget>();
        UISprite progress = transform.FindChild("Anchor-Bottom/Progress/Foreground").GetComponent<UISprite>();
        fForegroundWidthInit = progress.width;

        EventDispatcher.GameWorld.Regist("strNewVersionDecompressFileSync", OnProgressSync);
        EventDispatcher.GameWorld.Regist("strNewVersionDecompressFileSuccess", OnDecompressFileSuccess);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("strNewVersionDecompressFileSync", OnProgressSync);
        EventDispatcher.GameWorld.UnRegist("strNewVersionDecompressFileSuccess", OnDecompressFileSuccess);
    }

    public void UpdateUI()
    {
        CVersionManager.singleton.RunDecompressFile();
        fPercentCur = 0f;
        fPercentStep = 0f;
        uiProLoading.value = 0f;
        uiLabelTipPrecent.text = string.Format("{0:d}%", 0);
    }

    private object OnProgressSync(object[] objs)
    {
        int nCur = EventDispatcher.GetParamValue<int>(0,objs);
        int nTotal = EventDispatcher.GetParamValue<int>(1,objs);
        if(nTotal == 0)
        {
            nTotal = 1;
        }

        // The cap at 0.99 means the bar can finish only after the success event; for example, 50
        // of 200 files gives 0.25.
        fPercentStep = nCur * 1f / nTotal;
		if (fPercentStep >= 1f)
        {
            fPercentStep = 0.99f;
        }

        return null;
    }

    private object OnDecompressFileSuccess(params object[] objs)
    {
		fPercentStep = 1f;
        return null;
    }

    private void UpdatePercent()
    {
        float fVal = fPercentCur;
        // Values past 0.99 show as 0.9999, which still rounds to 100%.
        if(fVal > 0.99f)
        {
            fVal = 0.9999f;
        }
        uiProLoading.value = fVal;
        uiLabelTipPrecent.text = string.Format("{0:d}%", Mathf.RoundToInt(fVal * 100));
        uiWidgetPrecent.transform.localPosition = new Vector3(fVal * fForegroundWidthInit, uiWidgetPrecent.transform.localPosition.y, uiWidgetPrecent.transform.localPosition.z);
    }

    void Update()
    {
        // Nothing moves until the first non-zero target, and the shown value can pass the target
        // by up to one step.
        if(fPercentStep > 0f && fPercentCur < fPercentStep)
        {
            if (fPercentStep >= 1f)
            {
                // At 0.02 per frame, a bar at 0.5 needs 25 frames to reach 1 after success.
                fPercentCur += FAST_PRO_STEP;
            }
            else
            {
                fPercentCur += DEFAULT_PRO_STEP;
            }
            UpdatePercent();
        }
        CheckPercentComplete();
    }

    private void CheckPercentComplete()
    {
        if (fPercentStep >= 1f && fPercentCur >= 1f)
        {
            // Fires once when the bar is complete.
            fPercentStep = 0f;
            EventDispatcher.GameWorld.DispatchEvent("strLoginPanelDecompressFileSuccess");
        }
    }
}
