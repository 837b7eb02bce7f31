using UnityEngine;

/// <summary>
/// 冒泡信息 
/// </summary>
public class CNotificationMessage : MonoBehaviour
{
    //UI名称
    public string strTitle = string.Empty;
    /// <summary>
    /// Body text shown under strTitle.
    /// </summary>
    public string strContent = string.Empty;
    //UI类型
    public int nType = 0;
    //冒泡信息显示事件
    public int nTime = 0;
}
