/*
 * Gives a feature preview list an informative message, fetched asynchronously, and a stream of
 * previews grouped under string keys.
 */
namespace Presentation.ViewModel.Feature
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using Presentation.ViewModel.Common;

    public interface IFeaturePreviewListViewModelDelegate
    {
        Task<InformativeMessage> GetInformativeMessageAsync();
        
        IObservable<IEnumerable<IGrouping<string, IFeaturePreviewViewModel>>> ObserveFeaturePreviews();
    }
}
