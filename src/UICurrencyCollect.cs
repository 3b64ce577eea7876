using UnityEngine;

/// <summary>
/// Flying gold: a few pooled GoldAnimation coins jump up at from, fly to to and go back to the pool.
/// from and to are in parent's local space.
/// </summary>
public static class UICurrencyCollect
{
    public static void Get(int gold, Vector3 from, Vector3 to, Transform parent)
    {
        // One coin per gold, at most five.
        int count = System.Math.Min(gold, 5);
        Vector3 target = parent.TransformPoint(to);
        for (int i = 0; i < count; i++)
        {
            GoldAnimation coin = PoolManager.Spawn<GoldAnimation>("Gold", "Prefab/Effect/", Vector3.zero, parent);
            coin.transform.localPosition = from;
            coin.StartMove(target, PoolManager.Despawn);
        }
    }
}
