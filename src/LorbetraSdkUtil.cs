using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Bridge to the Android host activity for ads and analytics. The GameObject name must match
/// CALLBACK_OBJ, because the activity sends ad results back to it by name through UnitySendMessage.
/// </summary>
public class LorbetraSdkUtil : MonoBehaviour
{
    public const string CALLBACK_OBJ = "LorbetraSdkUtil";
    static LorbetraSdkUtil instance = null;
    public static LorbetraSdkUtil GetInstance()
    {
        if (instance == null)
        {
            // Awake runs inside AddComponent and sets the instance, so the return below is not
            // null.
            new GameObject(CALLBACK_OBJ).AddComponent<LorbetraSdkUtil>();
        }
        return instance;
    }
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }
    /// <summary>
    /// The activity reports "position|result"; a missing result counts as "0", which is treated as
    /// success, and any other value as failure.
    /// </summary>
    public void OnAdCallback(string positionAdResult)
    {
        string[] parts = positionAdResult.Split('|');
        string position = parts[0];
        string result = parts.Length > 1 ? parts[1] : "0";
        if (callbackMap.ContainsKey(position) && callbackMap[position] != null)
        {
            callbackMap[position](result == "0");
        }
    }


    Dictionary<string, Action<bool>> callbackMap = new Dictionary<string, Action<bool>>();

    public void CreateAd(string adPostionName, Action<bool> callback = null)
    {
        // One callback per ad position: a second request for the same position replaces the
        // earlier callback.
        callbackMap[adPostionName] = callback;
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
               jo.Call("unityShowAd", adPostionName, CALLBACK_OBJ, "OnAdCallback");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Unity-ShowAD:" + ex);
            // No ad was shown, so the caller hears of the failure at once.
            if (callback != null)
                callback(false);
        }
    }
    public bool IsEnabledAd(string adPostionName)
    {
        // Any failure of the Java call, for example in the Editor where there is no Android
        // activity, reports the ad as unavailable.
        bool result =false;
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                result= jo.Call<bool>("unityIsEnabledAd", adPostionName);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Unity-IsEnabledAd:" + ex);
        }
        return result;
    }

    public void LogEvent(string key, string value="")
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                jo.Call("unityLogEvent", key, value);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Unity-LogEvent:" + ex);
        }
    }
    public void LogEvent(string key,Dictionary<string,string> dic)
    {
        try
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                // The activity supplies the map object, and each entry is copied into it with put
                // before the event is sent.
                using AndroidJavaObject mapobject = jo.Call<AndroidJavaObject>("unityLogEventMap");
                foreach (var pair in dic)
                {
                    mapobject.Call("put", pair.Key, pair.Value);
                }
                jo.Call("unityLogEvent", key, mapobject);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Unity-LogEvent:" + ex);
        }
    }
}
