/*
 * Plain records used by CUIManager: a registered panel's name and type, a cached atlas or font
 * with its last-use time, a saved panel's recovery state, and a queued UI effect request.
 */
using UnityEngine;

public class CUINameRegister
{
    public int nUIID;
    public int nUIType;
    public string strUIName = string.Empty;
}

public class CUIResInfo
{
    public string strResName = string.Empty;
    public UIAtlas uiAtlas;
    public UIFont uiFont;
    public float fTime;
}

public class CUIRecoverPanel
{
    public int nUIID;
    public int nDepth;
    public bool bShow;
    public bool bDisabelPos;//不变更位置信息
}

public class CUIEffectLoad
{
    public string strUIEffectName = string.Empty;
    public bool bTop = true;
    public GameObject goParent;
    public int nLoadNumber;
}
