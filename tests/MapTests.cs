/*
 * Checks the paths that Map.Initialize builds from the board lines: which neighbours and jump
 * points sample nodes get, and that paths run both ways along lines.
 */
using System.Linq;
using TomAndJerryGame.Class;
using Xunit;

namespace TomAndJerryGame.Tests
{
    public class MapTests
    {
        public MapTests()
        {
            // Items is static, and Initialize replaces it with a new dictionary, so rebuilding it
            // for each test adds no duplicate paths.
            Map.Initialize();
        }

        [Fact]
        public void PointsHoldTheirNeighboursWithTheJumpPointsBehind()
        {
            Assert.Equal(Enumerable.Range(1, 23), Map.Items.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "3-9", "4-10", "5-11", "6-12" }, Describe(1));
            Assert.Equal(new[] { "1-", "2-", "4-5", "9-15" }, Describe(3));
            Assert.Equal(new[] { "13-7", "18-17" }, Describe(19));
        }

        [Fact]
        public void EveryAdjacencyGoesBothWaysAndEveryJumpFollowsALine()
        {
            foreach (var item in Map.Items)
            {
                foreach (var path in item.Value)
                {
                    Assert.Contains(Map.Items[path.First], back => back.First == item.Key);
                    if (path.Second != null)
                    {
                        // The landing point lies beyond the jumped point, never beside the jumper
                        Assert.Contains(Map.Items[path.First], next => next.First == path.Second);
                        Assert.DoesNotContain(item.Value, other => other.First == path.Second);
                    }
                }
            }
        }

        private static string[] Describe(int point)
        {
            // A null Second prints as empty. Sorting makes the result independent of line order.
            return Map.Items[point].Select(path => path.First + "-" + path.Second).OrderBy(s => s).ToArray();
        }
    }
}
