/// <summary>
/// How a screen saved for scene recovery comes back: as it was, forced visible or forced hidden.
/// </summary>
public enum UI_RECOVER_SCENE_PANEL_TYPE
{
    UI_RECOVER_SCENE_PANEL_TYPE_NONE,
    UI_RECOVER_SCENE_PANEL_TYPE_FORCE_SHOW,
    UI_RECOVER_SCENE_PANEL_TYPE_FORCE_HIDE,
}
