namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Keyboards an input view can show instead of the platform one.
    /// </summary>
    public enum CustomKeyboard
    {
        Number
    }
}
