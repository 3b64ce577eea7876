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
    RectTransform t;
    RectTransform P;
    bool isMove;
    float nowTime;
    float nowDelayTime;
    protected override void Start()
    {
        t = GetComponent<RectTransform>();
        P = transform.parent.GetComponent<RectTransform>();
        // The sweep runs from fully left of the parent to fully right of it, going one half-width
        // of both beyond each edge.
        startX = t.anchoredPosition.x - (t.sizeDelta.x * 0.5f)- (P.sizeDelta.x * 0.5f); 
        endX = t.anchoredPosition.x + (t.sizeDelta.x * 0.5f) + (P.sizeDelta.x * 0.5f);
        t.anchoredPosition = new Vector2(startX, t.anchoredPosition.y);
        isMove = true;
    }
    protected override void Update()
    {
        if (isMove)
        {
            // Lerp clamps its factor at 1, so a sweep takes 1/speed seconds; a speed of zero never
            // finishes.
            nowTime += speed * Time.deltaTime;
            float x = Mathf.Lerp(startX, endX, nowTime);
            t.anchoredPosition = new Vector2(x, t.anchoredPosition.y);
            if (x >= endX)
            {
                isMove = false;
            }
        }
        else
        {
            nowDelayTime += Time.deltaTime;
            // After each sweep it waits delay seconds and then starts again from startX.
            if (nowDelayTime>= delay)
            {
                nowDelayTime = 0;
                isMove = true;
                nowTime = 0;
            }
        }
    }
}
