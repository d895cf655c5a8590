using System.Threading.Tasks;

namespace Presentation.ViewModel.LinkField.Add.Document.Action
{
    /// <summary>
    /// An action performed when the linked document files are saved.
    /// </summary>
    public interface IOnSaveDocumentAction : IDocumentAction
    {
        /// <summary>
        /// Runs during the save and may return a different file, which takes the place of the
        /// input.
        /// </summary>
        Task<IDocumentFile> PerformActionAsync(IDocumentFile documentFile);
    }
}
