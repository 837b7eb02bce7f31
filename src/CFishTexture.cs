/*
 * Pairs a fish texture ID with its Texture object; Clear drops the texture reference.
 */
using UnityEngine;

public class CFishTexture
{
    //鱼的材质ID
    public int textureID = 0;
    //鱼的模型
    public Texture texture = null;
    //构造函数
	public CFishTexture(){}
	//清除资源
	public void Clear()
	{
        texture = null;
	}
}
