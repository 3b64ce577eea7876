using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines outside any view, on one hidden object kept across scene loads.
/// </summary>
public class TaskManager : MonoBehaviour
{
    public class TaskState
    {
        private bool running = true;

        public void Stop()
        {
            running = false;
        }

        public IEnumerator Run(IEnumerator coroutine)
        {
            while (running && coroutine.MoveNext())
            {
                yield return coroutine.Current;
            }
            running = false;
        }
    }

    private static TaskManager singleton;

    /// <summary>
    /// keep: the task outlives a scene load; there is one scene here, so every task does.
    /// </summary>
    public static TaskState CreateTask(IEnumerator coroutine, bool keep = false)
    {
        if (singleton == null)
        {
            singleton = new GameObject("TaskManager").AddComponent<TaskManager>();
            DontDestroyOnLoad(singleton.gameObject);
        }
        TaskState task = new TaskState();
        singleton.StartCoroutine(task.Run(coroutine));
        return task;
    }
}
