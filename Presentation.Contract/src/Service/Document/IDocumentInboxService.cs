using DynamicData;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.Document
{
    /// <summary>
    /// This interface represents document inbox service. Inbox is basically a place where the phone shares files with the client app.
    /// </summary>
    public interface IDocumentInboxService
    {
        /// <summary>
        /// Gets the observable list of <see cref="IDocument" /> from the document inbox.
        /// </summary>
        IObservableList<IDocument> InboxDocuments { get; }

        /// <summary>
        /// Deletes the document from the inbox.
        /// </summary>
        /// <param name="document">Document</param>
        /// <returns><see cref="bool" /> that indicates whether the deletion finished successfully or not.</returns>
        Task<bool> DeleteAsync(IDocument document);
    }
}
