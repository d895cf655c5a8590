namespace ApplicationService.Contract.UI
{
    /// <summary>
    /// Zero is Unknown, so an unset style is never read as light or dark.
    /// </summary>
    public enum UIStyle
    {
        Unknown = 0,

        Light = 1,

        Dark = 2
    }
}
