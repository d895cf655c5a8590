namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// Whether rows without sub-items keep the expander indicator area.
    /// </summary>
    public enum ExpanderIndicatorVisibility
    {
        Invisible,
        Visible
    }
}
