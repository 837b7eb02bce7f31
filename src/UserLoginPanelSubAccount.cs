/*
 * Lets the player enter a user name to log in with. UpdateUI fills the field with the stored
 * auto-login user. The login button saves a non-empty name and passes it to the SDK's normal
 * login, and the close button hides the panel.
 */
using UnityEngine;

public class UserLoginPanelSubAccount : MonoBehaviour
{
    private UIInput uiInputUserName;

    void Awake()
    {
        uiInputUserName = transform.FindChild("Input/UserNameInput").GetComponent<UIInput>();

        Utils.OnClick(transform, "BtnClose", OnBtnClose);
        Utils.OnClick(transform, "BtnLogin", OnBtnConfirmNameClick);
    }

    public void UpdateUI()
    {
        uiInputUserName.value = CLocalDataManager.singleton.GetAutoLoginUser();
    }

    private void OnBtnConfirmNameClick()
    {
        if(string.IsNullOrEmpty(uiInputUserName.value))
        {
            return;
        }

        string strUserName = uiInputUserName.value;
        // The name is saved before login is requested, so UpdateUI shows it in the field next
        // time.
        CLocalDataManager.singleton.SaveAutoLoginUserChange(strUserName);
        CSDKInterface.singleton.LoginResultByNormalLogin(strUserName);
    }

    private void OnBtnClose()
    {
        gameObject.SetActive(false);
    }
}
