/*
 * Holds a filter's choosable items sorted into keyed groups and loads them once, the first time
 * they are read. SetUp stores a loader of raw groups and a converter for single values inside a
 * lazy value. The first read of EnumValues runs the loader, waits for it, and rebuilds each group
 * with converted items under the same key. SetUp must run before EnumValues or IsEnumValuesLoaded
 * is read, because the lazy field is null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Common.Collection;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    public abstract class GroupedEnumBaseFilterViewModel<TEnumItemViewModel> : FilterViewModel where TEnumItemViewModel : IEnumItemViewModel
    {
        /// <summary>
        /// Assigned by SetUp. Calling SetUp again replaces the field, so the next read loads the
        /// groups again.
        /// </summary>
        private Lazy<IReadOnlyCollection<IGrouping<string, TEnumItemViewModel>>> _enumValues;


        protected GroupedEnumBaseFilterViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, string name, IFontBasedIcon icon) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
        }

        /// <summary>
        /// The first read blocks until loading and conversion finish. Later reads return the cached
        /// groups.
        /// </summary>
        public IReadOnlyCollection<IGrouping<string, TEnumItemViewModel>> EnumValues => _enumValues.Value;

        /// <summary>
        /// Whether the enumeration has been loaded.
        /// </summary>
        protected bool IsEnumValuesLoaded => _enumValues.IsValueCreated;


        /// <summary>
        /// Both delegates are checked at once. The loader does not run until EnumValues is first
        /// read.
        /// </summary>
        internal void SetUp<TEnum>(Func<Task<IEnumerable<IGrouping<string, TEnum>>>> enumerationLoadingTaskFactory, Func<TEnum, TEnumItemViewModel> conversionFunction)
        {
            enumerationLoadingTaskFactory.AssertNotNull(nameof(enumerationLoadingTaskFactory));
            conversionFunction.AssertNotNull(nameof(conversionFunction));

            _enumValues = new Lazy<IReadOnlyCollection<IGrouping<string, TEnumItemViewModel>>>(() =>
            {
                // We will not use RX because the enumeration will almost surely be called in static context
                using (Logger.Time("Loading enumeration...", LogLevel.Info))
                {
                    // Task.Run starts the factory on the thread pool, and Result blocks until it
                    // is done. A failed load throws an AggregateException, which Lazy caches and
                    // throws again on later reads. For example, raw groups A with two values and B
                    // with one become two groups keyed A and B, holding two and one converted
                    // items. Group order and item order are kept. ToList converts every item once,
                    // during the load.
                    return Task.Run(() => enumerationLoadingTaskFactory()).Result
                        .Select(group =>
                            new Grouping<string, TEnumItemViewModel>
                            {
                                Key = group.Key, Values = @group.Select(conversionFunction).ToList()
                            })
                        .ToList()
                        .AsReadOnly();
                }
            });
        }
    }

    /// <summary>
    /// Fixes the item type to IEnumItemViewModel so subclasses need no type argument.
    /// </summary>
    public abstract class GroupedEnumBaseFilterViewModel : GroupedEnumBaseFilterViewModel<IEnumItemViewModel>
    {
        protected GroupedEnumBaseFilterViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, string name, IFontBasedIcon icon) : base(logger, schedulerProvider, eventTracker, errorTracker, name, icon)
        {
        }
    }
}
