/*
 * Monthly sign-in panel. Awake finds the widgets, hooks the four buttons and registers four
 * GameWorld events, which OnDestroy removes. When this panel's load completes it queries sign-in
 * data. A "signinLoad" event runs Init, which shows one day item per day of the current server
 * month, ticks the signed days and puts an effect on the next unsigned day. The sign-in and
 * make-up buttons send requests. A "signinBtn" event then disables the used button, refreshes
 * items and counts, and dispatches a reward popup for the latest signed day.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SignInPanel : MonoBehaviour
{
	/// <summary>
	/// 31 slots cover the longest month; only the first DaysInMonth of them are activated.
	/// </summary>
	private GameObject[] items = new GameObject[31];

	private ExButton btn_Close;

	private ExButton btn_Help;

	private ExButton btn_SignIn;

	private ExButton btn_SupplementSignIn;

	private UILabel labelSupplementSignINeedDiamond;

	private UILabel labelSupplementSignInNum;

	private UILabel labelSingnInNum;

	private UILabel labelSingnInNumTip;

	private UILabel labelSupplementSignInNumTip;

	private UILabel labelSingnTip;

	private GameObject effectPfb;

	private int maxDay;

	private void Awake()
	{
		this.CreateUI();
		UIEventListener.Get(this.btn_Close.gameObject).onClick = new UIEventListener.VoidDelegate(this.Btn_Close);
		UIEventListener.Get(this.btn_Help.gameObject).onClick = new UIEventListener.VoidDelegate(this.Btn_Help);
		UIEventListener.Get(this.btn_SignIn.gameObject).onClick = new UIEventListener.VoidDelegate(this.Btn_SignIn);
		UIEventListener.Get(this.btn_SupplementSignIn.gameObject).onClick = new UIEventListener.VoidDelegate(this.Btn_SupplementSignIn);
		this.btn_SignIn.SetBtnTypeToBigBtn();
		this.btn_SupplementSignIn.SetBtnTypeToBigBtn();
		EventDispatcher.GameWorld.Regist("signinBtn", new MyEventHandler(this.UpdeteUIShow));
		EventDispatcher.GameWorld.Regist("signinLoad", new MyEventHandler(this.Init));
		EventDispatcher.GameWorld.Regist("LoadUIComplete", new MyEventHandler(this.OnLoadUIComplete));
		EventDispatcher.GameWorld.Regist("ShowUIToScreen", new MyEventHandler(this.OnShowUIToScreen));
	}

	private void OnDestroy()
	{
		// Mirrors the four registrations made in Awake.
		EventDispatcher.GameWorld.UnRegist("signinBtn", new MyEventHandler(this.UpdeteUIShow));
		EventDispatcher.GameWorld.UnRegist("signinLoad", new MyEventHandler(this.Init));
		EventDispatcher.GameWorld.UnRegist("LoadUIComplete", new MyEventHandler(this.OnLoadUIComplete));
		EventDispatcher.GameWorld.UnRegist("ShowUIToScreen", new MyEventHandler(this.OnShowUIToScreen));
	}

	private void CreateUI()
	{
		this.btn_Close = base.transform.FindChild("MainPanel/Btns/btn_Close").GetComponent<ExButton>();
		this.btn_Help = base.transform.FindChild("MainPanel/Btns/btn_Help").GetComponent<ExButton>();
		this.btn_SignIn = base.transform.FindChild("MainPanel/Btns/btn_SignIn").GetComponent<ExButton>();
		this.btn_SupplementSignIn = base.transform.FindChild("MainPanel/Btns/btn_buSignIn").GetComponent<ExButton>();
		this.labelSupplementSignINeedDiamond = this.btn_SupplementSignIn.transform.FindChild("Label").GetComponent<UILabel>();
		this.labelSupplementSignInNum = base.transform.FindChild("MainPanel/buqian/Label").GetComponent<UILabel>();
		this.labelSingnInNum = base.transform.FindChild("MainPanel/qiandao/Label").GetComponent<UILabel>();
		this.labelSupplementSignInNumTip = base.transform.FindChild("MainPanel/buqian").GetComponent<UILabel>();
		this.labelSingnInNumTip = base.transform.FindChild("MainPanel/qiandao").GetComponent<UILabel>();
		this.labelSingnTip = base.transform.FindChild("MainPanel/Btns/Label").GetComponent<UILabel>();
		this.effectPfb = base.transform.FindChild("MainPanel/Effect/UI_QianDao").gameObject;
		// The effect is kept hidden as a template; day items clone it in CreateEffict.
		this.effectPfb.SetActive(false);
		NGUITools.RegisterUIEffect(this.effectPfb);
		for (int i = 0; i < this.items.Length; i++)
		{
			// Children Item0 to Item30 must all exist, since a missing one makes FindChild return
			// null and the gameObject access throws.
			this.items[i] = base.transform.FindChild("MainPanel/Items/Item" + i).gameObject;
			this.items[i].SetActive(false);
		}
	}

	private object OnLoadUIComplete(object[] objs)
	{
		int paramValue = EventDispatcher.GetParamValue<int>(0, objs);
		// Load events for other panels are ignored, so only this panel's load triggers the query.
		if (paramValue != CUIIDDefine.UI_SIGNIN_PANEL_ID)
		{
			return null;
		}
		CData.signin.QuerySignin();
		return null;
	}

	private object OnShowUIToScreen(params object[] objs)
	{
		int paramValue = EventDispatcher.GetParamValue<int>(0, objs);
		if (paramValue == CUIIDDefine.UI_SIGNIN_PANEL_ID)
		{
			EventDispatcher.GameWorld.DispatchEvent("str_open_ui_animation", new object[]
			{
				CUIIDDefine.UI_SIGNIN_PANEL_ID
			});
		}
		return null;
	}

	private object Init(object[] objs)
	{
		List<CXMLSinginUnitConfig> listSinginData = CConfig.XMLSignin.listSinginData;
		if (listSinginData == null)
		{
			return null;
		}
		// Init only ever disables the sign-in button; it never re-enables it.
		if (CData.signin.IsTodaySign)
		{
			UISprite sprSignIn = this.btn_SignIn.GetComponent<UISprite>();
			sprSignIn.spriteName = "jryqd";
			this.btn_SignIn.isEnabled = false;
		}
		this.maxDay = this.GetSignMaxDay();
		// listSinginData is indexed up to maxDay - 1, so it needs at least as many entries as the
		// month has days.
		for (int i = 0; i < this.maxDay; i++)
		{
			SignInPanelSubItem subItem = this.items[i].GetComponent<SignInPanelSubItem>();
			subItem.gameObject.SetActive(true);
			// Example: SignNum 5 ticks items 0 to 4; if today is not signed yet, item 5 also gets
			// the effect.
			if (i < CData.signin.SignNum)
			{
				subItem.ShowData(listSinginData[i], true);
			}
			else
			{
				subItem.ShowData(listSinginData[i], false);
			}
			if (i == CData.signin.SignNum && !CData.signin.IsTodaySign)
			{
				subItem.CreateEffict(this.effectPfb);
			}
		}
		int nMaxDay = this.GetSignMaxDay();
		// Builds text such as "5/30" from the signed count and the month length.
		string strText = string.Concat(new object[]
		{
			CData.signin.SignNum,
			"/",
			nMaxDay
		});
		this.labelSingnInNum.text = Utils.GetBoldFontText(strText);
		// Make-up is disabled when no make-up days remain or one was already used today.
		if (CData.signin.RetroactiveDayNum == 0 || CData.signin.IsTodayTroactive)
		{
			UISprite sprSupplementSignIn = this.btn_SupplementSignIn.GetComponent<UISprite>();
			sprSupplementSignIn.spriteName = "jryqd1";
			this.btn_SupplementSignIn.isEnabled = false;
			GameObject goSprite = this.btn_SupplementSignIn.transform.FindChild("Sprite").gameObject;
			Utils.SetActiveSafety(goSprite, false);
			Utils.SetActiveSafety<UILabel>(this.labelSupplementSignINeedDiamond, false);
		}
		this.labelSupplementSignInNum.text = Utils.GetBoldFontText(CData.signin.RetroactiveDayNum.ToString());
		this.labelSupplementSignINeedDiamond.text = Utils.GetBoldFontText(CConfig.XMLSignin.signNeedNum.ToString());
		this.labelSupplementSignInNumTip.text = CConfig.CString.GetStr("str_addUp_signin_num");
		this.labelSingnInNumTip.text = CConfig.CString.GetStr("str_time_buqian");
		this.labelSingnTip.text = CConfig.CString.GetStr("str_signin_tip");
		return null;
	}

	private int GetSignMaxDay()
	{
		DateTime serverTimeWithDateTime = Utils.GetServerTimeWithDateTime();
		int year = serverTimeWithDateTime.Year;
		// Year and month come from two separate server-time reads.
		int month = Utils.GetServerTimeWithDateTime().Month;
		return DateTime.DaysInMonth(year, month);
	}

	private void Btn_Close(GameObject go)
	{
		EventDispatcher.GameWorld.DispatchEvent("str_close_ui_animation", new object[]
		{
			CUIIDDefine.UI_SIGNIN_PANEL_ID
		});
	}

	private void Btn_SignIn(GameObject go)
	{
		// Clicking again after today's sign-in does nothing.
		if (!CData.signin.IsTodaySign)
		{
			CData.signin.SigninRequest();
		}
	}

	private void Btn_SupplementSignIn(GameObject go)
	{
		// Make-up is only offered after today's own sign-in.
		if (!CData.signin.IsTodaySign)
		{
			CUIPanelContral.ShowCommonConfirmPanel((int)CONFORM_DIALOG_TYPE.CDT_OK, CConfig.CString.GetStr("str_isnoCat_Signin"), null, null, null, true, true);
		}
		else
		{
			DateTime serverTimeWithDateTime = Utils.GetServerTimeWithDateTime();
			// Example: on day 10 with SignNum 10 no day is missing and the no-make-up message
			// shows; with SignNum 7 the check passes.
			if (serverTimeWithDateTime.Day <= CData.signin.SignNum)
			{
				CUIPanelContral.ShowCommonConfirmPanel((int)CONFORM_DIALOG_TYPE.CDT_OK, CConfig.CString.GetStr("str_NoCat_Signin"), null, null, null, true, true);
			}
			else if (CData.playerInfo.unRedGem < CConfig.XMLSignin.signNeedNum)
			{
				// The dialog's callback opens the recharge panel, so a short player can top up
				// straight from here.
				CUIPanelContral.ShowCommonConfirmPanel((int)CONFORM_DIALOG_TYPE.CDT_OK, CConfig.CString.GetStr("diamondInsufficient"), delegate
				{
					CUIPanelContral.ShowUIRechargePanel(1, false, false);
				}, null, null, true, true);
			}
			else if (CData.signin.IsTodaySign && Utils.GetServerTimeWithDateTime().Day > CData.signin.SignNum)
			{
				// Reaching this branch means today is signed, a day is missing and the gems cover
				// signNeedNum.
				CData.signin.BuSignRequest();
			}
		}
	}

	private void Btn_Help(GameObject go)
	{
	}

	private object UpdeteUIShow(object[] objs)
	{
		// The parameter picks which button to switch to its done look; any other value goes
		// straight to the refresh below.
		CommonDefine.SIGNIN_TYPE paramValue = EventDispatcher.GetParamValue<CommonDefine.SIGNIN_TYPE>(0, objs);
		if (paramValue == CommonDefine.SIGNIN_TYPE.BTN_SIGNIN)
		{
			UISprite sprSignIn = this.btn_SignIn.GetComponent<UISprite>();
			sprSignIn.spriteName = "jryqd";
			this.btn_SignIn.isEnabled = false;
		}
		else if (paramValue == CommonDefine.SIGNIN_TYPE.BTN_BUSIGNIN)
		{
			UISprite sprSupplementSignIn = this.btn_SupplementSignIn.GetComponent<UISprite>();
			sprSupplementSignIn.spriteName = "jryqd1";
			this.btn_SupplementSignIn.isEnabled = false;
			GameObject goSprite = this.btn_SupplementSignIn.transform.FindChild("Sprite").gameObject;
			Utils.SetActiveSafety(goSprite, false);
			Utils.SetActiveSafety<UILabel>(this.labelSupplementSignINeedDiamond, false);
		}
		List<CXMLSinginUnitConfig> listSinginData = CConfig.XMLSignin.listSinginData;
		if (listSinginData == null)
		{
			return null;
		}
		// Index of the day just claimed; with SignNum 0 it is -1, and no reward popup is sent.
		int nClaimedIndex = CData.signin.SignNum - 1;
		if (nClaimedIndex >= 0 && nClaimedIndex < this.items.Length && nClaimedIndex < listSinginData.Count && UICamera.mainCamera != null)
		{
			// The item's viewport position lets the reward popup start from the claimed day's
			// cell.
			CXMLSinginUnitConfig cXMLSinginUnitConfig = listSinginData[CData.signin.SignNum - 1];
			Vector3 position = UICamera.mainCamera.WorldToViewportPoint(this.items[nClaimedIndex].transform.position);
			EventDispatcher.GameWorld.DispatchEvent("strMaintDataGetItem", new object[]
			{
				cXMLSinginUnitConfig.Itemid,
				cXMLSinginUnitConfig.Num,
				position
			});
		}
		// Uses the maxDay that Init stored, so before Init runs it is 0 and no items refresh.
		for (int i = 0; i < this.maxDay; i++)
		{
			SignInPanelSubItem subItem = this.items[i].GetComponent<SignInPanelSubItem>();
			subItem.gameObject.SetActive(true);
			// Each item gets ShowData twice; the second call decides the final signed state.
			subItem.ShowData(listSinginData[i], false);
			if (i < CData.signin.SignNum)
			{
				subItem.ShowData(listSinginData[i], true);
			}
			else
			{
				subItem.ShowData(listSinginData[i], false);
			}
		}
		int nMaxDay = this.GetSignMaxDay();
		string strText = string.Concat(new object[]
		{
			CData.signin.SignNum,
			"/",
			nMaxDay
		});
		// Unlike Init, this count is set without bold formatting.
		this.labelSingnInNum.text = strText;
		this.labelSupplementSignInNum.text = Utils.GetBoldFontText(CData.signin.RetroactiveDayNum.ToString());
		return null;
	}
}
