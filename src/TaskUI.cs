/*
 * Shows the task list and keeps it current. Open logs an event and rebuilds the list, and while
 * the screen is active the OnReceivedTaskReward event rebuilds it again. Each rebuild hides all
 * pooled TaskItem views, then shows one per entry in the player's task dictionary, reusing views
 * in order and instantiating more only when needed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskUI : UIBase
{
    private Transform content;
    Button btnBack;
    List<TaskItem> listTaskItem = new List<TaskItem>();
    protected override void InitView()
    {
        base.InitView();
        content = this.GetChildElement<Transform>("Content");
        btnBack = GameTool.SetBtnFunc(this.GetChildElement<Button>("btnBack"), OnBtnBackClick);
    }


    protected override void OnActive()
    {
        base.OnActive();
        // Subscribed only while active, so a hidden screen does not rebuild on reward events.
        EventManager.Add("OnReceivedTaskReward", OnReceivedTaskReward);
    }

    protected override void OnDisActive()
    {
        base.OnDisActive();
        EventManager.Remove("OnReceivedTaskReward", OnReceivedTaskReward);
    }

    protected override void Open()
    {
        base.Open();
        SDKManager.LogEvent("entermission");
        RefreshTask();
    }

    void OnReceivedTaskReward(object v)
    {
        RefreshTask();
    }
    void RefreshTask()
    {
        for (int i = 0; i < listTaskItem.Count; i++)
        {
            listTaskItem[i].gameObject.SetActive(false);
        }
        int shownCount = 0;
        // Item views are pooled by a running count shownCount, not by the dictionary index, because
        // skipped tasks must leave no gap in the list.
        foreach (var item in PlayerInfo.getInstance.DicTaskID)
        {
            // A VideoNum task is shown only when the Task ad position is enabled, and other task
            // types are always shown. Example: with that ad off and three tasks, one of them
            // VideoNum, two views are shown.
            if(SDKManager.IsEnabledAd(ADTrigger.Task)|| PlayerInfo.TaskDataModule.GetData(item.Key).Type!=TaskType.VideoNum)
            {
                if (shownCount >= listTaskItem.Count)
                {
                    TaskItem taskItem = GameObject.Instantiate<TaskItem>(ResourcesManager.Load<TaskItem>("TaskItem", "Prefab/UI/Item/"));
                    taskItem.transform.SetParent(content);
                    GameTool.InitTrans(taskItem.transform);
                    taskItem.RefreshItem(PlayerInfo.TaskDataModule.GetData(item.Key));
                    listTaskItem.Add(taskItem);
                }
                else
                {
                    listTaskItem[shownCount].gameObject.SetActive(true);
                    listTaskItem[shownCount].RefreshItem(PlayerInfo.TaskDataModule.GetData(item.Key));
                }
                shownCount++;
            }

        }
    }
    void OnBtnBackClick()
    {
        UIManager.getInstance.Close<TaskUI>();
    }
}
