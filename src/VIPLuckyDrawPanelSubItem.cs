/*
 * Shows one reward slot's icon and its amount, taken from either a VIP or an everyday lucky-draw
 * reward config.
 */
using UnityEngine;

public class VIPLuckyDrawPanelSubItem : MonoBehaviour
{

    private UITexture textureIcon;
    private UILabel labelNum;

    void Awake()
    {
        textureIcon = transform.FindChild("Texture").GetComponent<UITexture>();
        labelNum = transform.FindChild("Label").GetComponent<UILabel>();
       
    }

    public void ShowRewradData(CXMLVIPLuckDrawUnitConfig data)
    {
        string str = Utils.NumberToString(data.RewardNum); //转换成字符串，处理费用过于长的情况
        labelNum.text = HandleMoney(str);
        CResManager.singleton.LoadItemUIRes(textureIcon, data.RewardId);
    }

    public void ShowRewradData(CXMLEverydayLuckDrawUnitConfig data)
    {
        string str = Utils.NumberToString(data.RewardNum);
        labelNum.text = HandleMoney(str);
        CResManager.singleton.LoadItemUIRes(textureIcon, data.RewardId);
    }

    /// <summary>
    /// 以000结尾的数字用K关键字缩短
    /// </summary>
    /// <param name="money"></param>
    /// <returns></returns>
    public string HandleMoney(string money)
    {
        // Only a string of at least four characters ending in "000" is shortened, by dropping
        // those characters and adding K: "5000" becomes "5K" and "12000" becomes "12K", while
        // "500" and "1500" stay unchanged.
        if (money.Length >= 4 && money.Substring(money.Length - 3) == "000")
        {
            money = money.Remove(money.Length - 3);
            money += "K";
        }
        return money;
      
    }
}
