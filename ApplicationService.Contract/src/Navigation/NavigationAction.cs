/*
 * Navigation actions with aliases: Push, Pushed and Navigated equal ViewModelPushed (1), and the
 * other aliases equal ViewModelPopped (2).
 */
namespace ApplicationService.Contract.Navigation
{
    public enum NavigationAction
    {
        Unknown = 0,

        ViewModelPushed = 1,

        ViewModelPopped = 2,

        /// <summary>
        /// Aliases share one value, so a switch cannot hold two of them as separate cases, and
        /// ToString may print any name for that value.
        /// </summary>
        Push = ViewModelPushed,

        Pushed = ViewModelPushed,

        Navigated = ViewModelPushed,

        Pop = ViewModelPopped,

        Popped = ViewModelPopped,

        NavigatedBack = ViewModelPopped,

        Removed = ViewModelPopped,

        Dismissed = ViewModelPopped
    }
}
