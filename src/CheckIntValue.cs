/*
 * Condition that succeeds only when the shared IntValue equals the fixed value set on the task,
 * and fails otherwise.
 */
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

/// <summary>
/// 比较一个int类型是否等于一个值
/// </summary>
[BehaviorDesigner.Runtime.Tasks.TaskDescription("比较一个int值")]
public class CheckIntValue : BehaviorDesigner.Runtime.Tasks.Conditional
{
    public SharedInt IntValue;
    public int value;
    public override TaskStatus OnUpdate()
    {
        if ((int) IntValue.GetValue() == value)
        {
            return TaskStatus.Success;
        }

        return TaskStatus.Failure;
    }
}
