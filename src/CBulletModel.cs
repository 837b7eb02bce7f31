using UnityEngine;

/// <summary>
/// Holds one loaded bullet model keyed by modelID.
/// </summary>
public class CBulletModel
{
    //子弹的模型ID
    public int modelID = 0;
    //子弹的模型
    public UnityEngine.Object model = null;
}
