namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// Material look of an entry.
    /// </summary>
    public enum EntryType
    {
        Filled,
        Outlined
    }
}
