/*
 * Stores a caller-supplied read-only collection of options for a picker where several values can
 * be chosen, and forwards the logger, schedulers, trackers, constants, navigation service and
 * optional settings to BaseMultiValuePickeriewModel. The companion static class holds the settings
 * struct, which callers build through From or Default and pass to the constructor.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using ReactiveUI;

namespace Presentation.ViewModel.Picker
{
    /// <summary>
    /// Picker that lets the user choose several values from a flat list.
    /// </summary>
    public class MultiPickerViewModel<TValue> : BaseMultiValuePickeriewModel<TValue> where TValue : IOptionViewModel
    {
        /// <summary>
        /// Holds the reference passed in, so items that the owner of the wrapped collection adds or
        /// removes show through Options without any work here.
        /// </summary>
        private readonly ReadOnlyObservableCollection<TValue> _readOnlyOptions;

        /// <summary>
        /// Options is not checked for null, and when pickerOptions is left out, null is forwarded
        /// so the base class decides how a missing configuration behaves.
        /// </summary>
        public MultiPickerViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker,
            IErrorTracker errorTracker, IConstantProvider constantProvider, INavigationService navigationService,
            ReadOnlyObservableCollection<TValue> options, MultiPickerViewModel.MultiValuePickerOptions? pickerOptions = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, constantProvider, navigationService, pickerOptions)
        {
            _readOnlyOptions = options;
        }

        public ReadOnlyObservableCollection<TValue> Options
            => _readOnlyOptions;
    }

    /// <summary>
    /// Non-generic companion with the same name, so callers can write
    /// MultiPickerViewModel.MultiValuePickerOptions without giving a type argument.
    /// </summary>
    public static class MultiPickerViewModel
    {
        /// <summary>
        /// Settings for a multi value picker; it has no SetWhenValueSelected because more than one
        /// value can be chosen.
        /// </summary>
        public readonly struct MultiValuePickerOptions : IMultiValuePickerOptions
        {
            /// <summary>
            /// Private, yet default(MultiValuePickerOptions) can still be made; it has
            /// ClearFilteringWhenDismiss false and null observers, unlike the true that From gives
            /// by default.
            /// </summary>
            private MultiValuePickerOptions(
                string title,
                IObserver<string> filteringObserver,
                IObservable<Unit> dismissObservable,
                bool allowClearAction,
                bool clearFilteringWhenDismiss)
            {
                Title = title;
                FilteringObserver = filteringObserver;
                DismissObservable = dismissObservable;
                AllowClearAction = allowClearAction;
                ClearFilteringWhenDismiss = clearFilteringWhenDismiss;
            }

            public string Title { get; }

            public IObserver<string> FilteringObserver { get; }

            public IObservable<Unit> DismissObservable { get; }

            public bool AllowClearAction { get; }

            public bool ClearFilteringWhenDismiss { get; }

            /// <summary>
            /// Builds a new struct on each call, equal to calling From with no arguments.
            /// </summary>
            public static MultiValuePickerOptions Default()
                => From();

            /// <summary>
            /// Defaults: no title or observers, clearing not allowed, and dismissing clears the
            /// filter.
            /// </summary>
            public static MultiValuePickerOptions From(
                string title = null,
                IObserver<string> filteringObserver = null,
                IObservable<Unit> dismissObservable = null,
                bool allowClearAction = false,
                bool clearFilteringWhenDismiss = true)
                => new MultiValuePickerOptions(title, filteringObserver, dismissObservable, allowClearAction, clearFilteringWhenDismiss);
        }
    }
}
