using UnityEngine;

/// <summary>
/// Root script of panel 1008, the "please wait" overlay CUIManager raises when opening a panel or
/// waiting for a server answer takes longer than a moment. CUIManager loads the panel the first
/// time it is asked for; from then on the panel answers the show and hide events itself, and a
/// hide takes it off the screen and off the panel stack.
/// </summary>
public class CommonPanelLoadingPanel : MonoBehaviour
{
    /// <summary>
    /// Listens only from Start: the load that brings the panel in ends with a hide event of its
    /// own, which must not take the panel away again.
    /// </summary>
    void Start()
    {
        EventDispatcher.GameWorld.Regist("showPanelLoadingPanel", OnShowPanelLoadingPanel);
        EventDispatcher.GameWorld.Regist("hiddenPanelLoadingPanel", OnHiddenPanelLoadingPanel);
    }

    void OnDestroy()
    {
        EventDispatcher.GameWorld.UnRegist("showPanelLoadingPanel", OnShowPanelLoadingPanel);
        EventDispatcher.GameWorld.UnRegist("hiddenPanelLoadingPanel", OnHiddenPanelLoadingPanel);
    }

    object OnShowPanelLoadingPanel(params object[] objs)
    {
        CUIManager.singleton.ShowUIByID(CUIIDDefine.UI_COMMON_PANEL_LOADING_PANEL_ID);
        CUIManager.singleton.TopUIPanelDepth(gameObject);
        return null;
    }

    object OnHiddenPanelLoadingPanel(params object[] objs)
    {
        CUIManager.singleton.DestroyUI(gameObject);
        return null;
    }
}
