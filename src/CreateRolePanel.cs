/*
 * Lets a new player enter a role name and pick a sex, then asks player data to create the role. On
 * this panel's load event, SetData selects male, sets the hint text and loads both role icons. The
 * selected icon is drawn white and the other translucent. The sure button checks the name before
 * QueryCreateRole, and the "createRoleSuccess" event destroys the panel.
 */
using Protocol;
using Network;
using UnityEngine;

public class CreateRolePanel : MonoBehaviour
{
    private ExButton m_btnSure;
    private UIInput m_input;
    private UILabel m_txtInputLabel;//提示限制
    private ExButton m_btnMale;
    private UITexture m_maleIcon;
    private ExButton m_btnFemale;
    private UITexture m_femaleIcon;
    private UISprite m_btnRandom;

    /// <summary>
    /// Selected sex, stored as the Protocol.SEX value cast to int; used for both the create request
    /// and random names.
    /// </summary>
    private int nSex;

    void Awake()
    {
        m_btnSure = transform.Find("MainPanel/BtnSure").GetComponent<ExButton>();
        m_btnSure.onClick.Add(new EventDelegate(OnBtnSureClick));

        m_input = transform.Find("MainPanel/Input/Background").GetComponent<UIInput>();
        m_txtInputLabel = transform.Find("MainPanel/Input/Label").GetComponent<UILabel>();

        m_btnMale = transform.Find("MainPanel/RoleIcon1").GetComponent<ExButton>();
        m_btnMale.onClick.Add(new EventDelegate(OnBtnMaleClick));
        m_maleIcon = m_btnMale.GetComponent<UITexture>();

        m_btnFemale = transform.Find("MainPanel/RoleIcon2").GetComponent<ExButton>();
        m_btnFemale.onClick.Add(new EventDelegate(OnBtnFemaleClick));
        m_femaleIcon = m_btnFemale.GetComponent<UITexture>();

        Utils.OnClick(transform, "MainPanel/Input/BtnRandom", OnBtnRandomClick);
        
        EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.Regist("createRoleSuccess", OnCreateRoleSuccess);
    }
    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.UnRegist("createRoleSuccess", OnCreateRoleSuccess);
    }

    private object OnLoadUIComplete(params object[] objs)
    {
        int uiId = EventDispatcher.GetParamValue<int>(0, objs);
        if (uiId != CUIIDDefine.UI_CREATE_ROLE_PANEL_ID)
        {
            return null;
        }

        SetData();

        return null;
    }

    private object OnCreateRoleSuccess(params object[] objs)
    {
        OnBtnCloseClick();
        return null;
    }

    void OnBtnCloseClick()
    {
        CUIManager.singleton.DestroyUI(gameObject, false);
    }
    /// <summary>
    /// 改名
    /// </summary>
    void OnBtnSureClick()
    {
        string newRoleName = m_input.value;
        // An empty name, or one failing the length check with limit 14, gets a message by key, and
        // no request is sent.
        if (!string.IsNullOrEmpty(newRoleName))
        {
            if (!Utils.CheckWordLengthValidWithLocal(newRoleName, 14))
            {
                CUIPanelContral.ShowCommonConfirmPanelWithOkByKey("strSetNameMaxWord");
            }
            else
            {
                //增加性别选择
                CData.playerInfo.QueryCreateRole(newRoleName, (uint)nSex);
            }
        }
        else
        {
            CUIPanelContral.ShowCommonConfirmPanelWithOkByKey("strSetNameNameIsNull");
        }
    }

    void OnBtnMaleClick()
    {
        nSex = (int)Protocol.SEX.SEX_MALE;
        SetBtnSelectStatus();

    }
    void OnBtnRandomClick()
    {
        // The random name is drawn for the current nSex, so it follows whichever sex is selected.
        m_input.value = CConfig.NameDic.GetRandomName(nSex);
    }

    void OnBtnFemaleClick()
    {
        nSex = (int)Protocol.SEX.SEX_FEMALE;
        SetBtnSelectStatus();
    }

    //设置性别
    void SetBtnSelectStatus()
    {
        m_maleIcon.color = nSex == (int)Protocol.SEX.SEX_MALE ? Color.white : CommonDefine.COLOR_BRIGHTNESS_TRANSLUCENT;
        m_femaleIcon.color = nSex == (int)Protocol.SEX.SEX_FEMALE ? Color.white : CommonDefine.COLOR_BRIGHTNESS_TRANSLUCENT;
    }
    void SetData()
    {
        // Selecting male first gives nSex a defined value and tints the icons before any input.
        OnBtnMaleClick();
        m_txtInputLabel.text = CConfig.CString.FormatStr("strSetNameMaxWord");
        CResManager.singleton.LoadRoleIconUIRes(m_maleIcon, (int)Protocol.SEX.SEX_MALE, string.Empty, false, true);
        CResManager.singleton.LoadRoleIconUIRes(m_femaleIcon, (int)Protocol.SEX.SEX_FEMALE, string.Empty, false, true);
    }
}
