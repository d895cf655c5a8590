/*
 * Fixes the generic static single-value filter to String and adds no behaviour of its own, so the
 * displayed string comes entirely from the supplied observable.
 */
using System;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Icon;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    public class StaticSingleStringValueFilterViewModel : StaticSingleValueFilterViewModel<String>
    {
        /// <summary>
        /// valueProvider goes straight to the base, which binds its values onto Value on the
        /// main-thread scheduler while activated and leaves them untouched on reset.
        /// </summary>
        public StaticSingleStringValueFilterViewModel(ILogger logger,
                                                      ISchedulerProvider schedulerProvider,
                                                      IEventTracker eventTracker,
                                                      Presentation.Contract.ErrorTracking.IErrorTracker errorTracker,
                                                      String name,
                                                      IFontBasedIcon icon,
                                                      IObservable<String> valueProvider) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon, valueProvider)
        {
        }
    }
}
