/*
 * A base component holding the reference canvas, an order offset and a flag that subclasses read.
 */
using UnityEngine;

public class OrderInView : MonoBase
{
    public Canvas canvas;
    public int orderInView;
    public bool IsSetOrder = true;
    protected override void OnEnable()
    {
    }
}
