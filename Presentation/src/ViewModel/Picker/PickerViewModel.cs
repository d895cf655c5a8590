/*
 * Stores a caller-supplied read-only collection of options for a single value picker, and forwards
 * the logger, schedulers, trackers, constants, navigation service and optional settings to
 * BaseSingleValuePickerViewModel. The companion static class holds PickerOptions, which callers
 * build through From or Default. PickerWithBarcodeScanningViewModel derives from this class and
 * builds its PickerOptions through ToPickerOptions, so any change to From's parameters has to be
 * matched there.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using DynamicData;
using DynamicData.Binding;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Picker
{
    /// <summary>
    /// Single value picker over a flat list of options.
    /// </summary>
    public class PickerViewModel<TValue> : BaseSingleValuePickerViewModel<TValue> where TValue : IOptionViewModel
    {
        /// <summary>
        /// Holds the reference passed in, so items that the owner of the wrapped collection adds or
        /// removes show through Options.
        /// </summary>
        private readonly ReadOnlyObservableCollection<TValue> _readOnlyOptions;

        /// <summary>
        /// Options is not checked for null, and when pickerOptions is left out, null is forwarded
        /// so the base class decides how a missing configuration behaves.
        /// </summary>
        public PickerViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker,
            IErrorTracker errorTracker, IConstantProvider constantProvider, INavigationService navigationService,
            ReadOnlyObservableCollection<TValue> options, PickerViewModel.PickerOptions? pickerOptions = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, constantProvider, navigationService, pickerOptions)
        {
            _readOnlyOptions = options;
        }

        public ReadOnlyObservableCollection<TValue> Options
            => _readOnlyOptions;
    }

    /// <summary>
    /// Non-generic companion with the same name, so callers can write PickerViewModel.PickerOptions
    /// without giving a type argument.
    /// </summary>
    public static class PickerViewModel
    {
        /// <summary>
        /// Immutable settings for a single value picker; use From or Default to build it, since the
        /// constructor is private.
        /// </summary>
        public readonly struct PickerOptions : IPickerOptions
        {
            /// <summary>
            /// Private, yet default(PickerOptions) can still be made; it has SetWhenValueSelected
            /// and ClearFilteringWhenDismiss both false, unlike the true values that From gives by
            /// default.
            /// </summary>
            private PickerOptions(
                string title,
                IObserver<string> filteringObserver,
                IObservable<Unit> dismissObservable,
                bool allowClearAction,
                bool setWhenValueSelected,
                bool clearFilteringWhenDismiss)
            {
                Title = title;
                FilteringObserver = filteringObserver;
                DismissObservable = dismissObservable;
                AllowClearAction = allowClearAction;
                SetWhenValueSelected = setWhenValueSelected;
                ClearFilteringWhenDismiss = clearFilteringWhenDismiss;
            }

            public string Title { get; }

            public IObserver<string> FilteringObserver { get; }

            public IObservable<Unit> DismissObservable { get; }

            public bool AllowClearAction { get; }

            public bool SetWhenValueSelected { get; }

            public bool ClearFilteringWhenDismiss { get; }

            /// <summary>
            /// Builds a new struct on each call, equal to calling From with no arguments.
            /// </summary>
            public static PickerOptions Default()
                => From();

            /// <summary>
            /// Defaults: no title or observers, clearing not allowed, selecting sets the value, and
            /// dismissing clears the filter.
            /// </summary>
            public static PickerOptions From(
                string title = null,
                IObserver<string> filteringObserver = null,
                IObservable<Unit> dismissObservable = null,
                bool allowClearAction = false,
                bool setWhenValueSelected = true,
                bool clearFilteringWhenDismiss = true)
                => new PickerOptions(title, filteringObserver, dismissObservable, allowClearAction, setWhenValueSelected, clearFilteringWhenDismiss);
        }
    }
}
