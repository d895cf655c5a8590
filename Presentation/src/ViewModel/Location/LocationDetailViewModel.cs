/*
 * Shows one location from its context and lets the user go back, edit or delete it. The
 * constructor builds the three commands. Edit and delete are gated by observed state, with delete
 * also depending on the location service's issue and process streams once the view is first
 * activated. On each activation the location's client id, title, external reference and tags are
 * copied into the bindable properties on the main thread, and those bindings are disposed with the
 * activation. A successful delete pops the page off the navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Business.Contract.Service.Location;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.Context;
using Presentation.Contract.Deleter;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using Xamarin.Essentials;
using ApplicationService.Contract.Navigation;
using Business.Contract.Model.Location;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Business.Contract.Model;

namespace Presentation.ViewModel.Location
{
    public class LocationDetailViewModel : ContextualActivableBaseViewModel<ILocationContext>
    {
        private readonly ReactiveCommand<Unit, Unit> _backCommand;
        private readonly ReactiveCommand<Unit, Unit> _editCommand;
        private readonly ReactiveCommand<Unit, Unit> _deleteCommand;
        private readonly INavigationService _navigationService;
        private readonly ILocationService _locationService;
        private readonly IEntityDeleter<ILocation> _locationDeleter;
        private readonly Func<ILocationContext, AddEditLocationViewModel> _editLocationViewModelFactory;

        public LocationDetailViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            ILocationContext locationContext,
            INavigationService navigationService,
            ILocationService locationService,
            IEntityDeleter<ILocation> locationDeleter,
            Func<ILocationContext, AddEditLocationViewModel> editLocationViewModelFactory)
            : base(logger, schedulerProvider, eventTracker, errorTracker, locationContext)
        {
            navigationService.AssertNotNull("navigationService");
            locationService.AssertNotNull("locationService");
            locationDeleter.AssertNotNull("locationDeleter");
            editLocationViewModelFactory.AssertNotNull("editLocationViewModelFactory");

            _navigationService = navigationService;
            _locationService = locationService;
            _locationDeleter = locationDeleter;
            _editLocationViewModelFactory = editLocationViewModelFactory;

            // Back depends on no state, so it is enabled whenever it is not already running.
            _backCommand = ReactiveCommand.CreateFromTask(() =>
            {
                EventTracker.UserEvent("Back");
                return _navigationService.PopNavigationStackAsync(false);
            })
                .HandleException(this);

            // The factory is passed wrapped in a lambda, so Context is read when the navigation
            // service invokes it, not when the command starts.
            _editCommand = ReactiveCommand.CreateFromTask(() =>
                {
                    EventTracker.UserEvent("Edit location");
                    return _navigationService.PresentModalAsync(() => _editLocationViewModelFactory(Context));
                },
                this.WhenAnyValue(x => x.Context.Location.ExistsOnServer)
                    .Select(x => !x))
                .HandleException(this); 

            // Delete is offered only when the location is not on the server and has no issues and
            // no processes. ExistsOnServer is observed, so later changes to it re-enable or
            // disable delete. The services are not subscribed until the first
            // activation.
            var showDeleteOptionObservable = this.DeferObservableSubscriptionToFirstActivation(() =>
                Observable.CombineLatest(
                    this.WhenAnyValue(x => x.Context.Location.ExistsOnServer),
                    _locationService.ObserveIssues(Context.Location)
                        .Select(issues => issues.Any()),
                    _locationService.ObserveProcesses(Context.Location)
                        .Select(processes => processes.Any()),
                    (existOnServer, hasIssue, hasProcess) => !existOnServer && !hasIssue && !hasProcess));

            // As a worked case, ExistsOnServer false, no issues and one process give !false &&
            // !false && !true, so delete is disabled. CombineLatest waits until each of the three
            // streams has emitted before producing a value, and its results are moved to the main
            // thread scheduler before the command uses them.
            _deleteCommand = ReactiveCommand.CreateFromTask(async () =>
                {
                    EventTracker.UserEvent("Delete location");

                    // TryDeleteAsync reports success as a bool. When it returns false, the page
                    // stays open and nothing else happens here.
                    var successfullyDeleted = await _locationDeleter.TryDeleteAsync(Context.Location);

                    if (successfullyDeleted)
                    {
                        await _navigationService.PopNavigationStackAsync(false);
                    }
                },
                showDeleteOptionObservable.ObserveOn(SchedulerProvider.MainThreadScheduler))
                .HandleException(this);
        }

        /// <summary>
        /// These properties are written only by the bindings set up in WhenActivated, and the
        /// Reactive attribute makes each one raise change notifications for the view.
        /// </summary>
        [Reactive]
        public int? ClientId { get; private set; }

        [Reactive]
        public string LocationTitle { get; private set; }

        [Reactive]
        public string ExternalReference { get; private set; }

        [Reactive]
        public IReadOnlyList<string> Tags { get; private set; }

        public ReactiveCommand<Unit, Unit> BackCommand => _backCommand;

        public ReactiveCommand<Unit, Unit> EditCommand => _editCommand;

        public ReactiveCommand<Unit, Unit> DeleteCommand => _deleteCommand;

        /// <summary>
        /// Each binding watches a path through Context and Location, so it re-reads the value when
        /// either of those objects is replaced and raises change notifications. ObserveOn makes
        /// every property write happen on the main thread scheduler. Adding each subscription to
        /// disposables ends it when this activation ends, and the next activation creates a fresh
        /// set.
        /// </summary>
        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            this.WhenAnyValue(x => x.Context.Location.ClientId)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ClientId)
                .DisposeWith(disposables);

            this.WhenAnyValue(x => x.Context.Location.Title)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.LocationTitle)
                .DisposeWith(disposables);

            this.WhenAnyValue(x => x.Context.Location.ExternalReference)
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.ExternalReference)
                .DisposeWith(disposables);

            // The tags are shown sorted with the default string order. Null tags are shown as an
            // empty list.
            this.WhenAnyValue(x => x.Context.Location.Tags)
                .Select(tags => tags?.OrderBy(t => t).ToList() ?? new List<string>())
                .ObserveOn(SchedulerProvider.MainThreadScheduler)
                .BindTo(this, t => t.Tags)
                .DisposeWith(disposables);
        }
    }
}
