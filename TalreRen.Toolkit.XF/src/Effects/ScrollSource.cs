namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// What caused a scroll.
    /// </summary>
    public enum ScrollSource
    {
        Unknown,
        UserInteraction
    }
}
