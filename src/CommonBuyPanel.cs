/*
 * Confirms a purchase. On its load event the panel reads the prompt text, price and buy callback
 * from CGlobalData and starts a ten-second countdown, which Update displays. Pressing buy runs the
 * callback and then closes the panel. Cancel, a click on the mask or the countdown running out
 * only close it, each through the same close-animation event.
 */
using UnityEngine;
//通用购买确认框
public class CommonBuyPanel : MonoBehaviour 
{
	private const int TotalTime = 10; // 10秒后自动关闭
	private ExButton m_btnCanCel;
	private ExButton m_btnBuy;
	private UILabel m_txtValue;
	private UILabel m_txtContent;
	private UILabel m_txtCountDown;
	private VoidDelegateEventHandler eventHandlerBuy;
	private CTimer m_timerCountdown = new CTimer();

	private void Awake()
	{
		Utils.UIOnClick( this.gameObject , "sprMask" , OnClickMask , true );
		Utils.AttachComponentByPath(ref m_btnCanCel, transform, "MainPanel/BtnCanCel");
		m_btnCanCel.onClick.Add( new EventDelegate( OnBtnCanCelClick ) );
		Utils.AttachComponentByPath(ref m_btnBuy, transform, "MainPanel/BtnBuy");
		m_btnBuy.onClick.Add(new EventDelegate(OnBtnBuyClick ));
		Utils.AttachComponentByPath(ref m_txtValue, m_btnBuy.transform, "Value");
		Utils.AttachComponentByPath(ref m_txtContent, transform, "MainPanel/Content");
		Utils.AttachComponentByPath(ref m_txtCountDown, transform, "MainPanel/Countdown");

		EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
		EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);
	}

	private void OnDestroy()
	{
		EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
		EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);
	}

	private void Update()
	{
		//这里计算并展示购买界面的倒计时信息
		if (m_timerCountdown.TimeOver())
		{
			OnClickMask(null);
		}
		else if (m_timerCountdown.IsActive())
		{
			m_txtCountDown.text = CConfig.CString.FormatStr("count_down", Mathf.RoundToInt(m_timerCountdown.GetRemain()));
		}
	}

	private object OnLoadUIComplete(params object[] objs)
	{
		int nWindowID = EventDispatcher.GetParamValue<int>(0, objs);
		if (nWindowID != CUIIDDefine.UI_COMMON_BUY_PANEL_ID)
		{
			return null;
		}

		SetData();

		return null;
	}

	private object OnEventShowUIToScreen(params object[] objs)
	{
		int nWindowID = EventDispatcher.GetParamValue<int>(0, objs);
		if (nWindowID == CUIIDDefine.UI_COMMON_BUY_PANEL_ID)
		{
			EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", nWindowID);
		}
		return null;
	}

	private void OnClickMask(GameObject go)
	{
		EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", CUIIDDefine.UI_COMMON_BUY_PANEL_ID);
	}

	private void OnBtnCanCelClick()
	{
		OnClickMask(null);
	}

	private void OnBtnBuyClick() 
	{
		// A missing callback still closes the panel.
		if (eventHandlerBuy != null)
		{
			eventHandlerBuy();
		}
		OnClickMask(null);
	}

	private void SetData()
	{
		m_txtContent.text = CGlobalData.strCommonBuyContent;
		// The timer is restarted here, so each opening gets a fresh 10 seconds.
		m_timerCountdown.Startup(TotalTime);
		m_txtValue.text = CGlobalData.nCommonBuyItemPrice.ToString();
		eventHandlerBuy = CGlobalData.eventHandlerCommonBuy;
	}
}
