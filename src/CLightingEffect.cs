/*
 * Pairs a lighting-effect type ID with its loaded effect object; Clear drops that object
 * reference.
 */
using System;
using UnityEngine;

public class CLightingEffect
{
    //打靶类型
    public int lightingEffectTypeID = 0;
    //打靶特效
    public UnityEngine.Object lightingEffect = null;
    //构造函数
	public CLightingEffect(){}
	//清除资源
	public void Clear()
	{
        lightingEffect = null;
	}
}
