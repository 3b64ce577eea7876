/*
 * Uses DOTween to scale the object toward to while a pointer is held and back to from on release.
 * Only works while a sibling Button exists and is interactable. OnPointerDown and OnPointerUp are
 * public so the required EventTrigger can call them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(EventTrigger))]
public class ButtonPress : MonoBehaviour
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one * 1.2f;
    public float duration = 1f;
    private Button button;
    /// <summary>
    /// Looks the Button up once and caches it. On objects without one it stays null, and both
    /// handlers then do nothing.
    /// </summary>
    public Button Btn
    {
        get
        {
            if (button==null)
            {
                button = transform.GetComponent<Button>();
            }
            return button;
        }
    }
    public void OnPointerDown()
    {
        if (Btn!=null&&Btn.interactable)
        {
            PlayForward();
        }
    }
    public void OnPointerUp()
    {
        if (Btn != null && Btn.interactable)
        {
            PlayBackward();
        }
    }
    void PlayForward()
    {
        // Each direction takes half of duration, so the default of 1 gives 0.5 seconds each way.
        transform.DOScale(to, duration * 0.5f);
    }
    void PlayBackward()
    {
        transform.DOScale(from, duration * 0.5f);
    }
}
