/*
 * Card-charge recharge sub-panel. It reads a serial and PIN typed by the player, the toggle picked
 * from SpList and the chosen buy item ID. It sends these as one GET request built from the
 * configured "cardChargeURL" template, and reports the JSON reply in a confirm panel. BtnGold and
 * BtnDiamond change the item ID and description, and the SpList toggles change m_strSPName. Both
 * are read only when OnPayCard starts the CardChargeRequest coroutine, so the last selection
 * before pressing pay is what gets sent.
 */
using UnityEngine;
using System.Collections;
using System;
using SimpleJson;

public class RechargePanelSubCardCharge : MonoBehaviour {
	UILabel m_serialNo;
	UILabel m_pinNo;
	UIPopupList m_spSelector;
	/// <summary>
	/// Config item ID sent as the "wares type" URL argument. It is set in Awake to the gold ID,
	/// then overwritten by whichever of the two buttons was clicked last.
	/// </summary>
	int m_buyItemID;

    ExButton btnDiamond;
    ExButton btnGold;
    UILabel descriptionLabel;

	void Awake()
	{
        descriptionLabel = transform.FindChild("descriptionLabel").GetComponent<UILabel>();
        btnDiamond       = transform.FindChild("BtnDiamond").gameObject.GetComponent<ExButton>();
        btnGold          = transform.FindChild("BtnGold").gameObject.GetComponent<ExButton>();

        UIEventListener.Get(btnDiamond.gameObject).onClick = BtnDiamond;
        UIEventListener.Get(btnGold.gameObject).onClick = BtnGold;

		ExButton btnPayCard = transform.Find("btnChooseCardCharge").GetComponent<ExButton>();
        btnPayCard.onClick.Add(new EventDelegate(OnPayCard)); 
		m_serialNo = transform.Find("SerialInput/bgInput/Label").GetComponent<UILabel>();
		m_pinNo    = transform.Find("PinInput/bgInput/Label").GetComponent<UILabel>();

		// TelCo Selector
		UIToggle viettelToggle = transform.Find("SpList/viettel").GetComponent<UIToggle>();
		// onChange fires when a toggle turns on and when it turns off. OnSpSelectChanged ignores
		// the turn-off call, so only the toggle that became selected writes its name.
		EventDelegate.Set (viettelToggle.onChange, delegate() {
			OnSpSelectChanged(viettelToggle);
		});

		UIToggle mobifoneToggle = transform.Find("SpList/mobifone").GetComponent<UIToggle>();
		EventDelegate.Set (mobifoneToggle.onChange, delegate() {
			OnSpSelectChanged(mobifoneToggle);
		});
		
		UIToggle vinaphoneToggle = transform.Find("SpList/vinaphone").GetComponent<UIToggle>();
		EventDelegate.Set (vinaphoneToggle.onChange, delegate() {
			OnSpSelectChanged(vinaphoneToggle);
		});

		UIToggle zingToggle = transform.Find("SpList/zing").GetComponent<UIToggle>();
		EventDelegate.Set (zingToggle.onChange, delegate() {
			OnSpSelectChanged(zingToggle);
		});	

        m_buyItemID   = SingletonConfig<CXMLRechargerConfig>.singleton.CardChargeIDGold;
        descriptionLabel.text = CConfig.CString.FormatStr("recharge_subcard_info_one");

	}

    private void BtnGold(GameObject go)
    {
        descriptionLabel.text = CConfig.CString.FormatStr("recharge_subcard_info_one");
        m_buyItemID = SingletonConfig<CXMLRechargerConfig>.singleton.CardChargeIDGold;
    }

    private void BtnDiamond(GameObject go)
    {
        descriptionLabel.text = CConfig.CString.FormatStr("recharge_subcard_info_two");
        m_buyItemID = SingletonConfig<CXMLRechargerConfig>.singleton.CardChargeIDDiamond;
    }

	public void OnSelectChargeGold()
	{
	}
	
	public void OnSelectChargeDiamond()
	{
	}
	private void OnSpSelectChanged(UIToggle spSelector)
	{
        if (spSelector.value == true)
        {
            // The GameObject name itself (for example "zing") is the value put into the request
            // URL, so renaming these objects changes what is sent.
            m_strSPName = spSelector.name;
        }
	}

	private void OnPayCard() {
        CUIPanelContral.ShowCommonConfirmPanelWithOk(CConfig.CString.GetStr("strChargeRequestSent"));
        // The "request sent" panel is shown before the coroutine yields on the network, so it
        // appears at once. The result panels come later.
        StartCoroutine(CardChargeRequest());
		Debug.Log("Log out Card charge");
	}
	
	private void OnPayVISA() {
	}
	
	private void OnPaymentDone()
	{
	}
	
	
	/// <summary>
	/// Starts as the same string as the first SpList toggle's object name, so paying before
	/// touching any toggle still sends a name.
	/// </summary>
	private string m_strSPName = "viettel";
	private IEnumerator CardChargeRequest() {
	    
	    // A new GUID is made on every request, so two presses with the same card produce two
	    // distinct request IDs.
	    System.Guid newGUID      = System.Guid.NewGuid();
		// The serial and PIN are escaped because they go straight into the query string. An '&'
		// typed by the player would otherwise split the parameter.
		String      serialNum    = Uri.EscapeDataString(m_serialNo.text);
		String      pinNum       = Uri.EscapeDataString(m_pinNo.text);
		String      spName       = m_strSPName;
		String      account      = CData.playerInfo.GetAccountName();
		String      waresType    = m_buyItemID.ToString();
		
		String      urlFormat     = SingletonConfig<CStringConfig>.singleton.GetStr("cardChargeURL");
		// The template's placeholders are filled in this order: {0} account, {1} item ID, {2}
		// name, {3} PIN, {4} serial, {5} GUID.
		String      requestURL    = string.Format(urlFormat, account, waresType, spName, pinNum, serialNum, newGUID.ToString());
		// The logged URL repeats the format with "****" in the PIN slot, so the log never holds
		// the PIN.
		Debug.Log("charing url : " + string.Format(urlFormat, account, waresType, spName, "****", serialNum, newGUID.ToString()));
		WWW 		httpRequest  = new WWW(requestURL);
		yield        return httpRequest;
		// A transport failure shows the timed OK panel. The two JSON failure cases below use the
		// variant without a timeout.
		if (httpRequest.error != null) {
            CUIPanelContral.ShowCommonConfirmPanelWithOk(CConfig.CString.GetStr("strChargeFailed"));
		}else{
			var jsonObj = SimpleJson.SimpleJson.DeserializeObject(httpRequest.text) as JsonObject;
			// A reply that is not a JSON object, or lacks "code" or "content", counts as failed.
			if(jsonObj == null || jsonObj.ContainsKey("code") == false || jsonObj.ContainsKey("content") == false)
			{
                CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(CConfig.CString.GetStr("strChargeFailed"));
			}else if(jsonObj["code"].ToString() != "0"){
                CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(jsonObj["content"].ToString());
			}
		}

		OnPaymentDone();
	}
}
