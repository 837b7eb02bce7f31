/*
 * Name-entry dialog that also lets the player pick one of two role icons. When the UI manager
 * reports this panel loaded, SetData resets the choice to the first icon and loads both icon
 * textures. The sure button validates the input and sends the name and nSex through
 * CData.playerInfo.QueryChangeName. The dialog closes itself when the "eventChangeName" reply
 * event arrives or the close button is pressed.
 */
using UnityEngine;

public class SetNamePanel : MonoBehaviour
{
    ExButton m_btnClose;
    ExButton m_btnSure;
    UIInput m_input;
    UILabel m_txtInputLabel;

    //男女按钮
    ExButton m_btnMale;
    UITexture m_maleIcon;
    ExButton m_btnFemale;
    UITexture m_femaleIcon;

    /// <summary>
    /// Selected icon: 0 is RoleIcon1 and 1 is RoleIcon2. It is sent as-is with the name request.
    /// </summary>
    int nSex = 0;

    void Awake()
    {
        m_btnClose = transform.FindChild("MainPanel/Close").GetComponent<ExButton>();
        m_btnClose.onClick.Add(new EventDelegate(OnBtnCloseClick));

        m_btnSure = transform.FindChild("MainPanel/BtnSure").GetComponent<ExButton>();
        m_btnSure.onClick.Add(new EventDelegate(OnBtnSureClick));

        m_input = transform.FindChild("MainPanel/Input").GetComponent<UIInput>();
        m_txtInputLabel = transform.FindChild("MainPanel/Input/Label").GetComponent<UILabel>();

        m_btnMale = transform.FindChild("MainPanel/RoleIcon1").GetComponent<ExButton>();
        m_btnMale.onClick.Add(new EventDelegate(OnBtnMaleClick));
        m_maleIcon = m_btnMale.GetComponent<UITexture>();

        m_btnFemale = transform.FindChild("MainPanel/RoleIcon2").GetComponent<ExButton>();
        m_btnFemale.onClick.Add(new EventDelegate(OnBtnFemaleClick));
        m_femaleIcon = m_btnFemale.GetComponent<UITexture>();

        // Events are registered in Awake and removed in OnDestroy, so a destroyed panel gets no
        // further callbacks.
        EventDispatcher.GameWorld.Regist("LoadUIComplete", OnLoadUIComplete); //界面加载完毕

        //注册修改角色名回调事件
        EventDispatcher.GameWorld.Regist("eventChangeName", OnChangeNameResEvent);  //修改角色名
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("LoadUIComplete", OnLoadUIComplete);
        EventDispatcher.GameWorld.UnRegist("eventChangeName", OnChangeNameResEvent);
    }

    object OnLoadUIComplete(params object[] objs)
    {
        // "LoadUIComplete" is broadcast for every panel, so only this panel's ID triggers SetData.
        int nUIID = EventDispatcher.GetParamValue<int>(0, objs);
        if (nUIID != CUIIDDefine.UI_SET_NAME_PANEL_ID)
        {
            return null;
        }

        SetData();
        return null;
    }

    object OnChangeNameResEvent(params object[] objs)
    {
        // Any "eventChangeName" event closes the panel. Its parameters are not read.
        OnBtnCloseClick();
        return null;
    }

    void OnBtnCloseClick()
    {
        CUIManager.singleton.DestroyUI(this.gameObject);
    }

    void OnBtnSureClick()
    {
        // An empty input shows "strSetNameNameIsNull". A non-empty one must also pass the length
        // check before a request is sent.
        if (!string.IsNullOrEmpty(m_input.value))
        {
            //输入不能太长
            if (!Utils.CheckWordLengthValidWithLocal(m_input.value, 14))//判断是否超出最大长度
            {
                CUIPanelContral.ShowCommonConfirmPanelWithOkByKey("strSetNameMaxWord");
                return;
            }

            CData.playerInfo.QueryChangeName(m_input.value, nSex);
        }
        else
        {
            CUIPanelContral.ShowCommonConfirmPanelWithOkByKey("strSetNameNameIsNull");
        }
    }

    void OnBtnMaleClick()
    {
        nSex = 0;
        SetBtnSelectStatus();
    }

    void OnBtnFemaleClick()
    {
        nSex = 1;
        SetBtnSelectStatus();
    }

    void SetBtnSelectStatus()
    {
        // The selected icon is drawn white and the other one translucent.
        m_maleIcon.color = (nSex == 0) ? Color.white : CommonDefine.COLOR_BRIGHTNESS_TRANSLUCENT;
        m_femaleIcon.color = (nSex == 1) ? Color.white : CommonDefine.COLOR_BRIGHTNESS_TRANSLUCENT;
    }

    void SetData()
    {
        // Reuses the click handler to reset the choice to 0 and refresh both icon colours on every
        // load.
        OnBtnMaleClick();
        // The hint label takes the same "strSetNameMaxWord" string that the length error shows.
        m_txtInputLabel.text = CConfig.CString.FormatStr("strSetNameMaxWord");
        CResManager.singleton.LoadRoleIconUIRes(m_maleIcon, 0);
        CResManager.singleton.LoadRoleIconUIRes(m_femaleIcon, 1);
    }
}
