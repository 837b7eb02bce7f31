/*
 * Shows one notice's page title in a list cell and, on click, broadcasts "notice_page_change" with
 * that notice for listeners of that event.
 */
using UnityEngine;
using MyExtensionMethod;

public class UserLoginPanelSubNoticeCell : MonoBehaviour, ICell<UserLoginPanelSubNotice.Notice>
{
    /// <summary>
    /// Select and UnSelect are only looked up here; this class never toggles them.
    /// </summary>
    public GameObject select { get; private set; }
    public GameObject unSelect { get; private set; }

    UILabel m_text;
    UserLoginPanelSubNotice.Notice m_notice;

    void FindObject(Transform tr)
    {
        select = tr.Find<GameObject>("Select");
        unSelect = tr.Find<GameObject>("UnSelect");
        tr.Find(ref m_text, "Text");
    }

    /// <summary>
    /// Binds m_text before any RefreshData call, which writes to it.
    /// </summary>
    void Awake()
    {
        FindObject(transform);
        UIEventListener.Get(gameObject).onClick = OnCellClick;
    }

    public void RefreshData(UserLoginPanelSubNotice.Notice data)
    {
        m_notice = data;
        m_text.text = data.PageTitle;
    }

    void OnCellClick(GameObject go)
    {
        // Sends whatever notice the last RefreshData stored.
        EventDispatcher.GameWorld.DispatchEvent("notice_page_change", m_notice);
    }

    public void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
    }

    public bool activeSelf
    {
        get { return gameObject.activeSelf; }
    }
}
