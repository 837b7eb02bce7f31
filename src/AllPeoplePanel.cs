/*
 * Drives the all-people match panel. It shows the player's best score and current rank, the match
 * hours, a dated title, the sign-up or paid challenge button, and a horizontally scrolling row of
 * rank reward cells. The panel refreshes when the show-UI event names its id, and it rebuilds the
 * cells from the rank config list and the rank info held in CData.fight. Sign-up and challenge
 * clicks send a sign-up request. When the success event comes back for this table position, the
 * panel switches to a countdown and pops itself once that timer runs out.
 * AllPeoplePanelSubRankItem fills one cell from the data object built for it.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using static CommonDefine;

public class AllPeoplePanel : MonoBehaviour {

	/// <summary>
	/// Seconds the countdown stays up after a successful sign-up before Update pops the panel.
	/// </summary>
	private const float DEFAULT_START_TIME = 3.2f;
	/// <summary>
	/// Cell width used only by OnMove for the arrow checks; UpdateRankItem lays cells out with the
	/// template widget's own width instead.
	/// </summary>
	private const float ITEM_WIDTH = 184f;

	private GameObject m_goStart;
	private GameObject m_goContainer;
	private UILabel m_labelScore;
	private UILabel m_labelRank;
	private UILabel m_labelTime;
	private UILabel m_labelChallengeCost;
	private UILabel m_labelTitle;
	private UISprite m_spriteChallenging;
	private ExButton m_btnSign;
	private ExButton m_btnChallenge;
	private UISprite m_spriteLeft;
	private UISprite m_spriteRight;
	private Transform m_transScroll;
	private GameObject m_goScroll;
	private GameObject m_goCell;
	private UIPanel m_panelScoll;
	/// <summary>
	/// Cells cloned from m_goCell by the last UpdateRankItem run; each rebuild destroys them all
	/// before creating new ones.
	/// </summary>
	private List<GameObject> m_lstGoScroll = new List<GameObject>();
	
	/// <summary>
	/// Loaded from config on the first rebuild and then kept for the life of the panel, so later
	/// rebuilds reuse the same list; OnMove also reads its count.
	/// </summary>
	private List<CXMLAllPeopleUnitRankConfig> m_lstRank;
	
	/// <summary>
	/// Started by OnEventSignUpSuccess, cleared by UpdateUI, and polled by Update every frame.
	/// </summary>
	private CTimer m_timerStart = new CTimer();
	
	void Awake()
	{
		Utils.AttachGameObjectByPath(ref m_goStart, transform, "CountDown");
		Utils.SetActiveSafety(m_goStart, false);
		Utils.AttachGameObjectByPath(ref m_goContainer, transform, "Container");
		Utils.AttachComponentByPath<UILabel>(ref m_labelScore, m_goContainer.transform, "LabelScore");
		Utils.AttachComponentByPath<UILabel>(ref m_labelRank, m_goContainer.transform, "LabelRank");
		Utils.AttachComponentByPath<UILabel>(ref m_labelTime, m_goContainer.transform, "LabelTime");
		Utils.AttachComponentByPath<ExButton>(ref m_btnSign, m_goContainer.transform, "BtnSignUp");
		Utils.AttachComponentByPath<ExButton>(ref m_btnChallenge, m_goContainer.transform, "BtnChallenge");
		Utils.AttachComponentByPath<UILabel>(ref m_labelChallengeCost, m_goContainer.transform, "BtnChallenge/LabelChallengeCost");
		Utils.AttachComponentByPath<UISprite>(ref m_spriteChallenging, m_goContainer.transform, "SpriteChallenging");
		Utils.AttachComponentByPath<UISprite>(ref m_spriteLeft, m_goContainer.transform, "BtnLeft");
		Utils.AttachComponentByPath<UISprite>(ref m_spriteRight, m_goContainer.transform, "BtnRight");
		Utils.AttachGameObjectByPath(ref m_goScroll, m_goContainer.transform, "GrandPrix/Scroll View");
		Utils.AttachComponentByPath<Transform>(ref m_transScroll, m_goScroll);
		Utils.AttachComponentByPath<UIPanel>(ref m_panelScoll, m_goScroll);
		Utils.AttachGameObjectByPath(ref m_goCell, m_goContainer.transform, "GrandPrix/Scroll View/RankCell");
		Utils.AttachComponentByPath<UILabel>(ref m_labelTitle, m_goContainer.transform, "LabelTitle");

		Utils.UIOnClick(m_goContainer, "BtnLeft", OnClickBtnLeft);
		Utils.UIOnClick(m_goContainer, "BtnRight", OnClickBtnRight);
		Utils.UIOnClick(m_goContainer, "BtnClose", OnBtnCloseClick);
		Utils.UIOnClick(m_goContainer, "BtnSignUp", OnBtnSignUpClick);
		Utils.UIOnClick(m_goContainer, "BtnChallenge", OnBtnChallengeClick);
		Utils.UIOnClick(m_goContainer, "BtnHelp", OnClickBtnHelp);
		
		// The cell is only a template for NGUITools.AddChild, so it is hidden; the arrows stay
		// invisible until OnMove sets them.
		Utils.SetActiveSafety(m_goCell, false);
		m_spriteLeft.alpha = 0f;
		m_spriteRight.alpha = 0f;
		
		// Both handlers are removed in OnDestroy with the same keys, so any registration added
		// here needs its matching removal there.
		EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnShowUIToScreen);
		EventDispatcher.GameWorld.Regist("event_sign_up_all_people_match_success", OnEventSignUpSuccess);
	}
	
	void OnDestroy()
	{
		EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnShowUIToScreen);
		EventDispatcher.GameWorld.UnRegist("event_sign_up_all_people_match_success", OnEventSignUpSuccess);
	}

	private void OnBtnCloseClick(GameObject go)
	{
		CUIManager.singleton.PopUIPanel(gameObject);
	}
	
	private void OnBtnSignUpClick(GameObject go)
	{
		CData.fight.SignAllPeopleMatch(CData.fight.m_ucRoomTablePos);
	}

	/// <summary>
	/// Sends a repeat entry only when the sign-up count is below nRestartTimes (or that limit is
	/// zero or less) and the player holds at least nRedStoneNum of unSecondMoney. Too little money
	/// opens the recharge panel, and a reached limit shows a tip. With nRestartTimes 3, counts 1
	/// and 2 may retry but count 3 gets the tip. A count of 0 sends the request with no checks.
	/// </summary>
	private void OnBtnChallengeClick(GameObject go)
	{
		CFightMyUnitData self = CData.fight.GetSelfFightMy();
		CFightRoleData selfRole = CData.fight.GetSelfFightRole();
		if (self == null || selfRole == null)
		{
			return;
		}
		
		if (self.unAllPeopleMatchSignupCount > 0)
		{
			if(CConfig.XMLAllPeople.nRestartTimes <= 0 || self.unAllPeopleMatchSignupCount < CConfig.XMLAllPeople.nRestartTimes)
			{
				if (selfRole.unSecondMoney >= CConfig.XMLAllPeople.nRedStoneNum)
				{
					CData.fight.SignAllPeopleMatch(CData.fight.m_ucRoomTablePos);
				}
				else
				{
					CUIPanelContral.ShowUIRechargePanel(1, false, false);
				}
			}
			else
			{
				CUIPanelContral.ShowTipByKey("str_all_people_sign_up_time_error");
			}
		}
		else
		{
			CData.fight.SignAllPeopleMatch(CData.fight.m_ucRoomTablePos);
		}
	}

	private void OnClickBtnLeft(GameObject go)
	{
	}
	
	private void OnClickBtnRight(GameObject go)
	{
	}

	
	void Update()
	{
		// Closes the panel once the countdown started after sign-up has run out.
		if (m_timerStart.TimeOver())
		{
			CUIManager.singleton.PopUIPanel(gameObject);
		}
	}

	/// <summary>
	/// Resets the panel to its normal view, then fills labels and buttons from the player's fight
	/// data. If that data or the rank info is missing, it stops after the reset and leaves labels
	/// and cells as they were.
	/// </summary>
	private void UpdateUI()
	{
		Utils.SetActiveSafety(m_goContainer, true);
		Utils.SetActiveSafety(m_goStart, false);
		m_timerStart.Clear();
		
		CFightMyUnitData self = CData.fight.GetSelfFightMy();
		if (self == null)
		{
			return;
		}
		
		if (CData.fight.allPeopleMatchRankInfoData == null)
		{
			return;
		}
		
		m_labelScore.text = Utils.GetBoldFontText (self.unAllPeopleMaxMatchPoint.ToString ());
		m_labelRank.text = Utils.GetBoldFontText(CData.fight.allPeopleMatchRankInfoData.nCurSelfRank.ToString());
		
		CXMLRoomUnitConfig cfg = CConfig.XMLRoom.GetRoomByType(11);
		if (cfg != null)
		{
			// Only the first open and end entries are shown, each cut to hours and minutes by
			// StrTime.
			if (cfg.listOpenTime.Count > 0 && cfg.listEndTime.Count > 0)
			{
				m_labelTime.text = CConfig.CString.FormatStr("strFightDataAllPeopleTime", 
				                                       StrTime(cfg.listOpenTime[0]), 
				                                       StrTime(cfg.listEndTime[0]));
			}
		}
		
		System.DateTime now = Utils.GetServerTimeWithDateTime();
		// Month and day come from server time, not the device clock.
		m_labelTitle.text = CConfig.CString.FormatStr("str_grand_prix_title", now.Month, now.Day);
		
		// With shots left the player is mid-challenge, so both buttons hide and the challenging
		// sprite shows. Otherwise, a player who has signed up before gets the challenge button
		// with its cost, and one who never signed up gets the sign-up button.
		if(self.unAllPeopleMatchLeftShotNum > 0)
		{
			Utils.SetActiveSafety<ExButton>(m_btnChallenge, false);
			Utils.SetActiveSafety<ExButton>(m_btnSign, false);
			m_spriteChallenging.alpha = 1f;
		}
		else
		{
			m_spriteChallenging.alpha = 0f;
			if (self.unAllPeopleMatchSignupCount > 0)
			{
				Utils.SetActiveSafety<ExButton>(m_btnChallenge, true);
				Utils.SetActiveSafety<ExButton>(m_btnSign, false);
				m_labelChallengeCost.text = CConfig.XMLAllPeople.nRedStoneNum.ToString();
			}
			else
			{
				Utils.SetActiveSafety<ExButton>(m_btnChallenge, false);
				Utils.SetActiveSafety<ExButton>(m_btnSign, true);
			}
		}
		
		UpdateRankItem();
	}

	/// <summary>
	/// Rebuilds the reward cells in list order, one for each non-null rank config entry.
	/// </summary>
	private void UpdateRankItem()
	{
		foreach (GameObject go in m_lstGoScroll)
		{
			GameObject.Destroy(go);
		}
		m_lstGoScroll.Clear();
		
		if (CData.fight.allPeopleMatchRankInfoData == null)
		{
			return;
		}
		
		if (m_lstRank == null)
		{
			m_lstRank = CConfig.XMLAllPeople.GetAllRankItems();
		}
		
		if (m_lstRank == null)
		{
			return;
		}
		
		for (int i = 0; i < m_lstRank.Count; i++)
		{
			CXMLAllPeopleUnitRankConfig item = m_lstRank[i];
			if (item == null)
			{
				continue;
			}
			
			AllPeoplePanelSubRankItemData data = new AllPeoplePanelSubRankItemData();
			data.config = item;
			
			// Only the first three ranks carry a player name; other entries keep the empty
			// default.
			if (item.nRankUp == 1)
			{
				data.strPlayerName = CData.fight.allPeopleMatchRankInfoData.subPlayerInfoOne.strPlayerName;
			}
			else if (item.nRankUp == 2)
			{
				data.strPlayerName = CData.fight.allPeopleMatchRankInfoData.subPlayerInfoTwo.strPlayerName;
			}
			else if(item.nRankUp == 3)
			{
				data.strPlayerName = CData.fight.allPeopleMatchRankInfoData.subPlayerInfoThree.strPlayerName;
			}
			// Scores are read by list position i, not by nRankUp, so the config list and
			// arrRankPoint must share one order. Positions past the array's end get 0, which
			// SetData shows as no data.
			if (i < CData.fight.allPeopleMatchRankInfoData.arrRankPoint.Length)
			{
				data.unScore = CData.fight.allPeopleMatchRankInfoData.arrRankPoint[i];
			}
			else
			{
				data.unScore = 0;
			}
			
			GameObject goRankItem = NGUITools.AddChild(m_goScroll, m_goCell);
			if(goRankItem != null)
			{
				UIWidget widget = goRankItem.GetComponent<UIWidget>();
				if (widget != null)
				{
					// Cells sit one widget width apart, starting one width left of the origin:
					// with width 184, i = 0 goes to x -184, i = 1 to 0 and i = 3 to 368.
					goRankItem.transform.localPosition = new Vector3(i * widget.width + -widget.width, 0, 0);
				}
				AllPeoplePanelSubRankItem rankItem = goRankItem.GetComponent<AllPeoplePanelSubRankItem>();


				if (rankItem != null)
				{
					// Clones of the hidden template start inactive, so activating the cell here
					// runs its Awake, which finds the child widgets that SetData writes to.
					Utils.SetActiveSafety<AllPeoplePanelSubRankItem>(rankItem, true);
					rankItem.SetData(data);
				}
				m_lstGoScroll.Add(goRankItem);
			}
		}
		
		UIPanel scrollPanel = m_goScroll.GetComponent<UIPanel>();
		if (scrollPanel != null)
		{
			// Hooking onClipMove keeps the arrows updated while the user drags, and the direct
			// call sets them for the fresh layout.
			scrollPanel.onClipMove = OnMove;
			OnMove(null);
		}
	}

	private void OnClickBtnHelp(GameObject go)
	{
		CUIPanelContral.ShowGameRulePanel(RULE_TYPE.ALLPEOPLE_GAME);
	}
	
	/// <summary>
	/// Sets each arrow to half alpha while there is more to scroll on that side, and hides it at
	/// that end.
	/// </summary>
	private void OnMove(UIPanel panel)
	{
		if (m_transScroll == null)
		{
			return;
		}
		
		Vector3 pos = m_transScroll.localPosition;
		// The left arrow hides while the scroll view's x is at or right of -ITEM_WIDTH: x 0 or
		// -100 hides it, and -200 shows it.
		if (pos.x >= -ITEM_WIDTH)
		{
			//显示到头
			m_spriteLeft.alpha = 0f;
		}
		else
		{
			m_spriteLeft.alpha = 0.5f;
		}
		
		if (m_lstRank != null)
		{
			// With 8 ranks the limit is -(8 * 184 - 736) = -736, so the right arrow hides once x
			// reaches -736 or less. With 4 or fewer ranks the limit is 0 or above.
			if (m_transScroll.localPosition.x <= -(m_lstRank.Count * ITEM_WIDTH - (736f)))
			{
				//显示到头
				m_spriteRight.alpha = 0f;
			}
			else
			{
				m_spriteRight.alpha = 0.5f;
			}
		}
	}
	
	
	#region 事件处理
	
	/// <summary>
	/// Panels share this event, so the refresh runs only when the first argument equals this
	/// panel's id.
	/// </summary>
	private object OnShowUIToScreen(params object[] objs)
	{
		int nUIID = EventDispatcher.GetParamValue<int>(0, objs);
		if (nUIID == CUIIDDefine.UI_ALL_PEOPLE_PANEL_ID)
		{
			UpdateUI();
		}
		return null;
	}
	
	private object OnEventSignUpSuccess(params object[] objs)
	{
		// Only the success event for the local table position switches this panel to the
		// countdown.
		stAllPeopleMatchSignUp data = EventDispatcher.GetParamValue<stAllPeopleMatchSignUp>(0, objs);
		if (data != null && data.ucPos == CData.fight.m_ucRoomTablePos)
		{
			Utils.SetActiveSafety(m_goContainer, false);
			// The countdown object is turned off before it is turned on, so a countdown already
			// showing is reactivated rather than left as it was.
			Utils.SetActiveSafety(m_goStart, false);
			Utils.SetActiveSafety(m_goStart, true);
			m_timerStart.Startup(DEFAULT_START_TIME);
		}
		return null;
	}
	
	#endregion
	
	#region private method
	
	/// <summary>
	/// Cuts an h:m:s string to its first two fields: "20:30:00" gives "20:30". Null, "20:30" or any
	/// text that does not split into exactly three parts gives an empty string.
	/// </summary>
	private string StrTime(string str)
	{
		if (str == null)
		{
			return string.Empty;
		}
		string[] arrData = str.Split(new char[]{':'});
		if (arrData != null && arrData.Length == 3)
		{
			return arrData[0] + ":" + arrData[1];
		}
		
		return string.Empty;
	}
	
	#endregion
}


/// <summary>
/// Carries one cell's values from UpdateRankItem to SetData; the name defaults to empty and the
/// score to 0, which SetData treats as no data.
/// </summary>
public class AllPeoplePanelSubRankItemData
{
	public CXMLAllPeopleUnitRankConfig config = new CXMLAllPeopleUnitRankConfig();
	public string strPlayerName = string.Empty;
	public uint unScore = 0;
}

public class AllPeoplePanelSubRankItem : MonoBehaviour
{
	private UISprite m_sprite;
	private UISprite m_spriteRank;
	private UILabel m_labelTitle;
	private UILabel m_labelName;
	private UILabel m_labelScore;
	private UILabel m_labelNum;
	private UITexture m_texture;

	void Awake()
	{
		CreateUI();
	}
	
	void OnDestroy()
	{
		
	}

	private void CreateUI()
	{
		Utils.AttachComponentByPath<UISprite>(ref m_sprite, transform);
		Utils.AttachComponentByPath<UISprite>(ref m_spriteRank, transform, "SpriteRank");
		Utils.AttachComponentByPath<UILabel>(ref m_labelTitle, transform, "LabelTitle");
		Utils.AttachComponentByPath<UILabel>(ref m_labelName, transform, "LabelName");
		Utils.AttachComponentByPath<UILabel>(ref m_labelScore, transform, "LabelScore");
		Utils.AttachComponentByPath<UILabel>(ref m_labelNum, transform, "LabelNum");
		Utils.AttachComponentByPath<UITexture>(ref m_texture, transform, "Texture");
	}
	
	/// <summary>
	/// Ranks 1 to 3 each get their own frame and rank badge and show the player's name. Ranks 4 to
	/// 6 and all others hide the badge, share the third frame and show a title built from nRankUp
	/// and nRankDown; ranks above 6 use a separate title key. In every branch a score of 0 replaces
	/// the name line with the no-data text. The reward icon, its "+N" count and the bold score are
	/// set for all ranks.
	/// </summary>
	public void SetData(AllPeoplePanelSubRankItemData data)
	{
		if (data == null || data.config == null)
		{
			return;
		}
		
		if (data.config.nRankUp == 1)
		{
			m_sprite.spriteName = "cgf1";
			m_spriteRank.alpha = 1f;
			m_spriteRank.spriteName = "cvc1";
			m_labelTitle.text = CConfig.CString.FormatStr("str_grand_prix_rank_item_title", data.config.nRankUp);
			m_labelName.text = data.strPlayerName;
			if (data.unScore == 0)
			{
				m_labelName.text = CConfig.CString.GetStr("str_grand_prix_no_data");
			}
			else
			{
				m_labelName.text = data.strPlayerName;
			}
		}
		else if (data.config.nRankUp == 2)
		{
			m_sprite.spriteName = "cgf2";
			m_spriteRank.alpha = 1f;
			m_spriteRank.spriteName = "cvc2";
			m_labelTitle.text = CConfig.CString.FormatStr("str_grand_prix_rank_item_title", data.config.nRankUp);
			m_labelName.text = data.strPlayerName;
			if (data.unScore == 0)
			{
				m_labelName.text = CConfig.CString.GetStr("str_grand_prix_no_data");
			}
			else
			{
				m_labelName.text = data.strPlayerName;
			}
		}
		else if (data.config.nRankUp == 3)
		{
			m_sprite.spriteName = "cgf3";
			m_spriteRank.alpha = 1f;
			m_spriteRank.spriteName = "cvc3";
			m_labelTitle.text = CConfig.CString.FormatStr("str_grand_prix_rank_item_title", data.config.nRankUp);
			m_labelName.text = data.strPlayerName;
			if (data.unScore == 0)
			{
				m_labelName.text = CConfig.CString.GetStr("str_grand_prix_no_data");
			}
			else
			{
				m_labelName.text = data.strPlayerName;
			}
		}
		else if(data.config.nRankUp == 4
		        || data.config.nRankUp == 5
		        || data.config.nRankUp == 6)
		{
			m_sprite.spriteName = "cgf3";
			m_spriteRank.alpha = 0f;
			m_labelTitle.text = CConfig.CString.FormatStr("str_grand_prix_rank_item_title", data.config.nRankUp, data.config.nRankDown);
			m_labelName.text = CConfig.CString.FormatStr("str_grand_prix_rank_score", data.config.nRankUp);
			if (data.unScore == 0)
			{
				m_labelName.text = CConfig.CString.GetStr("str_grand_prix_no_data");
			}
			else
			{
				m_labelName.text = CConfig.CString.FormatStr("str_grand_prix_rank_score", data.config.nRankUp);
			}
		}
		else
		{
			m_sprite.spriteName = "cgf3";
			m_spriteRank.alpha = 0f;
			m_labelTitle.text = CConfig.CString.FormatStr("str_grand_prix_rank_item_title_1", data.config.nRankUp, data.config.nRankDown);
			m_labelName.text = CConfig.CString.FormatStr("str_grand_prix_rank_score", data.config.nRankUp);
			if (data.unScore == 0)
			{
				m_labelName.text = CConfig.CString.GetStr("str_grand_prix_no_data");
			}
			else
			{
				m_labelName.text = CConfig.CString.FormatStr("str_grand_prix_rank_score", data.config.nRankUp);
			}
		}

		CResManager.singleton.LoadItemUIRes(m_texture, data.config.nRewardItemID);
		m_labelNum.text = string.Format("+{0}", data.config.nRewardItemNum);

		m_labelScore.text = Utils.GetBoldFontText(data.unScore.ToString());
	}
}
