using System;
using System.Collections.Generic;

/// <summary>
/// 事件返回值容器
/// </summary>
public class EventRet
{
    /// <summary>
    /// 容器
    /// </summary>
    private Dictionary<Type, object> allRet = new Dictionary<Type, object>();

    /// <summary>
    /// 构造函数
    /// </summary>
    public EventRet() { }

    /// <summary>
    /// 添加返回值，目前第2个参数类型随便用的object，如果需要，使用泛型约束。
    /// </summary>
    /// <param name="type">插件类型</param>
    /// <param name="obj">返回值</param>
    public void AddReturn(Type type, object obj)
    {
        // Keyed by handler type, so a later handler whose Target has the same runtime type
        // overwrites the earlier return. Null returns are stored too.
        allRet[type] = obj;
    }

    /// <summary>
    /// 获取某个类型的返回值
    /// </summary>
    /// <typeparam name="T">类型</typeparam>
    /// <returns>null : 没有, 非null则是返回值</returns>
    public object GetReturn<T>()
    {
        object obj = null;
        // A stored null reads the same as no entry here, so it falls through to the base-type
        // walk.
        allRet.TryGetValue(typeof(T), out obj);
        if (obj != null)
        {
            // 如果是最准确的匹配，那么直接返回
            return obj;
        }

        // 循环遍历正内部存储的所有类型，判断与传入类型是否有继承关系
        foreach (KeyValuePair<Type, object> key in allRet)
        {
            Type type = key.Key;

            // Walks only the class chain through BaseType. Interfaces are never matched, so
            // GetReturn for an interface type finds nothing.
            while (type != null)
            {
                if (type == typeof(T))
                {
                    // If several stored types derive from T, which one wins depends on Dictionary
                    // enumeration order. That order is not guaranteed.
                    return key.Value;
                }

                type = type.BaseType;
            }
        }

        // 如果没有，那么返回null
        return null;
    }
}
