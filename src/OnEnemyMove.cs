using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using UnityEngine;


/// <summary>
/// 敌人沿A*点移动
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskDescription("敌人移动")]
public class OnEnemyMove : BehaviorDesigner.Runtime.Tasks.Action
{
    /// <summary>
    /// 移动目标点
    /// </summary>
    public SharedVector3 MovePoint;

    /// <summary>
    /// 敌人的状态
    /// </summary>
    public SharedInt enemyState;

    /// <summary>
    /// 敌人基类
    /// </summary>
    private EnemyBase enemyBase;


    /// <summary>
    /// 旋转速度
    /// </summary>
    public float rotateSpeed = 10;

    /// <summary>
    /// 不同状态对应的不同速度
    /// </summary>
    private Dictionary<EnemyState, float> dicSpeed = new Dictionary<EnemyState, float>();

    /// <summary>
    /// 是否播放了动画
    /// </summary>
    private bool isPlay;

    /// <summary>
    /// 是否可以移动
    /// </summary>
    private bool isMove;

    /// <summary>
    /// 存储移动的点
    /// </summary>
    private Vector3 movePoint;


    /// <summary>
    /// 终点
    /// </summary>
    private AStarFindPath.Node endNode;


    /// <summary>
    /// 存储居间点
    /// </summary>
    private List<Vector3> aStarPath = new List<Vector3>();

    /// <summary>
    /// 移动的索引
    /// </summary>
    private int moveIndex;

    public override void OnAwake()
    {
        base.OnAwake();
        enemyBase = transform.GetComponent<EnemyBase>();

        //初始化速度和状态
        dicSpeed[EnemyState.Normal] = enemyBase.EnemyData.DataTemp.MoveSpeed;
        // Speeds exist only for these three states. enemyState must hold one of them, or the
        // lookup in OnMove throws.
        dicSpeed[EnemyState.Search] = enemyBase.EnemyData.DataTemp.SearchSpeed;
        dicSpeed[EnemyState.Vigilance] = enemyBase.EnemyData.DataTemp.VigilanceMoveSpeed;
    }

    public override void OnStart()
    {
        base.OnStart();
        // Assigning through the property recomputes the path when none is left or the target has
        // moved by at least 1 unit.
        MovePoints = (Vector3)MovePoint.GetValue();
        isPlay = false;
        isMove = true;
    }

    public override BehaviorDesigner.Runtime.Tasks.TaskStatus OnUpdate()
    {
        //如果目标移动点为空
        if (MovePoint == null || MovePoint.GetValue() == null)
        {
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Failure;
        }

        if (!isPlay)
        {
            enemyBase.OnPlayeAni(enemyBase.EnemyData.DataTemp.MoveAni);
            isPlay = true;
        }


        return OnMove();
    }

    /// <summary>
    /// 设置要移动的点
    /// </summary>
    public Vector3 MovePoints
    {
        get { return movePoint; }
        private set
        {
            // The target is flattened to 0.3, the same height used for the start point of the path
            // search.
            value.y = .3f;
            //如果与当前终点移动存储点的距离大于1，设置新的目标
            if ((movePoint - value).magnitude >= 1 || aStarPath.Count == 0)
            {
                // Starts at index 1, skipping the first path point.
                moveIndex = 1;
                //清除上次的存储点
                aStarPath.Clear();
                aStarPath.AddRange(SingletonMono<MapControl>.Instance.CurrLevelItem.FindPath(
                    new Vector3(transform.position.x, .3f, transform.position.z), value,
                    enemyBase.CornerPointLength,enemyBase.CornerOffest, enemyBase.SmoothNum, false));
                endNode = SingletonMono<MapControl>.Instance.CurrLevelItem.grid.GetFromPos(value);
                movePoint = value;
            }
        }
    }

    /// <summary>
    /// 移动
    /// </summary>
    /// <returns></returns>
    private BehaviorDesigner.Runtime.Tasks.TaskStatus OnMove()
    {
        if(!isMove)
            return BehaviorDesigner.Runtime.Tasks.TaskStatus.Success;


        // At least two points are needed before it moves. Otherwise only MoveCallBack runs, which
        // ends the move.
        if (aStarPath.Count>=2)
        {
            Quaternion lookRotation = Quaternion.LookRotation(
                GameTool.GetPosition(aStarPath[moveIndex]) - GameTool.GetPosition(transform.position));
            lookRotation = Quaternion.Euler(0, lookRotation.eulerAngles.y, 0);
            transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, Time.deltaTime * rotateSpeed);
            // Speed follows the current shared state, so a state change alters speed mid-path.
            transform.position = Vector3.MoveTowards(transform.position, aStarPath[moveIndex],
                Time.deltaTime * dicSpeed[(EnemyState) enemyState.GetValue()]);
        }

        MoveCallBack();

        // Stays Running on the frame the path finishes. Success is returned on the next update
        // through the isMove check.
        return BehaviorDesigner.Runtime.Tasks.TaskStatus.Running;
    }

    /// <summary>
    ///
    /// 移动回调
    /// </summary>
    private void MoveCallBack()
    {
        // Within 0.1 units the enemy snaps onto the point and advances, so small errors do not
        // build up along the path.
        if (aStarPath.Count>1&&Vector3.Distance(GameTool.GetPosition(transform.position), GameTool.GetPosition(aStarPath[moveIndex])) < .1f)
        {
            transform.position = aStarPath[moveIndex];
            moveIndex++;
        }

        if (moveIndex >= aStarPath.Count)
        {
            isMove = false;
            // The path is cleared once it is used up, so the next start plans a new one.
            aStarPath.Clear();
        }
    }
}
