/*
 * Fills the my-server and suggested-server tables of the server picker. UpdateUI builds the first
 * list from the last server stored locally, followed by the account's servers, and takes the
 * second list from the SDK's recommended list. Each list is drawn into its own table through a
 * pool of cells cloned from a hidden template item. The Reset methods hide every pooled cell and
 * rewind a cursor, and the Get methods hand out the next cell, cloning a new one only when the
 * pool runs out. The selected ID passed to UpdateUI marks the matching cell in both tables.
 */
using System.Collections.Generic;
using UnityEngine;

public class UserLoginPanelSubSelectServerPanelMyServerPage : MonoBehaviour
{
    private GameObject m_goMyServerItem;
    private UITable m_tableMyServer;
    private List<UserLoginPanelSubSelectServerPanelServerItem> m_lstMyServerItems = new List<UserLoginPanelSubSelectServerPanelServerItem>();
    /// <summary>
    /// Cursor into m_lstMyServerItems: the count of cells handed out since the last reset.
    /// </summary>
    private int m_nMyServerIndex;
    private GameObject m_goSuggestServerItem;
    private UITable m_tableSuggestServer;
    private List<UserLoginPanelSubSelectServerPanelServerItem> m_lstSuggestServerItems = new List<UserLoginPanelSubSelectServerPanelServerItem>();
    private int m_nSuggestServerIndex;
    /// <summary>
    /// Stays true until CreateUI has run. Both Awake and UpdateUI check it, so setup happens once
    /// whichever of them comes first.
    /// </summary>
    private bool m_bCreateUI = true;

    private void CreateUI()
    {
        Utils.AttachGameObjectByPath(ref m_goMyServerItem, transform, "MyScrollView/Table/ServerItem", false, true);
        Utils.AttachComponentByPath<UITable>(ref m_tableMyServer, transform, "MyScrollView/Table", false, true);
        // The template stays hidden and serves only as the source for clones.
        Utils.SetActiveSafety(m_goMyServerItem, false);

        Utils.AttachGameObjectByPath(ref m_goSuggestServerItem, transform, "SuggestScrollView/Table/ServerItem", false, true);
        Utils.AttachComponentByPath<UITable>(ref m_tableSuggestServer, transform, "SuggestScrollView/Table", false, true);
        Utils.SetActiveSafety(m_goSuggestServerItem, false);
        m_bCreateUI = false;
    }
    void Awake()
    {
        if (m_bCreateUI)
        {
            CreateUI();
        }
    }

    public void UpdateUI(int nSelectServer)
    {
        if (m_bCreateUI)
        {
            CreateUI();
        }

        //Load Server List
        List<ServerList> lstServerList = new List<ServerList>();

        //直接取上一次选择的，登陆时，会自动替换
        int nServerID = Singleton<CLocalDataManager>.singleton.GetServerID();
        ServerList nowInfo = CSDKInterface.singleton.GetServerByID(nServerID);
        // When no server matches the stored ID, the list starts directly with the account's
        // servers.
        if (null != nowInfo)
        {
            lstServerList.Add(nowInfo);
        }

        //Load my Server List
        List<ServerList> lstMyServerList = CSDKInterface.singleton.GetMyServerList();
        if (null != lstMyServerList)
        {
            for (int i = 0; i < lstMyServerList.Count; i++)
            {
                ServerList node = lstMyServerList[i];
                if (null == node)
                {
                    continue;
                }

                // Skips the entry already added as the stored server, so that server appears once,
                // at the top.
                if (null != nowInfo && nowInfo.nID == node.nID)
                {
                    continue;
                }

                lstServerList.Add(node);
            }
            lstMyServerList.Clear();
        }

        UpdateMyServerList(lstServerList, nSelectServer);

        lstServerList.Clear();
        //Update Suggest Server List
        lstServerList = CSDKInterface.singleton.GetRecommendServerList();
        if (null != lstServerList)
        {
            UpdateSuggestServerList(lstServerList, nSelectServer);
            lstServerList.Clear();
        }
    }

    private void ResetMyServerList()
    {
        // Rewinds the cursor so GetMyServerCell reuses cells from the start. Cells beyond what the
        // next fill needs stay hidden.
        m_nMyServerIndex = 0;
        for (int i = 0; i < m_lstMyServerItems.Count; i++)
        {
            if (null == m_lstMyServerItems[i])
            {
                continue;
            }
            m_lstMyServerItems[i].gameObject.SetActive(false);
        }
    }

    private void UpdateMyServerList(List<ServerList> lstServerList, int nServerIDNow)
    {
        ResetMyServerList();

        for (int i = 0; i < lstServerList.Count; i++)
        {
            ServerList sitem = lstServerList[i];
            if (null == sitem)
            {
                continue;
            }

            UserLoginPanelSubSelectServerPanelServerItem item = GetMyServerCell();
            item.SetData(sitem.nID, sitem.nState, sitem.bNew, sitem.strName);
            // Highlights the cell whose ID equals the selection passed in, which can differ from
            // the stored ID used to order the list.
            item.SelectServer(sitem.nID == nServerIDNow);
        }
        // Asks the table to lay out again, since cells were shown, hidden or added.
        m_tableMyServer.repositionNow = true;
    }

    private UserLoginPanelSubSelectServerPanelServerItem GetMyServerCell()
    {
        UserLoginPanelSubSelectServerPanelServerItem ret = null;
        // For example, with 3 pooled cells and 5 servers, calls 1–3 reuse cells and calls 4–5
        // clone new ones, growing the pool to 5. A later fill of 2 shows cells 1–2 and leaves
        // cells 3–5 hidden.
        if (m_lstMyServerItems.Count > m_nMyServerIndex)
        {
            ret = m_lstMyServerItems[m_nMyServerIndex];
        }
        else
        {
            GameObject goServerItem = NGUITools.AddChild(m_tableMyServer.gameObject, m_goMyServerItem);
            if (null != goServerItem)
            {
                ret = goServerItem.GetComponent<UserLoginPanelSubSelectServerPanelServerItem>();
                if (null != ret)
                {
                    m_lstMyServerItems.Add(ret);
                }
            }
        }

        // The cursor advances only when a cell was obtained, so a failed clone does not leave a
        // gap in the pool.
        if (null != ret)
        {
            ret.gameObject.SetActive(true);
            m_nMyServerIndex++;
        }

        return ret;
    }

    private void UpdateSuggestServerList(List<ServerList> lstServerList, int nServerIDNow)
    {
        // Uses the same pooling as the my-server table, but with its own pool and cursor, so the
        // two tables never share cells.
        ResetSuggestServerList();

        for (int i = 0; i < lstServerList.Count; i++)
        {
            ServerList sitem = lstServerList[i];
            if (null == sitem)
            {
                continue;
            }

            UserLoginPanelSubSelectServerPanelServerItem item = GetSuggestServerCell();
            item.SetData(sitem.nID, sitem.nState, sitem.bNew, sitem.strName);
            item.SelectServer(sitem.nID == nServerIDNow);
        }
        m_tableSuggestServer.repositionNow = true;
    }

    private void ResetSuggestServerList()
    {
        m_nSuggestServerIndex = 0;
        for (int i = 0; i < m_lstSuggestServerItems.Count; i++)
        {
            if (null == m_lstSuggestServerItems[i])
            {
                continue;
            }
            m_lstSuggestServerItems[i].gameObject.SetActive(false);
        }
    }

    private UserLoginPanelSubSelectServerPanelServerItem GetSuggestServerCell()
    {
        UserLoginPanelSubSelectServerPanelServerItem ret = null;
        // The cursor equals the number of cells already used in this fill, so reaching the pool's
        // count means a clone is needed.
        if (m_lstSuggestServerItems.Count > m_nSuggestServerIndex)
        {
            ret = m_lstSuggestServerItems[m_nSuggestServerIndex];
        }
        else
        {
            GameObject goServerItem = NGUITools.AddChild(m_tableSuggestServer.gameObject, m_goSuggestServerItem);
            if (null != goServerItem)
            {
                ret = goServerItem.GetComponent<UserLoginPanelSubSelectServerPanelServerItem>();
                if (null != ret)
                {
                    m_lstSuggestServerItems.Add(ret);
                }
            }
        }

        if (null != ret)
        {
            ret.gameObject.SetActive(true);
            m_nSuggestServerIndex++;
        }

        return ret;
    }
}
