/*
 * Declares an internal asynchronous collector that yields the contract-level MetaData, named fully
 * qualified to avoid ambiguity.
 */
namespace Presentation.Implementation.Presentation.Provider
{
    using System.Threading.Tasks;

    using global::Presentation.Contract.Provider;

    internal interface IMetaDataCollector
    {
        Task<global::Presentation.Contract.Provider.MetaData> CollectMetaDataAsync();
    }
}
