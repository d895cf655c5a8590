/*
 * Lists every bundle and turns a navigation request from any bundle into a document list view
 * model for that bundle. The list is loaded lazily from the bundle service on first access of
 * Bundles, and each bundle is wrapped in a BundleViewModel that shares one navigation subject.
 * Pushing a BundleViewModel into that subject is what drives
 * BundleDocumentListViewModelObservable.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ApplicationService.Contract.Dialog;
using ApplicationService.Contract.Message;
using Business.Contract.Model.Bundle;
using Business.Contract.Model.Document;
using Business.Contract.Service.Bundle;
using Common.Extension;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using DynamicData;
using Presentation.Contract.EventTracking;
using Presentation.Contract.Factory.Dialog;
using Presentation.Contract.Factory.ToastMessage;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Presentation.Contract.ErrorTracking;
using System.Collections.ObjectModel;
using Common.Reactive.Extensions;
using System.Reactive.Threading.Tasks;
using DynamicData.Binding;

namespace Presentation.ViewModel.DocumentRepository
{
    public class BundleListViewModel : ActivableBaseViewModel
    {
        private readonly Subject<BundleViewModel> _navigationSubject;
        private readonly IBundleService _bundleService;

        /// <summary>
        /// The second argument receives the shared navigation subject, so a bundle view model can
        /// push itself to request its document list.
        /// </summary>
        private readonly Func<IBundle, IObserver<BundleViewModel>, BundleViewModel> _bundleViewModelFactory;
        private readonly Func<IBundle, BundleDocumentListViewModel> _bundleDocumentListViewModelFactory;
        private readonly Lazy<ReadOnlyObservableCollection<BundleViewModel>> _lazyReadOnlyBundles;

        public BundleListViewModel(ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            IBundleService bundleService,
            Func<IBundle, IObserver<BundleViewModel>, BundleViewModel> bundleViewModelFactory,
            Func<IBundle, BundleDocumentListViewModel> bundleDocumentListViewModelFactory) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            bundleService.AssertNotNull(nameof(bundleService));
            bundleViewModelFactory.AssertNotNull(nameof(bundleViewModelFactory));
            bundleDocumentListViewModelFactory.AssertNotNull(nameof(bundleDocumentListViewModelFactory));

            _navigationSubject = new Subject<BundleViewModel>();

            _bundleService = bundleService;

            _bundleViewModelFactory = bundleViewModelFactory;
            _bundleDocumentListViewModelFactory = bundleDocumentListViewModelFactory;

            // The bundle list is not loaded here; InitBundles runs when Bundles is first read.
            _lazyReadOnlyBundles = this.CreateLazyReadOnlyObservableCollection(InitBundles);
        }

        public ReadOnlyObservableCollection<BundleViewModel> Bundles => _lazyReadOnlyBundles.Value;

        /// <summary>
        /// Select runs once for each subscriber and each navigation event. Two subscribers
        /// therefore get two separate BundleDocumentListViewModel instances. Each instance is added
        /// to this view model's Disposables, so it lives until this list is disposed.
        /// </summary>
        public IObservable<BundleDocumentListViewModel> BundleDocumentListViewModelObservable => _navigationSubject.AsObservable()
            .Select(b => _bundleDocumentListViewModelFactory.Invoke(b.Bundle)
                .DisposeWith(Disposables));

        private ReadOnlyObservableCollection<BundleViewModel> InitBundles()
        {
            // Fetches all bundles once into a source list; the subscription is kept until this
            // view model's Disposables are disposed.
            _bundleService.GetAllBundlesAsync()
                .ToObservable()
                .BindToSourceList(out var bundlesSourceList)
                .Subscribe()
                .DisposeWith(Disposables);

            bundlesSourceList
                    .Connect()
                    .Transform(b => _bundleViewModelFactory.Invoke(b, _navigationSubject))
                    .DisposeMany()
                    .ObserveOn(SchedulerProvider.MainThreadScheduler)
                    .Bind(out var bundles, 25)
                    .Subscribe()
                    .DisposeWith(Disposables);

            return bundles;
        }
    }
}
