/*
 * Fills one task row with its icon, name, progress bar and reward, and lets its button request the
 * reward. SetData caches the row's list position, IDs and reward so that OnBtnGetAwardClick can
 * broadcast them as the "eventTaskEveryDayReward" event, in the same order that
 * TaskPanelSubPhonecardPanel.setData takes its parameters. Awake resolves the child widgets, so it
 * has to run before SetData. The button is enabled only when progress is full and, for the charge
 * task, the exchange limit has not been reached.
 */
using UnityEngine;

public class TaskPanelSubTaskCell : MonoBehaviour {
	
	void Awake () {

		m_sprTaskIcon = transform.FindChild ("SprTaskIcon").GetComponent<UISprite>();
		m_txtName = transform.FindChild ("Name").GetComponent<UILabel>();
		m_progress = transform.FindChild ("Progress Bar").GetComponent<UIProgressBar>();

		m_itemIcon = transform.FindChild ("Item/Icon").GetComponent<UITexture>();
		m_itemNum = transform.FindChild ("Item/Num").GetComponent<UILabel>();

		m_btnGetAward = transform.FindChild ("BtnGetAward").GetComponent<ExButton>();
		m_btnGetAward.onClick.Add (new EventDelegate (OnBtnGetAwardClick));
		m_btnGetAward.SetBtnTypeToBigBtn ();
	}

	void OnBtnGetAwardClick()
	{
		object[] eventPara = { m_nPosition, m_nAwardID, m_nAwardNum, m_nTaskType, m_nPosID, m_nTaskID };
		EventDispatcher.GameWorld.DispatchEvent ("eventTaskEveryDayReward", eventPara);
	}

	public void SetData(CXMLTaskInfoUnitConfig taskInfo, int nTaskType, int nListPos, int nGroup, int nEveryDayTaskPosID)
	{
		// A null config leaves every widget and cached value from the previous call unchanged.
		if (taskInfo == null)
			return;

		m_nPosition = nListPos;
		m_nTaskID = taskInfo.nTaskID;
		m_nTaskType = nTaskType;
		m_nAwardID = taskInfo.nRewardID;
		m_nAwardNum = taskInfo.nRewardNum;
		m_nPosID = nEveryDayTaskPosID;

		float fProgressBarValue = 0f;
		bool bIsHidenGetAwardBtn = false;
		// 设置道具图标
		CResManager.singleton.LoadItemUIRes (m_itemIcon, taskInfo.nRewardID, string.Empty, false, false);
		m_itemNum.text = taskInfo.nRewardNum.ToString ();

		if (nTaskType == (int)CTaskData.TASK_TYPE.NOVICE)
		{
			// Novice rows past the third keep whatever sprite the icon already had.
			if (nListPos == 0)
			{
				m_sprTaskIcon.spriteName = "yxrw9";
			}
			else if (nListPos == 1)
			{
				m_sprTaskIcon.spriteName = "yxrw10";
			}
			else if (nListPos == 2)
			{
				m_sprTaskIcon.spriteName = "yxrw12";
			}

			m_txtName.text = CConfig.CString.FormatStr("strFontBold", taskInfo.strName);
			// The cast to float makes a current value of 3 against a target of 5 give 0.6 instead
			// of integer 0.
			fProgressBarValue = ((float)CData.task.GetTaskNoviceCurValueByPos(nListPos) / taskInfo.nValue);
		}
		else
		{
			int nTaskCurValue = CData.task.GetTaskEveryDayCurValueByPos(nListPos);
			string strTaskDesc = CConfig.CString.FormatStr("strFontBold", taskInfo.strDesc);
			if (nEveryDayTaskPosID == (int)stTaskEverydayInfo.TaskEverydayInfoPos.eTEIP_Signin)
			{
				// Group 4 of the sign-in task gets a different icon from the other groups.
				if (nGroup == 4)
					m_sprTaskIcon.spriteName = "yxrw15";
				else
					m_sprTaskIcon.spriteName = "yxrw8";
			}
			else if (nEveryDayTaskPosID == (int)stTaskEverydayInfo.TaskEverydayInfoPos.eTEIP_Share)
			{
				m_sprTaskIcon.spriteName = "yxrw16";
			}
			else if (nEveryDayTaskPosID == (int)stTaskEverydayInfo.TaskEverydayInfoPos.eTEIP_Charge)
			{
				m_sprTaskIcon.spriteName = "yxrw18";
				// For the charge task, progress counts the required item in the bag rather than
				// the stored daily value.
				nTaskCurValue = CData.item.GetBagItemNum(taskInfo.nNeedItemID);

				int addPhoneCardCount = CData.playerInfo.PlayerVipLevel;
				CXMLVIPUnitConfig vipConfig = CData.playerInfo.GetCurrVipConfig();
				int curPhoneCardCount = 0;
				if (vipConfig != null) {
					curPhoneCardCount = vipConfig.ExchangeCard;
				}
				// The reward label is replaced by used/limit, for example 2/5 after two exchanges
				// with a VIP config allowing five; with no VIP config the limit is 0.
				m_itemNum.text = CData.task.GetTaskEveryDayCurValueByPos(nListPos) + "/"  + curPhoneCardCount;
				// Reaching the limit disables the button even at full progress, so with no VIP
				// config the limit of 0 keeps it disabled.
				if (CData.task.GetTaskEveryDayCurValueByPos(nListPos) >= curPhoneCardCount) {
					bIsHidenGetAwardBtn = true;
				}
			}

			m_txtName.text = strTaskDesc;
			// A target of zero counts as complete.
			if (taskInfo.nValue != 0)
				fProgressBarValue = ((float)nTaskCurValue / taskInfo.nValue);
			else
				fProgressBarValue = 1f;
		}

		// Clamped so that a bag count of 7 against a target of 5 shows a full bar instead of 1.4.
		m_progress.value = fProgressBarValue > 1f ? 1 : fProgressBarValue;

		m_btnGetAward.SetGrayColor(CommonDefine.COLOR_BRIGHTNESS_NOT_TRANSLUCENT, CommonDefine.COLOR_BRIGHTNESS_TRANSLUCENT);
		// Any ratio of 1 or more enables the button unless the charge limit flag was set above.
		bool isEnabled = m_progress.value >= 1 && !bIsHidenGetAwardBtn;
		m_btnGetAward.isGrayModel = !isEnabled;
		m_btnGetAward.isEnabled = isEnabled;
	}

	UISprite m_sprTaskIcon;
	UILabel	m_txtName;
	UIProgressBar m_progress;

	UITexture m_itemIcon;
	UILabel m_itemNum;
	ExButton m_btnGetAward;

	int m_nTaskType = 0;
	int m_nPosition = 0;
	int m_nTaskID = 0;
	int m_nAwardID = 0;
	int m_nAwardNum = 0;
	int m_nPosID = 0;
}
