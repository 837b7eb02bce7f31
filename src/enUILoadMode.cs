/// <summary>
/// How a screen is kept, as CUIRegister lists it. RegisterUIName stores the mode as the screen's
/// UI type, so each mode is the UI_TYPE that handles it: resident HUDs, preloaded full panels,
/// dialogs loaded on demand, the self-clearing create-role screen (never saved for scene
/// recovery) and the guide overlay drawn above everything.
/// </summary>
public enum enUILoadMode
{
    UI_RESIDENT = (int)UI_TYPE.UI_TYPE_FOLDERHUD,
    UI_PRELOAD = (int)UI_TYPE.UI_TYPE_PANEL,
    UI_NOT_PRELOAD = (int)UI_TYPE.UI_TYPE_POPUP,
    UI_AUTO_CLEAR = (int)UI_TYPE.UI_TYPE_TOP,
    UI_VIDEO_PLAY = (int)UI_TYPE.UI_TYPE_GUIDE,
}
