/*
 * Shows the fish catalogue for the current room in two scroll lists: a centre grid of normal fish,
 * five per row, and a bottom strip of special fish, one per row. Awake sets up both wrap
 * containers from hidden template cells and subscribes to LoadUIComplete. When that event names
 * this panel, the room's picture-ID lists are read from config and each wrap's index range is set
 * from its list's length. OnInitializeItem and OnInitializeItem2 are the wraps' onInitializeItem
 * callbacks, and they fill rows through FishPanelSubFishCell.SetData.
 */
using System.Collections.Generic;
using UnityEngine;

public class FishPanel : MonoBehaviour
{
    ExButton m_btnClose;
    UIScrollView m_scView;
    GameObject m_itemCell;
    ScrollViewWrapContent m_scWrap;
    UILabel m_txtNoData;
    UIScrollView m_scView2;
    GameObject m_itemCell2;
    ScrollViewWrapContent m_scWrap2;
    UILabel m_txtContent;
    List<int> m_lstNormalPicID = new List<int>();
    /// <summary>
    /// These are the cell width and row height handed to the centre wrap's InitChilds, and the
    /// height is also given to InitWrapInfo. The 2-suffixed pair does the same for the bottom wrap.
    /// </summary>
    int m_nHeight = 85;
    int m_nWidth = 120;
    List<int> m_lstSpecialPicID = new List<int>();
    int m_nWidth2 = 100;
    int m_nHeight2 = 105;
    const int EVERY_ROW_AMOUNT = 5;

    void Awake()
    {
        m_btnClose = transform.FindChild("MainPanel/Close").GetComponent<ExButton>();
        m_btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));

        m_scView = transform.FindChild("MainPanel/CenterContainer/Scroll View").GetComponent<UIScrollView>();
        m_itemCell = m_scView.transform.FindChild("FishCell").gameObject;
        Utils.SetActiveSafety(m_itemCell, false);
        m_scWrap = m_scView.transform.FindChild("GameObject").GetComponent<ScrollViewWrapContent>();
        m_scWrap.onInitializeItem = OnInitializeItem;
        m_scWrap.InitChilds<FishPanelSubFishCell>(m_itemCell, EVERY_ROW_AMOUNT, 8, m_nWidth, m_nHeight);
        m_scWrap.InitWrapInfo(m_nHeight);
        m_txtNoData = transform.FindChild("MainPanel/BottomContainer/NoData").GetComponent<UILabel>();
        m_scView2 = transform.FindChild("MainPanel/BottomContainer/Scroll View").GetComponent<UIScrollView>();
        m_itemCell2 = m_scView2.transform.FindChild("FishCell").gameObject;
        Utils.SetActiveSafety(m_itemCell2, false);
        m_scWrap2 = m_scView2.transform.FindChild("GameObject").GetComponent<ScrollViewWrapContent>();
        m_scWrap2.onInitializeItem = OnInitializeItem2;
        m_scWrap2.InitChilds<FishPanelSubFishCell>(m_itemCell2, 12, 1, m_nWidth2, m_nHeight2);
        m_scWrap2.InitWrapInfo(m_nHeight2);
        Utils.AttachComponentByPath<UILabel>(ref m_txtContent, transform, "MainPanel/BottomContainer/Content");

        EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
    }

    object OnLoadUIComplete(params object[] objs)
    {
        int nUIID = EventDispatcher.GetParamValue<int>(0, objs);
        if (nUIID != CUIIDDefine.UI_FISH_PANEL_ID) return null;
        // The bottom list is filled first. Both refreshes use the room type of the current fight.
        SetBottomScViewData();
        SetCenterScViewData();
        // The award rate from config is shown as a whole percentage, truncated by the int cast, so
        // 0.155 shows as 15.
        m_txtContent.text = CConfig.CString.FormatStr("strFishContent", (int)(CConfig.Config.GetAwardFishRate()*100));
        return null;
    }

    void OnBtnCloseClick()
    {
        CUIManager.singleton.PopUIPanel(this.gameObject);
    }

    void SetCenterScViewData()
    {
        // If no room matches, the previous list is kept, which is the empty list on first use. A
        // found room's list is used by reference, not copied.
        CXMLRoomUnitConfig nRoom = CConfig.XMLRoom.GetRoomByType((int)CData.fight.GetRoomType());
        if (nRoom != null)
        {
            m_lstNormalPicID = nRoom.listNormalPic;
        }
        InitScrollViewWrapInfo();
    }

    void InitScrollViewWrapInfo()
    {
        m_scWrap.minIndex = 0;
        // The row count comes from the fish count with integer division, so 12 fish give 12 / 5 +
        // 1 = 3.
        m_scWrap.maxIndex = m_lstNormalPicID.Count / EVERY_ROW_AMOUNT + 1;
         // Make sure we have the right view rectangle as the scroll view may have been moved by an outside source.
        // This ensures that the cached values are up to date.
        m_scWrap.SortBasedOnScrollMovement();
    }

    void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        if (go != null)
        {
            go.SetActive(true);
            // A negative real index keeps the row active but leaves its cells untouched.
            if (realIndex < 0) return;

            int nStartIndex = realIndex * EVERY_ROW_AMOUNT;
            for (int i = 0; i  < nStartIndex + EVERY_ROW_AMOUNT; i++)
            {
                // Each row's cells are children named "0" to "4", chosen by the index modulo five.
                Transform nCellTransform = go.transform.FindChild((i % EVERY_ROW_AMOUNT).ToString());
                if (nCellTransform != null)
                {
                    FishPanelSubFishCell nFishCellCmpt = nCellTransform.GetComponent<FishPanelSubFishCell>();
                    if (nFishCellCmpt != null)
                    {
                        nFishCellCmpt.gameObject.SetActive(true);
                        // An index outside the list hides its cell. If index 0 is outside, which
                        // means the list is empty, the whole row is hidden as well.
                        if (i < m_lstNormalPicID.Count && i >= 0)
                        {
                            nFishCellCmpt.SetData(m_lstNormalPicID[i]);
                        }
                        else
                        {
                            nFishCellCmpt.gameObject.SetActive(false);
                            if (i == 0)
                            {
                                go.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
    }

    void SetBottomScViewData()
    {
        CXMLRoomUnitConfig nRoom = CConfig.XMLRoom.GetRoomByType((int)CData.fight.GetRoomType());
        if (nRoom != null)
        {
            m_lstSpecialPicID = nRoom.listSpecialPic;
        }
        // The no-data text appears only when the room has no special fish and is blanked
        // otherwise.
        m_txtNoData.text = m_lstSpecialPicID.Count == 0 ? CConfig.CString.FormatStr("strFishNoSpecialData") : "";
        InitScrollViewWrapInfo2();
    }

    void InitScrollViewWrapInfo2()
    {
        m_scWrap2.minIndex = 0;
        // There is one special fish per row, so the row count equals the list length.
        m_scWrap2.maxIndex = m_lstSpecialPicID.Count;
        // Make sure we have the right view rectangle as the scroll view may have been moved by an outside source.
        // This ensures that the cached values are up to date.
        m_scWrap2.SortBasedOnScrollMovement();
    }

    void OnInitializeItem2(GameObject go, int wrapIndex, int realIndex)
    {
        if (go != null)
        {
            go.SetActive(true);
            if (realIndex < 0) return;
            // With one cell per row, the list index is the real row index itself, and the cell is
            // always the child named "0".
            int nStartIndex = realIndex * 1;
            for (int i = 0; i < 1; i++)
            {
                Transform nCellTransform = go.transform.FindChild("0");
                if (nCellTransform != null)
                {
                    FishPanelSubFishCell nFishCellCmpt = nCellTransform.GetComponent<FishPanelSubFishCell>();
                    if (nFishCellCmpt != null)
                    {
                        nFishCellCmpt.gameObject.SetActive(true);
                        if (nStartIndex < m_lstSpecialPicID.Count && nStartIndex >= 0)
                        {
                            nFishCellCmpt.SetData(m_lstSpecialPicID[nStartIndex]);
                        }
                        else
                        {
                            // A row past the end of the list is hidden along with its cell.
                            nFishCellCmpt.gameObject.SetActive(false);
                            if (i == 0)
                            {
                                go.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
    }
}
