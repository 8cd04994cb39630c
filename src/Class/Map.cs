using System.Collections.Generic;

namespace TomAndJerryGame.Class
{
    /// <summary>
    /// The board graph: the paths out of each of the 23 nodes
    /// </summary>
    public static class Map
    {
        /// <summary>
        /// The straight lines of the board, read off the node buttons' positions
        /// </summary>
        private static readonly int[][] Lines =
            {
                new[] {1, 3, 9, 15, 20},
                new[] {1, 4, 10, 16, 21},
                new[] {1, 5, 11, 17, 22},
                new[] {1, 6, 12, 18, 23},
                new[] {2, 3, 4, 5, 6, 7},
                new[] {8, 9, 10, 11, 12, 13},
                new[] {14, 15, 16, 17, 18, 19},
                new[] {20, 21, 22, 23},
                new[] {2, 8, 14},
                new[] {7, 13, 19}
            };

        /// <summary>
        /// Gets the paths out of each node, keyed by node number
        /// </summary>
        public static Dictionary<int, List<NodePath>> Items { get; private set; }

        /// <summary>
        /// Builds Items from the lines of the board
        /// </summary>
        public static void Initialize()
        {
            var items = new Dictionary<int, List<NodePath>>();
            for (int i = 1; i < 24; i++)
            {
                items[i] = new List<NodePath>();
            }
            foreach (var line in Lines)
            {
                for (int i = 0; i < line.Length; i++)
                {
                    // Each neighbour along the line, in both directions, with the node beyond it
                    if (i + 1 < line.Length)
                    {
                        items[line[i]].Add(new NodePath { First = line[i + 1], Second = i + 2 < line.Length ? line[i + 2] : (int?)null });
                    }
                    if (i > 0)
                    {
                        items[line[i]].Add(new NodePath { First = line[i - 1], Second = i > 1 ? line[i - 2] : (int?)null });
                    }
                }
            }
            Items = items;
        }
    }
}
