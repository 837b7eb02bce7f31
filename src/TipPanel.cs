/*
 * Shows a short floating tip that rises and then fades away. Callers set s_strTipPanelTip before
 * the panel is enabled or its LoadUIComplete event fires. UpdateUI then resets position, alpha and
 * pending invokes, sizes the background to the label and starts the timer. Update moves the panel
 * up 100 units per second, and after 1.25 seconds it fades the panel over 0.5 seconds and hides it
 * through CUIManager.
 */
using UnityEngine;

public class TipPanel : MonoBehaviour 
{
	private const float fDelayTime = 1.25f;
	private const float fMoveSpeed = 100f;

	private UISprite uiSpriteTipBg;
	private UILabel uiLabelTip;
	private float fTimeStart;
	private bool m_bCreateUI = false;
	public static string s_strTipPanelTip = string.Empty;

	void Awake()
	{
		if (!m_bCreateUI) {
			CreateUI ();
		}

		EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
	}

	void CreateUI()
	{
		m_bCreateUI = true;

		Utils.AttachComponentByPath<UISprite> (ref uiSpriteTipBg, transform, "Tipbg", false, true);
		if(Utils.AttachComponentByPath<UILabel>(ref uiLabelTip, transform, "Tip", false, true))
		{
			uiLabelTip.text = string.Empty;
		}
	}

	void OnDestroy()
	{
		EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
	}

	void OnEnable()
	{
		transform.localPosition = Vector3.zero;
		TweenAlpha.Begin (gameObject, 0.01f, 1f);
		UpdateUI ();
	}

	private object OnLoadUIComplete(params object[] objs)
	{
		int nCommandID = EventDispatcher.GetParamValue<int> (0, objs);
		if (nCommandID == CUIIDDefine.UI_COMMON_TIP_PANEL_ID) {
			transform.localPosition = Vector3.zero;
			UpdateUI ();
		}

		return null;
	}

	void Update()
	{
		// fTimeStart is zeroed after firing so Hidden runs once per show, and the panel keeps
		// rising during the fade.
		if( fTimeStart > 0f && Time.time - fTimeStart > fDelayTime)
		{
			Hidden();
			fTimeStart = 0f;
		}
		else
		{
			this.transform.localPosition = new Vector3 (0f, transform.localPosition.y + fMoveSpeed * Time.deltaTime, 0f);
		}
	}

	void Hidden()
	{
		TweenAlpha.Begin (gameObject, 0.5f, 0.01f);
		Invoke ("CloseUI", 0.5f);
	}

	void UpdateUI()
	{
		if (!m_bCreateUI) {
			CreateUI ();
		}

		// Cancelling the pending CloseUI and removing the fade tween lets a tip shown mid-fade
		// stay visible at full alpha.
		CancelInvoke ();
		TweenAlpha ta = GetComponent<TweenAlpha> ();
		if (ta != null)
			Destroy (ta);
		UIRect rect = GetComponent<UIRect> ();
		if (rect != null)
			rect.alpha = 1f;
		uiLabelTip.text = s_strTipPanelTip;
		// Pads the background by 50 by 20 around the label, so a 200x30 label gets a 250x50
		// background.
		uiSpriteTipBg.SetDimensions (uiLabelTip.width + 50, uiLabelTip.height + 20);

		fTimeStart = Time.time;

		// An empty tip hides the panel at once.
		if (string.IsNullOrEmpty (s_strTipPanelTip)) {
			CloseUI ();
		}
	}

	void CloseUI()
	{
		CUIManager.singleton.HideUI(gameObject);
	}
}
