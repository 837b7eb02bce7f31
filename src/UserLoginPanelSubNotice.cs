/*
 * Shows the login notice board. Each time the panel is enabled it clears its labels and lists,
 * downloads an XML notice document from the URL the version manager supplies, and parses each
 * Notice element into a Notice struct. InitPage then fills the button grid from m_noticeList and
 * registers each cell with m_toggle. A state change in m_toggle calls OnBtnClick, which copies the
 * chosen notice's title, time and body into the labels, and the notice_page_change event also
 * selects a page through m_toggle. Loading events bracket the download, and the hide event is sent
 * on both the success path and the failure path.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Mono.Xml;
using System.Security;
using MyExtensionMethod;

public class UserLoginPanelSubNotice : MonoBehaviour
{
    /// <summary>
    /// Index is the position of the source element among all children of the XML root.
    /// OnNoticeChange hands it to m_toggle as the key of the page to select.
    /// </summary>
    public struct Notice
    {
        public Notice(string pageTitle, string title, string time, string content, int idx)
        {
            PageTitle = pageTitle;
            Title = title;
            Time = time;
            Content = content;
            Index = idx;
        }
        public string PageTitle;
        public string Title;
        public string Time;
        public string Content;
        public int Index;
    }

    private List<Notice> m_noticeList = new List<Notice>();
    /// <summary>
    /// Pool of cells bound to m_grid, with m_btnCell as the template for each notice button.
    /// </summary>
    private MyExtensionMethod.ComponentList<UserLoginPanelSubNoticeCell, Notice> m_list;
    /// <summary>
    /// Keyed by list position, and holds the selected and unselected objects of each cell.
    /// </summary>
    private MyExtensionMethod.ToggledObjects<int> m_toggle = new MyExtensionMethod.ToggledObjects<int>();
    private UIGrid m_grid;
    private GameObject m_btnCell;
    private UILabel m_time;
    private UILabel m_text;
    private UILabel m_title;
    private UIScrollView m_content;
    //客服电话
    private UILabel m_customerService;

    /// <summary>
    /// Paths are relative to MainPanel, which Awake passes in.
    /// </summary>
    void FindObject(Transform tr)
    {
        tr.Find(ref m_grid, "BtnList/Fill/Grid");
        tr.Find(ref m_btnCell, "BtnCell");
        tr.Find(ref m_title, "Title");
        tr.Find(ref m_time, "Time");
        tr.Find(ref m_text, "Content/Fill/Text");
        tr.Find(ref m_content, "Content");
        tr.Find(ref m_customerService, "CustomerService");
    }

    void Awake()
    {
        FindObject(this.transform.Find("MainPanel"));
        Utils.UIOnClick(gameObject, "Mask", OnBtnClose);
        Utils.UIOnClick(gameObject, "MainPanel/BtnClose", OnBtnClose);
        m_list = new MyExtensionMethod.ComponentList<UserLoginPanelSubNoticeCell, Notice>(m_grid.gameObject, m_btnCell);
        // Registered in Awake and removed in OnDestroy, so the handler stays live while the panel
        // is hidden.
        EventDispatcher.GameWorld.Regist("notice_page_change", OnNoticeChange);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("notice_page_change", OnNoticeChange);
    }

    /// <summary>
    /// Runs on every show. Old text, notices, toggle entries and cells are cleared before the
    /// download, so reopening the panel fetches the notices afresh instead of appending to the
    /// previous list.
    /// </summary>
    void OnEnable()
    {
        m_title.text = string.Empty;
        m_time.text = string.Empty;
        m_text.text = string.Empty;
        m_noticeList.Clear();
        m_toggle.Clear();
        m_list.HideAll();
        m_customerService.text = CConfig.CString.GetStr("customer_service");
        StartCoroutine(LoadNotice());
    }

    void InitPage()
    {
        // The callback adds each cell's select and unSelect objects to m_toggle under its list
        // index, and passes idx == 0 so only the first cell is flagged.
        m_list.RefreshData(m_noticeList, (node, data, idx) =>
        {
            m_toggle.AddToggledNode(idx, new GameObject[] { node.select }, new GameObject[] { node.unSelect }, idx == 0);
        });
        m_grid.Reposition();

        // With no notices, InitState is skipped and the labels stay empty, as OnEnable left them.
        if (m_noticeList.Count > 0)
        {
            m_toggle.InitState(OnBtnClick);
        }
    }


    object OnNoticeChange(params object[] objs)
    {
        Notice node = EventDispatcher.GetParamValue<Notice>(0, objs);
        m_toggle.UpdateState(node.Index, OnBtnClick);
        return null;
    }

    void OnBtnClick(int idx)
    {
        // Out-of-range indexes, including any index while the list is empty, are ignored and leave
        // the labels unchanged.
        if (m_noticeList.Count > 0 && (idx < m_noticeList.Count && (idx >= 0)))
        {
            Notice node = m_noticeList[idx];
            // Scrolls the body back to its start before the new text is set, so a long previous
            // notice does not leave the view offset.
            m_content.ResetPosition();
            m_title.text = node.Title;
            m_time.text = node.Time;
            m_text.text = node.Content;
        }
    }

    void OnBtnClose(GameObject go)
    {
        this.gameObject.SetActive(false);
    }

    IEnumerator LoadNotice()
    {
        EventDispatcher.GameWorld.DispatchEvent("LoginPanelShowLoading");
        string url = Singleton<CVersionManager>.singleton.GetNoticeURL();
        WWW www = new WWW(url);
        // Suspends the coroutine until the request finishes. A non-null error goes to the failure
        // path without touching the list.
        yield return www;

        if (null != www.error)
        {
            OnLoadNoticeFail();
        }
        else
        {
            try
            {
                string txtDataConfig = System.Text.Encoding.UTF8.GetString(www.bytes);
                // Leading and trailing whitespace is removed before parsing.
                txtDataConfig = txtDataConfig.Trim();

                var sp = new SecurityParser();
                sp.LoadXml(txtDataConfig);
                var xe = sp.ToXml();
                if (null != xe && null != xe.Children)
                {
                    // i counts every child of the root, including children that are not Notice
                    // elements.
                    for (int i = 0; i < xe.Children.Count; i++)
                    {
                        var xer = xe.Children[i] as SecurityElement;

                        if (xer.Tag == "Notice")
                        {
                            // Children are read by position: first the title, second the page
                            // title, third the time, fourth the body. A Notice with fewer than
                            // four children throws and takes the catch path.
                            var title = (xer.Children[0] as SecurityElement).Text;
                            var pageTile = (xer.Children[1] as SecurityElement).Text;
                            var time = (xer.Children[2] as SecurityElement).Text;
                            var testValue = (xer.Children[3] as SecurityElement);
                            // Literal backslash-n pairs in the text become real line breaks.
                            var txt = testValue.Text.Replace("\\n", "\n");
                            m_noticeList.Add(new Notice(pageTile, title, time, txt, i));
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Notices parsed before the exception stay in the list. The finally block still
                // runs InitPage, and yield break skips the second hide-loading dispatch below.
                OnLoadNoticeFail();
                yield break;
            }
            finally
            {
                // Runs after both a full parse and a parse failure, so the grid shows whatever was
                // parsed.
                InitPage();
            }
            EventDispatcher.GameWorld.DispatchEvent("LoginPanelHideLoading");
        }
    }

    void OnLoadNoticeFail()
    {
        EventDispatcher.GameWorld.DispatchEvent("LoginPanelHideLoading");
    }

    
}
