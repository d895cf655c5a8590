/*
 * File kind filter; All is the first member and the default value.
 */
namespace Presentation.ViewModel.DocumentRepository
{
    public enum FileCategory
    {
        All,
        Video,
        Audio,
        Document,
        Image
    }
}
