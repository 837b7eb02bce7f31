/*
 * Displays one recharge offer in a list and raises On_Recharge with itself when its button is
 * clicked. ShowData fills the icon, price, amount and badges from a CXMLRechargeUnitCorfig and
 * keeps it in RechargeData, so the listener can read the chosen offer back from the item. The
 * first-charge bonus badge and the extra-amount badge depend on the player's charge count for that
 * offer ID from CData.rechargeData.
 */
using System;
using UnityEngine;

public class RechargePanelSubItem : MonoBehaviour
{
    UITexture imgIcon;
    UILabel labelName;
    UILabel labelNum;
    UILabel labelContent;
    UISprite sprTepy;
    UILabel labelNeedMoney;
    UISprite sprRechargeCount;
    UILabel labelExtraAdd;
    UISprite sprBg;
    UISprite sprFirstChargeFlag;
    UILabel txtFirstChargeZS;

    ExButton btn_Recharge;
    /// <summary>
    /// Invoked with this item on every button click, and skipped if nobody subscribed.
    /// </summary>
    public System.Action<RechargePanelSubItem> On_Recharge;

    public CXMLRechargeUnitCorfig RechargeData { get; set; }

    private bool inited = false;
    /// <summary>
    /// Guarded by inited so it runs only once. ShowData calls it too because it can run on an
    /// inactive clone, whose Awake has not happened yet.
    /// </summary>
    private void Init()
    {
        if (inited) return;
        imgIcon = transform.FindChild("Texture").GetComponent<UITexture>();
        labelName = transform.FindChild("Label").GetComponent<UILabel>();
        labelNum = transform.FindChild("Sprite_Diamond/Label").GetComponent<UILabel>();
        Utils.AttachComponentByPath<UILabel>(ref labelContent, transform, "Sprite_Diamond/Label2", bLog: false);
        sprTepy = transform.FindChild("Sprite_Diamond").GetComponent<UISprite>();
        labelNeedMoney = transform.FindChild("Btn/Label").GetComponent<UILabel>();
        btn_Recharge = transform.FindChild("Btn").GetComponent<ExButton>();
        sprRechargeCount = transform.FindChild("SpriteRechargeCount").GetComponent<UISprite>();
        labelExtraAdd = transform.FindChild("SpriteRechargeCount/Label").GetComponent<UILabel>();
        sprBg = transform.FindChild("Sprite_Bg").GetComponent<UISprite>();
        Utils.SetActiveSafety(sprRechargeCount, false);
        Utils.AttachComponentByPath<UISprite>(ref sprFirstChargeFlag, transform, "SprFirstChargeFlag", bLog: false);
        Utils.AttachComponentByPath<UILabel>(ref txtFirstChargeZS, transform, "SprFirstChargeFlag/Label", bLog: false);
        UIEventListener.Get(btn_Recharge.gameObject).onClick = On_Click;

        inited = true;
    }
    void Awake()
    {
        Init();
    }

    public void ShowData(CXMLRechargeUnitCorfig data)
    {
        Init();
        if (data == null) return;
        RechargeData = data;
        // Activating here triggers Awake on a fresh clone. Init then returns early because the
        // references are already bound.
        gameObject.SetActive(true);
        // A type of 1 picks the "zs"/"k1" sprites and the diamond icon loader. Any other value
        // picks "jb"/"k2" and the gold loader.
        if (CGlobalData.n_RechargeType == 1)
        {
            sprTepy.spriteName = "zs";
            sprBg.spriteName = "k1";
            CResManager.singleton.LoadRechargerDiamondNameUIRes(imgIcon, data.ID);
        }
        else
        {
            sprTepy.spriteName = "jb";
            sprBg.spriteName = "k2";
            CResManager.singleton.LoadRechargerGoldNameUIRes(imgIcon, data.ID);
        }

        // Prices ending in three zeros are shortened. For example 50000 becomes "50" + "K" =
        // "50K", while 1500 stays "1500".
        if (data.CostEmoney.ToString().EndsWith("000", StringComparison.Ordinal))
        {
            labelNeedMoney.text = data.CostEmoney.ToString().Remove(data.CostEmoney.ToString().Length - 3) + "K";
        }
        else
        {
            labelNeedMoney.text = data.CostEmoney.ToString();
        }
        // Both badges are hidden first, so an item reused for a different offer never keeps a
        // badge from its previous data.
        Utils.SetActiveSafety(sprRechargeCount, false);
        Utils.SetActiveSafety(sprFirstChargeFlag, false);
        // A GoodsNum of 0 shows the "strMonthInfo" text instead of an amount and blanks the type
        // sprite.
        if (data.GoodsNum == 0)
        {
            sprTepy.spriteName = " ";
            labelNum.text = string.Empty;
            labelContent.text = CConfig.CString.GetStr("strMonthInfo");
        }
        else
        {
            labelContent.text = string.Empty;
            labelNum.text = data.GoodsNum.ToString();
            SynChargeRecordSubCount count = CData.rechargeData.GetRechargeAddNum(data.ID);
            if (count != null)
            {
                // A recorded amount of 0 with a nonzero SendNum shows the first-charge flag with
                // SendNum. Without a charge record (count is null), neither badge is shown.
                if (count.unAmount == 0)
                {
                    if (data.SendNum != 0)
                    {
                        Utils.SetActiveSafety(sprFirstChargeFlag, true);//显示首冲赠送
                        txtFirstChargeZS.text = data.SendNum.ToString();
                    }
                }
                else if (data.nExtraTimes == CXMLRechargerConfig.NO_EXTRA_TIMES
                    || (data.nExtraTimes != CXMLRechargerConfig.NO_EXTRA_TIMES && data.nExtraNum < count.unAmount))
                {
                    if (data.nExtraNum != 0)
                    {
                        Utils.SetActiveSafety(sprRechargeCount, true);//显示翻倍文字
                        labelExtraAdd.text = data.nExtraNum.ToString(); //翻倍文字
                    }
                }
            }
        }
        labelName.text = data.GoodsName;
    }

    private void On_Click(GameObject go)
    {
        if (On_Recharge != null) On_Recharge(this);
    }
}
