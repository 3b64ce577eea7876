/*
 * Gives the attached Canvas its own sorting order, orderInView above the referenced canvas. Start
 * forces overrideSorting, and each enable reapplies the order only while IsSetOrder is true.
 */
using UnityEngine;
[RequireComponent(typeof(Canvas))]
public class CanvasOrderInView : OrderInView
{
    private Canvas nowCanvas;
    private void Start()
    {
        nowCanvas = transform.GetComponent<Canvas>();
        nowCanvas.overrideSorting = true;
        nowCanvas.sortingOrder = canvas.sortingOrder + orderInView;
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        nowCanvas = transform.GetComponent<Canvas>();
        if (IsSetOrder)
            nowCanvas.sortingOrder = canvas.sortingOrder + orderInView;
    }
}
