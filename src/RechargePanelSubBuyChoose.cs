/*
 * Card and VISA charge form. Init wires the pay button and four carrier toggles once, and UpdateUI
 * stores the tier to buy. The pay button starts a coroutine that sends the serial, PIN, carrier
 * and account to a configured URL. Both coroutines report the result in a dialog and then
 * deactivate the form's GameObject, so a later request needs it activated again.
 */
using UnityEngine;
using System.Collections;

public class RechargePanelSubBuyChoose : MonoBehaviour
{
    UILabel m_serialNo;
    UILabel m_pinNo;
    UIPopupList m_spSelector;
    private CXMLRechargeUnitCorfig m_data;
    /// <summary>
    /// Guards Init, which both Awake and UpdateUI call, so the pay-button delegate is added only
    /// once.
    /// </summary>
    private bool m_inited = false;
    /// <summary>
    /// Carrier sent with a card request until a toggle turns on; it then becomes that toggle's
    /// GameObject name.
    /// </summary>
    private string m_strSPName = "viettel";

    void Awake() {
        Init();
    }

    void Init() {
        if (m_inited) return;
        m_inited = true;
        
        ExButton petBuyBtn = transform.FindChild("btnChooseCardCharge").GetComponent<ExButton>();
        petBuyBtn.onClick.Add(new EventDelegate(OnPayCard));
        m_serialNo = transform.FindChild("SerialInput/bgInput/Label").GetComponent<UILabel>();
        m_pinNo = transform.FindChild("PinInput/bgInput/Label").GetComponent<UILabel>();
        UIToggle viettelToggle = transform.FindChild("SpList/viettel").GetComponent<UIToggle>();
        // Each lambda captures its own toggle, so the shared handler knows which one changed.
        EventDelegate.Set(viettelToggle.onChange, ()=> OnSpSelectChanged(viettelToggle));

        UIToggle mobifoneToggle = transform.FindChild("SpList/mobifone").GetComponent<UIToggle>();
        EventDelegate.Set(mobifoneToggle.onChange, ()=> OnSpSelectChanged(mobifoneToggle));

        UIToggle vinaphoneToggle = transform.FindChild("SpList/vinaphone").GetComponent<UIToggle>();
        EventDelegate.Set(vinaphoneToggle.onChange, ()=> OnSpSelectChanged(vinaphoneToggle));

        UIToggle zingToggle = transform.FindChild("SpList/zing").GetComponent<UIToggle>();
        EventDelegate.Set(zingToggle.onChange, ()=> OnSpSelectChanged(zingToggle));
    }

   

    /// <summary>
    /// Calls Init first because UpdateUI can run before Awake when the object is still inactive.
    /// </summary>
    public void UpdateUI(CXMLRechargeUnitCorfig data) {
        Init();
        m_data = data;
    }

    private void OnSpSelectChanged(UIToggle spSelector) {
       
        // Toggles fire when turning on and when turning off; only the one turning on updates the
        // carrier, so the name always matches the selected toggle.
        if (spSelector.value)
        {
            m_strSPName = spSelector.name;
        }

    }

    private void OnPayCard() {
        CUIPanelContral.ShowCommonConfirmPanelWithOk(CConfig.CString.GetStr("strChargeRequestSent"));
        StartCoroutine(CardChargeRequest());
        Debug.Log("Log out Card charge");
    }

    private void OnPayVISA() {
        CUIPanelContral.ShowCommonConfirmPanelWithOk(CConfig.CString.GetStr("strChargeRequestSent"));
        StartCoroutine(VISAChargeRequest());
        Debug.Log("Log out VISA charge");
    }

    private void OnPaymentDone() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// URL-escapes the serial and PIN label texts, the carrier and the account. It fills the format
    /// placeholders in the order account, tier ID, carrier, PIN, serial, GUID. Only failures get a
    /// dialog here, and code "0" shows nothing. OnPaymentDone runs after every outcome.
    /// </summary>
    private IEnumerator CardChargeRequest() {
        System.Guid newGUID = System.Guid.NewGuid();
        string serialNum = WWW.EscapeURL(m_serialNo.text);
        string pinNum = WWW.EscapeURL(m_pinNo.text);
        string spName = WWW.EscapeURL(m_strSPName);
        string account = WWW.EscapeURL(CData.playerInfo.GetAccountName());
        string waresType = m_data.ID.ToString();

		string requestURL = string.Format(SingletonConfig<CStringConfig>.singleton.GetStr("cardChargeURL"), account, waresType, spName, pinNum, serialNum, newGUID.ToString());
        Debug.Log("charing request : " + newGUID.ToString());
        WWW httpRequest = new WWW(requestURL);
        yield return httpRequest;
        if (httpRequest.error != null) {
            CUIPanelContral.ShowCommonConfirmPanelWithOk(CConfig.CString.GetStr("strChargeFailed"));
        } else {
            SimpleJson.JsonObject responseJson = SimpleJson.SimpleJson.DeserializeObject(httpRequest.text) as SimpleJson.JsonObject;
            if (responseJson == null ||
                !responseJson.ContainsKey("code") ||
                !responseJson.ContainsKey("content")) {
                CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(CConfig.CString.GetStr("strChargeFailed"));
            } else if (responseJson["code"].ToString() != "0") {
                CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(responseJson["content"].ToString());
            }
        }

        OnPaymentDone();
    }

    /// <summary>
    /// Same request and result handling as VISAChargeRequest in RechargePanel, except that the form
    /// is deactivated afterwards.
    /// </summary>
    private IEnumerator VISAChargeRequest() {
        System.Guid newGUID = System.Guid.NewGuid();
        string account = WWW.EscapeURL(CData.playerInfo.GetAccountName());
        string waresType = m_data.ID.ToString();    // 金币1、钻石2
        string price = m_data.CostEmoney.ToString();

		string requestURL = string.Format(SingletonConfig<CStringConfig>.singleton.GetStr("VISAChargeURL"), price, newGUID.ToString(), account, waresType);
        Debug.Log("request url : " + requestURL);
        WWW httpRequest = new WWW(requestURL);
        yield return httpRequest;

        if (httpRequest.error != null) {
            CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(CConfig.CString.GetStr("strChargeFailed"));
        } else {
            SimpleJson.JsonObject responseJson = SimpleJson.SimpleJson.DeserializeObject(httpRequest.text) as SimpleJson.JsonObject;
            if (responseJson == null ||
                !responseJson.ContainsKey("code") ||
                !responseJson.ContainsKey("content")) {
                CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(CConfig.CString.GetStr("strChargeFailed"));
            } else if (responseJson["code"].ToString() != "0") {
                CUIPanelContral.ShowCommonConfirmPanelOKWithoutTimeOut(responseJson["content"].ToString());
            } else {
                Application.OpenURL(responseJson["content"].ToString());
            }
        }

        OnPaymentDone();
    }
}
