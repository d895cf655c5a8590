/*
 * Enumerates toolbar choices: current, default, custom, or none.
 */
namespace ApplicationService.Android.View
{
    public enum ToolbarMode
    {
        Current,
        Default,
        Custom,
        None
    }
}
