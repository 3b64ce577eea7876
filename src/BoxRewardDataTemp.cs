/*
 * Parses one reward entry from RewardInfo and decides what it actually pays out. GetRewardType
 * turns the entry into an item type and item ID: gold passes through, while a skin entry becomes a
 * random still-locked actor from the entry's pool, picked once and kept in RewardItemID. It
 * reaches BoxRewardDataModule and ActorDataModule through DataModuleManger, so both must be
 * registered before it is called.
 */
using System;
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

public class BoxRewardDataTemp : DataItemBase
{
    private BoxReward_Temp dataTemp;
    private RewardType rewardType;
    private int rewardId;
    private int num;

    private int weight;
    public BoxReward_Temp DataTemp
    {
        get { return dataTemp; }
    }

    public int RewardId
    {
        get { return rewardId; }
    }

    public int Num
    {
        get { return num; }
    }

    public int Weight
    {
        get { return weight; }
    }
    
    /// <summary>
    /// -1 means no skin has been picked yet; GetRewardType retries the pick while the value stays
    /// -1.
    /// </summary>
    private int rewardItemID = -1;
    public BoxRewardDataTemp(BoxReward_Temp dataTemp)
    {
        this.dataTemp = dataTemp;
        // Expects four comma-separated integers: type, rewardId, num, weight. For example
        // "1,5,1,10" gives reward ID 5, count 1 and weight 10. Fewer fields throw.
        string[] fields = dataTemp.RewardInfo.Split(',');

        rewardType = (RewardType) int.Parse(fields[0]);
        rewardId = int.Parse(fields[1]);
        num = int.Parse(fields[2]);
        weight = int.Parse(fields[3]);
    }


    public ItemType GetRewardType(out int itemId)
    {
        // itemId is 0 for every gold result.
        itemId = 0;
        switch (rewardType)
        {
            case RewardType.Gold:
                itemId = 0;
                return ItemType.Gold;
            case RewardType.Skin:
                // Picks only once: an ID chosen earlier is reused on later calls, so repeated
                // queries show the same skin.
                if (RewardItemID==-1)
                {
                    List<int> poolIds =
                        DataModuleManger.GetDataModule<BoxRewardDataModule>().GetRewardData(rewardId).GetRewardId();
                    // Pool IDs with no actor, or whose actor is already unlocked, are left out.
                    List<int> lockedIds = new List<int>();
                    for (int i = 0; i < poolIds.Count; i++)
                    {
                        
                        ActorDataItem actor = DataModuleManger.GetDataModule<ActorDataModule>().GetData(poolIds[i]);
                        if (actor==null)
                        {
                            continue;
                        }

                        if (!actor.IsLock)
                        {
                            continue;
                        }
                        lockedIds.Add(poolIds[i]);
                    }
                    if (lockedIds.Count > 0)
                    {
                        // Range with int arguments excludes the upper bound, so index runs from 0
                        // to Count-1. If no locked actor remains, RewardItemID stays -1.
                        int index= UnityEngine.Random.Range(0, lockedIds.Count);
                        RewardItemID = lockedIds[index];
                    }
                }

                
                ActorDataItem rewardActor = DataModuleManger.GetDataModule<ActorDataModule>().GetData(RewardItemID);
                // Falls back to gold when no skin was picked or the picked skin has since been
                // unlocked. num is overwritten with 1000 and stays so for later calls on this
                // entry.
                if (rewardActor == null || !rewardActor.IsLock)
                {
                    // 替换掉解锁的道具
                    num = 1000;
                    return ItemType.Gold;
                }
                itemId = RewardItemID;
                return ItemType.Skin;
        }

        // Any other reward type also yields gold with itemId 0.
        return ItemType.Gold;
    }

    public int RewardItemID
    {
        get => rewardItemID;
        set => rewardItemID = value;
    }
}
