/*
 * Generic confirmation dialog, configured through static fields that callers set before opening
 * it. When its load event arrives, UpdateUI copies those statics into instance fields and picks
 * which buttons to show from the dialog type. It then starts or clears the ten-second countdown
 * and resets every static to its default, so the settings apply to a single opening. Each button
 * runs its own callback, if one is set, and then dispatches the close-animation event; when the
 * countdown expires, Update takes the confirm path.
 */
using UnityEngine;
// 通用的提示界面
public class CommonConfirmPanel : MonoBehaviour
{
//外部实现信息
    public static int s_nConfirmDialogType;// dialog的类型
    public static string s_strDialogTitle = string.Empty;// 内容
    public static VoidDelegateEventHandler s_eventHandlerDialogOk;// 确定回调
    public static VoidDelegateEventHandler s_eventHandlerDialogCancel;// 取消回调
    public static VoidDelegateEventHandler s_eventHandlerBtnClose; //右上角关闭按钮的回调处理
    public static bool s_bTimeOutClose = true; // 10秒后时间到自动确定
    public static bool s_bAllowClose = true;// 是否显示关闭按钮

	private const int TotalTime = 10; // 10秒后自动关闭
	private UILabel m_content;// 内容文本
	private UILabel m_countdown;// 倒计时文本

	private ExButton m_btnClose;// 关闭按钮
	private ExButton m_btnConfirm;// 确认按钮
    /// <summary>
    /// Shown instead of m_btnConfirm in the OK/cancel layout; both confirm buttons call
    /// OnClickConfirm.
    /// </summary>
    private ExButton m_btnConfirm1;// 确认按钮2
	private ExButton m_btnCancel;// 取消按钮
//限制操作信息
	private int nConfirmDialogType;// dialog的类型
	private VoidDelegateEventHandler eventHandlerOk;// 确定回调
	private VoidDelegateEventHandler eventHandlerCancel;// 取消回调
    private VoidDelegateEventHandler eventHandlerBtnColse; //右上角关闭按钮的回调处理
	private CTimer m_timerCountdown = new CTimer();
	private void Awake()
	{
		m_content = transform.FindChild("MainPanel/Texts/Content").GetComponent<UILabel>();
		m_countdown = transform.FindChild("MainPanel/Texts/Countdown").GetComponent<UILabel>();

		m_btnClose = transform.FindChild("MainPanel/Btns/btn_close").GetComponent<ExButton>();
		m_btnConfirm = transform.FindChild("MainPanel/Btns/btn_confirm").GetComponent<ExButton>();
        m_btnConfirm1 = transform.FindChild("MainPanel/Btns/btn_confirm1").GetComponent<ExButton>();
		m_btnCancel = transform.FindChild("MainPanel/Btns/btn_Cancel").GetComponent<ExButton>();

		m_btnClose.onClick.Add( new EventDelegate( BtnClose ) );
		m_btnConfirm.onClick.Add( new EventDelegate( OnClickConfirm ) );
        m_btnConfirm1.onClick.Add(new EventDelegate(OnClickConfirm));
		m_btnCancel.onClick.Add( new EventDelegate( OnCancelClick ) );
		m_btnConfirm.SetBtnTypeToBigBtn();
        m_btnConfirm1.SetBtnTypeToBigBtn();
		m_btnCancel.SetBtnTypeToBigBtn();

		EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
		EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnShowUIToScreen);
	}

	private void OnDestroy()
	{
		EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
		EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnShowUIToScreen);
	}

	private object OnLoadUIComplete(object[] objs) 
	{
		int nWindowID = EventDispatcher.GetParamValue<int>( 0 , objs );
		if (nWindowID != CUIIDDefine.UI_COMMONCONFIRM_PANEL_ID)
		{
			return null;
		}
		UpdateUI();
		return null;
	}

	private object OnShowUIToScreen( params object[] objs )
	{
		int nWindowID = EventDispatcher.GetParamValue<int>( 0 , objs );
		if (nWindowID == CUIIDDefine.UI_COMMONCONFIRM_PANEL_ID)
		{
			EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", nWindowID);
		}
		return null;
	}
    /// <summary>
    /// 更新调整界面
    /// </summary>
	private void UpdateUI()
	{
		m_content.text = s_strDialogTitle;
        // The instance copies keep this opening's type and callbacks after the statics are reset
        // below.
        nConfirmDialogType = s_nConfirmDialogType;
		eventHandlerOk = s_eventHandlerDialogOk;
		eventHandlerCancel = s_eventHandlerDialogCancel;
        eventHandlerBtnColse = s_eventHandlerBtnClose;
		// OK/cancel shows cancel plus the second confirm button, and OK shows only the first
		// confirm button. NONE leaves the buttons in whatever state the previous opening set.
		switch (nConfirmDialogType) 
		{
		    case (int)CONFORM_DIALOG_TYPE.CDT_OKCANCEL :
			    m_btnConfirm.gameObject.SetActive( false );
			    m_btnCancel.gameObject.SetActive( true );
                m_btnConfirm1.gameObject.SetActive(true);
				break;
            case (int)CONFORM_DIALOG_TYPE.CDT_OK :
    			m_btnConfirm.gameObject.SetActive( true );
			    m_btnCancel.gameObject.SetActive( false );
                m_btnConfirm1.gameObject.SetActive(false);
				break;
			case (int)CONFORM_DIALOG_TYPE.CDT_NONE :
    			break;
		}

        if (s_bTimeOutClose)
        {
            m_timerCountdown.Startup(TotalTime);
            // The label is filled immediately, so the countdown text is correct before the first
            // Update.
            m_countdown.text = CConfig.CString.FormatStr("count_down", Mathf.RoundToInt(m_timerCountdown.GetRemain()));
        }
        else
        {
            m_timerCountdown.Clear();
            m_countdown.text = string.Empty;
        }
        Utils.SetActiveSafety<ExButton>(m_btnClose, s_bAllowClose);
        // Resetting the statics after copying means each caller must set every non-default option
        // again, and settings from one call never reach the next.
        s_nConfirmDialogType = (int)CONFORM_DIALOG_TYPE.CDT_OKCANCEL;
        s_strDialogTitle = string.Empty;
        s_eventHandlerDialogOk = null;
        s_eventHandlerDialogCancel = null;
        s_eventHandlerBtnClose = null;
        s_bTimeOutClose = true;
        s_bAllowClose = true;
	}

	private void Update()
	{
		// On expiry the dialog confirms and runs the OK callback rather than cancelling.
		if (m_timerCountdown.TimeOver())
		{
			OnClickConfirm();
		}
        else if(m_timerCountdown.IsActive())
        {
		    m_countdown.text = CConfig.CString.FormatStr("count_down", Mathf.RoundToInt(m_timerCountdown.GetRemain()));
        }
	}
	// 取消按钮的点击
	private void OnCancelClick()
	{
		if ( eventHandlerCancel != null )
		{
			eventHandlerCancel();
		}
		CloseUI();
	}
	// 关闭按钮的点击
	public void BtnClose()
	{
		if ( eventHandlerBtnColse != null )
		{
			eventHandlerBtnColse();
		}
		CloseUI();
	}

	private void OnClickConfirm()
	{
		if ( eventHandlerOk != null )
		{
			eventHandlerOk();
		}
		CloseUI();
	}

	/// <summary>
	/// Closing goes through the close-animation event rather than hiding the object here.
	/// </summary>
	private void CloseUI()
	{
		EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", CUIIDDefine.UI_COMMONCONFIRM_PANEL_ID);
	}
}
