/*
 * A static, string-keyed event bus. Add and Remove combine and subtract handlers into one
 * multicast delegate per key, and Call invokes that delegate synchronously with the given data.
 */
using System.Collections.Generic;

public static  class EventManager
{
        
    public delegate void GameEvent(object data);

    /// <summary>
    /// 事件 键值对
    /// </summary>
    private static Dictionary<string, GameEvent> mEventDic = new Dictionary<string, GameEvent>();
    public static void Add(string key, GameEvent handler)
    {
        if (mEventDic.ContainsKey(key))
        {
            mEventDic[key] += handler;
        }
        else
        {
            mEventDic[key] = handler;
        }
    }
    public static void Remove(string key, GameEvent handler)
    {
        if (mEventDic.ContainsKey(key))
        {
            mEventDic[key] -= handler;
            // Removing the key once its last handler is gone keeps the dictionary free of empty
            // entries.
            if (mEventDic[key] == null)
            {
                mEventDic.Remove(key);
            }
        }
    }
    public static void Call(string key, object data = null)
    {
        if (mEventDic.ContainsKey(key) && mEventDic[key] != null)
        {
            // Handlers run in the order they were added; a key with no handlers is ignored.
            mEventDic[key](data);
        }
    }
}
