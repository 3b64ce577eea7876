// Stands in for the engine's EventTrigger (UnityEngine.EventSystems): only named as a required component; no member is called.
namespace UnityEngine.EventSystems
{
    public class EventTrigger : Behaviour
    {
    }
}
