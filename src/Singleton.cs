/*
 * Lazily creates one shared instance of T for each type argument, on the first read of singleton
 * or an explicit CreateInstance call; ReleaseInstance drops it so the next access builds a fresh
 * instance.
 */
using System;

public class Singleton<T> where T : new()
{
    private static T this_obj;
    private static bool IsCreate;

    public static T singleton
    {
        get
        {
            if (!Singleton<T>.IsCreate)
            {
                Singleton<T>.CreateInstance();
            }
            return Singleton<T>.this_obj;
        }
    }

    public static void CreateInstance()
    {
        if (!Singleton<T>.IsCreate)
        {
            Singleton<T>.IsCreate = true;
            Singleton<T>.this_obj = Activator.CreateInstance<T>() ;
        }
    }

    public static void ReleaseInstance()
    {
        Singleton<T>.this_obj = default(T);
        Singleton<T>.IsCreate = false;
    }
}
