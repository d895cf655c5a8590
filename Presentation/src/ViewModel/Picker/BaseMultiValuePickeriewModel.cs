/*
 * Base for pickers whose value is a collection of options. It turns the multi-value options into
 * single-picker options with SetWhenValueSelected fixed to false. Because of that, picking an
 * option only records it in SelectedValue and emits ValueSelected, and the result is confirmed
 * only when SetCommand sends the stored value. A null options argument falls back to defaults: no
 * title, no filtering observer, no dismiss stream, clearing disabled, and the filter text emptied
 * on dismiss.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;

#nullable enable
namespace Presentation.ViewModel.Picker
{
    public abstract class BaseMultiValuePickeriewModel<TValue> : BasePickerViewModel<IEnumerable<TValue>>
        where TValue : IOptionViewModel
    { 
        /// <summary>
        /// The options are wrapped in the decorator before reaching the base, so the base never
        /// sees SetWhenValueSelected as true for this picker.
        /// </summary>
        protected BaseMultiValuePickeriewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker,
            IErrorTracker errorTracker, IConstantProvider constantProvider, INavigationService navigationService, IMultiValuePickerOptions? options)
            : base(logger, schedulerProvider, eventTracker, errorTracker, constantProvider, navigationService, MultiValuePickerOptionsDecorator
                .From(options ?? MultiValuePickerOptions.Default())){}
        
        /// <summary>
        /// Copies the five multi-value settings and adds SetWhenValueSelected, which the
        /// multi-value options interface does not carry.
        /// </summary>
        public readonly struct MultiValuePickerOptionsDecorator : IPickerOptions
        {
            public string? Title { get; }
            public IObserver<string>? FilteringObserver { get; }
            public IObservable<Unit>? DismissObservable { get; }
            public bool AllowClearAction { get; }
            /// <summary>
            /// Kept false so one pick does not close a picker where several values may be chosen.
            /// </summary>
            public bool SetWhenValueSelected => false;
            public bool ClearFilteringWhenDismiss { get; }

            private MultiValuePickerOptionsDecorator(string? title, IObserver<string>? filteringObserver, IObservable<Unit>? dismissObservable,
                bool allowClearAction, bool clearFilteringWhenDismiss)
            {
                Title = title;
                FilteringObserver = filteringObserver;
                DismissObservable = dismissObservable;
                AllowClearAction = allowClearAction;
                ClearFilteringWhenDismiss = clearFilteringWhenDismiss;
            }
            
            /// <summary>
            /// Reads each property of the source once, so the decorator holds the values from the
            /// moment it is built.
            /// </summary>
            public static MultiValuePickerOptionsDecorator From(IMultiValuePickerOptions pickerOptions)
                => new MultiValuePickerOptionsDecorator(pickerOptions.Title, pickerOptions.FilteringObserver, pickerOptions.DismissObservable,
                    pickerOptions.AllowClearAction, pickerOptions.ClearFilteringWhenDismiss);
        }

        /// <summary>
        /// Default settings used only when the derived picker passes no options.
        /// </summary>
        private readonly struct MultiValuePickerOptions : IMultiValuePickerOptions
        {
            public string? Title { get; }
            public IObserver<string>? FilteringObserver { get; }
            public IObservable<Unit>? DismissObservable { get; }
            public bool AllowClearAction { get; }
            public bool ClearFilteringWhenDismiss { get; }

            private MultiValuePickerOptions(string? title, IObserver<string>? filteringObserver, IObservable<Unit>? dismissObservable,
                bool allowClearAction, bool clearFilteringWhenDismiss)
            {
                Title = title;
                FilteringObserver = filteringObserver;
                DismissObservable = dismissObservable;
                AllowClearAction = allowClearAction;
                ClearFilteringWhenDismiss = clearFilteringWhenDismiss;
            }

            public static MultiValuePickerOptions Default() => From();
            
            /// <summary>
            /// Defaults: clearing is off and the filter is emptied on dismiss; everything else is
            /// null.
            /// </summary>
            public static MultiValuePickerOptions From(string? title = null, IObserver<string>? filteringObserver = null,
                IObservable<Unit>? dismissObservable = null, bool allowClearAction = false, bool clearFilteringWhenDismiss = true)
                => new MultiValuePickerOptions(title, filteringObserver, dismissObservable, allowClearAction, clearFilteringWhenDismiss);
        }
    }
}
