/*
 * Presents one link field as a list row. The wrapper passed in at construction supplies the
 * field's title and a history whose metadata gives the counts. Nothing is subscribed until the row
 * is activated. WhenActivated then binds the template title to FieldTitle and recomputes ItemCount
 * and DocumentCount from each non-null history, always on the main thread scheduler. Before the
 * first activation the properties keep their defaults.
 */
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model;
using Business.Contract.Model.Document;
using Business.Contract.Model.Issue;
using Business.Contract.Model.Process;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Service.Item.Field.Link;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Xamarin.Essentials;

namespace Presentation.ViewModel.LinkField
{
    /// <summary>
    /// One row in the link field list, showing the field title and counts of linked items and
    /// documents.
    /// </summary>
    public class LinkFieldItemViewModel : ActivableBaseViewModel
    {
        private readonly LinkFieldWrapper _linkFieldWrapper;

        public LinkFieldItemViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            LinkFieldWrapper linkFieldWrapper)
            : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // The wrapper is checked before it is stored because activation reads it for both
            // bindings.
            linkFieldWrapper.AssertNotNull("linkFieldWrapper");
            _linkFieldWrapper = linkFieldWrapper;
        }

        [Reactive]
        public string FieldTitle { get; private set; }

        /// <summary>
        /// Like FieldTitle and DocumentCount, this is written only from WhenActivated, so it stays
        /// 0 until the first history arrives.
        /// </summary>
        [Reactive]
        public int ItemCount { get; private set; }

        [Reactive]
        public int DocumentCount { get; private set; }

        /// <summary>
        /// The list view model passes this wrapper to the manage call when the row is selected.
        /// </summary>
        internal LinkFieldWrapper LinkFieldWrapper => _linkFieldWrapper;

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            // Values are moved to the main thread scheduler before the property is set. The
            // binding ends when the activation's disposables are disposed.
            this.WhenAnyValue(x => x._linkFieldWrapper.LinkFieldTemplate.Title)
                .ObserveOn(SchedulerProvider.MainThreadScheduler) 
                .BindTo(this, t => t.FieldTitle)
                .DisposeWith(disposables);

            // Null histories are skipped, so the counts keep their last values rather than
            // resetting to zero.
            this.WhenAnyObservable(x => x._linkFieldWrapper.HistoryObservable)
                .Where(h => h != null)
                .ObserveOn(SchedulerProvider.MainThreadScheduler) 
                .Subscribe(h =>
                {
                    // Calculate total number of issues and processes, as they are both considered as "items"
                    ItemCount = (h?.Meta.IssueIds.Count ?? 0) + (h?.Meta.ProcessIds.Count ?? 0);
                    // Only document ids count here. For example, a history with 3 issue ids, 2
                    // process ids and 4 document ids shows ItemCount 5 and DocumentCount 4.
                    DocumentCount = h?.Meta.DocumentIds.Count ?? 0;
                })
                .DisposeWith(disposables);
        }
    }
}
