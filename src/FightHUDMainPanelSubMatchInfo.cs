/*
 * Shows the local player's match score and nMatchShoot in two labels. Shot, match-info and sign-up
 * events refresh them. Shot-sync and sign-up events refresh only when they carry the local table
 * position, while the query events always refresh. A child tip object starts hidden and is shown
 * with the text from "event_all_people_show_tip". Listeners are added in Awake and removed in
 * OnDestroy in matching pairs.
 */
using UnityEngine;

public class FightHUDMainPanelSubMatchInfo : MonoBehaviour
{
    private UIWidget m_widget;
    private UILabel m_labelScore;                                   //比赛赛制总积分/大奖赛积分(总打死869/剩余87)
    private UILabel m_labelShot;                                    //比赛赛制多个颜色的子弹数量(红11个/绿色22个)
    private FightHUDMainPanelSubMatchInfoTip m_uiSubTip;            //剩余时间提示/消灭BOSS提示
    
	void Awake () 
    {
        CreateUI();
        EventDispatcher.GameWorld.Regist("fightDataQueryShot", OnFightQueryShot);
        EventDispatcher.GameWorld.Regist("fightDataSyncShotNet", OnFightSyncShotNet);
        EventDispatcher.GameWorld.Regist("event_query_big_reward_match_info_success", OnEventQueryBigRewardMatchInfo);
        EventDispatcher.GameWorld.Regist("event_sign_up_big_reward_match_success", OnEventGrandPrixSignUpSuccess);

        EventDispatcher.GameWorld.Regist("event_query_all_people_match_info_success", OnEventQueryAllPeopleMatchInfo);
        EventDispatcher.GameWorld.Regist("event_sign_up_all_people_match_success", OnEventAllPeopleSignUpSuccess);
        EventDispatcher.GameWorld.Regist("event_all_people_show_tip", OnEventShowTip);
	}
	
	void OnDestroy () 
    {
        EventDispatcher.GameWorld.UnRegist("fightDataQueryShot", OnFightQueryShot);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncShotNet", OnFightSyncShotNet);
        EventDispatcher.GameWorld.UnRegist("event_query_big_reward_match_info_success", OnEventQueryBigRewardMatchInfo);
        EventDispatcher.GameWorld.UnRegist("event_sign_up_big_reward_match_success", OnEventGrandPrixSignUpSuccess);

        EventDispatcher.GameWorld.UnRegist("event_query_all_people_match_info_success", OnEventQueryAllPeopleMatchInfo);
        EventDispatcher.GameWorld.UnRegist("event_sign_up_all_people_match_success", OnEventAllPeopleSignUpSuccess);
        EventDispatcher.GameWorld.UnRegist("event_all_people_show_tip", OnEventShowTip);
    }

    void CreateUI()
    {
        Utils.AttachComponentByPath(ref m_widget, this.transform, null);
        Utils.AttachComponentByPath(ref m_labelScore, this.transform, "LabelScore");
        Utils.AttachComponentByPath(ref m_labelShot, this.transform, "LabelShot");
        Utils.AttachComponentByPath<FightHUDMainPanelSubMatchInfoTip>(ref m_uiSubTip, this.transform, "Tip");
        // The tip stays hidden until OnEventShowTip activates it.
        Utils.SetActiveSafety(m_uiSubTip, false);
    }

    public void UpdateUI()
    {
        // If either the self role data or the self unit data is missing, the method returns early
        // and both labels keep their previous text.
        CFightRoleData fightRoleData = CData.fight.GetSelfFightRole();
        if (null == fightRoleData)
        {
            return;
        }
        // fightMyUnitData is only checked for null here; neither label reads from it.
        CFightMyUnitData fightMyUnitData = CData.fight.GetSelfFightMy();
        if (null == fightMyUnitData)
        {
            return;
        }
        // The score comes from the role's usMatchPoint, while the shot count comes from fight-wide
        // data rather than from the role.
        m_labelScore.text = fightRoleData.usMatchPoint.ToString();
        m_labelShot.text = CData.fight.nMatchShoot.ToString();
    }

    /// <summary>
    /// A shot query refreshes without checking any seat, unlike the shot sync below.
    /// </summary>
    object OnFightQueryShot(params object[] objs)
    {
        UpdateUI();
        return null;
    }

    object OnFightSyncShotNet(params object[] objs)
    {
        Network.stShotNet shotNet = EventDispatcher.GetParamValue<Network.stShotNet>(0, objs);
        // Shots fired by other seats do not touch these labels.
        if (null != shotNet && CData.fight.m_ucRoomTablePos == shotNet.ucPos)
        {
            UpdateUI();
        }
        return null;
    }

    object OnEventQueryBigRewardMatchInfo(params object[] objs)
    {
        // The match-info query success refreshes without inspecting its payload.
        UpdateUI();
        return null;
    }

    object OnEventGrandPrixSignUpSuccess(params object[] objs)
    {
        Network.stMatchSignUp bcMatchSignUp = EventDispatcher.GetParamValue<Network.stMatchSignUp>(0, objs);
        if (null != bcMatchSignUp && CData.fight.m_ucRoomTablePos == bcMatchSignUp.ucPos)
        {
            UpdateUI();
        }
        return null;
    }

    object OnEventAllPeopleSignUpSuccess(params object[] objs)
    {
        Network.stAllPeopleMatchSignUp bcMatchSignUp = EventDispatcher.GetParamValue<Network.stAllPeopleMatchSignUp>(0, objs);
        if (null != bcMatchSignUp && CData.fight.m_ucRoomTablePos == bcMatchSignUp.ucPos)
        {
            UpdateUI();
        }
        return null;
    }

    object OnEventQueryAllPeopleMatchInfo(params object[] objs)
    {
        // This handler behaves the same as the other match-info one: it refreshes without looking
        // at its payload.
        UpdateUI();
        return null;
    }

    object OnEventShowTip(params object[] objs)
    {
        string strInfo = EventDispatcher.GetParamValue<string>(0, objs);
        // A null message leaves the tip in its current state.
        if (null == strInfo)
        {
            return null;
        }
        // The tip is activated before its text and timer are set, because its Update, which hides
        // it again, runs only while it is active.
        Utils.SetActiveSafety(m_uiSubTip, true);
        if (null != m_uiSubTip)
        {
            m_uiSubTip.UpdateUI(strInfo);
        }
        return null;
    }
}
