using System.Threading.Tasks;

namespace Presentation.ViewModel.LinkField.Add.Document.Action
{
    /// <summary>
    /// An action performed after the linked document files are saved.
    /// </summary>
    public interface IOnSavedDocumentAction : IDocumentAction
    {
        /// <summary>
        /// Runs after the save and returns no file, so it cannot replace the document.
        /// </summary>
        Task PerformActionAsync(IDocumentFile documentFile);
    }
}
