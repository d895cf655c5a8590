namespace TalreRen.Toolkit.XF.Core
{
    /// <summary>
    /// How a composite command's CanExecute combines its commands: All, the default, needs every one
    /// of them to run (a menu item's tap: the menu's dismissal and the item's command); Any needs one
    /// that can run, and so does FirstEnabled (a document card's tap runs the first of select and
    /// download that can).
    /// </summary>
    public enum CommandExecutionStrategy
    {
        All,
        Any,
        FirstEnabled = Any
    }
}
