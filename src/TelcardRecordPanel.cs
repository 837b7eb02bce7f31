/*
 * Lists the player's phone card exchange records in a scrolling grid. Awake hides the template row
 * and subscribes to three events. When this panel's ID is shown, it requests the open animation.
 * On LoadUIComplete, it asks CTelcardRecordData for the records. On "telcardrecord_recived", it
 * reads the received list and rebuilds the rows. OnDestroy removes the same three handlers. Rows
 * are pooled: ShowUI hides them all, clones the template only for the shortfall, then fills as
 * many rows as there are records.
 */
using UnityEngine;
using System.Collections.Generic;

public class TelcardRecordPanel : MonoBehaviour {
	UIScrollView scrollView;
	GameObject recordItem;
	UIGrid pfbParent;
	void Awake() {
		scrollView = transform.FindChild ("MainPanel/Scroll View").gameObject.GetComponent<UIScrollView> ();
		recordItem = scrollView.transform.FindChild ("recordItem").gameObject;
		recordItem.SetActive (false);
		pfbParent = scrollView.transform.FindChild ("GameObject").GetComponent<UIGrid> ();

		ExButton btnClose = transform.FindChild ("MainPanel/btnClose").GetComponent<ExButton> ();
		btnClose.onClick.Add (new EventDelegate (OnBtnCloseClick));

		EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);
		EventDispatcher.GameWorld.Regist("LoadUIComplete", InitShowData);

		EventDispatcher.GameWorld.Regist("telcardrecord_recived",UpdataShowData);
	}

	void OnDestroy() {
		EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);
		EventDispatcher.GameWorld.UnRegist("LoadUIComplete", InitShowData);
		EventDispatcher.GameWorld.UnRegist("telcardrecord_recived",UpdataShowData);
	}

	object OnEventShowUIToScreen(params object[] objs)
	{
		int nCommandID = EventDispatcher.GetParamValue<int>(0, objs);
		if(nCommandID == CUIIDDefine.UI_CONVERSIONRECORD_PANEL_ID)
		{
			EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation",CUIIDDefine.UI_CONVERSIONRECORD_PANEL_ID);
		}
		
		return null;
	}

	/// <summary>
	/// The event's ID parameter is not read, so a query is sent whenever any LoadUIComplete event
	/// fires.
	/// </summary>
	object InitShowData(params object[] objs)
	{
		Singleton<CTelcardRecordData>.singleton.QueryRecord ();
		return null;
	}

	object UpdataShowData(params object[] objs)
	{
		Network.stExchangeTelCard listData = Singleton<CTelcardRecordData>.singleton.GetTelCard ();

		ShowUI (listData);
		return null;
	}



	List<TelcardRecordPanelSubCell> cardRecordData = new List<TelcardRecordPanelSubCell> ();
	void ShowUI(Network.stExchangeTelCard listData){
		for (int i = 0; i < cardRecordData.Count; i++) {
			cardRecordData [i].gameObject.SetActive (false);
		}
		//实例化
		if (cardRecordData.Count < listData.m_numNum) {
			// With 3 pooled rows and m_numNum of 5, two clones are added. The pool never shrinks,
			// so surplus rows simply stay hidden.
			int recordItemCount = (int)listData.m_numNum - cardRecordData.Count;
			for (int i = 0; i < recordItemCount; i++) {
				GameObject temp = (GameObject)GameObject.Instantiate (recordItem);
				temp.transform.parent = pfbParent.transform;
				temp.transform.localPosition = Vector3.zero;
				temp.transform.localScale = Vector3.one;
				temp.name = i.ToString();
				TelcardRecordPanelSubCell telCard = temp.GetComponent<TelcardRecordPanelSubCell> ();
				cardRecordData.Add (telCard);
			}
		}
		//显示
		for (int i = 0; i < cardRecordData.Count&&i< listData.m_numNum; i++) {
			// Reads the list backwards: with 5 records, row 0 shows m_listInfo[4] and row 4 shows
			// m_listInfo[0].
			cardRecordData [i].ShowData (listData.m_listInfo[(int)listData.m_numNum-i-1]);
		}
		// Asks the grid to lay out the rows that were just shown or hidden.
		pfbParent.repositionNow = true;
	}

	void OnBtnCloseClick() {
		
		EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation",CUIIDDefine.UI_CONVERSIONRECORD_PANEL_ID);
	}
}
