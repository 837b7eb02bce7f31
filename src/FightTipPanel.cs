/*
 * Shows the text held in the static s_strTipPanelTip in a pop-up whose background stretches with
 * the label, then hides the panel once its timer runs out. Callers set the static string before
 * the panel is shown. OnEnable and the LoadUIComplete event for this panel's ID both refresh the
 * text and restart the timer for DEFAULT_SHOW_TIME. Update closes the panel once that timer is
 * over.
 */
using UnityEngine;

public class FightTipPanel : MonoBehaviour {
    const float DEFAULT_SHOW_TIME = 2.0f;
    private CTimer timerShow = new CTimer();
    public static string s_strTipPanelTip = string.Empty;

    private UISprite uiSpriteTipBg;
    private UILabel uiLabelTip;

    /// <summary>
    /// Label and background widths are captured in Awake and stay 0 if the matching child is
    /// missing.
    /// </summary>
    private int nInitWidthValue = 0;
    private int nWidthBGInit = 0;
    
	// Use this for initialization
	void Awake ()
    {
        Utils.AttachComponentByPath<UISprite>(ref uiSpriteTipBg, transform, "Tipbg");
        Utils.AttachComponentByPath<UILabel>(ref uiLabelTip, transform, "Tip");
        if (uiSpriteTipBg != null)
        {
            nWidthBGInit = uiSpriteTipBg.width;
        }
        if (uiLabelTip != null)
        {
            nInitWidthValue = uiLabelTip.width;
        }

        EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
	}

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
    }

    void OnEnable()
    {
        UpdateUI();
    }

    object OnLoadUIComplete(params object[] objs)
    {
        int nUIID = EventDispatcher.GetParamValue<int>(0, objs);
        if (nUIID != CUIIDDefine.UI_FIGHT_TIP_PANEL_ID)
        {
            return null;
        }

        UpdateUI();
        return null;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (timerShow.TimeOver())
        {
            CloseUI();
        }
	}

    private void UpdateUI()
    {
        if (uiLabelTip != null)
        {
            uiLabelTip.text = s_strTipPanelTip;

            if (uiSpriteTipBg != null)
            {
                // The background grows by exactly the label's extra width. With a background of
                // 300, a label first 200 wide and now 260 wide, the background becomes 360. A
                // label at or below 200 restores the width to 300.
                if (uiLabelTip.width > nInitWidthValue)
                {
                    uiSpriteTipBg.SetDimensions(nWidthBGInit + uiLabelTip.width - nInitWidthValue, uiSpriteTipBg.height);
                }
                else
                {
                    uiSpriteTipBg.SetDimensions(nWidthBGInit, uiSpriteTipBg.height);
                }
            }
        }

        timerShow.Startup(DEFAULT_SHOW_TIME);

        // An empty tip closes the panel at once and clears the timer that was just started.
        if (string.IsNullOrEmpty(s_strTipPanelTip))
        {
            CloseUI();
        }
    }

    void CloseUI()
    {
        timerShow.Clear();
        CUIManager.singleton.HideUI(this.gameObject);
    }
}
