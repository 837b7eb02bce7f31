/*
 * Hosts the server picker. Two pages share one area, the my-server/suggested page and a per-group
 * server list, with the group list beside them. UpdateUI stores the current server ID and shows
 * the my-server page. A group change event swaps to the list page for that group, and the suggest
 * button swaps back. The stored ID goes to whichever page is shown, so that page can mark the
 * current server.
 */
using UnityEngine;

// 选择服务器的主面板
public class UserLoginPanelSubSelectServerPanel : MonoBehaviour
{
    private UserLoginPanelSubSelectServerPanelMyServerPage m_myServerPage;
    private UserLoginPanelSubSelectServerPanelServerListPage m_serverListPage;
    private UserLoginPanelSubServerListGroupPage m_serverGroupListPage;
    private int m_nServerID;

    void Awake()
    {
        CreateUI();

        EventDispatcher.GameWorld.Regist("str_server_select_group_change", OnServerGroupChangeEvent);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("str_server_select_group_change", OnServerGroupChangeEvent);
    }

    public void UpdateUI(int nServerID)
    {
        m_nServerID = nServerID;

        // The group list is refreshed before the page switch below.
        m_serverGroupListPage.UpdateList();

        OnClickBtnSuggestClick(null);
    }

    void CreateUI()
    {
        Utils.AttachComponentByPath<UserLoginPanelSubSelectServerPanelMyServerPage>(ref m_myServerPage, transform, "MyServerPage", false, true);
        // Both pages start hidden; the group list keeps the state it was attached with.
        Utils.SetActiveSafety<UserLoginPanelSubSelectServerPanelMyServerPage>(m_myServerPage, false);

        Utils.AttachComponentByPath<UserLoginPanelSubSelectServerPanelServerListPage>(ref m_serverListPage, transform, "ServerListPage", false, true);
        Utils.SetActiveSafety<UserLoginPanelSubSelectServerPanelServerListPage>(m_serverListPage, false);

        Utils.AttachComponentByPath<UserLoginPanelSubServerListGroupPage>(ref m_serverGroupListPage, transform, "GroupList", false, true);

        Utils.UIOnClick(gameObject, "BtnSuggest", OnClickBtnSuggestClick);
        Utils.UIOnClick(gameObject, "BtnClose", OnClickCloseBtn);
        Utils.UIOnClick(gameObject, "Mask", OnClickCloseBtn);
    }

    void OnClickCloseBtn(GameObject go)
    {
        this.gameObject.SetActive(false);
    }

    void OnClickBtnSuggestClick(GameObject go)
    {
        Utils.SetActiveSafety<UserLoginPanelSubSelectServerPanelMyServerPage>(m_myServerPage, true);
        Utils.SetActiveSafety<UserLoginPanelSubSelectServerPanelServerListPage>(m_serverListPage, false);
        // Passes -1 instead of a group index while the suggest page is shown.
        m_serverGroupListPage.UpdateSelectItem(-1);

        m_myServerPage.UpdateUI(m_nServerID);
    }


    object OnServerGroupChangeEvent(params object[] objs)
    {
        // Parameter 0 is the chosen group's index. It is used both to highlight the group and to
        // pick which servers the list page loads.
        int nSelectIndex = EventDispatcher.GetParamValue<int>(0, objs);

        Utils.SetActiveSafety<UserLoginPanelSubSelectServerPanelMyServerPage>(m_myServerPage, false);
        Utils.SetActiveSafety<UserLoginPanelSubSelectServerPanelServerListPage>(m_serverListPage, true);
        m_serverGroupListPage.UpdateSelectItem(nSelectIndex);

        m_serverListPage.UpdateUI(m_nServerID, nSelectIndex);

        return null;
    }
}
