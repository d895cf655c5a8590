namespace TalreRen.Toolkit.XF.Behaviors
{
    /// <summary>
    /// Axis whose scroll delta a behavior reads.
    /// </summary>
    public enum ScrollDirection
    {
        Horizontal,
        Vertical
    }
}
