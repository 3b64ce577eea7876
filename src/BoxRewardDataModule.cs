/*
 * Builds the box-reward tables in a fixed order: reward pools, then reward entries, then box
 * items. The order matters because each item constructor resolves its entries through GetTempData
 * on this partly built module. A persisted index picks the current box item from listData and is
 * clamped to the last item. Reward entries later look up their pools here through GetRewardData.
 */
using System;
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

public class BoxRewardDataModule : DataModuleBase
{
    private Dictionary<int, BoxRewardDataItem> dicData = new Dictionary<int, BoxRewardDataItem>();
    private Dictionary<int, BoxRewardDataTemp> dicDataTemp = new Dictionary<int, BoxRewardDataTemp>();
    /// <summary>
    /// Reward pools keyed by ID; BoxRewardDataTemp reads them lazily when it resolves a skin
    /// reward.
    /// </summary>
    private Dictionary<int, BoxRewardDataReward> dicDataReward = new Dictionary<int, BoxRewardDataReward>();
    private List<BoxRewardDataItem> listData = new List<BoxRewardDataItem>();


    public BoxRewardDataModule()
    {
        var all_reward = DataModuleManger.localModelManager.GetBoxReward_RewardModelInstance().GetAllElements();
        for (int i = 0; i < all_reward.Count; i++)
        {
            var reward = new BoxRewardDataReward(all_reward[i]);
            dicDataReward[reward.DataTemp.ID] = reward;
        }
        
            
        var all_temp = DataModuleManger.localModelManager.GetBoxReward_TempModelInstance().GetAllElements();
        for (int i = 0; i < all_temp.Count; i++)
        {
            var entry = new BoxRewardDataTemp(all_temp[i]);
            dicDataTemp[entry.DataTemp.ID] = entry;
        }

        IList<BoxReward_Item> all = DataModuleManger.localModelManager.GetBoxReward_ItemModelInstance().GetAllElements();
        for (int i = 0; i < all.Count; i++)
        {
            // Passing this lets the item resolve its IDs against dicDataTemp, which is already
            // filled above.
            var box = new BoxRewardDataItem(all[i],this);
            dicData[box.DataTemp.ID] = box;
            listData.Add(box);
        }
    }

    /// <summary>
    /// 刷新次数
    /// </summary>
    public int BoxRewardIndex
    {
        get
        {
            // Values past the end are clamped to the last index, so with 3 items a stored 5 reads
            // as 2. An empty list makes this -1. Only reading clamps; the setter stores whatever
            // it is given.
            int index= PlayerPrefsTools.GetData<int>("BoxRewardIndex", 0);
            if (index >=listData.Count)
            {
                index = listData.Count - 1;
            }

            return index;
        }
        set => PlayerPrefsTools.SetData("BoxRewardIndex",value);
    }

    /// <summary>
    /// 获取当前刷新道具
    /// </summary>
    public BoxRewardDataItem GetItemData => listData[BoxRewardIndex];

    /// <summary>
    /// Returns null for an unknown ID, and BoxRewardDataItem stores that null as it is.
    /// </summary>
    public BoxRewardDataTemp GetTempData(int id)
    {
        if (dicDataTemp.ContainsKey(id))
        {
            return dicDataTemp[id];
        }
        return null;
    }
    
    /// <summary>
    /// Returns null when no pool has this ID.
    /// </summary>
    public BoxRewardDataReward GetRewardData(int id)
    {
       if (dicDataReward.ContainsKey(id))
       {
           return dicDataReward[id];
       }

       return null;
    }

    
}
