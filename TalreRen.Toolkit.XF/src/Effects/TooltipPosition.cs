namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Side of the anchor where a tooltip shows; Auto lets the platform choose.
    /// </summary>
    public enum TooltipPosition
    {
        Auto,
        Top,
        Bottom,
        Left,
        Right
    }
}
