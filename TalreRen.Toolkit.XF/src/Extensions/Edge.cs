namespace TalreRen.Toolkit.XF.Extensions
{
    /// <summary>
    /// One side of a Thickness.
    /// </summary>
    public enum Edge
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
