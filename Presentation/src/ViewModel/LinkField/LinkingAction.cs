/*
 * Kinds of link change; Unknown is the default zero value.
 */
namespace Presentation.ViewModel.LinkField
{
    public enum LinkingAction
    {
        Unknown,
        Link,
        Unlink
    }
}
