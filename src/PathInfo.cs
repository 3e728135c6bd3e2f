namespace TimeManagerEngine
{
    /// <summary>
    /// A house's way to a target: the straight line, as the map has no grid. A class, so that
    /// two ways of equal length stay two keys.
    /// </summary>
    public class PathInfo
    {
        public float length;
    }
}
