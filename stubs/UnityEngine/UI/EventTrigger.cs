// Stands in for the engine's EventTrigger (UnityEngine.EventSystems): each entry set in the prefab names a method of
// this object to run on a pointer event; the host sends the pointer events of a click.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerDown,
        PointerUp
    }

    public class EventTrigger : Behaviour
    {
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public string method;
        }

        public List<Entry> triggers = new List<Entry>();

        public void Execute(EventTriggerType eventID)
        {
            foreach (Entry entry in triggers)
            {
                if (entry.eventID == eventID)
                {
                    gameObject.SendMessage(entry.method);
                }
            }
        }
    }
}
