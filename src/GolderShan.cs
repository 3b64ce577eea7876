/*
 * While IsGolden is true, moves the material float "_Size" back and forth between shanValueMin and
 * shanValueMax at shanValueSpeed units per second. At each bound the value is clamped and the
 * speed reverses sign. The sign is kept when IsGolden is switched off and on again.
 */
using UnityEngine;

public class GolderShan : MonoBase
{
    public float shanValueSpeed = 1;
    [Range(0,5)]
    public float shanValueMin = 0.3f;
    [Range(0, 5)]
    public float shanValueMax = 0.7f;

    float shanValue;

    public MeshRenderer mesh;
    protected override void Awake()
    {
        shanValue = shanValueMin;
        mesh = GetComponent<MeshRenderer>();
    }
    bool isGolden;
    public bool IsGolden
    {
        get
        {
            return isGolden;
        }
        set
        {
            isGolden = value;
        }
    }
    protected override void Update()
    {
        if (!IsGolden)
        {
            return;
        }

        /// 让Shan动起来
        shanValue += Time.deltaTime * shanValueSpeed;
        if (shanValue > shanValueMax)
        {
            shanValue = shanValueMax;
            shanValueSpeed = shanValueSpeed * -1;
        }
        else if (shanValue < shanValueMin)
        {
            shanValue = shanValueMin;
            shanValueSpeed = shanValueSpeed * -1;
        }

        // Renderer.material creates and uses a per-renderer material instance, so other objects
        // sharing the asset are unaffected.
        mesh.material.SetFloat("_Size", shanValue);
    }
}
