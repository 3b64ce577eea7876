/*
 * Sweeps a UI element horizontally across its parent, from fully past the left edge to fully past
 * the right, then waits delay seconds and repeats. Start fixes both ends from the initial layout,
 * and Update alternates between moving and waiting.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlowLight : MonoBase
{
    [Header("速度")]
    public float speed;

    [Header("delay时间")]
    public float delay;

    float startX;
    float endX;
    RectTransform rect;
    RectTransform parentRect;
    bool isMove;
    float nowTime;
    float nowDelayTime;
    protected override void Start()
    {
        rect = GetComponent<RectTransform>();
        parentRect = transform.parent.GetComponent<RectTransform>();
        // Example: an element 100 wide at x 0 in a 400-wide parent gives startX -250 and endX 250.
        startX = rect.anchoredPosition.x - (rect.sizeDelta.x * 0.5f)- (parentRect.sizeDelta.x * 0.5f); 
        endX = rect.anchoredPosition.x + (rect.sizeDelta.x * 0.5f) + (parentRect.sizeDelta.x * 0.5f);
        rect.anchoredPosition = new Vector2(startX, rect.anchoredPosition.y);
        isMove = true;
    }
    protected override void Update()
    {
        if (isMove)
        {
            // nowTime is progress from 0 to 1, so a speed of 0.5 crosses in two seconds. Lerp
            // clamps at 1, which lets x reach endX exactly.
            nowTime += speed * Time.deltaTime;
            float x = Mathf.Lerp(startX, endX, nowTime);
            rect.anchoredPosition = new Vector2(x, rect.anchoredPosition.y);
            if (x >= endX)
            {
                isMove = false;
            }
        }
        else
        {
            nowDelayTime += Time.deltaTime;
            if (nowDelayTime>= delay)
            {
                nowDelayTime = 0;
                isMove = true;
                nowTime = 0;
            }
        }
    }
}
