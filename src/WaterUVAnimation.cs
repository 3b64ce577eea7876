/*
 * Scrolls the main texture of this object's own material sideways in Update while isMove is set.
 */
using UnityEngine;

/// <summary>
/// 水面UV动画
/// </summary>
public class WaterUVAnimation : MonoBase
{
    private float uvOff = 0f;
    private Material material;
    public bool isMove;
    private MeshRenderer MeshRenderer;
    public float speed = 1;

    protected override void Awake()
    {
        MeshRenderer = this.transform.GetComponent<MeshRenderer>(); 
        material = MeshRenderer.material;
    }

    protected override void Update()
    {
        if (!isMove) return;

        uvOff += Time.deltaTime * speed;
        // Wraps the offset back to zero past one; with speed 1 the texture scrolls one full width
        // about every second.
        if (uvOff > 1f)
        {
            uvOff = 0f;
        }

        material.SetTextureOffset("_MainTex", new Vector2(uvOff, 0));
    }

    protected override void OnDestroy()
    {
        // The instanced copy belongs to this object alone.
        Destroy(material);
    }
}
