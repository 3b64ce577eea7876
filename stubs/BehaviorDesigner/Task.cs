// Stands in for the Behavior Designer task base classes (BehaviorDesigner.Runtime.Tasks): Task, Action, Conditional, TaskStatus, attributes.
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus
    {
        Inactive,
        Failure,
        Success,
        Running
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class TaskDescription : System.Attribute
    {
        public TaskDescription(string description)
        {
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Class)]
    public class TaskCategory : System.Attribute
    {
        public TaskCategory(string category)
        {
        }
    }

    /// <summary>
    /// OnAwake once when the tree is built, OnStart each time the task starts, OnUpdate each frame while Running,
    /// OnEnd when it finishes or is aborted.
    /// </summary>
    public abstract class Task
    {
        protected internal GameObject gameObject;
        protected internal Transform transform;

        // Run state, kept by BehaviorTree.
        internal TaskStatus status;
        internal Composite parent;
        internal bool watched;
        internal TaskStatus watchedStatus;

        public virtual void OnAwake()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public virtual void OnEnd()
        {
        }

        public virtual void OnReset()
        {
        }

        protected GameObject GetDefaultGameObject(GameObject target)
        {
            return target == null ? gameObject : target;
        }
    }

    public abstract class Action : Task
    {
    }

    public abstract class Conditional : Task
    {
    }
}
