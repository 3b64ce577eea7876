using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of prefabs loaded from Resources; a despawned copy is hidden and reused by the next Spawn of
/// the same prefab.
/// </summary>
public static class PoolManager
{
    /// <summary>
    /// Hidden copies by prefab path.
    /// </summary>
    private static Dictionary<string, List<GameObject>> dicPool = new Dictionary<string, List<GameObject>>();

    /// <summary>
    /// Prefab path of every copy made here.
    /// </summary>
    private static Dictionary<GameObject, string> dicPath = new Dictionary<GameObject, string>();

    public static T Spawn<T>(string name, string folder, Vector3 position, Transform parent = null) where T : Component
    {
        string path = folder + name;
        GameObject obj = null;
        List<GameObject> list;
        if (dicPool.TryGetValue(path, out list))
        {
            // Copies destroyed together with their parent are skipped.
            while (obj == null && list.Count > 0)
            {
                obj = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
            }
        }
        if (obj == null)
        {
            obj = Object.Instantiate(Resources.Load<GameObject>(path), parent);
            obj.name = name;
            dicPath[obj] = path;
        }
        else
        {
            obj.transform.SetParent(parent);
            obj.transform.localRotation = Resources.Load<GameObject>(path).transform.localRotation;
        }
        obj.transform.position = position;
        obj.SetActive(true);
        return obj.GetComponent<T>();
    }

    public static void Despawn(GameObject obj)
    {
        obj.SetActive(false);
        string path;
        if (!dicPath.TryGetValue(obj, out path))
            return;
        List<GameObject> list;
        if (!dicPool.TryGetValue(path, out list))
        {
            list = new List<GameObject>();
            dicPool[path] = list;
        }
        if (!list.Contains(obj))
            list.Add(obj);
    }
}
