/*
 * Sits on a Tilemap layer and carries that layer's data: a name, a Y value and a MapItemData list
 * of cells. Each cell records grid coordinates and an object name. From the sprite name it is
 * given, each cell derives a sprite file name, a material name and a parent group. The Tilemap
 * component is fetched on first use and cached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class MapItemMono : MonoBehaviour
{
    [Header("层名字")]
    public string LayerName;

    private Tilemap tilemap;
    public Tilemap Tilemap
    {
        get
        {
            if (tilemap==null)
            {
                tilemap = transform.GetComponent<Tilemap>();
            }
            return tilemap;
        }
    }
    private MapItemData mapItemData;
    public MapItemData MapItemDatas { get => mapItemData; set => mapItemData = value; }

    /// <summary>
    /// Y value used for this layer's cells in 3D. Defaults to 0.5.
    /// </summary>
    [Header("映射3dY轴坐标")]
    public float YPos=0.5f;
    public class MapItemData
    {
        public List<MapCellItem> listMapCellItem = new List<MapCellItem>();
        /// <summary>
        /// Cells are appended in call order. A second cell at the same x and y is kept alongside
        /// the first.
        /// </summary>
        public void Add(int x,int y,string spriteName,string objName)
        {
            MapCellItem item = new MapCellItem(x, y, spriteName,objName);
            listMapCellItem.Add(item);
        }
        public class MapCellItem
        {
            private int x;
            public int X
            {
                get
                {
                    return x;
                }
            }
            private int y;
            public int Y
            {
                get
                {
                    return y;
                }
            }
            private string spriteName;
            public string SpriteName
            {
                get
                {
                    return spriteName;
                }
            }
            private string spriteParent;
            public string SpriteParent
            {
                get
                {
                    return spriteParent;
                }
            }
            private string materialName;
            public string MaterialName
            {
                get
                {
                    return materialName;
                }
            }
            private string objName;
            public string ObjName
            {
                get
                {
                    return objName;
                }
            }
            public MapCellItem(int x,int y,string spriteName,string objName)
            {
                this.x = x;
                this.y = y;
                // Example: sprite name "tree_01" gives "tree_01.PNG", "tree_01.mat" and parent
                // "tree".
                this.spriteName = spriteName + ".PNG";
                this.objName = objName;

                materialName = spriteName+ ".mat";
                // Only the first underscore counts. With no underscore, SpriteParent stays null.
                int underscoreIndex = spriteName.IndexOf("_");
                if (underscoreIndex>-1)
                {
                    spriteParent = spriteName.Substring(0, underscoreIndex);
                }
            }
        }
    }
}
