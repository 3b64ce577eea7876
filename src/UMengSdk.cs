/*
 * Sends analytics events to the Android host activity through a singleton that is created on first
 * access and survives scene loads. Any exception is logged rather than passed to the caller.
 */
using UnityEngine;

public class UMengSdk : MonoBehaviour
{
    private static UMengSdk instance;
    public static UMengSdk GetInstance
    {
        get
        {
            if (instance==null)
            {
                instance = new GameObject("UMengSdk").AddComponent<UMengSdk>();
                GameObject.DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }
    public void UMLogEvent(string key, string value = "")
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                // An empty value selects the one-argument UMengLogEvent call, so an event is never
                // sent with an empty string as its value.
                if (value=="")
                {
                    jo.Call("UMengLogEvent", key);
                }
                else
                {
                    jo.Call("UMengLogEvent", key, value);
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogError("Unity-ShowAD:" + ex);
        }
    }
}
