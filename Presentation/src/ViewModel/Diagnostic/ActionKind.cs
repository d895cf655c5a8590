/*
 * Two-value action kind; Destructive is the enum's default value.
 */
namespace Presentation.ViewModel.Diagnostic
{
    public enum ActionKind
    {
        Destructive,
        NonDestructive
    }
}
