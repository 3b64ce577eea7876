/*
 * One grid cell: fixed position and walkability, plus the A* fields gCost, hCost and parent, which
 * FindPath rewrites on each search and reads back to rebuild the path.
 */
using UnityEngine;

namespace AStarFindPath
{
    /// <summary>
    /// One grid cell.
    /// </summary>
    public class Node
    {
        public bool _canWalk;
        public Vector3 _worldPos;
        public int _gridX;
        public int _gridY;

        public int gCost;
        public int hCost;
        public Node parent;

        public int fCost => gCost + hCost;

        public Node(bool canWalk, Vector3 worldPos, int gridX, int gridY)
        {
            _canWalk = canWalk;
            _worldPos = worldPos;
            _gridX = gridX;
            _gridY = gridY;
        }
    }
}
