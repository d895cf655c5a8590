/*
 * Reports the culture manager's current culture, converted with ToString, as a single-valued
 * "CurrentCulture" metadata entry in a completed task.
 */
using System.Threading.Tasks;
using Common.Extension;
using Presentation.Contract.Manager;
using Presentation.Contract.Provider;

namespace Presentation.Implementation.Presentation.Provider.MetaData
{
    using MetaData = global::Presentation.Contract.Provider.MetaData;

    internal class CurrentCultureMetaDataCollector : IMetaDataCollector
    {
        private readonly ICultureManager _cultureManager;

        public CurrentCultureMetaDataCollector(ICultureManager cultureManager)
        {
            cultureManager.AssertNotNull(nameof(cultureManager));
            _cultureManager = cultureManager;
        }

        public Task<MetaData> CollectMetaDataAsync()
        {
            // CurrentCulture is dereferenced without a null check, so the manager must have a
            // culture set before collection runs.
            return Task.FromResult(new MetaData("CurrentCulture", _cultureManager.CurrentCulture.ToString()));
        }
    }
}
