/*
 * Shows one month card reward: a count and name label plus an icon chosen by reward id. A
 * MonthItemId of 0 is shown as gold; any other id is looked up in the item config.
 */
using UnityEngine;

public class MonthCardPanelSubRewardItem : MonoBehaviour {

    UISprite srpIcon;
    UILabel labelName;

	// Use this for initialization
	void Awake () 
    {
        srpIcon = transform.FindChild("Sprite_Icon").GetComponent<UISprite>();
        labelName = transform.FindChild("LabelName").GetComponent<UILabel>();
	}

    public void ShowData(CXMLMonthCardRewardUnitConfig data)
    {
        string strName = string.Empty;
        if (data.MonthItemId == 0)
        {
            strName = CConfig.CString.FormatStr("strMonthCardRewardGold");
        }
        else
        {
            strName = CConfig.XMLItem.GetSingleItem(data.MonthItemId).strOne;
        }
        // Formats the count and name into one label, for example count 50 with the gold name.
        labelName.text = CConfig.CString.FormatStr("strMonthCardRewardName", data.MonthRewardNnm, strName);
        // The icon sprite name is "fgh" followed by MonthId, not the item id.
        srpIcon.spriteName = "fgh" + data.MonthId;
    }
}
