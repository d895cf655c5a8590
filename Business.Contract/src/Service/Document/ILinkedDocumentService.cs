using Business.Contract.Model.Document;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Document
{
    /// <summary>
    /// Documents linked to link fields.
    /// </summary>
    public interface ILinkedDocumentService : IDocumentService<ILinkedDocument>
    {
        /// <summary>
        /// Every document ever linked to the field, including ones since removed.
        /// </summary>
        Task<IReadOnlyList<ILinkedDocument>> GetAllEverLinkedDocumentsAsync(LinkFieldInfo linkFieldInfo);

        /// <summary>
        /// Adds the document to the given link field or updates it.
        /// </summary>
        Task<ILinkedDocument> AddOrUpdateDocumentAsync(LinkFieldInfo linkFieldInfo, LinkedDocumentInfo document);
    }
}
