/*
 * Wraps one task row with its saved state. The constructor casts the row's numeric Type and
 * RewardType to enums and reads the persisted state, defaulting to stored value 0. SetState saves
 * the new state under the same per-ID key and raises OnTaskStateChange with the task ID.
 */
using LocalModels.Bean;

public class TaskDataItem : DataItemBase
{
    private Task_Item dataTemp;

    private TaskType type;

    private TaskState taskState;


    private ItemType rewardType;

    private double rewardValue;
    public Task_Item DataTemp
    {
        get { return dataTemp; }
    }

    public TaskType Type
    {
        get { return type; }
    }

    public TaskState TaskState
    {
        get { return taskState; }
    }

    public ItemType RewardType
    {
        get { return rewardType;}
    }

    public double RewardValue
    {
        get { return rewardValue; }
    }

    public TaskDataItem(Task_Item dataTemp)
    {
        this.dataTemp = dataTemp;

        taskState = (TaskState)PlayerPrefsTools.GetData<int>("Task_TaskState_" + dataTemp.ID, 0);

        rewardValue = GameTool.ToDouble(dataTemp.RewardValue);

        rewardType = (ItemType) dataTemp.RewardType;

        type = (TaskType) dataTemp.Type;
    }

    public void SetState(TaskState taskState)
    {
        this.taskState = taskState;
        PlayerPrefsTools.SetData( "Task_TaskState_" + dataTemp.ID,(int)taskState);
        EventManager.Call(EventNames.OnTaskStateChange,dataTemp.ID);

    }

}
