/*
 * Lists all bundles and resolves the repository documents contained in a given bundle, both
 * asynchronously.
 */
using Business.Contract.Model.Bundle;
using Business.Contract.Model.Document;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Business.Contract.Service.Bundle
{
    public interface IBundleService
    {
        Task<IEnumerable<IBundle>> GetAllBundlesAsync();

        Task<IEnumerable<IDocumentFromRepository>> GetChildDocumentsAsync(IBundle bundle);
    }
}
