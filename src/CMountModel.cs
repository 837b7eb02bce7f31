using System;
using UnityEngine;

/// <summary>
/// Clear drops all three references together so no texture outlives its model entry.
/// </summary>
public class CMountModel
{
    //坐骑的类型ID
    public int modelID = 0;
    //坐骑模型
    public UnityEngine.Object model = null;
    //坐骑纹理 - 小(头上显示的坐骑图片)
    public Texture textureS = null;
    //坐骑纹理 - 里(玩家身上骑着的)
    public Texture textureM = null;
	//构造函数
	public CMountModel(){}
	//清除资源
	public void Clear()
	{
        model = null;
        textureS = null;
        textureM = null;
	}
}
