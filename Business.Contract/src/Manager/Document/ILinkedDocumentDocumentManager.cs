using Business.Contract.Model.Document;

namespace Business.Contract.Manager.Document
{
    /// <summary>
    /// Downloads and opens the documents linked from link fields.
    /// </summary>
    public interface ILinkedDocumentDocumentManager : IDocumentManager<ILinkedDocument>
    {
    }
}
