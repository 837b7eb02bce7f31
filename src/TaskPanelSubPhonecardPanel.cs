/*
 * Shows up to three phone card choices for a daily charge task and sends the reward request with
 * the chosen card. Start fills item0 to item2 from the daily task config, loading each card's icon
 * and mapping the item's GameObject to its card ID. Clicking an item stores that ID in
 * m_selectedID. setData has to be called before the apply button is pressed, since OnBtnApplyClick
 * copies those values into CData.task and only sends the reward message when the position ID is
 * the charge slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskPanelSubPhonecardPanel : MonoBehaviour 
{
	void Start () 
	{
		m_btnClose = transform.FindChild ("Close").GetComponent<ExButton>();
		m_btnClose.onClick.Add (new EventDelegate (OnBtnCloseClick));

		ExButton btnApply = transform.FindChild ("BtnGetAward").GetComponent<ExButton>();
		btnApply.onClick.Add(new EventDelegate(OnBtnApplyClick));

		// Slots beyond the configured card count are skipped, so with two cards configured item2
		// keeps whatever active state it already had.
		for (int i = 0; i < 3; ++i)
		{
			if( SingletonConfig<CXMLTaskEverydayConfig>.singleton.GetPhonecardInfoCount() <= i )
				continue;
			Transform transform_item = transform.FindChild( string.Format( "item{0}", i ) );
			if( transform_item == null )
				continue;
			GameObject go_item = transform_item.gameObject;
			go_item.SetActive( true );
			
			stTaskPhoneCardInfo cardInfo = SingletonConfig<CXMLTaskEverydayConfig>.singleton.GetPhoneCardInfo( i );
			UITexture tex = go_item.GetComponent<UITexture>();
			if( tex == null )
				continue;
			CResManager.singleton.LoadItemUIRes(tex, cardInfo.cardID, string.Empty, false, false);
			// The map entry is written before the button check, so an item with a texture but no
			// ExButton has an ID yet can never be selected.
			m_cardIDMap[go_item] = cardInfo.cardID;

			ExButton btn = go_item.GetComponent<ExButton>();
			if( btn == null )
				continue;
			UIEventListener.Get( btn.gameObject ).onClick = OnBtnSpSelect;
		}
	}

	void Update () {
	
	}

	public void setData( int position, int awardID, int awardNum, int taskType, int posID, int taskID )
	{
		m_position = position;
		m_awardID = awardID;
		m_awardNum = awardNum;
		m_taskType = taskType;
		m_posID = posID;
		m_taskID = taskID;
	}

	void OnBtnCloseClick()
	{
		this.gameObject.SetActive(false);
	}

	void OnBtnSpSelect( GameObject obj )
	{
		if( m_cardIDMap.ContainsKey(obj) == false )
			return;
		// m_selectedID stays 0 until an item is clicked, so applying without a selection sends 0
		// as the card ID.
		m_selectedID = m_cardIDMap[obj];
	}

	void OnBtnApplyClick()
	{
		int nEveryDayTaskIndex = m_position;

		CData.task.nTaskGetAwardIndex = nEveryDayTaskIndex;
		CData.task.nTaskGetAwardID = m_awardID;
		CData.task.nTaskGetAwardNum = m_awardNum;

		int nTaskIndex = m_taskType;
		int nEveryDayTaskPosID = m_posID;
		int nTaskID = m_taskID;
		int nTaskEverydayID = CData.task.GetTaskEverydayPositionIDByPos(nEveryDayTaskIndex);

		// For any other position ID the award fields are still written into CData.task, but no
		// message is sent.
		if (nEveryDayTaskPosID == (int)stTaskEverydayInfo.TaskEverydayInfoPos.eTEIP_Charge)
		{
			CData.task.SendTaskEverydayRewardMsg(nTaskEverydayID, nTaskID, m_selectedID);
		}
	}

	ExButton m_btnClose;
	int m_position = 0;
	int m_awardID = 0;
	int m_awardNum = 0;
	int m_taskType = 0;
	int m_posID = 0;
	int m_taskID = 0;

	int m_selectedID = 0;
	private Dictionary<GameObject, int> m_cardIDMap = new Dictionary<GameObject,int> ();
}
