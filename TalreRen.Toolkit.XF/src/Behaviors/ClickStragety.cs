/*
 * Names two choices for how a click is handled: Command or Tap.
 */
namespace TalreRen.Toolkit.XF.Behaviors
{
    public enum ClickStragety
    {
        Command,
        Tap
    }
}
