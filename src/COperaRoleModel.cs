/*
 * Pairs an opera role model type ID with its loaded model object; Clear drops that reference.
 */
using System;
using UnityEngine;

public class COperaRoleModel
{
    //角色模型的类型ID
    public int modelID = 0;
    //角色模型
    public UnityEngine.Object model = null;
    //构造函数
    public COperaRoleModel() { }
    //清除资源
    public void Clear()
    {
        model = null;
    }
}
