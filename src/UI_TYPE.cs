/// <summary>
/// Kind of a registered screen. It decides the depth band a screen opens in (CUIManager
/// GetUIPanelDepth) and whether it is stacked, saved across scenes or closed by an outside click.
/// </summary>
public enum UI_TYPE
{
    UI_TYPE_FOLDER,
    UI_TYPE_FOLDERHUD,
    UI_TYPE_PANEL,
    UI_TYPE_POPUP,
    UI_TYPE_TIP,
    UI_TYPE_TOP,
    UI_TYPE_GUIDE,
}
