namespace Presentation.Implementation.Presentation.Provider
{
    using System.Threading.Tasks;

    using global::Presentation.Contract.Provider;

    internal interface IMetaDataCollector
    {
        Task<MetaData> CollectMetaDataAsync();
    }
}
