/*
 * Actions a document can offer; Select is the default value.
 */
namespace Presentation.ViewModel.Document
{
    public enum DocumentAction
    {
        Select,
        Download,
        DownloadLatestRevision,
        DeleteLocally,
    }
}
