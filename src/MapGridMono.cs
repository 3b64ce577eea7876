/*
 * Holds map settings set in the Inspector: the cell area, map name, map-only flag and floor
 * material, plus a MapSize value.
 */
using UnityEngine;

public class MapGridMono : MonoBehaviour
{
    [Header("地图区域")]
    public BoundsInt area;

    [Header("地图名字")]
    public string MapName;
    [Header("是否只导出地图部分")]
    public bool IsOnlytMap;

    [Header("地板材质球")]
    public Material planeMaterial;

    private Vector2 mapSize;

    public Vector2 MapSize { get => mapSize; set => mapSize = value; }
}
