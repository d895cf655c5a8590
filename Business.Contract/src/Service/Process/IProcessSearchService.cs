/*
 * Searches processes with attribute, linked entity and field data filters. It returns matching
 * aggregates as a read-only list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Business.Contract.Model.Process;
using Business.Contract.Service.Search;

namespace Business.Contract.Service.Process
{
    public interface IProcessSearchService
    {
        Task<IReadOnlyList<IProcessAggregate>> SearchProcessesAsync(ISearchWithFieldFilter<IProcess> processFilter);
    }
}
