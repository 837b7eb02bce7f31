/*
 * Month card panel. It shows the remaining days and up to four reward slots, Item0 to Item3,
 * filled from config when its own load completes. It plays its open animation when shown. It hides
 * itself when the main HUD or common award panel is shown. The reward button opens the money
 * recharge panel and pops this panel; close only sends the close-animation event.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonthCardPanel : MonoBehaviour {
    /// <summary>
    /// Number of reward slots; Awake expects children Item0 to Item3.
    /// </summary>
    const int MaxDay = 4;

    ExButton btnClose;
    ExButton btnGetReward;

    UILabel labelMonthCardTimeDay;

    GameObject[] monthCardRewards = new GameObject[MaxDay];

	// Use this for initialization
	void Awake () {

        btnClose = transform.FindChild("MainPanel/btnClose").gameObject.GetComponent<ExButton>();
        btnGetReward = transform.FindChild("MainPanel/btnGetWard").gameObject.GetComponent<ExButton>();
        labelMonthCardTimeDay = transform.FindChild("MainPanel/Label").gameObject.GetComponent<UILabel>();

        for (int i = 0; i < monthCardRewards.Length; ++i)
        {
            monthCardRewards[i] = transform.FindChild("MainPanel/MonthCardItmes/Item" + i).gameObject;
        }

        UIEventListener.Get(btnClose.gameObject).onClick = BtnClose;
        UIEventListener.Get(btnGetReward.gameObject).onClick = BtnGetReward;

        btnGetReward.SetBtnTypeToBigBtn();
        

        EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnShowUIToScreen);
	}



    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnShowUIToScreen);
    }

    object OnLoadUIComplete(params object[] objs)
    {
        int nPanelID = EventDispatcher.GetParamValue<int>(0, objs);
        // Fills the data only when the loaded panel is this one.
        if (nPanelID == CUIIDDefine.UI_MONTHCARD_PANEL_ID)
        {
            InitShowData();
        }
        return null;
    }

    object OnShowUIToScreen(params object[] objs)
    {
        int nPanelID = EventDispatcher.GetParamValue<int>(0, objs);
        // Another panel coming to screen makes this panel hide itself.
        if (nPanelID == CUIIDDefine.UI_MAIN_HUD_MAIN_PANEL_ID || 
            nPanelID == CUIIDDefine.UI_COMMON_AWARD_PANEL_ID)
        {
            CUIManager.singleton.HideUI(gameObject);
        }
        if (nPanelID == CUIIDDefine.UI_MONTHCARD_PANEL_ID)
        {
            EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", CUIIDDefine.UI_MONTHCARD_PANEL_ID);
        }
        return null;
    }

    void InitShowData()
    {
        labelMonthCardTimeDay.text = CConfig.CString.FormatStr("strMonthCardTiemDays", CData.playerInfo.MonthCardRemainDays);
        List<CXMLMonthCardRewardUnitConfig> rewards = CConfig.XMlMonthCard.GetMonthCardReward();
        if (rewards == null)
        {
            return;
        }
        // Fills min(4, reward count) slots; with 2 rewards, slots 2 and 3 keep their previous
        // contents.
        for (int i = 0; i < monthCardRewards.Length && i < rewards.Count; i++)
        {
            // Slots without a MonthCardPanelSubRewardItem component are skipped.
            MonthCardPanelSubRewardItem rewardItem = monthCardRewards[i].GetComponent<MonthCardPanelSubRewardItem>();
            if (rewardItem != null)
            {
                rewardItem.ShowData(rewards[i]);
            }
        }
    }


    void BtnGetReward(GameObject go)
    {
        CUIPanelContral.ShowUIRechargePanel(RECHARGE_TYPE.MONEY);
        // Pops this panel right away, without the close animation used by BtnClose.
        CUIManager.singleton.PopUIPanel(gameObject);
    }

    void BtnClose(GameObject go)
    {
        EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", CUIIDDefine.UI_MONTHCARD_PANEL_ID);
    }


}
