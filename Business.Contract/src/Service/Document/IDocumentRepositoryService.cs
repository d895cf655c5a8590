/*
 * Adds repository queries to the id-based lookups: project home document, a document's children,
 * and search by name substring.
 */
using Business.Contract.Model.Document;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Document
{
    /// <summary>
    /// Provides an api to query <see cref="IDocumentFromRepository"/>s.
    /// </summary>
    public interface IDocumentRepositoryService : IDocumentService<IDocumentFromRepository>
    {
        Task<IDocumentFromRepository> GetProjectHomeDocumentAsync();

        /// <summary>
        /// Hidden files and nested descendants are left out unless their flags are set, and both
        /// flags default to false.
        /// </summary>
        Task<IEnumerable<IDocumentFromRepository>> GetChildDocumentsAsync(IDocumentFromRepository document, bool includesHiddenFiles = false, bool recursive = false);

        /// <summary>
        /// Folders and hidden files are left out of name matches by default.
        /// </summary>
        Task<IEnumerable<IDocumentFromRepository>> GetDocumentsWithNameContainingAsync(string needle, bool includesFolder = false, bool includesHiddenFiles = false);
    }
}
