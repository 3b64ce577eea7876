/*
 * Finds a walkable route between two world points by A* search over the Grid's cells, then turns
 * the chain of cells into a list of points with rounded corners. Awake fetches the Grid once.
 * FindingPath reads cells through GetFromPos and GetNeighbours, and writes each visited Node's
 * costs and parent, so those Node fields are shared with any other search over the same grid.
 * GetDistance gives both the step cost and the estimate to the end: a straight step costs 10 and a
 * diagonal costs 14.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AStarFindPath
{
    /// <summary>
    /// A* over the Grid on the same object; the found path's corners are rounded into curves.
    /// </summary>
    public class FindPath : MonoBehaviour
    {
        private Grid grid;

        private void Awake()
        {
            grid = GetComponent<Grid>();
        }

        /// <summary>
        /// Path points at the start's height, index 0 the start; empty when the end cannot be reached.
        /// </summary>
        public List<Vector3> FindingPath(Vector3 startPos, Vector3 endPos, float cornerPointLength, float cornerOffset, int smoothNum, bool isObliqueLine)
        {
            List<Vector3> listPath = new List<Vector3>();
            Node startNode = grid.GetFromPos(startPos);
            Node endNode = grid.GetFromPos(endPos);
            // Only the end is checked for walkability; an end under an obstacle returns at once
            // without searching.
            if (!endNode._canWalk)
            {
                return listPath;
            }

            List<Node> openSet = new List<Node>();
            HashSet<Node> closedSet = new HashSet<Node>();
            // Only the start's costs and parent are reset here; other nodes may still hold values
            // from an earlier search, and the not-yet-open test below overwrites those before use.
            startNode.gCost = 0;
            startNode.hCost = GetDistance(startNode, endNode, isObliqueLine);
            startNode.parent = null;
            openSet.Add(startNode);
            bool isFind = false;
            while (openSet.Count > 0)
            {
                // A linear scan picks the open node with the lowest fCost, with ties going to the
                // lower hCost, which is the node nearer the end.
                Node currentNode = openSet[0];
                for (int i = 1; i < openSet.Count; i++)
                {
                    if (openSet[i].fCost < currentNode.fCost || openSet[i].fCost == currentNode.fCost && openSet[i].hCost < currentNode.hCost)
                    {
                        currentNode = openSet[i];
                    }
                }
                openSet.Remove(currentNode);
                closedSet.Add(currentNode);
                // Stopping when the end is taken from the open set, and not when it is first
                // reached, keeps the found cost the lowest.
                if (currentNode == endNode)
                {
                    isFind = true;
                    break;
                }
                foreach (Node neighbour in grid.GetNeighbours(currentNode, isObliqueLine))
                {
                    if (!neighbour._canWalk || closedSet.Contains(neighbour))
                    {
                        continue;
                    }
                    int newCost = currentNode.gCost + GetDistance(currentNode, neighbour, isObliqueLine);
                    bool inOpen = openSet.Contains(neighbour);
                    // A node not yet open takes the new costs whatever stale values it holds; an
                    // open node takes them only if this route is cheaper.
                    if (!inOpen || newCost < neighbour.gCost)
                    {
                        neighbour.gCost = newCost;
                        neighbour.hCost = GetDistance(neighbour, endNode, isObliqueLine);
                        neighbour.parent = currentNode;
                        if (!inOpen)
                        {
                            openSet.Add(neighbour);
                        }
                    }
                }
            }
            if (!isFind)
            {
                return listPath;
            }

            // Cell centres from the start to the end; the start and end cells give way to the given
            // points.
            List<Vector3> listPoint = new List<Vector3>();
            // Walking parents back from the end leaves out the end's own cell and the start cell,
            // so with start and end in the same cell the list is just startPos and endPos.
            for (Node node = endNode.parent; node != null && node != startNode; node = node.parent)
            {
                listPoint.Insert(0, node._worldPos);
            }
            listPoint.Insert(0, startPos);
            listPoint.Add(endPos);
            for (int i = 0; i < listPoint.Count; i++)
            {
                listPoint[i] = new Vector3(listPoint[i].x, startPos.y, listPoint[i].z);
            }

            // Only the corners are kept, then each is rounded the way LineTest rounds its corners.
            listPath.Add(listPoint[0]);
            for (int i = 1; i < listPoint.Count - 1; i++)
            {
                Vector3 start = listPath[listPath.Count - 1];
                Vector3 current = listPoint[i];
                Vector3 end = listPoint[i + 1];
                Vector3 d1 = (current - start).normalized;
                Vector3 d2 = (end - current).normalized;
                // On a straight run the point adds nothing and is dropped, and the next direction
                // is measured from the last kept point.
                if (d1 == d2)
                {
                    continue;
                }
                // Below 2 the corner stays sharp; with 1 the t step below would divide by zero.
                if (smoothNum < 2)
                {
                    listPath.Add(current);
                    continue;
                }
                // a and b sit cornerPointLength back along each leg, but at most half that leg: a
                // length of 2 on a leg of 3 gives 1.5.
                Vector3 a = current - d1 * Mathf.Min(cornerPointLength, Vector3.Distance(start, current) / 2);
                Vector3 b = current + d2 * Mathf.Min(cornerPointLength, Vector3.Distance(current, end) / 2);
                // A cornerOffset of 0 puts the control point midway between a and b, giving a
                // straight cut, and 1 puts it on the corner itself.
                Vector3 control = Vector3.Lerp((a + b) / 2, current, cornerOffset);
                for (int j = 0; j < smoothNum; j++)
                {
                    // t runs from 0 to 1 inclusive, so the quadratic Bezier starts at a and ends
                    // at b; smoothNum 3 adds a, the curve's middle and b.
                    float t = j / (float)(smoothNum - 1);
                    listPath.Add(Vector3.Lerp(Vector3.Lerp(a, control, t), Vector3.Lerp(control, b, t), t));
                }
            }
            listPath.Add(listPoint[listPoint.Count - 1]);
            return listPath;
        }

        int GetDistance(Node a, Node b, bool isObliqueLine)
        {
            int x = Mathf.Abs(a._gridX - b._gridX);
            int y = Mathf.Abs(a._gridY - b._gridY);
            if (!isObliqueLine)
            {
                return 10 * (x + y);
            }
            // A diagonal costs 14, about 10 times root 2; 3 across and 1 up costs 14 + 20 = 34
            // with diagonals, and 40 without them.
            return x > y ? 14 * y + 10 * (x - y) : 14 * x + 10 * (y - x);
        }
    }
}
