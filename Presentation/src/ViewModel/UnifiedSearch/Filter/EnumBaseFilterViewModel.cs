/*
 * Holds a filter's list of choosable items and loads it only once, the first time it is read.
 * SetUp stores a loader and a converter inside a lazy value. The first read of EnumValues runs the
 * loader, waits for its result, converts each raw value into an item view model, and caches the
 * list as read-only. SetUp must run before EnumValues is read, because the lazy field is null
 * until then and reading it throws.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    public abstract class EnumBaseFilterViewModel<TEnumItemViewModel> : FilterViewModel where TEnumItemViewModel : IEnumItemViewModel
    {
        /// <summary>
        /// Assigned by SetUp. Calling SetUp again replaces the field, so the next read loads the
        /// list again.
        /// </summary>
        private Lazy<IReadOnlyCollection<TEnumItemViewModel>> _enumValues;


        protected EnumBaseFilterViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, string name, IFontBasedIcon icon) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
        }

        /// <summary>
        /// The first read blocks the calling thread until the load and the conversion finish. Later
        /// reads return the cached list.
        /// </summary>
        public IReadOnlyCollection<TEnumItemViewModel> EnumValues => _enumValues.Value;


        /// <summary>
        /// Both delegates are checked at once. The loader itself does not run until EnumValues is
        /// first read.
        /// </summary>
        internal void SetUp<TEnum>(Func<Task<IEnumerable<TEnum>>> enumerationLoadingTaskFactory, Func<TEnum, TEnumItemViewModel> conversionFunction)
        {
            enumerationLoadingTaskFactory.AssertNotNull(nameof(enumerationLoadingTaskFactory));
            conversionFunction.AssertNotNull(nameof(conversionFunction));

            _enumValues = new Lazy<IReadOnlyCollection<TEnumItemViewModel>>(() =>
            {
                // We will not use RX because the enumeration will almost surely be called in static context
                using (Logger.Time("Loading enumeration...", LogLevel.Info))
                {
                    // Task.Run starts the factory on the thread pool, and Result blocks until it
                    // completes. A failed load comes out of Result as an AggregateException.
                    // Lazy's default mode caches that exception and throws it again on every later
                    // read.
                    return Task.Run(() => enumerationLoadingTaskFactory()).Result
                               .Select(conversionFunction)
                               .ToList()
                               .AsReadOnly();
                }
            });
        }
    }

    /// <summary>
    /// Fixes the item type to IEnumItemViewModel so subclasses need no type argument.
    /// </summary>
    public abstract class EnumBaseFilterViewModel : EnumBaseFilterViewModel<IEnumItemViewModel>
    {
        protected EnumBaseFilterViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, string name, IFontBasedIcon icon) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
        }
    }
}
