/*
 * Holds a fish type ID and its loaded model object; Clear drops the model reference.
 */
using System;
using UnityEngine;

public class CFishModel
{
    //鱼的类型ID
    public int modelID = 0;
    //鱼的模型
    public UnityEngine.Object model = null;
    //构造函数
	public CFishModel(){}
	//清除资源
	public void Clear()
	{
        model = null;
	}
}
