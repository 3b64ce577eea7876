/*
 * Action that turns the enemy about the vertical axis to a target yaw over rotateDuration seconds
 * with the idle animation, then switches to the move animation and succeeds. Random takes the yaw
 * from a behaviour parameter and TriggerBox from the shared Angle. Normal picks from 0, 90, 180
 * and 270 degrees, preferring directions without a nearby Obs collider and often avoiding a full
 * reversal.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 敌人旋转
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskDescription("敌人旋转")]
public class OnEnemyRotation : BehaviorDesigner.Runtime.Tasks.Action
{
    /// <summary>
    /// 敌人旋转持续时间
    /// </summary>
    public float rotateDuration=.5f;
    
    /// <summary>
    /// 旋转角度
    /// </summary>
    public BehaviorDesigner.Runtime.SharedFloat Angle;
    public BehaviorDesigner.Runtime.SharedInt ActionIndex;
    public TriggerBehaviorType triggerBehaviorType;
    /// <summary>
    /// 敌人基类
    /// </summary>
    private EnemyBase enemyBase;

    /// <summary>
    /// 旋转到的角度
    /// </summary>
    private Vector3 eulerAngles;
    /// <summary>
    /// Rotation at task start. The turn interpolates from this fixed value rather than from the
    /// current rotation, so it moves at an even pace.
    /// </summary>
    private Vector3 startEulerAngle;

    /// <summary>
    /// 随机角度池子
    /// </summary>
    private float[] rotationAnglePool = new[] { 0f, 90f, 180f, 270f };

    /// <summary>
    /// 用于本次随机角度
    /// </summary>
    private float angle;

    /// <summary>
    /// 是否旋转完成
    /// </summary>
    private bool isComplete;

    /// <summary>
    /// 上一次旋转的角度
    /// </summary>
    private float lastAngle;

    /// <summary>
    /// 记录旋转时间
    /// </summary>
    private float time;

    public override void OnAwake()
    {
        enemyBase = transform.GetComponent<EnemyBase>();
    }

    public override void OnStart()
    {
        switch (triggerBehaviorType)
        {
            case TriggerBehaviorType.Normal:
                // angle still holds the previous run's target here, so lastAngle records it before
                // a new one is drawn.
                lastAngle = angle;
                List<float> openAngles = new List<float>();
                for (int i = 0; i < rotationAnglePool.Length; i++)
                {
                    if (CheckObs(rotationAnglePool[i]))
                    {
                        openAngles.Add(rotationAnglePool[i]);
                    }
                }
            
                // If every direction is blocked, any of the four may be chosen.
                if (openAngles.Count == 0)
                {
                    int index = Random.Range(0,rotationAnglePool.Length);
                    angle = rotationAnglePool[index];
                }
                else
                {
                    int index = Random.Range(0,openAngles.Count);
                    angle = openAngles[index];
                }
            
                // A pick opposite the last one is turned by 90 degrees in 6 of 10 cases, since
                // only 0, 3, 6 and 9 of Random.Range(0,10) skip this. For example, last 0 and new
                // 180 becomes 90, and last 270 and new 90 becomes 0.
                if (Mathf.Abs(lastAngle - angle) == 180f )
                {
                    if (Random.Range(0,10)%3!=0)
                    {
                        if (angle-90>=0)
                        {
                            angle -= 90f;
                        }
                        else
                        {
                            angle += 90f;
                        }
                    }
                }
                break;
                
            case TriggerBehaviorType.Random:
                EnemyBase.RandomBehavior behavior =  enemyBase.listRandomBehaviors[(int)ActionIndex.GetValue()];
                // paramsValue1 is read here as a yaw in degrees, whereas the idle task reads it as
                // a minimum wait.
                angle = behavior.paramsValue1;
                lastAngle = angle;
                break;
            case TriggerBehaviorType.TriggerBox:
                angle = (float)Angle.GetValue();
                lastAngle = angle;
                break;
        }
        
        

       
        isComplete = false;
        time = 0;
        enemyBase.OnPlayeAni(enemyBase.EnemyData.DataTemp.IdleAni);
        // Only the yaw is replaced; x and z keep their current values.
        eulerAngles = new Vector3(transform.eulerAngles.x, angle, transform.eulerAngles.z);
        startEulerAngle = transform.eulerAngles;
    }
    
    /// <summary>
    /// 检查角度
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
    private bool CheckObs(float angle)
    {
        // The 2-unit ray uses world axes from GetForward, not the enemy's facing, so 0 always
        // means world +Z.
        bool isHit = Physics.Raycast(transform.position, GetForward(angle), out var hit, 2);
        if (isHit &&  hit.collider.CompareTag("Obs"))
        {
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// 检查可以旋转的角度
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
    private Vector3 GetForward(float angle)
    {
        // Maps each pool angle to its world axis: 0 to +Z, 90 to +X, 180 to -Z and 270 to -X,
        // matching Unity's yaw. Any other value gives a zero vector.
        if (angle == rotationAnglePool[0])
        {
            return new Vector3(0,0,1);
        }
        else  if (angle == rotationAnglePool[1])
        {
            return new Vector3(1,0,0);
        }
        else  if (angle == rotationAnglePool[2])
        {
            return new Vector3(0,0,-1);
        }
        else  if (angle == rotationAnglePool[3])
        {
            return new Vector3(-1,0,0);
        }
        return Vector3.zero;
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        if (isComplete)
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;
        }

        time += Time.deltaTime;
        // The turn takes the shorter way, so going from 270 to 0 turns through 90 degrees.
        // Quaternion.Lerp clamps t, so the last frame lands on the target.
        transform.rotation = Quaternion.Lerp(Quaternion.Euler(startEulerAngle), Quaternion.Euler(eulerAngles), time/rotateDuration);
        // Checked after the rotation is applied, so the final frame already sits on the target and
        // success comes on the next update.
        if (time >= rotateDuration)
        {
            isComplete = true;
            enemyBase.OnPlayeAni(enemyBase.EnemyData.DataTemp.MoveAni);
        }
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
    }
}
