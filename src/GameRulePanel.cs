/*
 * Shows the rule text of one match type in four tabs. Awake binds the tab buttons and their
 * background sprites and registers InitShowData for LoadUIComplete. When that event names this
 * panel, InitShowData loads four configured strings chosen by CGlobalData.ruleType and opens the
 * first tab. Each tab click stores its index in btnType; ShowBtnState then highlights the matching
 * sprite, and ShowRuleInfo puts the matching string into the label.
 */
using UnityEngine;

public class GameRulePanel : MonoBehaviour
{

    #region data

    /// <summary>
    /// Tab indices double as positions in sprBtnBgs, which ShowBtnState compares with btnType.
    /// BTN_TYPE0 to BTN_TYPE3 must therefore stay 0 to 3, in the order of Btn1 to Btn4.
    /// </summary>
    const int BTN_TYPE0 = 0;                                                    // 报名条件
	const int BTN_TYPE1 = 1;                                                    // 游戏规则
    const int BTN_TYPE2 = 2;                                                    // 排名规则
    const int BTN_TYPE3 = 3;                                                    // 比赛奖励

    #endregion


    #region attribute

    ExButton btnRule1;
    ExButton btnRule3;
    ExButton btnRule2;
    ExButton btnRule4;
    ExButton btnClose;
    UILabel labelRuleInfo;
    /// <summary>
    /// Background sprites of the four tab buttons: index 0 for Btn1 through index 3 for Btn4.
    /// </summary>
    UISprite[] sprBtnBgs = new UISprite[4];
    string prixJoinRule;
    string gameRule;
    string rankRule;
    string rewardRule;

    /// <summary>
    /// Index of the selected tab, one of the BTN_TYPE constants.
    /// </summary>
    int btnType;
    #endregion

    #region init

    void Awake()
    {
        btnClose = transform.FindChild("Btns/BtnClose").GetComponent<ExButton>();
        btnRule1 = transform.FindChild("Btns/Btn1").GetComponent<ExButton>();
        btnRule2 = transform.FindChild("Btns/Btn2").GetComponent<ExButton>();
        btnRule3 = transform.FindChild("Btns/Btn3").GetComponent<ExButton>();
        btnRule4 = transform.FindChild("Btns/Btn4").GetComponent<ExButton>();
        
        labelRuleInfo = transform.FindChild("ScrollView/Label").GetComponent<UILabel>();

        btnRule1.SetBtnType(ExButton.BtnType.TabBttton);
        btnRule2.SetBtnType(ExButton.BtnType.TabBttton);
        btnRule3.SetBtnType(ExButton.BtnType.TabBttton);
        btnRule4.SetBtnType(ExButton.BtnType.TabBttton);

        // Button names are one-based, so i = 0 reads Btns/Btn1 and i = 3 reads Btns/Btn4. The
        // sprite sits on the same object as the tab button.
        for (int i = 0; i < sprBtnBgs.Length; i++)
        {
            int num = i + 1;
            sprBtnBgs[i] = transform.FindChild("Btns/Btn"+num).GetComponent<UISprite>();
        }

        UIEventListener.Get(btnClose.gameObject).onClick = this.BtnClose;
        UIEventListener.Get(btnRule1.gameObject).onClick = this.BtnRule1;
        UIEventListener.Get(btnRule2.gameObject).onClick = this.BtnRule2;
        UIEventListener.Get(btnRule3.gameObject).onClick = this.BtnRule3;
        UIEventListener.Get(btnRule4.gameObject).onClick = this.BtnRule4;
       
        // Fires for every loaded panel; InitShowData filters by panel ID.
        EventDispatcher.GameWorld.Regist("LoadUIComplete", this.InitShowData);
    }

    void OnDestroy()
    {
        // Removes the handler so the dispatcher does not call into a destroyed panel.
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", this.InitShowData);
    }

    /// <summary>
    /// Returns null in every case, to fit the handler signature. When ruleType matches none of the
    /// four types, the four strings keep the values from the last load.
    /// </summary>
    object InitShowData(object[] objs)
    {
        int panelNameNum = EventDispatcher.GetParamValue<int>(0, objs);

        if (panelNameNum != CUIIDDefine.UI_GAMERULE_PANEL_ID) return null;
        if (CGlobalData.ruleType == CommonDefine.RULE_TYPE.GRAND_PRIX)
        {
            prixJoinRule = CConfig.CString.GetStr("grand_Prix_join_rule");
            gameRule = CConfig.CString.GetStr("grand_Prix_game_rule");
            rankRule = CConfig.CString.GetStr("grand_Prix_rank_rule");
            rewardRule = CConfig.CString.GetStr("grand_Prix_reward_rule");
        }
        else if (CGlobalData.ruleType == CommonDefine.RULE_TYPE.ALLPEOPLE_GAME)
        {
            prixJoinRule = CConfig.CString.GetStr("allpeople_game_join_rule");
            gameRule = CConfig.CString.GetStr("allpeople_game_game_rule");
            rankRule = CConfig.CString.GetStr("allpeople_game_rank_rule");
            rewardRule = CConfig.CString.GetStr("allpeople_game_reward_rule");
        }
        else if (CGlobalData.ruleType == CommonDefine.RULE_TYPE.FAST_MATCH_8)
        {
            prixJoinRule = CConfig.CString.GetStr("fast_match_8_join_rule");
            gameRule = CConfig.CString.GetStr("fast_match_8_game_rule");
            rankRule = CConfig.CString.GetStr("fast_match_8_rank_rule");
            rewardRule = CConfig.CString.GetStr("fast_match_8_reward_rule");
        }
        else if (CGlobalData.ruleType == CommonDefine.RULE_TYPE.FAST_MATCH_40)
        {
            prixJoinRule = CConfig.CString.GetStr("fast_match_40_join_rule");
            gameRule = CConfig.CString.GetStr("fast_match_40_game_rule");
            rankRule = CConfig.CString.GetStr("fast_match_40_rank_rule");
            rewardRule = CConfig.CString.GetStr("fast_match_40_reward_rule");
        }

        // Each load starts on the join-condition tab.
        btnType = GameRulePanel.BTN_TYPE0;
        ShowBtnState();
        ShowRuleInfo();
        return null;
    }
    #endregion


    #region show

	/// <summary>
	/// A btnType outside 0 to 3 leaves the label text unchanged.
	/// </summary>
	void ShowRuleInfo()
	{
        if (btnType == GameRulePanel.BTN_TYPE0)
        {
            labelRuleInfo.text = prixJoinRule;
        }
        else if(btnType == GameRulePanel.BTN_TYPE1)
        {
            labelRuleInfo.text = gameRule;
        }
        else if (btnType == GameRulePanel.BTN_TYPE2)
        {
            labelRuleInfo.text = rankRule;
        }
        else if (btnType == GameRulePanel.BTN_TYPE3)
        {
            labelRuleInfo.text = rewardRule;
        }
        
    }

	void BtnRule1(GameObject go)
	{
        btnType = GameRulePanel.BTN_TYPE0;
		ShowBtnState ();
		ShowRuleInfo ();
	}

	void BtnRule2(GameObject go)
	{
        btnType = GameRulePanel.BTN_TYPE1;
		ShowBtnState ();
		ShowRuleInfo ();
	}

    void BtnRule3(GameObject go)
    {
        btnType = GameRulePanel.BTN_TYPE2;
        ShowBtnState();
        ShowRuleInfo();
    }

    void BtnRule4(GameObject go)
    {
        btnType = GameRulePanel.BTN_TYPE3;
        ShowBtnState();
        ShowRuleInfo();
    }

    void ShowBtnState()
    {
        // Only the sprite whose index equals btnType gets dfgd1; every other sprite gets dfgd2.
        for (int i = 0; i < this.sprBtnBgs.Length; i++)
        {
            if (this.btnType == i)
            {
                this.sprBtnBgs[i].spriteName = "dfgd1";
            }
            else
            {
                this.sprBtnBgs[i].spriteName = "dfgd2";
            }
        }

    }

	void BtnClose(GameObject go)
	{
        CUIManager.singleton.PopUIPanel(gameObject);
	}
    #endregion
}
