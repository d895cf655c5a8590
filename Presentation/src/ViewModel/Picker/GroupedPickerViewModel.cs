/*
 * Picker view model whose options arrive already grouped under string keys, with a non-generic
 * static companion that holds its options struct. The generic class passes the picker options
 * straight to BaseSingleValuePickerViewModel and only stores the grouped collection, exposing it
 * as Options. GroupedPickerOptions is an immutable value with a title, a filter observer, a
 * dismiss signal and three behaviour flags, built through From, whose defaults leave the clear
 * action off and the other two flags on.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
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
    public class GroupedPickerViewModel<TValue> : BaseSingleValuePickerViewModel<TValue> where TValue : IOptionViewModel
    {
        private readonly ReadOnlyObservableCollection<IGrouping<string, TValue>> _readOnlyOptions;

        public GroupedPickerViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker,
            IErrorTracker errorTracker, IConstantProvider constantProvider, INavigationService navigationService,
            ReadOnlyObservableCollection<IGrouping<string, TValue>> options, GroupedPickerViewModel.GroupedPickerOptions? pickerOptions = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, constantProvider, navigationService, pickerOptions)
        {
            // The collection is stored as given, with no null check, so Options can be null.
            _readOnlyOptions = options;
        }

        public ReadOnlyObservableCollection<IGrouping<string, TValue>> Options
            => _readOnlyOptions;
    }

    /// <summary>
    /// Same name as the generic class, so callers can name the options type without a type
    /// argument.
    /// </summary>
    public static class GroupedPickerViewModel
    {
        /// <summary>
        /// A default(GroupedPickerOptions) has all three flags false, unlike Default(), which sets
        /// SetWhenValueSelected and ClearFilteringWhenDismiss to true.
        /// </summary>
        public readonly struct GroupedPickerOptions : IPickerOptions
        {
            /// <summary>
            /// Private, so instances other than default(...) come from From or Default.
            /// </summary>
            private GroupedPickerOptions(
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
            /// Same as From() with every parameter left at its default.
            /// </summary>
            public static GroupedPickerOptions Default()
                => From();

            public static GroupedPickerOptions From(
                string title = null,
                IObserver<string> filteringObserver = null,
                IObservable<Unit> dismissObservable = null,
                bool allowClearAction = false,
                bool setWhenValueSelected = true,
                bool clearFilteringWhenDismiss = true)
                => new GroupedPickerOptions(title, filteringObserver, dismissObservable, allowClearAction, setWhenValueSelected, clearFilteringWhenDismiss);
        }
    }
}
