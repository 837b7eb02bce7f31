/*
 * One row of the exchange record list, showing a card's password, serial, value, time and network.
 * Awake finds the five labels, and ShowData fills them and activates the row. A null record leaves
 * the row as it was, which is hidden if the panel has just hidden it.
 */
using UnityEngine;

public class TelcardRecordPanelSubCell : MonoBehaviour {
	UILabel datetime;
	UILabel spType ;
	UILabel cardType;
	UILabel cardNum;
	UILabel password;

	void Awake() {
		password = transform.FindChild("password").GetComponent<UILabel>();
		datetime=transform.FindChild("datetime").GetComponent<UILabel> ();
		spType=transform.FindChild("spType").GetComponent<UILabel> ();
		cardNum = transform.FindChild("cardNum").GetComponent<UILabel> ();
		cardType = transform.FindChild("cardType").GetComponent<UILabel> ();
	}

	public void ShowData(Network.TelCardInfo telCardInfo){
		if (telCardInfo == null)
			return;
		this.gameObject.SetActive (true);
		password.text = telCardInfo.m_password;
		cardNum.text = telCardInfo.m_mcard;
		// Drops the last three digits and appends K, so 50000 shows as 50K. The value needs at
		// least three digits for Remove to succeed.
		cardType.text = telCardInfo.m_num.ToString().Remove(telCardInfo.m_num.ToString().Length-3)+"K";
		datetime.text = Utils.GetDateTime ((int)telCardInfo.m_date).ToString ("HH:mm dd/M/yyyy");
		// Unknown types leave the previous network text in place, which shows through when a
		// pooled row is reused.
		switch(telCardInfo.m_type){
		case 1:
			spType.text= "viettel";
			break;
		case 2:
			spType.text= "mobifone";
			break;
		case 3:
			spType.text= "vinaphone";
			break;
		default:
			break;
		}
	}

}
