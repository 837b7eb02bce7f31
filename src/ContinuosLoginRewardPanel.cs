/*
 * Shows a seven-slot consecutive-login reward panel and grants the next day's reward. When the UI
 * layer reports this panel loaded, Init marks the claimed slots and highlights the next one. The
 * Get button sends a claim request. The "continuosLoginReward_get" event then runs UpdeteUIShow,
 * which advances the player's login-day count, redraws the slots, adds the reward to local money
 * or bag data, announces it at the slot's screen position and closes the panel after half a
 * second. Opening and closing are requested through animation events rather than done here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ContinuosLoginRewardPanel : MonoBehaviour
{
    /// <summary>
    /// Number of reward slots; listRewards is sized by it, and Awake binds children Item1 through
    /// Item7.
    /// </summary>
    private const int DAYS = 7;

    private ExButton btn_Close;
    private ExButton btn_Mack;
    private ExButton btn_Get;
    /// <summary>
    /// Count of days already claimed, cached from player data; slot indexes below it render as
    /// claimed.
    /// </summary>
    private int loginDay;
    private UILabel labelContinosLogin;
    private GameObject[] listRewards = new GameObject[DAYS];

    void Awake()
    {
        btn_Close = transform.Find("MainPanel/Down/btn_close").GetComponent<ExButton>();
        btn_Get = transform.Find("MainPanel/Down/btn_get").GetComponent<ExButton>();
        btn_Mack = transform.Find("Sprtie_BG/btn_Mack").GetComponent<ExButton>();

        labelContinosLogin = transform.Find("MainPanel/Down/Label").GetComponent<UILabel>();

        // Slot i is bound to child Item(i+1), so index 0 is the first day.
        for(var i = 0; i < listRewards.Length; i++)
        {
            var tempIndex = (i + 1).ToString();
            listRewards[i] = transform.Find("MainPanel/Rewards/Item" + tempIndex).gameObject;
        }

        // The background button and the close button both route to the same close handler.
        UIEventListener.Get(btn_Mack.gameObject).onClick = OnClickBtnClose;
        UIEventListener.Get(btn_Close.gameObject).onClick = OnClickBtnClose;
        UIEventListener.Get(btn_Get.gameObject).onClick = On_GetReward;

        // Handlers are registered in Awake and removed in OnDestroy with the same delegates, so
        // the dispatcher no longer holds them once the panel is gone.
        EventDispatcher.GameWorld.Regist("continuosLoginReward_get", UpdeteUIShow);
        EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnShowUIToScreen);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("continuosLoginReward_get", UpdeteUIShow);
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnShowUIToScreen);
    }

    private object OnLoadUIComplete(params object[] objs)
    {
        int uiId = EventDispatcher.GetParamValue<int>(0, objs);
        
        // The load event is broadcast for every UI, so only this panel's id runs Init.
        if (uiId != CUIIDDefine.UI_CONTINOSLOGINREWARD_PANEL_ID)
        {
            return null;
        }

        Init();
        return null;
    }

    #region BtnClicks

    /// <summary>
    /// Only sends the claim request; player data and slots change later, in UpdeteUIShow, on the
    /// "continuosLoginReward_get" event.
    /// </summary>
    void On_GetReward(GameObject go)
    {
        Network.CMsgContinueLoginReward msgContinuosLogin = new Network.CMsgContinueLoginReward();
        msgContinuosLogin.Create();
        Network.NetworkMgr.singleton.SendMsg(msgContinuosLogin);       
    }

    private object UpdeteUIShow(object[] objs)
    {
        List<CXMLLandUnitConfig> landList = CConfig.XMLlandConfig.listLandData;

        int srcLoginDay = CData.playerInfo.ContinousLoginDays;
        // The current day count indexes the reward being claimed, and a count past the last entry
        // returns with no change. Example: with 7 entries and 7 days claimed, index 7 exceeds 6
        // and returns.
        if(srcLoginDay > (landList.Count - 1))
        {
            return null;
        }

        CXMLLandUnitConfig landData = landList[srcLoginDay];
        if (landData == null)
        {
            return null;
        }

        // Incremented after landData is read: with 2 days claimed, landList[2] is granted and the
        // count becomes 3, so slots 0 to 2 below render as claimed.
        CData.playerInfo.ContinousLoginDays += 1;
        loginDay = CData.playerInfo.ContinousLoginDays;

        // Bounded by both the slot count and the config size, so with fewer than seven entries the
        // trailing slots are left as they were.
        for (int index = 0; index < listRewards.Length && index < (landList.Count); index++)
        {
            var tempSubItem = listRewards[index].GetComponent<ContinuosLoginRewardPanelSubItem>();

            if(loginDay > index)
            {
                tempSubItem.ShowData(landList[index], true);
            }
            else
            {
                tempSubItem.ShowData(landList[index]);
            }
        }

        // The reward is applied to local data first; the popup is then dispatched from the same
        // entry.
        UpDatePlayerReward(landData);
        ShowResult(landData);

        return null;
    }

    void ShowResult(CXMLLandUnitConfig data)
    {
        // Day is one-based: a Day of 3 maps to slot index 2, whose world position is converted to
        // viewport coordinates for the item popup.
        int index = data.Day - 1;

        // Without a UI camera the popup event is skipped, but the panel still closes.
        if (UICamera.mainCamera != null)
        {
            Vector3 vec = UICamera.mainCamera.WorldToViewportPoint(listRewards[index].transform.position);

            EventDispatcher.GameWorld.DispatchEvent("strMaintDataGetItem", new object[] { data.ItemId, data.ItemNum, vec });
        }

        StartCoroutine(closeUI());
    }

    IEnumerator closeUI()
    {
        // Half-second pause before the close animation is requested.
        yield return new WaitForSeconds(0.5f);
        OnClickBtnClose(null);
    }

    void UpDatePlayerReward(CXMLLandUnitConfig data)
    {
        // VIP players receive VipNum and others ItemNum. ItemId 0 means money; any other item is
        // added to the bag only when its item config has nInPack above zero.
        if (CData.playerInfo.PlayerVipLevel > 0)
        {
            if (data.ItemId == 0)
            {
                CData.playerInfo.ChangeMoney(data.VipNum);
            }
            else
            {
                CXMLItemUnitConfig tempItem = CConfig.XMLItem.GetSingleItem(data.ItemId);
                if (tempItem.nInPack > 0)
                {
                    CData.item.UpdateItemNum(data.ItemId, data.VipNum);
                }
            }
        }
        else
        {
            if (data.ItemId == 0)
            {
                CData.playerInfo.ChangeMoney(data.ItemNum);
            }
            else
            {
                CXMLItemUnitConfig tempItem = CConfig.XMLItem.GetSingleItem(data.ItemId);
                if (tempItem.nInPack > 0)
                {
                    CData.item.UpdateItemNum(data.ItemId, data.ItemNum);
                }
            }
        }
    }

    void OnClickBtnClose(GameObject go)
    {
        // Closing goes through the animation event carrying this panel's id instead of destroying
        // the object here.
        EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", new object[] { CUIIDDefine.UI_CONTINOSLOGINREWARD_PANEL_ID });
    }

    #endregion
    void Init()
    {
        List<CXMLLandUnitConfig> landList = CConfig.XMLlandConfig.listLandData;
        loginDay = CData.playerInfo.ContinousLoginDays;

        if (landList == null)
        {
            return;
        }

        labelContinosLogin.text = CConfig.CString.GetStr("str_continuos_login_tip");

        for(int index = 0; index < listRewards.Length && index < (landList.Count); index++)
        {
            var tempSubItem = listRewards[index].GetComponent<ContinuosLoginRewardPanelSubItem>();

            if (loginDay > index)
            {
                tempSubItem.ShowData(landList[index], true);
            }
            else
            {
                tempSubItem.ShowData(landList[index]);
            }

            // Example: with loginDay 2, slots 0 and 1 render as claimed, and slot 2, the next day
            // to claim, gets the effect.
            if (loginDay == index)
            {
                tempSubItem.ShowEffect();
            }
        }
    }

    private object OnShowUIToScreen(params object[] objs)
    {
        int uiId = EventDispatcher.GetParamValue<int>(0, objs);
        
        // Reacts only to its own id, requesting the open animation.
        if (uiId == CUIIDDefine.UI_CONTINOSLOGINREWARD_PANEL_ID)
        {
            EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", new object[] { CUIIDDefine.UI_CONTINOSLOGINREWARD_PANEL_ID });
        }
        return null;
    }
}
