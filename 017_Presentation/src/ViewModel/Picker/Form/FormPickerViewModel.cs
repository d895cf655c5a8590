using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Reactive.Contract.Provider;
using DynamicData;

namespace Presentation.ViewModel.Picker.Form
{
    public class FormPickerViewModel : PickerViewModel<FormOptionViewModel>
    {
        /// <summary>
        /// Builds a filterable bound view of a fixed set of forms. Text pushed into
        /// filteringSubject changes the filter, and disposing subscriptionHandle ends the binding.
        /// </summary>
        private static ReadOnlyObservableCollection<FormOptionViewModel> SetupFiltering(IEnumerable<FormOptionViewModel> collection, ISchedulerProvider schedulerProvider, out ISubject<string> filteringSubject, out IDisposable subscriptionHandle)
        {
            Func<FormOptionViewModel, bool> filterFactory(string s)
                => o => string.IsNullOrEmpty(s) || o.Text.Contains(s, StringComparison.InvariantCultureIgnoreCase);

            filteringSubject = new Subject<string>();
            var compositeDisposable = new CompositeDisposable();

            subscriptionHandle = compositeDisposable;
            var formSourceList = new SourceList<FormOptionViewModel>();
            // The source list is filled once here, so later changes to the passed collection are
            // not seen.
            formSourceList.AddRange(collection);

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
