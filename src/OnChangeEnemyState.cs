/*
 * Action that sets the enemy to the state chosen in the inspector and then succeeds at once. The
 * state goes both into the shared enemyState int, which OnEnemyMove uses to look up its speed, and
 * into EnemyBase through ChangeState.
 */
using BehaviorDesigner.Runtime;

/// <summary>
/// 改变敌人的状态
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskDescription("改变敌人状态")]
public class OnChangeEnemyState : BehaviorDesigner.Runtime.Tasks.Action
{
    /// <summary>
    /// 索引敌人的状态属于
    /// </summary>
    public SharedInt enemyState;
    /// <summary>
    /// 要改变的状态
    /// </summary>
    [UnityEngine.Header("要改变的状态")]
    public EnemyState changeState;

    /// <summary>
    /// 敌人基类
    /// </summary>
    private EnemyBase enemyBase;

    public override void OnAwake()
    {
        base.OnAwake();
        enemyBase = transform.GetComponent<EnemyBase>();
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        enemyState.SetValue((int)changeState);
        enemyBase.ChangeState(changeState);
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
    }
}
