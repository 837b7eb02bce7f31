/*
 * Runs a Unity panel for card recharge. Awake finds the widgets under "MainPanel", wires the close
 * button, the charge button and the provider popup, and subscribes to the global "ShowUIToScreen"
 * event, which OnDestroy removes. Pressing charge starts a coroutine. It reads the serial, PIN and
 * provider labels and the account name, formats them with a fresh GUID into a configured URL,
 * sends the request through WWW and logs the reply or the error.
 */
using UnityEngine;
using System.Collections;
using System;
using MyExtensionMethod;

public class ChargePanel : MonoBehaviour
{
	// UI Components
	private ExButton m_btnClose;
	
	private UILabel m_serialNum;
	
	private UILabel m_pinNum;

	private UIPopupList m_spSelector;

	private UILabel m_spSelLabel;
	
	private ExButton m_btnCartCharg;

	private string m_spName;

	private void FindObject(Transform tr)
	{
		tr.Find<ExButton>(ref m_btnClose, "BtnClose");
		tr.Find<UILabel>(ref m_serialNum, "CardChargePanel/SerialInput/SerialInputLabel");
		tr.Find<UILabel>(ref m_pinNum, "CardChargePanel/PinInput/PinInputLabel");
		tr.Find<ExButton>(ref m_btnCartCharg, "CardChargePanel/BtnStartCardCharge");
		tr.Find<UIPopupList>(ref m_spSelector, "CardChargePanel/SPSelector");
		tr.Find<UILabel>(ref m_spSelLabel, "CardChargePanel/SPSelector/SPName");
	}

    // Use this for initialization
    void Awake ()
	{
		// Every path in FindObject is relative to this child, so those paths must match the
		// hierarchy below "MainPanel".
		FindObject (transform.Find ("MainPanel"));

		EventDelegate.Set(m_btnClose.onClick, OnBtnCloseClick);

		EventDelegate.Set(m_btnCartCharg.onClick, OnBtnCardCharge);

		EventDelegate.Set(m_spSelector.onChange, OnSPSelectionChanged);
		
		EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);
	}

	void OnDestroy()
	{
		EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);
	}

	void Start()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	object OnEventShowUIToScreen(params object[] objs)
	{
		int nUIID = EventDispatcher.GetParamValue<int> (0,objs);
		
		// Other UI ids are ignored, so the open animation runs only for this panel's own id.
		if (nUIID == CUIIDDefine.UI_CHARGE_ID) {
			
			EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", CUIIDDefine.UI_CHARGE_ID);
		}

		return null;
	}

    void OnBtnCloseClick()
	{
		EventDispatcher.GameWorld.DispatchEvent ("str_close_ui_animation",CUIIDDefine.UI_CHARGE_ID);
	}


	void OnBtnCardCharge()
	{
		StartCoroutine (CardChargeRequest ());
	}

	public void OnSPSelectionChanged()
	{
		m_spName = m_spSelector.value;
		m_spSelLabel.text = m_spSelector.value;
	}

	IEnumerator CardChargeRequest()
	{
		Guid newGUID = Guid.NewGuid ();
		
		string serialNum = m_serialNum.text;
		
		string pinNum = m_pinNum.text;
		
		// The provider comes from the label rather than the popup, and OnSPSelectionChanged keeps
		// the two in step.
		string spName = m_spSelLabel.text;
		
		string account = CData.playerInfo.GetAccountName ();

		string waresType = "11";

		// The configured format string takes its placeholders in this order: account, wares type,
		// provider, PIN, serial, GUID.
		string requestURL = string.Format (CConfig.CString.GetStr ("cardChargeURL"), EscapeParam (account), EscapeParam (waresType), EscapeParam (spName), EscapeParam (pinNum), EscapeParam (serialNum), EscapeParam (newGUID.ToString ()));
		
		WWW httpRequest = new WWW (requestURL);
		
		yield return httpRequest;
		
		if (httpRequest.error != null) {
			
				Debug.LogError ("Charge result: " + httpRequest.error);
		
		} else {
			
				Debug.Log ("Charge result: " + httpRequest.text);
		}
	}

	private static string EscapeParam(string value)
	{
		// A null value is turned into an empty string before it is escaped.
		return WWW.EscapeURL (value ?? string.Empty);
	}
}
