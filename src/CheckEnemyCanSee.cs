/*
 * Behavior-tree condition that succeeds while the player is inside the enemy's visual cone, using
 * the template's VisualAngle and VisualDistance read at task start. On a hit it raises
 * OnEnemyCanSeePlayer with the enemy and the player's position. It also writes that position into
 * the shared MovePoint so a following move task can head there, and sets ChasePalyerTime to 0.
 */
using BehaviorDesigner.Runtime;

/// <summary>
/// 判断角色是否在可视范围内
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskDescription("判断角色是否在可视范围内")]
public class CheckEnemyCanSee : BehaviorDesigner.Runtime.Tasks.Conditional
{
    /// <summary>
    /// 目标点
    /// </summary>
    public SharedVector3 MovePoint;

    /// <summary>
    /// 敌人基类
    /// </summary>
    private EnemyBase EnemyBase;

    /// <summary>
    /// 警惕距离
    /// </summary>
    private float distance;

    /// <summary>
    /// 警惕角度
    /// </summary>
    private float angle;

    public override void OnAwake()
    {
        base.OnAwake();
        this.EnemyBase = transform.GetComponent<EnemyBase>();
    }

    public override void OnStart()
    {
        base.OnStart();
        // Uses the visual figures rather than the attack ones, so this cone and the attack-range
        // cone can differ in size.
        distance = this.EnemyBase.EnemyData.DataTemp.VisualDistance;
        angle = this.EnemyBase.EnemyData.DataTemp.VisualAngle;
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        return CheckRange();
    }

    /// <summary>
    /// 检查是否在警惕范围内
    /// </summary>
    /// <returns></returns>
    private BehaviorDesigner.Runtime.Tasks.TaskStatus CheckRange()
    {
        if (this.EnemyBase.CheckPlayerIsRange(angle, distance))
        {
            object[] payload = new object[2];
            payload[0] = this.EnemyBase;
            payload[1] = SingletonMono<PlayerControl>.Instance.transform.position;
            EventManager.Call("OnEnemyCanSeePlayer", payload);
            // Unlike the attack-range check, this condition also hands the target to the tree,
            // reading the position again from the player singleton.
            MovePoint.SetValue(SingletonMono<PlayerControl>.Instance.transform.position);
            this.EnemyBase.ChasePalyerTime = 0;
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
        }

        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
    }
}
