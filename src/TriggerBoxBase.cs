using UnityEngine;

/// <summary>
/// A trigger zone of the level: a guard entering it gets this box's behaviour.
/// </summary>
public class TriggerBoxBase : MonoBehaviour
{
    public RandomBehaviro EnemyBehavior;
    public float IdleDurationMin = 1f;
    public float IdleDurationMax = 2f;
    public float Angle;

    private void OnTriggerEnter(Collider other)
    {
        EnemyBase enemy = other.GetComponent<EnemyBase>();
        if (enemy != null && !enemy.IsDie)
        {
            enemy.OnTriggerBox(this);
        }
    }
}
