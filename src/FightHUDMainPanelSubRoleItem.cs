/*
 * Drives one seat's slot in the fight HUD: its balances, match score and bullet count, cannon bet
 * with its lock icon, the operation menu, the PoChan prompt and a chat bubble. Awake binds child
 * widgets by path and registers twelve GameWorld event handlers, and OnDestroy removes the same
 * twelve. UpdateUI must run first to bind the item to a seat index, because every handler filters
 * on m_ucPos or on whether that seat is the local player's. The PoChan prompt is driven by a
 * timer: SyncMoney starts it when the displayed balance reaches zero, Update polls it, and
 * RunPoChan and CheckPoChan decide whether to show the prompt and when to stop. The bet buttons
 * change only the seat's UI bet and ask the server to apply it when the value is within the
 * player's unlocked limit.
 */
using UnityEngine;
using Network;
using MyExtensionMethod;

public class FightHUDMainPanelSubRoleItem : MonoBehaviour
{
    /// <summary>
    /// Format for the floating gain label; an amount of 150 becomes "+150".
    /// </summary>
    const string STR_ADD = "+{0}";
	
    GameObject          goContainer;
    GameObject          goWaitJoin;
    GameObject          goCannonChange;
    GameObject          goAutoFire;

	UILabel				lblMoney;
    UILabel             lblZS;
    UILabel             lblScore;
    UILabel             lblBullet;
    ExButton			btnPaoJian;
    ExButton			btnPaoJia;
    GameObject			goPoChan;
    UILabel				lblPaoBet;
	UIWidget			wdgLock;
    GameObject          goOpera;
    ExButton            btnOpera;
    ExButton            btnOperaChat;
    ExButton            btnOperaAuto;
    ExButton            btnOperaChange;
    ExButton            btnMsgBoard;
    UILabel             m_labelScore;
    GameObject			goPoChanTip;
    CTimeCountDown		lblPoChanTime; 
    UILabel				lblPoChanTip;
    FightHUDMainPanelSubRoleItemXinxi m_xinxi;
    GameObject          m_jiuJiJin;
    UILabel             m_labelAdd;
    TweenAlpha          m_taAdd;
    TweenPosition       m_tpAdd;
    
	/// <summary>
	/// Seat index shown by this item, set only by UpdateUI and compared with
	/// CData.fight.m_ucRoomTablePos everywhere to tell the local seat from the others; it stays 0
	/// until UpdateUI runs.
	/// </summary>
	byte				m_ucPos;

    //标记是否拥有扑蛋权限
    bool                m_bUseMoney = true;
    /// <summary>
    /// Shot ID saved when the balance reached zero; CheckPoChan acts only on a net sync that
    /// carries this same ID.
    /// </summary>
    ushort              m_usPoChanShotID = 0;

    /// <summary>
    /// Started in SyncMoney, polled every frame in Update, and cleared by RunPoChan or CheckPoChan.
    /// </summary>
    CTimer              m_timerPoChan = new CTimer();
    FightHUDMainPanelSubChat m_chat;

    void Awake()
    {
        // Container has to be found first, because most of the lookups below resolve under
        // goContainer.transform.
        Utils.AttachGameObjectByPath(ref goContainer, transform, "Container", false);
        Utils.AttachGameObjectByPath(ref goWaitJoin, transform, "WaitJoin", false);
        Utils.AttachGameObjectByPath(ref goCannonChange, goContainer.transform, "UI_PTQieHuan", false);
        // Hidden until a bet button replays it by switching it off and on again.
        Utils.SetActiveSafety(goCannonChange, false);
        Utils.AttachComponentByPath<UILabel>(ref lblMoney, goContainer.transform, "jb", false);
        Utils.AttachComponentByPath<UILabel>(ref lblZS, goContainer.transform, "zs", false);
        Utils.AttachComponentByPath<UILabel>(ref lblScore, goContainer.transform, "score", false);
        Utils.AttachComponentByPath<UILabel>(ref lblBullet, goContainer.transform, "bullet", false);
        Utils.AttachComponentByPath<ExButton>(ref btnPaoJian, goContainer.transform, "pao/btnJian", false);
        Utils.AttachComponentByPath<ExButton>(ref btnPaoJia, goContainer.transform, "pao/btnJia", false);
        Utils.AttachGameObjectByPath(ref goPoChan, goContainer.transform, "pao/pochan", false);
        Utils.AttachComponentByPath<UILabel>(ref lblPaoBet, goContainer.transform, "pao/bet/Value", false);
        Utils.AttachComponentByPath<UIWidget>(ref wdgLock, goContainer.transform, "pao/lock", false);
        // Hidden until UpdateBetValue decides whether the local seat's chosen bet is locked.
        Utils.SetActiveSafety(wdgLock, false);
        Utils.AttachComponentByPath<ExButton>(ref btnOpera, goContainer.transform, "btnOpera", false);
        Utils.AttachGameObjectByPath(ref goOpera, goContainer.transform, "opera", false);
        Utils.AttachComponentByPath<ExButton>(ref btnOperaChat, goContainer.transform, "opera/btnChat", false);
        Utils.AttachComponentByPath<ExButton>(ref btnOperaAuto, goContainer.transform, "opera/btnAuto", false);
        Utils.AttachComponentByPath<ExButton>(ref btnOperaChange, goContainer.transform, "opera/btnChange", false);
        Utils.AttachComponentByPath<ExButton>(ref btnMsgBoard, goContainer.transform, "opera/btnMsgBoard", false);
        Utils.AttachComponentByPath<UILabel>(ref m_labelScore, transform, "Container/LabelScore", false);
        Utils.AttachGameObjectByPath(ref goPoChanTip, goContainer.transform, "PoChan", false);
        Utils.AttachComponentByPath<CTimeCountDown>(ref lblPoChanTime, goContainer.transform, "PoChan/txtTime", false);
        Utils.AttachComponentByPath<UILabel>(ref lblPoChanTip, goContainer.transform, "PoChan/Tip", false);
        Utils.AttachGameObjectByPath(ref m_jiuJiJin, goContainer.transform, "PoChan/bg/UI_JiuJiJin", false);
        Utils.AttachComponentByPath<FightHUDMainPanelSubRoleItemXinxi>(ref m_xinxi, goContainer.transform, "XinXi", false);
        Utils.AttachGameObjectByPath(ref goAutoFire, goContainer.transform, "AutoFire", false);
        //这部分可能是新增的，暂时允许查找不到
        Utils.AttachComponentByPath<UILabel>(ref m_labelAdd, goContainer, "LabelAdd", false, false);
        Utils.AttachComponentByPath<TweenAlpha>(ref m_taAdd, goContainer, "LabelAdd", false, false);
        Utils.AttachComponentByPath<TweenPosition>(ref m_tpAdd, goContainer, "LabelAdd", false, false);
        // The three LabelAdd parts may be absent, so each is reset on its own; zero alpha and
        // disabled tweens keep the label invisible until AddMoneyAnimation starts both tweens.
        if (null != m_labelAdd)
        {
            m_labelAdd.alpha = 0f;
        }
        if (null != m_taAdd)
        {
            m_taAdd.enabled = false;
        }
        if (null != m_tpAdd)
        {
            m_tpAdd.enabled = false;
        }


        // The auto-fire marker and the m_jiuJiJin object start hidden; OnEventAutoShotChange and
        // OnSetJiuJiJinCountTime switch them on.
        Utils.SetActiveSafety(goAutoFire, false);
        Utils.SetActiveSafety(m_jiuJiJin, false);
        Utils.AttachComponentByPath<FightHUDMainPanelSubChat>(ref m_chat, goContainer.transform, "Chat", false);
        // The chat bubble stays hidden until SetChatData is called with this item's seat.
        Utils.SetActiveSafety(m_chat, false);
        // These bindings read .gameObject on buttons found above, so those buttons must exist at
        // their paths or Awake throws here.
        Utils.UIOnClick(btnPaoJian.gameObject, OnClickBtnPaoJian, true, ExButton.BtnType.Custom, "change_bet");
        Utils.UIOnClick(btnPaoJia.gameObject, OnClickBtnPaoJia, true, ExButton.BtnType.Custom, "change_bet");
        Utils.UIOnClick(btnOpera.gameObject, OnClickBtnOpera, true, ExButton.BtnType.ScaleButton);
        Utils.UIOnClick(btnOperaChat.gameObject, OnClickBtnOperaChat, true, ExButton.BtnType.ScaleButton);
        Utils.UIOnClick(btnOperaAuto.gameObject, OnClickBtnOperaAuto, true, ExButton.BtnType.ScaleButton);
        Utils.UIOnClick(btnMsgBoard.gameObject, OnClickBtnMsgBoard, true, ExButton.BtnType.ScaleButton);
        Utils.UIOnClick(btnOperaChange.gameObject, OnClickBtnOperaChange, true, ExButton.BtnType.Custom, "gunchange");
        // The PoChan tip is made clickable through its "bg" child, not through the root object.
        Utils.UIOnClick(goPoChanTip, "bg", OnClickBtnPoChanTip, true, ExButton.BtnType.ScaleButton);

        // Every item subscribes to every event whatever its seat, so each handler below filters by
        // seat itself.
        EventDispatcher.GameWorld.Regist("fightDataQueryShot", OnFightQueryShot);
        EventDispatcher.GameWorld.Regist("fightDataSyncShot", OnFightSyncShot);
        EventDispatcher.GameWorld.Regist("fightDataSyncShotFail", OnFightSyncShotFail);
        EventDispatcher.GameWorld.Regist("fightDataSyncShotNet", OnFightSyncShotNet);
        EventDispatcher.GameWorld.Regist("fightDataSyncMoneyForce", OnFightSyncMoney);
        EventDispatcher.GameWorld.Regist("fightDataSyncZS", OnFightSyncZS);
        EventDispatcher.GameWorld.Regist("dailyPaymentDataUpdate", OnSetJiuJiJinCountTime);
        EventDispatcher.GameWorld.Regist("dailyPaymentReceiveBack", OnDailyPaymentReceiveBack);
        EventDispatcher.GameWorld.Regist("event_gun_unlock_success", OnEventGunUnlockSuccess);
        EventDispatcher.GameWorld.Regist("strFightDataAutoShotChange", OnEventAutoShotChange);
        EventDispatcher.GameWorld.Regist("event_sign_up_all_people_match_success", OnEventAllPeopleSignUpSuccess);
        EventDispatcher.GameWorld.Regist("event_sign_up_big_reward_match_success", OnEventGrandPrixSignUpSuccess);
    }

    void OnDestroy()
    {
        // Removes exactly the pairs registered in Awake, so a destroyed item stops receiving
        // events.
        EventDispatcher.GameWorld.UnRegist("fightDataQueryShot", OnFightQueryShot);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncShot", OnFightSyncShot);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncShotFail", OnFightSyncShotFail);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncShotNet", OnFightSyncShotNet);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncMoneyForce", OnFightSyncMoney);
        EventDispatcher.GameWorld.UnRegist("fightDataSyncZS", OnFightSyncZS);
        EventDispatcher.GameWorld.UnRegist("dailyPaymentDataUpdate", OnSetJiuJiJinCountTime);
        EventDispatcher.GameWorld.UnRegist("dailyPaymentReceiveBack", OnDailyPaymentReceiveBack);
        EventDispatcher.GameWorld.UnRegist("event_gun_unlock_success", OnEventGunUnlockSuccess);
        EventDispatcher.GameWorld.UnRegist("strFightDataAutoShotChange", OnEventAutoShotChange);
        EventDispatcher.GameWorld.UnRegist("event_sign_up_all_people_match_success", OnEventAllPeopleSignUpSuccess);
        EventDispatcher.GameWorld.UnRegist("event_sign_up_big_reward_match_success", OnEventGrandPrixSignUpSuccess);
    }

	void Update()
	{
        // Lets RunPoChan re-check the balance once the timeout set in SyncMoney has passed.
        if(m_timerPoChan.TimeOver())
        {
            Debug.Log("PoChan TimeOver RunPochan");
            RunPoChan();
        }
	}
	
	/// <summary>
	/// Binds this item to a seat and redraws it: it hides the content for an empty seat, and
	/// otherwise fills balances and bet, picks the visible counters by room type, and shows the
	/// PoChan button when the real balance is zero.
	/// </summary>
	public void UpdateUI(byte ucPos)
	{
		// An out-of-range position returns before m_ucPos is assigned, so the item keeps its
		// previous seat.
		if(Utils.IntIsBetween(ucPos, 0, 3) == false)
			return;
		
		m_ucPos = ucPos;
		
		CFightRoleData roleInfo = CData.fight.GetFightRoleByPos(ucPos);
		
		// No role at this seat means an empty chair, so only the wait-to-join placeholder is
		// shown.
		if(roleInfo == null)
		{
			Utils.SetActiveSafety(goContainer, false);
			Utils.SetActiveSafety(goWaitJoin, true);
            Utils.SetActiveSafety(m_labelScore, false);
			return;
		}
		
		Utils.SetActiveSafety(goContainer, true);
		Utils.SetActiveSafety(goWaitJoin, false);
		Utils.SetActiveSafety(goOpera, false);
        // Only the local player's seat gets bet buttons; other seats show their bet read-only.
        Utils.SetActiveSafety(btnPaoJian, m_ucPos == CData.fight.m_ucRoomTablePos);
        Utils.SetActiveSafety(btnPaoJia, m_ucPos == CData.fight.m_ucRoomTablePos);
        Utils.SetActiveSafety(goPoChan, false);
        Utils.SetActiveSafety(goPoChanTip, false);
        Utils.SetActiveSafety(lblPoChanTip, false);
        // Writes the role's confirmed gold back as the displayed balance, which is the value
        // SyncMoney and RunPoChan read later through GetFightRoleMoneyByPos.
        CData.fight.SetFightRoleMoneyByPos(ucPos, roleInfo.unGoldNum);
        lblMoney.text = roleInfo.unGoldNum.ToString();
        lblZS.text = roleInfo.unSecondMoney.ToString();
        // unBetValueUI is the bet on screen; it is reset here to the confirmed unBetValue, while
        // the bet buttons change only this UI copy.
        roleInfo.unBetValueUI = roleInfo.unBetValue;
		UpdateBetValue();
        CommonDefine.ROOM_TYPE eRoomType = CData.fight.GetRoomType();
        // Room type decides which counters appear; m_bUseMoney set false here makes CheckPoChan
        // and RunPoChan skip all PoChan handling.
        switch (eRoomType)
        {
            case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
                m_bUseMoney = false;
                Utils.SetActiveSafety(lblMoney, false);
                Utils.SetActiveSafety(lblZS, false);
                Utils.SetActiveSafety(lblScore, true);
                Utils.SetActiveSafety(lblBullet, true);
                Utils.SetActiveSafety(m_labelScore, false);
                break;
            case CommonDefine.ROOM_TYPE.ROOM_MATCH:
                m_bUseMoney = true;
                Utils.SetActiveSafety(lblMoney, true);
                Utils.SetActiveSafety(lblZS, true);
                Utils.SetActiveSafety(lblScore, false);
                Utils.SetActiveSafety(lblBullet, false);
                Utils.SetActiveSafety(m_labelScore, true);
                break;
            // All-people matches are the only case that shows both score labels together with the
            // bullet counter.
            case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
                m_bUseMoney = false;
                Utils.SetActiveSafety(lblMoney, false);
                Utils.SetActiveSafety(lblZS, false);
                Utils.SetActiveSafety(lblScore, true);
                Utils.SetActiveSafety(lblBullet, true);
                Utils.SetActiveSafety(m_labelScore, true);
                break;
            default:
                m_bUseMoney = true;
                Utils.SetActiveSafety(lblMoney, true);
                Utils.SetActiveSafety(lblZS, true);
                Utils.SetActiveSafety(lblScore, false);
                Utils.SetActiveSafety(lblBullet, false);
                Utils.SetActiveSafety(m_labelScore, false);
                break;
        }
        // Both helpers return early on inactive labels, so they must run after the switch has set
        // visibility.
        UpdateMatchScore();
        UpdateMatchBullet();
        //查询当前炮座是否为被动扑蛋状态，如果是则需要显示扑蛋按钮
        uint unRealGoldNum = CData.fight.GetFightRoleRealMoneyByPos(m_ucPos);
        // A real balance of zero shows the PoChan button at once, without waiting for the timer.
        if (unRealGoldNum == 0)
        {
            Utils.SetActiveSafety(goPoChan, true);
        }
        else
        {
            Utils.SetActiveSafety(goPoChan, false);
        }
	}
	
	/// <summary>
	/// Re-copies the confirmed bet into the UI bet and redraws, discarding any unconfirmed button
	/// selection.
	/// </summary>
	public void ChangeBet()
	{
		if(Utils.IntIsBetween(m_ucPos, 0, 3) == false)
			return;
		CFightRoleData roleInfo = CData.fight.GetFightRoleByPos(m_ucPos);
		if(roleInfo != null)
		{
            roleInfo.unBetValueUI = roleInfo.unBetValue;
            UpdateBetValue();
		}
	}
	
	public void AddMoney(uint nGoldNumDiff)
	{
	}
	
	/// <summary>
	/// Refreshes the money label from the displayed balance; at zero it records the shot ID and
	/// starts the PoChan timer, and above zero it hides both PoChan widgets.
	/// </summary>
	public void SyncMoney(ushort usShotID)
	{
        CFightRoleData roleInfo = CData.fight.GetFightRoleByPos(m_ucPos);
        if (roleInfo == null)
        {
            return;
        }
        uint unGoldNum = CData.fight.GetFightRoleMoneyByPos(m_ucPos);
        lblMoney.text = unGoldNum.ToString();
        Debug.Log("syncMoney ShootID " + usShotID + " pos " + m_ucPos + " goldNum " + unGoldNum + " RaalGold " + roleInfo.unGoldNum + " strName " + roleInfo.strName + " userID " + roleInfo.unUserID);

        //查询到炮弹之后，判断是否需要开启计时器检测玩家炮弹是否减少
        if (unGoldNum <= 0)//判断玩家炮弹是否减少到0
        {
            //需要进行扑蛋判断
            m_usPoChanShotID = usShotID;
            m_timerPoChan.Startup(CConfig.Config.GetPoChanCheckTimeOut());
            Debug.Log("syncMoney PoChan Timer Start ShootID " + usShotID + " pos " + m_ucPos + " goldNum " + unGoldNum + " RaalGold " + roleInfo.unGoldNum + " strName " + roleInfo.strName + " userID " + roleInfo.unUserID);
        }
        if (unGoldNum > 0)
        {
            Utils.SetActiveSafety(goPoChan, false);
            Utils.SetActiveSafety(goPoChanTip, false);
        }
    }
	
	public void DelMoney(uint usBetValue, uint unBetRate, ushort usShotID)
	{
	}

    /// <summary>
    /// Plays the "+N" floating label only for the local seat and only if all three LabelAdd parts
    /// were found; any missing part makes it a no-op.
    /// </summary>
    private void AddMoneyAnimation(uint unGoldNum)
    {
        if (null == m_labelAdd || null == m_taAdd || null == m_tpAdd || m_ucPos != CData.fight.m_ucRoomTablePos)
        {
            return;
        }
        m_labelAdd.text = string.Format(STR_ADD, unGoldNum);
        Utils.StartUITween(m_taAdd, null, true, true, false);
        Utils.StartUITween(m_tpAdd, null, true, true, false);
    }

    /// <summary>
    /// Runs on a net sync and acts only in rooms that use money and when the shot ID matches the
    /// one saved by SyncMoney.
    /// </summary>
    private void CheckPoChan(ushort usShotID)
    {
        Debug.Log("CheckPoChan shootID" + usShotID + " m_ucPos " + m_ucPos + "room pos" + CData.fight.m_ucRoomTablePos);
        //查询扑蛋是否成功
        if (m_bUseMoney == true
            && usShotID == m_usPoChanShotID)
        {
            // The prompt is evaluated at once instead of waiting for the timer.
            RunPoChan();
            uint unRealGoldNum = CData.fight.GetFightRoleRealMoneyByPos(m_ucPos);
            Debug.Log("GetFightRoleRealMoneyByPos return" + unRealGoldNum);
            //关闭计时器，停止轮询
            if(unRealGoldNum <= 0)
            {
                // With a real balance of zero the polling stops; otherwise the timer is left as
                // RunPoChan left it.
                m_timerPoChan.Clear();
            }
        }
    }

    /// <summary>
    /// Shows the PoChan button once the displayed balance is zero, or returns and keeps waiting.
    /// </summary>
    private void RunPoChan()
    {
        uint unGoldNum = CData.fight.GetFightRoleMoneyByPos(m_ucPos);
        uint unRealGoldNum = CData.fight.GetFightRoleRealMoneyByPos(m_ucPos);
        CFightRoleData roleInfo = CData.fight.GetFightRoleByPos(m_ucPos);
        // A vanished role stops the polling, since there is no seat left to check.
        if (roleInfo == null)
        {
            m_timerPoChan.Clear();
            return;
        }
        Debug.Log("RunPochan goldNum " + unGoldNum + " unRealGoldNum " + unRealGoldNum + " active " + goPoChan.activeSelf + " strName " + roleInfo.strName + " userID" + roleInfo.unUserID);
        //如果此时炮座上还没有领取到炮弹则继续等待的炮弹的领取
        if (unGoldNum > 0 || goPoChan.activeSelf == true)
        {
            return;
        }
        //原来的查询时间已结束，下面需要根据炮弹情况来判断是否开启扑蛋功能
        m_timerPoChan.Clear();
        if (m_bUseMoney == true)
        {
            Debug.Log("RunPochan do the job");
            Utils.SetActiveSafety(goPoChan, true);
            // The scale-in pop, from 3x down to normal over 0.4 seconds, is skipped while an
            // iTween component is still on the object, so animations do not stack.
            if (goPoChan.transform.GetComponent<iTween>() == null)
            {
                goPoChan.ScaleFrom(new Vector3(3, 3, 3)).Time(0.4f).EaseType(iTween.EaseType.easeInOutBack).Play();
            }
            if (m_ucPos == CData.fight.m_ucRoomTablePos)
            {
                Utils.SetActiveSafety(goPoChanTip, true);
            }
            // The tip text stays hidden here; OnSetJiuJiJinCountTime shows it when daily payment
            // data arrives.
            Utils.SetActiveSafety(lblPoChanTip, false);

            //线上发现有玩家有炮弹但是显示了可以领取九块九的按钮和倒计时，所以调用消息获取最新的炮弹数量，来确认玩家是否需要领取九块九
            if (m_ucPos == CData.fight.m_ucRoomTablePos)
            {
                CData.playerInfo.CalculateDailyPaymentData(false);
            }

        }
    }

    /// <summary>
    /// Skips rooms that hide the bullet label. The local seat reads the shared nMatchShoot counter,
    /// and other seats read their role's usMatchGunNum.
    /// </summary>
    void UpdateMatchBullet()
    {
        if (!lblBullet.gameObject.activeSelf)
        {
            return;
        }
        CFightRoleData roleInfo = CData.fight.GetFightRoleByPos(m_ucPos);
        if (roleInfo == null)
        {
            return;
        }
        if (m_ucPos == CData.fight.m_ucRoomTablePos)
        {
            lblBullet.text = CData.fight.nMatchShoot.ToString();
        }
        else
        {
            lblBullet.text = roleInfo.usMatchGunNum.ToString();
        }
    }

	/// <summary>
	/// Shows the UI bet and, for the local seat only, shows the lock when it exceeds the player's
	/// unlocked unGunBetValue; with an unlock of 50, a UI bet of 100 shows the lock and 50 hides
	/// it.
	/// </summary>
	void UpdateBetValue()
	{
		CFightRoleData roleInfo = CData.fight.GetFightRoleByPos(m_ucPos);
		
		if(roleInfo == null)
			return;
		
		if(m_ucPos == CData.fight.m_ucRoomTablePos)	//只有自己才有锁
		{
            Utils.SetActiveSafety(wdgLock, CData.playerInfo.unGunBetValue < roleInfo.unBetValueUI);
		}
		else
		{
			Utils.SetActiveSafety(wdgLock, false);
		}
		
        lblPaoBet.text = roleInfo.unBetValueUI.ToString();
	}

    /// <summary>
    /// Writes usMatchPoint to both score labels when either one is active; it returns when both are
    /// hidden or the seat is empty.
    /// </summary>
    void UpdateMatchScore()
    {
        if (!m_labelScore.gameObject.activeSelf && !lblScore.gameObject.activeSelf)
        {
            return;
        }
        CFightRoleData roleInfo = CData.fight.GetFightRoleByPos(m_ucPos);
        if (roleInfo == null)
        {
            return;
        }

        m_labelScore.text = roleInfo.usMatchPoint.ToString();
        lblScore.text = roleInfo.usMatchPoint.ToString();
    }
	#region OnClick
	/// <summary>
	/// On the local seat, it toggles the operation menu when IsFunOpen(10010) is true and always
	/// turns auto-shot off. On another seat, it opens that player's info view instead.
	/// </summary>
	void OnClickBtnOpera(GameObject go)
	{
        if (m_ucPos == CData.fight.m_ucRoomTablePos)
        {
            if (CConfig.Config.IsFunOpen(10010))
            {
                Utils.SetActiveSafety(goOpera, !goOpera.gameObject.activeSelf);
            }

            //取消自动攻击按钮，点击界面任意一个按钮的时候停止自动攻击
            CData.fight.SetAutoShot(false);
        }
        else
        {
            m_xinxi.UpdateUI(m_ucPos); ;
        }
    }
	
	void OnClickBtnOperaChat(GameObject go)
    {
        CUIPanelContral.ShowChatPanel();
		Utils.SetActiveSafety(goOpera, false);
    }

    /// <summary>
    /// Auto-shot can be toggled only with a month card; without one, a tip is shown and the menu
    /// stays open.
    /// </summary>
    void OnClickBtnOperaAuto(GameObject go)
    {
        if (CData.playerInfo.IsHaveMonthCard == false)
        {
            CUIPanelContral.ShowTipByKey("strAutoOpenFire");
            return;
        }
        CData.fight.SetAutoShot(!CData.fight.IsAutoShot());
		Utils.SetActiveSafety(goOpera, false);
    }

    void OnClickBtnMsgBoard(UnityEngine.GameObject go)
    {
		CUIPanelContral.ShowMessageBoardPanel();
    }
	
	void OnClickBtnOperaChange(GameObject go)
    {
		CUIPanelContral.ShowChangeGunPanel();
		Utils.SetActiveSafety(goOpera, false);
    }
    #endregion
    /// <summary>
    /// False while any of the three gun lock states is active; the bet buttons use it to decide how
    /// to wrap past the player's unlocked bet.
    /// </summary>
    bool IsShowUnLockBetValue()
    {
        if(CData.fight.IsInGunStatueLock() 
            || CData.fight.IsInGunStatueLockDoubleShot() 
            || CData.fight.IsInGunStatueLockTribleShot())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The result is discarded; in fixed-bet rooms this call only shows the "can't change bet" tip
    /// on start.
    /// </summary>
    void Start()
    {
        RoomTypeManage(true);
    }

    bool CheckCanChangeGunBet(bool bJia)
    {
        Debug.Log("CData.fight.GetRoomType()" + CData.fight.GetRoomType());
        return RoomTypeManage(bJia);
    }

    /// <summary>
    /// Decides whether the local player may change bet, with bJia true for raising. Ordinary rooms
    /// refuse only a decrease at the room's nFightBatteryMin. Match rooms refuse everything when
    /// the unlocked bet is at or below nSwitchMinRate, refuse a raise once the UI bet reaches the
    /// unlocked bet, and refuse a decrease at or below nSwitchMinRate. Fixed-bet rooms always
    /// refuse with a tip, and other rooms always allow.
    /// </summary>
    public  bool RoomTypeManage(bool bJia)
    {
        switch (CData.fight.GetRoomType())
        {
            case CommonDefine.ROOM_TYPE.ROOM_XINSHOU:
            case CommonDefine.ROOM_TYPE.ROOM_CHUJI:
            case CommonDefine.ROOM_TYPE.ROOM_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_ZHANGYU:
            case CommonDefine.ROOM_TYPE.ROOM_YINGLONG:
                {
                    CFightRoleData roleInfo = CData.fight.GetSelfFightRole();
                    if (roleInfo == null)
                    {
                        return false;
                    }
                    CXMLRoomUnitConfig roomConfig = CConfig.XMLRoom.GetRoomByType((int)CData.fight.GetRoomType());
                    // Compares the confirmed unBetValue, not the UI bet; with a minimum of 10 and
                    // a bet of 10, a decrease is refused and a raise allowed.
                    if (roleInfo.unBetValue == roomConfig.nFightBatteryMin && !bJia)
                    {
                        return false;
                    }
                    return true;
                }
            case CommonDefine.ROOM_TYPE.ROOM_MATCH:
                {
                    CFightRoleData roleInfo = CData.fight.GetSelfFightRole();
                    if (roleInfo == null)
                    {
                        return false;
                    }
                    if (Singleton<CPlayerInfoData>.singleton.unGunBetValue <= CConfig.XMLGrandPrix.nSwitchMinRate)
                    {
                        CUIPanelContral.ShowTipByKey("str_fight_can_not_change_bet_dajiang", CConfig.XMLGrandPrix.nSwitchMinRate);
                        return false;
                    }

                    if (bJia)
                    {
                        // With an unlocked bet of 500 and a UI bet of 500, a raise is refused
                        // without any tip.
                        if (roleInfo.unBetValueUI >= Singleton<CPlayerInfoData>.singleton.unGunBetValue)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (roleInfo.unBetValueUI <= CConfig.XMLGrandPrix.nSwitchMinRate)
                        {
                            CUIPanelContral.ShowTipByKey("str_fight_can_not_change_bet_dajiang", CConfig.XMLGrandPrix.nSwitchMinRate);
                            return false;
                        }
                    }
                    return true;
                }

            //全民大赛房间以及快速开赛炮座默认初始化，其他档次不再支持炮座调整了
            case CommonDefine.ROOM_TYPE.ROOM_ALL_PEOPLE_MATCH:
            case CommonDefine.ROOM_TYPE.ROOM_FAST_BEGIN:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_GAOJI:
            case CommonDefine.ROOM_TYPE.ROOM_8_FAST_MATCH_JINGYING:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_CHUJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_ZHONGJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_GAOJI:
            case CommonDefine.ROOM_TYPE.ROOM_40_FAST_MATCH_JINGYING:
                {
                    CUIPanelContral.ShowTipByKey("str_fight_can_not_change_bet");
                    CXMLRoomUnitConfig roomConfig = CConfig.XMLRoom.GetRoomByType((int)CData.fight.GetRoomType());

                    return false;
                }
            default:
                {
                    return true;
                }
        }
    }
    /// <summary>
    /// Steps the UI bet down to the lower neighbour from GetGunBetRegion, where 0 counts as none,
    /// and wraps around at the bottom. When unlocked values may show, the wrap target is the upper
    /// neighbour of unGunBetValue, or unGunBetValue itself when it has none; otherwise the target
    /// is unGunBetValue.
    /// </summary>
    void OnClickBtnPaoJian(GameObject go)
    {
        CFightRoleData roleInfo = CData.fight.GetSelfFightRole();
        if (roleInfo == null)
        {
            return;
        }

        if (CheckCanChangeGunBet(false) == false)
        {
            return;
        }

        int nBetValueMin = 0, nBetValueMax = 0;
        CData.playerInfo.GetGunBetRegion((int)roleInfo.unBetValueUI, ref nBetValueMin, ref nBetValueMax);
        int nResult = 0;
        if (nBetValueMin == 0)
        {
            if (IsShowUnLockBetValue())
            {
                CData.playerInfo.GetGunBetRegion((int)CData.playerInfo.unGunBetValue, ref nBetValueMin, ref nBetValueMax);
                if (nBetValueMax == 0)
                {
                    nResult = (int)CData.playerInfo.unGunBetValue;
                }
                else
                {
                    nResult = nBetValueMax;
                }
            }
            else
            {
                nResult = (int)CData.playerInfo.unGunBetValue;
            }
        }
        else
        {
            nResult = nBetValueMin;
        }
        roleInfo.unBetValueUI = (uint)nResult;

        UpdateBetValue();
        // Switching the effect off and on re-activates it, so it replays on every press.
        Utils.SetActiveSafety(goCannonChange, false);
        Utils.SetActiveSafety(goCannonChange, true);
        EventDispatcher.GameWorld.DispatchEvent("strFightDataSelfChangeBet");
        // Only values within the unlocked bet go to the server; a higher pick stays on screen with
        // the lock.
        if (roleInfo.unBetValueUI <= CData.playerInfo.unGunBetValue)
        {
            CData.fight.QueryChangeBet(roleInfo.unBetValueUI);
        }
     }
    /// <summary>
    /// Steps the UI bet up to the upper neighbour, wrapping to XMLBatteryUp's minimum when there is
    /// none. With an unlocked bet of 50 and a UI bet of 50 whose upper neighbour is 100, the UI bet
    /// becomes 100 with the lock shown and no query sent. The next press sees 100 &gt; 50 and wraps
    /// to the room's minimum shooting bet.
    /// </summary>
    void OnClickBtnPaoJia(GameObject go)
    {
        CFightRoleData roleInfo = CData.fight.GetSelfFightRole();
        if (roleInfo == null)
        {
            return;
        }
        if (CheckCanChangeGunBet(true) == false)
        {
            return;
        }
        int nBetValueMin = 0, nBetValueMax = 0;
        CData.playerInfo.GetGunBetRegion((int)roleInfo.unBetValueUI, ref nBetValueMin, ref nBetValueMax);
        int nResult = 0;
        if (nBetValueMax == 0)
        {
            nResult = CConfig.XMLBatteryUp.GetMinBet();
        }
        else
        {
            if (IsShowUnLockBetValue() == false)
            {
                // While a lock state is active, a neighbour above the unlocked bet is never shown;
                // the selection wraps to the room minimum.
                if (nBetValueMax > CData.playerInfo.unGunBetValue)
                {
                    nResult = Singleton<CFightData>.singleton.GetRoomShootMinBet();
                }
                else
                {
                    nResult = nBetValueMax;
                }
            }
            else
            {
                if (roleInfo.unBetValueUI > CData.playerInfo.unGunBetValue)
                {
                    nResult = Singleton<CFightData>.singleton.GetRoomShootMinBet();
                }
                else
                {
                    nResult = nBetValueMax;
                }
            }
        }
        roleInfo.unBetValueUI = (uint)nResult;

        UpdateBetValue();
        Utils.SetActiveSafety(goCannonChange, false);
        Utils.SetActiveSafety(goCannonChange, true);
        EventDispatcher.GameWorld.DispatchEvent("strFightDataSelfChangeBet");
        if (roleInfo.unBetValueUI <= CData.playerInfo.unGunBetValue)
        {
            CData.fight.QueryChangeBet(roleInfo.unBetValueUI);
        }
    }

    /// <summary>
    /// Handles a click on the PoChan tip by daily payment status. Refusal statuses open a
    /// one-button confirm with their text; Normal claims the payment; Unknown does nothing.
    /// </summary>
    void OnClickBtnPoChanTip(GameObject go)
    {
        CPlayerInfoData.DailyPaymentData data = CData.playerInfo.dailyPaymentData;
        if (data.status == CPlayerInfoData.DailyPaymentStatus.GoldTooMuch)
        {
            string strContent = CConfig.CString.GetStr("daily_payment_gold_too_much");
            CUIPanelContral.ShowCommonConfirmPanel(1, strContent);
        }
        else if (data.status == CPlayerInfoData.DailyPaymentStatus.InsufficientLevel)
        {
            string strContent = CConfig.CString.GetStr("daily_payment_insufficient_level");
            CUIPanelContral.ShowCommonConfirmPanel(1, strContent);
        }
        else if (data.status == CPlayerInfoData.DailyPaymentStatus.NotTimes)
        {
            string strContent = CConfig.CString.GetStr("daily_payment_not_times");
            CUIPanelContral.ShowCommonConfirmPanel(1, strContent);
        }
        else if (data.status == CPlayerInfoData.DailyPaymentStatus.Normal)
        {
            CData.playerInfo.ReceiveDailyPayment();
            
            //领取后要重新查询玩家当前档次是否可用,默认初始化9元炮，避免客户端显示的炮与服务器的不一致
            CFightRoleData roleInfo = CData.fight.GetSelfFightRole();
            // After claiming, the UI bet is reset to the room's minimum shooting bet and sent to
            // the server, so the shown cannon matches the server's.
            roleInfo.unBetValueUI = (uint)Singleton<CFightData>.singleton.GetRoomShootMinBet();
            UpdateBetValue();
            CData.fight.QueryChangeBet(roleInfo.unBetValueUI);
        }
        else if (data.status == CPlayerInfoData.DailyPaymentStatus.TooEarly)
        {
            string strContent = CConfig.CString.GetStr("daily_payment_too_early");
            CUIPanelContral.ShowCommonConfirmPanel(1, strContent);
        }
        else if (data.status == CPlayerInfoData.DailyPaymentStatus.Unknown)
        {

        }
    }
	
	#region OnFightEvent
	/// <summary>
	/// Parameters are bet value, shot ID and bet rate in that order; only the local seat's item
	/// reacts and refreshes its bullet counter.
	/// </summary>
	object OnFightQueryShot(params object[] objs)
	{
        uint usBetValue = EventDispatcher.GetParamValue<uint>(0, objs);

        ushort usShotID = EventDispatcher.GetParamValue<ushort>(1,objs);
		uint unBetRate = EventDispatcher.GetParamValue<uint>(2,objs);
        if (m_ucPos == CData.fight.m_ucRoomTablePos)
        {
            DelMoney(usBetValue, unBetRate, usShotID);
            UpdateMatchBullet();
        }
		return null;
	}
	
	/// <summary>
	/// Ignores shots from other seats, then re-reads this seat's balance through SyncMoney, which
	/// may start the PoChan timer.
	/// </summary>
	object OnFightSyncShot(params object[] objs)
	{
        stShot pMsg = EventDispatcher.GetParamValue<stShot>(0,objs);
        if (pMsg == null)
		{
			return null;
		}
        if (pMsg.ucPos != m_ucPos)
		{
			return null;
		}
        CFightRoleData roleInfo = CData.fight.GetFightRoleByPos(m_ucPos);
        uint unGoldNum = CData.fight.GetFightRoleMoneyByPos(m_ucPos);

        if (pMsg != null && pMsg.ucPos == m_ucPos)
        {
            SyncMoney(pMsg.usShotID);
        }
        if (roleInfo == null)
        {
            return null;
        }
        DelMoney(pMsg.usBetValue, pMsg.unBetRate, pMsg.usShotID);
		return null;
	}
	
	/// <summary>
	/// The message's own seat is not checked; only the item for the local seat resyncs money with
	/// the failed shot's ID.
	/// </summary>
	object OnFightSyncShotFail(params object[] objs)
	{
        stShotFail pMsg = EventDispatcher.GetParamValue<stShotFail>(0, objs);
        if (pMsg == null)
        {
            return null;
        }
        CFightRoleData roleInfo = CData.fight.GetFightRoleByPos(m_ucPos);
        if (m_ucPos == CData.fight.m_ucRoomTablePos)
        {
            SyncMoney(pMsg.usShotID);
        }
        if (roleInfo == null)
        {
            return null;
        }

        if (pMsg.unBetRate > 1)
        {
            AddMoney(pMsg.usBetValue);
        }
        else
        {
            AddMoney(pMsg.usBetValue);
        }

		return null;
	}
	
	/// <summary>
	/// A net sync for this seat refreshes score, bullets and money before CheckPoChan. If this shot
	/// left the balance at zero, SyncMoney has just saved its ID, so CheckPoChan matches and runs
	/// RunPoChan at once.
	/// </summary>
	object OnFightSyncShotNet(params object[] objs)
	{
        stShotNet pMsg = EventDispatcher.GetParamValue<stShotNet>(0,objs);
        if (pMsg != null && pMsg.ucPos == m_ucPos)
        {
            UpdateMatchScore();
            UpdateMatchBullet();
            SyncMoney(pMsg.usShotID);
            //开始全部炮弹扣完的扑蛋检测
            CheckPoChan(pMsg.usShotID);
        }
        return null;
	}
	
	/// <summary>
	/// A forced money update for this seat refreshes the label and hides the PoChan widgets when
	/// the balance is positive; a zero balance does not start the timer here.
	/// </summary>
	object OnFightSyncMoney(params object[] objs)
	{
        byte ucPos = EventDispatcher.GetParamValue<byte>(0,objs);
		
        if (m_ucPos != ucPos)
		{
			return null;
		}
		
        uint unGoldNum = CData.fight.GetFightRoleMoneyByPos(m_ucPos);

        lblMoney.text = unGoldNum.ToString();
        if (unGoldNum > 0)
        {
            Utils.SetActiveSafety(goPoChan, false);
            Utils.SetActiveSafety(goPoChanTip, false);
        }
		return null;
	}

    /// <summary>
    /// Refreshes this seat's ZS label from the role's unSecondMoney; an empty seat leaves the label
    /// unchanged.
    /// </summary>
    object OnFightSyncZS(params object[] objs)
    {
        byte ucPos = EventDispatcher.GetParamValue<byte>(0, objs);
        if (m_ucPos != ucPos)
        {
            return null;
        }
        CFightRoleData roleInfo = CData.fight.GetFightRoleByPos(m_ucPos);
        if (roleInfo != null)
        {
            lblZS.text = roleInfo.unSecondMoney.ToString();
        }
        return null;
    }
	#endregion

    /// <summary>
    /// Only the local seat reacts. The countdown is always set from receiveTimeSpan; Normal shows
    /// the award text and m_jiuJiJin, NotTimes shows its text without m_jiuJiJin, and other
    /// statuses hide both.
    /// </summary>
    object OnSetJiuJiJinCountTime(params object[] objs)
    {
        if (m_ucPos != CData.fight.m_ucRoomTablePos)
        {
            return null;
        }

        CPlayerInfoData.DailyPaymentData data = CData.playerInfo.dailyPaymentData;

        lblPoChanTime.SetValue(data.receiveTimeSpan);
        
        if (data.status == CPlayerInfoData.DailyPaymentStatus.Normal)
        {
            lblPoChanTip.text = CConfig.CString.GetStr("daily_payment_award");
            Utils.SetActiveSafety(lblPoChanTip, true);
            Utils.SetActiveSafety(m_jiuJiJin, true);
        }
        else if (data.status == CPlayerInfoData.DailyPaymentStatus.NotTimes)
        {
            lblPoChanTip.text = CConfig.CString.GetStr("daily_payment_not_times");
            Utils.SetActiveSafety(lblPoChanTip, true);
            Utils.SetActiveSafety(m_jiuJiJin, false);
        }
        else
        {
            Utils.SetActiveSafety(m_jiuJiJin, false);
            Utils.SetActiveSafety(lblPoChanTip, false);
        }

        return null;
    }

    /// <summary>
    /// Once the claim returns, the local seat's PoChan button and tip are hidden.
    /// </summary>
    object OnDailyPaymentReceiveBack(params object[] objs)
    {
        if (m_ucPos != CData.fight.m_ucRoomTablePos)
        {
            return null;
        }

        Utils.SetActiveSafety(goPoChan, false);
        Utils.SetActiveSafety(goPoChanTip, false);
        return null;
    }

    /// <summary>
    /// When the local seat unlocks a gun, it immediately asks the server to switch to the bet
    /// carried in the message.
    /// </summary>
    object OnEventGunUnlockSuccess(params object[] objs)
    {
        stNextUnlockBet msg = EventDispatcher.GetParamValue<stNextUnlockBet>(0, objs);
        if (msg != null
            && msg.ucPos == m_ucPos
            && msg.ucPos == CData.fight.m_ucRoomTablePos)
        {
            CData.fight.QueryChangeBet(msg.usCurBetValue);
        }
        return null;
    }

    object OnEventAutoShotChange(params object[] objs)
    {
        if (m_ucPos != CData.fight.m_ucRoomTablePos)
        {
            return null;
        }
        // The marker is shown while either auto mode is on, including auto-shot with lock.
        Utils.SetActiveSafety(goAutoFire, CData.fight.IsAutoShot() || CData.fight.IsAutoShotWithLock());
        return null;
    }

    /// <summary>
    /// A sign-up for this seat refreshes the match counters, which return early when their labels
    /// are hidden.
    /// </summary>
    object OnEventAllPeopleSignUpSuccess(params object[] objs)
    {
        stAllPeopleMatchSignUp msg = EventDispatcher.GetParamValue<stAllPeopleMatchSignUp>(0, objs);
        if (msg != null && m_ucPos == msg.ucPos)
        {
            UpdateMatchScore();
            UpdateMatchBullet();
        }
        return null;
    }

    object OnEventGrandPrixSignUpSuccess(params object[] objs)
    {
        stMatchSignUp msg = EventDispatcher.GetParamValue<stMatchSignUp>(0, objs);
        if (msg != null && m_ucPos == msg.ucPos)
        {
            UpdateMatchScore();
            UpdateMatchBullet();
        }
        return null;
    }

    /// <summary>
    /// A message for another seat hides the bubble; otherwise the bubble shows either the text or
    /// the emoticon, depending on bContent.
    /// </summary>
    public void SetChatData(bool bContent, int ucPos, string strChatContent = "", int nEmoticonID = 0)
    {
        if (ucPos != m_ucPos)
        {
            Utils.SetActiveSafety(m_chat, false);
            return;
        }

        Utils.SetActiveSafety(m_chat, true);
        if (bContent)
        {
            m_chat.SetContent(strChatContent);
        }
        else
        {
            m_chat.SetEmoticon(nEmoticonID);
        }
    }
}
