using Business.Contract.Model.Document;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Document
{
    /// <summary>
    /// Provides an api to query <typeparamref name="TDocument"/>s.
    /// </summary>
    public interface IDocumentService<TDocument> where TDocument : IDocument
    {
        /// <summary>
        /// Gets the <typeparamref name="TDocument"/> that is associated with the <paramref name="id"/>.
        /// </summary>
        /// <param name="id">The id of a <typeparamref name="TDocument"/>.</param>
        /// <returns>An awaitable task with an <typeparamref name="TDocument"/>.</returns>
        Task<TDocument> GetDocumentFromIdAsync(string id);

        /// <summary>
        /// Gets a collection of <typeparamref name="TDocument"/>s that is associated with the list of <paramref name="ids"/>.
        /// </summary>
        /// <param name="ids">The list of <typeparamref name="TDocument"/> ids.</param>
        /// <returns>An awaitable task with an <see cref="IReadOnlyList{TDocument}"/>.</returns>
        Task<IReadOnlyList<TDocument>> GetDocumentsFromIdsAsync(IEnumerable<string> ids);
    }
}
