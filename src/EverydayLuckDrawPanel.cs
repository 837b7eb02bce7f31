/*
 * Runs a daily lottery wheel of ten reward slots. The draw button sends a lottery request, and the
 * reply event carries the won prop id, which StartTurn turns into a target angle before unpausing
 * Update. Update spins the wheel with uniform deceleration until the accumulated angle passes the
 * target, snaps it onto the target and starts ShowResult. ShowResult swaps the effects, shows the
 * award panel with the VIP or normal amount, then pops this panel. Slot contents come from
 * configuration when the panel finishes loading.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using System.Collections;

public class EverydayLuckDrawPanel : MonoBehaviour
{
    /// <summary>
    /// Number of wheel slots; each covers 360 / 10 = 36 degrees, which InitSumRotate relies on.
    /// </summary>
    private const int ITEMLENGTH = 10;

    private GameObject goTurntable;
    private ExButton btnLuckDraw;
    private ExButton btnClose;
    private GameObject[] goItmes = new GameObject[ITEMLENGTH];

    private GameObject goEffectXuanzhuan;
    private GameObject goEffectXintXing;

    private int m_uRewardIndex;
    private float m_fInitSpeed;
    private float aRotate;
    private float fSumRotate;

    private float fDeltaRotate;
    private float fCurTime;
    private bool isMoving;
    private float fCurRotate;
    private int index;

    private int nNumberTurn = 5;
    private float fSumTime = 8f;
    /// <summary>
    /// Update does nothing while this is true, so the wheel stays still until StartTurn clears it.
    /// </summary>
    private bool isPause = true;

    //初始化
    private void Awake()
    {
        goTurntable = transform.FindChild("MainPanel/Turntable").gameObject;
        btnLuckDraw = transform.FindChild("MainPanel/btnLuckDraw").gameObject.GetComponent<ExButton>();
        btnClose = transform.FindChild("MainPanel/btnClose").gameObject.GetComponent<ExButton>();
        for (int i = 0; i < goItmes.Length; i++)
        {
            goItmes[i] = transform.FindChild("MainPanel/Turntable/Rewarditms/reward" + i).gameObject;
        }

        Utils.AttachGameObjectByPath(ref goEffectXuanzhuan, transform, "Effect/EffectXuanzhuan");
        Utils.AttachGameObjectByPath(ref goEffectXintXing, transform, "Effect/EffectXingxing");

        UIEventListener.Get(btnClose.gameObject).onClick = BtnClose;
        UIEventListener.Get(btnLuckDraw.gameObject).onClick = BtnLuckDraw;

        EventDispatcher.GameWorld.Regist("LoadUIComplete", Init);

        EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);

        EventDispatcher.GameWorld.Regist("event_everyday_luckdraw", StartTurn);
    }

    private void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", Init);
        EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);
        EventDispatcher.GameWorld.UnRegist("event_everyday_luckdraw", StartTurn);
    }

    private object Init(object[] objs)
    {
        int index = EventDispatcher.GetParamValue<int>(0, objs);
        if (index != CUIIDDefine.UI_EVERYDAYLUCKDRAW_PANEL_ID)
        {
            return null;
        }

        goEffectXuanzhuan.SetActive(true);
        goEffectXintXing.SetActive(false);
        List<CXMLEverydayLuckDrawUnitConfig> reward = CConfig.XMLEverydayLuckDraw.GetEverydayLuckDraws();

        if (reward != null)
        {
            // Fills at most ITEMLENGTH slots; extra config entries are ignored, and fewer entries
            // leave the remaining slots untouched.
            for (int i = 0; i < reward.Count && i < goItmes.Length; i++)
            {
                VIPLuckyDrawPanelSubItem item = goItmes[i].GetComponent<VIPLuckyDrawPanelSubItem>();
                item.ShowRewradData(reward[i]);
            }
        }

        return null;
    }

    private object OnEventShowUIToScreen(params object[] objs)
    {
        int index = EventDispatcher.GetParamValue<int>(0, objs);

        if (index == CUIIDDefine.UI_EVERYDAYLUCKDRAW_PANEL_ID)
        {
            EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", CUIIDDefine.UI_EVERYDAYLUCKDRAW_PANEL_ID);
        }

        return null;
    }

    private object StartTurn(params object[] objs)
    {
        this.isPause = false;
        stDailyLottery ack = EventDispatcher.GetParamValue<stDailyLottery>(0, objs);
        // The raw prop id is kept for the reward lookup in ShowResult, while TurnTable subtracts
        // 1, so prop id 1 maps to slot 0.
        this.index = (int)ack.unPropID;
        // Uses TurnTable's defaults of 5 turns over 5 seconds, replacing the 8-second field value.
        this.TurnTable((int)ack.unPropID);
        this.isMoving = true;
        btnLuckDraw.isEnabled = false;
        return null;
    }

    private bool IsMoving()
    {
        return this.isMoving;
    }
    //转动转盘
    public void TurnTable(int nIndex, int nTurn = 5, float fTime = 5f)
    {
        m_uRewardIndex = nIndex - 1;
        nNumberTurn = nTurn;
        fSumTime = fTime;
        InitSumRotate();
    }

    //初始化绕的角度
    private void InitSumRotate()
    {
        // Distance to turn: full turns, plus 36 degrees per slot, minus 18 to land mid-slot, plus
        // the current z so the end angle doesn't depend on where the last spin stopped. E.g. slot
        // 2 with 5 turns: 1800 + 72 - 18 = 1854 plus z, and since Update rotates by negative z the
        // wheel ends at -1854, i.e. -54 degrees, whatever z was.
        fSumRotate = nNumberTurn * 360 + m_uRewardIndex * 36 - 18;
        fSumRotate += goTurntable.transform.localRotation.eulerAngles.z;
        // Speed falls linearly from m_fInitSpeed to 0 at fSumTime, covering m_fInitSpeed *
        // fSumTime / 2 = fSumRotate; for 1854 degrees over 5 s that is 741.6 deg/s, slowing by
        // 148.32 deg/s each second.
        m_fInitSpeed = (fSumRotate * 2) / fSumTime;
        aRotate = m_fInitSpeed / fSumTime;
        fDeltaRotate = 0;
        fCurRotate = 0;
        fCurTime = 0;
    }

    private void Update()
    {
        if (!isPause)
        {
            isMoving = true;
            //转盘停止
            if (fCurRotate > fSumRotate)
            {
                // Setting fCurTime to fSumTime makes the check below end the spin in this same
                // frame, so ShowResult is started once.
                fCurTime = fSumTime;
                // Removing the not-yet-applied last step leaves the angle actually turned;
                // rotating by that minus fSumRotate turns the remaining amount in the same
                // negative direction, landing exactly on the target.
                fCurRotate -= fDeltaRotate;
                goTurntable.transform.Rotate(new Vector3(0, 0, fCurRotate - fSumRotate));
                StartCoroutine(ShowResult());
            }
            else
            {
                // Applies the step computed on the previous frame, so fCurRotate runs one step
                // ahead of the rotation actually applied.
                goTurntable.transform.Rotate(new Vector3(0, 0, -fDeltaRotate));
                //计算转动角度（匀减速）
                fDeltaRotate = (m_fInitSpeed - aRotate * fCurTime) * Time.deltaTime;
                fCurTime += Time.deltaTime;
                fCurRotate += fDeltaRotate;
            }
            //判断是否结束
            if (fCurTime == fSumTime)
            {
                isPause = true;
                isMoving = false;
            }
        }
    }

    private IEnumerator ShowResult()
    {
        goEffectXuanzhuan.SetActive(false);
        goEffectXintXing.SetActive(true);

        yield return new WaitForSeconds(2.0f);

        List<CItemUnitData> rewardlist = new List<CItemUnitData>();
        // Looks up the reward by the raw prop id, not the zero-based slot used for the angle.
        CXMLEverydayLuckDrawUnitConfig reward = CConfig.XMLEverydayLuckDraw.GetRewardInfp(index);
        if (reward != null)
        {
            CItemUnitData rewardData = new CItemUnitData();
            rewardData.nItemID = reward.RewardId;
            // Any VIP level above 0 gets VIPRewardNum instead of RewardNum; a missing config entry
            // leaves the award list empty.
            if (CData.playerInfo.PlayerVipLevel > 0)
            {
                rewardData.nAmount = reward.VIPRewardNum;
            }
            else
            {
                rewardData.nAmount = reward.RewardNum;
            }
            rewardlist.Add(rewardData);
        }

        CUIPanelContral.ShowCommonAwardPanel(rewardlist, null, true);

        yield return new WaitForSeconds(0.5f);

        // Closes the wheel half a second after the award panel appears.
        CUIManager.singleton.PopUIPanel(this.gameObject);
    }

    /// <summary>
    /// Only sends the request; the spin starts when the reply raises event_everyday_luckdraw.
    /// </summary>
    private void BtnLuckDraw(GameObject go)
    {
        CMsgDailyLottery msg = new CMsgDailyLottery();
        msg.Create();
        Network.NetworkMgr.singleton.SendMsg(msg);
    }

    private void BtnClose(GameObject go)
    {
        EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", CUIIDDefine.UI_EVERYDAYLUCKDRAW_PANEL_ID);
    }
}
