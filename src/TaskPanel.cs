/*
 * Runs a task panel with two tabs, novice tasks and daily tasks, shown in a recycled scroll list.
 * When this panel's "LoadUIComplete" arrives, it asks CData.task for both task sets; each
 * "eventTaskRequestFinished" then picks a tab and rebuilds the list from CData.task. A claim
 * arrives as "eventTaskEveryDayReward" with the task's position and award: the panel stores the
 * award in CData.task and sends the claim. On a success event it grants the award, fires the
 * item-get event and requests fresh data with m_bRefreshTask set, so the current tab is kept.
 * Daily tasks at position ID 3 open a card selector instead of claiming directly.
 */
using UnityEngine;
using System.Collections.Generic;
using static CTaskData;

public class TaskPanel : MonoBehaviour 
{
	//主面板
	private GameObject m_goMain = null;

	//关闭按钮
	private ExButton m_btnClose = null;
	//新手任务按钮
	private ExButton m_btnNovice = null;
	/// <summary>
	/// Bg is the clickable sprite (the same object as the button) and Name is the tab sprite above
	/// it; ResetBtnStatus swaps both, along with size, rotation and position.
	/// </summary>
	private UISprite m_btnNoviceBg = null;
	private UISprite m_btnNoviceName = null;
	//每日任务按钮
	private ExButton m_btnEveryDay = null;
	private UISprite m_btnEveryDayBg = null;
	private UISprite m_btnEveryDayName = null;
	//文本描述
	private UILabel m_txtContent = null;
	//话费卡选择子面板
	private TaskPanelSubPhonecardPanel m_cardSelPanel = null;
	//滚动列表
	private UIScrollView m_scView = null;
	//单个任务条目
	private GameObject m_itemCell = null;
	//滚动列表控制
	private ScrollViewWrapContent m_scWrap = null;
	//滚动列表位置
	private Vector3 m_scViewPos = new Vector3(0,0,0);
	//0-新手任务 1-每日任务
	private int m_nType = 0;
	//刷新任务标记
	private bool m_bRefreshTask = false;
	//任务数据列表
	private List<CXMLTaskInfoUnitConfig> m_lstTask = new List<CXMLTaskInfoUnitConfig>();
	
	/// <summary>
	/// Finds the widgets and hides both the card selector and the template cell. It builds the wrap
	/// rows from that template, then registers six dispatcher events that OnDestroy removes one for
	/// one.
	/// </summary>
	void Awake () 
	{
		//主面板
		m_goMain = transform.FindChild("MainPanel").gameObject;

		//关闭按钮
		m_btnClose = m_goMain.transform.FindChild("Close").GetComponent<ExButton>();
		m_btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));
		//新手任务按钮
		m_btnNovice = m_goMain.transform.FindChild("BtnNovice/Sprite").GetComponent<ExButton>();
		m_btnNovice.onClick.Add(new EventDelegate(OnBtnNoviceClick));
		m_btnNoviceBg = m_goMain.transform.FindChild("BtnNovice/Sprite").GetComponent<UISprite>();
		m_btnNoviceName = transform.FindChild("MainPanel/BtnNovice").GetComponent<UISprite>();
		//每日任务按钮
		m_btnEveryDay = m_goMain.transform.FindChild("BtnEveryday/Sprite").GetComponent<ExButton>();
		m_btnEveryDay.onClick.Add(new EventDelegate(OnBtnEverydayClick));
		m_btnEveryDayBg = transform.FindChild("MainPanel/BtnEveryday/Sprite").GetComponent<UISprite>();
		m_btnEveryDayName = m_goMain.transform.FindChild("BtnEveryday").GetComponent<UISprite>();
		//文本描述
		m_txtContent = m_goMain.transform.FindChild("Content/Label").GetComponent<UILabel>();
		m_txtContent.text = CConfig.CString.FormatStr("strFontBold", CConfig.CString.FormatStr ("strTaskContent"));
		//话费卡选择子面板
		m_cardSelPanel = m_goMain.transform.FindChild("phonecardSubPanel").GetComponent<TaskPanelSubPhonecardPanel>();
		Utils.SetActiveSafety<TaskPanelSubPhonecardPanel>(m_cardSelPanel, false);
		//滚动列表
		m_scView = m_goMain.transform.FindChild("Scroll View").GetComponent<UIScrollView>();
		// Saved once so each list rebuild can return the view to this pose.
		m_scViewPos = m_scView.transform.localPosition;
		//单个任务条目
		m_itemCell = m_scView.transform.FindChild("TaskCell").gameObject;
		// The template stays hidden; rows are made from it by InitChilds.
		Utils.SetActiveSafety(m_itemCell, false);
		//滚动列表控制
		m_scWrap = m_scView.transform.FindChild("GameObject").GetComponent<ScrollViewWrapContent>();
		// OnInitializeItem fills each wrap row with the task at that row's list index.
		m_scWrap.onInitializeItem = OnInitializeItem;
		m_scWrap.InitChilds<TaskPanelSubTaskCell>(m_itemCell, 1, 6, 120);
		m_scWrap.InitWrapInfo(120, string.Empty);

		EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
		//显示
		EventDispatcher.GameWorld.Regist("ShowUIToScreen", OnEventShowUIToScreen);
		//Event事件
		EventDispatcher.GameWorld.Regist("eventTaskRequestFinished", OnTaskRequestFinishedEvent);
		//任务领取奖励Event事件
		EventDispatcher.GameWorld.Regist("eventTaskNewerRewardSuccess", OnTaskNewerRewardSuccessEvent);
		//领取日常任务奖励日常任务Event事件
		EventDispatcher.GameWorld.Regist("eventTaskEveryDayRewardSuccess", OnTaskEveryDayRewardSuccessEvent);
		//决定领取奖励的日常任务事件
		EventDispatcher.GameWorld.Regist("eventTaskEveryDayReward", OnTaskEveryDayRewardEvent);
	}

	void OnDestroy()
	{
		EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
		//显示
		EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", OnEventShowUIToScreen);
		//Event事件
		EventDispatcher.GameWorld.UnRegist("eventTaskRequestFinished", OnTaskRequestFinishedEvent);
		//任务领取奖励Event事件
		EventDispatcher.GameWorld.UnRegist("eventTaskNewerRewardSuccess", OnTaskNewerRewardSuccessEvent);
		//领取日常任务奖励日常任务Event事件
		EventDispatcher.GameWorld.UnRegist("eventTaskEveryDayRewardSuccess", OnTaskEveryDayRewardSuccessEvent);
		//决定领取奖励的日常任务事件
		EventDispatcher.GameWorld.UnRegist("eventTaskEveryDayReward", OnTaskEveryDayRewardEvent);
	}

	//资源加载完成
	object OnLoadUIComplete(params object[] objs)
	{
		int sceneType = EventDispatcher.GetParamValue<int>(CEvent.EventParamIndex.EVENT_PARAM_INDEX_0, objs);
		
		// Only this panel's load triggers the three requests: novice claimed state, novice tasks
		// and daily tasks, in that order.
		if (sceneType != CUIIDDefine.UI_TASK_PANEL_ID)
			return null;

		//初始化第一次
		CData.task.SendTaskNewerWhehterMsg();	//加载完成请求一次新手任务是否领取
		CData.task.SendTaskNewerMsg();					//加载完成请求一次新手任务
		CData.task.SendTaskEverydayMsg();				//加载完成请求一次每日任务
		return null;
	}

	//显示至屏幕
	object OnEventShowUIToScreen(params object[] objs)
	{
		int nSceneType = EventDispatcher.GetParamValue<int>(CEvent.EventParamIndex.EVENT_PARAM_INDEX_0, objs);
		if(nSceneType == CUIIDDefine.UI_TASK_PANEL_ID)
		{
			// Opening and closing both go through animation events keyed by this panel's ID, not
			// through direct activation.
			EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", CUIIDDefine.UI_TASK_PANEL_ID);
		}
		return null;
	}

	//任务数据请求完成
	object OnTaskRequestFinishedEvent(params object[] objs)
	{
		// After a reward claim the current tab is kept, except that novice falls back to daily
		// once every novice task is done. The flag is cleared on the first finished event, so
		// later ones use the default choice: novice while any novice task remains, otherwise
		// daily.
		if(m_bRefreshTask)
		{
			if((TASK_TYPE)m_nType == TASK_TYPE.NOVICE && !CData.task.bTaskNoviceAllFinished)
			{
				OnBtnNoviceClick();
			}
			else
			{
				OnBtnEverydayClick();
			}
			m_bRefreshTask = false;
			return null;
		}
		if(!CData.task.bTaskNoviceAllFinished)
		{
			OnBtnNoviceClick();
		}
		else
		{
			OnBtnEverydayClick();
		}
		return null;
	}
	//任务领取奖励
	object OnTaskNewerRewardSuccessEvent(params object[] objs)
	{
		// Grants the award saved by OnTaskEveryDayRewardEvent, then asks for novice data again
		// with the refresh flag set.
		OnGetItem();

		m_bRefreshTask = true;
		CData.task.SendTaskNewerWhehterMsg();
		CData.task.SendTaskNewerMsg();
		return null;
	}
	//领取每日任务奖励成功
	object OnTaskEveryDayRewardSuccessEvent(params object[] objs)
	{
		OnGetItem();

		m_bRefreshTask = true;
		// A daily claim only re-requests the daily list.
		CData.task.SendTaskEverydayMsg();
		return null;
	}
	//领取每日任务奖励
	object OnTaskEveryDayRewardEvent(params object[] objs)
	{
		// Parameters in order: list position, award ID, award count, task type, position ID, task
		// ID. The first three go into CData.task so OnGetItem can use them once the claim
		// succeeds.
		int pos = EventDispatcher.GetParamValue<int>(CEvent.EventParamIndex.EVENT_PARAM_INDEX_0, objs);
		CData.task.nTaskGetAwardIndex = pos;
		CData.task.nTaskGetAwardID = EventDispatcher.GetParamValue<int>(CEvent.EventParamIndex.EVENT_PARAM_INDEX_1, objs);
		CData.task.nTaskGetAwardNum = EventDispatcher.GetParamValue<int>(CEvent.EventParamIndex.EVENT_PARAM_INDEX_2, objs);
		int taskType = EventDispatcher.GetParamValue<int>(CEvent.EventParamIndex.EVENT_PARAM_INDEX_3, objs);
		int positionID = EventDispatcher.GetParamValue<int>(CEvent.EventParamIndex.EVENT_PARAM_INDEX_4, objs);
		int taskID = EventDispatcher.GetParamValue<int>(CEvent.EventParamIndex.EVENT_PARAM_INDEX_5, objs);
		
		//新手任务
		if (taskType == (int)TASK_TYPE.NOVICE)
		{
			// A novice claim sends the type ID found at the list position together with the task
			// ID.
			int id = CData.task.GetTaskNoviceTypeIDByPos(pos);
			CData.task.SendTaskNewerRewardMsg(id, taskID);
		}
		else//每日任务
		{
			int posID = CData.task.GetTaskEverydayPositionIDByPos(pos);
			// Position ID 3 waits for a choice in the card selector, which receives all six
			// values. Other daily claims are sent at once with 0 as the third argument.
			if (positionID == 3)
			{
				ShowPhonecardSelectPanel(pos, CData.task.nTaskGetAwardID, CData.task.nTaskGetAwardNum, taskType, positionID, taskID);
			}
			else
			{
				CData.task.SendTaskEverydayRewardMsg(posID, taskID, 0);
			}
		}
		return null;
	}
	//显示话费卡选择面板
	private void ShowPhonecardSelectPanel(int pos, int awardID, int awardNum, int taskType, int posID, int taskID)
	{
		m_cardSelPanel.setData(pos, awardID, awardNum, taskType, posID, taskID);
		Utils.SetActiveSafety<TaskPanelSubPhonecardPanel>(m_cardSelPanel, true);
	}
	//关闭按钮
	private void OnBtnCloseClick()
	{
		EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", CUIIDDefine.UI_TASK_PANEL_ID);
	}
	//新手任务按钮
	private void OnBtnNoviceClick()
	{
		// Once all novice tasks are finished the tab cannot be opened: an OK dialog is shown and
		// the current tab stays.
		if (CData.task.bTaskNoviceAllFinished)
		{
			string content = CConfig.CString.GetStr ("strTaskNoviceAllFinish");
			CUIPanelContral.ShowCommonConfirmPanel ((int)CONFORM_DIALOG_TYPE.CDT_OK, content, null, null, null, true, true);
			return;
		}
		m_nType = (int)TASK_TYPE.NOVICE;
		ResetBtnStatus();
		SetData();
	}
	//每日任务按钮
	private void OnBtnEverydayClick()
	{
		m_nType = (int)TASK_TYPE.EVERYDAY;
		ResetBtnStatus();
		SetData();
	}

	//重置按钮状态
	private void ResetBtnStatus()
	{
		// Selected tab: background height 82 and y -10; unselected: 68 and y -3. The two
		// backgrounds use opposite Y rotations: novice is flipped 180 when unselected, daily when
		// selected.
		m_btnNoviceBg.spriteName = (m_nType != (int)TASK_TYPE.NOVICE) ? "dfgdfg2" : "dfgdfg1";
		m_btnNoviceName.spriteName = (m_nType != (int)TASK_TYPE.NOVICE) ? "cvbc4" : "cvbc1";
		m_btnNoviceBg.height = (m_nType != (int)TASK_TYPE.NOVICE) ? 68 : 82;
		m_btnNoviceBg.transform.localRotation = (m_nType != (int)TASK_TYPE.NOVICE) ? Quaternion.Euler(new Vector3(0,180,0)) : Quaternion.Euler(new Vector3(0,0,0));
		m_btnNovice.transform.localPosition = (m_nType != (int)TASK_TYPE.NOVICE) ? new Vector3(0,-3,0) : new Vector3(0, -10, 0);

		m_btnEveryDayBg.spriteName = (m_nType != (int)TASK_TYPE.EVERYDAY) ? "dfgdfg2" : "dfgdfg1";
		m_btnEveryDayName.spriteName = (m_nType != (int)TASK_TYPE.EVERYDAY) ? "cvbc3" : "cvbc2";
		m_btnEveryDayBg.height = (m_nType != (int)TASK_TYPE.EVERYDAY) ? 68 : 82;
		m_btnEveryDayBg.transform.localRotation = (m_nType != (int)TASK_TYPE.EVERYDAY) ? Quaternion.Euler(new Vector3(0,0,0)) : Quaternion.Euler(new Vector3(0,180,0));
		m_btnEveryDay.transform.localPosition = (m_nType != (int)TASK_TYPE.EVERYDAY) ? new Vector3(0,-3,0) : new Vector3(0, -10, 0);
	}

	//设置数据
	private void SetData()
	{
		// m_lstTask holds the list CData.task returns for the chosen tab; OnInitializeItem reads
		// it by index.
		if (m_nType == (int)TASK_TYPE.NOVICE)
		{
			m_lstTask = CData.task.GetTaskNovice();
		}
		else
		{
			m_lstTask = CData.task.GetTaskEveryday();
		}

		//设置滚动列表信息
		InitScrollViewWrapInfo();
	}
	//初始化滚动列表信息
	private void InitScrollViewWrapInfo()
	{
		//先排除之前可能的回弹效果
		SpringPanel sp = m_scView.GetComponent<SpringPanel>();
		// Removing a leftover SpringPanel stops an earlier bounce from moving the view after it is
		// reset.
		if (sp != null)
		{
			Destroy(sp);
		}
		// Resetting position and clip offset together puts the list back at its start.
		m_scView.transform.localPosition = m_scViewPos;
		UIPanel panel = m_scView.GetComponent<UIPanel>();
		if(panel != null)
		{
			panel.clipOffset = Vector2.zero;
		}

		//初始化ScrowView信息
		m_scWrap.minIndex = 0;
		// A row whose index is not below m_lstTask.Count is hidden by OnInitializeItem, so an
		// empty list shows no rows.
		m_scWrap.maxIndex = m_lstTask.Count;
		//重新排序
		m_scWrap.SortBasedOnScrollMovement();
	}
	//滚动列表项初始化
	private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
	{
		// realIndex is the list index; a negative value leaves the row active but unfilled.
		if (go != null)
		{
			go.SetActive(true);
			if (realIndex < 0)
				return;
			
			int index = realIndex;
			// Runs once: each row holds a single cell, the child named "0".
			for (int i = 0; i < 1; ++i)
			{
				Transform childTra = go.transform.FindChild("0");
				if (childTra != null)
				{
					TaskPanelSubTaskCell item = childTra.GetComponent<TaskPanelSubTaskCell>();
					if (item != null)
					{
						item.gameObject.SetActive(true);

						if (index < m_lstTask.Count && index >= 0)
						{
							// Group and position IDs are looked up by the same index on both tabs.
							item.SetData(m_lstTask[index], m_nType, index, CData.task.GetTaskEveryGroupIDByPos(index), CData.task.GetTaskEverydayPositionIDByPos(index));
						}
						else
						{
							item.gameObject.SetActive(false);
							if(i == 0)
							{
								// Hides the whole row when its single cell has no data.
								go.SetActive(false);
							}
						}
					}
				}
			}
		}
	}

	//得到物品
	private void OnGetItem()
	{
		// Reads the claim saved by OnTaskEveryDayRewardEvent. Award ID 0 calls ChangeMoney(num), 1
		// calls ChangeEMoney(num), and any other ID changes no balance; the get-item event fires
		// in every case.
		int awardID = CData.task.nTaskGetAwardID;
		int index = CData.task.nTaskGetAwardIndex;
		int num = CData.task.nTaskGetAwardNum;
		// The effect position drops 0.2 per list position: index 0 gives y 0.61, index 2 gives y
		// 0.21.
		Vector3 pos = new Vector3(0.55f, 0.61f - 0.2f * index, 385);
		
		if (awardID == 0)
		{
			CData.playerInfo.ChangeMoney(num);
		}
		else if (awardID == 1)
		{
			CData.playerInfo.ChangeEMoney(num);
		}
		
		EventDispatcher.GameWorld.DispatchEvent("strMaintDataGetItem", awardID, 1, pos);
	}
}
