namespace TalreRen.Toolkit.XF.Effects
{
    /// <summary>
    /// Keyboard keys reported to an IKeyboardKeyPressedListener.
    /// </summary>
    public enum Key
    {
        Unknown,
        Done,
        Return,
        Search,
        Delete
    }
}
