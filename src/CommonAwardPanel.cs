using UnityEngine;
using System.Collections.Generic;

//通用获得奖励展示面板
public class CommonAwardPanel : MonoBehaviour
{
    private ExButton m_btnGet;
    private UISprite m_sprVIP;
    private UIScrollView m_scView;
    private GameObject m_itemCell;
    private List<UICommonItem> m_lstItemIcon = new List<UICommonItem>();
    private List<CItemUnitData> m_lstItem;

    private int m_nMaxLineCount = 5;                    //一行展示最大个数
    private static int SPACING_X = 120;
    private static int SPACING_Y = 125;
    private static int m_posTopLineY = 80;
    private Vector3    m_posCell;                       //道具子项的坐标信息
    private VoidDelegateEventHandler eventHandlerBtnGet;
    private void Awake()
    {
        // Child paths must match the prefab; a missing child throws here.
        m_btnGet = transform.FindChild("MainPanel/BtnGet").GetComponent<ExButton>();
        m_btnGet.onClick.Add(new EventDelegate(OnBtnGetClick));
        m_btnGet.SetBtnTypeToBigBtn();
        m_sprVIP = transform.FindChild("MainPanel/SprVIP").GetComponent<UISprite>();
        m_scView = transform.FindChild("MainPanel/Scroll View").GetComponent<UIScrollView>();
        m_itemCell = m_scView.transform.FindChild("UICommonItem").gameObject;
        // The template cell stays hidden. Visible cells are cloned from it in SetScViewData, and
        // its position is the one-row baseline.
        Utils.SetActiveSafety(m_itemCell, false);
        m_posCell = m_itemCell.transform.localPosition;

        EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);
    }

    private void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);
    }

    /// <summary>
    /// Every loaded window raises this event, so anything other than the award window is ignored.
    /// </summary>
    private object OnLoadUIComplete(params object[] objs)
    {
        int nWindowID = EventDispatcher.GetParamValue<int>(0, objs);
        if (nWindowID != CUIIDDefine.UI_COMMON_AWARD_PANEL_ID)
        {
            return null;
        }
        // The shared handler and award list are copied here and then cleared. Each popup consumes
        // what was set before it opened, and a later popup does not reuse it.
        eventHandlerBtnGet = CGlobalData.s_eventHandlerBtnGet;
        SetData();
        CGlobalData.s_eventHandlerBtnGet = null;

        return null;
    }

    private object OnEventShowUIToScreen(params object[] objs)
    {
        int nWindowID = EventDispatcher.GetParamValue<int>(0, objs);
        if (nWindowID == CUIIDDefine.UI_COMMON_AWARD_PANEL_ID)
        {
            EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", nWindowID);
        }
        return null;
    }

    private object CloseUI(params object[] objs)
    {
        EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", CUIIDDefine.UI_COMMON_AWARD_PANEL_ID);
        return null;
    }

    /// <summary>
    /// The caller's handler runs first. Money, emoney and items are then credited locally, and then
    /// the fly-in plays. An empty or missing list just closes the window.
    /// </summary>
    private void OnBtnGetClick()
    {
        if (eventHandlerBtnGet != null)
        {
            eventHandlerBtnGet();
        }
        if (m_lstItem == null || m_lstItem.Count == 0)
        {
            CloseUI();
            return;
        }
        for (int i = 0; i < m_lstItem.Count; ++i)
        {
            // Money types are matched by nItemID against the item-type enum. Every other ID counts
            // as an inventory item.
            if (m_lstItem[i].nItemID == (int)ENUM_ITEM_TYPE.ENUM_ITEM_TYPE_MONEY)
            {
                CData.playerInfo.ChangeMoney(m_lstItem[i].nAmount);
            }
            else if (m_lstItem[i].nItemID == (int)ENUM_ITEM_TYPE.ENUM_ITEM_TYPE_EMONEY)
            {
                CData.playerInfo.ChangeEMoney(m_lstItem[i].nAmount);
            }
            else
            {
                CData.item.UpdateItemNum(m_lstItem[i].nItemID, m_lstItem[i].nAmount);
            }
        }
        // The fly-in starts from the icons' current screen positions, so it has to run before the
        // close animation moves them.
        ShowAnimation();
        CloseUI();
    }

    private void SetData()
    {
        Utils.SetActiveSafety(m_sprVIP.gameObject, CGlobalData.bShowVIPDoubleAward);
        // The list is taken and the global cleared. A later popup does not show the same award
        // again.
        m_lstItem = CGlobalData.lstCommonAward;
        CGlobalData.lstCommonAward = null;
        SetScViewData();
        CSoundManager.singleton.PlayEffect("congratulate");
    }

    /// <summary>
    /// 根据道具的个数调整道具的位置信息
    /// </summary>
    private void SetScViewData()
    {
        if (m_lstItem == null)
        {
            return;
        }
        int nItemCount = m_lstItem.Count;
        if (nItemCount > 5)
        {
            if (nItemCount % 2 == 0)
            {
                m_nMaxLineCount = nItemCount / 2;
            }
            else
            {
                m_nMaxLineCount = nItemCount / 2 + 1;
            }
        }
        int nChildSpaceX = 0;
        int nChildSpaceY = 0;
        if (nItemCount > this.m_nMaxLineCount)
        {
            // Rows are centred on x = 0 with 120 between centres. For example, 4 in a row start at
            // -60 * 3 = -180 and end at +180.
            nChildSpaceX = -SPACING_X / 2 * (m_nMaxLineCount - 1);
            nChildSpaceY = m_posTopLineY;                        //两行时第一行子道具的高度
        }
        else
        {
            nChildSpaceX = -SPACING_X / 2 * (nItemCount - 1);
            // A single row keeps the template's y. Two rows start at y 80, and the second row sits
            // 125 lower.
            nChildSpaceY = (int)m_posCell.y;
        }
        Vector3 posChild = new Vector3(nChildSpaceX, nChildSpaceY, 0);
        for (int i = 0; i < nItemCount; i++)
        {
            UICommonItem uiItem = NGUITools.AddChild(m_scView.gameObject, m_itemCell).GetComponent<UICommonItem>();
            if (uiItem != null)
            {
                uiItem.gameObject.SetActive(true);
                uiItem.SetData(m_lstItem[i].nItemID, m_lstItem[i].nAmount,false,false);

                //超过一行的个数时换到第二行
                if (i == this.m_nMaxLineCount)
                {
                    // At the first index of the second row, x resets so that row is centred on its
                    // own count. For example, 3 remaining items start at -120.
                    posChild.x = -SPACING_X / 2 * (nItemCount - m_nMaxLineCount - 1);
                    posChild.y = posChild.y - SPACING_Y;
                }
                uiItem.transform.localPosition = posChild;
                posChild.x = posChild.x + SPACING_X;

                TweenScale scale = uiItem.GetComponent<TweenScale>();
                TweenAlpha alpha = uiItem.GetComponent<TweenAlpha>();

                if (scale != null)
                {
                    scale.ignoreTimeScale = true;
                    // Items pop in one after another, 0.2 s apart, starting 0.4 s after opening.
                    // They ignore time scale, so they still animate while the game is paused.
                    scale.delay = (i + 2) * 0.2f;
                }
                if (alpha != null)
                {
                    // Alpha starts at zero so items stay invisible until their delayed fade
                    // starts.
                    alpha.value = 0f;
                    alpha.ignoreTimeScale = true;
                    alpha.delay = (i + 2) * 0.2f;
                }

                m_lstItemIcon.Add(uiItem);
            }
        }
    }

    /// <summary>
    /// 如果处于战斗中，各个道具飞到个人界面的人身上，而不是到顶部的道具栏上，这里要处理道具图标的位置
    /// </summary>
    private void ShowAnimation()
    {
        if (m_lstItemIcon == null || UICamera.mainCamera == null)
        {
            return;
        }
        for (int i = 0; i < m_lstItemIcon.Count; ++i)
        {
            if (m_lstItemIcon[i] == null)
            {
                continue;
            }

            // The viewport position passes the icon's on-screen start point to the receiving
            // animation.
            Vector3 vIconPos = UICamera.mainCamera.WorldToViewportPoint(m_lstItemIcon[i].transform.position);
            // In a fight scene, items fly to the player's seat through fight data. Elsewhere an
            // event lets the main screen animate them.
            if (Singleton<CSceneManager>.singleton.IsInFightScene())
            {
                CData.fight.AwardItem(CData.fight.m_ucRoomTablePos, (uint)m_lstItemIcon[i].nItemTypeID, (uint)m_lstItemIcon[i].nItemAmount, true, vIconPos);
                continue;
            }
            EventDispatcher.GameWorld.DispatchEvent("strMaintDataGetItem", m_lstItemIcon[i].nItemTypeID, m_lstItemIcon[i].nItemAmount, vIconPos);
        }
    }    
}
