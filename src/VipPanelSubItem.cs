/*
 * Shows one VIP tier entry in a panel. Awake caches the child widgets by path and hooks up the
 * button click. ShowData then fills those widgets from a VIP config record: the level as one or
 * two digit sprites, a money label, and gun, name and seat textures. Clicks are passed on to
 * OnClickView together with this item, so the handler can read VipData. ShowData depends on the
 * widgets cached by Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class VipPanelSubItem : MonoBehaviour
{
    //VIP点击
    public System.Action<VipPanelSubItem> OnClickView;

    //由Settler设定的设定值，不要再模块内改变此值
    public CXMLVIPUnitConfig VipData { get; set; }

    //VIP-等级，名称，炮座，奖励金币数相关的控件
    UISprite sprVipLvl;
    /// <summary>
    /// Second-digit sprite, enabled only for levels of 10 or more; sprVipLvl always carries the
    /// first digit.
    /// </summary>
    UISprite sprVipLv2;
    UISprite sprVipName;
    UILabel labelMeonySum;
    UITexture textureIcon;
    UITexture texturePaoZou;
    UITexture textureVipName;
    ExButton btnView;

    #region Unity & Event

    /// <summary>
    /// FindChild returns null for a missing path, so renaming any of these children makes the
    /// GetComponent call throw.
    /// </summary>
    void Awake()
    {
        //界面加载时缓存相关组件
        sprVipLvl = transform.FindChild("SprVipLevel/Sprite1").GetComponent<UISprite>();
        sprVipLv2 = transform.FindChild("SprVipLevel/Sprite2").GetComponent<UISprite>();
        btnView = transform.FindChild("Sprite").GetComponent<ExButton>();
        textureIcon = transform.FindChild("Texture").GetComponent<UITexture>();
        texturePaoZou = transform.FindChild("Texture_DiZU").GetComponent<UITexture>();
        labelMeonySum = transform.FindChild("rechargeMeony").GetComponent<UILabel>();
        textureVipName = transform.FindChild("TextureName").GetComponent<UITexture>();
   
    
        //添加事件响应回调
        UIEventListener.Get(btnView.gameObject).onClick = BtnOnClick;
    }

    /// <summary>
    /// Passes this item to the handler, so one callback can serve every item; nothing happens while
    /// no handler is set.
    /// </summary>
    void BtnOnClick(GameObject go)
    {
        //暴露给外界的接口，供外界处理事件回调，在Settler中设置
        if (OnClickView != null)
        {
            this.OnClickView(this);
        }
    }

    #endregion

    public void ShowData(CXMLVIPUnitConfig data)
    {
        // A null record leaves both the widgets and VipData unchanged.
        if (data == null) return;
        this.VipData = data;

        // 设置vip 数据
        string temp = string.Empty;
        // vip 等级
        if (data.VipLevel < 10)
        {
            // Negative levels also take this branch; GetSrpName has a sprite for "-1", and any
            // other negative value gets an empty name.
            temp = GetSrpName((data.VipLevel).ToString());
            sprVipLvl.spriteName = temp;
            sprVipLvl.gameObject.SetActive(true);
            sprVipLv2.gameObject.SetActive(false);

            sprVipLvl.transform.localPosition = new UnityEngine.Vector3(10f, 15f, 0f);
        }
        else
        {
            // Level 12 puts "1" at x 5 and "2" at x 25; digits after the second are ignored.
            temp = data.VipLevel.ToString();
            for (int i = 0; i < temp.Length; i++)
            {
                if (i == 0)
                {
                    sprVipLvl.gameObject.SetActive(true);
                    sprVipLvl.spriteName = GetSrpName(temp[i].ToString());
                    sprVipLvl.transform.localPosition = new Vector3(5f, 15f, 0f);
                }
                else if (i == 1)
                {
                    sprVipLv2.gameObject.SetActive(true);
                    sprVipLv2.spriteName = GetSrpName(temp[i].ToString());
                    sprVipLv2.transform.localPosition = new Vector3(25f, 15f, 0f);
                }
                else
                {
                    break;
                }
            }
        }


        // vip财富
        string labelMoneyString = Utils.NumberToString(data.NeedMinMoney,false,false);
        // 字符串含有 000 则替换为 K （1000 变为 1K）
        if (labelMoneyString.Length >= 4 && labelMoneyString.Substring(labelMoneyString.Length - 3) == "000")
        {
            // "5000" becomes "5K" and "1500" is left as is; only one group of three zeros is
            // replaced, so "2000000" becomes "2000K".
            labelMoneyString = labelMoneyString.Remove(labelMoneyString.Length - 3);
            labelMoneyString += "K";
        }
        labelMeonySum.text = labelMoneyString;

        // vip 枪图片
        CResManager.singleton.LoadGunUIRes(textureIcon, data.BatteryId, string.Empty);

        // 枪名
        CResManager.singleton.LoadVIPNameRes(textureVipName, data.BatteryId, string.Empty);

        // 炮座
        CResManager.singleton.LoadVIPGunSeatRes(texturePaoZou,string.Empty);
    }

    /// <summary>
    /// Maps a single digit string, or "-1", to a sprite name; any other input returns an empty
    /// string.
    /// </summary>
    string GetSrpName( string value)
    {
        string srpName = string.Empty;
        switch (value)
        {
            case "-1":
                srpName = "gfhgh";
                break;
            case "0":
                srpName = "gheefh0";
                break;
            case "1":
                srpName = "gheefh1";
                break;
            case "2":
                srpName = "gheefh2";
                break;
            case "3":
                srpName = "gheefh3";
                break;
            case "4":
                srpName = "gheefh4";
                break;
            case "5":
                srpName = "gheefh5";
                break;
            case "6":
                srpName = "gheefh6";
                break;
            case "7":
                srpName = "gheefh7";
                break;
            case "8":
                srpName = "gheefh8";
                break;
            case "9":
                srpName = "gheefh9";
                break;
        }
        return srpName;
    }
}
