/*
 * Result panel for the all-people match. When the dispatcher announces this panel's screen ID and
 * the current room is ROOM_ALL_PEOPLE_MATCH, it asks the GrandPrix child to fill itself from the
 * match end data. On event_query_all_people_match_info_success it pops itself from the UI stack.
 */
using UnityEngine;

public class FightResultAllPeopleMatchPanel : MonoBehaviour
{
    private UISprite m_spriteMask;
    private FightResultAllPeopleMatchPanelSubGrandPrix m_subGrandPrix;

    void Awake()
    {
        CreateUI();

        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnShowUIToScreen);
        EventDispatcher.GameWorld.Regist("event_query_all_people_match_info_success", OnEventQueryAllPeopleMatchInfo);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnShowUIToScreen);
        EventDispatcher.GameWorld.UnRegist("event_query_all_people_match_info_success", OnEventQueryAllPeopleMatchInfo);
    }

    private object OnShowUIToScreen(params object[] objs)
    {
        int nScreen = EventDispatcher.GetParamValue<int>(0, objs);
        if (nScreen != CUIIDDefine.UI_FIGHT_RESULT_ALLPEOPLE_MATCH_PANEL_ID)
            return null;

        CommonDefine.ROOM_TYPE type = CData.fight.GetRoomType();

        // Any other room type leaves the child untouched.
        if (type == CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH)
        {
            ShowResultGrandPrix();
        }

        return null;
    }

    private void CreateUI()
    {
        Utils.AttachComponentByPath<UISprite>(ref m_spriteMask, transform, "SpriteMask", false, true);
        Utils.AttachComponentByPath<FightResultAllPeopleMatchPanelSubGrandPrix>(ref m_subGrandPrix, transform, "GrandPrix", false, true);
    }

    private void ShowResultGrandPrix()
    {
        m_subGrandPrix.UpdateUI();
    }

    private object OnEventQueryAllPeopleMatchInfo(params object[] objs)
    {
        // Removes this result panel through the UI manager once the all-people rank info event
        // arrives.
        CUIManager.singleton.PopUIPanel(gameObject);
        return null;
    }
}
