using System.Collections.Generic;
using System.Linq;
using AStarFindPath;
using UnityEngine;
using Xunit;

/// <summary>
/// A* on a 5x5 grid of unit cells built in code away from the level: walls, diagonals, unreachable ends.
/// </summary>
public class PathRuleTests
{
    static readonly Vector3 Origin = new Vector3(100, 0, 0);

    /// <summary>
    /// Cell (x, y) of the grid, x and y from 0 to 4.
    /// </summary>
    static Vector3 Cell(int x, int y) => Origin + new Vector3(x - 2, 0, y - 2);

    /// <summary>
    /// The path from one cell to another, with "Obs" walls on the given cells, corners not rounded.
    /// </summary>
    static List<Vector3> Path((int x, int y) from, (int x, int y) to, bool oblique, params (int x, int y)[] walls)
    {
        Game.Start();
        foreach (var (x, y) in walls)
        {
            var wall = new GameObject("Wall") { tag = "Obs" };
            wall.transform.position = Cell(x, y);
            wall.AddComponent<BoxCollider>();
        }
        var floor = new GameObject("Floor");
        floor.SetActive(false);
        floor.transform.position = Origin;
        floor.AddComponent<AStarFindPath.Grid>().gridWorldSize = new Vector2(5, 5);
        FindPath find = floor.AddComponent<FindPath>();
        floor.SetActive(true);
        return find.FindingPath(Cell(from.x, from.y), Cell(to.x, to.y), 0.5f, 0.5f, 0, oblique);
    }

    static string Cells(List<Vector3> path) => string.Join(" ", path.Select(p => (p.x - Origin.x + 2) + "," + (p.z + 2)));

    [Fact]
    public void DiagonalsOnlyWhenOblique()
    {
        Assert.Equal("0,0 4,4", Cells(Path((0, 0), (4, 4), true)));
        // Straight steps only: one corner, either way round.
        Assert.Contains(Cells(Path((0, 0), (4, 4), false)), new[] { "0,0 4,0 4,4", "0,0 0,4 4,4" });
    }

    [Fact]
    public void PathGoesRoundAWallThroughItsGap()
    {
        Assert.Equal("0,0 0,4 2,4 2,0", Cells(Path((0, 0), (2, 0), false, (1, 0), (1, 1), (1, 2), (1, 3))));
    }

    [Fact]
    public void NoDiagonalStepAcrossABlockedCorner()
    {
        var path = Path((0, 0), (1, 1), true, (1, 0));
        Assert.Equal("0,0 0,1 1,1", Cells(path));
    }

    [Theory]
    [InlineData(2, 2)]
    [InlineData(4, 4)]
    public void UnreachableEndGivesNoPath(int x, int y)
    {
        // The end is a wall itself, or walled in.
        Assert.Empty(Path((0, 0), (x, y), true, (2, 2), (3, 4), (3, 3), (4, 3)));
    }
}
