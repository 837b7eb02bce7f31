/*
 * Shows a four-tab leaderboard in a recycled scroll list and fetches its rows from CData.ranking
 * through dispatcher events. When the panel finishes loading, InitShowData selects the level tab
 * and requests the size of every board. Each size reply reaches QueryRank, which requests that
 * board's first rows. Each row reply reaches UpdataShowData, which rebuilds showDataList for the
 * selected tab and refreshes the wrap. A tab click swaps showDataList and scrolls back to the top,
 * and OnInitializeItem binds rows on demand and requests more ranks when the last loaded row is
 * bound. btnType is the tab index that all of these read.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using System;


public class RankPanel : MonoBehaviour
{
    //按钮点击
    const int BTN_LEVEL = 0;
    const int BTN_GOLD = 1;
    const int BTN_DAJIANG = 2;
    const int BTN_GUANGJUN = 3;
    const int nWidth = 100;

    const int FOOTERNUM = 5;
    /// <summary>
    /// Selected tab, 0 to 3 as in the BTN_ constants. It indexes sprBtnBgs and arrRankMax and is
    /// passed to GetShowList, ShowData and QueryRankList, so it must stay in that range and in that
    /// order.
    /// </summary>
    int btnType;
    ExButton btnRankLevel;
    ExButton btnRankGold;
    ExButton btnReankDajiang;
    UILabel  labelDaJiangTime;
    ExButton btnRankChampion;
    ExButton btnClose;
    UILabel labelMyLevel;
    UILabel labelMyExp;
    UILabel labelMyLevelTip;
    UILabel labelMyExpTip;

    UISprite[] sprBtnBgs; //按钮背景

    UIScrollView scrollView;
    //排行榜条目
    GameObject prefab;
    private ScrollViewWrapContent m_scWrap = null;
    //初始累计偏移量
    private Vector3 posScView;
    

    /// <summary>
    /// Rows for the selected tab as GetShowList returns them. The list is replaced whole on each
    /// tab switch or row reply, and its Count becomes the wrap's maxIndex.
    /// </summary>
    List<RankItemData> showDataList;
    int index;
    /// <summary>
    /// Set once a tab shows ten or more rows. Nothing here clears it, so paging stays enabled for
    /// the panel's lifetime.
    /// </summary>
    bool isQuery;   // 是否是查询过数据

    void Awake()
    {
        btnRankLevel = transform.FindChild("MainPanel/BtnTip/btn0").GetComponent<ExButton>();
        btnRankGold = transform.FindChild("MainPanel/BtnTip/btn1").GetComponent<ExButton>();
        btnReankDajiang = transform.FindChild("MainPanel/BtnTip/btn2").GetComponent<ExButton>();
        labelDaJiangTime = transform.FindChild("MainPanel/BtnTip/btn2/Label").GetComponent<UILabel>();
        btnRankChampion = transform.FindChild("MainPanel/BtnTip/btn3").GetComponent<ExButton>();
        btnClose = transform.FindChild("MainPanel/BtnTip/btnClose").GetComponent<ExButton>();

        labelMyLevel = transform.FindChild("MainPanel/myInfo/myLevel/Level").GetComponent<UILabel>();
        labelMyExp = transform.FindChild("MainPanel/myInfo/myExp/exp").GetComponent<UILabel>();

        labelMyLevelTip = transform.FindChild("MainPanel/myInfo/myLevel").GetComponent<UILabel>();
        labelMyExpTip = transform.FindChild("MainPanel/myInfo/myExp").GetComponent<UILabel>();

        // One background per tab, read from the same btn0..btn3 nodes as the buttons, so index i
        // always belongs to tab i.
        sprBtnBgs = new UISprite[4];
        for (int i = 0; i < sprBtnBgs.Length; ++i)
        {
            int x = i;
            sprBtnBgs[i] = transform.FindChild("MainPanel/BtnTip/btn" + x).GetComponent<UISprite>();
        }
        


        scrollView = transform.FindChild("MainPanel/ScrollViewPanel").GetComponent<UIScrollView>();
        prefab = scrollView.transform.FindChild("rankItem").gameObject;
        // The row template sits inside the scroll view. It is hidden so that only the wrap's
        // clones appear.
        prefab.SetActive(false);
        posScView = scrollView.transform.localPosition;
        m_scWrap = scrollView.transform.FindChild("GameObject").GetComponent<ScrollViewWrapContent>();
        // The wrap calls OnInitializeItem whenever it lays out or recycles a row, passing the data
        // index to bind.
        m_scWrap.onInitializeItem = OnInitializeItem;
        m_scWrap.InitChilds<RankPanelSubItem>(prefab, 1, 10, 0, nWidth, false);
        m_scWrap.InitWrapInfo(nWidth, string.Empty);

        showDataList = new List<RankItemData>();
        SetBtnsType();

        UIEventListener.Get(btnRankLevel.gameObject).onClick = BtnRankLevel;
        UIEventListener.Get(btnRankGold.gameObject).onClick = BtnRankGold;
        UIEventListener.Get(btnReankDajiang.gameObject).onClick = BtnRankDaJiangSai;
        UIEventListener.Get(btnRankChampion.gameObject).onClick = BtnRankChampion;
        UIEventListener.Get(btnClose.gameObject).onClick = BtnClose;

        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);
        EventDispatcher.GameWorld.Regist("LoadUIComplete", InitShowData);
        EventDispatcher.GameWorld.Regist("eventRankMaxNum", QueryRank);        
        EventDispatcher.GameWorld.Regist("eventRankQuery", UpdataShowData);
    }

    /// <summary>
    /// Removes the same four handlers that Awake registered, so the dispatcher stops calling into a
    /// destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", InitShowData);
        EventDispatcher.GameWorld.UnRegist("eventRankMaxNum", QueryRank);
        EventDispatcher.GameWorld.UnRegist("eventRankQuery", UpdataShowData);
    }

    private void SetBtnsType() 
    {
        btnRankLevel.SetBtnType(ExButton.BtnType.TabBttton);
        btnRankGold.SetBtnType(ExButton.BtnType.TabBttton);
        btnReankDajiang.SetBtnType(ExButton.BtnType.TabBttton);
        btnRankChampion.SetBtnType(ExButton.BtnType.TabBttton);
    }

    /// <summary>
    /// Runs on every LoadUIComplete broadcast but acts only for this panel's id. It selects the
    /// level tab, sends the four size requests, clears cached rankings and fills the header labels.
    /// The rows themselves arrive later through QueryRank and UpdataShowData.
    /// </summary>
    object InitShowData(params object[] objs)
    {
        int showType = EventDispatcher.GetParamValue<int>(0, objs);
        if (showType == CUIIDDefine.UI_RANK_PANEL_ID)
        {
            //显示等级排序
            btnType = 0;
            GetRankMaxNum();
            ShowBtnState();
            CData.ranking.Clear();
            // One day before the current local timestamp (24*60*60 = 86400 seconds), printed as
            // day, month and two-digit year.
            int localTime = Utils.GetLocalTimeWithTimeStamp() - 24 * 60 * 60;
            System.DateTime dt = Utils.GetDateTime(localTime);
            labelDaJiangTime.text = dt.ToString("dd/M/yy");
            labelMyLevel.text = CConfig.CString.FormatStr("myLevel",CData.playerInfo.GetLev());
            labelMyExp.text = CData.playerInfo.unBuYuExperience.ToString();
            labelMyLevelTip.text = CConfig.CString.GetStr("str_my_level_tip");
            labelMyExpTip.text = CConfig.CString.GetStr("str_my_exp_tip");
        }      
        return null;
    }

    /// <summary>
    /// ShowUIToScreen is broadcast for every UI, so only this panel's id starts its open animation.
    /// </summary>
    object OnEventShowUIToScreen(params object[] objs)
    {
        int uiid = EventDispatcher.GetParamValue<int>(0, objs);
        //t_UIs--WndID 跟 UIID 是一个意思. 
        if (uiid == CUIIDDefine.UI_RANK_PANEL_ID)
        {
            EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", CUIIDDefine.UI_RANK_PANEL_ID);
        }
        return null;
    }

    /// <summary>
    /// Handles one size reply per board. For whichever of the four board types the reply names, it
    /// requests the first block of ranks, and the second block only when the board holds more than
    /// INDEX_RANK_FIVE entries. Replies with any other type are ignored.
    /// </summary>
    object QueryRank(params object[] objs)
    {
        stRankingListNum rankinglist = EventDispatcher.GetParamValue<stRankingListNum>(0, objs);
        if (rankinglist.nRankingType == EIndex.INDES_RANK_TYPE_LEVEL)
        {
            CData.ranking.QueryRankList(EIndex.INDEX_RANK_ZERO, EIndex.INDEX_RANK_FIVE, EIndex.INDES_RANK_TYPE_LEVEL);
            if (rankinglist.nNum > EIndex.INDEX_RANK_FIVE)
            {
                CData.ranking.QueryRankList(EIndex.INDEX_RANK_FIVE, EIndex.INDEX_RANK_TEN, EIndex.INDES_RANK_TYPE_LEVEL);
            }
        }
        else if (rankinglist.nRankingType == EIndex.INDES_RANK_TYPE_GOLD)
        {
            CData.ranking.QueryRankList(EIndex.INDEX_RANK_ZERO, EIndex.INDEX_RANK_FIVE, EIndex.INDES_RANK_TYPE_GOLD);
            if (rankinglist.nNum > EIndex.INDEX_RANK_FIVE)
            {
                CData.ranking.QueryRankList(EIndex.INDEX_RANK_FIVE, EIndex.INDEX_RANK_TEN, EIndex.INDES_RANK_TYPE_GOLD);
            }
        }
        else if (rankinglist.nRankingType == EIndex.INDES_RANK_TYPE_DAJIANGSAI)
        {
            CData.ranking.QueryRankList(EIndex.INDEX_RANK_ZERO, EIndex.INDEX_RANK_FIVE, EIndex.INDES_RANK_TYPE_DAJIANGSAI);
            if (rankinglist.nNum > EIndex.INDEX_RANK_FIVE)
            {
                CData.ranking.QueryRankList(EIndex.INDEX_RANK_FIVE, EIndex.INDEX_RANK_TEN, EIndex.INDES_RANK_TYPE_DAJIANGSAI);
            }
        }
        else if (rankinglist.nRankingType == EIndex.INDES_RANK_TYPE_TOADY_CHAMPION)
        {
            CData.ranking.QueryRankList(EIndex.INDEX_RANK_ZERO, EIndex.INDEX_RANK_FIVE, EIndex.INDES_RANK_TYPE_TOADY_CHAMPION);
            if (rankinglist.nNum > EIndex.INDEX_RANK_FIVE)
            {
                CData.ranking.QueryRankList(EIndex.INDEX_RANK_FIVE, EIndex.INDEX_RANK_TEN, EIndex.INDES_RANK_TYPE_TOADY_CHAMPION);
            }
        }
        return null;
    }

    object UpdataShowData(params object[] objs)
    {
        // Every row reply rebuilds the list for the selected tab, not for the board that replied,
        // so the view keeps matching btnType.
        showDataList = CData.ranking.GetShowList(btnType);
        InitScrollViewWrapInfo();
        return null;
    }

    /// <summary>
    /// Each of the four answers comes back separately as an eventRankMaxNum event.
    /// </summary>
    void GetRankMaxNum()
    {
        CData.ranking.QueryRankNum(EIndex.INDES_RANK_TYPE_LEVEL);
        CData.ranking.QueryRankNum(EIndex.INDES_RANK_TYPE_GOLD);
        CData.ranking.QueryRankNum(EIndex.INDES_RANK_TYPE_DAJIANGSAI);
        CData.ranking.QueryRankNum(EIndex.INDES_RANK_TYPE_TOADY_CHAMPION);
    }

    /// <summary>
    /// Sets the wrap range to 0..Count and re-sorts the visible rows, which rebinds them through
    /// OnInitializeItem. With an empty list, every row hides itself.
    /// </summary>
    void InitScrollViewWrapInfo()
    {
        m_scWrap.minIndex = EIndex.INT_Zero;
        m_scWrap.maxIndex = showDataList.Count ;
        // Paging by OnInitializeItem starts only once at least ten rows are loaded.
        if(showDataList.Count >= 10)
        {
            isQuery = true;
        }
        m_scWrap.SortBasedOnScrollMovement();
    }

    /// <summary>
    /// Used on tab switches. Unlike InitScrollViewWrapInfo, it also returns the list to its
    /// starting scroll position.
    /// </summary>
    void UpdadeScrollViewWrapInfo()
    {
        scrollView.gameObject.SetActive(true);
        // A SpringPanel left over from a drag would keep moving the view after the reset, so it is
        // destroyed first.
        SpringPanel springPanel = scrollView.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            UnityEngine.Object.Destroy(springPanel);
        }
        scrollView.transform.localPosition = posScView;
        // Restoring posScView and zeroing the clip offset together puts the clipped area back at
        // its start. Restoring only one of them would leave the rows shifted.
        if (scrollView.panel != null)
        {
            scrollView.panel.clipOffset = Vector2.zero;
        }
        InitScrollViewWrapInfo();
    }
    void ShowBtnState()
    {
        // The selected tab's background gets the first sprite name, and every other tab gets the
        // second.
        for (int i = 0; i < sprBtnBgs.Length; i++)
        {
            if (btnType == i)
            {
                sprBtnBgs[i].spriteName = "cxvbcb1";
            }
            else
            {
                sprBtnBgs[i].spriteName = "cxvbcb2";
            }
        }
    }
    /// <summary>
    /// The level and gold tabs show the player's own info labels. On this tab the second value is
    /// the player's experience.
    /// </summary>
    private void BtnRankLevel(GameObject go)
    {
        btnType = BTN_LEVEL;
        ShowBtnState();
        showDataList = CData.ranking.GetShowList(btnType);
        UpdadeScrollViewWrapInfo();
        Utils.SetActiveSafety(labelMyLevel, true);
        Utils.SetActiveSafety(labelMyExp, true);
        Utils.SetActiveSafety(labelMyLevelTip, true);
        Utils.SetActiveSafety(labelMyExpTip, true);
        labelMyLevel.text = CConfig.CString.FormatStr("myLevel", CData.playerInfo.GetLev());
        labelMyExp.text = CData.playerInfo.unBuYuExperience.ToString();
        labelMyLevelTip.text = CConfig.CString.GetStr("str_my_level_tip");
        labelMyExpTip.text = CConfig.CString.GetStr("str_my_exp_tip");
    }
    private void BtnRankGold(GameObject go)
    {
        btnType = BTN_GOLD;
        ShowBtnState();
        showDataList = CData.ranking.GetShowList(btnType);
        UpdadeScrollViewWrapInfo();
        Utils.SetActiveSafety(labelMyLevel, true);
        Utils.SetActiveSafety(labelMyExp, true);
        Utils.SetActiveSafety(labelMyLevelTip, true);
        Utils.SetActiveSafety(labelMyExpTip, true);
        labelMyLevel.text = CConfig.CString.FormatStr("myLevel", CData.playerInfo.GetLev());
        // Same as the level tab, except the second label shows the player's money under the gold
        // caption.
        labelMyExp.text = CData.playerInfo.unMoney.ToString();
        labelMyLevelTip.text = CConfig.CString.GetStr("str_my_level_tip");
        labelMyExpTip.text = CConfig.CString.GetStr("str_my_Gold");
    }
    private void BtnRankDaJiangSai(GameObject go)
    {
        btnType = BTN_DAJIANG;
        ShowBtnState();
        showDataList = CData.ranking.GetShowList(btnType);
        UpdadeScrollViewWrapInfo();
        // The DaJiangSai and champion tabs hide all four of the player's info labels.
        Utils.SetActiveSafety(labelMyLevel, false);
        Utils.SetActiveSafety(labelMyExp, false);
        Utils.SetActiveSafety(labelMyLevelTip, false);
        Utils.SetActiveSafety(labelMyExpTip, false);
    }
    private void BtnRankChampion(GameObject go)
    {
        btnType = BTN_GUANGJUN;
        ShowBtnState();
        showDataList = CData.ranking.GetShowList(btnType);
        UpdadeScrollViewWrapInfo();
        Utils.SetActiveSafety(labelMyLevel, false);
        Utils.SetActiveSafety(labelMyExp, false);
        Utils.SetActiveSafety(labelMyLevelTip, false);
        Utils.SetActiveSafety(labelMyExpTip, false);
    }
    //返回
    private void BtnClose(GameObject go)
    {
        // Closing goes through the animation event with this panel's id rather than destroying the
        // object here.
        EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", CUIIDDefine.UI_RANK_PANEL_ID);
    }
    /// <summary>
    /// Binds one recycled row, where realIndex is a position in showDataList. Rows past the end of
    /// the list are hidden, so a short list leaves blank space instead of stale rows.
    /// </summary>
    void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        Debug.Log("go:" + go);
        if (go != null)
        {
            go.gameObject.SetActive(true);
            // A negative index has no data. The row is activated but its contents are left as they
            // were.
            if (realIndex < 0)
                return;

            int itemIndex = realIndex;
            for (int i = 0; i < EIndex.INT_One; i++)
            {
                // The sub item lives under the child whose name is EIndex.INT_Zero converted to a
                // string.
                Transform trans = go.transform.FindChild(EIndex.INT_Zero + "");
                if (trans != null)
                {
                    RankPanelSubItem subItem = trans.GetComponent<RankPanelSubItem>();
                    if (subItem != null)
                    {
                        subItem.gameObject.SetActive(true);
                        if (itemIndex < showDataList.Count && itemIndex >= EIndex.INT_Zero)
                        {
                            subItem.gameObject.SetActive(true);
                            subItem.ShowData(showDataList[itemIndex], btnType);

                            #region 查询数据
                            if (isQuery)
                            {
                                // 当最先条目减去自己当前条目等是0的时候就查询后面5条
                                int headIndex = showDataList.Count - subItem.RamkData.rank;
                                // Compares against the current tab's board size.
                                int[] arrRankMax = { CData.ranking.levelRankMax, CData.ranking.goldRankMax, CData.ranking.daJiangSaiRankMax, CData.ranking.championRankMax };
                                // Example: 10 rows are loaded and this row has rank 10, so
                                // headIndex is 0. If the board holds 23, ranks 10 to 15 are
                                // requested, and the reply rebuilds the list through
                                // UpdataShowData. Rows of any other rank, or a rank equal to the
                                // board size, request nothing.
                                if (headIndex == 0 && arrRankMax[btnType] > subItem.RamkData.rank)
                                {
                                    CData.ranking.QueryRankList(subItem.RamkData.rank, subItem.RamkData.rank + 5, btnType);
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            subItem.gameObject.SetActive(false);
                            // Only for the first slot is the whole row hidden as well.
                            if (i == EIndex.INT_Zero)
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
