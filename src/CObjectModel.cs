/*
 * Pairs an object type ID with its loaded model; Clear drops the model reference.
 */
using System;
using UnityEngine;

public class CObjectModel
{
    //物件的类型ID
    public int objectID = 0;
    //物件的模型
    public UnityEngine.Object model = null;
    //构造函数
	public CObjectModel(){}
	//清除资源
	public void Clear()
	{
        model = null;
	}
}
