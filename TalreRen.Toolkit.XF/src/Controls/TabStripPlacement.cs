namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// Where the tab strip of a tab view sits.
    /// </summary>
    public enum TabStripPlacement
    {
        Top
    }
}
