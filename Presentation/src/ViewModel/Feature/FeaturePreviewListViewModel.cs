/*
 * Drives a screen listing feature previews grouped under string keys, fed by an injected delegate.
 * The grouped collection is built lazily the first time FeaturePreviews is read. At that point the
 * delegate's stream is bound into a DynamicData source list, and a connection to that list is
 * mirrored on the main thread into a read-only observable collection for the view. An informative
 * message is fetched asynchronously on each activation. The back command tracks a user event and
 * pops the navigation stack.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Business.Contract.Manager.Document;
using Business.Contract.Model.Document;
using Common.Contract.Logger;
using Common.Contract;
using Common.Reactive.Contract;
using Common.Reactive.Contract.Provider;
using Common.Extension;
using Common.Reactive.Extensions;
using Common.Caching.Contract;
using Presentation.Resources.i18n;
using Presentation.ViewModel.Common;
using Presentation.Extension;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using ApplicationService.Contract.Navigation;
using DynamicData;

namespace Presentation.ViewModel.Feature
{
    // View model for displaying a list of feature previews
    public class FeaturePreviewListViewModel : ActivableBaseViewModel
    {
        private readonly INavigationService _navigationService;

        private readonly IFeaturePreviewListViewModelDelegate _featurePreviewListViewModelDelegate;
        /// <summary>
        /// Built through Lazy with InitFeatures as its factory, so the delegate's feature stream is
        /// subscribed to when FeaturePreviews is first read, and only on that first read.
        /// </summary>
        private readonly Lazy<ReadOnlyObservableCollection<IGrouping<string, IFeaturePreviewViewModel>>> _lazyFeaturePreviews;

        private readonly ReactiveCommand<Unit, Unit> _backCommad;

        #region Constructors

        public FeaturePreviewListViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IFeaturePreviewListViewModelDelegate featurePreviewListViewModelDelegate
        ) : base(
            logger,
            schedulerProvider,
            eventTracker,
            errorTracker
        )
        {
            navigationService.AssertNotNull(nameof(navigationService));
            featurePreviewListViewModelDelegate.AssertNotNull(nameof(featurePreviewListViewModelDelegate));

            _navigationService = navigationService;

            _featurePreviewListViewModelDelegate = featurePreviewListViewModelDelegate;
            _lazyFeaturePreviews = this.CreateLazyReadOnlyObservableCollection(InitFeatures);

            // The command exposed to the view is the one returned by HandleException(this), not
            // the raw CreateFromTask result.
            _backCommad = ReactiveCommand.CreateFromTask(() =>
            {
                this.EventTracker.UserEvent("Back");
                return _navigationService.PopNavigationStackAsync();
            }).HandleException(this);
        }

        #endregion

        #region Parameters

        [Reactive] public InformativeMessage InformativeMessage { get; private set; }

        #endregion

        #region Properties

        public ReadOnlyObservableCollection<IGrouping<string, IFeaturePreviewViewModel>> FeaturePreviews => _lazyFeaturePreviews.Value;

        #endregion

        #region Commands

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommad;

        #endregion

        #region Overrides

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The task is turned into an observable that yields a single value. If the activation
            // ends before the task completes, disposing the binding keeps the late result from
            // being written to InformativeMessage. A new activation fetches the message again.
            _featurePreviewListViewModelDelegate.GetInformativeMessageAsync()
                .ToObservable()
                .ObserveOn(this.SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.InformativeMessage)
                .DisposeWith(disposables);
        }

        #endregion

        #region Misc

        private ReadOnlyObservableCollection<IGrouping<string, IFeaturePreviewViewModel>> InitFeatures()
        {
            // Both subscriptions in this method go into the view-model-wide Disposables rather
            // than the per-activation set passed to WhenActivated. Deactivation therefore does not
            // stop the list from following the delegate.
            _featurePreviewListViewModelDelegate.ObserveFeaturePreviews()
                .BindToSourceList(out var sourceList, true)
                .Subscribe()
                .DisposeWith(Disposables);

            // Connect streams the source list's change sets. ObserveOn moves them to the main
            // thread before Bind applies them to the collection the view observes.
            sourceList.Connect()
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .Bind(out var featurePreviews)
                .Subscribe()
                .DisposeWith(Disposables);

            // The collection produced by Bind keeps the same reference while its items change, so
            // the Lazy can cache it and hand the same instance to the view on every read.
            return featurePreviews;
        }

        #endregion
    }
}
