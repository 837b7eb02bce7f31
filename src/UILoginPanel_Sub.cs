/*
 * Drives the server-selection part of the login screen with NGUI tables. A group page builds one
 * tab per server group from CSDKInterface, and each tab sends its group index through the
 * "str_server_select_group_change" event when clicked. A server page fills a list with the servers
 * of one group and marks the one whose id equals the current server. Both list pages pool their
 * rows: ResetList hides every pooled row and rewinds a cursor, and GetCell hands rows out in
 * order, cloning the hidden template only when the pool runs out. A separate panel records whether
 * the user agreement was accepted.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserLoginPanelSubSelectServerPanelServerListPage : MonoBehaviour
{
    protected GameObject m_goServerItem;
    protected UITable m_table;

    int nNowIndex;
    protected List<UserLoginPanelSubSelectServerPanelServerItem> m_lstServerItems = new List<UserLoginPanelSubSelectServerPanelServerItem>();

    /// <summary>
    /// True until CreateUI has run; Awake and UpdateUI both check it, so UpdateUI still finds its
    /// references if it is called before this object's Awake has run.
    /// </summary>
    bool m_bCreateUI = true;
    protected void CreateUI()
    {
        Utils.AttachGameObjectByPath(ref m_goServerItem, this.transform, "Scroll View/Table/ServerItem");
        Utils.AttachComponentByPath<UITable>(ref m_table, this.transform, "Scroll View/Table");

        // The template row stays hidden; only the clones that GetCell adds under the table are
        // shown.
        Utils.SetActiveSafety(m_goServerItem, false);

        m_bCreateUI = false;
    }

    void Awake()
    {
        if (m_bCreateUI)
            CreateUI();
    }

    public void UpdateUI(int nServerIDNow, int nGroupIndex)
    {
        if (m_bCreateUI)
            CreateUI();

        // Rows from an earlier call are hidden first, so a group with fewer servers leaves the
        // surplus pooled rows inactive instead of destroying them.
        ResetList();
        List<int> ServerIDs = CSDKInterface.singleton.GetServerListByGroup(nGroupIndex);
        if (ServerIDs == null) return;
        for (int i = 0; i < ServerIDs.Count; ++i)
        {
            ServerList data = CSDKInterface.singleton.GetServerByID(ServerIDs[i]);
            // Ids with no server record are skipped without using up a row.
            if (data == null) continue;

            UserLoginPanelSubSelectServerPanelServerItem item = GetCell();
            item.SetData(data.nID, data.nState, data.bNew, data.strName);
            // Every reused row is set explicitly, marked when its id equals nServerIDNow and
            // unmarked otherwise, which clears selection left from an earlier call.
            item.SelectServer(data.nID == nServerIDNow);
        }

        // Asks the NGUI table to lay out its children again, since rows were shown, hidden or
        // added.
        m_table.repositionNow = true;
    }

    private void ResetList()
    {
        nNowIndex = 0;

        for (int i = 0; i < m_lstServerItems.Count; ++i)
        {
            m_lstServerItems[i].gameObject.SetActive(false);
        }
    }

    private UserLoginPanelSubSelectServerPanelServerItem GetCell()
    {
        UserLoginPanelSubSelectServerPanelServerItem item = null;
        // nNowIndex counts the rows handed out since ResetList; while it is below the pool size an
        // existing row is reused, otherwise the template is cloned under the table and appended,
        // so the pool only grows. Example: with 3 pooled rows, the fourth call clones a new one.
        if (m_lstServerItems.Count > nNowIndex)
        {
            item = m_lstServerItems[nNowIndex];
        }
        else
        {
            item = NGUITools.AddChild(m_table.gameObject, m_goServerItem).GetComponent<UserLoginPanelSubSelectServerPanelServerItem>();
            m_lstServerItems.Add(item);
        }
        item.gameObject.SetActive(true);
        nNowIndex++;
        return item;
    }

}

/// <summary>
/// 分组数据单项
/// </summary>
public class UserLoginPanelSubServerListGroupItem : MonoBehaviour
{
    ExTabButton m_tabButton;
    int m_nGroupIndex;
    List<int> m_saveDataList = new List<int>();
    void Awake()
    {
        CreateUI();
    }

    /// <summary>
    /// Keeps the index and stores the list by reference, then runs CreateUI so the tab button is
    /// found even if Awake has not run yet, before writing the title from GetGroupKey into the
    /// label.
    /// </summary>
    public void SetData(int nIndex, List<int> dataList)
    {
        m_nGroupIndex = nIndex;
        m_saveDataList = dataList;
        CreateUI();
        if (m_tabButton != null)
        {
            m_tabButton.label = GetGroupKey();
        }
    }

    /// <summary>
    /// 分组索引
    /// </summary>
    public int groupIndex
    {
        get { return m_nGroupIndex; }
    }

    /// <summary>
    /// 组含有的服务器列表
    /// </summary>
    public List<int> serverList
    {
        get { return m_saveDataList; }
    }


    /// <summary>
    /// Builds the tab title. If any id is a review server, the test-group title is returned at
    /// once; otherwise the format gets the smallest id (kept in nMaxServerID) and the largest (kept
    /// in nMinSErverID). Zero means not yet set, so an empty list gives 0 and 0; for ids 12, 5, 9
    /// the arguments are 5 and 12.
    /// </summary>
    private string GetGroupKey()
    {
        int nMaxServerID = 0;
        int nMinSErverID = 0;
        for (int i = 0; i < m_saveDataList.Count; ++i)
        {
            if (ServerList.IsReviewServer(m_saveDataList[i]))
            {
                return CConfig.CString.GetStr("strLoginServerGroupTestTitle");
            }
            //获取是小的服务器
            if (nMaxServerID == 0)
            {
                nMaxServerID = m_saveDataList[i];
            }
            else if (nMaxServerID > m_saveDataList[i])
            {
                nMaxServerID = m_saveDataList[i];
            }
            //获取大的
            if (nMinSErverID == 0)
            {
                nMinSErverID = m_saveDataList[i];
            }
            else if (nMinSErverID < m_saveDataList[i])
            {
                nMinSErverID = m_saveDataList[i];
            }
        }

        return CConfig.CString.FormatStr("strLoginServerGroupTitle", nMaxServerID, nMinSErverID);
    }
    private void CreateUI()
    {
        // Awake and SetData both call this; the null check means the click handler is attached
        // only once, after the button is first found.
        if (m_tabButton == null)
        {
            m_tabButton = this.GetComponent<ExTabButton>();
            if (m_tabButton != null)
            {
                m_tabButton.onClick.Add(new EventDelegate(OnClickEvent));
                isSelect = false;
            }
        }
    }

    /// <summary>
    /// 点击当前组
    /// </summary>
    private void OnClickEvent()
    {
        // Sends this tab's group index to listeners of the group-change event.
        EventDispatcher.GameWorld.DispatchEvent("str_server_select_group_change", m_nGroupIndex);
    }

    /// <summary>
    /// 设置这组是否被选中，目前没用的函数
    /// </summary>
    public bool isSelect
    {
        set
        {
        }
    }

}

/// <summary>
/// 登陆的分组界面
/// </summary>
public class UserLoginPanelSubServerListGroupPage : MonoBehaviour
{
    protected GameObject m_goGroupItem;
    protected UITable m_table;

    int nNowIndex;
    protected List<UserLoginPanelSubServerListGroupItem> m_lstServerGroups = new List<UserLoginPanelSubServerListGroupItem>();
    Dictionary<int, List<int>> m_lstGroupData = new Dictionary<int, List<int>>();
    bool m_bCreateUI = true;
    protected void CreateUI()
    {
        Utils.AttachGameObjectByPath(ref m_goGroupItem, this.transform, "Scroll View/Table/GroupItem");
        Utils.AttachComponentByPath<UITable>(ref m_table, this.transform, "Scroll View/Table");

        Utils.SetActiveSafety(m_goGroupItem, false);

        m_bCreateUI = false;
    }

    void Awake()
    {
        if (m_bCreateUI)
            CreateUI();
    }

    /// <summary>
    /// Rebuilds the tabs from the dictionary CSDKInterface returns, one pooled tab per key in the
    /// dictionary's enumeration order, then sets selection and lays out the table again.
    /// </summary>
    public void UpdateList()
    {
        if (m_bCreateUI)
            CreateUI();

        ResetList();
        m_lstGroupData.Clear();
        m_lstGroupData = CSDKInterface.singleton.GetServerGroupList();

        foreach (var item in m_lstGroupData)
        {
            UserLoginPanelSubServerListGroupItem Tmp = GetCell();
            Tmp.SetData(item.Key, item.Value);
        }
        UpdateSelectItem(-1);
        m_table.repositionNow = true;
    }

    /// <summary>
    /// 选择更新，目前没用的函数
    /// </summary>
    public void UpdateSelectItem(int nGroupIndex)
    {
        for (int i = 0; i < m_lstServerGroups.Count; ++i)
        {
            m_lstServerGroups[i].isSelect = m_lstServerGroups[i].groupIndex == nGroupIndex;
        }
    }


    /// <summary>
    /// Uses the same pooling as the server page: all tabs are hidden and the cursor is rewound, so
    /// GetCell starts again at the first pooled tab.
    /// </summary>
    private void ResetList()
    {
        nNowIndex = 0;

        for (int i = 0; i < m_lstServerGroups.Count; ++i)
        {
            m_lstServerGroups[i].gameObject.SetActive(false);
        }
    }

    private UserLoginPanelSubServerListGroupItem GetCell()
    {
        UserLoginPanelSubServerListGroupItem item = null;
        if (m_lstServerGroups.Count > nNowIndex)
        {
            item = m_lstServerGroups[nNowIndex];
        }
        else
        {
            item = NGUITools.AddChild(m_table.gameObject, m_goGroupItem).GetComponent<UserLoginPanelSubServerListGroupItem>();
            m_lstServerGroups.Add(item);
        }
        item.gameObject.SetActive(true);
        nNowIndex++;
        return item;
    }
}

/// <summary>
/// 用户协议界面
/// </summary>
public class UserLoginPanelSubUserAgreementPanel : MonoBehaviour
{
    private UIButton m_btnAgree;

    void Awake()
    {
        // Both buttons store the choice through UserAgreement and then hide the panel without
        // destroying it.
        Utils.UIOnClick(this.gameObject, "MainPanel/BtnAgree", OnBtnAgree);
        Utils.UIOnClick(this.gameObject, "MainPanel/BtnDisagree", OnBtnDisagree);
    }

    private void OnBtnAgree(GameObject go)
    {
        UserAgreement.SetUserAgreementAccepted(true);
        this.gameObject.SetActive(false);
    }

    private void OnBtnDisagree(GameObject go)
    {
        UserAgreement.SetUserAgreementAccepted(false);
        this.gameObject.SetActive(false);
    }
}
