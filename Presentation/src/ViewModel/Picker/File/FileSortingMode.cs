/*
 * Orders for sorting picked files, by name or creation date, in either direction.
 */
namespace Presentation.ViewModel.Picker.File
{
    public enum FileSortingMode
    {
        NameAscending,
        NameDescending,
        CreatedDateAscending,
        CreatedDateDescending
    }
}
