/*
 * Drives one face-down card of a free lucky draw. The card shows an item on its front, flips
 * between front and back with a two-half rotation tween, and runs a shuffle animation. SetData
 * resets the card and records its slot. MoveToCenter starts an iTween chain that calls Shuffle by
 * name for fifteen hops, then MoveToBefore, then MoveToBeforeFished, where the card in the last
 * slot clears the shared CData.fight.bFreeDrawShuffleing flag. While that flag is set OnBackClick
 * ignores taps. Otherwise a tap sends the slot, and ShowDrawSuccessSelectOne later flips only the
 * card whose slot matches, which raises freeDrawFlipAll once its flip ends.
 */
using System;
using UnityEngine;

public class FreeLuckDrawPanelSubBeginDrawItem : MonoBehaviour
{
    /// <summary>
    /// Number of random hops per shuffle; at 0.02 s each the hops take about 15 × 0.02 = 0.3 s,
    /// between the 0.2 s moves to and from the center.
    /// </summary>
    static int TOTAL_SHUFFLE_NUM = 15;
    /// <summary>
    /// Hops pick x in [-60, 60) because System.Random.Next excludes its upper bound, so x runs from
    /// -60 to 59.
    /// </summary>
    static int SHUFFLE_RANDOM_X = 60;
    static float m_fMoveTime = 0.2f;                // 移动到前面的实现
    static float m_fShuffleTime = 0.02f;            // 洗牌中的运行时间    

    GameObject m_goFront;                           // 前面
    GameObject m_goBack;                            // 后面
    TweenRotation m_tweenRotation;                  // 翻转组件
    ExButton m_btnBack;                             // 后面的响应按钮
    UILabel txtNum;                                 // 物品个数
    UILabel txtName;                                // 物品名称
    UITexture m_icon;                               // icon图片
    TweenScale m_twScale;                           // 缩放动态

    int m_nPage = 1;                                // 当前页面(正面还是背面)
    int m_usDrawPos;                                // 所在的位置
    bool m_bTurnOver;                               // 是否翻牌完成
    bool m_bClickOne;                               // 是否点击这牌
    bool m_bSelect;                                 // 是否被选择了
    /// <summary>
    /// m_vector2 is the edge-on midpoint of a flip: the first half turns from m_vector1 to it, and
    /// the second half turns from it back to m_vector1.
    /// </summary>
    Vector3 m_vector1 = new Vector3(0, 0, 0);      // TweenRotation旋转起始参数
    Vector3 m_vector2 = new Vector3(0, 90, 0);     // TweenRotation旋转目标参数
    bool m_bNeedShuffle = true;                     // 是否需要洗牌
    int m_nShuffleNum = 0;                          // 运行的次数
    /// <summary>
    /// Captured in InitData from the card's local position, so MoveToBefore can return the card
    /// there after shuffling.
    /// </summary>
    UnityEngine.Vector3 m_posBefore = new UnityEngine.Vector3(); // 之前的位置
    UnityEngine.Vector3 m_posCenter = new UnityEngine.Vector3(0, -13, 0); // 中间的位置
    /// <summary>
    /// Seeded per slot in SetData, so a given slot replays the same hop sequence each round.
    /// </summary>
    private System.Random m_nRan;
    GameObject m_goEffect1;
    GameObject m_goEffect2;
    GameObject m_goEffect3;

    void Awake()
    {
        // The flipping visuals live under a child named GameObject, while the scale tween sits on
        // this object itself.
        GameObject goTemp = transform.FindChild("GameObject").gameObject;
        m_goFront = goTemp.transform.FindChild("Front").gameObject;
        m_goBack = goTemp.transform.FindChild("Back").gameObject;
        Utils.SetActiveSafety(m_goBack, false);

        m_tweenRotation = goTemp.transform.GetComponent<TweenRotation>();
        // Disabled until FlipCard plays it, so the card does not rotate on load.
        m_tweenRotation.enabled = false;

        m_btnBack = m_goBack.transform.GetComponent<ExButton>();
        m_btnBack.onClick.Add(new EventDelegate(this.OnBackClick));

        txtNum = goTemp.transform.FindChild("Front/Num").GetComponent<UILabel>();
        Utils.AttachComponentByPath<UILabel>(ref txtName, goTemp.transform, "Front/Name");
        m_icon = goTemp.transform.FindChild("Front/Icon").GetComponent<UITexture>();

        m_twScale = GetComponent<TweenScale>();

        Utils.AttachGameObjectByPath(ref m_goEffect1, goTemp.transform, "Back/UI_ChouJiang01");
        Utils.AttachGameObjectByPath(ref m_goEffect2, goTemp.transform, "Front/UI_ChouJiang02");
        Utils.AttachGameObjectByPath(ref m_goEffect3, goTemp.transform, "Front/UI_ChouJiang03");
    }

    /// <summary>
    /// 点击某次选择了某位置
    /// </summary>
    public void ShowDrawSuccessSelectOne(int nDrawPos)
    {
        // Every card receives this call; only the one whose slot matches flips to its front and is
        // flagged so TurnPage completes the selection.
        if (nDrawPos == m_usDrawPos)
        {
            m_bClickOne = true;
            FlipCard(1, true);
        }
    }

    /// <summary>
    /// 是否需要洗牌
    /// </summary>
    /// <returns></returns>
    bool IsNeedShuffle()
    {
        return m_bNeedShuffle;
    }

    /// <summary>
    /// Returns the card to an unflipped, unselected state; clearing onFinished drops any TurnPage
    /// callback left from an earlier flip so it cannot fire in the new round.
    /// </summary>
    void InitData()
    {
        m_bTurnOver = false;
        m_nShuffleNum = 0;
        m_posBefore = this.transform.localPosition;
        m_bClickOne = false;
        m_bNeedShuffle = true;
        m_bSelect = false;

        m_tweenRotation.onFinished.Clear();
        Utils.SetActiveSafety(m_goEffect1, false);
        Utils.SetActiveSafety(m_goEffect2, false);
        Utils.SetActiveSafety(m_goEffect3, false);
    }

    /// <summary>
    /// A null item leaves the card untouched, including its previous slot. Example: usPos 3 seeds
    /// the random generator with 30.
    /// </summary>
    public void SetData(CItemUnitData item, int usPos /*位置*/)
    {
        if (item == null)
        {
            return;
        }

        InitData();
        m_usDrawPos = usPos;
        m_nRan = new System.Random(10 * usPos);

        Utils.SetActiveSafety(m_goBack, false);
        Utils.SetActiveSafety(m_goFront, true);

        txtNum.text = item.nAmount.ToString();
     
        txtName.text = item.strName;
        CResManager.singleton.LoadItemUIRes(m_icon, item.nItemID, string.Empty, false, false);
        // Restores unit scale in case the scale tween left the card changed.
        this.transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// Refreshes icon, count and name only; flip, shuffle and slot state stay as they are.
    /// </summary>
    public void UpdateData(CItemUnitData item)
    {
        if (item == null)
        {
            return;
        }

        CResManager.singleton.LoadItemUIRes(m_icon, item.nItemID, string.Empty, false, false);
        txtNum.text = item.nAmount.ToString();
        txtName.text = item.strName;
    }

    public void OnBackClick()
    {
		// Taps are ignored until the card in the last slot has returned from the shuffle and
		// cleared this shared flag.
		if (CData.fight.bFreeDrawShuffleing)
		{
			return;
		}

        // During the step-based newbie guide, the slot goes to the guide as an event and no draw
        // message is sent.
        if (CNewbieGuideManager.singleton.IsInNewbieGuideByOpenCondition(CNewbieGuideManager.NEWBIE_GUIDE_OPEN_CONDITION_TYPE_STEP))
        {
            EventDispatcher.GameWorld.DispatchEvent(EventDefine.STR_NEWBIE_GUIDE_FUN4_LUCKY_DONE, (byte)m_usDrawPos);
        }
        else
        {
            CData.fight.SendFreeDrawMsg((byte)m_usDrawPos);

            // 点击选择
            EventDispatcher.GameWorld.DispatchEvent("freeDrawStartSelect");
        }
	}

    /// <summary>
    /// 翻页 第一页，还是第二夜
    /// </summary>
    public void FlipCard(int page /*页面*/, bool bNeedShuffle = true)
    {
        // Once a card has completed its selection flip, FlipCard does nothing, so the chosen card
        // keeps its front up.
        if (m_bSelect)
        {
            return;
        }

        m_nPage = page;
        m_bTurnOver = false;
        m_bNeedShuffle = bNeedShuffle;

        m_tweenRotation.from = m_vector1;
        m_tweenRotation.to = m_vector2;

        // Cleared first so TurnPage is attached once; it stays attached for both halves, which is
        // how TurnPage runs again when the second half ends.
        m_tweenRotation.onFinished.Clear();
        m_tweenRotation.onFinished.Add(new EventDelegate(this.TurnPage));
        m_tweenRotation.ResetToBeginning();
        m_tweenRotation.PlayForward();

		// The scale tween plays forward during the first half, and TurnPage reverses it for the
		// second half.
		if (m_twScale != null)
		{
			m_twScale.ignoreTimeScale = true;
			m_twScale.ResetToBeginning();
			m_twScale.Play(true);
		}
    }
   
    /// <summary>
    /// 翻转页面
    /// </summary>
    private void TurnPage()
    {
        // Second call, after the second half: only the card flagged by ShowDrawSuccessSelectOne
        // becomes selected, shows its front effects and raises freeDrawFlipAll. Clearing
        // m_bClickOne makes this happen once.
        if (m_bTurnOver)
        {
			if (m_bClickOne)
			{
				m_bClickOne = false;
				m_bSelect = true;
				// 继续执行
				Utils.SetActiveSafety(m_goEffect2, true);
				Utils.SetActiveSafety(m_goEffect3, true);
				EventDispatcher.GameWorld.DispatchEvent("freeDrawFlipAll");
			}

            return;
        }

		if (m_twScale != null)
		{
			m_twScale.Play(false);
		}

        // Both pages turn from edge-on back to flat. Page 1 shows the front and page 2 the back;
        // any other page keeps the current face.
        m_tweenRotation.ResetToBeginning();

        // 目标加上从目标值反转
        if (m_nPage == 1)
        {
            m_tweenRotation.from = m_vector2;
            m_tweenRotation.to = m_vector1;

            Utils.SetActiveSafety(m_goFront,true);
            Utils.SetActiveSafety(m_goBack ,false);
        }
        else if (m_nPage == 2)
        {
            m_tweenRotation.from = m_vector2;
            m_tweenRotation.to = m_vector1;

            Utils.SetActiveSafety(m_goFront, false);
            Utils.SetActiveSafety(m_goBack, true);
        }
        m_tweenRotation.PlayForward();

        // Marks the first half done, so the next finish callback takes the branch above.
        m_bTurnOver = true;
    }
   
    /// <summary>
    /// 移动到中间去
    /// </summary>
    public void MoveToCenter()
    {
        // iTween calls Shuffle by name on this GameObject when the 0.2 s move to the center ends.
        iTween.MoveTo(gameObject, 
            iTween.Hash("position", m_posCenter, "islocal", true, "time", m_fMoveTime,
            "oncomplete", "Shuffle"));
    }

    /// <summary>
    /// 移动到之前的位置
    /// </summary>
    void MoveToBefore()
    {
        iTween.MoveTo(gameObject,
            iTween.Hash("position", m_posBefore, "islocal", true, "time", m_fMoveTime,
            "oncomplete", "MoveToBeforeFished"));

        // After this, a rotation that finishes no longer calls TurnPage.
        m_tweenRotation.onFinished.Clear();
        Utils.SetActiveSafety(m_goEffect1, true);
    }

    /// <summary>
    /// 洗牌
    /// </summary>
    void Shuffle()
    {
        // m_nShuffleNum counts hops already started. The check runs before each hop, so counts 0
        // through 14 each make one hop, and the sixteenth call sends the card back.
        if (m_nShuffleNum >= TOTAL_SHUFFLE_NUM)
        {
            this.MoveToBefore();
            return;
        }

        // Each hop keeps the center's y and z at 0 and varies only x.
        int nRandomX = m_nRan.Next(-SHUFFLE_RANDOM_X, SHUFFLE_RANDOM_X);
        iTween.MoveTo(gameObject,
            iTween.Hash("position", new Vector3(nRandomX, m_posCenter.y, 0), "islocal", true, "time", m_fShuffleTime,
            "oncomplete", "Shuffle"));

        m_nShuffleNum++;
    }

    public void HideBackEffect()
    {
        Utils.SetActiveSafety(m_goEffect1, false);
    }

    /// <summary>
    /// 移动到之前的位置完成
    /// </summary>
    void MoveToBeforeFished()
    {
        // Only the card whose slot equals the item count minus one clears the shuffle flag; with 8
        // items, that is slot 7.
        int nNum = CData.fight.GetFreeDrawShowItem().Count;
        if (m_usDrawPos == nNum-1)                                              // 最后一张
        {
            CData.fight.bFreeDrawShuffleing = false;
        }
    }
}
