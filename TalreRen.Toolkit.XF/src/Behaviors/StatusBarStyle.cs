namespace TalreRen.Toolkit.XF.Behaviors
{
    /// <summary>
    /// Style of the status bar icons: dark content on a light bar, or light content on a dark bar.
    /// </summary>
    public enum StatusBarStyle
    {
        Default,
        LightContent,
        DarkContent
    }
}
