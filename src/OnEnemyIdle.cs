/*
 * Action that plays the idle animation, waits a random time between a minimum and a maximum, then
 * succeeds. OnStart picks the bounds by trigger type. Random takes paramsValue1 and paramsValue2
 * of the behaviour chosen by ActionIndex, and TriggerBox takes the shared IdleMinTime and
 * IdleMaxTime. Normal keeps whatever bounds the previous run left.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

/// <summary>
/// 待机
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskDescription("敌人待机")]
public class OnEnemyIdle : BehaviorDesigner.Runtime.Tasks.Action
{
    /// <summary>
    /// 索引正在执行的随机行为
    /// </summary>
    public SharedInt ActionIndex;
    /// <summary>
    /// 待机最小时间
    /// </summary>
    public SharedFloat IdleMinTime;
    /// <summary>
    /// 待机最大时间
    /// </summary>
    public SharedFloat IdleMaxTime;

    public TriggerBehaviorType triggerBehaviorType;
    /// <summary>
    /// 待机最小时间
    /// </summary>
    private float durationMin;
    /// <summary>
    /// 待机最大时间
    /// </summary>
    private float durationMax;
    /// <summary>
    /// 敌人基类
    /// </summary>
    private EnemyBase enemyBase;

    /// <summary>
    /// 当前待机时间
    /// </summary>
    private float time;

    /// <summary>
    /// 待机时间
    /// </summary>
    private float duration;

    public override void OnAwake()
    {
        enemyBase = transform.GetComponent<EnemyBase>();
    }

    public override void OnStart()
    {

        switch (triggerBehaviorType)
        {
           
            case TriggerBehaviorType.Random:
                // ActionIndex must be a valid index into listRandomBehaviors, as
                // CheckEnemyRandomAction writes it.
                EnemyBase.RandomBehavior behavior =  enemyBase.listRandomBehaviors[(int)ActionIndex.GetValue()];
                durationMin = behavior.paramsValue1;
                durationMax = behavior.paramsValue2;
                break;
            case TriggerBehaviorType.TriggerBox:
                durationMin =(float) IdleMinTime.GetValue();
                durationMax =(float) IdleMaxTime.GetValue();
                break;
            case TriggerBehaviorType.Normal:
                break;
        }

        // The float overload of Random.Range includes both ends, so bounds 2 and 5 give a wait of
        // 2 to 5 seconds. On a first Normal run both bounds are still 0, so the task succeeds on
        // its first update.
        duration = UnityEngine.Random.Range(durationMin, durationMax);
        enemyBase.OnPlayeAni(enemyBase.EnemyData.DataTemp.IdleAni);
        time = 0;
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        // The check comes before time is added, so success is reported one frame after the
        // accumulated time reaches duration.
        if (time >= duration)
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
        }

        time += Time.deltaTime;
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
    }
}
