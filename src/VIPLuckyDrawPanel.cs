/*
 * Runs the VIP lucky-draw wheel. Awake finds the child widgets and registers three GameWorld
 * events, which OnDestroy removes. When UI 1032 finishes loading, Init fills in the cost, the
 * remaining-draw label and up to ten reward slots. BtnLuckDraw checks VIP level, remaining draws
 * and gold, sends CMsgVipLottery and disables both buttons. The "event_vipluckdraw" reply goes to
 * StartTurn, which plans a spin ending on the won slot; Update animates it with constant
 * deceleration, and ShowResult shows the reward and re-enables the buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

public class VIPLuckyDrawPanel : MonoBehaviour
{
    /// <summary>
    /// Number of reward slots; each covers 360 / 10 = 36 degrees, the step used in InitSumRotate.
    /// </summary>
    private const int ITEMLENGTH = 10;
    private const int UI_VIP_LUCKYDRAW = 1032;

    private GameObject goTurntable;
    private ExButton btnLuckDraw;
    private ExButton btnClose;
    private UILabel labelLuckWardNeedGold;
    private UILabel labelLuckDrawTime;
    private UISprite sprVip;
    private GameObject goEffectXuanzhuan;
    private GameObject goEffectXintXing;



    /// <summary>
    /// Zero-based slot the spin must stop on, set by TurnTable from the one-based index.
    /// </summary>
    private int m_uRewardIndex;
    private float m_fInitSpeed;
    private float aRotate;
    private float fSumRotate;
    /// <summary>
    /// Angle computed for the next frame; Update applies it one frame later.
    /// </summary>
    private float fDeltaRotate;
    private float fCurTime;
    private bool isMoving;  //转盘是否正在滚动
    /// <summary>
    /// Sum of all computed deltas, including the one that has not been applied yet.
    /// </summary>
    private float fCurRotate;
    private int index;  //转盘停止的index

    private GameObject[] goItmes = new GameObject[ITEMLENGTH];

    private int nNumberTurn = 5;
    private float fSumTime = 8;
    /// <summary>
    /// Update does nothing while this is true; StartTurn clears it and the last frame of a spin
    /// sets it again.
    /// </summary>
    private bool isPause = true;


    // Use this for initialization
    void Awake()
    {
        goTurntable = transform.FindChild("MainPanel/Turntable").gameObject;
        btnLuckDraw = transform.FindChild("MainPanel/btnLuckDraw").gameObject.GetComponent<ExButton>();
        btnClose = transform.FindChild("MainPanel/btnClose").gameObject.GetComponent<ExButton>();
        btnClose.isEnabled = true;
        labelLuckWardNeedGold = transform.FindChild("MainPanel/btnLuckDraw/Label").GetComponent<UILabel>();
        labelLuckDrawTime = transform.FindChild("MainPanel/Sprite_Bg/Label").GetComponent<UILabel>();
        sprVip = transform.FindChild("MainPanel/Sprite_Bg/Sprite_Vip").GetComponent<UISprite>();

        UIEventListener.Get(btnLuckDraw.gameObject).onClick = this.BtnLuckDraw;
        btnLuckDraw.SetBtnTypeToBigBtn();
        btnLuckDraw.isEnabled = true;
        Utils.AttachGameObjectByPath(ref goEffectXuanzhuan, transform, "Effect/EffectXuanzhuan");
        Utils.AttachGameObjectByPath(ref goEffectXintXing, transform, "Effect/EffectXingxing");

        for (int i = 0; i < goItmes.Length; i++)
        {
            goItmes[i] = transform.FindChild("MainPanel/Turntable/Rewarditms/reward" + i).gameObject;
        }

        // add listener
        UIEventListener.Get(btnClose.gameObject).onClick = this.BtnClose;

        UIEventListener.Get(btnLuckDraw.gameObject).onClick = this.BtnLuckDraw;

        EventDispatcher.GameWorld.Regist("LoadUIComplete", Init);
        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);
        EventDispatcher.GameWorld.Regist("event_vipluckdraw", StartTurn);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", Init);
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);
        EventDispatcher.GameWorld.UnRegist("event_vipluckdraw", StartTurn);
    }

    public bool IsMoving()
    {
        return isMoving;
    }

    private object StartTurn(object[] objs)
    {
        isPause = false;
        stVipLottery topropID = EventDispatcher.GetParamValue<stVipLottery>(0, objs);

        // The reward id in the server message doubles as the one-based wheel slot; ShowResult
        // later looks up the reward with the same value.
        index = (int)topropID.unPropCfgID;
        TurnTable(index);
        isMoving = true;

        return null;
    }

    private object Init(object[] objs)
    {
        int nUIType = EventDispatcher.GetParamValue<int>(0, objs);
        // The event fires for every loaded UI; only this panel's type continues.
        if (nUIType != UI_VIP_LUCKYDRAW)
            return null;

        goEffectXuanzhuan.SetActive(true);
        goEffectXintXing.SetActive(false);

        labelLuckWardNeedGold.text = Utils.NumberToString(CConfig.XMLVIPLuckDraw.DrawCost);
        // Players above VIP level 0 see their remaining draws; others see the VIP sprite instead.
        if (CData.playerInfo.PlayerVipLevel > 0)
        {
            Utils.SetActiveSafety(sprVip, false);
            Utils.SetActiveSafety(labelLuckDrawTime, true);
            labelLuckDrawTime.text = CConfig.CString.FormatStr("vipLuckDrawTime", CData.playerInfo.GetVipLuckDrawTime());
        }
        else
        {
            Utils.SetActiveSafety(sprVip, true);
            Utils.SetActiveSafety(labelLuckDrawTime, false);
        }

        List<CXMLVIPLuckDrawUnitConfig> listRewards = CConfig.XMLVIPLuckDraw.GetVIPLuckRewards();

        if(listRewards != null)
        {
            // Fills at most ITEMLENGTH slots, so extra configured rewards are ignored and slots
            // without a reward are left as they are.
            for (int i = 0; i < listRewards.Count && i < goItmes.Length; i++)
            {
                var data = goItmes[i].GetComponent<VIPLuckyDrawPanelSubItem>();
                data.ShowRewradData(listRewards[i]);
            }
        }
        return null;
    }

    object OnEventShowUIToScreen(params object[] objs)
    {
        int integer = EventDispatcher.GetParamValue<int>(0, objs);
        if (integer == UI_VIP_LUCKYDRAW)
        {
            EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", UI_VIP_LUCKYDRAW);
        }

        return null;
    }

    /// <summary>
    /// nTurn: 默认5圈，fTime：转5秒暂停
    /// </summary>
    public void TurnTable(int nIndex, int nTurn = 5, float fTime = 5.0f)
    {
        //转盘奖励序号从1开始；使用时减1
        m_uRewardIndex = nIndex - 1;
        nNumberTurn = nTurn;
        fSumTime = fTime;
        InitSumRotate();
    }
    /// <summary>
    /// 两个参数：一个是转的圈数，一个是旋转时间
    /// </summary>
    private void InitSumRotate()
    {
        // Total angle S is the full turns, plus 36 degrees for each slot before the target, minus
        // half a slot, plus the wheel's current z angle. Speed starts at 2S/T and drops by v0/T
        // each second, reaching zero at T after covering v0·T/2 = S. Example: 5 turns, nIndex 3, z
        // 0, T 5 gives S = 1800 + 72 - 18 = 1854, v0 = 741.6 degrees/s and a deceleration of
        // 148.32 degrees/s².
        fSumRotate = nNumberTurn * 360 + m_uRewardIndex * 36 - 18;
        fSumRotate += goTurntable.transform.localRotation.eulerAngles.z;
        m_fInitSpeed = fSumRotate * 2.0f / fSumTime;
        aRotate = m_fInitSpeed / fSumTime;
        fDeltaRotate = 0;
        fCurRotate = 0;
        fCurTime = 0;
    }

    void Update()
    {
        if (isPause == false)
        {
            isMoving = true;


            // When the spin overshoots, the last computed delta was never applied, so subtracting
            // it leaves the angle actually turned. Rotating by that value minus fSumRotate, which
            // is negative and so in the spin's direction, tops the total up to exactly fSumRotate.
            if (fCurRotate > fSumRotate)
            {
                fCurTime = fSumTime;
                fCurRotate -= fDeltaRotate;
                goTurntable.transform.Rotate(new Vector3(0, 0, fCurRotate - fSumRotate));
                StartCoroutine(ShowResult());
            }
            else
            {
                // The previous frame's delta is applied first and then this frame's is computed
                // from v0 - a·t, so the first frame turns by zero.
                goTurntable.transform.Rotate(new Vector3(0, 0, -fDeltaRotate));
                //两逻辑三个变量：fDeltaRate和fCurTime是在寻找减速临界值时缓存用的
                fDeltaRotate = (m_fInitSpeed - aRotate * fCurTime) * Time.deltaTime;
                //计数fCurTime，记录时间，用于减速
                fCurTime += Time.deltaTime;
                //累计当前旋转角度
                fCurRotate += fDeltaRotate;
            }

            //到达最终时间——停止

            if (fCurTime == fSumTime)
            {
                // fCurTime equals fSumTime only when the overshoot branch has assigned it, so the
                // spin stops in that same frame and ShowResult is started only once.
                isPause = true;
                isMoving = false;
            }
        }
    }

    /// <summary>
    /// 展示转动结果
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowResult()
    {
        goEffectXuanzhuan.SetActive(false);
        goEffectXintXing.SetActive(true);
        CSoundManager.singleton.PlayEffect("matchresult");
        // The reward panel appears two seconds after the wheel stops, while the star effect plays.
        yield return new WaitForSeconds(2);

        List<CItemUnitData> rewardlist = new List<CItemUnitData>();
        // Uses the one-based index; if no config is found, the award panel still opens, with an
        // empty list.
        CXMLVIPLuckDrawUnitConfig reward = CConfig.XMLVIPLuckDraw.GetReward(index);
        if (reward != null)
        {
            CItemUnitData rewardData = new CItemUnitData();
            rewardData.nItemID = reward.RewardId;
            rewardData.nAmount = reward.RewardNum;
            rewardlist.Add(rewardData);
        }

        CUIPanelContral.ShowCommonAwardPanel(rewardlist,null,false);

        #region 转完步重置转盘 UI 采用两者恢复，不采用粒子系统暴露的DestroyGameobj
        goEffectXuanzhuan.SetActive(true);
        goEffectXintXing.SetActive(false);
        #endregion
        // Refreshes the remaining-draw text and re-enables the two buttons that BtnLuckDraw
        // disabled.
        labelLuckDrawTime.text = CConfig.CString.FormatStr("vipLuckDrawTime", CData.playerInfo.GetVipLuckDrawTime());
        btnLuckDraw.isEnabled = true;
        btnClose.isEnabled = true;
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    /// <param name="go"></param>
    void BtnClose(GameObject go)
    {
        EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", UI_VIP_LUCKYDRAW);
    }

    void BtnLuckDraw(GameObject go)
    {
        // The checks run in order, and the first that fails shows a message and returns without
        // sending: VIP level 0, then no draws left, then gold below DrawCost.
        if (CData.playerInfo.PlayerVipLevel == 0)
        {
            CUIPanelContral.ShowCommonConfirmPanel(1,CConfig.CString.FormatStr("strVIPLuckDarwVipLevel"),null,null,null,true);
            return;
        }
        if (CData.playerInfo.GetVipLuckDrawTime() == 0)
        {
            CUIPanelContral.ShowCommonConfirmPanel(1, CConfig.CString.FormatStr("strVIPLuckDarwNum"), null, null, null, true);
            return;
        }
        if ((long)CData.playerInfo.unMoney < CConfig.XMLVIPLuckDraw.DrawCost)
        {
            CUIPanelContral.ShowCommonConfirmPanelWithOkByKey("strgoldInsufficient");
            return;
        }

        CSoundManager.singleton.PlayEffect("matchpoint");
        CMsgVipLottery t = new CMsgVipLottery();
        t.Create();
        NetworkMgr.singleton.SendMsg(t);
        // Both buttons stay disabled until ShowResult re-enables them, which blocks a second
        // request or closing the panel during the spin.
        btnLuckDraw.isEnabled = false;
        btnClose.isEnabled = false;
    }
}
