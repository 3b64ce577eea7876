/*
 * Represents one sign-in day. Its collectable and collected states are not stored per item. They
 * are derived from the shared static SignInDataModule.SignInRewardIndex, which counts how many
 * days have been claimed in order. OnCollect advances that index, saves the claim time under a
 * per-day key, pays the reward and raises OnRefreshSignInItem.
 */
using System;
using LocalModels.Bean;
using UnityEngine;

public class SignInDataItem : DataItemBase
{
    private SignIn_Item dataTemp;

    public SignIn_Item DataTemp
    {
        get { return dataTemp; }
    }

    /// <summary>
    /// 可领取 按照顺序 前一个奖励必须领取 后一个才可以
    /// </summary>
    public bool IsCanCollect
    {
        get
        {
            // Day IDs start at 1, so with index 2, day 3 is collectable while days 1 and 2 count
            // as collected.
            return SignInDataModule.SignInRewardIndex == dataTemp.ID - 1;
        }
    }

    /// <summary>
    /// 是否领取 
    /// </summary>
    public bool IsCollect
    {
        get { return SignInDataModule.SignInRewardIndex > dataTemp.ID - 1; }
    }

    private string collectTime;
    private ItemType itemType;

    public string CollectTime
    {
        get { return collectTime; }
    }

 
    private string CollectTimeKey = "CollectTimeKey";
    public SignInDataItem(SignIn_Item dataTemp)
    {
        this.dataTemp = dataTemp;
        collectTime =  PlayerPrefsTools.GetData<string>(CollectTimeKey + dataTemp.ID, "");
        // A RewardType of 0 pays gold; every other value is treated as a skin.
        if (dataTemp.RewardType == 0)
        {
            itemType = ItemType.Gold;
        }
        else
        {
            itemType = ItemType.Skin;
        }
    }

    public ItemType ItemType
    {
        get { return itemType;}
    }

    /// <summary>
    /// 领取
    /// </summary>
    /// <param name="time"></param>
    public void OnCollect(DateTime time,bool isVideo)
    {
        // Advances the index by one from its current value. The item does not check IsCanCollect
        // itself, so callers check first, for example through SignInDataModule.IsToDayReward.
        SignInDataModule.SetIndex(SignInDataModule.SignInRewardIndex+1,time);
        collectTime = GameTool.DateTimeToString(time);
        PlayerPrefsTools.SetData(CollectTimeKey + dataTemp.ID,collectTime);
        // RewardValue is parsed with double.Parse. Watching a video adds a fixed 200 gold on top.
        SingleBase<PlayerInfo>.getInstance.SendReward(ItemType, double.Parse(dataTemp.RewardValue), true);
        if (isVideo)
        {
            SingleBase<PlayerInfo>.getInstance.SendReward(ItemType.Gold, 200, true);
        }

        EventManager.Call( EventNames.OnRefreshSignInItem,DataTemp.ID);
    }
}
