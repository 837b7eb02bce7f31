/*
 * Drives a tiered free lucky-draw screen: a reward view where the player picks one of six tiers,
 * sees that tier's configured rewards and a progress bar, and requests a draw, plus a card-flip
 * sub-panel that plays the draw. The reward view reads tier data from CConfig.XMLFreeDraw and
 * player progress from CData.fight, then toggles widgets to show whether the tier is reachable.
 * Game-world events move control between the two views: a start-info event swaps to the card
 * panel, a flip-all event turns the cards and starts a countdown, a success event awards the item,
 * and a hide event swaps back. The card panel keeps a pool of card cells that grows as needed and
 * is reused on each SetData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Network;

/// <summary>
/// Reward view; m_nPage holds the selected tier and every tier button funnels into ShowItemData to
/// redraw for it.
/// </summary>
public class FreeLuckDarwPanel : MonoBehaviour
{
    /// <summary>
    /// Number of tier buttons and of reward cells built for the wrap list; the loop in Awake
    /// expects children Btn_1 to Btn_6.
    /// </summary>
    const int MAX_AWARD_AMOUNT = 6;

    FreeLuckDrawPanelSubBeginDraw m_panelBeginDraw = null;
    GameObject showLuckReward;

    ExButton[] arrBtnGet = new ExButton[6];
    UISprite[] arrSprGet = new UISprite[6];

    UILabel txtCurPool;

    ExButton btnClose;
    ExButton btnLottery;
    ExButton btnLook;

    UIWidget wdgNotYeah;
    UIWidget wdgHaveYeah;
    UIWidget wdgHighYeah;
    UIWidget wdgNoEnoughPool;

    UIProgressBar progressBar;
    UILabel killfGoldfishNum;

    UIScrollView m_scView;
    GameObject m_itemCell;
    ScrollViewWrapContent m_scWrap;

    /// <summary>
    /// Reward rows for the selected tier; InitScrollViewWrapInfo reads its Count, so it must be
    /// assigned first.
    /// </summary>
    List<CXMLFreeDrawUnitConfig> m_lstItem = new List<CXMLFreeDrawUnitConfig>();

    /// <summary>
    /// Scroll view position captured in Awake so each tier change can scroll back to the start.
    /// </summary>
    Vector3 m_scViewPos;

    CXMLFreeDrawConfig.FREE_LUCK_TYPE m_nPage;

    /// <summary>
    /// Binds children by path, wires the six tier buttons in order (index 0 to Putong, 5 to
    /// Zuanshi), builds the reward wrap list and subscribes to the draw events.
    /// </summary>
    void Awake()
    {
        m_panelBeginDraw = transform.FindChild("BeginDrawPanel").GetComponent<FreeLuckDrawPanelSubBeginDraw>();
        Utils.SetActiveSafety(m_panelBeginDraw.gameObject, false);

        Utils.AttachGameObjectByPath(ref showLuckReward, transform, "ShowLuckReward");

        Utils.AttachComponentByPath<ExButton>(ref btnClose, showLuckReward.transform, "Btn/Btn_Close");
        Utils.AttachComponentByPath<ExButton>(ref btnLottery, showLuckReward.transform, "Down/BtnLottey");
        Utils.AttachComponentByPath<ExButton>(ref btnLook, showLuckReward.transform, "Down/BtnLook");

        Utils.AttachComponentByPath<UIWidget>(ref wdgHaveYeah, showLuckReward.transform, "Down/HaveYeah");
        Utils.AttachComponentByPath<UIWidget>(ref wdgNotYeah, showLuckReward.transform, "Down/NotYeah");
        Utils.AttachComponentByPath<UIWidget>(ref wdgHighYeah, showLuckReward.transform, "Down/HighYeah");
        Utils.AttachComponentByPath<UIWidget>(ref wdgNoEnoughPool, showLuckReward.transform, "Down/NoEnoughPool");

        Utils.AttachComponentByPath<UIProgressBar>(ref progressBar, showLuckReward.transform, "Down/Progress");
        Utils.AttachComponentByPath<UILabel>(ref killfGoldfishNum, showLuckReward.transform, "Down/Progress/Label");
        Utils.AttachComponentByPath<UILabel>(ref txtCurPool, showLuckReward.transform, "CurCoin");
        for (int i = 0; i < MAX_AWARD_AMOUNT; i++)
        {
            Utils.AttachComponentByPath<ExButton>(ref arrBtnGet[i], showLuckReward.transform, string.Format("Btn/Btn_{0:d}", i + 1));
            Utils.AttachComponentByPath<UISprite>(ref arrSprGet[i], showLuckReward.transform, string.Format("Btn/Btn_{0:d}", i + 1));

        }

        Utils.UIOnClick(arrBtnGet[0].gameObject, Btn_OnPutong);
        Utils.UIOnClick(arrBtnGet[1].gameObject, Btn_OnQintong);
        Utils.UIOnClick(arrBtnGet[2].gameObject, Btn_OnBaiyin);
        Utils.UIOnClick(arrBtnGet[3].gameObject, Btn_OnHuangjin);
        Utils.UIOnClick(arrBtnGet[4].gameObject, Btn_OnBaijin);
        Utils.UIOnClick(arrBtnGet[5].gameObject, Btn_OnZuanshi);

        Utils.UIOnClick(btnClose.gameObject, OnBtnCloseClick);
        Utils.UIOnClick(btnLottery.gameObject, OnBtnLotteryClick);
        Utils.UIOnClick(btnLook.gameObject, OnBtnLookClick);

        m_scView = showLuckReward.transform.FindChild("Center/AwardView").GetComponent<UIScrollView>();
        m_scViewPos = m_scView.transform.localPosition;

        m_itemCell = m_scView.transform.FindChild("item").gameObject;
        // The item object is hidden and passed to InitChilds as the template for the wrap cells.
        Utils.SetActiveSafety(m_itemCell, false);
        m_scWrap = m_scView.transform.FindChild("GameObject").GetComponent <ScrollViewWrapContent>();


        m_scWrap.onInitializeItem = OnInitializeItem;
        m_scWrap.InitChilds<FreeLuckDarwPanelSubRewardItem>(m_itemCell, MAX_AWARD_AMOUNT, 1, 130);
        m_scWrap.InitWrapInfo(130);

        // Each name registered here is unregistered in OnDestroy; keep the two lists matched when
        // adding events.
        EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.Regist("freeDrawHideDrawPanel", OnHideDrawEvent);
        EventDispatcher.GameWorld.Regist("freeDrawFlipAll", OnFlipAllEvent);
        EventDispatcher.GameWorld.Regist("freeDrawStartItemInfoRes", OnStartItemInfoResEvent);
        EventDispatcher.GameWorld.Regist("freeDrawSuccess", OnDrawSuccessEvent);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.UnRegist("freeDrawHideDrawPanel", OnHideDrawEvent);
        EventDispatcher.GameWorld.UnRegist("freeDrawFlipAll", OnFlipAllEvent);
        EventDispatcher.GameWorld.UnRegist("freeDrawStartItemInfoRes", OnStartItemInfoResEvent);
        EventDispatcher.GameWorld.UnRegist("freeDrawSuccess", OnDrawSuccessEvent);
    }

    /// <summary>
    /// Broadcast for every UI load, so it ignores any index but this panel's own.
    /// </summary>
    object OnLoadUIComplete(params object[] objs)
    {
        int uiIndex = EventDispatcher.GetParamValue<int>(0, objs);

        if (uiIndex != CUIIDDefine.UI_FREELUCKDRAW_PANEL_ID)
            return null;

        // Pool info is checked before GetCurAwardType so the panel opens on the tier the player
        // currently qualifies for.
        CData.fight.CheckCurPoolAwardInfo();
        m_nPage = (CXMLFreeDrawConfig.FREE_LUCK_TYPE)CData.fight.GetCurAwardType();
        ShowItemData();

        return null;
    }

    /// <summary>
    /// Returns from the card panel to the reward view.
    /// </summary>
    object OnHideDrawEvent(params object[] objs)
    {
        Utils.SetActiveSafety(showLuckReward, true);
        Utils.SetActiveSafety(m_panelBeginDraw.gameObject, false);
        return null;
    }

    object OnFlipAllEvent(params object[] objs)
    {
        m_panelBeginDraw.FlipAllReturn();
        return null;
    }

    /// <summary>
    /// Shows the card panel with the draw items from CData.fight; raised locally by
    /// OnBtnLotteryClick during the newbie guide.
    /// </summary>
    object OnStartItemInfoResEvent(params object[] objs)
    {
        Utils.SetActiveSafety(showLuckReward, false);
        Utils.SetActiveSafety(m_panelBeginDraw.gameObject, true);
        m_panelBeginDraw.SetData(CData.fight.GetFreeDrawShowItem());
        return null;
    }

    /// <summary>
    /// The seat sits in the top two bits of ucSeatPosAndResult, so a value of 131 shifts to seat 2;
    /// results for other seats are ignored.
    /// </summary>
    object OnDrawSuccessEvent(params object[] objs)
    {
        stFreeLotteryDraw res = EventDispatcher.GetParamValue<stFreeLotteryDraw>(0, objs);
        if (res == null)
            return null;

        byte ucSeatPos = (byte)(res.ucSeatPosAndResult >> 6);
        if (ucSeatPos != CData.fight.m_ucRoomTablePos)
            return null;

        // After a win the view goes back to the first tier and the card panel reloads its cells
        // from the refreshed draw list.
        Btn_OnPutong(null);
        m_panelBeginDraw.ResetItems();
 

        return null;
    }

    /// <summary>
    /// Redraws the selected tier: reward list, tier highlight, pool text and one of three states
    /// (tier above the player's, tier reachable, or steps not yet done).
    /// </summary>
    void ShowItemData()
    {
        m_lstItem = CConfig.XMLFreeDraw.GetDrawDataByLevelID((int)m_nPage);
        InitScrollViewWrapInfo();


        // Highlights only the button whose index equals the numeric tier value, so button order
        // must match the enum order.
        for (int i = 0; i < MAX_AWARD_AMOUNT; i++)
        {
            string sprName = string.Empty;
            if ((int)m_nPage == i)
            {
                sprName = "gfht1";
            }
            else
                sprName = "gfht2";

            arrSprGet[i].spriteName = sprName;
        }
        CFightMyUnitData myData = CData.fight.GetSelfFightMy();
        if (myData == null)
            return;

        txtCurPool.text = myData.unPhoneAwardPool.ToString();
        // Counts as newbie only while the step guide is open and its current step is not the luck
        // step; this forces the eligible branch.
        bool isInNewbieGuide = CNewbieGuideManager.singleton.IsInNewbieGuideByOpenCondition(CNewbieGuideManager.NEWBIE_GUIDE_OPEN_CONDITION_TYPE_STEP) && !CNewbieGuideManager.singleton.IsNewbieGuideStepLuck();
        if (myData.ucPhoneAwardStepCatched >= myData.ucPhoneAwardStepNeedCatch ||  isInNewbieGuide)
        {
            Utils.SetActiveSafety(wdgNotYeah, false);
            //是否达到抽奖要求level
            int nAwardPool = CData.fight.GetCurAwardType();
            // The player's current tier is above the selected one, so only the "too high" notice
            // shows and progress and both buttons hide.
            if (nAwardPool > (int)m_nPage)//高了
            {
                Utils.SetActiveSafety(wdgHighYeah, true);
                Utils.SetActiveSafety(wdgHaveYeah, false);
                Utils.SetActiveSafety(progressBar, false);
                Utils.SetActiveSafety(btnLottery, false);
                Utils.SetActiveSafety(btnLook, false);
                Utils.SetActiveSafety(wdgNoEnoughPool, false);
            }
            else
            {
                // && binds before ||, so the newbie flag alone enables the draw; otherwise the
                // tier must equal the current one and the pool must reach the configured need.
                if (nAwardPool == (int)m_nPage && CConfig.XMLFreeDraw.IsAchieveNeedNum((int)myData.unPhoneAwardPool) ||  isInNewbieGuide)//等高了
                {
                    Utils.SetActiveSafety(btnLottery, true);
                    Utils.SetActiveSafety(btnLook, false);
                    Utils.SetActiveSafety(wdgNoEnoughPool, false);
                    Utils.SetActiveSafety(wdgHaveYeah, true);
                }
                else//低了 or no data
                {
                    Utils.SetActiveSafety(btnLottery, false);
                    Utils.SetActiveSafety(btnLook, true);
                    Utils.SetActiveSafety(wdgNoEnoughPool, true);
                    Utils.SetActiveSafety(wdgHaveYeah, false);
                }
                Utils.SetActiveSafety(wdgHighYeah, false);
                Utils.SetActiveSafety(progressBar, true);

                float fAwardPoolProgress = 0;
                CXMLFreeDrawLstUnitConfig awardLst = CConfig.XMLFreeDraw.GetFreeDrawLstUnitID((int)m_nPage);
                if (awardLst != null)
                {
                    if (awardLst.nNeedNum != 0)
                    {
                        // Example: pool 300 with nNeedNum 1000 gives 0.3 and the label "300/1000";
                        // Clamp01 caps a pool above the need at 1.
                        fAwardPoolProgress = (float)myData.unPhoneAwardPool / (float)awardLst.nNeedNum;
                        killfGoldfishNum.text = myData.unPhoneAwardPool.ToString() + "/" + awardLst.nNeedNum;
                    }
                    else
                    {
                        // With no pool requirement the bar is full and the label falls back to
                        // step counts, shown as complete while the step guide is open.
                        fAwardPoolProgress = 1.0f;
                        if (CNewbieGuideManager.singleton.IsInNewbieGuideByOpenCondition(CNewbieGuideManager.NEWBIE_GUIDE_OPEN_CONDITION_TYPE_STEP))
                        {
                            killfGoldfishNum.text = myData.ucPhoneAwardStepNeedCatch.ToString() + "/" + myData.ucPhoneAwardStepNeedCatch.ToString();
                        }
                        else
                        {
                            killfGoldfishNum.text = myData.ucPhoneAwardStepCatched.ToString() + "/" + myData.ucPhoneAwardStepNeedCatch.ToString();
                        }
                    }
                    fAwardPoolProgress = Mathf.Clamp01(fAwardPoolProgress);
                    progressBar.value = fAwardPoolProgress;
                }
                else
                {
                    // No list config for this tier: empty label and an empty bar.
                    killfGoldfishNum.text = "";
                    progressBar.value = 0;
                }
            }
        }
        else
        {
            Utils.SetActiveSafety(btnLottery, false);
            Utils.SetActiveSafety(btnLook, true);
            Utils.SetActiveSafety(wdgNotYeah, true);
            Utils.SetActiveSafety(wdgHaveYeah, false);
            Utils.SetActiveSafety(wdgHighYeah, false);
            Utils.SetActiveSafety(progressBar, true);
            Utils.SetActiveSafety(wdgNoEnoughPool, false);

            float fAwardPoolProgress = 0;
            // Steps not yet done; example: 3 of 5 catches gives 0.6 and "3/5". A zero requirement
            // counts as full.
            if (myData.ucPhoneAwardStepNeedCatch != 0)
            {
                fAwardPoolProgress = (float)myData.ucPhoneAwardStepCatched / (float)myData.ucPhoneAwardStepNeedCatch;
            }
            else
            {
                fAwardPoolProgress = 1.0f;
            }
            fAwardPoolProgress = Mathf.Clamp01(fAwardPoolProgress);
            killfGoldfishNum.text = myData.ucPhoneAwardStepCatched.ToString() + "/" + myData.ucPhoneAwardStepNeedCatch.ToString();
            progressBar.value = fAwardPoolProgress;
        }
    }


    /// <summary>
    /// Closing goes through CUIManager so the whole panel object is destroyed, which also runs
    /// OnDestroy.
    /// </summary>
    void OnBtnCloseClick(GameObject go)
    {
        CUIManager.singleton.DestroyUI(gameObject);
    }

    /// <summary>
    /// Each tier handler only sets m_nPage and redraws; Btn_OnPutong is also called with null after
    /// a successful draw.
    /// </summary>
    void Btn_OnPutong(GameObject go)
    {
        m_nPage = CXMLFreeDrawConfig.FREE_LUCK_TYPE.FREE_LUCK_TYPE_PUTONG;
        ShowItemData();
    }

    void Btn_OnQintong(GameObject go)
    {
        m_nPage = CXMLFreeDrawConfig.FREE_LUCK_TYPE.FREE_LUCK_TYPE_QINGTONG;
        ShowItemData();
    }

    void Btn_OnBaiyin(GameObject go)
    {
        m_nPage = CXMLFreeDrawConfig.FREE_LUCK_TYPE.FREE_LUCK_TYPE_BAIYIN;
        ShowItemData();
    }

    void Btn_OnHuangjin(GameObject go)
    {
        m_nPage = CXMLFreeDrawConfig.FREE_LUCK_TYPE.FREE_LUCK_TYPE_HUANGJIN;
        ShowItemData();
    }

    void Btn_OnBaijin(GameObject go)
    {
        m_nPage = CXMLFreeDrawConfig.FREE_LUCK_TYPE.FREE_LUCK_TYPE_BAIJIN;
        ShowItemData();
    }

    void Btn_OnZuanshi(GameObject go)
    {
        m_nPage = CXMLFreeDrawConfig.FREE_LUCK_TYPE.FREE_LUCK_TYPE_ZUANSHI;
        ShowItemData();
    }

    /// <summary>
    /// Sends the draw request for the selected tier, or during the newbie step guide skips the
    /// server.
    /// </summary>
    void OnBtnLotteryClick(GameObject go)
    {
        if (CNewbieGuideManager.singleton.IsInNewbieGuideByOpenCondition(CNewbieGuideManager.NEWBIE_GUIDE_OPEN_CONDITION_TYPE_STEP))
        {
            CNewbieGuideUnitConfig config = CNewbieGuideManager.singleton.GetCurNewbieGuideStep();
            if (config != null && config.nCompleteAwardID != 0)
            {
                CNewbieGuideRewardUnitConfig rewardConfig = CConfig.NewbieGuideReward.GetNewbieGuideAwardByID(config.nCompleteAwardID);
                if (rewardConfig != null)
                {
                    // Only the first item and amount of the guide's completion reward are fed into
                    // the draw list.
                    CData.fight.UpdataLstItemByNewbieGuide(rewardConfig.arrItemID[0], rewardConfig.arrItemAmount[0]);
                }
            }

            // Raised locally so OnStartItemInfoResEvent opens the card panel as a server reply
            // would.
            EventDispatcher.GameWorld.DispatchEvent("freeDrawStartItemInfoRes");
            return;
        }

        // The tier is sent as a single byte.
        CData.fight.SendGetLotteryInfoMsg((byte)m_nPage);
    }

    void OnBtnLookClick(GameObject go)
    {
        CUIPanelContral.ShowFishPanel();

    }
    /// <summary>
    /// Rewinds the reward list to its start for a new tier and sets its range to the new list.
    /// </summary>
    void InitScrollViewWrapInfo()
    {
        SpringPanel panel = m_scView.GetComponent<SpringPanel>();
        if (panel != null)
        {
            // A SpringPanel left from a scroll would keep moving the view, so it is removed before
            // the position is reset.
            GameObject.Destroy(panel);
        }
        m_scView.transform.localPosition = m_scViewPos;
        UIPanel scrollPanel = m_scView.GetComponent<UIPanel>();
        if (scrollPanel != null)
            scrollPanel.clipOffset = Vector2.zero;
        m_scWrap.minIndex = 0;
        // maxIndex is the row count; OnInitializeItem hides cells whose index falls outside the
        // list.
        m_scWrap.maxIndex = m_lstItem.Count;
        m_scWrap.SortBasedOnScrollMovement();
    }
    /// <summary>
    /// Wrap-content callback that fills a recycled cell with the reward at realIndex.
    /// </summary>
    void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        if (go != null)
        {
            go.SetActive(true);
            // Negative indexes leave the cell visible but unfilled.
            if (realIndex < 0)
                return;
            int tmpIndex = realIndex;

            // Each cell holds one reward under a child named "0", so the loop runs once.
            for (int i = 0; i < 1; i++)
            {
                Transform rightNode = go.transform.FindChild(i.ToString());
                if (rightNode != null)
                {

                    FreeLuckDarwPanelSubRewardItem comp = rightNode.GetComponent<FreeLuckDarwPanelSubRewardItem>();
                    if (comp != null)
                    {
                        comp.gameObject.SetActive(true);
                        // An index at or past the list end hides the item and, because i is 0, the
                        // whole cell.
                        if (tmpIndex < m_lstItem.Count && tmpIndex >= 0)
                        {
                            comp.ShowItem(m_lstItem[tmpIndex]);
                        }
                        else
                        {
                            comp.gameObject.SetActive(false);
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



/// <summary>
/// One reward row: name, amount formatted by Utils.NumberToString and an icon loaded by item id.
/// </summary>
public class FreeLuckDarwPanelSubRewardItem : MonoBehaviour
{
    UITexture icon;
    UILabel txtName;
    UILabel txtNum;

    void Awake()
    {
        icon = transform.FindChild("Icon").GetComponent<UITexture>();
        txtName = transform.FindChild("nameLabel").GetComponent<UILabel>();
        txtNum = transform.FindChild("Num").GetComponent<UILabel>();

    }

    /// <summary>
    /// Expects non-null data; Awake must have bound the three children.
    /// </summary>
    public void ShowItem(CXMLFreeDrawUnitConfig data)
    {
        txtName.text = data.strDrawName;
        txtNum.text = Utils.NumberToString(data.nItemNum, false);
        CResManager.singleton.LoadItemUIRes(icon, data.nItemID, "");
    }

}


/// <summary>
/// Card-flip draw panel: lays out one card per item, flips all to one face, shuffles on Start, then
/// shows the won card and counts down to close.
/// </summary>
public class FreeLuckDrawPanelSubBeginDraw : MonoBehaviour
{
    ExButton m_btnStart;
    UISprite m_sprStartBg;
    UIScrollView m_scView;
    GameObject m_itemCell;
    UILabel m_txtCountTime;

    const int CARD_AMOUNT = 6;

    /// <summary>
    /// Countdown seconds before the panel closes itself; reset to 10 in SetData and when it runs
    /// out.
    /// </summary>
    int m_nTime = 10;
    float fTime = 0;
    bool bBtnFinish;

    /// <summary>
    /// Next cell in m_lstCell that GetCell hands out; SetData sets it back to 0.
    /// </summary>
    int m_nowIndex = 0;
    /// <summary>
    /// Horizontal distance between cards in SetData's layout.
    /// </summary>
    static int SPACEING_X = 180;

    /// <summary>
    /// True while Update is flipping cards one by one; set by the first Start click.
    /// </summary>
    bool bStart = false;
    float fTime2 = 0;
    int nReturnIndex = 0;

    List<FreeLuckDrawPanelSubBeginDrawItem> m_lstCell = new List<FreeLuckDrawPanelSubBeginDrawItem>();
    List<CItemUnitData> m_lstItem = new List<CItemUnitData>();

    /// <summary>
    /// Binds children, hides the card template and countdown, and subscribes to select and success
    /// events.
    /// </summary>
    void Awake()
    {

        m_btnStart = transform.FindChild("BtnStart").GetComponent<ExButton>();
        m_btnStart.onClick.Add(new EventDelegate(() => OnBtnStartClick()));
        m_sprStartBg = transform.FindChild("BtnStart").GetComponent<UISprite>();
        m_scView = transform.FindChild("Scroll View").GetComponent<UIScrollView>();
        m_itemCell = m_scView.transform.FindChild("Item").gameObject;
        Utils.SetActiveSafety(m_itemCell, false);

        m_txtCountTime = transform.FindChild("CountTime").GetComponent<UILabel>();
        Utils.SetActiveSafety(m_txtCountTime.gameObject, false);
        m_txtCountTime.text = m_nTime.ToString();

        EventDispatcher.GameWorld.Regist("freeDrawStartSelect", OnStartSelectEvent);
        EventDispatcher.GameWorld.Regist("freeDrawSuccess", OnDrawSuccessEvent);

    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("freeDrawStartSelect", OnStartSelectEvent);
        EventDispatcher.GameWorld.UnRegist("freeDrawSuccess", OnDrawSuccessEvent);
    }

    /// <summary>
    /// Clears each card's back effect when selection starts.
    /// </summary>
    object OnStartSelectEvent(params object[] objs)
    {
        for (int i = 0; i < m_lstCell.Count; i++)
        {
            m_lstCell[i].HideBackEffect();
        }
        return null;
    }

    /// <summary>
    /// For this seat only, awards the won item through CData.fight, lets every card show the drawn
    /// position and shows the Start button again, which then closes the panel.
    /// </summary>
    object OnDrawSuccessEvent(params object[] objs)
    {
        stFreeLotteryDraw res = EventDispatcher.GetParamValue<stFreeLotteryDraw>(0, objs);
        if (res == null)
            return null;

        byte ucSeatPos = (byte)(res.ucSeatPosAndResult >> 6);
        if (ucSeatPos != CData.fight.m_ucRoomTablePos)
            return null;

        CData.fight.AwardItem(CData.fight.m_ucRoomTablePos, res.unItemCfgID, res.unNum, true, new Vector3(0.5f, 0.5f));
        for (int i = 0; i < m_lstCell.Count; i++)
        {
            m_lstCell[i].ShowDrawSuccessSelectOne((int)res.ucDrawPos);
        }
        Utils.SetActiveSafety(m_btnStart.gameObject, true);
        return null;
    }

    /// <summary>
    /// Runs two timers: the countdown while its label is visible, and the shuffle while bStart is
    /// set; each timer resets when inactive.
    /// </summary>
    void Update()
    { 
        if (m_txtCountTime.gameObject.activeSelf)
        {
            fTime += Time.deltaTime;
            if (fTime > 1)
            {
                // Ticks once after a bit over a second; fTime goes back to 0, so ten ticks take a
                // little over ten seconds.
                m_nTime -= 1;
                m_txtCountTime.text = m_nTime.ToString();
                fTime = 0;

                // On reaching 0 the timer resets, hides itself and asks the main panel to return
                // to the reward view.
                if (m_nTime == 0)
                {
                    m_nTime = 10;
                    Utils.SetActiveSafety(m_txtCountTime.gameObject, false);
                    OnBtnCloseclick(null);
                }

            }
        }
        else
            fTime = 0;

        // Shuffle: about every 0.1 s one more card flips to Card_2; with six cards, six flips,
        // then on the next tick every card moves to center.
        if (bStart)
        {
            fTime2 += Time.deltaTime;
            if (fTime2 > 0.1)
            {
                if (!CData.fight.bFreeDrawShuffleing)
                {
                    // Shared flag in CData.fight marking the shuffle as started; SetData clears
                    // it.
                    CData.fight.bFreeDrawShuffleing = true;
                }
                // nReturnIndex is the next card to flip and is reset in SetData.
                if (nReturnIndex < m_lstCell.Count)
                {
                    m_lstCell[nReturnIndex].FlipCard((int)FreeLuckDrawPanelC2S_FlipCard.Card_2, true);
                    nReturnIndex++;
                    fTime2 = 0;
                  
                }
                else
                {
                    bStart = false;
                    for (int i = 0; i < m_lstCell.Count; i++)
                    {
                        m_lstCell[i].MoveToCenter();
                    }
                }
            }
               
          }
          else
            fTime2 = 0;
         
    }

    //关闭
    void OnBtnCloseclick(GameObject go)
    {
        EventDispatcher.GameWorld.DispatchEvent("freeDrawHideDrawPanel");
    }

    /// <summary>
    /// The Start button art tracks bBtnFinish.
    /// </summary>
    void SetBtnStartBg()
    {
        m_sprStartBg.spriteName = bBtnFinish ? "sdfs1" : "sdfs2";
    }

    /// <summary>
    /// First click starts the shuffle and hides the button; since bBtnFinish stays true, the click
    /// after the button reappears closes the panel.
    /// </summary>
    void OnBtnStartClick()
    {

        if (bBtnFinish)
        {
            OnBtnCloseclick(null);
            return;
        }
        else
        {
            bStart = true;
            bBtnFinish = true;
            SetBtnStartBg();
            Utils.SetActiveSafety(m_btnStart.gameObject, false);
            return;
        }
    }

    /// <summary>
    /// Turns every card to Card_1 and starts the close countdown, except during the newbie step
    /// guide, where the panel does not close by itself.
    /// </summary>
    public void FlipAllReturn()
    {
        for (int i = 0; i < m_lstCell.Count; i++)
        {
            m_lstCell[i].FlipCard((int)FreeLuckDrawPanelC2S_FlipCard.Card_1, false);
        }
        bool isInNewbieGuide = CNewbieGuideManager.singleton.IsInNewbieGuideByOpenCondition(CNewbieGuideManager.NEWBIE_GUIDE_OPEN_CONDITION_TYPE_STEP);
        if (!isInNewbieGuide)
        {
            Utils.SetActiveSafety(m_txtCountTime.gameObject, true);
        }
    }

    /// <summary>
    /// Resets the state machine (button, shuffle flag, flip index, countdown), hides and stacks all
    /// pooled cards on the template, then lays out one card per item.
    /// </summary>
    public void SetData(List<CItemUnitData> rList)
    {
        bBtnFinish = false;
        CData.fight.bFreeDrawShuffleing = false;
        nReturnIndex = 0;
        m_nTime = 10;
        m_txtCountTime.text = m_nTime.ToString();
        Utils.SetActiveSafety(m_txtCountTime.gameObject, false);
        SetBtnStartBg();
        m_lstItem = rList;
        m_nowIndex = 0;

        // Template position is the origin; coordinates are cut to int before adding spacing.
        Vector3 vec = m_itemCell.transform.localPosition;
        int orgX = (int)vec.x;
        int orgY = (int)vec.y;

        m_scView.ResetPosition();

        // Cells beyond the new item count stay hidden because only GetCell shows them again.
        for (int i = 0; i < m_lstCell.Count; i++)
        {
            m_lstCell[i].gameObject.SetActive(false);
            m_lstCell[i].transform.localPosition = vec;
        }


        for (int i = 0; i < m_lstItem.Count; i++)
        {
            FreeLuckDrawPanelSubBeginDrawItem item = GetCell();

            if (item != null)
            {
                // Example: template at x -450 gives cards at -450, -270, -90, 90, 270 and 450.
                item.transform.localPosition = new Vector3(orgX + i * SPACEING_X, orgY);
                item.SetData(m_lstItem[i], i);
            }
        }
    }


    /// <summary>
    /// Returns the next pooled cell, creating one from the template under the scroll view when the
    /// pool is used up; the pool only grows.
    /// </summary>
    FreeLuckDrawPanelSubBeginDrawItem GetCell()
    {

        FreeLuckDrawPanelSubBeginDrawItem ret = null;

        if (m_lstCell.Count > m_nowIndex)
        {
            ret = m_lstCell[m_nowIndex];
        }
        else
        {
            // New cells are added to m_lstCell so later SetData calls reuse them.
            ret = NGUITools.AddChild(m_scView.gameObject, m_itemCell).GetComponent<FreeLuckDrawPanelSubBeginDrawItem>();
            ret.gameObject.SetActive(true);

            m_lstCell.Add(ret);
        }

        m_nowIndex++;

        if (ret != null)
        {
            ret.gameObject.SetActive(true);
        }

        return ret;
    }

    /// <summary>
    /// Reloads item data into existing cells in place; the fresh list must have at least as many
    /// entries as m_lstCell.
    /// </summary>
    public void ResetItems()
    {
        m_lstItem = CData.fight.GetFreeDrawShowItem();
        for (int i = 0; i < m_lstCell.Count; i++)
        {
            m_lstCell[i].UpdateData(m_lstItem[i]);
        }

    }

}
