/// <summary>
/// Event key strings; the value must match between Add and Call.
/// </summary>
public class EventNames
{
    /// <summary>
    /// 游戏开始
    /// </summary>
    public const string GAME_START = "GAME_START";
    /// <summary>
    /// 游戏生命周期 暂停->可见
    /// </summary>
    public const string APPLICATION_PAUSE = "APPLICATION_PAUSE";
    /// <summary>
    /// 游戏生命周期 失焦->可见
    /// </summary>
    public const string APPLICATION_FOCUS = "APPLICATION_FOCUS";
    /// <summary>
    /// 游戏关闭
    /// </summary>
    public const string APPLICATION_Quit = "APPLICATION_Quit";
    /// <summary>
    /// 心跳
    /// </summary>
    public const string ON_GAME_TIMER = "ON_GAME_TIMER";
    /// <summary>
    /// 物品数值发生变化
    /// </summary>
    public const string ITEM_NUM_CHANGE = "ITEM_NUM_CHANGE";

    /// <summary>
    /// 游戏状态改变
    /// </summary>
    public const string OnGameStateChange = "OnGameStateChange";

    /// <summary>
    /// 触发障碍
    /// </summary>
    public const string OnTriggerObs = "OnTriggerObs";
    /// <summary>
    /// 技能升级
    /// </summary>
    public const string PlayerSkillLevelUp = "PlayerSkillLevelUp";

    /// <summary>
    /// 显示指引手
    /// </summary>
    public const string ShowFingerGuide = "ShowFingerGuide";

    /// <summary>
    /// 角色死亡
    /// </summary>
    public const string OnPlayerDie = "OnPlayerDie";

    /// <summary>
    /// 任务状态发生变化
    /// </summary>
    public const string OnTaskStateChange = "OnTaskStateChange";

    /// <summary>
    /// 领取任务奖励
    /// </summary>
    public const string OnReceivedTaskReward = "OnReceivedTaskReward";

    /// <summary>
    /// 在商店选择时通知
    /// </summary>
    public const string OnSkinSelectChange = "OnSkinSelectChange";
    
    /// <summary>
    /// 穿戴皮肤
    /// </summary>
    public const string OnSkinEquip = "OnSkinEquip";
    
    /// <summary>
    /// 解锁皮肤
    /// </summary>
    public const string OnSkinUnLock = "OnSkinUnLock";
    /// <summary>
    /// 敌人死亡通知
    /// </summary>
    public const string OnEnemyDie = "OnEnemyDie";
    /// <summary>
    /// 当有敌人能看得到玩家的时候
    /// </summary>
    public const string OnEnemyCanSeePlayer = "OnEnemyCanSeePlayer";

    /// <summary>
    /// 在签到界面选择时通知
    /// </summary>
    public const string OnSelectSignRewardItem = "OnSelectSignRewardItem";
    
    /// <summary>
    /// 签到界面
    /// </summary>
    public const string OnRefreshSignInItem = "OnRefreshSignInItem";
    
    

}
