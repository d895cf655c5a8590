/*
 * Base view model for a picker driven by a unified search view model. It holds a results list and
 * derives a result title from the list's count. Its close and select commands pop the navigation
 * stack and then publish a cancel or set result. Consumers read results through ActionObservable,
 * which sits on a BehaviorSubject seeded with null and filters that seed out. On activation it
 * runs the search's ApplyFiltersCommand once if no results exist yet, and keeps ResultTitle bound
 * to Results. Subclasses set UnifiedSearchViewModel and Results, and supply FormatResultTitle.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using ApplicationService.Contract.DataInput;
using ApplicationService.Contract.Navigation;
using Common.Contract.Logger;
using Common.Extension;
using Common.Reactive.Contract.Provider;
using Common.Reactive.Extensions;
using Presentation.ViewModel.UnifiedSearch;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel.Picker
{
    public abstract class BaseUnifiedSearchPickerViewModel<TItem, TUnifiedSearchViewModel> : ActivableBaseViewModel
        where TUnifiedSearchViewModel : BaseUnifiedSearchViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IUnifiedSearchPickerOptions _options;
        private readonly ReactiveCommand<Unit, Unit> _closeCommand;
        private readonly ReactiveCommand<TItem, Unit> _selectValueCommand;
        private readonly ISubject<DataInputResult<TItem>> _actionSubject;

        protected BaseUnifiedSearchPickerViewModel(
            ILogger logger,
            ISchedulerProvider schedulerProvider,
            IEventTracker eventTracker,
            IErrorTracker errorTracker,
            INavigationService navigationService,
            IUnifiedSearchPickerOptions options)
            :
                base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            navigationService.AssertNotNull(nameof(navigationService));

            _navigationService = navigationService;
            // With null options the fallback struct below is used, so Title ends up null.
            _options = options ?? UnifiedSearchPickerOptions.Default();

            Title = _options.Title;

            // A BehaviorSubject replays its latest value, so a subscriber that attaches after a
            // pick or close still receives that result; the null seed exists only to satisfy the
            // constructor and is dropped in ActionObservable.
            _actionSubject = new BehaviorSubject<DataInputResult<TItem>>(null);

            // The page is popped before the result is published, so observers react once the
            // picker is already off the stack.
            _closeCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                EventTracker.UserEvent("Back");
                await _navigationService.PopNavigationStackAsync(false);
                _actionSubject.OnNext(DataInputResult<TItem>.Cancel);
            });

            // The picked value is put into the event name through its ToString.
            _selectValueCommand = ReactiveCommand.CreateFromTask<TItem>(async value =>
            {
                EventTracker.UserEvent($"Pick {value}");
                await _navigationService.PopNavigationStackAsync(false);
                _actionSubject.OnNext(DataInputResult<TItem>.Set(value));
            });
        }

        [Reactive]
        public string Title { get; private set; }

        public TUnifiedSearchViewModel UnifiedSearchViewModel { get; protected set; }

        [Reactive]
        public string ResultTitle { get; private set; }

        [Reactive]
        public IReadOnlyList<TItem> Results { get; protected set; }

        [Reactive]
        public bool IsShown { get; set; }

        public ReactiveCommand<Unit, Unit> CloseCommand
            => _closeCommand;

        public ReactiveCommand<TItem, Unit> SelectValueCommand
            => _selectValueCommand;

        /// <summary>
        /// Drops the null seed, so a subscriber that attaches before any action sees nothing until
        /// close or select runs.
        /// </summary>
        internal IObservable<DataInputResult<TItem>> ActionObservable
            => _actionSubject
                .Where(x => x != null)
                .AsObservable();

        protected INavigationService NavigationService
            => _navigationService;

        /// <summary>
        /// resultCount is 0 both for an empty list and while Results is still null.
        /// </summary>
        protected abstract string FormatResultTitle(int resultCount);

        protected override void WhenActivated(CompositeDisposable disposables)
        {
            base.WhenActivated(disposables);

            // The search runs only while Results is null; re-activating a picker that already has
            // results keeps them.
            if (Results == null)
            {
                Observable
                    .Return(Unit.Default)
                    .InvokeCommand(this, t => t.UnifiedSearchViewModel.ApplyFiltersCommand);
            }

            // A list of 3 items gives FormatResultTitle(3), and null gives FormatResultTitle(0);
            // the write to ResultTitle happens on the main-thread scheduler.
            this
                .WhenAnyValue(x => x.Results)
                .Select(items => FormatResultTitle(items?.Count ?? 0))
                .BindTo(
                    this,
                    t => t.ResultTitle,
                    SchedulerProvider.MainThreadScheduler)
                .DisposeWith(disposables);
        }

        /// <summary>
        /// Fallback options used when the caller passes none; it carries only a title.
        /// </summary>
        private readonly struct UnifiedSearchPickerOptions : IUnifiedSearchPickerOptions
        {
            private UnifiedSearchPickerOptions(string title)
            {
                Title = title;
            }

            public string Title { get; }

            public static UnifiedSearchPickerOptions Default()
                => From(null);

            public static UnifiedSearchPickerOptions From(string title = null)
                => new UnifiedSearchPickerOptions(title);
        }
    }
}
