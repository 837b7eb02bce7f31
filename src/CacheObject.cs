/*
 * Reuses UI items cloned from one template under one parent. Spawn takes a queued item if there is
 * one and otherwise clones the template and activates the clone. RecoverSpawn parks a returned
 * item off-screen in the queue.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 界面对象缓存池
/// </summary>
public class CacheObject<T> where T : MonoBehaviour
{
    private Queue<T> m_cache;           //缓存队列
    private GameObject m_parent;        //父节点
    private T m_templet;                //模板
    private int m_capacity;             //容量

    public CacheObject(T templet, GameObject parent, int capacity)
    {
        m_templet = templet;
        m_parent = parent;
        m_capacity = capacity;
        m_cache = new Queue<T>(m_capacity);
    }

    /// <summary>
    /// 取出一个对象
    /// </summary>
    public T Spawn()
    {
        if (m_cache.Count > 0)
        {
            T cached = m_cache.Dequeue();
            // Recovered items stay active and are hidden only by their position, so resetting the
            // position to zero brings them back into view.
            cached.transform.localPosition = Vector3.zero;
            return cached;
        }

        GameObject goChild = NGUITools.AddChild(m_parent, m_templet.gameObject);
        goChild.SetActive(true);
        T item = goChild.GetComponent<T>();
        return item;
    }

    /// <summary>
    /// 回收一个对象
    /// </summary>
    public bool RecoverSpawn(T node)
    {
        // The count is checked before enqueuing, so with capacity 4 a fifth item is still accepted
        // at count 4. On false the node is not queued or moved, and the caller keeps it.
        if (m_cache.Count <= m_capacity)
        {
            node.transform.localPosition = CUIManager.POS_PANEL_DISABLE_LOAD;
            m_cache.Enqueue(node);
            return true;
        }
        return false;
    }
}
