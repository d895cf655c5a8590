/*
 * Supplies ReactiveUI view activation for Xamarin.Forms visual elements from ViewLifecycleEffect's
 * Loaded and Unloaded events. ReactiveUI picks this fetcher through GetAffinityForView, then
 * subscribes to GetActivationForView, which emits true on load and false on unload. For a
 * ContentView, the tracked element follows its Content through headless ContentViews, and the
 * subscription moves whenever Content changes.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using ReactiveUI;
using TalreRen.Toolkit.XF.Effects;
using TalreRen.Toolkit.XF.Extensions;
using Xamarin.Forms;

namespace TalreRen.Toolkit.XF.Core
{
    public class ViewLifecycleEffectActivationFetcher : IActivationForViewFetcher
    {
        /// <summary>
        /// Returns 20 only for VisualElements that are not ICanActivate, Page or Cell; every other
        /// type gets 0.
        /// </summary>
        public int GetAffinityForView(Type view)
        {
            // Skip ICanActivate
            if (view.IsAssignableTo<ICanActivate>())
                return 0;

            // Skip Pages
            if (view.IsAssignableTo<Page>())
                return 0;

            // Skip Cell
            if (view.IsAssignableTo<Cell>())
                return 0;

            // handle all other VisualElements
            if (view.IsAssignableTo<VisualElement>())
                return 20;

            return 0;
        }

        public IObservable<bool> GetActivationForView(IActivatableView view)
        {
            if (view is VisualElement element)
            {
                // Content changes are observed. Null Content falls back to the ContentView itself,
                // and any other element is tracked as is.
                var observableElement = view as ContentView is { } contentView
                    ? contentView.WhenAnyValue(cv => cv.Content).Select(c =>
                    {
                        if (c is not null)
                            return GetNonHealessView(c);
                        return contentView;
                    })
                    : Observable.Return(element);

                // Switch drops the previous element's subscription, detaching its handlers, when
                // Content changes. DistinctUntilChanged then suppresses repeats, such as true from
                // new content right after true from the old.
                return observableElement.Select(
                        e => Observable.Create<bool>(o =>
                        {
                            // Each tracked element gets the effect registered, with Loaded mapped
                            // to true and Unloaded to false.
                            var effect = ViewLifecycleEffect.Register(e);

                            EventHandler<EventArgs> loadedHandler = (s, a) => o.OnNext(true);
                            effect.Loaded += loadedHandler;

                            EventHandler<EventArgs> unloadedHandler = (s, a) => o.OnNext(false);
                            effect.Unloaded += unloadedHandler;

                            var ret = new CompositeDisposable();

                            // Disposal only detaches the two handlers.
                            ret.Add(Disposable.Create(() =>
                            {
                                effect.Loaded -= loadedHandler;
                                effect.Unloaded -= unloadedHandler;
                            }));

                            return ret;
                        })).Switch()
                    .DistinctUntilChanged();
            }

            // A view that isn't a VisualElement gets null instead of an observable.
            return null;
        }

        private static VisualElement GetNonHealessView(VisualElement element)
        {
            // Recurses through nested headless ContentViews that have content. For example,
            // headless ContentView → headless ContentView → Label returns the Label, while a
            // headless view with null Content is returned itself.
            if (element is ContentView { Content: { } } contentView && CompressedLayout.GetIsHeadless(contentView))
                return GetNonHealessView(contentView.Content);
            return element;
        }
    }
}
