/*
 * Shows the confirmation dialog for a resource update. UpdateUI fills the version and size labels
 * and keeps the size in megabytes. The OK button hides this dialog, hands that size to the child
 * loader panel, announces the switch and starts the package download through the version manager.
 * The close button only hides the Main object.
 */
using System;
using UnityEngine;

public class UserLoginPanelSubResVersionUpdate : MonoBehaviour {

    const float MIN_SIZE = 0.01f;

    GameObject objMain;

    UILabel uilVersion;
    UILabel uilSize;

    UserLoginPanelSubResVersionUpdateResLoad uiSubResLoad;

    void Awake() {
        uiSubResLoad = GetComponentInChildren<UserLoginPanelSubResVersionUpdateResLoad>();

        objMain = transform.FindChild("Main").gameObject;

        ExButton uiClose = transform.FindChild("Main/BtnClose").GetComponent<ExButton>();
        EventDelegate.Set(uiClose.onClick, delegate()
        {
            objMain.SetActive(false);
        });

        uilVersion = transform.FindChild("Main/Tip/Version").GetComponent<UILabel>();
        uilSize = transform.FindChild("Main/Tip/Size").GetComponent<UILabel>();

        ExButton uiConfirm = transform.FindChild("Main/BtnOK").GetComponent<ExButton>();
        uiConfirm.onClick.Add(new EventDelegate(OnBtnOKClick));

        objMain.SetActive(true);
        uiSubResLoad.gameObject.SetActive(false);
    }

    //数据版数据
    float fSizeTotal = 0.0f;
    public void UpdateUI(int nNewVersion, int nSize) {
        objMain.SetActive(true);
        uiSubResLoad.gameObject.SetActive(false);

        // Converts bytes to megabytes, floored at MIN_SIZE. For example, 5242880 gives 5.0, while
        // 1000 gives about 0.00095 and is raised to 0.01, so the label gets at least 0.01.
        fSizeTotal = nSize / 1024.0f / 1024.0f;

        if (fSizeTotal < MIN_SIZE) {
            fSizeTotal = MIN_SIZE;
        }

        uilVersion.text = CConfig.CString.FormatStr("strLoginNewVersion", Singleton<CVersionManager>.singleton.GetAppVersion(), nNewVersion);
        string strSize = CConfig.CString.FormatStr("strLoginNewVersionSize", fSizeTotal);
        uilSize.text = strSize;
    }

    void OnBtnOKClick() {
        //隐藏当前面板
        objMain.SetActive(false);
        uiSubResLoad.gameObject.SetActive(true);

        // The loader is reset before the download starts, so its counters and timers are fresh
        // when progress events arrive.
        uiSubResLoad.UpdateUI(fSizeTotal);

        //切换到下载面板
        EventDispatcher.GameWorld.DispatchEvent("loginResVersionPanelUpdate");

        //开始下载数据
        Singleton<CVersionManager>.singleton.DownloadResNewVersionPackage();
    }
}
