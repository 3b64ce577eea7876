/*
 * Turns one box reward row into its list of candidate reward entries. RewardId holds
 * comma-separated IDs, each resolved through the owning module's GetTempData, so the module must
 * load its temp entries before it creates items.
 */
using System;
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

public class BoxRewardDataItem : DataItemBase
{
    private BoxReward_Item dataTemp;

    public BoxReward_Item DataTemp
    {
        get { return dataTemp; }
    }

    public List<BoxRewardDataTemp> listRewardTemp = new List<BoxRewardDataTemp>();
    public BoxRewardDataItem(BoxReward_Item dataTemp,BoxRewardDataModule dataModule)
    {
        this.dataTemp = dataTemp;
        string[] rewardIds = dataTemp.RewardId.Split(',');
        for (int i = 0; i < rewardIds.Length; i++)
        {
            if (string.IsNullOrEmpty(rewardIds[i]))
            {
                continue;
            }

            int id =  int.Parse(rewardIds[i]);
            // An ID missing from the module adds null. "4,,7" yields entries for 4 and 7 only,
            // since empty pieces are skipped.
            listRewardTemp.Add(dataModule.GetTempData(id));
        }
    }
    

    
    
}
