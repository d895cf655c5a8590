namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// Material look of an editor.
    /// </summary>
    public enum EditorType
    {
        Filled,
        Outlined
    }
}
