using System.Collections.Generic;

/// <summary>
/// 消息事件派发器。
/// </summary>
public class EventDispatcher
{
    /// <summary>
    /// 内部的注册集合
    /// </summary>
    private Dictionary<string, List<MyEventHandler>> listeners = new Dictionary<string, List<MyEventHandler>>();

    /// <summary>
    /// 战场事件派发器
    /// </summary>
    private static EventDispatcher GameWorldEventDispatcher = new EventDispatcher();

    /// <summary>
    /// 注册
    /// </summary>
    /// <param name="type">事件类型</param>
    /// <param name="handler">委托函数</param>
    private void AddEventListener(string type, MyEventHandler handler)
    {
        // A null or empty key is ignored without error, and the handler is not stored.
        if (string.IsNullOrEmpty(type))
        {
            return;
        }

        if (handler == null)
        {
            return;
        }

        List<MyEventHandler> listenerList = null;
        // Lists are created on first registration and never removed, even when they become empty.
        if (listeners.ContainsKey(type) == false)
        {
            listenerList = new List<MyEventHandler>();
            listeners.Add(type, listenerList);
        }
        else
        {
            listenerList = listeners[type];
        }

        // No duplicate check. The same handler registered twice runs twice per dispatch.
        listenerList.Add(handler);
    }

    /// <summary>
    /// 反注册
    /// </summary>
    /// <param name="type">事件类型</param>
    /// <param name="handler">委托函数</param>
    private void RemoveEventListener(string type, MyEventHandler handler)
    {
        if (string.IsNullOrEmpty(type))
        {
            return;
        }

        List<MyEventHandler> listenerList = null;
        if (listeners.TryGetValue(type, out listenerList))
        {
            if (listenerList != null)
            {
                if (handler != null)
                {
                    if (listenerList.Contains(handler))
                    {
                        // List.Remove drops only the first occurrence, so one UnRegist undoes one
                        // Regist.
                        listenerList.Remove(handler);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 事件派发。
    /// </summary>
    /// <param name="evt">事件名字</param>
    /// <param name="objs">事件传入参数</param>
    /// <returns>返回值</returns>
    public EventRet DispatchEvent(string evt, params object[] objs)
    {
        EventRet eventRet = new EventRet();

        // A null or empty event name still returns an empty EventRet, never null.
        if (string.IsNullOrEmpty(evt))
        {
            return eventRet;
        }

        List<MyEventHandler> listenerList = null;
        if (listeners.TryGetValue(evt, out listenerList))
        {
            listenerList = new List<MyEventHandler>(listenerList);
            MyEventHandler newHandler = null;
            // Count is captured once, so handlers appended during this dispatch are not called
            // until the next one.
            int count = listenerList.Count;
            for (int i = 0; i < count; ++i)
            {
                object retObj = null;
                newHandler = listenerList[i];
                if (newHandler != null)
                {
                    // Return values are keyed by the runtime type of the handler's Target, or by
                    // the declaring type of a static handler. Read them with EventRet.GetReturn<T>.
                    System.Type type = newHandler.Target != null ? newHandler.Target.GetType() : newHandler.Method.DeclaringType;
                    // All handlers receive the same objs array. A call with no extra arguments
                    // passes an empty array.
                    retObj = newHandler(objs);
                    eventRet.AddReturn(type, retObj);
                }
            }
        }

        return eventRet;
    }

    /// <summary>
    /// 获取参数
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="nIndex"></param>
    /// <param name="objs"></param>
    /// <returns></returns>
    public static T GetParamValue<T>(int nIndex, params object[] objs)
    {
        if (objs == null)
        {
            return default(T);
        }

        // An out-of-range index gives default(T) rather than throwing. Example: with 2 arguments,
        // index 2 returns 0 for int.
        if (nIndex < 0 || nIndex >= objs.Length)
        {
            return default(T);
        }

        try
        {
            // Unboxing needs the exact boxed type. A boxed int read as long throws and yields
            // default, so GetParamValue<long>(0, 5) returns 0.
            T retVal = (T)objs[nIndex];
            return retVal;
        }
        catch (System.Exception)
        {
            return default(T);
        }
    }

    /// <summary>
    /// 注册
    /// </summary>
    /// <param name="type">事件类型</param>
    /// <param name="handler">委托函数</param>
    public void Regist(string type, MyEventHandler handler)
    {
        AddEventListener(type, handler);
    }

    /// <summary>
    /// 反注册
    /// </summary>
    /// <param name="type">事件类型</param>
    /// <param name="handler">委托函数</param>
    public void UnRegist(string type, MyEventHandler handler)
    {
        RemoveEventListener(type, handler);
    }

    /// <summary>
    /// 获得战场事件派发器
    /// </summary>
    public static EventDispatcher GameWorld
    {
        // A single static instance, created once, shared by every caller.
        get { return GameWorldEventDispatcher; }
    }
}
