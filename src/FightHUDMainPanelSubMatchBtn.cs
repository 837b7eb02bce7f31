/*
 * Shows a HUD button only in the two match room types and hides it in every other room. The sprite
 * shown depends on whether CData.fight.nMatchShoot is positive. A click sends the rank-info query
 * that matches the room type, using the local table position, and opens a loading panel. Sign-up
 * successes and shot syncs for the local seat call UpdateUI again. Awake registers three
 * dispatcher listeners and OnDestroy removes the same three, so the names and handlers in both
 * lists must stay paired.
 */
using UnityEngine;

public class FightHUDMainPanelSubMatchBtn : MonoBehaviour 
{
    private const string STR_DWBM = "dwbm";
    private const string STR_CKPM = "ckpm";
    /// <summary>
    /// Both branches of UpdateUI write to this sprite, so a match room needs it attached.
    /// </summary>
    private UISprite m_sprite;

	void Awake()
	{
        CreateUI();
        EventDispatcher.GameWorld.Regist("event_sign_up_big_reward_match_success", OnEventGrandPrixSignUpSuccess);
        EventDispatcher.GameWorld.Regist("event_sign_up_all_people_match_success", OnEventAllPeopleSignUpSuccess);
        EventDispatcher.GameWorld.Regist("fightDataSyncShotNet", OnFightSyncShotNet);
	}
	
	void OnDestroy()
	{
        // Each name and handler here mirrors a Regist call in Awake, so the handlers do not stay
        // registered after this component is destroyed.
        EventDispatcher.GameWorld.UnRegist("event_sign_up_big_reward_match_success", OnEventGrandPrixSignUpSuccess);
        EventDispatcher.GameWorld.UnRegist("event_sign_up_all_people_match_success", OnEventAllPeopleSignUpSuccess);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncShotNet", OnFightSyncShotNet);
	}

    void CreateUI()
    {
        Utils.AttachComponentByPath<UISprite>(ref m_sprite, this.transform, null);
        Utils.UIOnClick(gameObject, OnClickMatchBtn, true, ExButton.BtnType.NormalButton);
    }

    public void UpdateUI()
    {
        CommonDefine.ROOM_TYPE eRoomType = CData.fight.GetRoomType();
        switch (eRoomType)
        {
            // Both match kinds share one branch, so the button looks the same in either of them.
            case CommonDefine.ROOM_TYPE.ROOM_MATCH:
            case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
                {
                    Utils.SetActiveSafety(gameObject, true);
                    // For example, nMatchShoot 3 gives STR_CKPM, while 0 or a negative value gives
                    // STR_DWBM.
                    if (CData.fight.nMatchShoot > 0)
                    {
                        m_sprite.spriteName = STR_CKPM;
                    }
                    else
                    {
                        m_sprite.spriteName = STR_DWBM;
                    }
                    break;
                }
            default:
                {
                    // Any other room type hides the whole button object, not just the sprite.
                    Utils.SetActiveSafety(gameObject, false);
                    break;
                }
        }
    }

    void OnClickMatchBtn(GameObject go)
    {
        QueryMatcInfo();
    }

    void QueryMatcInfo()
    {
        CommonDefine.ROOM_TYPE eRoomType = CData.fight.GetRoomType();
        // Unlike UpdateUI, each match kind sends its own query here, keyed by the local table
        // position.
        switch (eRoomType)
        {
            case CommonDefine.ROOM_TYPE.ROOM_MATCH:
                {
                    CData.fight.QueryMatchRankInfo(CData.fight.m_ucRoomTablePos);
                    CUIManager.singleton.ShowPanelLoadingPanel();
                    break;
                }
            case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
                {
                    CData.fight.QueryAllPeopleMatchRankInfo(CData.fight.m_ucRoomTablePos);
                    CUIManager.singleton.ShowPanelLoadingPanel();
                    break;
                }
            default:
                // Other room types send no query and open no loading panel.
                break;
        }
    }

    object OnEventGrandPrixSignUpSuccess(params object[] objs)
    {
        Network.stMatchSignUp bcMatchSignUp = EventDispatcher.GetParamValue<Network.stMatchSignUp>(0, objs);
        // A missing payload or a sign-up from another seat is ignored.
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

    object OnFightSyncShotNet(params object[] objs)
    {
        Network.stShotNet shotNet = EventDispatcher.GetParamValue<Network.stShotNet>(0, objs);
        // A shot from the local seat refreshes the button only when its usCurMatchShotNum is 0, so
        // nonzero counts leave it as it is.
        if (null != shotNet && CData.fight.m_ucRoomTablePos == shotNet.ucPos && 0 == shotNet.usCurMatchShotNum)
        {
            UpdateUI();
        }

        return null;
    }
}
