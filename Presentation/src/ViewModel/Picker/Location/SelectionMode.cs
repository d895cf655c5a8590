/*
 * Whether a picker accepts one location or several; Single is the default.
 */
namespace Presentation.ViewModel.Picker.Location
{
    public enum SelectionMode
    {
        Single,
        Multi
    }
}
