/*
 * Drives the first-recharge reward panel. Awake caches the buttons and the four Info/ItemN slots
 * and subscribes to LoadUIComplete. When that event names this panel, ShowUI fills the slots from
 * the first-recharge config list and loads fixed artwork. Both buttons pop the panel and open the
 * recharge panel with the current recharge type.
 */
using UnityEngine;

public class FirstTimeRechargePanel : MonoBehaviour
{
    private ExButton btn_close;
    private ExButton btn_get;
    /// <summary>
    /// Holds one entry for each child from Info/Item1 to Info/Item4. MAXNUM is 4, so config entries
    /// past the fourth are never shown.
    /// </summary>
    private GameObject[] items = new GameObject[MAXNUM];
    private UITexture textureVIpGunPaoTai;
    private UILabel labelVipGunName;
    private UITexture textureFirstrecharge_3;
    private UITexture textureFirstrecharge_5;
    private UITexture textureFirstrecharge_6;
    const int MAXNUM = 4;

    const int FIRSTRECHARGE_3 = 3;
    const int FIRSTRECHARGE_4 = 4;
    const int FIRSTRECHARGE_5 = 5;
    const int FIRSTRECHARGE_6 = 6;

    void Awake()
    {
        btn_close = transform.FindChild("Btns/btn_Close").GetComponent<ExButton>();
        btn_get = transform.FindChild("Btns/btn_get").GetComponent<ExButton>();
        btn_get.SetBtnTypeToBigBtn();
        textureVIpGunPaoTai = transform.FindChild("Info/Item4/Texture").GetComponent<UITexture>();
        labelVipGunName = transform.FindChild("Info/Item4/Label").GetComponent<UILabel>();

        textureFirstrecharge_3 = transform.FindChild("Info/Item3/Texture").GetComponent<UITexture>();
        textureFirstrecharge_5 = transform.FindChild("Info/Item5/Texture").GetComponent<UITexture>();
        textureFirstrecharge_6 = transform.FindChild("Info/Item6/Texture").GetComponent<UITexture>();

        // Children are named from 1, so index 0 holds Info/Item1 and index 3 holds Info/Item4.
        for (int i = 0; i < items.Length; i++)
        {
            int k = i + 1;
            items[i] = transform.FindChild("Info/Item"+k).gameObject;
        }

        UIEventListener.Get(btn_close.gameObject).onClick = Btn_Close;
        UIEventListener.Get(btn_get.gameObject).onClick = Btn_Charge;

        // Paired with the UnRegist in OnDestroy. ShowUI runs only through this event, not when the
        // panel is enabled.
        EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
    }

    object OnLoadUIComplete(object[] objs)
    {
        int nUIID = EventDispatcher.GetParamValue<int>(0, objs);
        if (nUIID != CUIIDDefine.UI_FIRSTTIMERESHARGR_PANEL_ID) return null;//首冲界面

        ShowUI();
        return null;
    }

    void ShowUI()
    {
        var list = CConfig.XMLFristreChargeConfig.listFristreChargeData;
        // An empty config list returns before anything is set, so the fixed images and VIP name
        // below are not loaded either.
        if (list.Count == 0) return;

        // Stops at the shorter of the config list and the four slots, so six entries fill only
        // Item1 to Item4.
        for (int i = 0; i < list.Count && i<items.Length; i++)
        {
            UITexture picTexture = items[i].transform.FindChild("Texture").GetComponent<UITexture>();
            UISprite sprCoinOrDmend = items[i].transform.FindChild("SprType").GetComponent<UISprite>();
            UILabel labelText = items[i].transform.FindChild("Label").GetComponent<UILabel>();

            labelText.text = Utils.GetBoldFontText(list[i].Num.ToString());

            //加载物品图标
            if (list[i].ItemID == 1 || list[i].ItemID == 0)
            {
                if (list[i].ItemID == 0)
                {
                    sprCoinOrDmend.spriteName = "jb";
                }
                else if (list[i].ItemID == 1)
                {
                    sprCoinOrDmend.spriteName = "zs";
                }
            }
            else
            {
                sprCoinOrDmend.gameObject.SetActive(false);
            }
            CResManager.singleton.LoadFirstTimeRechargeUIRes(picTexture, list[i].ID, string.Empty);
        }

        //加载图片
        CResManager.singleton.LoadFirstTimeRechargeUIRes(textureFirstrecharge_3, FIRSTRECHARGE_3, string.Empty);
        CResManager.singleton.LoadFirstTimeRechargeUIRes(textureVIpGunPaoTai, FIRSTRECHARGE_4, string.Empty);
        CResManager.singleton.LoadFirstTimeRechargeUIRes(textureFirstrecharge_5, FIRSTRECHARGE_5, string.Empty);
        CResManager.singleton.LoadFirstTimeRechargeUIRes(textureFirstrecharge_6, FIRSTRECHARGE_6, string.Empty);

        string strInfo = CConfig.CString.GetStr("firstTimeRechargeVIPName");
        labelVipGunName.text = Utils.GetBoldFontText(strInfo);
    }

    void Btn_Close(GameObject go)
    {
        CUIManager.singleton.PopUIPanel(this.gameObject);
        //打开充值界面
        CUIPanelContral.ShowUIRechargePanel(CGlobalData.n_RechargeType, true, false);
    }

    void Btn_Charge(GameObject go)
    {
        CUIManager.singleton.PopUIPanel(this.gameObject);
        //打开充值界面
        CUIPanelContral.ShowUIRechargePanel(CGlobalData.n_RechargeType, true, false);
    }
}
