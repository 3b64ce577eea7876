/*
 * Condition that casts a ray up to 100 units along the enemy's facing. If the ray first hits an
 * Obs-tagged collider more than 1 unit away, it stores a stop point short of the hit in MovePoint
 * and succeeds. Every other case fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;


/// <summary>
/// 监测移动到终点处是否是障碍物
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskDescription("检测移动的终点")]
public class CheckMovePoint : Conditional
{
    /// <summary>
    /// 要移动的目标点
    /// </summary>
    public SharedVector3 MovePoint;
    public override void OnStart()
    {
        base.OnStart();
    }

    public override TaskStatus OnUpdate()
    {
        return OnCheck();
    }


    /// <summary>
    /// 检测移动点是否是障碍物
    /// </summary>
    /// <returns></returns>
    private TaskStatus OnCheck()
    {
        bool isHit = Physics.Raycast(transform.position, transform.forward, out var hit, 100);
        if (isHit&&hit.collider.CompareTag("Obs"))
        {
            if (Vector3.Distance(transform.position,hit.point)<=1f)
            {
                return TaskStatus.Failure;
            }
            // transform.forward has length 1, so a wall hit 6 units ahead gives a stop point 5
            // units ahead.
            Vector3 stopPoint = hit.point + transform.forward * -1;
            MovePoint.SetValue(stopPoint);
            return TaskStatus.Success;
        }
        return TaskStatus.Failure;
    }
}
