/*
 * Tests the master-detail navigation base through a subclass that only counts show and pop
 * requests, with view activators resolved from an Autofac container. The checks cover the order of
 * activations and navigation events, which view models get disposed on pop and when, and how a
 * Xamarin page activator reuses its page. Each test builds its own service and activator with
 * Create.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ApplicationService.Contract.Navigation;
using ApplicationService.Navigation;
using ApplicationService.Navigation.Resolver;
using ApplicationService.Navigation.ViewActivator;
using ApplicationService.Xamarin.Forms.View.Activator;
using Autofac;
using Common.IoC.AutoFAC;
using Program.Tests.Common;
using ReactiveUI;
using Xunit;

namespace Program.Tests.ApplicationService
{
    /// <summary>
    /// The navigation history, its events and the disposal of the view models it owns, with views
    /// found through the container.
    /// </summary>
    public class NavigationTests
    {
        /// <summary>
        /// Records disposal, so a test can see which view models the service disposed.
        /// </summary>
        private class Page : INavigableViewModel
        {
            public bool Disposed { get; private set; }
            public void Dispose() => Disposed = true;
        }

        /// <summary>
        /// A view model of another type, used to show that the page activator ignores it.
        /// </summary>
        private class OtherPage : INavigableViewModel
        {
            public void Dispose()
            {
            }
        }

        private class PageView : Xamarin.Forms.ContentPage, IViewFor<Page>
        {
            public Page ViewModel { get; set; }
            object IViewFor.ViewModel { get => ViewModel; set => ViewModel = (Page)value; }
        }

        /// <summary>
        /// Records every view model it is given, in activation order. The test sets the strategy.
        /// </summary>
        private class PageActivator : IViewActivator<Page>
        {
            public ActivationStrategy ActivationStrategy { get; set; }
            public List<Page> Activated { get; } = new List<Page>();
            public void Activate(Page viewModel) => Activated.Add(viewModel);
            public void Activate(INavigableViewModel navigable) => Activate((Page)navigable);
        }

        /// <summary>
        /// Stands for the platform: counts what it is asked to show and pop.
        /// </summary>
        private class Navigation : AbstractMasterDetailNavigationService
        {
            /// <summary>
            /// The last base argument is a delegate that always returns null.
            /// </summary>
            public Navigation(IViewActivatorResolver resolver, IMenuResolver menuResolver)
                : base(new RecordingLogger(), resolver, menuResolver, (m, d) => null)
            {
            }

            public int Shown { get; private set; }
            public int Popped { get; private set; }
            public override bool IsMasterPresented => false;
            public override Task SetIsMasterPresentedAsync(bool isPresented) => Task.CompletedTask;
            /// <summary>
            /// All three ways of showing a page go through Show, so Shown counts each one whatever
            /// its kind.
            /// </summary>
            protected override Task NavigateToAsync(Func<IMasterDetailViewActivator> viewActivator) => Show(viewActivator);
            protected override Task PresentModalAsync(Func<IMasterDetailViewActivator> viewActivator) => Show(viewActivator);
            protected override Task PushToNavigationStackAsync(Func<IMasterDetailViewActivator> viewActivator) => Show(viewActivator);
            /// <summary>
            /// The post-increment returns the old count as the task result and adds one for each
            /// platform pop.
            /// </summary>
            protected override Task PopNavigationStackInternalAsync() => Task.FromResult(Popped++);

            private Task Show(Func<IMasterDetailViewActivator> viewActivator)
            {
                // Invoking the delegate is what reaches the resolved activator, which is how the
                // pages end up in Activated.
                viewActivator();
                Shown++;
                return Task.CompletedTask;
            }
        }

        private class NoMenu : IMenuResolver
        {
            public INavigableViewModel Resolve<TViewModel>(Task<TViewModel> asyncMainViewModel) where TViewModel : INavigableViewModel => null;
        }

        private static (Navigation Service, PageActivator Activator) Create(ActivationStrategy strategy)
        {
            var activator = new PageActivator { ActivationStrategy = strategy };
            var builder = new ContainerBuilder();
            builder.RegisterInstance(activator).As<IViewActivator<Page>>();
            // The resolver finds IViewActivator<Page> in the container, so Page view models are
            // activated by the registered instance.
            var resolver = new IOCContainerViewActivatorResolver(new AutofacComponentContextContainerAdapter(builder.Build()));
            return (new Navigation(resolver, new NoMenu()), activator);
        }

        [Fact]
        public async Task PoppingAPageClosesEveryPageAboveIt()
        {
            var (service, activator) = Create(ActivationStrategy.OnMainThread);
            var events = new List<NavigationEvent>();
            service.NavigationEvents.Subscribe(events.Add);
            var pages = new[] { new Page(), new Page(), new Page() };

            await service.NavigateToAsync(pages[0]);
            await service.PushToNavigationStackAsync(pages[1]);
            // The third page is shown modally through a factory, and it still counts as a Push
            // event.
            await service.PresentModalAsync(() => pages[2]);
            // Popping with pages[1] leads to two platform pops, for pages[2] and pages[1].
            await service.PopNavigationStackAsync(pages[1]);

            Assert.Equal(pages, activator.Activated);
            Assert.Equal((3, 2), (service.Shown, service.Popped));
            Assert.Equal(new[] { NavigationAction.Push, NavigationAction.Push, NavigationAction.Push, NavigationAction.Pop, NavigationAction.Pop },
                events.Select(e => e.NavigationAction));
            // pages[1] and pages[2] are disposed by the pop, and pages[0] stays undisposed.
            Assert.Equal(new[] { false, true, true }, pages.Select(p => p.Disposed));
        }

        [Fact]
        public async Task DeferredDisposalWaitsForTheNextPopAndOwnedPagesOnly()
        {
            var (service, _) = Create(ActivationStrategy.AsyncRun);
            var kept = new Page();
            var deferred = new Page();

            // With autoDisposeViewModel false, the service never disposes this view model, even
            // when it leaves the stack.
            await service.NavigateToAsync(kept, autoDisposeViewModel: false);
            await service.PushToNavigationStackAsync(deferred);
            // The page is popped now, but its disposal is held back.
            await service.PopNavigationStackAsync(deferredViewModelDispose: true);
            // The flag is captured before the next pop, which is when the deferred disposal
            // happens.
            var disposedBeforeNextPop = deferred.Disposed;
            await service.PopNavigationStackAsync();
            // Three pop calls lead to only two platform pops.
            await service.PopNavigationStackAsync();

            Assert.False(disposedBeforeNextPop);
            Assert.True(deferred.Disposed);
            Assert.False(kept.Disposed);
            Assert.Equal(2, service.Popped);
        }

        [Fact]
        public void ReusedPageViewGetsItsOwnViewModelKindOnly()
        {
            var created = 0;
            // The factory counts creations and titles each page with its number, so a second
            // creation would be visible.
            var activator = new XamarinPageViewActivator<Page, PageView>(() => new PageView { Title = $"{++created}" }, ActivationStrategy.ReuseInstances);
            var viewModel = new Page();

            // Reading Page creates the view before any view model is activated.
            var view = (PageView)activator.Page;
            ((IViewActivator)activator).Activate(viewModel);
            ((IViewActivator)activator).Activate(new OtherPage());

            Assert.Same(viewModel, view.ViewModel);
            Assert.Same(view, activator.Page);
            // Only one page was created, which shows the ReuseInstances strategy kept the same
            // view.
            Assert.Equal(1, created);
        }
    }
}
