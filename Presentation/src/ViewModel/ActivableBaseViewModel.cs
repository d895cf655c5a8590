/*
 * Gives view models an activation life cycle. Each activation builds a fresh set of disposables,
 * sets IsActivated and passes the set to the virtual WhenActivated, which subclasses override to
 * subscribe only for as long as the activation lasts. The set is disposed on deactivation, and
 * also when the view model itself is disposed, because its holder is tied to Disposables.
 * OnFirstActivation runs on the first activation only, and only through the base WhenActivated, so
 * overrides must call base.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Contract.Logger;
using Common.Reactive.Contract.Provider;
using Presentation.Contract.ErrorTracking;
using Presentation.Contract.EventTracking;
using Presentation.Extension;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Presentation.ViewModel
{
    public abstract class ActivableBaseViewModel : BaseViewModel, IActivableBaseViewModel
    {
        private bool _hasBeenActivated;

        public ActivableBaseViewModel(ILogger logger, ISchedulerProvider schedulerProvider, IEventTracker eventTracker,
            IErrorTracker errorTracker) : base(logger, schedulerProvider, eventTracker, errorTracker)
        {
            // Because the holder keeps only the current activation's set, a new activation
            // disposes the previous set, and disposing the view model ends any activation still
            // running.
            var serialDisposable = new SerialDisposable().DisposeWith(Disposables);
            this.WhenActivated(
                (CompositeDisposable activationDisposable) =>
                {
                    // An activation that comes after disposal does nothing, so no subscriptions
                    // are made on a disposed view model.
                    if (IsDisposed)
                        return;

                    var disposables = new CompositeDisposable();
                    serialDisposable.Disposable = disposables;
                    disposables.DisposeWith(activationDisposable);

                    IsActivated = true;
                    // IsActivated is cleared when the set is disposed, whether by deactivation, a
                    // new activation or disposal.
                    Disposable.Create(() => IsActivated = false).DisposeWith(disposables);

                    WhenActivated(disposables);
                });
        }

        public ViewModelActivator Activator { get; } = new ViewModelActivator();

        [Reactive]
        public bool IsActivated { get; private set; }

        /// <summary>
        ///     Execute when activated.
        ///     Example usage:
        ///     _ = SomeObservableWithBehaviours
        ///     .Subscribe(_ => DoSomething)
        ///     .DisposeWith(disposables);
        /// </summary>
        /// <param name="disposables"></param>
        protected virtual void WhenActivated(CompositeDisposable disposables)
        {
            // An override that skips base.WhenActivated never triggers OnFirstActivation.
            if (!_hasBeenActivated)
            {
                OnFirstActivation();
                _hasBeenActivated = true;
            }
        }

        /// <summary>
        ///     See <see cref="ActivableBaseViewModelExtensions.DeferObservableSubscriptionToFirstActivation{TValue}"/>.
        /// </summary>
        protected IObservable<TValue> DeferObservableSubscriptionToFirstActivation<TValue>(Func<IObservable<TValue>> sourceFactory,
            TValue initialValue, IScheduler scheduler = null, bool useViewModelLifeCycle = true) =>
            ActivableBaseViewModelExtensions.DeferObservableSubscriptionToFirstActivation(this, sourceFactory, initialValue, scheduler, useViewModelLifeCycle);

        /// <summary>
        ///     As above, without an initial value: nothing is sent before the source's first value.
        /// </summary>
        protected IObservable<TValue> DeferObservableSubscriptionToFirstActivation<TValue>(Func<IObservable<TValue>> sourceFactory) =>
            ActivableBaseViewModelExtensions.DeferObservableSubscriptionToFirstActivation(this, sourceFactory, default(TValue)).Skip(1);

        /// <summary>
        ///     Execute only when first activated.
        /// </summary>
        protected virtual void OnFirstActivation()
        {
        }
    }
}
