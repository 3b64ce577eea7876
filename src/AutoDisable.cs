/*
 * Switches its own GameObject off once it has stayed enabled for time seconds. Each re-enable
 * restarts the count from zero.
 */
using UnityEngine;

public class AutoDisable : MonoBehaviour
{
    public float time;

    bool isActive;
    float elapsed;
    private void OnEnable()
    {
        elapsed = 0;
        isActive = true;
    }
    private void OnDisable()
    {
        isActive = false;
    }
    void Update()
    {
        if (isActive)
        {
            // A time of zero or less disables the object on its first Update after enabling.
            if (elapsed>= time)
            {
                gameObject.SetActive(false);
            }
            else
            {
                elapsed+=Time.deltaTime;
            }
        }
    }
}
