/*
 * MonoBehaviour pairing a map-lock type ID with its model object.
 */
using System;
using UnityEngine;

public class CMapLockModel : MonoBehaviour 
{
    //封印打靶的类型ID
    public int mapLockTypeID = 0;
    //封印打靶模型
    public UnityEngine.Object model = null;
	//构造函数
	public CMapLockModel(){}
}
