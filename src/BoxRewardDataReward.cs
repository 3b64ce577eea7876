/*
 * Holds one reward pool row. On the first GetRewardId call it parses the comma-separated
 * RewardItemPool into integer IDs. The list is cached in listReward, and the same instance is
 * returned on every later call.
 */
using System;
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

public class BoxRewardDataReward : DataItemBase
{
    private BoxReward_Reward dataTemp;
    private List<int> listReward;
    public BoxReward_Reward DataTemp
    {
        get { return dataTemp; }
    }

    public BoxRewardDataReward(BoxReward_Reward  dataTemp)
    {
        this.dataTemp = dataTemp;

    }

    public List<int> GetRewardId()
    {
        if (listReward==null)
        {
            listReward = new List<int>();
            // Parses only once; "3,5,,8" gives [3, 5, 8], skipping empty pieces.
            string[] strings = dataTemp.RewardItemPool.Split(',');
            for (int i = 0; i < strings.Length; i++)
            {
                if (string.IsNullOrEmpty(strings[i]))
                {
                    continue;
                }
                int id = int.Parse(strings[i]);
                listReward.Add(id);
            }
        }

        // Callers receive the cached list itself, so changing it changes what later calls return.
        return listReward;
    }
}
