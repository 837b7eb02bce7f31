/*
 * Drives the full-package update prompt. Awake wires the OK and Cancel buttons and hides both the
 * brief and the download sub-panels, and UpdateUI shows the brief with both buttons. Cancel quits
 * the app. OK raises the login loading indicator and starts a coroutine that downloads an XML
 * settings file and picks the package URL for the current SDK platform, channel and sub-channel.
 * On success the buttons are hidden, the download sub-panel is shown and reset, and the package
 * download starts; each failure path shows the same tip and clears the loading indicator.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Security;

public class UserLoginPanelSubBigVersionUpdate : MonoBehaviour
{
    private GameObject m_goBtnOK;
    private GameObject m_goBtnCancel;
    private UserLoginPanelSubBigVersionUpdateBrief m_updateBrief;
    private UserLoginPanelSubBigVersionUpdateBigLoad m_updateBigLoad;

    void Awake()
    {
        Utils.AttachComponentByPath<UserLoginPanelSubBigVersionUpdateBrief>(ref m_updateBrief, transform, "UpdateBriefPanel");
        Utils.AttachComponentByPath<UserLoginPanelSubBigVersionUpdateBigLoad>(ref m_updateBigLoad, transform, "ResLoadPanel");

        Utils.AttachGameObjectByPath(ref m_goBtnOK, transform, "UpdateConfirmCancel/BtnOK");
        Utils.AttachGameObjectByPath(ref m_goBtnCancel, transform, "UpdateConfirmCancel/BtnCancel");

        Utils.UIOnClick(m_goBtnOK, OnBtnOKClick);
        Utils.UIOnClick(m_goBtnCancel, OnBtnCancelClick);

        Utils.SetActiveSafety(m_updateBrief, false);
        Utils.SetActiveSafety(m_updateBigLoad, false);
    }

    public void UpdateUI()
    {
        // Puts the panel in the prompt state, with the download panel hidden so only the brief and
        // the buttons are visible.
        Utils.SetActiveSafety(m_updateBrief, true);
        Utils.SetActiveSafety(m_goBtnOK, true);
        Utils.SetActiveSafety(m_goBtnCancel, true);
        Utils.SetActiveSafety(m_updateBigLoad, false);
    }

    private void OnBtnOKClick(GameObject go)
    {
        // Loading is shown before the request; the success path and OnLoadDownloadURLFail both
        // hide it again.
        EventDispatcher.GameWorld.DispatchEvent("LoginPanelShowLoading");
        StartCoroutine(OnLoadDownloadURL());
    }

    private void OnBtnCancelClick(GameObject go)
    {
        CGameApp.singleton.Quit();
    }

    IEnumerator OnLoadDownloadURL()
    {
        string strPath = CVersionManager.singleton.GetChannelDownloadURL();
        WWW www = new WWW(strPath);
        yield return www;
        // A non-null error ends the coroutine through the failure tip.
        if(www.error != null)
        {
            OnLoadDownloadURLFail();
            yield break;
        }

        // Any exception while decoding or walking the XML is caught below and reported as the same
        // failure.
        try
        {
            bool bMatch = false;
            string strDownloadURL = string.Empty;
            string strChannelName = CSDKInterface.singleton.GetChannel();
            string strSubChannelName = CSDKInterface.singleton.GetSubChannel();
            string strPlatformCode = CSDKInterface.singleton.GetPlatform().ToString();
		    string strServerList = System.Text.Encoding.UTF8.GetString(www.bytes);
            strServerList = strServerList.Trim();
            Mono.Xml.SecurityParser securityParser = new Mono.Xml.SecurityParser();
            securityParser.LoadXml(strServerList);
            SecurityElement securityElementRoot = securityParser.ToXml();
            if(securityElementRoot == null)
            {
                OnLoadDownloadURLFail();
                yield break;
            }

            // The expected layout is a Setting element holding SDK elements whose id is the
            // platform code, each holding channel elements with a URL child.
            SecurityElement securityElementSetting = securityElementRoot.SearchForChildByTag("Setting");
            if(securityElementSetting == null)
            {
                OnLoadDownloadURLFail();
                yield break;
            }

            foreach(SecurityElement childElement in securityElementSetting.Children)
            {
                if(string.IsNullOrEmpty(childElement.Tag))
                {
                    continue;
                }

                if(!childElement.Tag.Equals("SDK"))
                {
                    continue;
                }

                // SDK entries for other platforms are skipped; the attribute is compared as a
                // string with the platform value's ToString().
                if(childElement.Attribute("id") != strPlatformCode)
                {
                    continue;
                }

                foreach(SecurityElement usersElement in childElement.Children)
                {
                    if(string.IsNullOrEmpty(usersElement.Tag))
                    {
                        continue;
                    }

                    if(!usersElement.Tag.Equals("channel"))
                    {
                        continue;
                    }

                    string strChannelNameCur = usersElement.Attribute("name");
                    string strSubChannelNameCur = usersElement.Attribute("subname");
                    // Missing name or subname attributes become empty strings, so the Equals calls
                    // below never see null and an empty attribute matches an empty channel or
                    // sub-channel.
                    if(strChannelNameCur == null)
                    {
                        strChannelNameCur = string.Empty;
                    }

                    if(strSubChannelNameCur == null)
                    {
                        strSubChannelNameCur = string.Empty;
                    }

                    // Three patterns are accepted, checked per channel element in document order:
                    // exact name and subname, exact name with subname "*", or "*" for both. A "*"
                    // name with a specific subname does not match. The first match wins because
                    // both loops break once bMatch is set.
                    if(strChannelNameCur.Equals(strChannelName) && strSubChannelNameCur.Equals(strSubChannelName))
                    {
                        bMatch = true;
                    }
                    else if(strChannelNameCur.Equals(strChannelName) && strSubChannelNameCur.Equals("*"))
                    {
                        bMatch = true;
                    }
                    else if(strChannelNameCur.Equals("*") && strSubChannelNameCur.Equals("*"))
                    {
                        bMatch = true;
                    }

                    if(bMatch)
                    {
                        foreach(SecurityElement userElement in usersElement.Children)
                        {
                            if(string.IsNullOrEmpty(userElement.Tag))
                            {
                                continue;
                            }

                            if(userElement.Tag.Equals("URL"))
                            {
                                // Only the first URL child is used.
                                strDownloadURL = userElement.Text;
                                break;
                            }
                        }

                        // Placeholders are filled from the SDK values; for example, channel abc
                        // and sub-channel x turn a URL ending in {name}/{subname} into one ending
                        // in abc/x.
                        strDownloadURL = strDownloadURL.Replace("{name}", strChannelName);
                        strDownloadURL = strDownloadURL.Replace("{subname}", strSubChannelName);
                        break;
                    }
                }

                if(bMatch)
                {
                    break;
                }
            }

            string strOpenURL = string.Empty;
            // A matched channel with no URL text counts as failure, while no match at all falls
            // back to the version manager's package update URL.
            if(bMatch)
            {
                if(string.IsNullOrEmpty(strDownloadURL))
                {
                    OnLoadDownloadURLFail();
                    yield break;
                }

                strOpenURL = strDownloadURL;
            }
            else
            {
                strOpenURL = CVersionManager.singleton.GetPakUpdateURL();
            }

            // The download panel is reset through its UpdateUI before the download starts, so its
            // counters begin at zero.
            Utils.SetActiveSafety(m_goBtnOK, false);
            Utils.SetActiveSafety(m_goBtnCancel, false);
            Utils.SetActiveSafety(m_updateBigLoad, true);
            m_updateBigLoad.UpdateUI();
            CVersionManager.singleton.DownloadPakNewVersionPackage(strOpenURL);
            EventDispatcher.GameWorld.DispatchEvent("LoginPanelHideLoading");
        }
        catch(Exception)
        {
            OnLoadDownloadURLFail();
        }
    }

    private void OnLoadDownloadURLFail()
    {
        CUIPanelContral.ShowTipByKey("loadDownloadURLFail");
        EventDispatcher.GameWorld.DispatchEvent("LoginPanelHideLoading");
    }
}
