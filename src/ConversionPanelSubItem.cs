/*
 * Fills one exchange offer row from a phone-card config entry: face value, minimum VIP text, and
 * owned versus required item count. ShowData ignores null, keeps the entry in ConversionData and
 * activates the row.
 */
using Network;
using UnityEngine;

public class ConversionPanelSubItem : MonoBehaviour
{
    public CXMLPhoneCardUnitConfig ConversionData { get; set; }
    private UILabel ExchangeNum;
    private UILabel ExchangeRatio;
    private UILabel StockNum;
    private UILabel MinVip;

    void Awake()
    {
        ExchangeNum = transform.Find("ExchangeNum").GetComponent<UILabel>();
        ExchangeRatio = transform.Find("ExchangeChip/ExchangeRatio").GetComponent<UILabel>();
        StockNum = transform.Find("Stock/StockNum").GetComponent<UILabel>();
        MinVip = transform.Find("MinVip").GetComponent<UILabel>();
    }
    
    public void ShowData(CXMLPhoneCardUnitConfig data)
    {
        if(data == null)
        {
            return;
        }
        ConversionData = data;
        gameObject.SetActive(true);
        // Drops the last three digits and appends "K", so a Value of 50000 shows "50K"; Remove
        // needs the value to have at least three digits.
        ExchangeNum.text = data.Value.ToString().Remove(data.Value.ToString().Length - 3) + "K";
        MinVip.text = "Vip" + data.Minvip.ToString() + " trở lên được đổi";
        ExchangeRatio.text = CData.item.GetBagItemNum(data.Require_itemID).ToString() + "/" + data.Require_itemNum.ToString();
        
    }
}
