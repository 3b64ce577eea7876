using System;
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

/// <summary>
/// A box and the ordered list of reward entries it can give.
/// </summary>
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
        // RewardId is a comma list of entry IDs; an unknown ID adds a null to the list.
        string[] s = dataTemp.RewardId.Split(',');
        for (int i = 0; i < s.Length; i++)
        {
            if (string.IsNullOrEmpty(s[i]))
            {
                continue;
            }

            int id =  int.Parse(s[i]);
            BoxRewardDataTemp temp = dataModule.GetTempData(id);
            listRewardTemp.Add(temp);
        }
    }
    

    
    
}
