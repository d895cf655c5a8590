/*
 * A view model with no state or commands of its own; its constructor only hands the logger,
 * scheduler provider and event and error trackers to its base view model.
 */
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;

namespace Presentation.ViewModel.DataMigration
{
    public class DataMigrationViewModel : BaseViewModel
    {
        public DataMigrationViewModel(ILogger logger, ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker, IErrorTracker errorTracker)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
        }
    }
}
