namespace TalreRen.Toolkit.XF.Controls
{
    /// <summary>
    /// What an animation does when it reaches its end.
    /// </summary>
    public enum RepeatMode
    {
        Restart,
        None
    }
}
