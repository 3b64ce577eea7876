/*
 * Loads every task row and indexes it three ways: by TaskType, by ID, and as a pending set of
 * tasks that were in the Wait state at load. GetDataArry hands out waiting tasks that PlayerInfo
 * does not already hold in DicTaskID. SetComplete moves a waiting task to Complete and drops it
 * from the pending set. The pending set is filled only at construction, so a task never returns to
 * it.
 */
using System;
using System.Collections.Generic;
using LocalModels.Bean;
using UnityEngine;

public class TaskDataModule : DataModuleBase
{
    /// <summary>
    /// Each list keeps table order within its type.
    /// </summary>
    private Dictionary<TaskType, List<TaskDataItem>> dicTypeData = new Dictionary<TaskType, List<TaskDataItem>>();
    private Dictionary<int, TaskDataItem> dicData = new Dictionary<int, TaskDataItem>();
    
    private Dictionary<int, TaskDataItem> dicNotFinishedData = new Dictionary<int, TaskDataItem>();
    public TaskDataModule()
    {
        IList<Task_Item> all = DataModuleManger.localModelManager.GetTask_ItemModelInstance().GetAllElements();
        for (int i = 0; i < all.Count; i++)
        {
            TaskDataItem task = new TaskDataItem(all[i]);
            if (!dicTypeData.ContainsKey(task.Type))
            {
                dicTypeData[task.Type] = new List<TaskDataItem>();
            }

            if (dicTypeData[task.Type] == null)
            {
                dicTypeData[task.Type] = new List<TaskDataItem>();
            }
            dicTypeData[task.Type].Add(task);
            dicData[task.DataTemp.ID] = task;
            if (task.TaskState == TaskState.Wait)
            {
                // Only tasks that were waiting at load time enter the pending set.
                dicNotFinishedData[task.DataTemp.ID] = task;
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

        // An unknown type gives null, not an empty list.
        return null;

    }

    /// <summary>
    /// 获取任务
    /// </summary>
    /// <param name="total">数量</param>
    /// <returns></returns>
    public List<TaskDataItem> GetDataArry(int total)
    {
        List<TaskDataItem> tasks = new List<TaskDataItem>();
        if (dicNotFinishedData.Count==0)
        {
            return tasks;

        }
        foreach (var item in dicNotFinishedData)
        {
            // 玩家未领取最新任务 才进行领取
            if (!SingleBase<PlayerInfo>.getInstance.DicTaskID.ContainsKey(item.Key))
            {
                // The state is checked again because TaskDataItem.SetState can change it without
                // removing the task from this set.
                if (item.Value.TaskState == TaskState.Wait)
                {
                    tasks.Add(item.Value);
                    // Stops after total tasks, so total 3 with five eligible returns three. With
                    // total 0 or less the count never matches, and all eligible tasks are
                    // returned.
                    if (tasks.Count == total)
                    {
                        break;
                    }
                }
            }
        }

        
        return tasks;
    }

    public void SetComplete(int taskID)
    {
        // Unknown IDs and tasks no longer waiting are ignored, so a repeated call does nothing
        // after the first.
        if (dicNotFinishedData.ContainsKey(taskID))
        {
            TaskDataItem item = dicNotFinishedData[taskID];
            if (item.TaskState == TaskState.Wait)
            {
                // SetState saves the new state and raises the event before the task leaves the
                // pending set.
                item.SetState(TaskState.Complete);
                dicNotFinishedData.Remove(taskID);
            }
        }
    }
}
