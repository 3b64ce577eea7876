/*
 * Condition that, while the enemy's isCanChasePalyer flag is set, copies the player's current
 * position into MovePoint and succeeds. Otherwise it fails and leaves MovePoint as it was.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[BehaviorDesigner.Runtime.Tasks.TaskDescription("比较时长（当前时长<=总时长，返回成功；当前时长>=总时长，返回失败）")]
public class CheckTimeValue : Conditional
{
    public SharedVector3 MovePoint;
    /// <summary>
    /// 敌人基类
    /// </summary>
    private EnemyBase enemyBase;
    
    public override void OnAwake()
    {
        base.OnAwake();
        enemyBase = transform.GetComponent<EnemyBase>();
    }

    public override TaskStatus OnUpdate()
    {
        if (enemyBase.isCanChasePalyer)
        {
            // Written again on every successful tick, so the target follows the player as it
            // moves.
            MovePoint.SetValue(SingletonMono<PlayerControl>.Instance.transform.position);
            return TaskStatus.Success;
        }
        
        return TaskStatus.Failure;
    }
}
