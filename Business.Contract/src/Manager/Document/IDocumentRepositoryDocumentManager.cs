using Business.Contract.Model.Document;

namespace Business.Contract.Manager.Document
{
    /// <summary>
    /// Downloads and opens the documents of the project repository.
    /// </summary>
    public interface IDocumentRepositoryDocumentManager : IDocumentManager<IDocumentFromRepository>
    {
    }
}
