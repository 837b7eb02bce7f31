/*
 * Covers the fight HUD in match and all-people match rooms until the local player has signed up.
 * Clicking the mask requests that match's rank info and shows a loading panel. The matching
 * query-success event hides the loading panel, opens the match panel and re-checks the cover.
 * Sign-up, shot and shot-net events for the local seat also re-check whether the mask should stay.
 */
using UnityEngine;

public class FightHUDMainPanelSubMask : MonoBehaviour
{
#region field
    UIWidget m_widget;
#endregion

#region unity
    void Awake()
    {
        CreateUI();

        EventDispatcher.GameWorld.Regist("fightDataSyncShot", new MyEventHandler(OnFightSyncShot));
        EventDispatcher.GameWorld.Regist("fightDataSyncShotNet", new MyEventHandler(OnFightSyncShotNet));
        EventDispatcher.GameWorld.Regist("event_sign_up_big_reward_match_success", new MyEventHandler(OnEventGrandPrixSignUpSuccess));
        EventDispatcher.GameWorld.Regist("event_query_big_reward_match_info_success", new MyEventHandler(OnEventQueryBigRewardMatchInfo));
        EventDispatcher.GameWorld.Regist("event_sign_up_all_people_match_success", new MyEventHandler(OnEventAllPeopleSignUpSuccess));
        EventDispatcher.GameWorld.Regist("event_query_all_people_match_info_success", new MyEventHandler(OnEventQueryAllPeopleMatchInfo));
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("fightDataSyncShot", new MyEventHandler(OnFightSyncShot));
        EventDispatcher.GameWorld.UnRegist("fightDataSyncShotNet", new MyEventHandler(OnFightSyncShotNet));
        EventDispatcher.GameWorld.UnRegist("event_sign_up_big_reward_match_success", new MyEventHandler(OnEventGrandPrixSignUpSuccess));
        EventDispatcher.GameWorld.UnRegist("event_query_big_reward_match_info_success", new MyEventHandler(OnEventQueryBigRewardMatchInfo));
        EventDispatcher.GameWorld.UnRegist("event_sign_up_all_people_match_success", new MyEventHandler(OnEventAllPeopleSignUpSuccess));
        EventDispatcher.GameWorld.UnRegist("event_query_all_people_match_info_success", new MyEventHandler(OnEventQueryAllPeopleMatchInfo));
    }
#endregion

#region inner
    private void CreateUI()
    {
        Utils.AttachComponentByPath<UIWidget>(ref m_widget, this.transform, null, false, true);

        Utils.UIOnClick(gameObject, OnClickMask);
    }
#endregion

#region interface
    public void UpdateUI()
    {
        // The match info query runs before the visibility check. In match rooms a loading panel is
        // therefore up until the query-success event comes back.
        QueryMatcInfo();

        UpdateInfo();
    }
#endregion

#region inner
    private void UpdateInfo()
    {
        //比赛场覆盖
        bool bOpen = false;
        CommonDefine.ROOM_TYPE roomType = CData.fight.GetRoomType();

        // Only these two room types are handled. In any other room the mask's active state is left
        // as it is.
        switch(roomType)
        {
            case CommonDefine.ROOM_TYPE.ROOM_MATCH:
            case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
                bOpen = true;
                break;
        }

        if (!bOpen)
        {
            return;
        }

        //报名前覆盖
        Utils.SetActiveSafety(gameObject, !CData.fight.IsMatchSignUp());
    }
#endregion

#region interface
    void OnClickMask(GameObject go)
    {
        QueryMatcInfo();
    }

    private void QueryMatcInfo()
    {
        CommonDefine.ROOM_TYPE roomType = CData.fight.GetRoomType();

        // Each match type has its own rank query and its own success event. Other room types send
        // nothing and show no loading panel.
        switch (roomType)
        {
            case CommonDefine.ROOM_TYPE.ROOM_MATCH:
                CData.fight.QueryMatchRankInfo(CData.fight.m_ucRoomTablePos);
                CUIManager.singleton.ShowPanelLoadingPanel();
                break;
            case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
                CData.fight.QueryAllPeopleMatchRankInfo(CData.fight.m_ucRoomTablePos);
                CUIManager.singleton.ShowPanelLoadingPanel();
                break;
        }
    }
#endregion

#region event
    private object OnEventGrandPrixSignUpSuccess(params object[] objs)
    {
        Network.stMatchSignUp update = EventDispatcher.GetParamValue<Network.stMatchSignUp>(0, objs);
        if (update != null && update.ucPos == CData.fight.m_ucRoomTablePos)
        {
            UpdateInfo();
        }

        return null;
    }

    private object OnEventAllPeopleSignUpSuccess(params object[] objs)
    {
        Network.stAllPeopleMatchSignUp update = EventDispatcher.GetParamValue<Network.stAllPeopleMatchSignUp>(0, objs);
        if (update != null && update.ucPos == CData.fight.m_ucRoomTablePos)
        {
            UpdateInfo();
        }

        return null;
    }

    private object OnFightSyncShot(params object[] objs)
    {
        Network.stShot update = EventDispatcher.GetParamValue<Network.stShot>(0, objs);
        if (update != null && update.ucPos == CData.fight.m_ucRoomTablePos)
        {
            UpdateInfo();
        }

        return null;
    }

    private object OnFightSyncShotNet(params object[] objs)
    {
        Network.stShotNet update = EventDispatcher.GetParamValue<Network.stShotNet>(0, objs);
        // Re-checks only when the shot count in the update is zero, on top of the seat check.
        if (update != null && update.ucPos == CData.fight.m_ucRoomTablePos && update.usCurMatchShotNum == 0)
        {
            UpdateInfo();
        }

        return null;
    }

    private object OnEventQueryBigRewardMatchInfo(params object[] objs)
    {
        // Runs for any query-success event, without a seat check. It closes the loading panel
        // shown by QueryMatcInfo before opening the match panel.
        CUIManager.singleton.HidePanelLoadingPanel();

        CUIPanelContral.ShowGrandPrixPanel();

        UpdateInfo();

        return null;
    }

    private object OnEventQueryAllPeopleMatchInfo(params object[] objs)
    {
        CUIManager.singleton.HidePanelLoadingPanel();

        // Same flow as the big-reward reply, but it opens the all-people match panel.
        CUIPanelContral.ShowAllPeoplePanel();

        UpdateInfo();

        return null;
    }
#endregion
}
