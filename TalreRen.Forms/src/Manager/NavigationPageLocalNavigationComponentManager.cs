/*
 * Mirrors changes to a view-model navigation stack onto a Xamarin.Forms NavigationPage that the
 * delegate supplies. Added view models are resolved to pages and pushed, removals pop pages, and a
 * clear pops once for each page present. Each completed push or pop is reported to the component's
 * navigation-event observer, and the delegate gets the whole stack after every change. The
 * subscription starts in the constructor and ends on Dispose.
 */
using ApplicationService.Contract.Navigation;
using ApplicationService.Xamarin.Forms.View;
using Common.Contract.Logger;
using DynamicData;
using DynamicData.Binding;
using Presentation.ViewModel.Common.LocalNavigation;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace TalreRen.Forms.Manager
{
    public class NavigationPageLocalNavigationComponentManager : IDisposable
    {
        private CompositeDisposable _disposables;
        private bool _disposedValue;
        private readonly ILocalNavigationComponent _localNavigationComponent;

        private readonly INavigationPageLocalNavigationComponentManagerDelegate _delegate;

        /// <summary>
        /// Subscribes immediately, so the delegate must already be able to return the navigation
        /// page and resolve views when this constructor runs.
        /// </summary>
        public NavigationPageLocalNavigationComponentManager(ILocalNavigationComponent localNavigationComponent, INavigationPageLocalNavigationComponentManagerDelegate @delegate)
        {
            _localNavigationComponent = localNavigationComponent;
            _delegate = @delegate;
            _disposables = new CompositeDisposable();

            ManageLocalNavigationComponent(_disposables);
        }

        private void ManageLocalNavigationComponent(CompositeDisposable disposables)
        {
            //Retrieve section navigation page
            var navigationPage = _delegate.RetrieveNavigationPage();

            _localNavigationComponent.NavigationStack.ToObservableChangeSet()
            .Subscribe(set =>
            {
                var observer = _localNavigationComponent.NavigationEventObserver;

                // Changes are handled in the order given; a range adds or removes one page per
                // item.
                foreach (var change in set)
                {
                    if (change.Reason == ListChangeReason.Add)
                    {
                        var viewModel = change.Item.Current;
                        Push(viewModel, navigationPage, observer);
                    }
                    else if (change.Reason == ListChangeReason.AddRange)
                    {
                        foreach (var viewModel in change.Range)
                        {
                            Push(viewModel, navigationPage, observer);
                        }
                    }
                    else if (change.Reason == ListChangeReason.Remove)
                    {
                        var viewModel = change.Item.Current;
                        // PopAsync always removes the top page, whichever view model was removed;
                        // the view model is used only to fill in the navigation event.
                        Pop(navigationPage, observer, viewModel);
                    }
                    else if (change.Reason == ListChangeReason.RemoveRange)
                    {
                        foreach (var viewModel in change.Range)
                        {
                            Pop(navigationPage, observer, viewModel);
                        }
                    }
                    else if (change.Reason == ListChangeReason.Clear)
                    {
                        //A Clear of the LocalNavigationComponent's NavigationStack
                        //indicates that all child ViewModels are to be discarded
                        //nancessitating the hosting of a new initial child ViewModel
                        //by the NavigationComponent itself.

                        //When that happens, all NavigationPages hosted by the current NavigationComponent
                        //shoud call PopAsync in order to be cleared.

                        //Get a list of all NavigationPages
                        var navigationStack = navigationPage.Navigation.NavigationStack.ToList();

                        foreach (var _ in navigationStack)
                        {
                            // No view model is passed, so these events carry a weak reference
                            // whose target is null.
                            Pop(navigationPage, observer);
                        }
                    }

                    // Runs once per change, not once per change set, each time with the full
                    // current stack.
                    _delegate.OnNavigationStackChanged(_localNavigationComponent.NavigationStack);
                }
            }
            )
            .DisposeWith(disposables);
        }

        private void Push(INavigableViewModel navigableViewModel, NavigationPage navigationPage, IObserver<NavigationEvent> navigationObserver)
        {
            // The push is animated only when the page already holds more than one page; for
            // example, with a count of 1 the push is not animated, and with 2 it is.
            bool animated = navigationPage.Navigation.NavigationStack.Count > 1;

            var navigableView = _delegate.Resolve(navigableViewModel);

            if (navigableView is INavigationAwarePage nap)
            {
                // Notified before PushAsync starts; the matching "added" call follows only after a
                // successful push.
                nap.OnWillBeAddedToNavigationStack();
            }

            //push to the common NavigationPage
            navigationPage.PushAsync(navigableView, animated)
            .ContinueWith(t =>
            {
                // A weak reference, so the event does not keep the view model alive.
                navigationObserver.OnNext(new NavigationEvent(ApplicationService.Contract.Navigation.NavigationAction.Push, new WeakReference<INavigableViewModel>(navigableViewModel)));

                if (navigableView is INavigationAwarePage nap)
                {
                    // The continuation may run off the UI thread, so the page callback is posted
                    // back to the main thread.
                    Device.BeginInvokeOnMainThread(() => nap.OnAddedToNavigationStack());
                }
            }, TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        private void Pop(
            NavigationPage navigationPage,
            IObserver<NavigationEvent> navigationObserver,
            INavigableViewModel navigableViewModel = null)
        {
            // Not animated when the pop would leave only the root; with 2 pages no animation runs,
            // with 3 it does.
            bool animated = navigationPage.Navigation.NavigationStack.Count > 2;

            navigationPage.PopAsync(animated)
            .ContinueWith(t =>
            {
                // Safe to read because this continuation runs only when PopAsync ran to
                // completion; the value is the page that was removed.
                var page = t.Result;

                if (page is INavigationAwarePage nap)
                {
                    Device.BeginInvokeOnMainThread(() => nap.OnRemovedFromNavigationStack());
                }

                navigationObserver.OnNext(new NavigationEvent(ApplicationService.Contract.Navigation.NavigationAction.Pop, new WeakReference<INavigableViewModel>(navigableViewModel)));
            }, TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        /// <summary>
        /// Only the explicit Dispose path ends the stack subscription; the finalizer path leaves
        /// managed objects alone.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _disposables.Dispose();
                }

                _disposedValue = true;
            }
        }

        ~NavigationPageLocalNavigationComponentManager()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
