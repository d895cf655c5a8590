/*
 * Collects a set of app metadata entries asynchronously.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Presentation.Contract.Provider
{
    public interface IAppMetaDataProvider
    {
        Task<IEnumerable<MetaData>> CollectMetaDataAsync();
    }
}
