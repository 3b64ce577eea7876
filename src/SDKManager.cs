/*
 * Static front end over LorbetraSdkUtil that turns ADTrigger values into ad position names and
 * sends analytics events. ShowVideo logs a click and requests an ad. On the reported result it
 * logs completion or failure, and on success it also advances the video task and runs the caller's
 * callback. Init only makes sure the bridge object exists, and the other calls also create it on
 * demand.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public static class SDKManager
{
    public static void Init()
    {
        LorbetraSdkUtil.GetInstance();
    }
    public static void ShowInsertVideo(bool isLORBETRA=false)
    {
        if (isLORBETRA)
        {
            ShowVideo(ADTrigger.InsertVideo);
            return;
        }
        // Without the flag, an insert video plays only when it is switched on in GameConfig and
        // the player's GameTotal count has reached InsertOpenNum.
        if (GameConfig.IsInsertVideoOpen && PlayerInfo.getInstance.GetItemCount(ItemType.GameTotal) >= GameConfig.InsertOpenNum)
        {
            ShowVideo(ADTrigger.InsertVideo);
        }
    }
    public static void ShowVideo(ADTrigger aDTrigger, Action VideoCallBack=null)
    {
        LogEvent(GetTriggerName(aDTrigger) + "_Click");
        // The trigger's enum name is used as the ad position key, so renaming an ADTrigger member
        // changes what the activity receives.
        LorbetraSdkUtil.GetInstance().CreateAd(GetTriggerName(aDTrigger), (result) =>
        {
            if (result)
            {
                LogEvent(GetTriggerName(aDTrigger) + "_Complete");
                PlayerInfo.getInstance.SetTaskProgress(TaskType.VideoNum, 1);
                if (VideoCallBack != null)
                {
                    // The reward callback runs only when the activity reports success.
                    VideoCallBack?.Invoke();
                }
            }
            else
            {
                LogEvent(GetTriggerName(aDTrigger) + "_Fail");
            }
        });
    }

    public static void ShowBanner(bool isShow=true)
    {

    }
    static string GetTriggerName(ADTrigger aDTrigger)
    {
        return aDTrigger.ToString();
    }
    public static bool IsEnabledAd(ADTrigger aDTrigger)
    {
        return LorbetraSdkUtil.GetInstance().IsEnabledAd(GetTriggerName(aDTrigger));
    }
    public static void LogEvent(string pointName, string value="")
    {
        LorbetraSdkUtil.GetInstance().LogEvent(pointName, value);
    }
    /// <summary>
    /// Shared dictionary, cleared at the start of each call. A later parameter with a duplicate key
    /// overwrites the earlier one.
    /// </summary>
    static Dictionary<string, string> dicValue = new Dictionary<string, string>();
    public static void LogEvent(string pointName, params LogEventParams[] value)
    {
        dicValue.Clear();
        for (int i=0;i< value.Length;i++)
        {
            dicValue[value[i].Key] = value[i].Value;
        }
        LorbetraSdkUtil.GetInstance().LogEvent(pointName, dicValue);
    }
}
/// <summary>
/// Key and value pair for the params overload of LogEvent. Both can be set only through the
/// constructor, and value defaults to an empty string.
/// </summary>
public class LogEventParams
{
    string key;
    public string Key
    {
        get
        {
            return key;
        }
        private set
        {
            key = value;
        }
    }
    string value;
    public string Value
    {
        get
        {
            return value;
        }
        private set
        {
            this.value = value;
        }
    }
    public LogEventParams(string key, string value="")
    {
        this.Key = key;
        this.Value = value;
    }
}
