/*
 * Shows the version-update screen driven by a DolphinMgr found in the scene. Awake registers three
 * callbacks on the manager, for new-version prompts, message dialogs and server notices, and
 * Update copies the manager's progress text and value into the label and bar every frame. Every
 * notice appears in one shared GongGaoPanel, whose title, body and close buttons vary by case;
 * content is either built locally or fetched as JSON from a URL with WWW inside coroutines. OK and
 * the plain close button report the user's choice through UserConfirm with the flags stored by the
 * latest prompt. The server-notice close button and some notice states go straight to EnterGame.
 */
using System;
using UnityEngine;
using System.Collections;
using banca;

public class VerUpdatePanel : MonoBehaviour
{
    private GameObject m_msgDlg;
    private UILabel m_msgDlgLable;
    private UILabel m_updateMsgLable;
    private UILabel m_updateProgressLable;
    private UIProgressBar m_progressBar;
    private DolphinMgr m_updateMgr;

    private GameObject m_GongGaoPanel;

    private GameObject m_closeBtn;
    private GameObject m_serverNoticeCloseBtn;
    private GameObject m_OKBtn;

    private UILabel m_gonggaoContent;
    private UILabel m_Tilte;

    private bool m_isProgram = false;
    private bool m_updateByGcloud = false;
    private bool m_isMsg = false;
    private bool m_isError = false;

    /// <summary>
    /// Fixed texts for the server-notice flow: a default error title and body used when a fetch
    /// fails, and the notice shown for an empty URL that cannot be closed.
    /// </summary>
    static string strError = "Error";
    static string strNotice = "Thông Báo";
    static string strErrorPleaseRestart = "Lỗi, hãy khởi động lại APP";
    static string strErrorCannotGetNotice = "Lỗi, không thể nhận thông báo";
    static string strErrorUnavaliable = "Server đang bảo trì, hãy thử lại sau";

    /// <summary>
    /// Called by DolphinMgr when a newer version is found. It stores the program and GCloud flags
    /// for the later OK or close click, then shows either locally built text or a notice fetched
    /// from a configured URL.
    /// </summary>
    public void OnShowNewVersionDlg(string newVersion, bool force, uint downloadSize, bool programUpdate, bool bByGCloud)
    {
        Debug.LogError("FishUpdate:OnShowNewVersionDlg ver : " + newVersion);
        m_isProgram = programUpdate;
        m_updateByGcloud = bByGCloud;

        string size = string.Empty;
  
                // Sizes use 1024-based units: 800 stays "800B", 5000 becomes "4KB" through integer
                // division, and 3145728 becomes "3.00MB" with two decimals.
                if (downloadSize < 1024)
        {
            size = downloadSize.ToString() + "B";
        }
        else if (downloadSize < 1048576)
        {
            size = (downloadSize / 1024).ToString() + "KB";
        }
        else
        {
            float size1 = (float)downloadSize;
            size1 = size1 / 1024 / 1024;
            size = size1.ToString("N2") + "MB";
        }

        string VerKey = string.Empty;

        // Program updates and resource updates read different DolphinStaticData keys; the value
        // found there is used as the notice URL.
        if (programUpdate == true)
        {
            VerKey = DolphinStaticData.VerNoticeProgramKey;
        }
        else
        {
            VerKey = DolphinStaticData.VerNoticeSourceKey;
        }

        // With no URL configured, the text is built locally from the version, the force flag and
        // the download size.
        if (null == DolphinStaticData.GetValue(VerKey))
        {
            string title = "New Version";
            string content = "Phát hiện phiên bản mới:" + newVersion + " \n"
                + ((force != true) ? "Update không bắt buộc " : "Update bắt buộc ")
                + " \n" + "Cần tải" + size;
            // false selects the plain close button, which goes to OnClickCancle and declines the
            // update through UserConfirm.
            ShowGongGaoPanelWithCloseBtn(false, title, content);
        }
        else
        {
            StartCoroutine(OnShowVersionGongGao(DolphinStaticData.GetValue(VerKey)));
        }
    }

    /// <summary>
    /// Reuses the notice panel rather than m_msgDlg and appends the retry flag, error flag and code
    /// to the text. m_isError is kept for the next UserConfirm call.
    /// </summary>
    public void OnShowMsgDlg(string msg, bool retry, bool isError, uint erroCode)
    {
        Debug.LogError("FishUpdate:OnShowMsgDlg msg : " + msg);
        m_isError = isError;
        m_Tilte.text = string.Empty;
        m_gonggaoContent.text = msg + " is retry: " + retry.ToString() + " is error :" + isError.ToString() + " code " + erroCode.ToString();
        m_GongGaoPanel.SetActive(true);
    }

    void Awake()
    {
        m_msgDlg = transform.FindChild("MsgDlg").gameObject;
        m_msgDlgLable = transform.FindChild("MsgDlg/MsgDlgLabel").GetComponent<UILabel>();
        m_updateMsgLable = transform.FindChild("UpdateMsgLabel").GetComponent<UILabel>();
        m_updateProgressLable = transform.FindChild("UpdateProgressLabel").GetComponent<UILabel>();
        m_progressBar = transform.FindChild("UpdateProgress").GetComponent<UIProgressBar>();

        m_GongGaoPanel = transform.FindChild("GongGaoPanel").gameObject;
        m_Tilte = transform.FindChild("GongGaoPanel/Tilte").GetComponent<UILabel>();

        m_closeBtn = transform.FindChild("GongGaoPanel/closeBtn").gameObject;
        m_serverNoticeCloseBtn = transform.FindChild("GongGaoPanel/serverNoticeCloseBtn").gameObject;
        m_OKBtn = transform.FindChild("GongGaoPanel/OKBtn").gameObject;
        Utils.UIOnClick(m_GongGaoPanel, "closeBtn", OnClickCancle);
        Utils.UIOnClick(m_GongGaoPanel, "serverNoticeCloseBtn", OnServerNoticeClose);
        Utils.UIOnClick(m_GongGaoPanel, "OKBtn", OnClickOK);

        m_gonggaoContent = transform.FindChild("GongGaoPanel/GongGaoScrollView/gonggaoContent").GetComponent<UILabel>();


        Utils.UIOnClick(m_msgDlg, "OKBtn", OnClickOK);
        Utils.UIOnClick(m_msgDlg, "CancleBtn", OnClickCancle);

        // The panel depends on a DolphinMgr already being in the scene; the callback assignments
        // below dereference it.
        m_updateMgr = FindObjectOfType<DolphinMgr>();

        m_updateMgr.m_updateConfirmEvent = new DolphinMgr.UpdateConfirmCallback(OnShowNewVersionDlg);
        m_updateMgr.m_msgDlgEvent        = new DolphinMgr.MsgDlgCallback(OnShowMsgDlg);
        m_updateMgr.m_ServerGongGaoEvent = new DolphinMgr.ServerGongGaoCallback(OnShowServerGongGao);

        // m_msgDlg starts hidden, and none of the shown callbacks activate it.
        m_msgDlg.SetActive(false);
        Debug.LogError("FishUpdate:msgDlg is : " + m_msgDlg);
    }

    void OnShowServerGongGao(string state, string url)
    {
        Debug.LogError("OnShowServerGongGao");
        // Server notices hide OK, so a close button, or none at all, is the only way out.
        m_OKBtn.SetActive(false);

        // State "0" gives a closable notice and "1" one that cannot be closed. For "2", closing is
        // allowed only when IsPreDownload returns true. Any other state skips the notice and
        // enters the game.
        if (state == "0")
        {
            Debug.LogError("State 0");
            RequestServerGongGao(url, true);
        }
        else if (state == "1")
        {
            Debug.LogError("State 1");
            RequestServerGongGao(url, false);
        }
        else if (state == "2")
        {
            Debug.LogError("State 2");
            RequestServerGongGao(url, m_updateMgr.IsPreDownload());
        }
        else
        {
            DoEnterGame();
        }
    }
    void RequestServerGongGao(string url, bool canbeClosed)
    {
        Debug.LogError("RequestServerGongGao");
        StartCoroutine(OnShowServerGongGao(url, canbeClosed));
    }
  

    IEnumerator OnShowServerGongGao(string url, bool canbeClosed)
    {
        // With an empty URL, a closable notice enters the game at once; otherwise the fixed
        // maintenance text is shown with no close button.
        if (0 == url.Length)
        {
            if (canbeClosed)
            {
                DoEnterGame();
            }
            else
            {
                ShowGongGaoPanelWithoutCloseBtn(strNotice, strErrorUnavaliable);
            }

            yield break;
        }

        WWW verServerGongGao = new WWW(url);
        yield return verServerGongGao;

        // These defaults stay unless the fetch succeeds and the JSON holds both keys.
        string title = strError;
        string content = strErrorCannotGetNotice;

        if (verServerGongGao.error != null)
        {
            Debug.LogError("verServerGongGao  URL : [" + url + "] Err : " + verServerGongGao.error);
            // Even on a failed fetch, a closable notice shows the server-notice close button, so
            // the player can still continue into the game.
            ShowGongGaoPanel(canbeClosed, true, title, content);
            yield break;
        }

        // The bytes are decoded only for this null check; the JSON itself is parsed from the WWW's
        // own text.
        string strConfig = System.Text.Encoding.UTF8.GetString(verServerGongGao.bytes);
        if (null == strConfig)
        {
            Debug.LogError("ServerGongGao bytes:" + verServerGongGao.bytes.Length);
            ShowGongGaoPanel(canbeClosed, true, title, content);
            yield break;
        }
        else
        {
            JSONNode json = JSON.Parse(verServerGongGao.text);
            // Both keys must be present; if either is missing, the default error title and body
            // are shown instead.
            if (json["ServerServerGongGaoTitle"] != null && json["ServerGongGaoConetent"] != null)
            {
                title = (string)json["ServerServerGongGaoTitle"];
                content = (string)json["ServerGongGaoConetent"];
            }


            ShowGongGaoPanel(canbeClosed, true, title, content);
        }
    }


    void HideGongaoPanel()
    {
        HideCloseBtns();
        m_GongGaoPanel.SetActive(false);
    }

    void ShowGongGaoPanelWithCloseBtn(bool serverNotice, string title, string content)
    {
        m_Tilte.text = title;
        m_gonggaoContent.text = content;

        ShowCloseBtn(serverNotice);

        m_GongGaoPanel.SetActive(true);
    }

    void ShowGongGaoPanelWithoutCloseBtn(string title, string content)
    {
        m_Tilte.text = title;
        m_gonggaoContent.text = content;

        HideCloseBtns();


        m_GongGaoPanel.SetActive(true);
    }

    void ShowGongGaoPanel(bool showCloseBtn, bool isServerNotice, string title, string content)
    {
        // isServerNotice chooses which of the two close buttons appears when closing is allowed.
        if (showCloseBtn)
        {
            ShowCloseBtn(isServerNotice);
        }
        else
        {
            HideCloseBtns();
        }

        m_Tilte.text = title;
        m_gonggaoContent.text = content;

        m_GongGaoPanel.SetActive(true);
    }

    IEnumerator OnShowVersionGongGao(string url)
    {
        WWW verVersionGongGao = new WWW(url);
        yield return verVersionGongGao;
        string title = "Error";
        string content = "can not load notice ,please restart the game";

        // A network error or an empty body leaves the default error texts. Otherwise "GongGaoTime"
        // becomes the title and "UpdateContent" the body.
        if (verVersionGongGao.error == null && verVersionGongGao.bytes.Length > 0)
        {

            JSONNode json = JSON.Parse(verVersionGongGao.text);

            if (json["GongGaoTime"] != null && json["UpdateContent"] != null)
            {
                title = (string)json["GongGaoTime"];
                content = (string)json["UpdateContent"];
            }
        }
        ShowGongGaoPanelWithCloseBtn(false, title, content);
    }

    void Start()
    {

    }

    void OnDestroy()
    {
    }

    void Update()
    {
        // Polled every frame rather than pushed by events, so the label and bar follow
        // DolphinMgr's fields with at most one frame of delay.
        m_updateMsgLable.text = m_updateMgr.updatingMsg;
        m_progressBar.value = m_updateMgr.progress;
    }

    void OnClickOK(GameObject go)
    {
        Debug.LogError("FishUpdate:OnClickOK");

        m_GongGaoPanel.SetActive(false);
        // true means the update is accepted. The flags stored by the last prompt are passed back
        // so the manager knows what was answered.
        m_updateMgr.UserConfirm(true, m_isProgram, m_updateByGcloud, m_isError);
    }

    void OnClickCancle(GameObject go)
    {
        Debug.LogError("FishUpdate:OnClickCancle");

        m_GongGaoPanel.SetActive(false);
        m_updateMgr.UserConfirm(false, m_isProgram, m_updateByGcloud, m_isError);
    }

    void OnServerNoticeClose(GameObject go)
    {
        Debug.LogError("FishUpdate:OnServerNoticeClose");

        m_GongGaoPanel.SetActive(false);
        // Closing a server notice bypasses UserConfirm and enters the game directly.
        DoEnterGame();
    }

    void DoEnterGame()
    {
        m_updateMgr.EnterGame();
    }

    void HideCloseBtns()
    {
        m_closeBtn.SetActive(false);
        m_serverNoticeCloseBtn.SetActive(false);
    }
    void ShowCloseBtn(bool serverNotice)
    {
        // Exactly one close button is shown: serverNoticeCloseBtn enters the game, while closeBtn
        // declines through OnClickCancle.
        if (serverNotice)
        {
            m_closeBtn.SetActive(false);
            m_serverNoticeCloseBtn.SetActive(true);
        }
        else
        {
            m_closeBtn.SetActive(true);
            m_serverNoticeCloseBtn.SetActive(false);
        }
    }
}
