/*
 * Condition that counts down a shared timer and, once the timer has run out, picks a random
 * behaviour index. OnStart reads RandomTime. If it is zero or below, it draws a new cooldown
 * between RandomBehaviorMinCd and RandomBehaviorMaxCd, stores it back, and this run fires.
 * Otherwise OnUpdate subtracts frame time from the shared timer and fails.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

/// <summary>
/// 监测是否触发随机行为
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskDescription("检测是可以触发随机行为")]
public class CheckEnemyRandomAction : Conditional
{
    /// <summary>
    /// 随机事件的随机时间
    /// </summary>
    public SharedFloat RandomTime;

    /// <summary>
    /// 随机修改的动作下标
    /// </summary>
    public SharedInt ActionIndex;

    /// <summary>
    /// 敌人基类
    /// </summary>
    private EnemyBase enemyBase;

    /// <summary>
    /// 随机事件的随机时间
    /// </summary>
    private float randomTime;

    /// <summary>
    /// 是否随机时间
    /// </summary>
    private bool isRandom;

    public override void OnAwake()
    {
        enemyBase = transform.GetComponent<EnemyBase>();
    }

    public override void OnStart()
    {
        randomTime =(float) RandomTime.GetValue();
        isRandom = randomTime <= 0;
        if (isRandom)
        {
            randomTime = Random.Range(enemyBase.RandomBehaviorMinCd, enemyBase.RandomBehaviorMaxCd);
            RandomTime.SetValue(randomTime);
        }
    }

    public override TaskStatus OnUpdate()
    {
        if (isRandom)
        {
            // The int overload of Random.Range excludes the upper bound, so with 3 behaviours the
            // index is 0, 1 or 2.
            int randomActionIndex = Random.Range(0, enemyBase.listRandomBehaviors.Count);
            ActionIndex.SetValue(randomActionIndex);

            return TaskStatus.Success;
        }
        else
        {
            randomTime -= Time.deltaTime;
            RandomTime.SetValue(randomTime);
            return TaskStatus.Failure;
        }
    }
}
