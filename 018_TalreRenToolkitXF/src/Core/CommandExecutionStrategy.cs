namespace TalreRen.Toolkit.XF.Core
{
    /// <summary>
    /// How a composite command's CanExecute combines its commands: Any needs one that can run,
    /// FirstEnabled needs all of them.
    /// </summary>
    public enum CommandExecutionStrategy
    {
        Any,
        FirstEnabled
    }
}
