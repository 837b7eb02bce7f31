/*
 * Gun tab of the shop. It builds horizontally scrolled pages of gun offers and shows the selected
 * offer's description, background texture and matching effect object. SetData filters the
 * configured battery offers by what the player owns, then splits them into pages of four. Page
 * cells come from a reusable pool cloned from a hidden template. The page indicator m_page is
 * updated when UICenterOnChild finishes centring. The "eventShopShowDescribe" event switches the
 * description, and "rechargesucceed" shows a success dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopPanelSubGun : MonoBehaviour
{
    UILabel m_txtDesc;
    UITexture m_textureBg;
    UIScrollView m_scView;
    GameObject m_pageCell;
    GameObject m_scWrap;
    UICenterOnChild center;
    ShopPanelSubPage m_page;

    int m_nowIndex = 0;
    /// <summary>
    /// Pool of page cells. SetData hides all of them and GetCell hands them out in order by
    /// m_nowIndex, cloning new ones only when the pool runs out.
    /// </summary>
    List<ShopPanelSubPageCell> m_lstCell = new List<ShopPanelSubPageCell>();
    List<CXMLRechargeUnitCorfig> m_lstItem = new List<CXMLRechargeUnitCorfig>();

    /// <summary>
    /// Scroll position at the last page turn. MoveFinishedEvent measures the drag from here.
    /// </summary>
    Vector3 m_posPageTurnBefore = new Vector3();

    /// <summary>
    /// Effect objects keyed 1301 to 1304 from their child names. ShowItemDescribe shows only the
    /// one whose key equals the item's GunID.
    /// </summary>
    Dictionary<int, GameObject> mapGoEffect = new Dictionary<int, GameObject>();

    private static int EACH_PAGE_ITEM_COUNT = 4;    //每页商品数量
    private static int SPACEING_X = 470;            //两个商品间的列距

    void Awake()
    {
        m_txtDesc = transform.FindChild("DescBg/Panel/Desc").GetComponent<UILabel>();
        m_textureBg = transform.FindChild("DescBg").GetComponent<UITexture>();
        m_scView = transform.FindChild("Items/Scroll View").GetComponent<UIScrollView>();
        m_pageCell = m_scView.transform.FindChild("PageCell").gameObject;
        // The page template is hidden. Clones are activated in GetCell.
        Utils.SetActiveSafety(m_pageCell, false);
        m_scWrap = m_scView.transform.FindChild("GameObject").gameObject;
        m_posPageTurnBefore = m_scView.transform.localPosition;
        center = m_scView.transform.FindChild("GameObject").GetComponent<UICenterOnChild>();
        m_page = transform.FindChild("Items/Page").GetComponent<ShopPanelSubPage>();

        // Any of the four effect children that does not exist is skipped, so the map can hold
        // fewer than four entries.
        for (int i = 1; i <= 4; i++)
        {
            Transform trans = transform.FindChild("DescBg/UI_ShangCheng_130" + i);
            if (trans != null)
            {
                int nKey = 1300 + i;
                Utils.SetActiveSafety(trans.gameObject, false);
                mapGoEffect.Add(nKey, trans.gameObject);
            }
        }

        EventDispatcher.GameWorld.Regist("eventShopShowDescribe", OnShowDescribeEvent);
        EventDispatcher.GameWorld.Regist("rechargesucceed", OnBuySuccessEvent);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("eventShopShowDescribe", OnShowDescribeEvent);
        EventDispatcher.GameWorld.UnRegist("rechargesucceed", OnBuySuccessEvent);
    }

    object OnShowDescribeEvent(params object[] objs)
    {
        CXMLRechargeUnitCorfig itemData = EventDispatcher.GetParamValue<CXMLRechargeUnitCorfig>(0, objs);
        ShowItemDescribe(itemData);
        return null;
    }

    /// <summary>
    /// 成功购买
    /// </summary>
    /// <param name="objs"></param>
    /// <returns></returns>
    object OnBuySuccessEvent(params object[] objs)
    {
        string strBuySuccess = CConfig.CString.FormatStr("buySuccess");

        CUIPanelContral.ShowCommonConfirmPanel((int)CONFORM_DIALOG_TYPE.CDT_OK,
            strBuySuccess);
        return null;
    }

    void MoveFinishedEvent()
    {
        // Horizontal distance scrolled since the last page turn. For example, a baseline x of 0
        // and a current x of -470 give an offset of 470.
        float offsetX = m_posPageTurnBefore.x - m_scView.transform.localPosition.x;
        bool bTurnPage = m_page.IsUpdateDot((int)offsetX);
        // The baseline moves only when m_page reports a turn, so small drags add up until they
        // cross a page.
        if (bTurnPage)
        {
            m_posPageTurnBefore = m_scView.transform.localPosition;
        }
    }

    List<CXMLRechargeUnitCorfig> GetShopBatteryData()
    {
        List<CXMLRechargeUnitCorfig> temp = new List<CXMLRechargeUnitCorfig>();
        List<CXMLRechargeUnitCorfig> lstShopData = CConfig.XMLRecharger.GetShopBatteryData();
        for (int i = 0; i < lstShopData.Count; i++)
        {
            if (lstShopData[i] == null)
            {
                continue;
            }

            // An owned gun keeps only renewal offers (IsRenew true). A gun not in the bag keeps
            // only non-renewal offers. Null entries are dropped.
            if (CData.item.GetBagItemByID(lstShopData[i].GunID) != null)
            {
                if (lstShopData[i].IsRenew == false)
                {
                    continue;
                }
            }
            else
            {
                if (lstShopData[i].IsRenew)
                {
                    continue;
                }
            }
            temp.Add(lstShopData[i]);
        }
        return temp;
    }

    public void SetData()
    {
        m_txtDesc.text = string.Empty;

        m_lstItem = GetShopBatteryData();
        // Resetting the pool index makes GetCell reuse existing cells from the first one before
        // cloning more.
        m_nowIndex = 0;
        if (m_lstItem.Count > 0)
        {
            // The first filtered offer is described by default. With no offers, the description
            // stays empty.
            ShowItemDescribe(m_lstItem[0]);
        }

        Vector3 vecClonPos = m_pageCell.transform.localPosition;
        int xPos = (int)vecClonPos.x;
        int yPos = (int)vecClonPos.y;
        // The scroll view is reset before its position becomes the new page-turn baseline.
        m_scView.ResetPosition();
        m_posPageTurnBefore = m_scView.transform.localPosition;
        for (int i = 0; i < m_lstCell.Count; i++)
        {
            m_lstCell[i].gameObject.SetActive(false);
            m_lstCell[i].transform.localPosition = vecClonPos;
        }

        int pageCount = 0;
        // Pages are rounded up. For example, 9 offers give 9 / 4 + 1 = 3 pages, 8 give 2 and 0
        // give none.
        if ((m_lstItem.Count % EACH_PAGE_ITEM_COUNT) == 0)
        {
            pageCount = m_lstItem.Count / EACH_PAGE_ITEM_COUNT;
        }
        else
        {
            pageCount = m_lstItem.Count / EACH_PAGE_ITEM_COUNT + 1;
        }

        for (int i = 0; i < pageCount; i++)
        {
            ShopPanelSubPageCell _cell = GetCell();
            if (_cell != null)
            {
                // Pages are placed 470 units apart from the template's position. For example, page
                // 2 sits at the template x plus 940.
                _cell.transform.localPosition = new Vector3(xPos + i * SPACEING_X, yPos, 0f);
                _cell.SetData(CXMLRechargerConfig.SHOP_TYPE_GUN, i, m_lstItem);
            }
        }

        m_page.SetData(CXMLRechargerConfig.SHOP_TYPE_GUN, pageCount);
        // The centring callback is attached only here, so page dots do not track drags before
        // SetData first runs.
        center.onFinished = MoveFinishedEvent;
    }

    void ShowItemDescribe(CXMLRechargeUnitCorfig item)
    {
        if (item != null)
        {
            m_txtDesc.text = item.Describe;
            CResManager.singleton.LoadShopGunBgUIRes(m_textureBg, item.GunID);

            foreach (KeyValuePair<int, GameObject> item1 in mapGoEffect)
            {
                // With no effect keyed to this GunID, every effect object is hidden.
                Utils.SetActiveSafety(item1.Value, item1.Key == item.GunID);
            }
        }
    }

    ShopPanelSubPageCell GetCell()
    {
        ShopPanelSubPageCell cell;
        if (m_lstCell.Count > m_nowIndex)
        {
            cell = m_lstCell[m_nowIndex];
        }
        else
        {
            // A new clone goes under m_scWrap, the object carrying the UICenterOnChild, so it is
            // included when pages are centred.
            cell = NGUITools.AddChild(m_scWrap, m_pageCell).GetComponent<ShopPanelSubPageCell>();
            cell.gameObject.SetActive(true);
            m_lstCell.Add(cell);
        }
        ++m_nowIndex;

        if (cell != null)
        {
            cell.gameObject.SetActive(true);
        }
        return cell;
    }
}
