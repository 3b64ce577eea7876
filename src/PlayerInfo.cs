/*
 * Holds the player's run and saved progress: the level number, the equipped actor and its combat
 * stats, health and death, item counts kept through PlayerPrefsTools, and the active tasks. Stats
 * are recomputed each time CurrActor is set. HP changes go through SetHp, which tints the hero and
 * raises OnPlayerDie at zero. isDie starts true, so SetHp does nothing until StartGame or Restart
 * clears it. Tasks are stored as task ID to progress, saved as one string, and topped up from
 * TaskDataModule when a reward is taken.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInfo : SingleBase<PlayerInfo>
{
    private int currLevel;
    public int CurrLevel => currLevel;

    private ActorDataItem currActor;
    public ActorDataItem CurrActor
    {
        get => currActor;
        private set
        {
            currActor = value;
            OnChangeAttributeAddition();
        }
    }

    private float attackDistance;
    public float AttackDistance => attackDistance;

    private int attackDamage;
    public int AttackDamage => attackDamage;

    private float attackInterval;
    public float AttackInterval => attackInterval;

    private float moveSpeed;
    public float MoveSpeed => moveSpeed;


    private int hp;
    public int HP => hp;

    private bool isDie = true;

    public bool IsDie => isDie;
    private int maxHp;
    public int MaxHp => maxHp;


    private bool isCurrLevelHit;

    /// <summary>
    /// The field is cleared only in StartGame, and LevelComplete reads it to credit a perfect
    /// level.
    /// </summary>
    public bool IsCurrLevelHit { get => isCurrLevelHit; set => isCurrLevelHit = true; }

    /// <summary>
    /// Both data modules are fetched from DataModuleManger on first use and cached in statics
    /// shared by all instances.
    /// </summary>
    private static ActorDataModule actorDataModule;
    public static ActorDataModule ActorDataModule
    {
        get
        {
            if (actorDataModule == null)
            {
                actorDataModule = DataModuleManger.GetDataModule <ActorDataModule>();
            }
            return actorDataModule;
        }
    }

    private static TaskDataModule taskDataModule;

    public static TaskDataModule TaskDataModule
    {
        get
        {
            if (taskDataModule == null)
            {
                taskDataModule = DataModuleManger.GetDataModule<TaskDataModule>();
            }

            return taskDataModule;
        }
    }


    /// <summary>
    /// Reads the saved level, or 1 if none is saved, and equips the module's current actor, which
    /// sets maxHp and the other stats. It then loads or seeds the task list. This must run before
    /// StartGame, whose SetHp(MaxHp) relies on maxHp.
    /// </summary>
    public void Init()
    {
        currLevel = PlayerPrefsTools.GetData("CurrLevel", 1);
        CurrActor = ActorDataModule.CurrActor;
        InitTaskData();
    }
    public void StartGame()
    {
        isDie = false;
        isCurrLevelHit = false;
        SetHp(MaxHp);
    }

    /// <summary>
    /// Stores the value as given, with no upper bound, and refreshes the tint. At zero or below, HP
    /// is clamped to 0, the player is marked dead and OnPlayerDie is raised once, because later
    /// calls return early while the player is dead.
    /// </summary>
    public void SetHp(int hp)
    {
        if (IsDie)
        {
            return;
        }
        this.hp = hp;

        PlayerControl.Instance.SetActorColor();

        if (hp <= 0)
        {
            this.hp = 0;
            isDie = true;
            EventManager.Call("OnPlayerDie");
        }
    }
    /// <summary>
    /// Death is cleared before SetHp, which would otherwise return early. HP is then refilled and
    /// the model shown again.
    /// </summary>
    public void Restart()
    {
        isDie = false;
        SetHp(MaxHp);
        PlayerControl.Instance.OnRestart();
    }
    /// <summary>
    /// Counts are stored as doubles under a key built from the enum name, such as Item_Gold.
    /// </summary>
    public double GetItemCount(ItemType type, double defValue = 0)
    {
        return PlayerPrefsTools.GetData("Item_" + type.ToString(), defValue);
    }
    private void SetItemCount(ItemType type, double value)
    {
        PlayerPrefsTools.SetData("Item_" + type.ToString(), value);
    }
    /// <summary>
    /// Adds value to the stored count, or overwrites it when isReset is true, then raises
    /// ITEM_NUM_CHANGE with the type. For example, 50 gold after Cost(Gold, -20) leaves 30.
    /// </summary>
    public void Cost(ItemType type, double value, bool isReset = false)
    {
        if (isReset)
        {
            SetItemCount(type, value);
        }
        else
        {
            var itemValue = GetItemCount(type, 0);
            SetItemCount(type, itemValue + value);
        }
        EventManager.Call("ITEM_NUM_CHANGE", type);
    }
    /// <summary>
    /// For a skin, value is the skin's ID. When a skin already owned turns into gold, the gold
    /// popup shows 1000. With isShowBox, only gold and skin rewards show a popup.
    /// </summary>
    public void SendReward(ItemType type, double value, bool isShowBox = false)
    {
        if (type == ItemType.Skin)
        {
            var skinData = ActorDataModule.GetData((int)value);
            if (skinData.IsLock)
            {
                skinData.IsLock = false;
            }
            else
            {
                type = ItemType.Gold;
                value = 1000 ;
            }
        }
        // A skin reward is not counted: it unlocks the skin, and one already owned pays 1000 gold
        // instead.
        if (type != ItemType.Skin)
            Cost(type, value);
        if (!isShowBox)
        {
            return;
        }
        switch (type)
        {
            case ItemType.Diamond:
            case ItemType.Exp:
            case ItemType.GameTotal:
            case ItemType.Key:
                break;
            case ItemType.Skin:
                var skinData = ActorDataModule.GetData((int)value);
                PopupBoxManager.Show(new PopupBoxData()
                {
                    icon = GetItemIcon(type, skinData.DataTemp.Icon),
                    info = GameTool.ToLangeuage(1041),
                    title = GameTool.ToLangeuage(1040),
                    btnYesText = GameTool.ToLangeuage(1042),
                    PopupBoxType = (PopupBoxType.Yes),
                    num = 0
                });
                break;
            case ItemType.Gold:
                PopupBoxManager.Show(new PopupBoxData()
                {
                    icon = GetItemIcon(type),
                    info = GameTool.ToLangeuage(1037).Replace("XXX", GameTool.GoldToString(value)),
                    title = GameTool.ToLangeuage(1038),
                    btnYesText = GameTool.ToLangeuage(1042),
                    PopupBoxType = (PopupBoxType.Yes),
                    num = 0

                });
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// name is used only for skins; types with no icon return null.
    /// </summary>
    public Sprite GetItemIcon(ItemType type,string name ="")
    {
        switch (type)
        {
            case ItemType.Diamond:
                return ResourcesManager.GetSprite("U_zhujiemian_019");
            case ItemType.Gold:
                return ResourcesManager.GetSprite("U_Z_zhujiemian019");
            case ItemType.Skin:
                return ResourcesManager.GetSprite(name);
            default:
                return null;
        }
    }
    /// <summary>
    /// Saves the next level number and adds one to each in-progress level-count task. Perfect-level
    /// tasks also advance when no hit was taken this level.
    /// </summary>
    public void LevelComplete()
    {
        currLevel++;
        PlayerPrefsTools.SetData("CurrLevel", currLevel);
        SetTaskProgress(TaskType.LevelNum, 1);
        if (!IsCurrLevelHit)
        {
            SetTaskProgress(TaskType.PerfectLevel, 1);
        }
    }

    public void SaveData()
    {

    }



    /// <summary>
    /// Returns the live dictionary itself.
    /// </summary>
    public Dictionary<int, int> DicTaskID => dicTaskID;
    private Dictionary<int, int> dicTaskID = new Dictionary<int, int>();
    private Dictionary<int, int> dicTaskCopy = new Dictionary<int, int>();

    /// <summary>
    /// The saved form is id,progress; per task, so 12,3;15,0; gives {12:3, 15:0}. Empty pieces from
    /// the trailing ; are skipped. With nothing saved, NormalTaskTotal fresh tasks are added at
    /// zero progress.
    /// </summary>
    private void InitTaskData()
    {
        var currTaskArray = PlayerPrefsTools.GetData("CurrTaskIDArray", "");
        if (string.IsNullOrEmpty(currTaskArray))
        {
            AddTask(GameConfig.NormalTaskTotal);
        }
        else
        {
            var taskIDarray = currTaskArray.Split(';');
            foreach (var entry in taskIDarray)
            {
                if (!string.IsNullOrEmpty(entry))
                {
                    var taskSplit = entry.Split(',');
                    int taskId = int.Parse(taskSplit[0]);
                    int progress = int.Parse(taskSplit[1]);
                    dicTaskID[taskId] = progress;
                }
            }
        }
    }
    /// <summary>
    /// Adds progress to each in-progress task of the given type and marks it complete once it
    /// reaches the task's Total; for example, 2 of 3 plus 1 completes it. Other tasks keep their
    /// values. New values are staged in dicTaskCopy and written back after the loop.
    /// </summary>
    public void SetTaskProgress(TaskType type, int progress)
    {
        
        foreach (var task in dicTaskID)
        {
            dicTaskCopy[task.Key] = task.Value;
            var taskData = TaskDataModule.GetData(task.Key);
            if (type == taskData.Type && taskData.TaskState == TaskState.InProgress)
            {
                var newProgress = progress + task.Value;
                dicTaskCopy[task.Key] = newProgress;
                if (newProgress >= taskData.DataTemp.Total)
                {
                    TaskDataModule.SetComplete(taskData.DataTemp.ID);
                }
            }
        }
        foreach (var task in dicTaskCopy)
        {
            dicTaskID[task.Key] = task.Value;
        }
        SaveTaskData();
    }

    /// <summary>
    /// Acts only on a Complete task. It marks the task Received, grants its reward without a popup
    /// and refills the list up to NormalTaskTotal.
    /// </summary>
    public void OnReceivedTaskReward(int taskId)
    {
        var taskItemData = TaskDataModule.GetData(taskId);
        if (taskItemData.TaskState == TaskState.Complete)
        {
            taskItemData.SetState(TaskState.Received);
            dicTaskID.Remove(taskId);
            // Removing the task here too stops the copy-back in SetTaskProgress from adding the
            // received task again.
            if (dicTaskCopy.ContainsKey(taskId))
            {
                dicTaskCopy.Remove(taskId);
            }
            SendReward(taskItemData.RewardType, taskItemData.RewardValue);
            AddTask(GameConfig.NormalTaskTotal - dicTaskID.Count);
            EventManager.Call("OnReceivedTaskReward");
            SDKManager.LogEvent("missioncomplete", taskId.ToString());
        }
    }

    /// <summary>
    /// Adds the tasks TaskDataModule returns at progress 0 and stops once the list holds
    /// NormalTaskTotal. An ID already in the list would make Add throw.
    /// </summary>
    private void AddTask(int total)
    {
        var taskItemData = GetTask(total);
        for (int i = 0; i < taskItemData.Count; i++)
        {
            if (dicTaskID.Count == GameConfig.NormalTaskTotal)
            {
                break;
            }
            dicTaskID.Add(taskItemData[i].DataTemp.ID, 0);
        }
        SaveTaskData();
    }

    /// <summary>
    /// Rewrites the whole list in the format InitTaskData parses.
    /// </summary>
    private void SaveTaskData()
    {
        var currTaskIDArray = string.Empty;
        foreach (var task in dicTaskID)
        {
            currTaskIDArray += task.Key + "," + task.Value + ";";
        }
        PlayerPrefsTools.SetData("CurrTaskIDArray", currTaskIDArray);
    }

    private List<TaskDataItem> GetTask(int total)
    {
        return TaskDataModule.GetDataArry(total);
    }

    /// <summary>
    /// True if any task in the list has this type, whatever its state.
    /// </summary>
    public bool IsHaveTask(TaskType type)
    {
        foreach (var task in dicTaskID)
        {
            var taskData = TaskDataModule.GetData(task.Key);
            if (taskData.Type == type)
            {
                return true;
            }
        }
        return false;
    }

    #region Skin
    /// <summary>
    /// Equips only an unlocked skin that is not already equipped; setting CurrActor recomputes the
    /// stats.
    /// </summary>
    public void OnSkinEquip(int id)
    {
        var data = ActorDataModule.GetData(id);
        if (!data.IsLock && !data.IsEquip)
        {
            CurrActor = data;
            ActorDataModule.SetEquip(id);
        }
    }

    public void OnSkinUnLock(int id)
    {
        var data = ActorDataModule.GetData(id);
        if (data.IsLock)
        {
            data.IsLock = false;
        }
    }
    #endregion
    /// <summary>
    /// Each stat is its base value plus base times its addition fraction, if there is one; base Hp
    /// 100 with 0.25 gives maxHp 125. Hp and damage additions are truncated to int, so 0.25 of
    /// damage 3 adds 0. A negative addition lowers a stat, such as the attack interval.
    /// </summary>
    private void OnChangeAttributeAddition()
    {
        maxHp = currActor.DataTemp.Hp;
        if (currActor.DicAttributeAddition.ContainsKey(AttributeAddition.Hp))
        {
            int add = (int)(currActor.DataTemp.Hp * currActor.DicAttributeAddition[AttributeAddition.Hp]);
            maxHp += add;
        }
        attackDistance = currActor.DataTemp.AttackDistance;
        if (currActor.DicAttributeAddition.ContainsKey(AttributeAddition.AttackDistance))
        {
            float add = currActor.DataTemp.AttackDistance * currActor.DicAttributeAddition[AttributeAddition.AttackDistance];
            attackDistance += add;
        }

        attackInterval = currActor.DataTemp.AttackInterval;
        if (currActor.DicAttributeAddition.ContainsKey(AttributeAddition.AttackInterval))
        {
            float add = currActor.DataTemp.AttackInterval * currActor.DicAttributeAddition[AttributeAddition.AttackInterval];
            attackInterval += add;
        }

        attackDamage = currActor.DataTemp.AttackDamage;
        if (currActor.DicAttributeAddition.ContainsKey(AttributeAddition.AttackDamage))
        {
            int add = (int)(currActor.DataTemp.AttackDamage * currActor.DicAttributeAddition[AttributeAddition.AttackDamage]);
            attackDamage += add;
        }

        moveSpeed = currActor.DataTemp.MoveSpeed;
        if (currActor.DicAttributeAddition.ContainsKey(AttributeAddition.MoveSpeed))
        {
            float add = currActor.DataTemp.MoveSpeed * currActor.DicAttributeAddition[AttributeAddition.MoveSpeed];
            moveSpeed += add;
        }

    }
}
