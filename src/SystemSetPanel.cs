/*
 * Drives a settings panel with two views: a main view (music and sound sliders, an effects toggle,
 * a language row, a code-exchange row, close and logout buttons) and a language picker that
 * replaces it. Awake finds every widget by child path and wires the click and slider callbacks.
 * InitShowData then waits for the "LoadUIComplete" event carrying this panel's ID and fills the
 * widgets from the stored sound, effect and language state. Toggles move a knob between x = 66
 * (on) and x = -66 (off) and write the new state back through CLocalDataManager at once. The
 * picker keeps a pending choice in languageType that only the confirm button saves.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;
using Network;

public class SystemSetPanel : MonoBehaviour 
{
	GameObject goSystermSetPanel;
	GameObject goLanguageSetPanel;

	//语言
	private const int LAN_CHINA = 0;	//中文
	private const int LAN_ENGLISH = 1;	//英文
	private const int LAN_JAPAN = 2;		//日语
	private const int LAN_KOREAN = 3;		//韩语

	UIScrollBar scrolBarMusic;
	UISprite sprMusic;//音乐
	UIScrollBar scrolBarSound;
	UISprite sprSound;//音效
	GameObject goEffexts;//特效

	UIButton btnEffexts;//特效
	UILabel labelLanguage;//语言


	ExButton btnLanguage;
	/// <summary>
	/// Picker buttons indexed by language code: 0 Chinese, 1 English, 2 Japanese, 3 Korean. Awake
	/// fills them in that order so ShowBtnState can compare the index with languageType directly.
	/// </summary>
	GameObject[] goSprites = new GameObject[4];
	GameObject goLanguage;
	GameObject goBtn1;
	ExButton btnExchange;
	UIInput m_activationCode;
	GameObject goExchange;
	ExButton btnClose;
	ExButton btnSetAccount;
	ExButton btnCloseLanguage;
	ExButton btnConfirm;
	ExButton btnChinaese;
	ExButton btnEnglish;
	ExButton btnJapanese;
	ExButton btnKorean;


	/// <summary>
	/// Mirrors the effects setting; InitShowData seeds it from CData.fight so the first toggle
	/// flips the real value.
	/// </summary>
	bool isPlay=true;
	/// <summary>
	/// Pending picker choice: InitShowData and BtnCloseLanguage overwrite it from saved data, and
	/// only BtnConfirm saves it.
	/// </summary>
	int languageType;
	int language = LAN_ENGLISH;
	/// <summary>
	/// True while the language toggle is on its Chinese side, so the next OnChange click switches
	/// to Vietnamese.
	/// </summary>
	bool isChange=true;
	/// <summary>
	/// Vertical gap between the rows that SetFunOpen stacks.
	/// </summary>
	static int SPACEING_Y = 50;
	/// <summary>
	/// Language row's original position, used as the top slot in SetFunOpen's layout.
	/// </summary>
	Vector3 posFirst;

	void Awake()
	{
		goSystermSetPanel = transform.FindChild("system").gameObject;
		goLanguageSetPanel = transform.FindChild("Language").gameObject;
		scrolBarMusic = goSystermSetPanel.transform.FindChild("music/Scroll Bar").GetComponent<UIScrollBar>();
		sprMusic = goSystermSetPanel.transform.FindChild("music/Scroll Bar/Sprite").GetComponent<UISprite>();
		scrolBarSound = goSystermSetPanel.transform.FindChild("Sound/Scroll Bar").GetComponent<UIScrollBar>();
		sprSound = goSystermSetPanel.transform.FindChild("Sound/Scroll Bar/Sprite").GetComponent<UISprite>();
		btnEffexts = goSystermSetPanel.transform.FindChild("Effects/BtnEffects").GetComponent<UIButton>();
		goEffexts = goSystermSetPanel.transform.FindChild("Effects/BtnEffects/btn1").gameObject;
		labelLanguage = goSystermSetPanel.transform.FindChild("Language/Label").GetComponent<UILabel>();
		btnLanguage = goSystermSetPanel.transform.FindChild("Language/btn2").GetComponent<ExButton>();
		UIButton btnSet = goSystermSetPanel.transform.FindChild("Language/BtnSet").GetComponent<UIButton>();
		goBtn1 = goSystermSetPanel.transform.FindChild("Language/BtnSet/btn1").gameObject;
		UIEventListener.Get(btnSet.gameObject).onClick = OnChange;

		Utils.AttachGameObjectByPath(ref goLanguage, goSystermSetPanel, "Language");
		// Captured here, before SetFunOpen ever moves the row, so every re-layout starts from the
		// same anchor.
		posFirst = goLanguage.transform.localPosition;

		btnExchange = goSystermSetPanel.transform.FindChild("exchange/btn3").GetComponent<ExButton>();
		m_activationCode = goSystermSetPanel.transform.FindChild ("exchange/UIInput").GetComponent<UIInput> ();
		Utils.AttachGameObjectByPath(ref goExchange, goSystermSetPanel, "exchange");

		btnClose = goSystermSetPanel.transform.FindChild ("btnClose").GetComponent<ExButton> ();
		btnSetAccount = goSystermSetPanel.transform.FindChild ("btnSetAccount").GetComponent<ExButton> ();

		btnCloseLanguage = goLanguageSetPanel.transform.FindChild ("btnClose").GetComponent<ExButton> ();
		btnConfirm = goLanguageSetPanel.transform.FindChild ("btnOk").GetComponent<ExButton> ();
		btnChinaese = goLanguageSetPanel.transform.FindChild ("Chinese/btn1").GetComponent<ExButton> ();
		goSprites [0] = btnChinaese.gameObject;
		btnEnglish = goLanguageSetPanel.transform.FindChild ("English/btn1").GetComponent<ExButton> ();
		goSprites [1] = btnEnglish.gameObject;
		btnJapanese = goLanguageSetPanel.transform.FindChild ("Japanese/btn1").GetComponent<ExButton> ();
		goSprites [2] = btnJapanese.gameObject;
		btnKorean = goLanguageSetPanel.transform.FindChild ("Korean/btn1").GetComponent<ExButton> ();
		goSprites [3] = btnKorean.gameObject;

		// Paired with UnRegist in OnDestroy so the handler does not outlive the panel.
		EventDispatcher.GameWorld.Regist ("LoadUIComplete", InitShowData);
		UIEventListener.Get(btnEffexts.gameObject).onClick = BtnEffexts;
		UIEventListener.Get(btnLanguage.gameObject).onClick = BtnLanguage;
		UIEventListener.Get(btnExchange.gameObject).onClick = BtnExchange;

		UIEventListener.Get(btnClose.gameObject).onClick = BtnClose;
		UIEventListener.Get(btnSetAccount.gameObject).onClick = BtnSetAccount;
		UIEventListener.Get(btnCloseLanguage.gameObject).onClick = BtnCloseLanguage;
		UIEventListener.Get(btnChinaese.gameObject).onClick = BtnChinaese;
		UIEventListener.Get(btnEnglish.gameObject).onClick = BtnEnglish;
		UIEventListener.Get(btnJapanese.gameObject).onClick = BtnJapanese;
		UIEventListener.Get(btnKorean.gameObject).onClick = BtnKorean;
		UIEventListener.Get(btnConfirm.gameObject).onClick = BtnConfirm;

		// Slider changes apply and save the volume right away; there is no separate confirm step.
		EventDelegate.Add (scrolBarMusic.onChange, UptateSprMusic);
		EventDelegate.Add (scrolBarSound.onChange, UptateSprSound);

	}

	/// <summary>
	/// Handles the BtnSet toggle in the language row. Each click flips between Vietnamese and
	/// Chinese (Simplified) and moves the knob to match. It stores the language name in PlayerPrefs
	/// under "LanguageSetting" for InitShowData to read back, and saves a numeric code (2 for
	/// Vietnamese, 1 for Chinese) through CLocalDataManager.
	/// </summary>
	void OnChange(GameObject go)
	{
		if (isChange) {
			isChange = false;
			goBtn1.transform.localPosition = new Vector3(66, 0.6f, 0);
			LocalizationManager.CurrentLanguage = "Vietnamese";
			language = 2;
		} else {
			isChange = true;
			goBtn1.transform.localPosition = new Vector3(-66,0.6f, 0);
			LocalizationManager.CurrentLanguage = "Chinese (Simplified)";
			language = 1;
		}
		PlayerPrefs.SetString("LanguageSetting",LocalizationManager.CurrentLanguage);
		Singleton<CLocalDataManager>.singleton.SaveLanguage (language);
	}


	void OnDestroy()
	{
		EventDispatcher.GameWorld.UnRegist ("LoadUIComplete", InitShowData);
	}

	/// <summary>
	/// Ignores the event unless parameter 0 is this panel's UI ID. The label comes from the saved
	/// language code; a code outside 0 to 3 leaves the label text unchanged.
	/// </summary>
	object InitShowData(object[] objs)
	{
		int sceneType = EventDispatcher.GetParamValue<int>(CEvent.EventParamIndex.EVENT_PARAM_INDEX_0, objs);
		
		if (sceneType != CUIIDDefine.UI_SYSTEM_SET_PANEL_ID)
			return null;

		//语言
		languageType = Singleton<CLocalDataManager>.singleton.GetGameLanguageType();
		if(languageType == LAN_CHINA)
		{
			labelLanguage.text = CConfig.CString.FormatStr ("luaguageChinese");
		}
		else if(languageType == LAN_ENGLISH)
		{
			labelLanguage.text = CConfig.CString.FormatStr ("luaguageEnglish");
		}
		else if(languageType == LAN_JAPAN)
		{
			labelLanguage.text = CConfig.CString.FormatStr ("luaguageJapanese");
		}
		else if(languageType == LAN_KOREAN)
		{
			labelLanguage.text = CConfig.CString.FormatStr ("luaguageKorean");
		}

		//特效
		bool bIsOn = CData.fight.IsOnGameEffect();
		isPlay = bIsOn;
		if (bIsOn)
		{
			goEffexts.transform.localPosition = new Vector3(66, 0.6f, 0);
		}
		else
		{
			goEffexts.transform.localPosition = new Vector3(-66, 0.6f, 0);
		}


		// Knob position and isChange both come from the stored language name; any value other than
		// "Vietnamese" puts the knob at -66 and arms the next click to switch to Vietnamese.
		string lan = PlayerPrefs.GetString ("LanguageSetting");
		isChange = lan != "Vietnamese";
		if (lan == "Vietnamese")
		{
			goBtn1.transform.localPosition = new Vector3(66, 0.6f, 0);
		}
		else
		{
			goBtn1.transform.localPosition = new Vector3(-66, 0.6f, 0);
		}

		//音乐
		float moicValue = CSoundManager.singleton.musicVolume;
		sprMusic.fillAmount = moicValue;
		scrolBarMusic.value = moicValue;
		//音效
		float soundValue = CSoundManager.singleton.soundVolume;
		sprSound.fillAmount = soundValue;
		scrolBarSound.value = soundValue;

        // Runs last so the row layout follows the current feature flags each time the panel loads.
        SetFunOpen();
		return null;
	}

	/// <summary>
	/// Returns to the main view and rebuilds the label from the saved code. Because languageType is
	/// overwritten here, any unconfirmed pick is discarded.
	/// </summary>
	void BtnCloseLanguage(GameObject go)
	{
		goLanguageSetPanel.SetActive(false);
		goSystermSetPanel.SetActive(true);
		languageType = Singleton<CLocalDataManager>.singleton.GetGameLanguageType();
		if(languageType == LAN_CHINA)
		{
			labelLanguage.text = CConfig.CString.FormatStr ("luaguageChinese");
		}
		else if(languageType == LAN_ENGLISH)
		{
			labelLanguage.text = CConfig.CString.FormatStr ("luaguageEnglish");
		}
		else if(languageType == LAN_JAPAN)
		{
			labelLanguage.text = CConfig.CString.FormatStr ("luaguageJapanese");
		}
		else if(languageType == LAN_KOREAN)
		{
			labelLanguage.text = CConfig.CString.FormatStr ("luaguageKorean");
		}
	}

	/// <summary>
	/// The four pick handlers only change the pending code and the highlight; nothing is saved
	/// until BtnConfirm.
	/// </summary>
	void BtnChinaese(GameObject go)
	{
		languageType = 0;
		ShowBtnState ();
	}
	void BtnEnglish(GameObject go)
	{
		languageType = 1;
		ShowBtnState ();
	}
	void BtnJapanese(GameObject go)
	{
		languageType = 2;
		ShowBtnState ();
	}
	void BtnKorean(GameObject go)
	{
		languageType = 3;
		ShowBtnState ();
	}

	/// <summary>
	/// Saves the pending code first, so BtnCloseLanguage then reads back the new value and shows
	/// its label.
	/// </summary>
	void BtnConfirm(GameObject go)
	{
		Singleton<CLocalDataManager>.singleton.SaveLanguage (languageType);
		BtnCloseLanguage (null);
	}

	/// <summary>
	/// Highlights the button whose index equals languageType and resets the other three; for
	/// example, languageType 2 highlights goSprites[2] only. Each button needs a child named
	/// "Label" for its text colour.
	/// </summary>
	void ShowBtnState()
	{
		for(int i=0;i<goSprites.Length;i++)
		{
			if (languageType == i)
			{
				UISprite sp = goSprites[i].GetComponent<UISprite>();
				sp.spriteName = "cfghfh2";
				UILabel txt = goSprites[i].transform.FindChild("Label").GetComponent<UILabel>();
				txt.effectColor = new Color(0x0E/255f, 0x96/255f, 0xB8/255f);
			}
			else
			{
				UISprite sp = goSprites[i].GetComponent<UISprite>();
				sp.spriteName = "cfghfh1";
				UILabel txt = goSprites[i].transform.FindChild("Label").GetComponent<UILabel>();
				txt.effectColor = new Color(0xB1/255f, 0x97/255f, 0x9E/255f);
			}
		}
	}

	/// <summary>
	/// Flips isPlay and moves the knob (on at 66, off at -66). It then pushes the value into
	/// CData.fight and asks CLocalDataManager to save the change.
	/// </summary>
	void BtnEffexts(GameObject go)
	{
		if(isPlay)
		{
			isPlay = false;
			goEffexts.transform.localPosition = new Vector3(-66,0.6f, 0);
		}
		else
		{
			isPlay = true;
			goEffexts.transform.localPosition = new Vector3(66,0.6f,0);
		}
		CData.fight.SetGameEffect(isPlay);
		Singleton<CLocalDataManager>.singleton.SaveGameEffectChange ();
	}

	/// <summary>
	/// Opens the picker with the highlight matching languageType, which holds the saved code last
	/// read by InitShowData or BtnCloseLanguage.
	/// </summary>
	void BtnLanguage(GameObject go)
	{
		goLanguageSetPanel.SetActive(true);
		goSystermSetPanel.SetActive(false);
		ShowBtnState ();
	}

	/// <summary>
	/// Sends a non-empty code as a CMsgActivationCode through NetworkMgr. An empty or null field
	/// only shows the "activation_code_empty" message. The input is left as typed either way.
	/// </summary>
	void BtnExchange(GameObject go)
	{
		string CDkey = m_activationCode.value;
		if (!string.IsNullOrEmpty (CDkey)) {
			CMsgActivationCode msgCDKEY = new CMsgActivationCode ();
			msgCDKEY.Create (CDkey);
			Singleton<NetworkMgr>.singleton.SendMsg (msgCDKEY);
		} else {
			CUIPanelContral.ShowCommonConfirmPanelWithOkByKey ("activation_code_empty");
		}
	}

	/// <summary>
	/// Each slider change feeds the fill sprite, the sound manager and storage together, so all
	/// three stay in step.
	/// </summary>
	void UptateSprSound()
	{
		sprSound.fillAmount = scrolBarSound.value;
		CSoundManager.singleton.soundVolume = scrolBarSound.value;
		Singleton<CLocalDataManager>.singleton.SaveSoundEffectChange ();
	}
	public void UptateSprMusic()
	{
		sprMusic.fillAmount = scrolBarMusic.value;
		CSoundManager.singleton.musicVolume = scrolBarMusic.value;
		Singleton<CLocalDataManager>.singleton.SaveSoundChange ();
	}

	/// <summary>
	/// Closing goes through CUIManager's panel stack rather than deactivating the object here.
	/// </summary>
	void BtnClose(GameObject go)
	{
		CUIManager.singleton.PopUIPanel (gameObject);
	}


	/// <summary>
	/// In a fight scene, a return to the lobby is requested before the SDK logout. The Facebook
	/// logout runs only if that SDK reports it is initialized.
	/// </summary>
	void BtnSetAccount(GameObject go)
	{
		if (Singleton <CSceneManager>.singleton.IsInFightScene ()) {
			CData.fight.QueryReturnLobby();
		}

		CSDKInterface.singleton.Logout();
		
		if (FaceBookSDKMgr.IsInitialized)
		{
			FaceBookSDKMgr.Logout();
		}
		
	}

    /// <summary>
    /// Shows or hides the language row by feature ID 10005 and the exchange row by 10004, then
    /// stacks the visible ones downward from posFirst. With both open, language sits at posFirst.y
    /// and exchange at posFirst.y - 50; with only exchange open, it moves up to posFirst.y.
    /// </summary>
    void SetFunOpen()
    {
        List<GameObject> lstGo = new List<GameObject>();
        if (CConfig.Config.IsFunOpen(10005))
        {
            Utils.SetActiveSafety(goLanguage, true);
            lstGo.Add(goLanguage);
        }
        else
        {
            Utils.SetActiveSafety(goLanguage, false);
        }

        if (CConfig.Config.IsFunOpen(10004))
        {
            Utils.SetActiveSafety(goExchange, true);
            lstGo.Add(goExchange);
        }
        else
        {
            Utils.SetActiveSafety(goExchange, false);
        }

        for (int i = 0; i < lstGo.Count; i++)
        {
            if (lstGo[i] != null)
            {
                lstGo[i].transform.localPosition = new Vector3(posFirst.x, posFirst.y - SPACEING_Y * i, posFirst.z);
            }
        }
    }
}
