using Business.Contract.Model.Document;
using System.Threading.Tasks;

namespace Presentation.Contract.Service.Document
{
    /// <summary>
    /// This interface declares methods for document repository pdocument pickers.
    /// </summary>
    public interface IDocumentRepositoryDocumentPickerService
    {
        /// <summary>
        /// Opens the document picker and return asynchronously a document as <see cref="IDocumentFromRepository" />(if picked) otherwise <see langword="null" />.
        /// </summary>
        /// <returns><see cref="Task" /> representing the picked document as a <see cref="IDocumentFromRepository" />(if picked) otherwise <see langword="null" />.</returns>
        Task<IDocumentFromRepository> PickDocumentAsync();
    }
}
