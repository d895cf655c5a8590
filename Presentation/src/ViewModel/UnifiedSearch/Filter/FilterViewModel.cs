/*
 * Base for every search filter. It carries display data, an enabled flag toggled by two commands,
 * and a value-changed stream. Subclasses feed that stream through ValueChangedObserver, and
 * outside code reads it through ValueChanged. The enable and disable commands record a user event
 * containing the filter id before they flip IsEnabled. The class also stores one untyped filter
 * component, which is attached and read back under an entity type chosen by the caller.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Presentation.Contract.EventTracking;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.Icon;

namespace Presentation.ViewModel.UnifiedSearch.Filter
{
    public abstract class FilterViewModel : ActivableBaseViewModel
    {
        /// <summary>
        /// Stored without its entity type. GetFilterComponent recovers the type by casting.
        /// </summary>
        private ISearchFilterComponent                _filterComponent;
        private readonly ReactiveCommand<Unit, Unit> _enableFilterCommand;
        private readonly ReactiveCommand<Unit, Unit> _disableFilterCommand;

        /// <summary>
        /// Shared by subclasses, which write to it, and outside listeners, which read from it. Each
        /// Unit says only that the value changed, not what it changed to.
        /// </summary>
        private readonly ISubject<Unit> _valueChangedSubject;


        protected FilterViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker, IErrorTracker errorTracker, string name, IFontBasedIcon icon) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Both flags start true. Code in this assembly can lower them through the internal
            // setters.
            CanBeEnabled = true;
            CanBeDisabled = true;

            Name = name;
            Icon = icon;

            // Tied to the view model's Disposables, so it lives exactly as long as the view model.
            _valueChangedSubject = new Subject<Unit>().DisposeWith(Disposables);

            // This can execute only while IsEnabled is false; CanBeEnabled plays no part in it. Id
            // is read when the command runs, so it must be set before then.
            _enableFilterCommand  = ReactiveCommand.Create(() => {
                EventTracker.UserEvent("Add filter { " + Id + " }");
                IsEnabled = true;
            }, this.WhenAnyValue(x => x.IsEnabled).Select(e => !e).ObserveOn(SchedulerProvider.MainThreadScheduler));
            // This can execute only when IsEnabled and CanBeDisabled are both true. For example,
            // an enabled filter with CanBeDisabled false cannot be removed through this command.
            _disableFilterCommand = ReactiveCommand.Create(() => {
                EventTracker.UserEvent("Remove filter { " + Id + " }");
                IsEnabled = false;
            }, this.WhenAnyValue(x => x.IsEnabled, x => x.CanBeDisabled, (enabled, canBeDisabled) => enabled && canBeDisabled).ObserveOn(SchedulerProvider.MainThreadScheduler));
        }


        [Reactive]
        public string Name { get; protected set; }

        [Reactive]
        public IFontBasedIcon Icon { get; protected set; }

        [Reactive]
        public bool IsEnabled { get; set; }

        [Reactive]
        public bool CanBeEnabled { get; internal set; }

        [Reactive]
        public bool CanBeDisabled { get; internal set; }

        [Reactive]
        public int Sort { get; internal set; }


        public IObservable<Unit> ValueChanged => _valueChangedSubject.AsObservable();

        public ReactiveCommand<Unit, Unit> EnableFilterCommand => _enableFilterCommand;
        public ReactiveCommand<Unit, Unit> DisableFilterCommand => _disableFilterCommand;

        /// <summary>
        /// Exposes only the observer side, so subclasses can push signals but cannot subscribe
        /// through this property.
        /// </summary>
        protected IObserver<Unit> ValueChangedObserver => _valueChangedSubject.AsObserver();


        internal string Id { get; set; }


        /// <summary>
        /// Returns null when nothing is attached, or when the stored component does not implement
        /// ISearchFilterComponent&lt;TEntity&gt;, because the as cast gives null instead of
        /// throwing.
        /// </summary>
        internal ISearchFilterComponent<TEntity> GetFilterComponent<TEntity>()
        {
            return _filterComponent as ISearchFilterComponent<TEntity>;
        }

        /// <summary>
        /// Replaces any earlier component, whatever its entity type.
        /// </summary>
        internal void AttachFilterComponent<TEntity>(ISearchFilterComponent<TEntity> filterComponent)
        {
            _filterComponent = filterComponent;
        }


        /// <summary>
        /// Each subclass clears its own value and then pushes a change signal itself.
        /// </summary>
        public abstract void ResetFilter();
    }
}
