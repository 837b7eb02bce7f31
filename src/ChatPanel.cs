/*
 * Runs the room chat panel. On "LoadUIComplete" for its ID it sets the input limit, restores any
 * send cooldown, replays the stored chat history into a vertical list and builds the emoticon
 * grid. Text and emoticon events from other seats add cells below the last one, each placed using
 * the previous cell's height. A CTimer drives the send cooldown: while it runs, Update writes the
 * remaining seconds into a label on the BtnSend2 sprite shown in place of the send button, and
 * when it expires the send button returns. Chat events from the local seat close the panel instead
 * of adding a cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChatPanel : MonoBehaviour {

	/// <summary>
	/// Number of emoticons in each grid row.
	/// </summary>
	const int EVERY_ROW_AMOUNT = 4;

	private ExButton m_btnClose;

	private UIScrollView m_scViewChat;

	private GameObject m_chatCell;
	
	/// <summary>
	/// Counts the cells added so far; AddChatCellToCenterScView uses m_nIndex - 1 to find the
	/// previous cell.
	/// </summary>
	private int m_nIndex;

	private ExButton m_btnEmoticon;

	private UIInput m_input;

	private ExButton m_btnSend;

	private UISprite m_sprBtnBg2;

	private UILabel m_countTime;

	private UILabel m_txtMaxWord;

	private GameObject m_goEmoticonPanel;

	private UIScrollView m_scViewEmoticon;

	private GameObject m_emoticonCell;

	private List<ChatPanelSubChatCell> m_lstChatCell = new List<ChatPanelSubChatCell>();
	
	private CTimer m_timer = new CTimer();

	private List<CXMLChatUnitConfig> m_lstChatEmoticonData = new List<CXMLChatUnitConfig> ();

	/// <summary>
	/// Row height and column width of the emoticon grid.
	/// </summary>
	private int m_nHeight = 80;

	private int m_nWidth = 100;

	void Awake () 
	{
		Utils.AttachComponentByPath<ExButton> (ref m_btnClose, transform, "MainPanel/Close");
		
		m_btnClose.onClick.Add (new EventDelegate (OnBtnCloseClick));
		
		Utils.AttachComponentByPath<UIScrollView> (ref m_scViewChat, transform, "MainPanel/CenterContainer/Scroll View");
		
		Utils.AttachGameObjectByPath (ref m_chatCell, m_scViewChat.transform, "ChatCell");
		
		Utils.SetActiveSafety (m_chatCell, false);
	    
		Utils.AttachComponentByPath<ExButton> (ref m_btnEmoticon, transform, "MainPanel/BottomContainer/BtnEmoticon");
		
		m_btnEmoticon.onClick.Add (new EventDelegate (OnBtnEmoticonClick));
		
		Utils.AttachComponentByPath<UIInput> (ref m_input, transform, "MainPanel/BottomContainer/Input");
		
		Utils.AttachComponentByPath<ExButton> (ref m_btnSend, transform, "MainPanel/BottomContainer/BtnSend");
		
		m_btnSend.onClick.Add (new EventDelegate (OnBtnSendClick));
		
		Utils.AttachComponentByPath<UISprite> (ref m_sprBtnBg2, transform, "MainPanel/BottomContainer/BtnSend2");
		
		Utils.AttachComponentByPath<UILabel> (ref m_countTime, m_sprBtnBg2.transform, "CountTime");
		
		Utils.AttachComponentByPath<UILabel> (ref m_txtMaxWord, m_input.transform, "Label");
		
		Utils.AttachGameObjectByPath (ref m_goEmoticonPanel, transform, "MainPanel/EmoticonPanel");
		
		Utils.UIOnClick (m_goEmoticonPanel, "sprMask", OnClickMask);
		
		Utils.SetActiveSafety (m_goEmoticonPanel, false);
		
		Utils.AttachComponentByPath<UIScrollView> (ref m_scViewEmoticon, transform, "MainPanel/EmoticonPanel/Scroll View");
		
		Utils.AttachGameObjectByPath (ref m_emoticonCell, m_scViewEmoticon.transform, "EmoticonCell");
		
		Utils.SetActiveSafety (m_emoticonCell, false);

		EventDispatcher.GameWorld.Regist ("LoadUIComplete", OnLoadUIComplete);
		
		EventDispatcher.GameWorld.Regist ("ShowUIToScreen", OnEventShowUIToScreen);
		
		EventDispatcher.GameWorld.Regist ("eventPlayerChat", OnPlayerChatEvent);
		
		EventDispatcher.GameWorld.Regist ("eventPlayerChatFace", OnPlayerChatFaceEvent);

	}

	void OnDestroy() {
		
		EventDispatcher.GameWorld.UnRegist ("LoadUIComplete", OnLoadUIComplete);

		EventDispatcher.GameWorld.UnRegist ("ShowUIToScreen", OnEventShowUIToScreen);

		EventDispatcher.GameWorld.UnRegist ("eventPlayerChat", OnPlayerChatEvent);
		
		EventDispatcher.GameWorld.UnRegist ("eventPlayerChatFace", OnPlayerChatFaceEvent);
	}

	void Update () 
	{
		// Once the timer has expired, the send button is shown again in place of BtnSend2.
		if (m_timer.TimeOver ()) {

						SetBtnSendStatus (0);
		} else if (m_timer.IsActive ()) {
	
						// The label shows the remaining time rounded to whole seconds, so 2.6
						// shows as 3.
						UpdateLabel (Mathf.RoundToInt (m_timer.GetRemain ()));
		}
	}

	object OnLoadUIComplete(params object[] objs)
	{
		int nUIID = EventDispatcher.GetParamValue<int> (0,objs);

		if(nUIID != CUIIDDefine.UI_CHAT_PANEL_ID) {
			return null;
		}

		SetData ();

		return null;
	}

	object OnEventShowUIToScreen(params object[] objs)
	{
		int nUIID = EventDispatcher.GetParamValue<int> (0,objs);
		
		if (nUIID == CUIIDDefine.UI_CHAT_PANEL_ID) {
			
			EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", CUIIDDefine.UI_CHAT_PANEL_ID);
		}
		
		return null;
	}
	
	object OnPlayerChatEvent(params object[] objs)
	{
		int nPos = EventDispatcher.GetParamValue<int> (0, objs);
		string strContent = EventDispatcher.GetParamValue<string> (1, objs);

		// A chat from the local player's own seat closes the panel instead of being listed.
		if (nPos == CData.playerInfo.GetRoomTablePos ()) {
			
						OnBtnCloseClick ();
				} else {

						int nEmoticon = 0;
					
						AddChatCellToCenterScView (true, nPos, strContent, nEmoticon);
				}

		return null;
	}
	
	object OnPlayerChatFaceEvent(params object[] objs)
	{
		int nPos = EventDispatcher.GetParamValue<int> (0, objs);
		int nEmoticonID = EventDispatcher.GetParamValue<int> (1, objs);
		
		if (nPos == CData.playerInfo.GetRoomTablePos ()) {
			
						OnBtnCloseClick ();
				} else {

						int strContent = nEmoticonID;
					
						AddChatCellToCenterScView (false, nPos, string.Empty, strContent);
				}
		
		return null;
	}


	void OnBtnCloseClick()
	{
		EventDispatcher.GameWorld.DispatchEvent ("str_close_ui_animation", CUIIDDefine.UI_CHAT_PANEL_ID);
	}
	
	void OnBtnEmoticonClick()
	{
		// Toggles the emoticon panel; clicking the mask also closes it.
		if (m_goEmoticonPanel.activeSelf) {

						Utils.SetActiveSafety (m_goEmoticonPanel, false);

				} else {

						Utils.SetActiveSafety (m_goEmoticonPanel, true); 
				}
	}
	
	void OnBtnSendClick()
	{
		if (string.IsNullOrEmpty(m_input.value)) {
			
						return;
				}

		string text = m_input.value;

		// Sends the message for the local seat; this method adds no cell itself.
		CData.playerInfo.PlayerChat (CData.fight.m_ucRoomTablePos, text);
	}
	
	void OnClickMask(GameObject go)
	{
		Utils.SetActiveSafety (m_goEmoticonPanel, false);
	}
	
	void UpdateLabel( int nTime)
	{
		m_countTime.text = CConfig.CString.FormatStr ("strChatCountTime", nTime);
	}	

	void SetBtnSendStatus(int nCDTime = 0)
	{
		// Zero means no cooldown, so the send button shows and BtnSend2 hides; any other value
		// shows BtnSend2 and starts the timer for that many seconds.
		Utils.SetActiveSafety (m_btnSend.gameObject, nCDTime == 0);

		Utils.SetActiveSafety (m_sprBtnBg2.gameObject, nCDTime != 0);

		if (nCDTime != 0) {
						
						m_timer.Startup (nCDTime);
				}
	}

	void SetData()
	{
		m_txtMaxWord.text = CConfig.CString.FormatStr ("strChatMaxWord", CConfig.XMLChat.nWordsMax);

		// The input's character limit is twice the configured word maximum shown in the hint
		// label.
		m_input.characterLimit = CConfig.XMLChat.nWordsMax * 2;

		if (!CData.playerInfo.CDTimechatContent.TimeOver()) {
			// The remaining cooldown is truncated, so with 0.7 seconds left it becomes 0 and the
			// send button shows at once.
			SetBtnSendStatus ((int)CData.playerInfo.CDTimechatContent.GetRemain ());
		} else {
			SetBtnSendStatus ();
		}

		if (m_sprBtnBg2 != null) {
						m_sprBtnBg2.color = CommonDefine.COLOR_BRIGHTNESS_TRANSLUCENT;
				}

	    
		SetScViewData ();

		SetEmoticonScViewData ();
	}
	
	void SetScViewData()
	{
		// Resets the index count before the history is replayed.
		m_nIndex = 0;

		List<CChatUnitData> lstChatData = CData.playerInfo.GetLstChatInfo ();

		for (int i=0; i< lstChatData.Count; i++) {

						if(lstChatData[i].bContent)
						{
								AddChatCellToCenterScView (true, lstChatData[i].ucPos, lstChatData[i].strContent);
						}
						else
						{
								int nEomticonID = lstChatData[i].nEmoticonID;

								AddChatCellToCenterScView (false, lstChatData[i].ucPos, string.Empty, nEomticonID);
						}
				}

		// This is the target y for the bottom edge of the newest cell, in the scroll view's local
		// space.
		float dis = -160;
		
		if (m_lstChatCell.Count > 0) {
			ChatPanelSubChatCell lastCell = m_lstChatCell [m_lstChatCell.Count - 1];
			

			if(lastCell != null)
			{
				Vector3 posCenter = m_scViewChat.transform.localPosition;
				
				Vector3 posChatCell = lastCell.transform.localPosition;
				
				// The view scrolls only when the last cell's bottom (y minus height) lies below
				// -160.
				if(posChatCell.y - dis < lastCell.GetCellHeight ()) {
				

					// Both branches yield height - y - 160; for example, y = -100 and height 80
					// give 20, which lifts the bottom from -180 to -160.
					if(dis > lastCell.transform.localPosition.y)
					{
						dis = dis - lastCell.transform.localPosition.y + lastCell.GetCellHeight ();
					}
					else
					{
						dis = lastCell.GetCellHeight () - (lastCell.transform.localPosition.y - dis);
					}

					SpringPanel.Begin (m_scViewChat.gameObject, new Vector3 (posCenter.x, posCenter.y + dis, posCenter.z), 10.0f);
		
				}
			}

		}

	}

	void AddChatCellToCenterScView(bool bContent, int ucPos, string strContent = "", int nEmoticonID = 0)
	{
			// The hidden template's position supplies x, z and the first cell's y.
			Vector3 posOri = m_chatCell.transform.localPosition;
			
			ChatPanelSubChatCell chatCell = NGUITools.AddChild (m_scViewChat.gameObject, m_chatCell).GetComponent<ChatPanelSubChatCell>();

			if( chatCell != null )
			{		
				Utils.SetActiveSafety(chatCell.gameObject, true);

				Vector3 pos = new Vector3(posOri.x, 0, posOri.z);

						if (bContent) {

												// The content is set before the cell is placed,
												// because the offsets below read this cell's
												// bContent.
												chatCell.SetContent (ucPos, strContent);

										} else {

												chatCell.SetEmoticon (ucPos, nEmoticonID);
										}


				// The first cell sits at the template's y, and later cells stack under the
				// previous one.
				if(m_lstChatCell.Count == 0) {

					pos.y = posOri.y;
				}
				else
				{
					// This relies on m_nIndex - 1 pointing at the last cell that was added.
					ChatPanelSubChatCell lastChatCell = m_lstChatCell[m_nIndex-1];
					
					if( lastChatCell != null )
					{
						// Adds an extra gap when switching between text and emoticon: +12 when
						// going to text, -7 when going to an emoticon, 0 otherwise.
						if(!lastChatCell.bContent && chatCell.bContent) {
						
														pos.y = 12;

												}else if(lastChatCell.bContent && !chatCell.bContent) {

														pos.y = -7;
												}
												
												// For example, a previous text cell at y = -50 with
												// height 60 followed by an emoticon gives -7 + (-50
												// - 60) = -117.
												pos.y = pos.y + (lastChatCell.transform.localPosition.y - lastChatCell.GetCellHeight ());
					}
				}
				
				chatCell.transform.localPosition = pos;
				
				m_lstChatCell.Add(chatCell);
			}
	
			m_nIndex++;
	}

	
	void SetEmoticonScViewData()
	{
		Vector3 posOri = m_emoticonCell.transform.localPosition;

		m_lstChatEmoticonData = CConfig.XMLChat.GetAllExpression ();
		
		for (int i=0; i<m_lstChatEmoticonData.Count; i++)
		{
			ChatPanelSubEmoticonCell cell = NGUITools.AddChild(m_scViewEmoticon.gameObject, m_emoticonCell).GetComponent<ChatPanelSubEmoticonCell>();

			if(cell != null)
			{
				Utils.SetActiveSafety(cell.gameObject, true);
				
				cell.SetData(m_lstChatEmoticonData[i]);

				// Lays out four cells per row; for example, i = 5 is column 1, row 1, which gives
				// x + 100 and y - 80.
				float x = posOri.x + (i%EVERY_ROW_AMOUNT)*m_nWidth;

				float y = posOri.y - (i/EVERY_ROW_AMOUNT)*m_nHeight;

				cell.transform.localPosition = new Vector3(x, y, posOri.z);
			}
		}
	}
}
