namespace TomAndJerryGame.Class
{
    /// <summary>
    /// One path out of a node of the board
    /// </summary>
    public class NodePath
    {
        /// <summary>
        /// The adjacent node
        /// </summary>
        public int First { get; set; }

        /// <summary>
        /// The node beyond First on the same line, null where the line ends at First
        /// </summary>
        public int? Second { get; set; }
    }
}
