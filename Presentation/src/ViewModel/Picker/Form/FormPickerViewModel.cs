/*
 * Builds a form picker whose options are a fixed set of form option view models, narrowed by
 * filter text. While the base constructor arguments are evaluated, SetupFiltering returns the
 * bound collection together with a subject. That subject is passed into the picker options as the
 * filtering observer, so any text pushed to that observer re-filters the list. The returned
 * subscription handle is then tied to Disposables, so the binding ends when the view model is
 * disposed. FormPickerOptions carries only a title and converts it to the general picker options.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Provider;
using DynamicData;

namespace Presentation.ViewModel.Picker.Form
{
    public class FormPickerViewModel : PickerViewModel<FormOptionViewModel>
    {
        public FormPickerViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker,
            IErrorTracker errorTracker, IConstantProvider constantProvider, INavigationService navigationService,
            IEnumerable<FormOptionViewModel> forms, FormPickerOptions? pickerOptions = null)
            : base(logger, schedulerProvider, eventTracker, errorTracker, constantProvider, navigationService,
                SetupFiltering(forms, schedulerProvider, out var filteringSubject, out var subscriptionHandle),
                (pickerOptions ?? FormPickerOptions.Default()).ToPickerOptions(filteringSubject))
        {
            // subscriptionHandle was assigned as an out variable inside the base initializer.
            // Disposing it with the view model stops the filter binding, which would otherwise
            // stay subscribed.
            subscriptionHandle.DisposeWith(Disposables);
        }

        /// <summary>
        /// Builds a filterable bound view of a fixed set of forms. Text pushed into
        /// filteringSubject changes the filter, and disposing subscriptionHandle ends the binding.
        /// </summary>
        private static ReadOnlyObservableCollection<FormOptionViewModel> SetupFiltering(IEnumerable<FormOptionViewModel> collection, ISchedulerProvider schedulerProvider, out ISubject<string> filteringSubject, out IDisposable subscriptionHandle)
        {
            // Null or empty text keeps every option. Otherwise Text must contain the input,
            // ignoring case, so "inv" keeps "Invoice".
            Func<FormOptionViewModel, bool> filterFactory(string s)
                => o => string.IsNullOrEmpty(s) || o.Text.Contains(s, StringComparison.InvariantCultureIgnoreCase);

            filteringSubject = new Subject<string>();
            var compositeDisposable = new CompositeDisposable();

            // The handle is the composite, so disposing it also disposes the binding subscription
            // added to it below.
            subscriptionHandle = compositeDisposable;
            var formSourceList = new SourceList<FormOptionViewModel>();
            // The source list is filled once here, so later changes to the passed collection are
            // not seen.
            formSourceList.AddRange(collection);

            // StartWith(string.Empty) fills the list before any text arrives. ObserveOn moves
            // updates of the bound collection to the main thread. A change set of more than 25
            // items is applied as a reset instead of individual changes.
            formSourceList.Connect()
                .Filter(filteringSubject.StartWith(string.Empty).Select(filterFactory), ListFilterPolicy.CalculateDiff)
                .ObserveOn(schedulerProvider.MainThreadScheduler)
                .Bind(out var observableCollection, resetThreshold: 25)
                .Subscribe()
                .DisposeWith(compositeDisposable);

            return observableCollection;
        }

        #region FormPickerOptions
        public readonly struct FormPickerOptions
        {
            #region Properties
            public string Title { get; }
            #endregion

            #region Constructors
            private FormPickerOptions(
                string title)
            {
                Title = title;
            }
            #endregion

            #region Utility Functions
            /// <summary>
            /// Passes a null for the fourth argument and fixed flags false, true, false to the
            /// general picker options. Only Title and the filtering observer vary.
            /// </summary>
            public PickerViewModel.PickerOptions ToPickerOptions(
                IObserver<string> filteringObserver = null)
                => PickerViewModel.PickerOptions.From(
                    Title,
                    filteringObserver,
                    null,
                    false,
                    true,
                    false
                );
            #endregion

            #region Factory Functions
            /// <summary>
            /// Goes through From with no arguments, so Title is null.
            /// </summary>
            public static FormPickerOptions Default()
                => From();

            public static FormPickerOptions From(
                string title = null)
                => new FormPickerOptions
                (
                    title: title
                );
            #endregion
        }
        #endregion
    }
}
