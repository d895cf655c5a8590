namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// When an accessory view (clear button, icon) of a text input is shown.
    /// </summary>
    public enum ViewMode
    {
        Never,
        WhileEditing,
        UnlessEditing,
        Always
    }
}
