namespace TalreRen.Toolkit.XF.Core
{
    /// <summary>
    /// How a composite command's CanExecute combines its commands: Any needs one that can run, and
    /// so does FirstEnabled (a document card's tap runs the first of select and download that can).
    /// </summary>
    public enum CommandExecutionStrategy
    {
        Any,
        FirstEnabled = Any
    }
}
