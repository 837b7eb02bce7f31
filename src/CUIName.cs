/*
 * MonoBehaviour holding a UI's name, ID, type and two HUD panel type values; of these only nUIID
 * shows in the Unity Inspector.
 */
using UnityEngine;

/// <summary>
/// UI管理页面
/// </summary>
public class CUIName : MonoBehaviour
{
    //UI名称
    [HideInInspector]
	public string strUIName = string.Empty;
    //UI的ID
    public int nUIID = 0;
    //UI类型
    [HideInInspector]
	public int nUIType = 0;
    [HideInInspector]
    public int nUIHUDTopPanelType = 0;
    [HideInInspector]
    public int nUIHUDBackgroundPanelType = 0;
}
