/*
 * Sets the renderer sorting order of every child ParticleSystem to the referenced canvas order
 * plus orderInView, both at Start and on each enable.
 */
using UnityEngine;
public class EffectOrderInView : OrderInView
{
    private ParticleSystem[] eft;

    /// <summary>
    /// Fills the cache on first access only, so particle systems added as children later are not
    /// updated.
    /// </summary>
    ParticleSystem[] Eft
    {
        get
        {
            if (eft == null)
                eft = transform.GetComponentsInChildren<ParticleSystem>();
            return eft;
        }
    }
    private void Start()
    {
        for (int i = 0; i < Eft.Length; i++)
        {
            Eft[i].GetComponent<Renderer>().sortingOrder = canvas.sortingOrder + orderInView;
        }
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        for (int i = 0; i < Eft.Length; i++)
        {
            Eft[i].GetComponent<Renderer>().sortingOrder = canvas.sortingOrder + orderInView;
        }
    }
}
