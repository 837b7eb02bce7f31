/// <summary>
/// Button layout of CommonConfirmPanel. Callers pass the value as an int: 1 is the single-OK
/// dialog and 0, also the panel's reset value, is OK plus Cancel.
/// </summary>
public enum CONFORM_DIALOG_TYPE
{
    CDT_OKCANCEL = 0,
    CDT_OK = 1,
    CDT_NONE = 2,
}
