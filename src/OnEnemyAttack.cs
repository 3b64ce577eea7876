/*
 * Action that runs one attack. While AttackCD is above 0 it fails at once. Otherwise it plays the
 * attack animation once and calls EnemyBase.OnAttack after AttackReadyTime. It succeeds after
 * AttackDuration, setting AttackCD to the template's cooldown. OnStart clears the timer and both
 * flags, so every run starts a fresh attack.
 */
using UnityEngine;

/// <summary>
/// 敌人攻击
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskDescription("敌人发起攻击")]
public class OnEnemyAttack : BehaviorDesigner.Runtime.Tasks.Action
{
    /// <summary>
    /// 发起攻击前停顿时间
    /// </summary>
    public float AttackReadyTime;

    /// <summary>
    /// 攻击持续时间
    /// </summary>
    public float AttackDuration=.5f;

    /// <summary>
    /// 敌人基类
    /// </summary>
    private EnemyBase enemyBase;

    /// <summary>
    /// 执行攻击的时间
    /// </summary>
    private float attackTime;

    /// <summary>
    /// 是否执行了攻击
    /// </summary>
    private bool isAttack;

    /// <summary>
    /// 是否播放攻击动画
    /// </summary>
    private bool isPlay;

    public override void OnAwake()
    {
        enemyBase = transform.GetComponent<EnemyBase>();
    }

    public override void OnStart()
    {
        attackTime = 0;
        isAttack = false;
        isPlay = false;
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        
        
        if (enemyBase.AttackCD > 0)
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
        }
        
        if (!isPlay)
        {
            enemyBase.OnPlayeAni(enemyBase.EnemyData.DataTemp.AttackAni);
            isPlay = true;
        }

        return OnAttack();
    }

    /// <summary>
    /// 攻击
    /// </summary>
    /// <returns></returns>
    private BehaviorDesigner.Runtime.Tasks.TaskStatus OnAttack()
    {
        attackTime += Time.deltaTime;
        if (attackTime >= AttackReadyTime && !isAttack)
        {
            
            isAttack = true;
            enemyBase.OnAttack();
        }

        // The end test does not depend on the hit. For example, with AttackReadyTime 0.3 and
        // AttackDuration 0.5, the hit lands at 0.3 s and success comes at 0.5 s. If
        // AttackReadyTime were larger than AttackDuration, the task would end without calling
        // OnAttack.
        if (attackTime >= AttackDuration)
        {
            enemyBase.AttackCD = enemyBase.EnemyData.DataTemp.AttackCD;
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
        }
        else
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
        }
    }
}
