/*
 * Drives a VIP screen with two views under MainPanel. One is a horizontally wrapped scroll list of
 * VIP level cards, the other a detail view listing one level's description lines, and a bottom
 * strip shows the current level, the next level and recharge progress. Awake looks up every widget
 * by child path, wires the buttons and scroll callbacks, and registers for the "ShowUIToScreen"
 * and "rechargesucceed" game events; OnDestroy unregisters them. When the show event carries this
 * panel's ID, InitShowData loads the level list, resets the wrap content, refreshes the bottom
 * strip and opens on the detail view. Clicking a card opens its details, the back and close
 * buttons return to the list, and closing from the list dispatches the close animation.
 */
using UnityEngine;
using System.Collections.Generic;

public class VIPPanel : MonoBehaviour
{
    #region 
    /// <summary>
    /// Item width handed to the wrap content both when creating its children and when setting its
    /// wrap info, so cards sit one width apart.
    /// </summary>
    private const int nWidth = 210;
    /// <summary>
    /// Distance per card that ShowDirection multiplies to turn the scroll view's x offset into left
    /// and right arrow visibility.
    /// </summary>
    private const int SPACING = 211;     //vip等级间距
    private GameObject goUIVipPanel;     //vip等级的UI界面
    private GameObject goUIVipInfoPanel; //vip描述UI界面
    private UIScrollView scrollView;
    private GameObject prefab;
    /// <summary>
    /// Recycles a pool of card objects; through onInitializeItem each recycled card is filled with
    /// the level at its real index.
    /// </summary>
    private ScrollViewWrapContent m_scWrap;

    private ExButton btnClose;              
    private ExButton btnRecharge;           //商店的横幅
    private UILabel labelNeedMeony;         //升下一个级别的差价
    private UILabel labelVipLevel;          //当前vip等级
    private UILabel labelNetVipLevel;       //下一级的vip等级
    private UISprite pmgressbar;            //进度条
    private UISprite sprMaxLevel;           //VIP14级
    private GameObject goMaxLevel;          //最高等级，显示为空
    private UILabel labelUpNextVIPLevel;    //升一级的显示vip等级总充值
    private UISprite sprLeft;               //左方向
    private UISprite sprRigth;              //右方向
    /// <summary>
    /// Holds the list returned by the player's AllVIpData. Its count sets the wrap content's
    /// maxIndex and bounds the index check in OnInitializeItem.
    /// </summary>
    private List<CXMLVIPUnitConfig> showDataList;       //数据列表
    #endregion

    #region vip详情的UI界面
    private UILabel labelPfb;
    private GameObject labelParent;
    private VipPanelSubItem vipInfoItme; //vip信息条
    /// <summary>
    /// Pool of description labels cloned from labelPfb. It only grows, and CreateVipDes hides the
    /// entries it does not need.
    /// </summary>
    private List<UILabel> listLabel;
    private ExButton btnCallBack;        //充值或返回
    private ExButton btnTextureIcon;     //信息的按钮
    private UILabel pmgressbarLaber; //"再充值XX元才能到达VIPXX级" 
    #endregion

    void Awake()
    {
        goUIVipPanel = this.transform.FindChild("MainPanel/ScrollView").gameObject;
        goUIVipInfoPanel = this.transform.FindChild("MainPanel/VipInfo").gameObject;

        btnClose = this.transform.FindChild("MainPanel/btnClose").gameObject.GetComponent<ExButton>();

        labelVipLevel = this.transform.FindChild("MainPanel/Downmost/VIP1/Label").gameObject.GetComponent<UILabel>();
        labelNetVipLevel = this.transform.FindChild("MainPanel/Downmost/VIP2Label").gameObject.GetComponent<UILabel>();
        pmgressbar = this.transform.FindChild("MainPanel/Downmost/pmgressbar/Sprite").gameObject.GetComponent<UISprite>();
        sprMaxLevel = this.transform.FindChild("MainPanel/Downmost/Sprite").gameObject.GetComponent<UISprite>();
        labelNeedMeony = this.transform.FindChild("MainPanel/Downmost/GameObject/needMeony").gameObject.GetComponent<UILabel>();
        labelUpNextVIPLevel = this.transform.FindChild("MainPanel/Downmost/GameObject/Label").GetComponent<UILabel>();
        goMaxLevel = this.transform.FindChild("MainPanel/Downmost/GameObject").gameObject;
        btnRecharge = this.transform.FindChild("MainPanel/Downmost/btnRechager").gameObject.GetComponent<ExButton>();
        btnRecharge.SetBtnTypeToBigBtn();

        sprLeft = this.transform.FindChild("MainPanel/Downmost/Sprite_Left").gameObject.GetComponent<UISprite>();
        sprRigth = this.transform.FindChild("MainPanel/Downmost/Sprite_Rigth").gameObject.GetComponent<UISprite>();

        // The arrows stay hidden until ShowDirection runs after a drag ends, the view stops
        // moving, or the user returns to the list.
        sprLeft.gameObject.SetActive(false);
        sprRigth.gameObject.SetActive(false);
        pmgressbarLaber=this.transform.FindChild("MainPanel/Downmost/Label").GetComponent<UILabel>();

        //vip信息界面
        labelPfb = goUIVipInfoPanel.transform.FindChild("ScrollView/GameObject/Label").GetComponent<UILabel>();
        labelParent = goUIVipInfoPanel.transform.FindChild("ScrollView/GameObject").gameObject;
        vipInfoItme = goUIVipInfoPanel.transform.FindChild("vipItem").GetComponent<VipPanelSubItem>();
        btnCallBack = goUIVipInfoPanel.transform.FindChild("Container").GetComponent<ExButton>();
        btnTextureIcon = goUIVipInfoPanel.transform.FindChild("vipItem/Sprite").GetComponent<ExButton>();
        // The template label stays inactive; clones made from it are switched on one by one in
        // CreateVipDes.
        labelPfb.gameObject.SetActive(false);

        scrollView = this.transform.FindChild("MainPanel/ScrollView").GetComponent<UIScrollView>();
        prefab = goUIVipPanel.transform.FindChild("vipItem").gameObject;
        // The template card is hidden so only the copies created by InitChilds appear in the list.
        prefab.SetActive(false);

        // Both the end of a drag and the end of any following motion refresh the arrows, so they
        // match where the list finally rests.
        scrollView.onDragFinished = new UIScrollView.OnDragNotification(OnStoppedMoving);
        scrollView.onStoppedMoving = new UIScrollView.OnDragNotification(OnStoppedMoving);

        m_scWrap = goUIVipPanel.transform.FindChild("GameObject").GetComponent<ScrollViewWrapContent>();
        // Set before InitChilds so the wrap content already has the fill callback when its
        // children are created.
        m_scWrap.onInitializeItem = OnInitializeItem;
        m_scWrap.InitChilds<VipPanelSubItem>(prefab, 8, 1, nWidth, 0, false);
        m_scWrap.InitWrapInfo(nWidth, string.Empty);

        showDataList = new List<CXMLVIPUnitConfig>();
        listLabel = new List<UILabel>();

        UIEventListener.Get(btnRecharge.gameObject).onClick = BtnRecharge;
        UIEventListener.Get(btnCallBack.gameObject).onClick = BtnCallBack;
        UIEventListener.Get(btnTextureIcon.gameObject).onClick = BtnCallBack;
        UIEventListener.Get(btnClose.gameObject).onClick = BtnClose;

        // These handlers stay registered for the component's lifetime and are removed in
        // OnDestroy, so a destroyed panel no longer receives the events.
        EventDispatcher.GameWorld.Regist("rechargesucceed", UpdateShoweUI);
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", InitShowData);

    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("rechargesucceed", UpdateShoweUI);
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", InitShowData);
    }

    /// <summary>
    ///充值成功随之更新界面
    /// </summary>
    private object UpdateShoweUI(object[] objs)
    {
        ShowDownmost();
        return null;
    }

    /// <summary>
    /// 初始化数据Vip数据
    /// </summary>
    private object InitShowData(object[] objs)
    {
        // The show event is broadcast for every UI. The first parameter is the UI ID, and any ID
        // other than this panel's ends the handler early.
        int uiLogicfuncid = EventDispatcher.GetParamValue<int>(0, objs);
        if (uiLogicfuncid != CUIIDDefine.UI_VIP_PANEL_ID) return null;

        // The data must be loaded before InitScrollViewWrapInfo, which sizes the wrap content from
        // showDataList.Count.
        GetVipShowData();
        InitScrollViewWrapInfo();

        ShowDownmost();

        CXMLVIPUnitConfig curVipConfig;

        // A preset level in CGlobalData.nVIPpanelShowVIPLev takes priority. When it is 0, the
        // panel uses the player's current level, or level 1 for a level-0 player.
        if (CGlobalData.nVIPpanelShowVIPLev == 0)
        {
            int curVipLevel = CData.playerInfo.PlayerVipLevel;
            if (curVipLevel > 0)
            {
                curVipConfig = CData.playerInfo.GetVipData((uint)curVipLevel);
            }
            else
            {
                curVipConfig = CData.playerInfo.GetVipData(1);
            }
        }
        else
        {
            curVipConfig = CData.playerInfo.GetVipData((uint)CGlobalData.nVIPpanelShowVIPLev);
        }
        // When no config exists for the chosen level, the description labels keep their previous
        // content, but the detail view still opens below.
        if (curVipConfig != null)
        {
            CreateVipDes(curVipConfig);
        }

        // The panel always opens on the detail view rather than on the level list.
        goUIVipPanel.SetActive(false);
        goUIVipInfoPanel.SetActive(true);

        EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", CUIIDDefine.UI_VIP_PANEL_ID);
        return null;
    }


    private void ShowDownmost()
    {
        int curVipLevel = CData.playerInfo.PlayerVipLevel;
        int netVipLevel = curVipLevel + 1;
        // At max level the bar is full, both level labels show the same number and the
        // remaining-amount group is hidden. Otherwise the bar shows progress from the current
        // level toward the next.
        if (curVipLevel == CData.playerInfo.MaxVipLevel)
        {
            sprMaxLevel.spriteName = "maxLevel";
            sprMaxLevel.width = 352;
            sprMaxLevel.height = 22;
            labelVipLevel.text = curVipLevel.ToString();
            pmgressbar.fillAmount = 1f;
            labelNetVipLevel.text = curVipLevel.ToString();
            Utils.SetActiveSafety(goMaxLevel, false);
        }
        else
        {
            Utils.SetActiveSafety(goMaxLevel, true);
            sprMaxLevel.spriteName = "jhhkh";
            labelVipLevel.text = curVipLevel.ToString();
            labelNetVipLevel.text = netVipLevel.ToString();
            CXMLVIPUnitConfig netConfig = CData.playerInfo.GetVipData((uint)netVipLevel);
            CXMLVIPUnitConfig curConfig = CData.playerInfo.GetVipData((uint)curVipLevel);
            // When the next level has no config, the level labels are updated but the bar and
            // amount texts keep their previous values.
            if (netConfig == null)
            {
                return;
            }
            if (curConfig == null)
            {
                // When the current level has no config (for example level 0), progress is measured
                // from zero: a total recharge of 50 against a next-level minimum of 200 fills the
                // bar to 0.25.
                float valueFloat1 = (float)CData.playerInfo.TotalInfullNum / (float)netConfig.NeedMinMoney;
                pmgressbar.fillAmount = valueFloat1;
                int Money = CData.playerInfo.NeedRechargeMeony();
                labelNeedMeony.text = Money.ToString();
                labelUpNextVIPLevel.text = netVipLevel.ToString();

                // The localized "VipPanel" format receives the remaining amount as its first
                // argument and the next level as its second.
                pmgressbarLaber.text = string.Format(SingletonConfig<CStringConfig>.singleton.GetStr("VipPanel"),
                                       Money.ToString(), netVipLevel.ToString());
            }
            else
            {
                // Progress within the current band: with thresholds 100 and 300 and a total
                // recharge of 200, (200 - 100) / (300 - 100) gives 0.5.
                float valueFloat1 = (float)(netConfig.NeedMinMoney - curConfig.NeedMinMoney);
                float falue2 = (float)CData.playerInfo.TotalInfullNum - (float)curConfig.NeedMinMoney;
                float falue3 = falue2 / valueFloat1;
                pmgressbar.fillAmount = falue3;
                int Money=CData.playerInfo.NeedRechargeMeony();
                labelNeedMeony.text = Money.ToString();
                labelUpNextVIPLevel.text = netVipLevel.ToString();

                pmgressbarLaber.text = string.Format(SingletonConfig<CStringConfig>.singleton.GetStr("VipPanel"),
                                       Money.ToString(), netVipLevel.ToString());
            }
        }
    }

    /// <summary>
    /// 初始化滚动条
    /// </summary>
    private void InitScrollViewWrapInfo()
    {
        // Returns the list to its start. Any SpringPanel is removed so a running spring cannot
        // pull the view away, then the position and clip offset are zeroed.
        scrollView.gameObject.SetActive(true);
        SpringPanel sp = scrollView.GetComponent<SpringPanel>();
        if (sp != null)
        {
            Destroy(sp);
        }
        scrollView.transform.localPosition = Vector3.zero;
        if (scrollView.panel != null)
        {
            scrollView.panel.clipOffset = Vector2.zero;
        }
        // The index range runs from 0 to the number of levels, and the wrap content is then asked
        // to re-sort its children for the new range.
        m_scWrap.minIndex = 0;
        m_scWrap.maxIndex = 0;
        if (showDataList != null)
        {
            m_scWrap.maxIndex = showDataList.Count;
        }
        m_scWrap.SortBasedOnScrollMovement();
    }

    /// <summary>
    ///获得Vip等级数据
    /// </summary>
    private void GetVipShowData()
    {
        if (showDataList != null)
        {
            showDataList = null;
        }
        // Replaces the field with whatever list AllVIpData returns, so the panel shows that list's
        // contents in order.
        showDataList = CData.playerInfo.AllVIpData;
    }

    /// <summary>
    ///每个vip等级
    /// </summary>
    private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
    {
        // Fill callback from the wrap content. It looks for a child named "0" carrying a
        // VipPanelSubItem, shows the level at realIndex and routes its click to OnView. An index
        // outside the list hides both the child and the card.
        if (go != null)
        {
            go.gameObject.SetActive(true);
            // A negative index leaves the card visible with whatever it showed before.
            if (realIndex < 0)
            {
                return;
            }
            int index = realIndex;
            for (int i = 0; i < 1; i++)
            {
                Transform t = go.transform.FindChild(i.ToString());
                if (t != null)
                {
                    VipPanelSubItem sItem = t.GetComponent<VipPanelSubItem>();

                    if (sItem != null)
                    {
                        sItem.gameObject.SetActive(true);

                        if (showDataList != null && index < showDataList.Count && index >= 0)
                        {
                            sItem.ShowData(showDataList[index]);
                            sItem.OnClickView = OnView;
                        }
                        else
                        {
                            sItem.gameObject.SetActive(false);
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

    /// <summary>
    /// 点击查看会员（vip）描述
    /// </summary>
    /// <param name="obj"></param>
    private void OnView(VipPanelSubItem obj)
    {
        // Switches to the detail view and hides the arrows, which only apply to the list.
        goUIVipPanel.SetActive(false);
        goUIVipInfoPanel.SetActive(true);

        sprLeft.gameObject.SetActive(false);
        sprRigth.gameObject.SetActive(false);

        CreateVipDes(obj.VipData);

    }


    /// <summary>
    /// 生成选中的会员等级
    /// </summary>
    /// <param name="data"></param>
    private void CreateVipDes(CXMLVIPUnitConfig data)
    {
        string dec = data.VipDec;
        // The description is split on '|' into one label per part, so "A|B|C" fills three labels.
        string[] sdec = dec.Split('|');

        if (sdec.Length == 0)
        {
            return;
        }
        // All pooled labels are hidden first, so extra lines from a previously shown level with
        // more lines do not stay on screen.
        for (int i = 0; i < listLabel.Count; i++)
        {
            listLabel[i].gameObject.SetActive(false);
        }

        if (sdec.Length > listLabel.Count)
        {
            // Only the shortfall is cloned: with 2 pooled labels and 5 lines, 3 new labels are
            // parented under labelParent at zero, and the grid lays them out afterwards.
            int dec1 = sdec.Length - listLabel.Count;
            for (int i = 0; i < dec1; i++)
            {
                GameObject g = Instantiate(labelPfb.gameObject) as GameObject;
                g.transform.parent = labelParent.transform;
                g.transform.localScale = Vector3.one;
                g.transform.localPosition = Vector3.zero;
                UILabel l = g.GetComponent<UILabel>();
                listLabel.Add(l);
            }
        }

        for (int j = 0; j < listLabel.Count && j < sdec.Length; j++)
        {
            listLabel[j].gameObject.SetActive(true);
            listLabel[j].text = sdec[j];
        }

        vipInfoItme.ShowData(data);
        // Clicking the header card in the detail view returns to the list through OnCallBack.
        vipInfoItme.OnClickView = OnCallBack;

        UIGrid grid = labelParent.GetComponent<UIGrid>();
        // Asks the grid to reposition on its next update so the active labels are stacked in
        // order.
        grid.repositionNow = true;
    }

    /// <summary>
    /// 返回事件(重载)
    /// </summary>
    private void OnCallBack(VipPanelSubItem obj)
    {
        BtnCallBack(obj.gameObject);
    }

    /// <summary>
    /// 关闭界面事件
    /// </summary>
    private void BtnClose(GameObject go)
    {
        // While the detail view is showing, close acts as back. Only from the list does it
        // dispatch the close animation with this panel's ID.
        if (goUIVipInfoPanel.activeSelf)
        {
            goUIVipPanel.SetActive(true);
            goUIVipInfoPanel.SetActive(false);
            ShowDirection();
        }
        else
        {
            EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", CUIIDDefine.UI_VIP_PANEL_ID);
        }
    }

    /// <summary>
    /// 返回事件
    /// </summary>
    private void BtnCallBack(GameObject go)
    {
        goUIVipPanel.SetActive(true);
        goUIVipInfoPanel.SetActive(false);
        ShowDirection();
    }

    /// <summary>
    /// 充值界面
    /// </summary>
    private void BtnRecharge(GameObject go)
    {
        // Opens the recharge panel using the recharge type stored in CGlobalData.
        CUIPanelContral.ShowUIRechargePanel(CGlobalData.n_RechargeType, false, false);
    }

    /// <summary>
    /// 获取一个抬头位置
    /// </summary>
    private int CalculatePos(int value)
    {
        // Returns -1 for 0 or less and -11 for 1. Otherwise it returns -(value * 22 / 2) using
        // integer division, so 3 gives -33 and 4 gives -44.
        if (value <= 0)
        {
            return -1;
        }
        if (value == 1)
        {
            return -11;
        }
        int pos = -(value * 22 / 2);
        return pos;
    }

    private void OnStoppedMoving()
    {
        ShowDirection();
    }

    /// <summary>
    /// 显示方向
    /// </summary>
    private void ShowDirection()
    {
        // With SPACING 211, an x of -211 or more shows only the right arrow, an x of -1055 or less
        // shows only the left one, and anything in between shows both.
        Vector3 posx = scrollView.transform.localPosition;
        if (posx.x >= -1 * SPACING)
        {
            sprLeft.gameObject.SetActive(false);
            sprRigth.gameObject.SetActive(true);
        }
        else if (scrollView.transform.localPosition.x <= -5 * SPACING)
        {
            sprLeft.gameObject.SetActive(true);
            sprRigth.gameObject.SetActive(false);
        }
        else
        {
            sprLeft.gameObject.SetActive(true);
            sprRigth.gameObject.SetActive(true);
        }
    }
}
