using UnityEngine;

/// <summary>
/// Base behaviour whose engine messages are protected virtual, so subclasses override them and
/// call base.
/// </summary>
public class MonoBase : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    protected virtual void LateUpdate()
    {
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void OnDestroy()
    {
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
    }
}
