namespace TalreRen.Toolkit.XF.Core
{
    /// <summary>
    /// Which of a composite command's commands run: every executable one, or the first executable one.
    /// </summary>
    public enum CommandExecutionStrategy
    {
        Any,
        FirstEnabled
    }
}
