/*
 * Result panel for the grand prix in ROOM_MATCH rooms. On a ShowUIToScreen event carrying this
 * panel's screen ID, it lets the GrandPrix child redraw from the match end data. On
 * event_query_big_reward_match_info_success it pops itself off the UI stack. Both handlers are
 * registered in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class FightResultDaJiangMatchPanel : MonoBehaviour
{
    private UISprite m_spriteMask;
    private FightResultDaJiangMatchPanelSubGrandPrix m_subGrandPrix;

    void Awake()
    {
        CreateUI();

        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnShowUIToScreen);
        EventDispatcher.GameWorld.Regist("event_query_big_reward_match_info_success", OnEventQueryBigRewardMatchInfo);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnShowUIToScreen);
        EventDispatcher.GameWorld.UnRegist("event_query_big_reward_match_info_success", OnEventQueryBigRewardMatchInfo);
    }

    private object OnShowUIToScreen(params object[] objs)
    {
        int nScreen = EventDispatcher.GetParamValue<int>(0, objs);
        if(nScreen != CUIIDDefine.UI_FIGHT_RESULT_DAJIANG_MATCH_PANEL_ID)
            return null;

        CommonDefine.ROOM_TYPE type = CData.fight.GetRoomType();

        // Only ROOM_MATCH rooms are drawn; any other room type leaves the child unchanged.
        if(type == CommonDefine.ROOM_TYPE.ROOM_MATCH)
        {
            ShowResultGrandPrix();
        }

        return null;
    }

    private void CreateUI()
    {
        Utils.AttachComponentByPath<UISprite>(ref m_spriteMask, transform, "SpriteMask", false, true);
        Utils.AttachComponentByPath<FightResultDaJiangMatchPanelSubGrandPrix>(ref m_subGrandPrix, transform, "GrandPrix", false, true);
    }

    private void ShowResultGrandPrix()
    {
        m_subGrandPrix.UpdateUI();
    }

    private object OnEventQueryBigRewardMatchInfo(params object[] objs)
    {
        // Removes this panel through the UI manager once the big reward rank info event arrives.
        CUIManager.singleton.PopUIPanel(gameObject);
        return null;
    }
}
