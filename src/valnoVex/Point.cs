namespace valnoVex
{
    /// <summary>
    /// A grid cell as a reference type, so a failed List.Find gives null. x is the column, y the
    /// row.
    /// </summary>
    public class Point
    {
        public int x;
        public int y;

        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
