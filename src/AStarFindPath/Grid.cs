/*
 * Splits a rectangle on the XZ plane into square cells, marks which cells can be walked, and
 * answers lookups for FindPath. The cells are built once in Awake, so obstacles must already be in
 * the scene then, and later moves of obstacles are not seen. GetFromPos maps a world point to a
 * cell, and GetNeighbours lists the cells a search may step to next. listCanWalkNode holds the
 * walkable cells in x-then-y order.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AStarFindPath
{
    /// <summary>
    /// A grid of cells over the plane it sits on, centred on its transform; a cell whose centre lies
    /// under a collider tagged "Obs" cannot be walked.
    /// </summary>
    public class Grid : MonoBehaviour
    {
        public Vector2 gridWorldSize = new Vector2(10, 10);
        public float nodeRadius = 0.5f;

        private Node[,] grid;
        private int gridSizeX, gridSizeY;
        private float nodeDiameter;
        private Vector3 leftBottom;
        [HideInInspector]
        public List<Node> listCanWalkNode = new List<Node>();

        private void Awake()
        {
            CreateGrid();
        }

        void CreateGrid()
        {
            nodeDiameter = nodeRadius * 2;
            // Cell counts are rounded: a 10 by 10 area with radius 0.5 gives 10 by 10 cells of
            // size 1, and a size that does not divide evenly gives cells covering slightly more or
            // less than gridWorldSize.
            gridSizeX = Mathf.RoundToInt(gridWorldSize.x / nodeDiameter);
            gridSizeY = Mathf.RoundToInt(gridWorldSize.y / nodeDiameter);
            grid = new Node[gridSizeX, gridSizeY];
            // leftBottom is the corner with the lowest x and z; cell (x, y) is centred nodeRadius
            // in from its own corner.
            leftBottom = transform.position - Vector3.right * gridWorldSize.x / 2 - Vector3.forward * gridWorldSize.y / 2;
            listCanWalkNode.Clear();
            for (int x = 0; x < gridSizeX; x++)
            {
                for (int y = 0; y < gridSizeY; y++)
                {
                    Vector3 worldPoint = leftBottom + Vector3.right * (x * nodeDiameter + nodeRadius) + Vector3.forward * (y * nodeDiameter + nodeRadius);
                    // A ray straight down onto the cell centre: the first thing hit decides.
                    bool canWalk = !(Physics.Raycast(worldPoint + Vector3.up * 50, Vector3.down, out RaycastHit hit, 100) && hit.collider.CompareTag("Obs"));
                    grid[x, y] = new Node(canWalk, worldPoint, x, y);
                    if (canWalk)
                    {
                        listCanWalkNode.Add(grid[x, y]);
                    }
                }
            }
        }

        public Node GetFromPos(Vector3 pos)
        {
            // Points outside the area snap to the nearest edge cell; a point 3 units left of
            // leftBottom gets x = 0.
            int x = Mathf.Clamp(Mathf.FloorToInt((pos.x - leftBottom.x) / nodeDiameter), 0, gridSizeX - 1);
            int y = Mathf.Clamp(Mathf.FloorToInt((pos.z - leftBottom.z) / nodeDiameter), 0, gridSizeY - 1);
            return grid[x, y];
        }

        /// <summary>
        /// The neighbours of a node; diagonal ones only when oblique, and not across a blocked corner.
        /// </summary>
        public List<Node> GetNeighbours(Node node, bool isObliqueLine)
        {
            List<Node> list = new List<Node>();
            for (int x = -1; x <= 1; x++)
            {
                for (int y = -1; y <= 1; y++)
                {
                    if (x == 0 && y == 0)
                    {
                        continue;
                    }
                    int checkX = node._gridX + x;
                    int checkY = node._gridY + y;
                    // Edge cells get fewer neighbours, and a corner cell has at most 3.
                    if (checkX < 0 || checkX >= gridSizeX || checkY < 0 || checkY >= gridSizeY)
                    {
                        continue;
                    }
                    if (x != 0 && y != 0)
                    {
                        // A diagonal step needs both side cells walkable, so paths never squeeze
                        // between two blocked cells that touch at a corner.
                        if (!isObliqueLine || !grid[checkX, node._gridY]._canWalk || !grid[node._gridX, checkY]._canWalk)
                        {
                            continue;
                        }
                    }
                    list.Add(grid[checkX, checkY]);
                }
            }
            return list;
        }
    }
}
