/*
 * A document file that can also delete its underlying file asynchronously.
 */
using System.Threading.Tasks;

namespace Presentation.ViewModel.LinkField.Add.Document
{
    public interface IDeletableDocumentFile : IDocumentFile
    {
        Task DeleteFileAsync();
    }
}
