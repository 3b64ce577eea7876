// Stands in for Behavior Designer's own tasks: the Selector and Sequence composites (with conditional aborts) and HasReceivedEvent.
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum AbortType
    {
        None,
        LowerPriority
    }

    /// <summary>
    /// Runs its children in order (BehaviorTree does the running). abort: LowerPriority re-checks this composite's
    /// finished Conditional children, after this composite has ended, while a later sibling of it runs. A changed
    /// result aborts the running task and resumes at the changed point.
    /// </summary>
    public abstract class Composite : Task
    {
        public AbortType abort;
        internal readonly List<Task> children = new List<Task>();
        internal int index;
    }

    // Success at the first child that succeeds; Failure when all fail.
    public class Selector : Composite
    {
    }

    // Failure at the first child that fails; Success when all succeed.
    public class Sequence : Composite
    {
    }

    /// <summary>
    /// Success once its event was sent (SendEvent) since it first started; it keeps listening after a Failure (so a
    /// conditional abort re-check or its next run sees the event) until an OnEnd after the event consumes it. The
    /// event's arguments go, when sent, into the tree variables named by storedValue1/storedValue2.
    /// </summary>
    public class HasReceivedEvent : Conditional
    {
        public string eventName;
        public string storedValue1;
        public string storedValue2;
        internal bool listening;
        internal bool received;

        public override void OnStart()
        {
            listening = true;
        }

        public override TaskStatus OnUpdate()
        {
            return received ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnEnd()
        {
            if (received)
            {
                listening = false;
                received = false;
            }
        }
    }
}
