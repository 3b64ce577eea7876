/*
 * At Awake, resizes this RectTransform to the parent canvas's height and keeps its own
 * width-to-height ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackGroundAnchor : MonoBehaviour
{
    private RectTransform rect;
    void Awake()
    {
        rect = transform.GetComponent<RectTransform>();
        var canvas = transform.GetComponentInParent<Canvas>();
        if (rect != null)
        {
            var canvasRect = canvas.GetComponent<RectTransform>();
            var size = rect.sizeDelta;
            var ratio = size.x / size.y;
            // Example: a 200×100 rect on a canvas 1080 high becomes 2160×1080.
            size.x = canvasRect.sizeDelta.y * ratio;
            size.y = canvasRect.sizeDelta.y;
            rect.sizeDelta = size;
        }
    }
}
