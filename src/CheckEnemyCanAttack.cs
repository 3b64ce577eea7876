/// <summary>
/// 判断角色是否在攻击范围内
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskDescription("判断角色是否在攻击范围内")]
public class CheckEnemyCanAttack : BehaviorDesigner.Runtime.Tasks.Conditional
{
    /// <summary>
    /// 敌人基类
    /// </summary>
    private EnemyBase enemyBase;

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
        // Cached once here; OnStart and OnUpdate both go through it, so the task needs an
        // EnemyBase on the same GameObject.
        enemyBase = transform.GetComponent<EnemyBase>();
    }

    public override void OnStart()
    {
        // The attack angle and distance are read at each task start, so changes to the template
        // apply from the next run.
        distance = enemyBase.EnemyData.DataTemp.AttackDistance;
        angle = enemyBase.EnemyData.DataTemp.AttackAngle;
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        // On success it raises OnEnemyCanSeePlayer with the enemy and the player's current
        // position, the same event the sight check raises, and sets ChasePalyerTime to 0. On
        // failure nothing is changed.
        if (enemyBase.CheckPlayerIsRange(angle,distance))
        {
            object[] payload = new object[2];
            payload[0] = enemyBase;
            payload[1] = SingletonMono<PlayerControl>.Instance.transform.position;
            EventManager.Call("OnEnemyCanSeePlayer", payload);
            enemyBase.ChasePalyerTime = 0;
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
        }

        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
    }
}
