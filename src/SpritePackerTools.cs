/*
 * Holds serializable name-and-asset pairs for sprites and materials in two lists, filled through
 * the SetAsset overloads. Each overload keys on the object's name and refuses a second entry whose
 * name is already in its list, logging an error instead of adding it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpritePackerTools : MonoBehaviour
{
    public List<SpriteAsset> ListSprite = new List<SpriteAsset>();
    public List<MaterialAsset> ListMaterial = new List<MaterialAsset>();

    /// <summary>
    /// Marked serializable so the lists and their entries can be saved with the component and shown
    /// in the Inspector.
    /// </summary>
    [System.Serializable]
    public class SpriteAsset
    {
        public string name;

        public Sprite asset;

        public SpriteAsset(string name, Sprite asset)
        {
            this.name = name;
            this.asset = asset;
        }
    }

    [System.Serializable]
    public class MaterialAsset
    {
        public string name;

        public Material asset;

        public MaterialAsset(string name, Material asset)
        {
            this.name = name;
            this.asset = asset;
        }
    }

    public void SetAsset(Sprite sprite)
    {
        string name = sprite.name;
        // Linear search by name only: a different sprite that happens to share a name is rejected
        // as a duplicate.
        SpriteAsset spriteAsset = ListSprite.Find(x => x.name == name);
        if (spriteAsset != null)
        {
            Debug.LogError("资源：" + name + "已存在");
            return;
        }

        spriteAsset = new SpriteAsset(name, sprite);
        ListSprite.Add(spriteAsset);
    }

    public void SetAsset(Material material)
    {
        string name = material.name;
        MaterialAsset materialAsset = ListMaterial.Find(x => x.name == name);
        if (materialAsset != null)
        {
            Debug.LogError("资源：" + name + "已存在");
            return;
        }

        materialAsset = new MaterialAsset(name, material);
        ListMaterial.Add(materialAsset);
    }
}
