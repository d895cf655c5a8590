/*
 * Builds an observable for an activatable view model that emits an initial value at once and
 * subscribes to a factory-made source only when IsActivated first becomes true. The activation
 * signal is taken once and mapped to the source, and Switch forwards that source's values after
 * the StartWith value. When the view model life cycle is used, the inner subscription is attached
 * to the view model's Disposables. Disposing the view model then ends it, as does disposing the
 * returned subscription. An optional scheduler moves every notification, the initial value
 * included, through ObserveOn.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Common.Extension;
using Presentation.ViewModel;
using ReactiveUI;

namespace Presentation.Extension
{
    public static class ActivableBaseViewModelExtensions
    {
        /// <summary>
        /// Creates an observable which will be subscribed on the first activation of the ViewModel and
        /// disposed together with the ViewModel's disposables. It first sends the given initial value and then switches to the source.
        /// </summary>
        public static IObservable<TValue> DeferObservableSubscriptionToFirstActivation<TValue>(this ActivableBaseViewModel activatableViewModel,
                                                                                               Func<IObservable<TValue>> sourceFactory,
                                                                                               TValue initialValue,
                                                                                               IScheduler scheduler = null,
                                                                                               bool useViewModelLifeCycle = true)
        {
            // Both arguments are checked when the method is called, not when the returned
            // observable is subscribed.
            activatableViewModel.AssertNotNull(nameof(activatableViewModel));
            sourceFactory.AssertNotNull(nameof(sourceFactory));

            // WhenAnyValue emits the current IsActivated value on subscription, so an already
            // activated view model starts the source immediately. Take(1) means a later
            // deactivation and reactivation never creates a second source.
            var observable = activatableViewModel.WhenAnyValue(x => x.IsActivated)
                                                 .Where(x => x)
                                                 .Take(1)
                                                 .Select(_ =>
                                                         {
                                                             if (useViewModelLifeCycle == false)
                                                             {
                                                                 // Without the life cycle link, the source lives only
                                                                 // as long as the caller's subscription to the
                                                                 // returned observable.
                                                                 return sourceFactory();
                                                             }

                                                             // The factory runs inside Create, so each
                                                             // subscription to the returned observable calls it
                                                             // once, on activation.
                                                             return Observable.Create<TValue>(obs =>
                                                                                              {
                                                                                                  var composite = new CompositeDisposable();
                                                                                                  // Adding the composite to the view model's
                                                                                                  // Disposables ties the inner subscription to the
                                                                                                  // view model, so it ends with the view model even if
                                                                                                  // the caller never unsubscribes.
                                                                                                  composite.DisposeWith(activatableViewModel.Disposables);

                                                                                                  sourceFactory().Subscribe(obs).DisposeWith(composite);

                                                                                                  return composite;
                                                                                              });
                                                         })
                                                 .Switch()
                                                 .StartWith(initialValue);

            // Without a scheduler, values arrive on whatever thread the source or the IsActivated
            // change emits on.
            return scheduler == null
                       ? observable
                       : observable.ObserveOn(scheduler);
        }
    }
}
