/*
 * Tracks the sign-in calendar. It loads every day row into SignInDataItem objects and keeps claim
 * progress in two static fields, persisted through PlayerPrefsTools: the count of claimed days and
 * the text of the last claim time. Because the fields are static, the items read progress without
 * a module reference. A day can be claimed when it is next in order and nothing has been claimed
 * on the current date.
 */
using System;
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

public class SignInDataModule : DataModuleBase
{
    public static int SignInRewardIndex;
    public static string SignInLastCollectTime;
    private Dictionary<int, SignInDataItem> dicData = new Dictionary<int, SignInDataItem>();
    public List<SignInDataItem> listData = new List<SignInDataItem>();


    public SignInDataModule()
    {
        // The static fields are reloaded from saved data each time the module is constructed.
        SignInRewardIndex = PlayerPrefsTools.GetData<int>("SignInRewardIndex", 0);
        SignInLastCollectTime = PlayerPrefsTools.GetData<string>("SignInLastCollectTime","");
        IList<SignIn_Item> all = DataModuleManger.localModelManager.GetSignIn_ItemModelInstance().GetAllElements();
        for (int i = 0; i < all.Count; i++)
        {
            SignInDataItem day = new SignInDataItem(all[i]);
            dicData[day.DataTemp.ID] = day;
            listData.Add(day);
        }
    }

    public SignInDataItem GetData(int id)
    {
        if (dicData.ContainsKey(id))
        {
            return dicData[id];
        }

        return null;
    }

    /// <summary>
    /// 玩家时间是否可领取
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public bool IsSignInToDay(DateTime time)
    {
        string dateText = GameTool.DateTimeToString(time);
        // Both strings come from GameTool.DateTimeToString, so this is true only when the saved
        // last-claim text contains the text for time.
        if (SignInLastCollectTime.Contains(dateText))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 当天是否可以可领取
    /// </summary>
    /// <param name="id"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    public bool IsToDayReward(int id,DateTime time)
    {
        // One claim per date: once something has been claimed that day, every day reports false.
        if (IsSignInToDay(time))
        {
            return false;
        }

        return GetData(id).IsCanCollect;
    }

    /// <summary>
    /// 是否已领取全部奖励
    /// </summary>
    /// <returns></returns>
    public bool IsAllSignIn()
    {
        // With 7 days, claiming all of them leaves the index at 7, which makes this true.
        return SignInRewardIndex >= listData.Count;
    }

    public static void SetIndex(int index,DateTime time)
    {
        // Only raises the index. An equal or lower value leaves both the index and the last claim
        // time unchanged.
        if (index>SignInRewardIndex)
        {
            SignInRewardIndex = index;
            PlayerPrefsTools.SetData("SignInRewardIndex", index);
            SignInLastCollectTime = GameTool.DateTimeToString(time);
            PlayerPrefsTools.SetData("SignInLastCollectTime", SignInLastCollectTime);
   
        }
    }
    
}
