namespace TalreRen.Toolkit.XF.Behaviors
{
    /// <summary>
    /// Where a popup is placed relative to its anchor view.
    /// </summary>
    public enum RelativeDisplay
    {
        Top,
        Bottom
    }
}
