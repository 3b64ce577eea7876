using System;
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

/// <summary>
/// Tasks by ID and by type, plus those still waiting, whose state was saved as 0 in preferences.
/// </summary>
public class TaskDataModule : DataModuleBase
{
    private Dictionary<TaskType, List<TaskDataItem>> dicTypeData = new Dictionary<TaskType, List<TaskDataItem>>();
    private Dictionary<int, TaskDataItem> dicData = new Dictionary<int, TaskDataItem>();
    
    private Dictionary<int, TaskDataItem> dicNotFinishedData = new Dictionary<int, TaskDataItem>();
    public TaskDataModule()
    {
        IList<Task_Item> all = DataModuleManger.localModelManager.GetTask_ItemModelInstance().GetAllElements();
        for (int i = 0; i < all.Count; i++)
        {
            TaskDataItem temp = new TaskDataItem(all[i]);
            if (!dicTypeData.ContainsKey(temp.Type))
            {
                dicTypeData[temp.Type] = new List<TaskDataItem>();
            }

            // Unreachable after the add above, but harmless.
            if (dicTypeData[temp.Type] == null)
            {
                dicTypeData[temp.Type] = new List<TaskDataItem>();
            }
            dicTypeData[temp.Type].Add(temp);
            dicData[temp.DataTemp.ID] = temp;
            // Only tasks still waiting at load time are candidates for GetDataArry.
            if (temp.TaskState == TaskState.Wait)
            {
                dicNotFinishedData[temp.DataTemp.ID] = temp;
            }

        }
    }

    public TaskDataItem GetData(int id)
    {
        if (dicData.ContainsKey(id))
        {
            return dicData[id];
        }

        return null;
    }

    public List<TaskDataItem> GetDataArray(TaskType type)
    {
        if (dicTypeData.ContainsKey(type))
        {
            return dicTypeData[type];
        }

        return null;

    }

    /// <summary>
    /// 获取任务
    /// </summary>
    /// <param name="total">数量</param>
    /// <returns></returns>
    public List<TaskDataItem> GetDataArry(int total)
    {
        List<TaskDataItem> temp = new List<TaskDataItem>();
        if (dicNotFinishedData.Count==0)
        {
            return temp;

        }
        foreach (var item in dicNotFinishedData)
        {
            // 玩家未领取最新任务 才进行领取
            if (!SingleBase<PlayerInfo>.getInstance.DicTaskID.ContainsKey(item.Key))
            {
                if (item.Value.TaskState == TaskState.Wait)
                {
                    temp.Add(item.Value);
                    if (temp.Count == total)
                    {
                        // Stops once total tasks are found; a total of 0 or less never matches, so
                        // all are returned.
                        break;
                    }
                }
            }
        }

        
        return temp;
    }

    public void SetComplete(int taskID)
    {
        // Ignores unknown or already finished IDs, so calling it twice is harmless.
        if (dicNotFinishedData.ContainsKey(taskID))
        {
            TaskDataItem item = dicNotFinishedData[taskID];
            if (item.TaskState == TaskState.Wait)
            {
                item.SetState(TaskState.Complete);
                dicNotFinishedData.Remove(taskID);
            }
        }
    }
}
